using System.Collections.Generic;

namespace Galbenia.Web.Configuration
{
    /// <summary>The framework's web settings.</summary>
    public static class CarpaWebSection
    {
        static readonly ApplicationSettings applicationSettings = new ApplicationSettings();

        public static ApplicationSettings ApplicationSettings
        {
            get { return applicationSettings; }
        }
    }

    public class ApplicationSettings
    {
        readonly Dictionary<string, string> pathMap = new Dictionary<string, string>();

        /// <summary>URL prefix ("_XW") → the name of the assembly whose resources it serves.</summary>
        public IDictionary<string, string> PathMap
        {
            get { return pathMap; }
        }
    }
}
