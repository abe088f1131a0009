namespace Dijkstra
{
    /// <summary>
    /// Target Node and distance between the two.
    /// </summary>
    internal class NodeConnection
    {
        /// <summary>
        /// Exit object names for the two ends. Pathfind picks whichever one contains the target's
        /// name, so the order of the pair does not decide the result there.
        /// </summary>
        public string FirstZone;
        public string SecondZone;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeConnection"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="distance">Distance.</param>
        internal NodeConnection(Node target, double distance, string firstZone, string secondZone)
        {
            FirstZone = firstZone;
            SecondZone = secondZone;
            this.Target = target;
            this.Distance = distance;
        }

        /// <summary>
        /// Gets the target node.
        /// </summary>
        /// <value>The target node.</value>
        internal Node Target { get; private set; }

        /// <summary>
        /// Gets the distance to the target node.
        /// </summary>
        /// <value>The distance.</value>
        internal double Distance { get; private set; }
    }
}
