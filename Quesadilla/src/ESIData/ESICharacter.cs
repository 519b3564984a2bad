namespace Quesadilla.Classes.ESIData
{
    /// <summary>
    /// A character name looked up through ESI, kept in the character cache file.
    /// </summary>
    public class ESICharacter
    {
        public int CharacterId { get; set; }
        public string CharacterName { get; set; }
    }
}
