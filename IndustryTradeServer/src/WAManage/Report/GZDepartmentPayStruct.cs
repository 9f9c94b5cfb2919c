/*
 * Serves a department pay structure report. The service sets function number 1898 and an empty
 * szdtypeid, and GetGridData hands the query to a pager source that runs P_XIWA_GetGZItemData. The
 * source binds szdtypeid, the chosen salary item (SelectIndex1) and period (SelectIndex), keeps a
 * second result table as the sum table and turns the two scale columns into percentages.
 * GetSalaryItemList supplies the item choices.
 */
using System;

using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;
using System.Web;
using System.Security.Authentication;
using IndustryTradeServer.WAManage.BusinessManage;
using CommonServer.Report;

namespace IndustryTradeServer.WAManage.Report
{
    /// <summary>
    /// 客户对象的服务器端处理类
    /// </summary>
    public class GZDepartmentPayStructService : GatherReportParentService
    {
        #region 服务器端代码
        #region 菜单相关
        public override void Initialize()
        {
            functionno = 1898;
            PageParams["szdtypeid"] = "";
            UseDoublePage = false;
            base.Initialize();
        }
        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZDepartmentPayStructPageDataSource(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetSalaryItemList()
        {
            IHashObject items = new HashObject();
            DataTable dt = GZDbHelp.GetSalaryItemList();
            for (int i = 0; i < dt.Rows.Count; i++)
                items[dt.Rows[i]["id"].ToString()] = dt.Rows[i]["name"];

            // Negative keys add the summary totals after the configured items; the -40 to -60
            // entries are added unless GZDetainZero is "0".
            items["-10"] = "应发合计"; items["-20"] = "应扣合计"; items["-30"] = "实发合计";
            string gzdetainzero = ServerCommonLibrary.Common.CommonFunc.GetSysValue("GZDetainZero");
            if (gzdetainzero != "0")
            {
                items["-40"] = "上期扣零结余"; items["-50"] = "本期扣零"; items["-60"] = "扣零实发";
            }
            return items;
        }
        #endregion
		#endregion
    }

    [Serializable]
    public class GZDepartmentPayStructPageDataSource : BaseReportPagerSource
    {

        public GZDepartmentPayStructPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams) { }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@szdtypeid", queryParams.GetValue<string>("szdtypeid", ""));
            dbHelper.AddParameter("@salaryitem", queryParams.GetValue<string>("SelectIndex1", ""));
            dbHelper.AddParameter("@period", queryParams.GetValue<string>("SelectIndex", ""));
            DataTable[] tables = dbHelper.ExecuteProcedureEx("P_XIWA_GetGZItemData");
            // doSumTable is set only when the procedure returns a second table.
            if(tables.Length > 1)
                doSumTable = tables[1];
            return SetPecent(tables[0]);
        }

        private DataTable SetPecent(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["peoplescale"] = Convert.ToDouble(dt.Rows[i]["peoplescale"]) * 100;
                dt.Rows[i]["totalscale"] = Convert.ToDouble(dt.Rows[i]["totalscale"]) * 100;
            }

            return dt;
        }
    }
}
