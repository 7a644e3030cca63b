/*
 * Collects country records from a web service and converts their ISO alpha-3 codes to the codes in
 * a built-in table. GetFromWebservice downloads the country list as XML and appends one Nation per
 * country element to Values, with IOC first set equal to Code. UpdateIOCMapping then overwrites
 * IOC wherever the table has an entry. Values and the table live on the instance, and the class
 * derives from XmlSerializable, so a filled list can be saved and loaded.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml.Linq;
using System.Threading.Tasks;
using Garvotix.Communication.Web;

namespace Garvotix
{
    public class Nations : XmlSerializable
    {

        #region Fields
        /// <summary>
        /// Maps the alpha-3 code held in Nation.Code to the replacement IOC value; codes not listed
        /// keep IOC equal to Code.
        /// </summary>
        Dictionary<String, String> _iocmapping;
        #endregion Fields

        #region Properties
        public List<Nation> Values{ get; set;}
        #endregion Properties

        #region Constructors
            
        public Nations()
        {
            Values = new List<Nation>();
            _iocmapping = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key, so every key in this table must stay
            // distinct or construction fails. Values may equal keys: BHR maps to BRN, which is
            // itself a key, but the lookup is applied once, from Code, so it does not chain on to
            // BRU.
            _iocmapping.Add("DZA", "ALG");
            _iocmapping.Add("ASM", "ASA");
            _iocmapping.Add("AGO", "ANG");
            _iocmapping.Add("ATG", "ANT");
            _iocmapping.Add("ABW", "ARU");
            _iocmapping.Add("BHS", "BAH");
            _iocmapping.Add("BHR", "BRN");
            _iocmapping.Add("BGD", "BAN");
            _iocmapping.Add("BRB", "BAR");
            _iocmapping.Add("BLZ", "BIZ");
            _iocmapping.Add("BMU", "BER");
            _iocmapping.Add("BTN", "BHU");
            _iocmapping.Add("BWA", "BOT");
            _iocmapping.Add("VGB", "IVB");
            _iocmapping.Add("BRN", "BRU");
            _iocmapping.Add("BGR", "BUL");
            _iocmapping.Add("BFA", "BUR");
            _iocmapping.Add("KHM", "CAM");
            _iocmapping.Add("CYM", "CAY");
            _iocmapping.Add("TCD", "CHA");
            _iocmapping.Add("CHL", "CHI");
            _iocmapping.Add("COG", "CGO");
            _iocmapping.Add("CRI", "CRC");
            _iocmapping.Add("HRV", "CRO");
            _iocmapping.Add("DNK", "DEN");
            _iocmapping.Add("SLV", "ESA");
            _iocmapping.Add("GNQ", "GEQ");
            _iocmapping.Add("FJI", "FIJ");
            _iocmapping.Add("GMB", "GAM");
            _iocmapping.Add("DEU", "GER");
            _iocmapping.Add("GRC", "GRE");
            _iocmapping.Add("GRD", "GRN");
            _iocmapping.Add("GTM", "GUA");
            _iocmapping.Add("GIN", "GUI");
            _iocmapping.Add("GNB", "GBS");
            _iocmapping.Add("HTI", "HAI");
            _iocmapping.Add("HND", "HON");
            _iocmapping.Add("IDN", "INA");
            _iocmapping.Add("IRN", "IRI");
            _iocmapping.Add("KWT", "KUW");
            _iocmapping.Add("LVA", "LAT");
            _iocmapping.Add("LBN", "LIB");
            _iocmapping.Add("LSO", "LES");
            _iocmapping.Add("LBY", "LBA");
            _iocmapping.Add("MDG", "MAD");
            _iocmapping.Add("MWI", "MAW");
            _iocmapping.Add("MYS", "MAS");
            _iocmapping.Add("MRT", "MTN");
            _iocmapping.Add("MUS", "MRI");
            _iocmapping.Add("MCO", "MON");
            _iocmapping.Add("MNG", "MGL");
            _iocmapping.Add("MMR", "MYA");
            _iocmapping.Add("NPL", "NEP");
            _iocmapping.Add("NLD", "NED");
            _iocmapping.Add("NIC", "NCA");
            _iocmapping.Add("NER", "NIG");
            _iocmapping.Add("NGA", "NGR");
            _iocmapping.Add("OMN", "OMA");
            _iocmapping.Add("PSE", "PLE");
            _iocmapping.Add("PRY", "PAR");
            _iocmapping.Add("PHL", "PHI");
            _iocmapping.Add("PRT", "POR");
            _iocmapping.Add("PRI", "PUR");
            _iocmapping.Add("KNA", "SKN");
            _iocmapping.Add("VCT", "VIN");
            _iocmapping.Add("WSM", "SAM");
            _iocmapping.Add("SAU", "KSA");
            _iocmapping.Add("SYC", "SEY");
            _iocmapping.Add("SGP", "SIN");
            _iocmapping.Add("SVN", "SLO");
            _iocmapping.Add("SLB", "SOL");
            _iocmapping.Add("ZAF", "RSA");
            _iocmapping.Add("LKA", "SRI");
            _iocmapping.Add("SDN", "SUD");
            _iocmapping.Add("CHE", "SUI");
            _iocmapping.Add("TWN", "TPE");
            _iocmapping.Add("TZA", "TAN");
            _iocmapping.Add("TGO", "TOG");
            _iocmapping.Add("TON", "TGA");
            _iocmapping.Add("TTO", "TRI");
            _iocmapping.Add("ARE", "UAE");
            _iocmapping.Add("VIR", "ISV");
            _iocmapping.Add("URY", "URU");
            _iocmapping.Add("VUT", "VAN");
            _iocmapping.Add("VNM", "VIE");
            _iocmapping.Add("ZMB", "ZAM");
            _iocmapping.Add("ZWE", "ZIM");
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Each call appends to Values without clearing it, so a second call adds every country
        /// again; the returned list is Values itself.
        /// </summary>
        public async Task<List<Nation>> GetFromWebservice()
        {
            Communication.Web.HttpClient client = new Communication.Web.HttpClient(new HttpClientSettings() { Enabled = true, BaseAddress = "http://api.geonames.org/" });
            // The body is read and parsed whatever the HTTP status; a body that is not XML makes
            // Parse throw, and the exception surfaces through the returned task.
            HttpResponseMessage response = await client.GetAsync("countryInfo?username=GEONAMES_USERNAME");
            String xml = await response.Content.ReadAsStringAsync();

            XDocument xdoc = XDocument.Parse(xml);
            // A missing geonames root or any missing child element below yields null, and .Value
            // on it throws NullReferenceException.
            foreach (XElement country in xdoc.Element("geonames").Elements("country"))
                Values.Add(new Nation() {
                    Code = country.Element("isoAlpha3").Value,
                    IOC = country.Element("isoAlpha3").Value,
                    Name = country.Element("countryName").Value,
                    ContinentCode = country.Element("continent").Value,
                    ContinentName = country.Element("continentName").Value,
                    Capital = country.Element("capital").Value
                });

            // Runs over the whole list, including entries from earlier calls; because it rereads
            // Code, repeated runs give the same result.
            UpdateIOCMapping();

            return Values;
        }

        void UpdateIOCMapping()
        {
            // E.g. Code "DEU" gets IOC "GER", while "FRA", which is not in the table, keeps IOC
            // "FRA".
            foreach (Nation c in Values)
                if (_iocmapping.ContainsKey(c.Code)) c.IOC = _iocmapping[c.Code];
        }
        #endregion Methods
    }

    /// <summary>
    /// One country record; all properties are plain strings and start null when built with the
    /// parameterless constructor.
    /// </summary>
    public class Nation
    {
        #region Properties
        public String Code { get; set; }
        public String IOC { get; set; }
        public String Name { get; set; }
        public String ContinentName { get; set; }
        public String ContinentCode { get; set; }
        public String Capital { get; set; }
        #endregion Properties

        #region Constructors

        public Nation()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns Name, so controls that display ToString show the country name; returns null when
        /// Name is unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion Methods
    }
}
