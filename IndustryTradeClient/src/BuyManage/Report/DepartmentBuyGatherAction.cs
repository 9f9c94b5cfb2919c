/*
 * Drives the department purchase summary report on top of BuyGatherBaseAction. Initialize sets the
 * caption, the full-name field, the function number and the grid before calling the base, then
 * sets the department id field names, then rebuilds and shows the query-condition text. Drilling
 * into a row copies the current basicParams, adds the selected department as a label query and as
 * DTypeId, and forces cMode "D". After an asynchronous limit lookup it opens the StockBuyDetail
 * page.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
using CommonClient.CommonBox;
using CommonServer.Report.Proxy;
namespace IndustryTradeClient.BuyManage.Report
{
    public class DepartmentBuyGatherAction : BuyGatherBaseAction<DepartmentBuyGatherForm, DepartmentBuyGatherServiceProxy>
    {
        public DepartmentBuyGatherAction(DepartmentBuyGatherForm form) : base(form)
        {
        }

        public DepartmentBuyGatherAction()
        {
        }

        protected override DepartmentBuyGatherForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentBuyGatherForm>("BuyManage/Report/DepartmentBuyGather.gaml");
        }

        public override void Initialize()
        {
            // These are assigned before base.Initialize so they are already in place while the
            // base runs; the department id field names are set after it.
            showname = "部    门";
            fullname = "dtypeid_dfullname";

            functiono = 1817;
            grid = Form.grid;
            base.Initialize();
            parIdName = "DTypeId";
            typeidFieldName = "dtypeid";
            sonnumname = "dtypeid_dsonnum";

            // The condition text is regenerated from the query fields only after the base has
            // initialized basicParams, then shown on the form.
            basicParams.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }



        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("采购数量");
            defaultShowCaptions.Add("采购金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("进项税额");
            defaultShowCaptions.Add("采购比重(%)");

            defaultShowBaseInfoFields.Add("dtypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The cMode page parameter selects which gather condition StockBuyGatherCondition
            // builds.
            return queryCondition.StockBuyGatherCondition(PageParams.Clone().GetValue<string>("cMode"));
        }

        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            bool isdetailLimit;
            // A drill-down needs a selected row with a non-empty dtypeid; grouping summary rows
            // are rejected as well, since they don't stand for a single department.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("dtypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            isdetailLimit = Convert.ToBoolean(Form.IsShowDetail.Value);
            // The message is raised when IsShowDetail converts to false; that value gates drilling
            // into the detail report.
            UIUtils.CheckError(!isdetailLimit, "没有使用采购明细表的权限。");
            // Passing false takes the branch that removes the brand query fields rather than
            // calling RemoveQueryfields.
            IHashObject parm = CallPage(false);
            parm["cMode"] = "D";
            parm["BrandTypeId"] = queryParams["BrandTypeId"];
            // HasLimit answers through a callback, so the page opens only inside it, once
            // powerdetail holds detailLimit (an empty string when absent).
            Service.HasLimit(2209, delegate (IHashObject limit)
            {
                parm["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/StockBuyDetail.gaml", "IndustryTrade"), parm);
            });

        }


        /// <summary>
        /// Builds the detail-page parameters. It loads a copy of basicParams into a new
        /// TBasicParams, strips either the general or the brand query fields depending on
        /// isnotdetail, and adds a department label query for the selected row. It then regenerates
        /// QueryParamStr and sets DTypeId. Example: a row with dtypeid "0001" yields parameters
        /// whose DTypeId is "0001".
        /// </summary>
        private IHashObject CallPage(bool isnotdetail)
        {
            IHashObject parms = new HashObject();
            IHashObject newparams = basicParams.ToHash().Clone();
            TBasicParams Basicparams = new TBasicParams();
            QueryFields queryFields = new QueryFields();
            string dtypeid = Form.grid.SelectedRowData.GetValue<string>("dtypeid", "");
            Basicparams.SetDetailData(newparams);
            if (isnotdetail) Basicparams = RemoveQueryfields(Basicparams);
            else
                RemoveQueryfieldsBrand(Basicparams);
            queryFields = SetLabelQuery(Basicparams, ClientCommonLibrary.Common.BasicType.department, dtypeid, Form.grid.SelectedRowData.GetValue<string>("dtypeid_dfullname", ""), "部    门");
            Basicparams.QueryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(Basicparams.queryFields);
            Basicparams.DTypeId = dtypeid;
            parms = Basicparams.ToHash();
            return parms;
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the purchase summary help topic.
            AppUtils.ExecHelp("业务查询/采购汇总表", false);
        }
    }
}
