/*
 * Carries what one workflow run needs: the workflow, the trigger results that fired it and the
 * trigger time, plus the devices those results name.
 */
namespace LORRIRIA.Workflows
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelleNix;
    using LORRIRIA.UsageStatistics;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    #endregion Using Statements

    public class WorkFlowExecutionResult
    {
        public WorkFlowExecutionResult(WorkFlow workFlow, IList<TriggerExecutionResult> triggers, DateTime triggerTime)
        {
            WorkFlow = workFlow;
            Triggers = triggers;
            TriggerTime = triggerTime;
        }

        #region Properties

        public WorkFlow WorkFlow { get; private set; }

        public IList<TriggerExecutionResult> Triggers { get; private set; }

        public DateTime TriggerTime { get; private set; }

        /// <summary>
        /// Recomputed on each read; a device reported by two triggers appears only once, by
        /// Device's default equality.
        /// </summary>
        public IEnumerable<Device> DistinctDevices
        {
            get { return Triggers.SelectMany(a => a.Devices).Distinct(); }
        }

        #endregion Properties
    }
}
