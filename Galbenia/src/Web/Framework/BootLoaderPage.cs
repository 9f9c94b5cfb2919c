using Galbenia.Web.Framework.Plugins;
using Galbenia.Web.Script;

namespace Galbenia.Web.Framework
{
    /// <summary>
    /// The page that starts the client: its Context is the server context that the client's
    /// BootLoaderApplication reads (the configuration's version tag, and whether each plug-in's
    /// configuration is a file named by the plug-in).
    /// </summary>
    public class BootLoaderPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["__ConfigsVersionTag"] = ClientPluginManager.ConfigsVersionTag;
            Context["__FileDividePluginName"] = ClientPluginManager.FileDividePluginName;
        }
    }
}
