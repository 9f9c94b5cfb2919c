/*
 * Shows opening balances of workshop materials. The service sets the title, builds the left tree
 * from the WorkShop table and sets the IsShowDetail flag from CommonFunc.GetLimit. Its pager
 * source calls one report procedure for the rows and an optional totals table. The footer always
 * carries the total amount and adds quantity only when the quantity footer setting is on.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    public class IniWorkShopMaterialBalanceService : IniGoodsParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["title"] = "期初车间材料结存表";
            // The left tree is built from the WorkShop table returned by GetTVDataTable below.
            Context["tvDataSource"] = this.CreateTreeNode("WorkShop");

            //是否显示批次明细列
            this.Context["IsShowDetail"] = CommonFunc.GetLimit(2156);
        }
        public override DataTable GetTVDataTable(string dbName)
        {
            // The helper is disposed on leaving the block, including when the query throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows are ordered by typeid and then level, so parents come before their children
                // when the tree is built.
                string sql = "SELECT typeId, parid, leveal, FullName, sonnum FROM dbo.WorkShop ORDER BY typeid, leveal";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                return dt;
            }
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniWorkShopMaterialBalancePagerSource(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class IniWorkShopMaterialBalancePagerSource : BaseReportPagerSource
    {
        public IniWorkShopMaterialBalancePagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Parameters go through SetQueryParams here instead of the direct field assignment the
            // other report sources use.
            this.SetQueryParams(queryParams);
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_XIWA_IniWorkShopMaterialBalance(dbHelper, queryParams);
            // A second result set, when present, holds the footer totals.
            if (dts.Length > 1)
                //汇总查询添加外币列
                this.doSumTable = dts[1];
            return dts[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject ho = GetSumData();
            //入库数量不需要汇总金额和外币
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", ho["qty"]);
            }
            // total is added whatever the footer setting, so this footer always has at least one
            // item.
            items.Add("total", ho["total"]);
        }
    }
}
