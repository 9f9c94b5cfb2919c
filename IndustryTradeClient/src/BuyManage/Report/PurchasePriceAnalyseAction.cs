/*
 * Runs the purchase price analysis list and opens the price chart for the selected product.
 * Initialize shows the print button, and allows export and report distribution, only when the
 * page's IsPrint parameter is true. A confirmed query condition reloads the grid directly. The
 * chart button passes the selected product, the current condition text and the print button's
 * visibility to PurchasePriceAnalyseGraph.gaml, whose page reads "condition" and "IsPrint" back.
 */
using System;
using System.Windows;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using IBasicInfo = Carpa.Collections.IHashObject;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonClient.Report;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购分析报表窗体交互逻辑
    /// </summary>
    public class PurchasePriceAnalyseAction : DetailReportParentAction<PurchasePriceAnalyseForm, PurchasePriceAnalyseServiceProxy>
    {
        #region 公共方法
        public override void Initialize()
        {
            base.Initialize();
            this.AddQueryField();
            //设置打印及导出权限
            bool isPrint = base.Form.PageParams.GetValue<bool>("IsPrint");
            // One flag drives all three settings, so printing, export and report distribution are
            // granted or withheld together.
            base.Form.btnPrint.IsVisible = isPrint;
            base.Form.grid.AllowExport = isPrint;
            base.Form.grid.AllowDistributingReport = isPrint;
        }

        #region 查询相关
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {

            return queryCondition.BuyAnalyseCondition();
        }


        /// <summary>
        /// A confirmed query condition just reloads the grid here.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            RefreshGridData();
        }

        #endregion

        #region 事件
        internal void btnPurchaseChartClick(object sender, EventArgs e)
        {
            // Needs a selected row because CallPage reads the product from it.
            if (Form.grid.SelectedRowData == null)
                return;
            IHashObject pageParam = CallPage();
            // The chart page shows the QueryParamStr from queryParams, not the one CallPage just
            // built with the product label.
            pageParam["condition"] = queryParams.GetValue<string>("QueryParamStr");
            pageParam["IsPrint"] = Form.btnPrint.IsVisible;
            PageManager.ShowPage(
            string.Format("{0}/BuyManage/Report/PurchasePriceAnalyseGraph.gaml", "IndustryTrade"), pageParam);
        }
        #endregion
        #region 和采购价图形界面跳转有相关
        /// <summary>
        /// Clones basicParams' hash into a new TBasicParams, adds the selected product as a
        /// labelled query entry, and rebuilds QueryParamStr; no query fields are removed first. A
        /// row without "ptypeid" gives an empty id.
        /// </summary>
        IBasicInfo CallPage()
        {
            IBasicInfo parm = basicParams.ToHash().Clone();
            TBasicParams fsi = new TBasicParams();
            QueryFields q = new QueryFields();
            string Ptypeid = Form.grid.SelectedRowData.GetValue<string>("ptypeid", "");

            // 调用来自列表的原始参数
            fsi.SetDetailData(parm);

            // 设置查询
            q = SetLabelQuery(fsi, BasicType.Store, Ptypeid, Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            fsi.QueryParamStr = CommonFunc.GetQueryCond(fsi.queryFields);
            // The product id comes from the selected row.
            // The graph page's print header looks up its name from this value.
            fsi.PTypeId = Ptypeid;

            parm = fsi.ToHash();
            return parm;
        }
        #endregion
        #region 设置帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购分析报表", false);
        }
        #endregion

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            Column column = new Column();
            column = Form.grid.FindColumn("bvtypeid_bvbusercode");
            if (column != null)
                column.ReportField = "供应商编号";
            column = Form.grid.FindColumn("bvtypeid_bvbfullname");
            if (column != null)
                column.ReportField = "供应商全名";
        }

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Reloads through the grid's pager only; queryParams and basicParams are left as they
            // are.
            base.Form.grid.Pager.Refresh();
        }
        #endregion

        public PurchasePriceAnalyseAction(PurchasePriceAnalyseForm form) : base(form) { }
        public PurchasePriceAnalyseAction() { }

        protected override PurchasePriceAnalyseForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PurchasePriceAnalyseForm>("BuyManage/Report/PurchasePriceAnalyse.gaml");
        }

    }
}
