/*
 * Reads and saves which voucher types are visible under typeid '00006' in t_jxc_dayvchtype.
 * GetConfig joins that table with dbo.GetVchtype() to get type names and sorts by the function's
 * typeid. SaveAllConfig loops over the rows posted by the client and runs one update per row, each
 * through its own DB helper.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web;


namespace IndustryTradeServer.ReportManage.Report
{
    /// <summary>
    /// 进销存明细账单据显示配置
    /// </summary>
    public class BuyAndSaleDetailBillConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
           
        }
        [WebMethod]
        public DataTable GetConfig()
        {
            string strSql = @"SELECT a.vchtype,b.name,a.visible,b.typeid
             from t_jxc_dayvchtype as a,dbo.GetVchtype() as b
             where a.vchtype=b.vchtype
             and a.typeid ='00006'";

            // When IsCMSQ is true, the fixed list of voucher type codes is left out of the result.
            // The order by clause is appended after this filter.
            if(ServerCommonLibrary.Common.CommonFunc.IsCMSQ())
            {
                strSql += @"and a.vchtype not in(172, 173, 176, 177, 182, 183, 196, 197, 212, 213)  ";
            }
            strSql += @" order by b.typeid";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(strSql);
            }
        }
        private int SaveConfig(int vchtype, int visible)
        {
            // Returns the affected-row count from ExecuteNonQuerySQL. SaveAllConfig does not use
            // that count.
            string strSql = "update t_jxc_dayvchtype set visible =" + visible;
            strSql += "where vchtype =" + vchtype;
            strSql += "and typeid ='00006'";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteNonQuerySQL(strSql);
            }
        }
        [WebMethod]
        public void SaveAllConfig(HashObjectList dataSource)
        {
            foreach (IHashObject item in dataSource)
	        {
		        // Each item must carry int values under "vchtype" and "visible". Rows are saved
		        // one by one in list order.
		        SaveConfig(item.GetValue<int>("vchtype"), item.GetValue<int>("visible"));    
	        }
        }
    }
}
