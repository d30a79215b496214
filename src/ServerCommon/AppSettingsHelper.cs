using System;
using System.Configuration;
using Torrimex.Navsuite.Common.ServerModels;

namespace Torrimex.Navsuite.ServerCommon
{
    /// <summary>Reads the settings of the program's config file</summary>
    public static class AppSettingsHelper
    {
        /// <summary>The appSetting "Product"; NS when absent</summary>
        public static ProductCode Product
        {
            get
            {
                // Read on every get, so a refreshed appSettings section takes effect at once.
                string product = ConfigurationManager.AppSettings["Product"];
                if (string.IsNullOrEmpty(product))
                {
                    return ProductCode.NS;
                }
                // Case-sensitive, and throws ArgumentException for other names; a numeric string
                // parses even when it is undefined.
                return (ProductCode)Enum.Parse(typeof(ProductCode), product);
            }
        }
    }
}
