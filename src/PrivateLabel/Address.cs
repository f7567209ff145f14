/*
 * Holds a postal address whose parts are fixed at construction and formats it as multi-line text,
 * skipping any part that is null or empty.
 */
namespace LORRIRIA.PrivateLabel
{
    public class Address
    {
        public Address(string address1, string address2, string city, string state, string country, string zip)
        {
            Address1 = address1;
            Address2 = address2;
            City = city;
            State = state;
            Country = country;
            Zip = zip;
        }

        public string Address1 { get; private set; }
        public string Address2 { get; private set; }
        public string City { get; private set; }
        public string State { get; private set; }
        public string Country { get; private set; }
        public string Zip { get; private set; }

        /// <summary>
        /// Builds up to four lines: Address1, Address2, a city/state/zip line and the country. For
        /// example City "Alba", State "XY" and Zip "123" give "Alba,XY  123"; with no city the
        /// comma is dropped and the line starts at the state. Each line ends in a newline except
        /// the country.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;

            bool hasCity = !string.IsNullOrEmpty(this.City);
            bool hasState = !string.IsNullOrEmpty(this.State);
            bool hasZip = !string.IsNullOrEmpty(this.Zip);

            if (!string.IsNullOrEmpty(this.Address1))
            {
                result += this.Address1 + "\n";
            }
            if (!string.IsNullOrEmpty(this.Address2))
            {
                result += this.Address2 + "\n";
            }

            if (hasCity)
            {
                result += this.City;
            }

            if (hasCity && hasState)
            {
                result += ",";
            }

            if (hasState)
            {
                result += this.State;
            }
            if (hasZip)
            {
                // Two spaces go before the zip even when nothing precedes it, so a zip-only line
                // starts with spaces.
                result = result + "  " + this.Zip;
            }
            if (hasCity || hasState || hasZip)
            {
                result += "\n";
            }

            if (!string.IsNullOrEmpty(this.Country))
            {
                result += this.Country;
            }

            return result;
        }
    }
}
