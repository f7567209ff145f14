/*
 * Runs a device action once for each distinct device across the triggers, one device at a time.
 * The first device that throws stops the loop, and its exception is rethrown wrapped together with
 * that device.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using VelleNix;
    using LORRIRIA.Exceptions;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    #endregion Using Statements

    public abstract class SingleDeviceWorkFlowAction : DeviceWorkFlowAction
    {
        public override void Execute(WorkFlowExecutionResult result)
        {
            foreach (Device device in result.DistinctDevices)
            {
                try
                {
                    this.Execute(device, result.WorkFlow);
                }
                catch (Exception ex)
                {
                    throw new DeviceWorkflowException(ex, device);
                }
            }
        }
    }
}
