/*
 * A StringWriter whose Encoding reports the encoding given instead of UTF-16, so writers that read
 * it, such as XmlWriter, declare e.g. UTF-8; the text itself is still held in the StringBuilder.
 */
using System.Text;
using System.IO;

namespace Garvotix
{
    public class StringWriterEncoded : StringWriter
    {
        #region Fields
        Encoding _encoding;
        #endregion Fields

        #region Properties
        public override Encoding Encoding
        {
            get
            {
                return _encoding;
            }
        }
        #endregion Properties

        #region Constructors

        public StringWriterEncoded(StringBuilder sb, Encoding encoding):base(sb)
        {
            _encoding = encoding;
        }

        #endregion Constructors
    }
}
