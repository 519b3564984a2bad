/*
 * Plain data holders: one mining record with mined and wasted amounts, and one item type with id,
 * name and group.
 */
namespace Quesadilla.Classes
{
    public class MiningDetails
    {
        public string MiningItem { get; set; }
        public int MiningAmount { get; set; }
        public int WastageAmount { get; set; }
    }
    public class ItemType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Group { get; set; }
    }
}
