namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelleNix;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    using WPFLocalizeExtension.Engine;
    #endregion Using Statements

    /// <summary>
    /// A token of an e-mail text, such as "&lt;Device Name&gt;", and how to fill it from a run's
    /// trigger results.
    /// </summary>
    public abstract class EmailSub
    {
        protected EmailSub(string name, string description)
        {
            Name = name;
            Description = description;
        }

        /// <summary>
        /// The token as typed in the text.
        /// </summary>
        public string Name { get; private set; }

        public string Description { get; private set; }

        public abstract string GetSub(IList<TriggerExecutionResult> results);
    }

    /// <summary>
    /// Fills a token with one value per device of the results, each device once, in the order the
    /// results name them.
    /// </summary>
    public class DevicesEmailSub : EmailSub
    {
        private readonly Func<Device, string> _selector;

        public DevicesEmailSub(string name, string description, Func<Device, string> selector) :
            base(name, description)
        {
            _selector = selector;
        }

        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            var sep = LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ";
            return string.Join(sep, results.SelectMany(a => a.Devices).Distinct().Select(_selector));
        }
    }
}
