/*
 * Builds the list of number-type choices for a layout page and stores it in the page context under
 * numberTypes during initialization. Each configured number type becomes one Text/Value item, and
 * a fixed none entry is added after them. Each Value carries the type key and its digit count.
 */
using Galbenia.Web.Ajax;
using System.Collections.Generic;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.UI
{
    public class SelfDataLayoutService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["numberTypes"] = GetNumberTypesConfig();
        }

        internal Galbenia.Web.Script.IHashObjectList GetNumberTypesConfig()
        {
            Galbenia.Web.Script.IHashObjectList numberTypeList = new Galbenia.Web.Script.HashObjectList();

            foreach (KeyValuePair<string, XWNumberTypeInfo> item in XWNumberConfig.NumberTypes)
            {
                Galbenia.Web.Script.IHashObject value = new Galbenia.Web.Script.HashObject();
                value["key"] = item.Key;
                value["digits"] = item.Value.Digits;
                // Text is the type's display name. For example, a type with key qty and Digits 2
                // yields Value {key: qty, digits: 2}.
                numberTypeList.Add(GetItem(item.Value.DisplayName, value));
            }
            Galbenia.Web.Script.IHashObject noneValue = new Galbenia.Web.Script.HashObject();
            noneValue["key"] = "none";
            noneValue["digits"] = 0;
            // Appended after all configured types, with key none and zero digits.
            numberTypeList.Add(GetItem("无", noneValue));

            return numberTypeList;
        }

        private Galbenia.Web.Script.IHashObject GetItem(object text, object value)
        {
            Galbenia.Web.Script.IHashObject item = new Galbenia.Web.Script.HashObject();
            item["Text"] = text;
            item["Value"] = value;
            return item;
        }
    }
}
