/*
 * Pairs a sound name with an unmanaged memory stream holding its data.
 */
namespace Quesadilla.Classes.Resources
{
    public class QuesadillaSound
    {
        public string SoundName { get; set; }

        public System.IO.UnmanagedMemoryStream stream { get; set; }

    }
}
