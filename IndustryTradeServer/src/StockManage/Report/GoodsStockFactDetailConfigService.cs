/*
 * Lets a page read and update the visibility flag of voucher types kept in t_jxc_dayvchtype under
 * typeid '00009'. GetConfig returns those rows joined to the names from dbo.GetVchtype().
 * SaveAllConfig takes the edited rows back and writes each flag through SaveConfig, one update
 * statement per row. Each call opens and disposes its own DbHelper.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using System.Data;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;

    /// <summary>
    /// 设置汇总数据生成的参数
    /// </summary>
    public class GoodsStockFactDetailConfigService : PageService
    {
        //--[初始化方法开始]--
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        //--[获取服务器端的数据并返回一个DataTable的方法开始]--
        /// <summary>
        /// 获取服务器端的数据并返回一个DataTable的方法
        /// </summary>
        /// <returns>DataTable</returns>
        [WebMethod]
        public DataTable GetConfig()
        {
            // The join keeps only voucher types that dbo.GetVchtype() also returns and leaves out
            // vchtype 189. Rows are sorted by the function's typeid, not by vchtype.
            string sql = "SELECT a.vchtype,b.name,a.visible,b.typeid " +
                        "from t_jxc_dayvchtype as a,dbo.GetVchtype() as b " +
                        "where a.vchtype=b.vchtype " +
                        " and a.typeid = '00009' and a.vchtype not in (189) " +
                        "order by b.typeid";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(sql);
            }
        }
        //--[获取服务器端的数据并返回一个DataTable的方法结束]--
        //--[数据保存方法开始]--
        private int SaveConfig(int vchtype,int visible)
        {
            string sql = "update t_jxc_dayvchtype set visible =" + visible;
            sql = sql + "where vchtype =" + vchtype;
            sql += "and typeid ='00009'";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Each row must carry integer vchtype and visible values. Rows are saved one at a time,
        /// each with its own DbHelper, and the affected-row counts are discarded, so an exception
        /// partway leaves the earlier rows already updated.
        /// </summary>
        [WebMethod]
        public void SaveAllConfig(HashObjectList dataSource)
        {
            foreach (IHashObject value in dataSource)
            {
                SaveConfig(
                    value.GetValue<int>("vchtype"),
                    value.GetValue<int>("visible")
                    );
            }
        }
    }
}
