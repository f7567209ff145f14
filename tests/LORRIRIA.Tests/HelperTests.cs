using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Helper_Classes;
using Xunit;

namespace LORRIRIA.Tests
{
    public class HelperTests
    {
        [Serializable]
        private class ContextProbe : ISerializable
        {
            public StreamingContextStates SeenOnWrite;
            public StreamingContextStates SeenOnRead;

            public ContextProbe() { }

            protected ContextProbe(SerializationInfo info, StreamingContext context)
            {
                SeenOnWrite = (StreamingContextStates)info.GetInt32("state");
                SeenOnRead = context.State;
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("state", (int)context.State);
            }
        }

        [Fact]
        public void PreferencesFile_IsReadBackCompressedOrPlain()
        {
            var values = new Dictionary<string, object> { { "Workflows", new List<string> { "daily start" } }, { "Count", 3 } };
            string path = Path.GetTempFileName();
            try
            {
                foreach (bool compress in new[] { true, false })
                {
                    SerializerHelper.SerializePreferencesFile(path, values, compress);
                    var read = (Dictionary<string, object>)SerializerHelper.DeserializePreferencesFile(path, compress);
                    Assert.Equal(new[] { "daily start" }, (List<string>)read["Workflows"]);
                    Assert.Equal(3, read["Count"]);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DatabaseAndFileSerialization_TellTheObjectWhereItGoes()
        {
            var fromDb = (ContextProbe)SerializerHelper.DeserializeFromDB(SerializerHelper.SerializeToDB(new ContextProbe()));
            Assert.Equal(StreamingContextStates.Persistence, fromDb.SeenOnWrite);
            Assert.Equal(StreamingContextStates.Persistence, fromDb.SeenOnRead);

            var fromFile = (ContextProbe)SerializerHelper.DeserializeFromFile(SerializerHelper.SerializeToFile(new ContextProbe()));
            Assert.Equal(StreamingContextStates.File, fromFile.SeenOnWrite);
            Assert.Equal(StreamingContextStates.File, fromFile.SeenOnRead);
        }

        private class Item : VelleNix.IHaveDatabaseKey
        {
            public long DatabaseKey { get; set; }
        }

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
            store.Put(item);
            Assert.Equal(1, item.DatabaseKey);
            Assert.Same(item, store.Fetch(1));
            Assert.Equal(0, store.Reads);

            store.Purge(item);
            Assert.Same(item, store.Fetch(1));
            Assert.Equal(1, store.Reads);

            Assert.Throws<ArgumentException>(() => store.Fetch(2));
        }

        [Fact]
        public void IteratorHelper_ReadsMissingValuesAsDefaultAndFollowsTheCount()
        {
            var values = new Dictionary<int, int> { { 1, 7 } };
            int count = 3;
            var list = new IteratorHelper<int>(values, () => count);

            Assert.Equal(new[] { 0, 7, 0 }, list.ToArray());
            Assert.Equal(1, list.IndexOf(7));
            Assert.Throws<ArgumentOutOfRangeException>(() => list[3]);

            count = 1;
            Assert.Single(list);
            Assert.Throws<NotSupportedException>(() => list.Add(1));
        }

        [Fact]
        public void Comparer_HoldsTheSharedValueAndReportsChanges()
        {
            var comparer = new Helper_Classes.Comparer<int>();

            Assert.True(comparer.Recalculate(new[] { 2, 2, 2 }));
            Assert.Equal(2, comparer.Value);
            Assert.False(comparer.Recalculate(new[] { 2 }));

            Assert.True(comparer.Recalculate(new[] { 2, 3 }));
            Assert.Null(comparer.Value);
            Assert.False(comparer.Recalculate(new int[0]));
        }

        public class XmlSample
        {
            public string Name { get; set; }
            public int Runs { get; set; }
        }

        [Fact]
        public void XmlSerialization_RoundTrips()
        {
            string xml = XMLSerializationHelpers.Serialize(new XmlSample { Name = "DTX", Runs = 4 });
            var read = XMLSerializationHelpers.Deserialize<XmlSample>(xml);
            Assert.Equal("DTX", read.Name);
            Assert.Equal(4, read.Runs);
        }
    }
}
