/*
 * Checks three helpers. Preferences reads typed values out of a static store. DataFetcherStore
 * caches items over a database reached through two overridable methods. Comparer keeps the value
 * shared by all items of a list, or null when they differ.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows;
using Xunit;

namespace LORRIRIA.Tests
{
    // Preferences keep their values in one static store, so the tests that seed it run one by one.
    [Collection("Preferences")]
    public class HelperTests
    {
        [Fact]
        public void Preferences_GiveTheStoredValueOrTheDefaultForAWrongType()
        {
            // Preferences read their file from the settings' folder, which doesn't resolve here,
            // so the stored values are given directly.
            var workflows = new ObservableCollection<WorkFlow>();
            // Workflows gets a value of the right type, while DefaultWorkflowSettings gets a
            // string, which is not a WorkflowSettings.
            typeof(Preferences).GetField("_values", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new Dictionary<string, object> { { "Workflows", workflows }, { "DefaultWorkflowSettings", "not settings" } });

            Assert.Same(workflows, Preferences.Workflows);
            WorkflowSettings settings = Preferences.DefaultWorkflowSettings;
            Assert.NotNull(settings);
            // The default is kept in place of the wrong value from then on.
            Assert.Same(settings, Preferences.DefaultWorkflowSettings);
        }

        private class Item : VelleNix.IHaveDatabaseKey
        {
            public long DatabaseKey { get; set; }
        }

        /// <summary>
        /// Counts database reads so a test can tell a cache hit from a fetch. Keys are the entry
        /// count plus one, so the first item put gets key 1.
        /// </summary>
        private class ItemStore : DataFetcherStore<Item>
        {
            public readonly Dictionary<long, Item> Database = new Dictionary<long, Item>();
            public int Reads;

            protected override Item GetItemFromDatabase(long key)
            {
                Reads++;
                Item item;
                return Database.TryGetValue(key, out item) ? item : null;
            }

            protected override long PutItemToDatabase(Item item)
            {
                long key = Database.Count + 1;
                Database[key] = item;
                return key;
            }
        }

        [Fact]
        public void DataFetcherStore_ServesCachedItemsAndFetchesOnAMiss()
        {
            var store = new ItemStore();
            var item = new Item();
            // Put stores the item and writes the returned key into its DatabaseKey. The fetch that
            // follows is served from the cache with no read.
            store.Put(item);
            Assert.Equal(1, item.DatabaseKey);
            Assert.Same(item, store.Fetch(1));
            Assert.Equal(0, store.Reads);

            // Purge drops the item from the cache but not from the database, so the next fetch
            // reads it back with one read.
            store.Purge(item);
            Assert.Same(item, store.Fetch(1));
            Assert.Equal(1, store.Reads);

            // Key 2 is in neither the cache nor the database. The database method gives null and
            // Fetch throws.
            Assert.Throws<ArgumentException>(() => store.Fetch(2));
        }

        [Fact]
        public void Comparer_HoldsTheSharedValueAndReportsChanges()
        {
            var comparer = new Helper_Classes.Comparer<int>();

            // Recalculate returns true only when the shared value changes. Three 2s set it to 2,
            // and a lone 2 leaves it unchanged. 2 and 3 differ, giving null, and an empty list
            // leaves that null in place.
            Assert.True(comparer.Recalculate(new[] { 2, 2, 2 }));
            Assert.Equal(2, comparer.Value);
            Assert.False(comparer.Recalculate(new[] { 2 }));

            Assert.True(comparer.Recalculate(new[] { 2, 3 }));
            Assert.Null(comparer.Value);
            Assert.False(comparer.Recalculate(new int[0]));
        }
    }
}
