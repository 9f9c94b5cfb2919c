/*
 * Report service for the opening consignment stock page. It returns either a client-paged or a
 * server-paged source, both built on the application connection string with the same query
 * parameters, so the two paging modes run the same procedure. It also supplies the tree data of
 * business units and fills the page context with the title, the tree source and a detail
 * permission flag.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System.Data;
    using System.Runtime.CompilerServices;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;

    public class IniGoodsStocksComGroupService : IniGoodsParentService
    {
        public override CommonServer.Report.BaseReportPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new IniGoodsStocksComGroupPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new IniGoodsStocksComGroupPagerSourceOther(AppUtils.ConnectionString, queryParams);
        }

        public override DataTable GetTVDataTable(string dbName)
        {
            using (Galbenia.Web.Script.DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Builds a two-level tree. A fixed root row with typeId '00000' sits at level 0.
                // Under it, each unit that appears in dlyinicom becomes a level-1 child, but only
                // if GetUserBrights for the current user lists it. The root's empty UserCode sorts
                // it ahead of the children.
                string cmdText = "Select '00000' as typeId, '' as parid, 0 as leveal, '全部委托单位' as FullName, '' as UserCode, 1 as sonnum\r\n                               Union All\r\n                               Select b.TypeID, '00000' as Parid, 1 as Leveal, b.FullName, b.Usercode, b.sonnum\r\n                               From Btype b inner join (select distinct btypeid from dlyinicom) c on b.TypeID = c.BtypeID\r\n                               Where exists(Select 1 From dbo.GetUserBrights(@EtypeId)t Where  t.BtypeId = b.TypeId)\r\n                               Order by UserCode ";
                helper.AddParameter("@EtypeId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                return helper.ExecuteSQL(cmdText);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Context["title"] = "期初委托代销库存";
            this.Context["tvDataSource"] = this.CreateTreeNode("btype");
            // IsShowDetail holds the result of a permission lookup on a fixed function number.
            this.Context["IsShowDetail"] = CommonFunc.GetLimit(0x84b);
        }
    }
}
