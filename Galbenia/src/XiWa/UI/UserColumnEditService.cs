/*
 * Page service whose web method returns the display name of each configured number type, keyed by
 * its configuration key.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script.Internal;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    public class UserColumnEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Returns an empty object rather than null when no configuration exists, and every value
        /// must be an XWNumberTypeInfo.
        /// </summary>
        [WebMethod]
        public IHashObject GetNumberConfig()
        {
            IHashObject retList = new HashObject();
            IHashObject list = XWNumberConfig.GetAllInfo();
            if (list == null) return retList;
            foreach (string key in list.Keys)
            {
                XWNumberTypeInfo item = (XWNumberTypeInfo)list[key];
                retList.Add(key, item.DisplayName);
            }
            return retList;
        }
    }
}
