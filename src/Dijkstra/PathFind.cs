/*
 * Builds a fixed map of game locations as a Dijkstra Graph when the component starts, unlocks the
 * ones listed in the current profile, and answers queries against it. Availability is kept in two
 * places, the Avaliable flag on each Node and the profile's Locations list, which
 * MakeLocationAvaliable and MakeLocationUnvaliable update together and save to XML. GetDistance
 * hands the graph to DistanceCalculator. GetPathfindingZoneName maps one hop between adjacent
 * locations to the zone name that leads there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dijkstra;

namespace Dijkstra
{
    public class Pathfind : MonoBehaviour
    {
        public Graph graph;

        void Start()
        {
            // Node names are the keys every other method searches by; Graph.AddNode uses
            // Dictionary.Add, so a repeated name throws. Only Loc_01 and Loc_05_1_HO start
            // available here, and the rest wait for the profile loop below.
            graph = new Graph();
            graph.AddNode("Loc_01", true);
            graph.AddNode("Loc_01_minigame", false);
            graph.AddNode("Loc_02", false);
            graph.AddNode("Loc_02_HO", false);
            graph.AddNode("Loc_03", false);
            graph.AddNode("Loc_04", false);
            graph.AddNode("Loc_04_HO", false);
            graph.AddNode("Loc_05", false);
            graph.AddNode("Loc_05_1", false);
            graph.AddNode("Loc_05_1_HO", true);
            graph.AddNode("Loc_06", false);
            graph.AddNode("Loc_06_mg01", false);
            graph.AddNode("Loc_06_mg02", false);
            graph.AddNode("Loc_07", false);
            graph.AddNode("Loc_08", false);
            graph.AddNode("Loc_08_1", false);
            graph.AddNode("Loc_09", false);
            graph.AddNode("Loc_10", false); 
            // Graph.AddConnection gives each connection distance 1 and looks both nodes up by
            // indexer, so a misspelled name throws KeyNotFoundException. The two trailing strings
            // are the zone names GetPathfindingZoneName chooses between.
            graph.AddConnection("Loc_01", "Loc_01_minigame", true, "LocationSwitcher_2", "GO_loc_02_to_loc01");
            graph.AddConnection("Loc_03", "Loc_04", true, "GO_Loc_04", "GO_Loc_03");
            graph.AddConnection("Loc_03", "Loc_05", true, "GO_Loc_05", "GO_loc_03");
            graph.AddConnection("Loc_05", "Loc_06", true, "GO_loc_06", "GO_loc_05");
            graph.AddConnection("Loc_05", "Loc_05_1", true, "GO_loc_05_1", "GO_Loc_05");
            graph.AddConnection("Loc_06", "Loc_07", true, "GO_loc_07", "GO_loc_06");
            graph.AddConnection("Loc_07", "Loc_08", true, "Go_loc_08", "GO_loc_07");
            graph.AddConnection("Loc_08", "Loc_08_1", true, "GO_loc_08_1", "GO_loc_08");
            graph.AddConnection("Loc_08_1", "Loc_10", true, "GO_loc_10", "GO_loc_08_1");
            graph.AddConnection("Loc_08", "Loc_09", true, "GO_loc_09", "GO_loc_08");

            // Restores unlocks from the saved profile after the defaults above. It only ever sets
            // flags to true, so the two defaults stay available even if the profile omits them,
            // and profile entries that match no node are ignored.
            foreach (string loc in ProfileManager.Instance.CurrentProfile.Locations)
            {
                foreach (KeyValuePair<string, Node> node in graph.Nodes)
                {
                    if (node.Key == loc)
                    {
                        node.Value.Avaliable = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan over the node dictionary by key; an unknown name returns false instead of
        /// throwing.
        /// </summary>
        public bool CheckLocationAvaliable(string locName)
        {
            foreach (KeyValuePair<string, Node> node in graph.Nodes)
            {
                if (node.Key == locName)
                {
                    return node.Value.Avaliable;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the node flag, adds the name to the profile list and saves at once. If locName is
        /// not a node, nothing changes and nothing is saved.
        /// </summary>
        public void MakeLocationAvaliable(string locName)
        {
            foreach (KeyValuePair<string, Node> node in graph.Nodes)
            {
                if (node.Key == locName)
                {
                    node.Value.Avaliable = true;
                    ProfileManager.Instance.CurrentProfile.Locations.Add(locName);
                    ProfileManager.Instance.CurrentProfile.SaveXml();
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the flag, removes the name from the profile list and saves; unknown names are
        /// ignored.
        /// </summary>
        public void MakeLocationUnvaliable(string locName)
        {
            foreach (KeyValuePair<string, Node> node in graph.Nodes)
            {
                if (node.Key == locName)
                {
                    node.Value.Avaliable = false;
                    ProfileManager.Instance.CurrentProfile.Locations.Remove(locName);
                    ProfileManager.Instance.CurrentProfile.SaveXml();
                    break;
                }
            }
        }

        /// <summary>
        /// A new DistanceCalculator is built per call. If the dictionary it returns has no entry
        /// for targetNode, the result stays positive infinity.
        /// </summary>
        public double GetDistance(string startingNode, string targetNode)
        {
            DistanceCalculator calculator = new DistanceCalculator();

            IDictionary<string, double> distances = calculator.CalculateDistances(graph, startingNode, targetNode);

            double result = double.PositiveInfinity;
            foreach (var entry in distances)
            {
                if (entry.Key == targetNode)
                {
                    result = entry.Value;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the zone name for one direct hop, or null when startingNode has no connection to
        /// targetNode among its own Connections or no rule below matches.
        /// </summary>
        public string GetPathfindingZoneName(string startingNode, string targetNode)
        {
            string result = null;
            foreach (KeyValuePair<string, Node> node in graph.Nodes)
            {
                if (node.Key == startingNode)
                {
                    foreach (var connection in node.Value.Connections)
                    {
                        if (connection.Target.Name == targetNode)
                        {
                            string first = connection.FirstZone;
                            string second = connection.SecondZone;

                            // Plain names are matched by substring, which fails near the _1
                            // locations: for target Loc_05 on the Loc_05 to Loc_05_1 connection,
                            // first is GO_loc_05_1, which contains loc_05, so the wrong zone would
                            // win. Any connection whose zones mention loc_05_1 or loc_08_1, in
                            // either case, uses the fixed pairs below instead.
                            if (!second.Contains("loc_05_1") && !second.Contains("loc_08_1") && !second.Contains("Loc_05_1") && !second.Contains("Loc_08_1") && !first.Contains("loc_05_1") && !first.Contains("loc_08_1") && !first.Contains("Loc_05_1") && !first.Contains("Loc_08_1"))
                            {
                                // Both the exact name and its lower-case form are tried because
                                // zone names mix Loc_ and loc_. Example: Loc_05 to Loc_06 has
                                // first GO_loc_06, which contains loc_06, so GO_loc_06 is
                                // returned.
                                if (first.Contains(targetNode) || first.Contains(targetNode.ToLower()))
                                {
                                    result = connection.FirstZone;
                                    break;
                                }
                                else if (second.Contains(targetNode) || second.Contains(targetNode.ToLower()))
                                {
                                    result = connection.SecondZone;
                                    break;
                                }
                            }
                            else
                            {
                                // Each hop touching Loc_05_1 or Loc_08_1 has its own fixed result;
                                // an unlisted pair leaves result null and the loop moves to the
                                // next connection.
                                if (targetNode == "Loc_05" && startingNode == "Loc_05_1")
                                {
                                    result = "GO_Loc_05";
                                    break;
                                }
                                else if (targetNode == "Loc_05_1" && startingNode == "Loc_05")
                                {
                                    result = "GO_loc_05_1";
                                    break;
                                }
                                else if (targetNode == "Loc_08" && startingNode == "Loc_08_1")
                                {
                                    result = "GO_loc_08";
                                    break;
                                }
                                else if (targetNode == "Loc_08_1" && startingNode == "Loc_08")
                                {
                                    result = "GO_loc_08_1";
                                    break;
                                }
                                else if (startingNode == "Loc_08_1" && targetNode == "Loc_10")
                                {
                                    result = "GO_loc_10";
                                    break;
                                }
                                else if (startingNode == "Loc_10" && targetNode == "Loc_08_1")
                                {
                                    result = "GO_loc_08_1";
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
