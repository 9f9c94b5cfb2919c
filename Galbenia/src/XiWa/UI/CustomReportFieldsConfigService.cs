/*
 * Fills the page context with the numeric type config from UserColumnEditService and a copy of
 * every base-info config, keyed by its name.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    /// <summary>
    /// Gives the config page the numeric-type names and all base-info configs, keyed by name.
    /// </summary>
    public class CustomReportFieldsConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject hash = new HashObject();
            if (XWSettings.BaseInfoConfigs != null)
            {
                // The copy is made while holding a lock on the shared collection, so other code
                // that locks it cannot change it mid-enumeration. The page then reads the copy
                // without any lock.
                lock (XWSettings.BaseInfoConfigs)
                {
                    foreach (string key in XWSettings.BaseInfoConfigs.Keys)
                    {
                        hash.Add(key, XWSettings.BaseInfoConfigs[key]);
                    }
                }
            }
            UserColumnEditService service = new UserColumnEditService();
            this.Context["NumberType"] = service.GetNumberConfig();
            this.Context["TypeName"] = hash;
        }
    }
}
