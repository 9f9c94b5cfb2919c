/*
 * Describes one self-defined base data type. The constructor fixes its key, display and version
 * fields, its layer limits and the columns it shows. The cache provider it hands out reads that
 * type's rows from the self data table. The data type id passed in is kept and given to each
 * provider, so every query is limited to that type.
 */
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script.Internal
{
    internal class SelfDataBaseInfoConfig : XWBaseInfoConfig
    {
        int dataTypeId;
        public SelfDataBaseInfoConfig(int dataTypeId, string dataTypeName)
        {
            this.dataTypeId = dataTypeId;
            // Column names are given in lower case, which matches the lower-casing that
            // AddDisplayField applies to data fields.
            KeyField = "typeid";
            DisplayName = dataTypeName;
            DisplayField = "fullname";
            RootLayerIdLength = 5;
            MaxLayer = 10;
            // Names the column that GetDelta compares against the last known version.
            BaseInfoMaxVersionField = "XiWaMaxNumber";

            AddDisplayField(XWFieldType.Text, "usercode", "编号", 100);
            AddDisplayField(XWFieldType.Text, "fullname", "全名", 200);
            AddDisplayField(XWFieldType.Text, "pycode", "拼音码", 80);
            AddDisplayField(XWFieldType.Text, "field1", "自定义一", 80);
            AddDisplayField(XWFieldType.Text, "field2", "自定义二", 80);
            AddDisplayField(XWFieldType.Text, "field3", "自定义三", 80);
            AddDisplayField(XWFieldType.Text, "field4", "自定义四", 80);

            // sonnum is kept in the cache without being registered as a display field.
            AddFixedCacheField("sonnum");
        }
        public override IXWBaseInfoCacheDataProvider GetCacheDataProvider()
        {
            // A new provider is built on every call, and it carries only the type id.
            IXWBaseInfoCacheDataProvider provider = new SelfDataBaseInfoCacheProvider(dataTypeId);
            return provider;
        }

        private class SelfDataBaseInfoCacheProvider : IXWBaseInfoCacheDataProvider
        {
            int dataTypeId;
            public SelfDataBaseInfoCacheProvider(int dataTypeId)
            {
                this.dataTypeId = dataTypeId;
            }

            public IHashObjectList GetDelta(int lastMaxVersion)
            {
                IHashObjectList list = new HashObjectList();
                using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
                {
                    XWTableManager.CreateSelfData(dbHelper);

                    dbHelper.AddParameter("@lastMaxVersion", lastMaxVersion);
                    dbHelper.AddParameter("@dataTypeId", dataTypeId);
                    // The comparison uses >=, so rows whose version equals lastMaxVersion are
                    // returned again. The table name is formatted into the SQL, while the values
                    // are bound as parameters.
                    list = dbHelper.Select(string.Format(@"select * from {0} where dataTypeId = @dataTypeId 
                                                    and XiWaMaxNumber>=@lastMaxVersion", SelfDataAppUtils.XWSelfDataTable));
                }
                return list;
            }
        }
    }
}
