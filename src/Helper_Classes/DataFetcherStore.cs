/*
 * Keeps an in-memory cache of database-backed objects keyed by DatabaseKey, holding each only
 * through a WeakReference so unused objects can still be collected. Subclasses supply the database
 * read and write; Put writes and caches, Fetch serves a live cached object or falls back to the
 * database, and Update and Purge adjust the cache without touching storage.
 */
using VelleNix;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Helper_Classes
{
    internal abstract class DataFetcherStore<T> where T : IHaveDatabaseKey
    {
        //
        // Cache of WeakReferences
        // only weakly holding reference objects 
        // objects still get garbage collected
        private Dictionary<long, WeakReference> cache = new Dictionary<long, WeakReference>();

        protected DataFetcherStore()
        {
        }

        public IEnumerable<T> LoadedItems
        {
            // Evaluated lazily on each enumeration, skipping entries whose objects were collected;
            // those dead entries stay in the dictionary until replaced or purged.
            get { return from item in cache.Values let target = item.Target where target != null select (T)target; }
        }


        //
        // overrides
        protected abstract T GetItemFromDatabase(long p);
        protected abstract long PutItemToDatabase(T p);


        public void Put(T a)
        {
            DebugOut.WriteLine("std", string.Format("Putting: {0} of type {1}", a, typeof(T)));

            // The key returned by the write is stored on the object before caching, since the
            // cache is indexed by that key.
            a.DatabaseKey = PutItemToDatabase(a);

            Update(a);
        }

        public T Fetch(IHaveDatabaseKey a)
        {
            return Fetch(a.DatabaseKey);
        }

        public void Purge(T a)
        {
            if (cache.ContainsKey(a.DatabaseKey))
            {
                cache.Remove(a.DatabaseKey);
            }
        }

        public void Update(T a)
        {
            if (!cache.ContainsKey(a.DatabaseKey)) cache.Add(a.DatabaseKey, new WeakReference(a));
            else cache[a.DatabaseKey] = new WeakReference(a);
        }

        public T Fetch(long a)
        {
            DebugOut.WriteLine("In Fetch1: ", string.Format("Fetching type: {0} Key: {1}", typeof(T), a));
            object target = cache.ContainsKey(a) ? cache[a].Target : null;
            if (target != null)
            {
                DebugOut.WriteLine("In Fetch1: ", string.Format("Found in cache: {0}", a));
                return (T)target;
            }
            else
            {
                DebugOut.WriteLine("In Fetch1: ", string.Format("Not found in cache: {0}, queueing fetch.", a));
                T d = GetItemFromDatabase(a);
                // A null result is not cached and ends in the ArgumentException below.
                if (d != null)
                {
                    if (!cache.ContainsKey(a)) cache.Add(a, new WeakReference(d));
                    else cache[a] = new WeakReference(d);

                    return d;
                }
            }

            throw new ArgumentException(ExceptionsRes.UnableToFindItem);
        }
    }
}
