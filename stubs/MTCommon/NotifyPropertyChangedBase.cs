// Stand-in for the common library's change-notification base: raises PropertyChanged by name.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MTCommon
{
    [Serializable]
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        // Names of properties that many view models share.
        public const string TITLE = "Title";
        public const string COMMENT = "Comment";
        public const string MODIFIED_DATE_STRING = "ModifiedDate";
        public const string LAST_MODIFIED_USER = "LastModifiedUser";
        public const string IS_SIGNED = "IsSigned";
        public const string SIGNATURE_DATE_STRING = "SignedUser";
        public const string COLLECTION_TITLE = "CollectionTitle";
        public const string REPORTS = "Reports";

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
