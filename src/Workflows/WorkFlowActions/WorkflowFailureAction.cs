/*
 * Turns a workflow's exception into user-facing messages for failure actions. Aggregates are
 * flattened, and the callback runs once per resulting exception with its message text.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using System.Linq;
    using LORRIRIA.Exceptions;
    #endregion Using Statements

    public abstract class WorkflowFailureAction : WorkFlowAction
    {
        #region Methods

        protected void ProcessException(Exception actionException, Action<Exception, string> exceptionProcessor)
        {
            if (actionException == null)
                return;
            if (exceptionProcessor == null)
                throw new ArgumentNullException("exceptionProcessor");

            // Example: an aggregate holding a device failure for two devices plus one other
            // exception gives two callbacks. The first carries two "device - message" lines joined
            // by a newline, the second that exception's message. A null exception returns before
            // the callback is even checked.
            var aggregateException = actionException as AggregateException;
            var exceptions = aggregateException != null ?
                aggregateException.Flatten().InnerExceptions.ToArray() :
                new Exception[] { actionException };

            foreach (Exception exception in exceptions)
            {
                var workflowException = exception as DeviceWorkflowException;
                var errorMessage = workflowException != null ?
                    workflowException.Devices.Select(a => string.Format("{0} - {1}", a.ToDisplayString(), workflowException.GetInnerMessage())) :
                    new[] { exception.GetInnerMessage() };

                var fullErrorMessage = string.Join(Environment.NewLine, errorMessage);

                exceptionProcessor(exception, fullErrorMessage);
            }
        }

        #endregion Methods
    }
}
