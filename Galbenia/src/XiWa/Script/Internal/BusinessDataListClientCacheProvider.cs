/*
 * Supplies client cache data as a new list holding only the keys registered in
 * XWSettings.BusinessDataProviders, so the client receives provider names and not the provider
 * objects.
 */
using Galbenia.Web.Script;
using System.Collections.Generic;
using System.Web;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.Script.Internal
{
    public class BusinessDataListClientCacheProvider : IClientCacheProvider
    {

        #region IClientCacheProvider Members

        public object GetData()
        {
            IList<string> busCodes = new List<string>();
            foreach (string busCode in XWSettings.BusinessDataProviders.Keys)
            {
                busCodes.Add(busCode);
            }
            return busCodes;
        }

        #endregion
    }
}
