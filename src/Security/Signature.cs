using System;
using System.Text;
using System.Runtime.Serialization;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Security
{
    /// <summary>
    /// This class hold the signature's information for database signing
    /// </summary>
    [Serializable]
    public class Signature : ISerializable
    {
        /// <summary>
        /// These strings are the keys inside stored records; renaming one makes existing rows load
        /// that field as its default.
        /// </summary>
        private const string USERNAME = "UserName";
        private const string FIRSTNAME = "FirstName";
        private const string LASTNAME = "LastName";
        private const string COMMENT = "Comment";
        private const string USERID = "UserID";
        private const string SIGNTIME = "SignTime";
        private const string ISLOCKED = "IsLocked";
        private const string CHANGESACCEPTED = "ChangesAccepted";

        #region Constructor

        /// <summary>
        /// Signs now for the given user, with the meaning given and whether the changes are accepted.
        /// </summary>
        internal Signature(User user, string comment, bool changesAccepted)
        {
            UserName = user.Username;
            FirstName = user.FirstName;
            LastName = user.LastName;
            UserID = user.UserID;
            Comment = comment;
            ChangesAccepted = changesAccepted;
            SignTime = DateTime.Now;
        }

        #region Special serialization constructor
        /// <summary>
        /// Initializes a new instance of the Signature class.
        /// </summary>
        private Signature(SerializationInfo info, StreamingContext context)
        {
            // Entries are read by enumeration rather than by a direct Get per name, so a field
            // absent from older stored bytes keeps its default instead of throwing, and unknown
            // names are skipped.
            var enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var element = enumerator.Current;
                switch (element.Name)
                {
                    case USERNAME:
                        this.UserName = info.GetString(USERNAME);
                        break;
                    case FIRSTNAME:
                        this.FirstName = info.GetString(FIRSTNAME);
                        break;
                    case LASTNAME:
                        this.LastName = info.GetString(LASTNAME);
                        break;
                    case USERID:
                        this.UserID = info.GetInt64(USERID);
                        break;
                    case SIGNTIME:
                        // Written as UTC by GetObjectData, so this turns it back into the reader's
                        // local time.
                        this.SignTime = info.GetDateTime(SIGNTIME).ToLocalTime();
                        break;
                    case COMMENT:
                        this.Comment = info.GetString(COMMENT);
                        break;
                    case ISLOCKED:
                        this.IsLocked = info.GetBoolean(ISLOCKED);
                        break;
                    case CHANGESACCEPTED:
                        this.ChangesAccepted = info.GetBoolean(CHANGESACCEPTED);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #endregion Constructor

        #region Signature properties
        /// <summary>
        /// Gets the username.
        /// </summary>
        public string UserName { get; private set; }
        /// <summary>
        /// Gets the first name of the user.
        /// </summary>
        public string FirstName { get; private set; }
        /// <summary>
        /// Gets the last name of the user.
        /// </summary>
        public string LastName { get; private set; }
        /// <summary>
        /// Gets the comment.
        /// </summary>
        public string Comment { get; private set; }
        /// <summary>
        /// Gets the user ID.
        /// </summary>
        private long UserID { get; set; }
        /// <summary>
        /// Gets the time signed.
        /// </summary>
        public DateTime SignTime { get; private set; }
        /// <summary>
        /// Gets the signature needs to be displayed: firstname + lastname
        /// </summary>
        public string FullName { get { return string.Format("{0} {1}", FirstName, LastName); } }
        /// <summary>
        /// Gets the locked value.
        /// </summary>
        public bool IsLocked { get; private set; }
        /// <summary>
        /// Gets the changes accepted value.
        /// </summary>
        public bool ChangesAccepted { get; private set; }

        /// <summary>
        /// This changes only the in-memory flag; it reaches the database only when the signature is
        /// serialized again.
        /// </summary>
        internal void Lock()
        {
            IsLocked = true;
        }

        internal void Unlock()
        {
            IsLocked = false;
        }
        #endregion

        #region Additional functions
        /// <summary>
        /// Gets data to serialized needed for ISerializable interface
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(USERNAME, UserName);
            info.AddValue(FIRSTNAME, FirstName);
            info.AddValue(LASTNAME, LastName);
            // UserID is private but still stored, so it survives a round trip through the
            // database.
            info.AddValue(USERID, UserID);
            info.AddValue(COMMENT, Comment);
            // Stored in UTC so the bytes do not depend on the writing machine's time zone; the
            // reading constructor converts back to local time.
            info.AddValue(SIGNTIME, SignTime.ToUniversalTime());
            info.AddValue(ISLOCKED, IsLocked);
            info.AddValue(CHANGESACCEPTED, ChangesAccepted);
        }

        /// <summary>
        /// Serializes the current signature for save in the data base.
        /// </summary>
        public byte[] Serialize()
        {
            return SerializerHelper.SerializeToDB(this);
        }

        /// <summary>
        /// Deserializes the specified data into the current signature.
        /// </summary>
        public static Signature Deserialize(byte[] datas)
        {
            // A null column gives a null signature, matching Serialize(null) returning null.
            if (datas == null)
                return null;

            // A payload that decodes to some other type yields null here instead of an exception.
            return SerializerHelper.DeserializeFromDB(datas) as Signature;
        }

        /// <summary>
        /// Serializes the specified signature for save in the data base.
        /// </summary>
        public static byte[] Serialize(Signature toSerialize)
        {
            // Null in gives null out, so an unsigned record can be stored without a byte array.
            if (toSerialize == null)
                return null;

            return toSerialize.Serialize();
        }

        /// <summary>
        /// Converts the current signature to a string.
        /// </summary>
        public override string ToString()
        {
            return this.FirstName + " " + this.LastName;
        }
        #endregion
    }
}
