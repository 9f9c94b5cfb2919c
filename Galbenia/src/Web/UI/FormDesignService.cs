/*
 * Page service for a form designer that supplies two pick lists and saves base-information
 * configuration. Both list methods return Text/Value pairs. One draws on the display fields of a
 * base-info type found through XWSettings.FindBaseInfo, and the other on the names held by the
 * __BusinessData client cache provider. SaveConfig stores data through UIConfigJsonFileStore for
 * BaseInfo and flags the type as having loaded custom config. Initialize also puts the number-type
 * settings into the page context as numberTypes.
 */
using System.Collections.Generic;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.Web.UI
{
    public class FormDesignService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            this.Context["numberTypes"] = new SelfDataLayoutService().GetNumberTypesConfig();
        }

        #region 基础信息配置

        [NeedSyncProxy]
        [WebMethod]
        public IHashObjectList GetBaseInfoConfig(string typeName)
        {
            IHashObjectList list = new HashObjectList();
            // An empty type name, or a type FindBaseInfo does not know, yields an empty list
            // rather than an error.
            if (string.IsNullOrEmpty(typeName)) return list;

            XWBaseInfoConfig config = XWSettings.FindBaseInfo(typeName);
            IDictionary<string, XWBaseInfoConfig> customSysBaseInfoConfig = new Dictionary<string, XWBaseInfoConfig>();//系统自定义字段
            XWGridInfoProcessor.LoadCustomConfig(customSysBaseInfoConfig, typeName);
            
            if (config == null) return list;

            IHashObject item;
            foreach (XWDisplayFieldInfo fieldInfo in config.DisplayFields)
            {
                item = new HashObject();
                item["Text"] = fieldInfo.Caption;
                // A custom field with a DisplayField uses it as the value. Every other field,
                // including a custom one without a DisplayField, uses DataField.
                if (fieldInfo.IsCustomField && !string.IsNullOrEmpty(fieldInfo.DisplayField)) //自定义字段
                {
                    item["Value"] = fieldInfo.DisplayField;
                }
                else
                {
                    item["Value"] = fieldInfo.DataField;//sql名
                }
                list.Add(item);
            }
            return list;
        }

        #endregion 基础信息配置

        #region 业务数据配置

        [NeedSyncProxy]
        [WebMethod]
        public IHashObjectList GetBusinessDataNames()
        {
            IHashObjectList list = new HashObjectList();

            // The cast requires the __BusinessData entry to be a
            // BusinessDataListClientCacheProvider whose data is a string list; each name then
            // serves as both text and value.
            BusinessDataListClientCacheProvider provider = (BusinessDataListClientCacheProvider)Settings.ClientCacheProviders["__BusinessData"];
            IList<string> quoteInfo = (IList<string>)provider.GetData();

            IHashObject item;
            foreach (string name in quoteInfo)
            {
                item = new HashObject();
                item["Text"] = name;
                item["Value"] = name;
                list.Add(item);
            }

            return list;
        }

        #endregion 业务数据配置

        #region 共通方法

        [WebMethod]
        public void SaveConfig(string typeName, object data)
        {
            new Galbenia.Web.Script.UI.UIConfigJsonFileStore("BaseInfo").SaveData(typeName, data);
            // typeName must name a known base-info type, because the FindBaseInfo result is used
            // here without the null check GetBaseInfoConfig makes.
            XWSettings.FindBaseInfo(typeName).IsLoadedCustomConfig = true;
        }

        #endregion
    }
}
