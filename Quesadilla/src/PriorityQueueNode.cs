/*
 * Base type for priority queue items; SolarSystemNode extends it for the route search.
 */
namespace Quesadilla.Classes {
    public class PriorityQueueNode {
        public double Priority {
            get;
            set;
        }
        public long InsertionIndex {
            get;
            set;
        }
        public int QueueIndex {
            get;
            set;
        }
    }
}
