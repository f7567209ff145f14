namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading.Tasks;
    using VelleNix;
    using LORRIRIA.Exceptions;
    #endregion Using Statements

    /// <summary>
    /// An action done to each device the triggers picked.
    /// </summary>
    [Serializable]
    public abstract class DeviceWorkFlowAction : WorkFlowAction
    {
        protected abstract void Execute(Device device, WorkFlow workflow);
    }

    /// <summary>
    /// Runs on all the devices at once. A device that fails does not stop the others; the failures
    /// come back together as an AggregateException of one DeviceWorkflowException per device.
    /// </summary>
    [Serializable]
    public abstract class MultipleDeviceWorkFlowAction : DeviceWorkFlowAction
    {
        public override void Execute(WorkFlowExecutionResult result)
        {
            var failures = new ConcurrentQueue<Exception>();
            Parallel.ForEach(result.DistinctDevices.ToArray(), device =>
            {
                try
                {
                    Execute(device, result.WorkFlow);
                }
                catch (Exception ex)
                {
                    if (Utils.IsCriticalException(ex))
                        throw;
                    failures.Enqueue(new DeviceWorkflowException(ex, device));
                }
            });
            if (!failures.IsEmpty)
                throw new AggregateException(failures);
        }
    }
}
