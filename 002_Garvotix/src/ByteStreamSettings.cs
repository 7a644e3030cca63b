using System;
using System.Linq;
using Garvotix.UITypeEditors;
using System.ComponentModel;
using System.Drawing.Design;

namespace Garvotix
{
    /// <summary>
    /// Expandable in a property grid so the three stream settings can be edited in place;
    /// serializable so it can be stored along with its owner.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ByteStreamSettings
    {
        #region Properties
        /// <summary>
        /// Gets or sets the signature.
        /// </summary>
        /// <value>The signature.</value>
        [Editor(typeof(ByteArrayEditor), typeof(UITypeEditor))]
        [Description("The signature defines the end of an object within a Bytestream")]
        [Category("Stream")]
        public byte[] Signature
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the signature is cut off.
        /// </summary>
        [Category("Stream")]
        public bool CutOffSignature
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the signature is appended.
        /// </summary>
        [Category("Stream")]
        public bool AppendSignature
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ByteStreamSettings"/> class.
        /// </summary>
        public ByteStreamSettings()
        {
            // The default signature is the three bytes of the characters c, B, c, and both flags
            // default to true.
            Signature = new byte[3] { (byte)'c', (byte)'B', (byte)'c' };
            CutOffSignature = true;
            AppendSignature = true; 
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override String ToString()
        {
            // Lists each byte as a decimal number separated by single spaces, e.g. the default
            // gives "99 66 99". Throws if Signature was set to null; an empty array gives "".
            string s = "";
            Signature.ToList().ForEach(b => s += " " + b);
            
            return s.Trim();
        }
        #endregion

    }
}
