using System.Collections.Generic;

namespace Dijkstra
{
    /// <summary>
    /// A location in the graph and the connections that leave it.
    /// </summary>
    public class Node
    {
        private readonly List<NodeConnection> _connections = new List<NodeConnection>();

        public Node(string name, bool avaliable)
        {
            this.Name = name;
            this.Avaliable = avaliable;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Whether the player may go there; DistanceCalculator does not route through a node that
        /// is not.
        /// </summary>
        public bool Avaliable { get; set; }

        internal IEnumerable<NodeConnection> Connections
        {
            get { return _connections; }
        }

        /// <summary>
        /// Connects this node to targetNode. firstZone is the exit in this node's scene and
        /// secondZone the exit back in the target's; a two-way connection also gets the reverse,
        /// with the two swapped.
        /// </summary>
        public void AddConnection(Node targetNode, double distance, bool twoWay, string firstZone, string secondZone)
        {
            _connections.Add(new NodeConnection(targetNode, distance, firstZone, secondZone));
            if (twoWay)
            {
                targetNode.AddConnection(this, distance, false, secondZone, firstZone);
            }
        }
    }
}
