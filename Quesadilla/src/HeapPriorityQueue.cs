/*
 * Stores the heap in one list as an implicit binary tree, where the node at index i has children
 * at 2i+1 and 2i+2 and its parent at (i-1)/2, so index 0 holds the node Dequeue returns. Each node
 * keeps its own list position in QueueIndex, which Swap updates for both nodes it moves, so the
 * sift loops can follow a node without searching. Enqueue stamps each node with a running counter
 * that ComesBefore uses to break priority ties.
 */
using System.Collections.Generic;

namespace Quesadilla.Classes
{
    /// <summary>
    /// A binary min-heap: Dequeue returns the node with the lowest priority, and nodes of equal
    /// priority in the order they were enqueued.
    /// </summary>
    public class HeapPriorityQueue<T> where T : PriorityQueueNode
    {
        private readonly List<T> _nodes;
        private long _numNodesEverEnqueued;

        public HeapPriorityQueue(int maxNodes)
        {
            // maxNodes only sets the list's starting capacity; Enqueue can add more nodes than
            // this.
            _nodes = new List<T>(maxNodes);
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public void Enqueue(T node, double priority)
        {
            node.Priority = priority;
            node.InsertionIndex = _numNodesEverEnqueued++;
            node.QueueIndex = _nodes.Count;
            _nodes.Add(node);

            // Move up while the parent comes later.
            while (node.QueueIndex > 0 && ComesBefore(node, _nodes[(node.QueueIndex - 1) / 2]))
            {
                Swap(node.QueueIndex, (node.QueueIndex - 1) / 2);
            }
        }

        public T Dequeue()
        {
            // The queue must not be empty: with no nodes, _nodes[0] throws
            // ArgumentOutOfRangeException.
            T first = _nodes[0];
            T last = _nodes[_nodes.Count - 1];
            _nodes.RemoveAt(_nodes.Count - 1);
            if (_nodes.Count > 0)
            {
                _nodes[0] = last;
                last.QueueIndex = 0;

                // Move down while a child comes first.
                while (true)
                {
                    int child = last.QueueIndex * 2 + 1;
                    if (child >= _nodes.Count) break;
                    // Take whichever child comes first, so the node moved up is never later than
                    // its sibling.
                    if (child + 1 < _nodes.Count && ComesBefore(_nodes[child + 1], _nodes[child])) child++;
                    if (!ComesBefore(_nodes[child], last)) break;
                    Swap(last.QueueIndex, child);
                }
            }
            return first;
        }

        private static bool ComesBefore(T a, T b)
        {
            // Example: A enqueued at priority 2, then B at 2; the priorities tie and A has the
            // lower InsertionIndex, so A comes before B.
            return a.Priority < b.Priority || (a.Priority == b.Priority && a.InsertionIndex < b.InsertionIndex);
        }

        private void Swap(int i, int j)
        {
            T node = _nodes[i];
            _nodes[i] = _nodes[j];
            _nodes[j] = node;
            _nodes[i].QueueIndex = i;
            _nodes[j].QueueIndex = j;
        }
    }
}
