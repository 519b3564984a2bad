namespace Quesadilla.Classes.Configuration
{
    /// <summary>
    /// The stylesheet of one OBS overlay page, served at /Name.
    /// </summary>
    public class CSSData
    {
        public string Name { get; set; }
        public string FriendlyName { get; set; }
        public string CSS { get; set; }
    }
}
