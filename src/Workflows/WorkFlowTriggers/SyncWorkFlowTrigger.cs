/*
 * Base for triggers evaluated on demand: a subclass implements Test(device), and the public Test()
 * runs it over the devices the target selects and returns the matches in a TriggerExecutionResult.
 */
using System.Linq;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract class SyncWorkFlowTrigger : WorkFlowTrigger
    {
        protected SyncWorkFlowTrigger()
        {
        }

        protected SyncWorkFlowTrigger(SyncWorkFlowTrigger trigger) : base(trigger)
        {
        }

        protected SyncWorkFlowTrigger(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Tests the specified d.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <returns></returns>
        protected abstract bool Test(VelleNix.Device d);

        /// <summary>
        /// Tests this instance.
        /// </summary>
        public TriggerExecutionResult Test()
        {

            // Target must be non-null; GetTargets yields only own, COM-connected devices the
            // target includes, and ToArray fixes the matches at call time.
            return new TriggerExecutionResult(this, this.Target.GetTargets().Where(val => this.Test(val)).ToArray());
        }

    }
}
