/*
 * Turns a possibly null Signature into bindable display values for a print template. A null
 * signature yields only the unverified text; otherwise the verified text is shown with the
 * signer's time and full name. Each setter raises a change notification only when the new value
 * differs from the stored one.
 */
using System;
using MTCommon;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.PrintTemplates
{
    public class SignaturePanelVM : NotifyPropertyChangedBase
    {
        private readonly Signature _signature;
        private DateTime _SignedTime;
        private string _SignedName;
        private string _SignedString;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="signature"></param>
		public SignaturePanelVM(Signature signature)
        {
            _signature = signature;

            // With no signature, SignedTime keeps default(DateTime) and SignedName stays null, so
            // anything bound to them must handle both.
            if (_signature == null)
            {
                SignedString = LORRIRIA.Properties.Resources.UNVERIFIED;
                return;
            }

            SignedString = LORRIRIA.Properties.Resources.VERIFIED;
            SignedTime = signature.SignTime;
            SignedName = signature.FullName;
        }

        public DateTime SignedTime
        {
            get { return _SignedTime; }
            set
            {
                // Returning early on equal values keeps bindings from receiving notifications for
                // assignments that change nothing.
                if (value == _SignedTime) return;
                _SignedTime = value;
                OnPropertyChanged();
            }
        }

        public string SignedName
        {
            get { return _SignedName; }
            set
            {
                if (value == _SignedName) return;
                _SignedName = value;
                OnPropertyChanged();
            }
        }

        public string SignedString
        {
            get { return _SignedString; }
            set
            {
                if (value == _SignedString) return;
                _SignedString = value;
                OnPropertyChanged();
            }
        }
    }
}
