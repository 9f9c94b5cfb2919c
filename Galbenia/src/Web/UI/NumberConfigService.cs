/*
 * Lists every number type from XWNumberConfig for the page as name/info pairs and exposes the
 * Digits of the first one enumerated; SaveNumberTypesInfo writes edited entries back one at a
 * time, keyed by their NumberTypeName.
 */
using System.Collections.Generic;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.UI
{
    public class NumberConfigService : Galbenia.Web.Ajax.PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            IDictionary<string, XWNumberTypeInfo> numberTypes = XWNumberConfig.NumberTypes;
            IHashObjectList list = new HashObjectList();
            foreach (KeyValuePair<string, XWNumberTypeInfo> kvp in numberTypes)
            {
                XWNumberTypeInfo info = kvp.Value;
                list.Add(new HashObject(
                    new string[] { "numberTypeName", "numberType" },
                    new object[] { info.DisplayName, kvp.Value }));
                // Only the first entry's Digits is published; with no number types, "digits" is
                // never set in Context.
                if (list.Count == 1)
                {
                    this.Context["digits"] = info.Digits;
                }
            }
            this.Context["numberTypes"] = list;
        }

        [NeedSyncProxy]
        [Galbenia.Web.Ajax.WebMethod]
        public void SaveNumberTypesInfo(XWNumberTypeInfo[] numberTypesInfos)
        {
            foreach (XWNumberTypeInfo info in numberTypesInfos)
            {
                XWNumberConfig.SaveInfo(info.NumberTypeName, info);
            }
        }
    }
}
