/*
 * Builds a display list for an enum type: members marked not browsable are left out, and each
 * other member appears as its Description text if it has one, else as the enum value itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace Garvotix
{
    public class EnumerationManager
    {
        #region Methods
        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="enumeration">The enumeration.</param>
        /// <returns></returns>
        public static Array GetValues(Type enumeration) 
        {
            Array values = Enum.GetValues(enumeration);

            ArrayList result = new ArrayList();
            foreach (Enum val in values)
            {
                // Get the Description attribute value for the enum value
                FieldInfo fi = enumeration.GetField(val.ToString());
                if (null != fi)
                {
                    // Only the first attribute found is checked; a member with [Browsable(false)]
                    // is skipped entirely.
                    BrowsableAttribute[] baAttributes = (BrowsableAttribute[])fi.GetCustomAttributes(typeof(BrowsableAttribute), true);
                    if (baAttributes.Length > 0)
                    {
                        if (baAttributes[0].Browsable == false)
                            continue;
                    }

                    DescriptionAttribute[] daAttributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                    if (daAttributes.Length > 0)
                    {
                        result.Add(daAttributes[0].Description);
                    }
                    else
                        result.Add(val);
                }
            }
            // The array mixes strings and boxed enum values; e.g. member A with Description
            // "First" and member B without one give { "First", B }.
            return result.ToArray();
        }
        #endregion
    }
}
