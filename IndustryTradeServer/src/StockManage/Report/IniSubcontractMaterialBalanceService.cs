/*
 * Sets up the opening subcontract material balance report page. Initialize puts the title, a Btype
 * tree and a permission flag into Context. GetTVDataTable lists the processing units the current
 * user may see. GetGridData hands each query to an IniSubcontractMaterialBalancePagerSource built
 * on the application connection string.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using System.Data;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;

//--[注释类名定义开始]--
    /// <summary>
    /// 期初委外加工材料结存表服务
    /// </summary>
//--[注释类名定义结束]--
    public class IniSubcontractMaterialBalanceService : IniGoodsParentService
    {
//--[注释Initialize定义开始]--
        /// <summary>
        /// 初始化
        /// </summary>
//--[注释Initialize定义结束]--
        public override void Initialize()
        {
            base.Initialize();
            this.Context["title"] = "期初委外加工材料结存表";
            this.Context["tvDataSource"] = this.CreateTreeNode("Btype");
            this.Context["IsShowDetail"] = CommonFunc.GetLimit(2158);
        }

//--[注释获取并返回一个DataTable对象开始]--
        /// <summary>
        /// 获取并返回一个DataTable对象
        /// </summary>
//--[注释获取并返回一个DataTable对象结束]--
        public override DataTable GetTVDataTable(string dbName)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // A fixed root row for typeId '00000', named 全部加工单位, is put in front of the units
                // that GetUserHasRightsB returns for this operator, keeping only rows with
                // isclient = 0 and isWeiWai = 1. Sorting by typeid and then leveal puts the root
                // first as long as the other ids sort after '00000'.
                string sql = "SELECT * FROM ( SELECT typeId, parid, leveal, '全部加工单位' as FullName, sonnum FROM dbo.Btype WHERE typeId = '00000'  \r\n" +
                             "                                      UNION ALL \r\n" +
                             "                                      SELECT typeId, parid, leveal, FullName, sonnum FROM dbo.GetUserHasRightsB(@Opertor) WHERE isclient = 0 AND isWeiWai = 1 )a \r\n" +
                             "                                      ORDER BY a.typeid, a.leveal ";

                // The parameter is added before ExecuteSQL so the current user id binds to
                // @Opertor in the function call.
                dbHelper.AddParameter("@Opertor", CurrentUser.GetCurrentUserId());

                return dbHelper.ExecuteSQL(sql);
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Each call builds a new pager source from the query parameters passed in, so no query
            // state is kept on the service.
            return new IniSubcontractMaterialBalancePagerSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
    }
}
