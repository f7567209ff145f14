/*
 * Pairs one unit type with its units, kept as serializable data.
 */
using System;
using System.Collections.Generic;
using VelleNix.Units;

namespace LORRIRIA
{
    /// <summary>
    /// The units of one unit type.
    /// </summary>
    [Serializable]
    public class UnitGroup
    {
        public UnitGroup(UnitType type, IEnumerable<Unit> units)
        {
            Type = type;
            // The given units are copied into a new list, so later changes to the source sequence
            // do not reach it; a null sequence throws.
            Subitems = new List<Unit>(units);
        }

        public UnitType Type { get; private set; }

        public IList<Unit> Subitems { get; private set; }
    }
}
