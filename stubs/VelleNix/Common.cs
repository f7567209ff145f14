// Stand-in for the device library: shared helpers (epoch, trigger and ownership tests, debug
// output, critical-exception test) and the marker types the program refers to.
using System;
using System.Diagnostics;
using System.Threading;

namespace VelleNix
{
    public static class Extensions
    {
        /// <summary>The library's epoch; a date equal to it means "not set".</summary>
        public static readonly DateTime MTEPOCH = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Whether a trigger of this type counts its events (shock triggers do).</summary>
        public static bool DisplaysTriggerCount(this Device.TriggerType triggerType)
        {
            return triggerType == Device.TriggerType.Shock;
        }

        public static bool IsTemperature(this ThermocoupleType thermocoupleType)
        {
            return thermocoupleType != ThermocoupleType.None;
        }
    }

    public static class DebugOut
    {
        public static void WriteLine(string category, string message)
        {
            Debug.WriteLine(message, category);
        }
    }

    public static class Utils
    {
        /// <summary>Exceptions after which the process cannot safely go on, so they must not be swallowed.</summary>
        public static bool IsCriticalException(Exception e)
        {
            return e is OutOfMemoryException || e is StackOverflowException || e is AccessViolationException
                || e is ThreadAbortException || e is InvalidProgramException || e is AppDomainUnloadedException;
        }
    }

    public interface IHaveDatabaseKey
    {
        long DatabaseKey { get; set; }
    }

    /// <summary>Names this assembly, for its version and for serialization binding.</summary>
    public sealed class AssemblyReferenceDummy
    {
    }
}
