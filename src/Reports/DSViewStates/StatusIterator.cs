/*
 * Gives a read-only IList view of one channel's reading statuses in a dataset. Every access reads
 * straight from the parent's Readings, so nothing is copied, and the list follows readings added
 * later. Every mutating member throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports.DSViewStates
{
    public class StatusIterator : System.Collections.Generic.IList<VelleNix.Device.ReadingStatus>
    {
        private VelleNix.Dataset _parent;
        private int _channel;

        public StatusIterator(VelleNix.Dataset parent, int channel)
        {
            this._parent = parent;
            this._channel = channel;
        }

        public int IndexOf(VelleNix.Device.ReadingStatus item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, VelleNix.Device.ReadingStatus item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public VelleNix.Device.ReadingStatus this[int index]
        {
            // Reads the status of the given reading for the stored channel. Index range checks are
            // left to the Readings list.
            get { return this._parent.Readings[index].ChannelValues[this._channel].Status; }
            set { throw new NotSupportedException(); }
        }

        public void Add(VelleNix.Device.ReadingStatus item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(VelleNix.Device.ReadingStatus item)
        {
            // Scans every reading, so the cost grows with the number of readings.
            return this._parent.Readings.Select(val => val.ChannelValues[this._channel].Status).Contains(item);
        }

        public void CopyTo(VelleNix.Device.ReadingStatus[] array, int arrayIndex)
        {
            // Stops at the end of the target array or at Count, whichever comes first. For
            // example, with array length 5, arrayIndex 3 and Count 10, only items 0 and 1 are
            // copied.
            for (var i = 0; i < array.Length - arrayIndex && i < this.Count; i++)
            {
                array[i + arrayIndex] = this[i];
            }
        }

        public int Count
        {
            get { return this._parent.Readings.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(VelleNix.Device.ReadingStatus item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<VelleNix.Device.ReadingStatus> GetEnumerator()
        {
            // Count is read again on every step, so readings added during enumeration are
            // included.
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
