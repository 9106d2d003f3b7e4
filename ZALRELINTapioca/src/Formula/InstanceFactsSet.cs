/*
 * A list of FactItem entries that also carries a settable integer position.
 */
using System.Collections.Generic;
using ZALRELIN.Tapioca.Instance;

namespace ZALRELIN.Tapioca.Formula
{
    public class InstanceFactsSet
        : List<FactItem>
    {
        /// <summary>
        /// Starts at zero and is not adjusted when items are added or removed.
        /// </summary>
        public int CurrentIndex { get; set; }


        public InstanceFactsSet()
        {

        }
    }
}
