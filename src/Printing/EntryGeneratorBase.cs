namespace LORRIRIA
{
    /// <summary>
    /// Base of the generators that make a printed property row from an item of type T. Each
    /// generator declares its own GenerateEntry.
    /// </summary>
    internal abstract class EntryGeneratorBase<T>
    {
    }

    /// <summary>
    /// Base of the generators that make a printed property row from a value and two parameters.
    /// </summary>
    internal abstract class ParameterizedEntryGenerator<T1, T2, T3>
    {
    }
}
