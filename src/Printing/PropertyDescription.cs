using System;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// A printed grid column: its key, its header and how a row's value is read.
    /// </summary>
    public class PropertyDescription
    {
        public PropertyDescription(string key, string header, Func<object, object> getValue)
        {
            Key = key;
            Header = header;
            GetValue = getValue;
        }

        public string Key { get; private set; }
        public string Header { get; private set; }
        public Func<object, object> GetValue { get; private set; }
    }
}
