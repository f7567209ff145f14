using System.Collections.Generic;

namespace LORRIRIA
{
    /// <summary>
    /// Provides the values of an enumeration that a list offers.
    /// </summary>
    public interface IEnumDataProvider<T>
    {
        IEnumerable<T> GetValues();
    }
}
