using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dijkstra
{
    /// <summary>
    /// An abstraction of any structure requiring nodes and connections.
    /// This can be a rail way system, a city traffic system, a flight network, computer network structure. 
    /// </summary>
    public class Graph
    {
        /// <summary>
        /// Creates a new and empty graph.
        /// </summary>
        public Graph()
        {
            // Keys are node names, so every lookup by name is exact and case-sensitive.
            this.Nodes = new Dictionary<string, Node>();
        }

        /// <summary>
        /// Gets the nodes in the graph.
        /// </summary>
        /// <value>The nodes.</value>
        internal IDictionary<string, Node> Nodes { get; private set; }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="name">Name.</param>
        public void AddNode(string name, bool avaliable)
        {
            var node = new Node(name, avaliable);
            // Dictionary.Add throws on a duplicate name, so each scene can be added only once.
            this.Nodes.Add(name, node);
        }

        /// <summary>
        /// Adds a connection between the specified from and to nodes in the graph.
        /// </summary>
        /// <param name="fromNode">The node name to start at</param>
        /// <param name="toNode">The node name to connect to</param>       
        public void AddConnection(string fromNode, string toNode, bool twoWay, string firstZone, string secondZone)
        {
            // Both names must already be added or the indexer throws. Every connection gets
            // distance 1, so distances count scene changes.
            Nodes[fromNode].AddConnection(Nodes[toNode], 1, twoWay, firstZone, secondZone);
        }
    }
}
