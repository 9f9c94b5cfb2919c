using System.Data;
using Galbenia.Web;
using Galbenia.Web.Script;

namespace CommonServer.Selector
{
    /// <summary>
    /// 常用单位的选择器的后台服务
    /// </summary>
    public class SelectCommonUnitService : Galbenia.Web.Ajax.PageService
    {
        public static int commontUnitType;

        public override void Initialize()
        {
            base.Initialize();
            commontUnitType = PageParams.GetValue<int>("CommonUnitType");
            Context["dataSource"] = GetData(commontUnitType);
        }

        private DataTable GetData(int commontUnitType)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(string.Format("SELECT Top 10 Unit From CommonUnit where type = {0} order by frequency DESC,rec desc", commontUnitType));
            }
        }

        /// <summary>
        /// 删除列表中的常用单位
        /// </summary>
        /// <param name="unitName">数据表中的显示单位</param>
        /// <returns></returns>
        [Galbenia.Web.Ajax.WebMethod]
        [Galbenia.Web.Ajax.NeedSyncProxy]
        public DataTable DeleteData(string unitName)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                 dbHelper.AddParameter("@unitName", unitName);
                 dbHelper.ExecuteIntSQL(string.Format("DELETE CommonUnit WHERE type = {0} AND Unit = @unitName", commontUnitType));
                return dbHelper.ExecuteSQL(string.Format("SELECT Top 10 Unit From CommonUnit where type = {0} order by frequency DESC,rec desc", commontUnitType));
            }
        }
    }
}
