using System.Configuration;

namespace Galbenia.Configuration
{
    /// <summary>Reads the appSettings of the web application's Web.config.</summary>
    public static class AppSettings
    {
        /// <summary>The setting's text, or null when it is not set.</summary>
        public static string GetString(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }

        public static int GetInt(string name)
        {
            return GetInt(name, 0);
        }

        /// <summary>The setting as a number; defaultValue when it is missing or not a number.</summary>
        public static int GetInt(string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetString(name), out value) ? value : defaultValue;
        }

        /// <summary>True when the setting is "true" (any case) or "1".</summary>
        public static bool GetBool(string name)
        {
            string value = GetString(name);
            bool result;
            return value == "1" || (bool.TryParse(value, out result) && result);
        }
    }
}
