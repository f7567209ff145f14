/*
 * Holds the retry and failure-email options for workflows and serializes them by hand through
 * ISerializable. GetObjectData writes four named values and the private constructor reads them
 * back by name, so both must use the same keys. The properties are plain fields with no checks,
 * and nothing here acts on the options itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LORRIRIA.Email;

namespace LORRIRIA.Workflows
{
    [Serializable]
    public sealed class WorkflowSettings : ISerializable
    {
        /// <summary>
        /// These names are the keys shared by writing and reading; renaming one leaves older stored
        /// data unread, because unmatched entries are skipped.
        /// </summary>
        private const String ActionRetryEnabledSerializationName = "IsActionRetryEnabled";
        private const String ActionRetryCountSerializationName = "ActionRetryCount";
        private const String FailureEmailEnabledSerializationName = "IsFailureEmailEnabled";
        private const String EmailListSerializationName = "EmailRecipients";

        private Boolean _IsActionRetryEnabled;
        private Int32 _ActionRetryCount;

        private Boolean _IsFailureEmailEnabled;
        private IEnumerable<Contact> _EmailRecipients;

        public WorkflowSettings()
        {
        }

        #region Serialization

        /// <summary>
        /// Entries are matched by name in any order, so a missing entry leaves its field at the
        /// default of false, zero or null. Example: data holding only ActionRetryCount 3 gives
        /// retry disabled with a count of 3.
        /// </summary>
        private WorkflowSettings(SerializationInfo info, StreamingContext context)
        {
            SerializationInfoEnumerator enumer = info.GetEnumerator();
            while (enumer.MoveNext())
            {
                SerializationEntry entry = enumer.Current;

                switch (entry.Name)
                {
                    case ActionRetryEnabledSerializationName:
                        IsActionRetryEnabled = info.GetBoolean(entry.Name);
                        break;
                    case ActionRetryCountSerializationName:
                        ActionRetryCount = info.GetInt32(entry.Name);
                        break;
                    case FailureEmailEnabledSerializationName:
                        IsFailureEmailEnabled = info.GetBoolean(entry.Name);
                        break;
                    case EmailListSerializationName:
                        // Reads back whatever collection object was written, cast to the interface
                        // type.
                        EmailRecipients = (IEnumerable<Contact>) info.GetValue(entry.Name, typeof (IEnumerable<Contact>));
                        break;
                }
            }
        }

        #endregion

        public Boolean IsActionRetryEnabled
        {
            get { return _IsActionRetryEnabled; }
            set { _IsActionRetryEnabled = value; }
        }

        /// <summary>
        /// No range check is made, so zero or negative counts are stored as given.
        /// </summary>
        public Int32 ActionRetryCount
        {
            get { return _ActionRetryCount; }
            set { _ActionRetryCount = value; }
        }

        public Boolean IsFailureEmailEnabled
        {
            get { return _IsFailureEmailEnabled; }
            set { _IsFailureEmailEnabled = value; }
        }

        public IEnumerable<Contact> EmailRecipients
        {
            get { return _EmailRecipients; }
            set { _EmailRecipients = value; }
        }

        /// <summary>
        /// Throws before writing anything when info is null; otherwise all four values are written,
        /// including a null recipient list.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            info.AddValue(ActionRetryEnabledSerializationName, IsActionRetryEnabled);
            info.AddValue(ActionRetryCountSerializationName, ActionRetryCount);

            info.AddValue(FailureEmailEnabledSerializationName, IsFailureEmailEnabled);
            info.AddValue(EmailListSerializationName, EmailRecipients);
        }
    }
}
