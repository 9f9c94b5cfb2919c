/*
 * Serves the page that configures the latest sale price formulas. GetAutoSalePrice reads every row
 * of T_GBL_AutoSalePrice, SetFormula writes edited entries back through a stored procedure, and
 * CheckBillDetailLimit reports a detail-permission check. The read and write methods each open
 * their own DbHelper in a using block, so the connection is released when the call returns.
 */
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 配置销售最新价函数服务类点
    /// </summary>
    public class SetSaleAutoPriceService : PageService
    { 
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 功能实现
        /// <summary>
        /// 读取销售最新价
        /// </summary>
        [WebMethod]
        public DataTable GetAutoSalePrice()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {     
                 // Returns the whole table with no filter or ordering.
                 return dbHelper.ExecuteSQL("select * from T_GBL_AutoSalePrice");                     
            }   

        }

        /// <summary>
        /// 修改销售最新价
        /// </summary>
        [WebMethod]
        public void SetFormula(HashObject saveObject)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Each key of saveObject is a price name, and its value is a nested object holding
                // Formulas, PriceIndex, OperatorIndex and PriceValue. One procedure call runs per
                // key, all on the same DbHelper.
                foreach (string key in saveObject.Keys)
                {
                    // An empty HashObject is passed as the default for a key whose value is
                    // missing.
                    IHashObject value = saveObject.GetValue<IHashObject>(key, new HashObject());
                    dbHelper.AddParameter("@PriceName", key);
                    dbHelper.AddParameter("@Formulas", value.GetValue<string>("Formulas"));
                    dbHelper.AddParameter("@PriceIndex", value.GetValue<int>("PriceIndex"));
                    dbHelper.AddParameter("@OperatorIndex", value.GetValue<int>("OperatorIndex"));
                    dbHelper.AddParameter("@PriceValue", value.GetValue<double>("PriceValue"));
                    dbHelper.ExecuteNonQueryProcedure("P_BAS_UpdatePtypeSalePriceSet");   
                }
            }

        }
        #endregion
        /// <summary>
        /// 检查明细权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckBillDetailLimit()
        {
            // Passes two fixed codes to the shared detail-limit check and returns its answer
            // unchanged.
            return ServerCommonLibrary.Common.CommonFunc.GetDetailLimit(1832, 71);
        }
    }
}
