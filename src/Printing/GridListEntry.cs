namespace LORRIRIA.Printing
{
    /// <summary>
    /// A name and value row of a printed property list, such as a device's settings.
    /// </summary>
    public class GridListEntry
    {
        public GridListEntry()
        {
        }

        public GridListEntry(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
