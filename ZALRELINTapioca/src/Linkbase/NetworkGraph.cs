/*
 * Represents one relationship network: a set of arcs keyed by a four-string tuple, plus the
 * distinct locators those arcs connect, with two cycle tests over them. HasDirectedCycle follows
 * arcs from source to target using a queue-based topological sort. HasCycle ignores direction and
 * runs a depth-first search over each locator's incoming and outgoing arcs. Both tests count only
 * neighbours found in DistinctLocators by label, so arcs leading outside that list are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using ZALRELIN.Tapioca.Linkbase;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Linkbase
{
    public class NetworkGraph
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Tuple<string, string, string, string> tupleNG;
        private HashSet<Arc> networkRelationships;
        private List<Locator> distinctLocators;

        /// <summary>
        /// Scratch state for HasCycle, indexed by a locator's position in DistinctLocators and
        /// rebuilt on each call.
        /// </summary>
        private bool[] marked;
        private Locator[] arcTo;
        private Stack<Locator> cycle;

        internal NetworkGraph(Tuple<string, string, string, string> tuple, HashSet<Arc> network, List<Locator> locators)
        {
            log.Debug("Creating a network graph: " + tuple +  " arcs count: " + network.Count);
            tupleNG = tuple;
            networkRelationships = network;
            distinctLocators = locators;

            SummationConcepts = new List<Summation>();
        }

        public Tuple<string, string, string, string> TupleNG
        {
            get { return tupleNG; }
            set { tupleNG = value; }
        }

        public HashSet<Arc> NetworkRelationships
        {
            get { return networkRelationships; }
            set { networkRelationships = value; }
        }

        public List<Locator> DistinctLocators
        {
            get { return distinctLocators; }
            set { distinctLocators = value; }
        }

        public List<Summation> SummationConcepts { get; private set; }

        public bool HasDirectedCycle()
        {
            //Topological sorting of the graph.
            if(null == distinctLocators || 0 == distinctLocators.Count)
            {
                //There is no relationship between the arcs.
                return false;
            }

            // InDegree is stored on the shared Locator objects, so it is reset on every call. The
            // sort below uses up these counts.
            foreach (Locator loc in distinctLocators)
            {
                loc.InDegree = 0;   //initializing all locators with InDegree 0
            }

            foreach (Locator parentLocator in distinctLocators)
            {
                foreach (Arc arc in parentLocator.OutArcs)
                {
                    Locator chilLocator = GetLocator(arc.ToLocator.Label);
                    if (chilLocator != null)
                    {
                        chilLocator.InDegree++;
                    }
                }
            }
            
            Queue<Locator> q = new Queue<Locator>();

            //enqueue all locators with InDegree 0 
            foreach(Locator loc in distinctLocators)
            {
                if(0 == loc.InDegree)
                {
                    q.Enqueue(loc);
                }
            }

            // If no locator lacks incoming arcs, a cycle must exist. For A→B and B→A, both
            // in-degrees are 1, so the result is true.
            if(0 == q.Count)
            {
                return true;
            }

            //topological sorting with queue.
            int count = 0;
            while (0 != q.Count)
            {
                Locator loc = q.Dequeue();

                foreach (Arc arc in loc.OutArcs)
                {
                    Locator chilLocator = GetLocator(arc.ToLocator.Label);
                    if (chilLocator != null)
                    {
                        chilLocator.InDegree--;
                        if (0 == chilLocator.InDegree)
                        {
                            q.Enqueue(chilLocator);
                        }
                    }
                }

                count++;
            }

            //determine whether the number of nodes visited in the topological sorting was 
            //equal to the number of nodes in the graph.
            if(count != distinctLocators.Count)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// For A→B, B→C, C→A the search visits A, then B, then C. C's neighbour A is already marked
        /// and is not C's parent B, so a cycle is reported.
        /// </summary>
        public bool HasCycle()
        {
            //Using undirected DFS
            if (null == distinctLocators || 0 == distinctLocators.Count)
            {
                return false;
            }

            marked = new bool[distinctLocators.Count];
            arcTo = new Locator[distinctLocators.Count];
            cycle = null;

            foreach (Locator loc in distinctLocators)
            {
                // Each still-unmarked locator starts a new search, so every disconnected part of
                // the network is checked.
                if(!marked[distinctLocators.IndexOf(loc)])
                {
                    Dfs(distinctLocators, null, loc);
                    
                }
                
            }

            return cycle != null;

        }

        /// <summary>
        /// u is the locator v was reached from. A marked neighbour equal to u is the edge just
        /// walked and is skipped; any other marked neighbour closes a cycle. Only that neighbour
        /// and u are pushed, not the whole path. Once cycle is set, each level abandons its
        /// remaining neighbours.
        /// </summary>
        private void Dfs(List<Locator> locators, Locator u, Locator v)
        {
            marked[distinctLocators.IndexOf(v)] = true;
            foreach (Locator loc in Adj(v))
            {
                if(null != cycle)
                {
                    return;
                }
                if (!marked[distinctLocators.IndexOf(loc)])
                {
                    arcTo[distinctLocators.IndexOf(loc)] = v;
                    Dfs(distinctLocators, v, loc);
                }
                else if(u != null && loc != u)
                {
                    cycle = new Stack<Locator>();
                    cycle.Push(loc);
                    cycle.Push(u);
                }
            }
        }

        /// <summary>
        /// Treats arcs as undirected, counting both the targets of outgoing arcs and the sources of
        /// incoming arcs, matched by label. A locator may appear more than once in the result.
        /// </summary>
        public virtual List<Locator> Adj(Locator loc)
        {
            List<Locator> adjacentLocators = new List<Locator>();
            foreach(Arc arc in loc.OutArcs)
            {
                Locator adjLoc = GetLocator(arc.ToLocator.Label);
                if(null != adjLoc)
                {
                    adjacentLocators.Add(adjLoc);
                }
            }

            foreach (Arc arc in loc.InArcs)
            {
                Locator adjLoc = GetLocator(arc.FromLocator.Label);
                if (null != adjLoc)
                {
                    adjacentLocators.Add(adjLoc);
                }
            }

            return adjacentLocators;
        }

        /// <summary>
        /// Linear search by label using ordinal string equality. The first match wins, and null is
        /// returned when none matches.
        /// </summary>
        private Locator GetLocator(string label)
        {
            foreach(Locator loc in distinctLocators)
            {
                if(loc.Label.Equals(label))
                {
                    return loc;
                }
            }

            return null;
        }
    }

}
