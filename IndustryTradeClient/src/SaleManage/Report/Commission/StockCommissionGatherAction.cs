/*
 * Drives a grouped stock commission summary report keyed by product type, built on the parent
 * gather action. Initialize sets the id, type and child-count field names, and every new query
 * condition resets the view to the top group before reloading. The detail button checks a limit on
 * the server, then opens the stock commission detail page for one product, passing the date range,
 * the customer text and the product from the current query and row.
 */
using System;
using System.ServiceModel.Channels;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Common;
using CommonClient.Message;
using CommonClient.Report;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient;
using Carpa.Net;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using CommonClient.Bills.BillsManage;
using IndustryTradeServer.SaleManage.Report.Proxy;
using IndustryTradeServer.SaleManage.Report.Commission.Proxy;

namespace IndustryTradeClient.SaleManage.Report.Commission
{
	public class StockCommissionGatherAction : GatherReportParentAction < StockCommissionGatherForm,StockCommissionGatherServiceProxy >
    {

        #region 接口方法
        public override void Initialize()
        {
            base.Initialize();
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            // ptypeid_psonnum is the child-count column; BtnDetailViewClick treats a nonzero value
            // as a product class rather than a single product.
            sonnumname = "ptypeid_psonnum";
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockCommissionGatherCondition();
        }
        #endregion

        #region 事件处理

        internal void BtnListViewClick(System.Object sender, System.EventArgs e)
        {
            this.ListBase(Form.grid.Name, "");
        }

        protected override void AfterQueryConditonClick()
        {
            // After new conditions the view returns to the top: the button text goes back to 列表,
            // the previous-level button is disabled, and PTypeId is reset to 00000 before
            // RefreshGridData reloads.
            Form.btnListView.Text = "列表";
            Form.btnPreLevel.IsEnabled = false;
            isGroup = true;
            queryParams["IsGroup"] = false;
            queryParams["PTypeId"] = "00000";
            base.RefreshGridData();
        }

        internal void BtnDetailViewClick(System.Object sender, System.EventArgs e)
        {
            // A current row with a product id is required, and grouping summary rows are ignored;
            // every further check runs inside the GetLimit callback.
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
            {
                return;
            }
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;

            this.Service.GetLimit(onSuccess: ok =>
            {
                UIUtils.CheckError(!ok, "没有使用存货委托代销明细表的权限。");
                // Only rows with no children open a detail page, so a product class is refused
                // here.
                UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("ptypeid_psonnum") != 0, "不能查看一类存货的明细账。");
                IHashObject p = new HashObject();

                p["CTypeId"] = queryParams.GetValue<string>("CTypeId");
                p["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                p["BeginDate"] = queryParams.GetValue<string>("BeginDate");
                p["EndDate"] = queryParams.GetValue<string>("EndDate");
                p["ptypeid_pfullname"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname");
                string QueryParamStr = queryParams.GetValue<string>("QueryParamStr");
                // The customer text is cut from the condition summary string; an index of 0 counts
                // like a missing label, and Cfullname is then null. When BrandTypeId is empty or
                // 00000, the text runs to the end; otherwise it stops just before the 品    牌：
                // label. Example: …客    户：A 品    牌：B with BrandTypeId 01 gives 客    户：A followed
                // by the space.
                int index = QueryParamStr.IndexOf("客    户：");
                if (index > 0)
                {
                    if (queryParams.GetValue<string>("BrandTypeId") == "00000")
                    {
                        p["Cfullname"] = QueryParamStr.Substring(index, QueryParamStr.Length - index);
                    }
                    if (queryParams.GetValue<string>("BrandTypeId").Length == 0)
                    {
                        p["Cfullname"] = QueryParamStr.Substring(index, QueryParamStr.Length - index);

                    }
                    if (queryParams.GetValue<string>("BrandTypeId").Length != 0 && queryParams.GetValue<string>("BrandTypeId") != "00000")
                    {
                        p["Cfullname"] = QueryParamStr.Substring(index, QueryParamStr.IndexOf("品    牌：") - index);
                    }
                }
                else
                    p["Cfullname"] = null;
                // The full summary string is passed as well, so the detail page gets the same
                // condition text.
                p["QueryParamStr"] = queryParams.GetValue<string>("QueryParamStr");
                PageManager.ShowPage(string.Format("{0}/SaleManage/Report/Commission/StockCommissionDetail.gaml", "IndustryTrade"), p);
            });


        }
        #endregion
        internal void HClick(System.Object sender, System.EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/客户委托代销汇总表", false);
        }


        #region 构造函数
        public StockCommissionGatherAction(StockCommissionGatherForm form)
            : base(form)
        {

        }

        public StockCommissionGatherAction()
            : base()
        {

        }

        protected override StockCommissionGatherForm CreateForm()
        {
            return GamlReader.LoadForm<StockCommissionGatherForm>("SaleManage/Report/Commission/StockCommissionGather.gaml");
        }


        #endregion
    }
}
