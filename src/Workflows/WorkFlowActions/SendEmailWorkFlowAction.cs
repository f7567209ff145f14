/*
 * Emails a recipient when a workflow runs, after replacing placeholder tokens in the subject and
 * in a XAML body with text taken from the trigger results, the devices or the clock. The body is
 * substituted, parsed as XAML, wrapped in a FlowDocument, saved back to XAML and converted to HTML
 * before EmailHelper sends it. Recipient, subject and body are notifying properties that Clone
 * copies and that are saved and restored under three fixed keys. The token list is static and
 * shared by every instance.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using VelleNix;
    using MTControls.Helpers.XAMLtoHTML;
    using LORRIRIA.Email;
    using LORRIRIA.Exceptions;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Logging;
    using LORRIRIA.Properties;
    using LORRIRIA.Reporting;
    using LORRIRIA.Security;
    using LORRIRIA.Usages.Collections.Remote;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    using MTCommon.Extensions;
    #endregion Using Statements

    [Serializable]
    public class SendEmailWorkFlowAction : WorkFlowAction
    {
        #region Fields

        /// <summary>
        /// Keys under which GetObjectData stores the three properties and the deserializing
        /// constructor finds them; they are also the names passed to OnPropertyChanged, so renaming
        /// one changes both.
        /// </summary>
        private const string EmailTextPropertyString = "EmailText";
        private const string RecipientPropertyString = "Recipient";
        private const string SubjectPropertyString = "Subject";

        private Contact _Recipient;
        private string _Subject;
        /// <summary>
        /// Default body built from resource strings. It stays in place until EmailText is set,
        /// including on a deserialized instance that has no EmailText entry.
        /// </summary>
        private string _EmailText = string.Format(LORRIRIA.Properties.WorkflowsRes.EmailActionText, LORRIRIA.Properties.WorkflowsRes.EmailActionText1, LORRIRIA.Properties.WorkflowsRes.EmailActionText2, LORRIRIA.Properties.WorkflowsRes.EmailActionText3);

        #endregion Fields

        #region Constructors

 	    /// <summary>
 	    /// Runs once before first use of the type, so all instances share one list; the order of
 	    /// its entries is the order in which PerformSubstitutions applies them.
 	    /// </summary>
 	    static SendEmailWorkFlowAction()
 	    {
 	        Replacements = new List<EmailSub>
 	        {
                new DevicesEmailSub("<Device Serial Number>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubSerialDesc, a => a.SerialNumber),
                new DevicesEmailSub("<Device ID>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubIDDesc, a => a.ID),
                new DevicesEmailSub("<Device Name>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubNameDesc, a => a.Name),
                new DevicesEmailSub("<Device Readings>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubReadingsDesc, a => a.Readings.ToString()),
                new DevicesEmailSub("<Device Interval>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubIntervalDesc, a => a.ReadingRate.ToString()),
                new TriggersEmailSub("<Trigger Name>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubTriggerNameDesc, a => a.Name), 
                new TriggersEmailSub("<Trigger Description>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubTriggerDescDesc, a => a.Description),
                new WildEmailSub("<Time>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubTimeDesc, () => DateTime.Now.ToString(Helpers.GetShortTimeFormat())),  
                new WildEmailSub("<Date>", LORRIRIA.Properties.WorkflowsRes.EmailActionSubDateDesc, () => DateTime.Now.ToString(Helpers.GetShortDateFormat())),  
            };
 	    }

        public SendEmailWorkFlowAction()
        { }

        /// <summary>
        /// Restores the action entry by entry. Unknown names are skipped, and missing ones keep the
        /// field defaults, so the body falls back to the resource text. Values go through the
        /// property setters.
        /// </summary>
        private SendEmailWorkFlowAction(SerializationInfo info, StreamingContext context) :
            base()
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                SerializationEntry field = enumerator.Current;

                switch (field.Name)
                {
                    case EmailTextPropertyString:
                        EmailText = info.GetString(field.Name);
                        break;
                    case RecipientPropertyString:
                        Recipient = (Contact)info.GetValue(field.Name, typeof(Contact));
                        break;
                    case SubjectPropertyString:
                        Subject = info.GetString(field.Name);
                        break;
                }
            }
        }

        #endregion Constructors

        #region Properties

        public static List<EmailSub> Replacements { get; private set; }

        public override string Name
        {
            get { return LORRIRIA.Properties.WorkflowsRes.EmailActionName; }
        }

        public string EmailText
        {
            get { return _EmailText; }
            set
            {
                // Returns early when the new value == the old one, so PropertyChanged is raised
                // only for a real change; the other setters follow the same rule.
                if (value == _EmailText)
                    return;
                _EmailText = value;
                OnPropertyChanged(EmailTextPropertyString);
            }
        }

        public Contact Recipient
        {
            get { return _Recipient; }
            set
            {
                if (value == _Recipient)
                    return;
                _Recipient = value;
                OnPropertyChanged(RecipientPropertyString);
            }
        }

        public string Subject
        {
            get { return _Subject; }
            set
            {
                if (value == _Subject)
                    return;
                _Subject = value;
                OnPropertyChanged(SubjectPropertyString);
            }
        }

        #endregion Properties

        #region Methods

        public override void Execute(WorkFlowExecutionResult results)
        {
            // EmailText is XAML, and tokens are replaced in the raw markup before parsing, so
            // substituted values are escaped first and are parsed as text, not as markup.
            object obj = XamlReader.Parse(PerformSubstitutions(EmailText, results.Triggers, true));
            var doc = new FlowDocument();
            // The parsed root is taken as a Section and wrapped in a FlowDocument, because the
            // converter takes serialized document XAML, which XamlWriter.Save produces on the next
            // line.
            doc.Blocks.Add(obj as Section); //converting xaml to section, and adding to a document
            string strHtml = HtmlFromXamlConverter.ConvertXamlToHtml(XamlWriter.Save(doc));

            // Recipient must be set, as IsValid requires. The subject is not parsed as XAML here,
            // so it is substituted without escaping. Because this is a separate call, the Time
            // token reads the clock again and can differ from the body's value if the minute turns
            // in between.
            EmailHelper.Send(Recipient.Email, PerformSubstitutions(Subject, results.Triggers), strHtml, true); 
        }

        /// <summary>
        /// Requires a recipient and a subject and body that are not empty or whitespace; Execute
        /// relies on Recipient being non-null.
        /// </summary>
        public override bool IsValid()
        {
            return Recipient != null &&
                   !string.IsNullOrWhiteSpace(Subject) &&
                   !string.IsNullOrWhiteSpace(EmailText);
        }

        public override WorkFlowAction Clone()
        {
            return new SendEmailWorkFlowAction { EmailText = EmailText, Recipient = Recipient, Subject = Subject};
        }

        /// <summary>
        /// Tokens are applied in list order and String.Replace is ordinal and case-sensitive, so
        /// "&lt;device name&gt;" stays as typed. A value containing a later token, such as a device
        /// name holding "&lt;Time&gt;", is replaced again unless escaped: escape writes the values
        /// as XML text for a markup body. A null string throws.
        /// </summary>
        public string PerformSubstitutions(string s, IList<TriggerExecutionResult> triggers, bool escape = false)
        {
            // The value for each token is computed on every call, even when the token is absent
            // from s. With escape set, a trigger named A&B is written as A&amp;B and parses back
            // to A&B.
            foreach (var replacement in Replacements)
                s = s.Replace(replacement.Name, escape ? SecurityElement.Escape(replacement.GetSub(triggers)) : replacement.GetSub(triggers));

            return s;
        }

        /// <summary>
        /// Writes the three entries that the private constructor reads back under the same keys.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(EmailTextPropertyString, EmailText);
            info.AddValue(RecipientPropertyString, Recipient);
            info.AddValue(SubjectPropertyString, Subject);
        }

        #endregion Methods
    }

    public class TriggersEmailSub : EmailSub
    {
        #region Fields

        private Func<WorkFlowTrigger, string> _selector;

        #endregion Fields

        #region Constructors

        public TriggersEmailSub(string name, string description, Func<WorkFlowTrigger, string> selector) :
            base(name, description)
        {
            _selector = selector;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Joins one value per trigger result, in list order and with duplicates kept, using the
        /// localization culture's list separator plus a space. With separator ",", triggers A and B
        /// give "A, B". An empty list gives an empty string.
        /// </summary>
        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            var sep = string.Format("{0} ", WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator);
            return string.Join(sep, results.Select(val => _selector(val.Trigger)));
        }

        #endregion Methods
    }

    /// <summary>
    /// Fills a token without using the trigger results; the selector runs again on every call,
    /// which is how the Time and Date tokens read the clock at the moment of substitution.
    /// </summary>
    public class WildEmailSub : EmailSub
    {
        #region Fields

        private Func<string> _selector;

        #endregion Fields

        #region Constructors

        public WildEmailSub(string name, string description, Func<string> selector) :
            base(name, description)
        {
            _selector = selector;
        }

        #endregion Constructors

        #region Methods

        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            return _selector();
        }

        #endregion Methods
    }
}
