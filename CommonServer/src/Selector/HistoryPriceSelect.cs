/*
 * Provides the history-price picker. HistoryPriceService fills in a default partner id, publishes
 * the unit name and flags to Context, and builds the pager source from PageParams.
 * HistoryPricPagerSource binds the product, partner, unit and voucher parameters. It then runs
 * either a caller-named procedure or the default history-price procedure, and keeps an optional
 * second result table as the summary.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    /// <summary>
    /// 历史价格引用界面服务
    /// </summary>
    public class HistoryPriceService : PageService
    {
        public override void Initialize()
        {
            // A missing or empty BTypeId is replaced with "00000" before the base initialization,
            // so everything downstream sees the same placeholder.
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("BTypeId")))
                PageParams["BTypeId"] = "00000";
            base.Initialize();

            // The filter is shown only when a real partner id was supplied.
            Context["FilterVisible"] = PageParams.GetValue<string>("BTypeId", "") != "00000";
            Context["UnitName"] = GetPtypeUnitName(PageParams.GetValue<string>("PTypeId"), PageParams.GetValue<int>("nUnit"));
            // CanModify defaults to false when absent.
            Context["CanGetPrice"] = PageParams.GetValue<bool>("CanModify", false);
            // 构建 HistoryPricPagerSource 对象
            Context["dataSource"] = new HistoryPricPagerSource(AppUtils.ConnectionString, PageParams as HashObject);
        }

        /// <summary>
        /// 获取商品指定单位的名称
        /// </summary>
        /// <param name="ptypeId"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        private string GetPtypeUnitName(string ptypeId, int unit)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                dbHelper.AddParameter("@nUnit", unit);
                // Convert.ToString returns an empty string when no unit row exists, so
                // Context["UnitName"] is never null.
                return Convert.ToString(dbHelper.ExecuteScalerSQL(@"SELECT UnitName FROM dbo.T_Jxc_PtypeUnit
                                                   WHERE PtypeId = @PtypeId AND nUnit = @nUnit"));
            }
        }
    }

    /// <summary>
    /// 历史价格引用界面数据提供类
    /// </summary>
    [Serializable]
    public class HistoryPricPagerSource : BaseSelectorPagerSource
    {
        public HistoryPricPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }     

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            // These six parameters are bound for every query, whichever procedure then runs.
            dbHelper.AddParameter("@Vchtype", queryParams.GetValue<int>("VchType"));
            dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("Vchcode"));
            dbHelper.AddParameter("@szBtypeid", queryParams.GetValue<string>("BTypeId"));            
            dbHelper.AddParameter("@szPtypeid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@nUnit", queryParams.GetValue<int>("nUnit"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
       
            System.Data.DataTable[] tables;
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("procName")))
            {
                // Each key in procParams becomes a parameter name as written, so keys must include
                // any prefix the procedure expects.
                IHashObject hash = queryParams.GetValue<IHashObject>("procParams");
				if(hash != null)
				{
                	foreach (string val in hash.Keys)
                    	dbHelper.AddParameter(val, hash[val]);
                }
                // A non-empty procName replaces the default p_Jxc_GetHistoryPrice, and it receives
                // the six fixed parameters as well.
                tables = dbHelper.ExecuteProcedureEx(queryParams.GetValue<string>("procName"));
            }
            else
                tables = dbHelper.ExecuteProcedureEx("p_Jxc_GetHistoryPrice");

            // A second result set, when present, becomes the summary table. The first result set
            // is always the grid data.
            if (tables.Length > 1)
                this.doSumTable = tables[1];

            return tables[0];
        }
    }
}
