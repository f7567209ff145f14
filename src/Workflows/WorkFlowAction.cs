namespace LORRIRIA.Workflows
{
    #region Using Statements
    using System;
    using System.Runtime.Serialization;
    using MTCommon;
    #endregion Using Statements

    public abstract class WorkFlowAction : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        /// <summary>
        /// The name of this action.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Executes this action.
        /// </summary>
        public abstract void Execute(WorkFlowExecutionResult result);

        /// <summary>
        /// Creates a copy of this action.
        /// </summary>
        public abstract WorkFlowAction Clone();

        /// <summary>
        /// Actions sort by Name. Null sorts before any action, and a non-action argument throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            var action = (WorkFlowAction)obj;
            return String.Compare(Name, action.Name);
        }

        /// <summary>
        /// Actions with no required settings are valid by default.
        /// </summary>
        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Writes nothing; overrides call this first and then add their own entries.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
