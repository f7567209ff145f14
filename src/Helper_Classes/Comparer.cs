/*
 * Reduces a sequence to its single shared value, or null when the values differ, and reports
 * whether that result changed.
 */
using System;
using System.Collections.Generic;

namespace LORRIRIA.Helper_Classes
{
    public class Comparer<T> where T : struct
    {
        public T? Value { get; private set; }

        public bool Recalculate(IEnumerable<T> values)
        {
            T? current = this.Value;
            Value = GetValue(values);
            // Two nulls count as equal here, so going from no value to no value reports no change.
            return !(current.Equals(Value));
        }

        private static T? GetValue(IEnumerable<T> values)
        {
            T? val = null;
            foreach (T current in values)
            {
                if (val == null)
                {
                    val = current;
                }
                if (!val.Value.Equals(current))
                {
                    return null;
                }
            }
            // For 4, 4, 4 the result is 4; for 4, 5 it is null, as it is for an empty sequence.
            return val;
        }
    }
}
