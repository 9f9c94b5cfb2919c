/*
 * Backs a current goods stock query page. Initialize reads a system flag once and stores the
 * result in Context as NeedShowSumQty. The same check is also exposed as a web method. GetData
 * passes the product XML and the operator ID to the P_XIWA_GetCurrentGoodsStock stored procedure
 * and returns its table.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.CommonBox
{
    /// <summary>
    /// 当前商品库存查询服务
    /// </summary>
    public class CurrentGoodsStockService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The flag is computed at initialization so the page has it on first load, without a
            // separate call.
            Context["NeedShowSumQty"] = NeedShowSumQty();
        }

        [WebMethod,NeedSyncProxy]
        public bool NeedShowSumQty()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns true only when the Stats value of the T_GBL_SysCon row with ConId 110
                // equals 1.
                return (dbHelper.ExecuteIntSQL("SELECT [Stats] FROM dbo.T_GBL_SysCon WHERE ConId = 110") == 1);
            }
        }

        [WebMethod]
        public DataTable GetData(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both values are sent as procedure parameters, not inserted into the SQL text. A
                // missing key is passed as whatever GetValue returns for it.
                dbHelper.AddParameter("@PtypeInfoXML", queryParams.GetValue<string>("PtypeInfoXML"));
                dbHelper.AddParameter("@OperatorID", queryParams.GetValue<string>("OperatorID"));
                return dbHelper.ExecuteProcedure("P_XIWA_GetCurrentGoodsStock");
            }
        }
    }
}
