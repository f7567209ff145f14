using System;
using System.Collections.Generic;
using VelleNix;

namespace LORRIRIA.Exceptions
{
    /// <summary>
    /// A workflow action that failed on the given devices; the cause is the inner exception.
    /// </summary>
    public class DeviceWorkflowException : Exception
    {
        public DeviceWorkflowException(Exception innerException, params Device[] devices)
            : base(innerException.Message, innerException)
        {
            Devices = devices;
        }

        public IList<Device> Devices { get; private set; }
    }
}
