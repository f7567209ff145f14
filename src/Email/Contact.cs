using System;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Someone the program can send e-mail to.
    /// </summary>
    [Serializable]
    public class Contact
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? Email : string.Format("{0} <{1}>", Name, Email);
        }
    }
}
