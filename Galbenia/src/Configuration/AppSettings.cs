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
            return GetBool(name, false);
        }

        /// <summary>The setting as true ("true", "1") or false ("false", "0"); defaultValue when it is missing or neither.</summary>
        public static bool GetBool(string name, bool defaultValue)
        {
            string value = GetString(name);
            bool result;
            if (value == "1") return true;
            if (value == "0") return false;
            return bool.TryParse(value, out result) ? result : defaultValue;
        }
    }
}
