using System.Collections.Generic;

namespace Dijkstra
{
    /// <summary>
    /// Shortest distances over a Graph by Dijkstra's algorithm.
    /// </summary>
    public class DistanceCalculator
    {
        /// <summary>
        /// Returns the shortest distance from startingNode to every node reached, stopping once
        /// targetNode is settled (null settles all). The start is always reached; other nodes
        /// that are not Avaliable are neither entered nor passed through, so nodes with no entry
        /// are out of reach. An unknown start gives an empty result.
        /// </summary>
        public IDictionary<string, double> CalculateDistances(Graph graph, string startingNode, string targetNode)
        {
            Dictionary<string, double> settled = new Dictionary<string, double>();
            if (!graph.Nodes.ContainsKey(startingNode))
            {
                return settled;
            }

            Dictionary<string, double> tentative = new Dictionary<string, double>();
            tentative[startingNode] = 0;

            while (tentative.Count > 0)
            {
                string current = null;
                double currentDistance = double.PositiveInfinity;
                foreach (KeyValuePair<string, double> entry in tentative)
                {
                    if (current == null || entry.Value < currentDistance)
                    {
                        current = entry.Key;
                        currentDistance = entry.Value;
                    }
                }

                tentative.Remove(current);
                settled[current] = currentDistance;
                if (current == targetNode)
                {
                    break;
                }

                foreach (NodeConnection connection in graph.Nodes[current].Connections)
                {
                    string next = connection.Target.Name;
                    if (!connection.Target.Avaliable || settled.ContainsKey(next))
                    {
                        continue;
                    }

                    double distance = currentDistance + connection.Distance;
                    double known;
                    if (!tentative.TryGetValue(next, out known) || distance < known)
                    {
                        tentative[next] = distance;
                    }
                }
            }

            return settled;
        }
    }
}
