/*
 * Sends an e-mail about a failed workflow run to each recipient in the workflow's effective
 * settings. The subject names the workflow and its last failed action, and the body holds one line
 * per message that ProcessException reports for the last exception.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using LORRIRIA.Email;
    using LORRIRIA.Properties;
    #endregion Using Statements

    /// <summary>
    /// Mails the failure to the recipients of the workflow's settings when their failure e-mail is
    /// on.
    /// </summary>
    public class EmailWorkflowFailureAction : WorkflowFailureAction
    {
        public override string Name
        {
            get { return WorkflowsRes.EmailActionName; }
        }

        public override void Execute(WorkFlowExecutionResult result)
        {
            var workflow = result.WorkFlow;
            var settings = workflow.EffectiveSettings;
            // Nothing is sent when the failure e-mail is switched off or the recipient list is
            // null; an empty list also sends nothing.
            if (!settings.IsFailureEmailEnabled || settings.EmailRecipients == null)
                return;

            var subject = string.Format(WorkflowsRes.ActionFailedErrorFormat, workflow.Name, workflow.LastFailedAction.Name);
            var lines = new List<string>();
            // Only the message text of each reported exception is kept, in the order
            // ProcessException reports it.
            ProcessException(workflow.LastException, (e, message) => lines.Add(message));
            var body = string.Join(Environment.NewLine, lines);

            foreach (Contact contact in settings.EmailRecipients)
                EmailHelper.Send(contact.Email, subject, body, false);
        }

        /// <summary>
        /// The action keeps no fields of its own, so a new instance is a full copy.
        /// </summary>
        public override WorkFlowAction Clone()
        {
            return new EmailWorkflowFailureAction();
        }
    }
}
