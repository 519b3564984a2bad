/*
 * Holds one character's listed name, or its id as text, and its id.
 */
namespace EVEProfileManager.Classes {
    public class ToonInfo {
        public string Name { get; set; }
        public int Id { get; set; }
    }
}
