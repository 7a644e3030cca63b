/*
 * Makes Json.NET read and write each property under its lowercased name, e.g. CountryName as
 * countryname.
 */
using System;
using Newtonsoft.Json.Serialization;

namespace Garvotix.Serializing
{
    public class LowerCaseContractResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            return propertyName.ToLower();
        }
    }
}
