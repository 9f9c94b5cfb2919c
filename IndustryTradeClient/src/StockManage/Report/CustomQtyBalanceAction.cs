/*
 * Runs the custom quantity balance report, which has two grids: grid holds the normal balance rows
 * and grid2 holds the rows collected by stock item. The ckbCollectPType checkbox picks which grid
 * is active. Toggling it writes cMode ("A" for collected, "N" for normal) into queryParams and
 * PageParams, retitles the form, points printAction at the chosen grid and refreshes that grid's
 * pager, swapping visibility once the refresh callback runs. If grid2 is not initialized yet, the
 * parameters are parked in its Tag and grid2_Loaded runs the refresh later. The refresh, detail
 * and double-click actions also read the checkbox to choose the active grid.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Common; 
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 余额表
    /// </summary>
    public class CustomQtyBalanceAction : GatherReportParentAction<CustomQtyBalanceForm, CustomQtyBalanceServiceProxy>
    {
        /// <summary>
        /// isShowListView is assigned before base.Initialize runs, and the item-tree field names
        /// are assigned after it. grid2 copies grid's export and distributed-report switches so
        /// both views offer the same options.
        /// </summary>
        public override void Initialize()
        {
            this.isShowListView = false;
            base.Initialize();
            this.typeidFieldName = "ptypeid";
            this.parIdName = "PTypeId";
            this.sonnumname = "ptypeid_sonnum";
            this.Form.grid2.AllowExport = this.Form.grid.AllowExport;
            this.Form.grid2.AllowDistributingReport = this.Form.grid.AllowDistributingReport;
        }

        /// <summary>
        /// The server-side filter comes from the shared ReportQueryCondition builder, not from
        /// queryParams directly.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CustomQtyBalanceCondition();
        }

        /// <summary>
        /// Performs the deferred first refresh of grid2, and only when CKBCollectPTypeOnchange left
        /// an IHashObject in Tag before grid2 was initialized. The handler unhooks itself at the
        /// end, even when Tag holds no parameters, so later Loaded events do not refresh again.
        /// </summary>
        private void grid2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Form.grid2.Tag is IHashObject)
            {
                var pager = this.Form.grid2.Pager;
                var qweryParams = (IHashObject)this.Form.grid2.Tag;
                //当数据刷新后，显示另外一个grid
                pager.Refresh(qweryParams, () => { this.Form.grid2.IsVisible = true; this.Form.grid.IsVisible = false; });
            }
            this.Form.grid2.Loaded -= this.grid2_Loaded;
        }

        internal void CKBCollectPTypeOnchange(object sender, System.EventArgs e)
        {
            var queryParams = this.queryParams;
            // Setting cMode in both queryParams and the form's PageParams means the next pager
            // refresh sends A or N.
            queryParams["cMode"] = this.Form.ckbCollectPType.IsChecked ? "A" : "N";
            // The collected view adds "by stock item" to the title, and the same text also becomes
            // the label, print report name and window title.
            var title = this.Form.ckbCollectPType.IsChecked ? "自定义数量余额表(按存货汇总)" : "自定义数量余额表";
            this.Form.PageParams["cMode"] = queryParams["cMode"];
            this.Form.lblname.Text = this.Form.printAction.CMReportName = this.Form.Title = title;
            if (this.Form.ckbCollectPType.IsChecked)
            {
                // grid2's pager is used only once the grid is initialized. Otherwise grid2 is made
                // visible at once, the parameters wait in Tag, and grid2_Loaded performs the
                // refresh.
                if (this.Form.grid2.IsInitialized)
                {
                    var pager = this.Form.grid2.Pager;
                    pager.Refresh(queryParams, () => { this.Form.grid2.IsVisible = true; this.Form.grid.IsVisible = false; });
                }
                else
                {
                    this.Form.grid2.IsVisible = true;
                    this.Form.grid.IsVisible = false;
                    this.Form.grid2.Tag = queryParams;
                    this.Form.grid2.Loaded += this.grid2_Loaded;
                }
                // OldGrid and CarpaGrid name the grid to print, so printing follows whichever grid
                // is visible.
                this.Form.printAction.OldGrid = "grid2";
                this.Form.printAction.CarpaGrid = this.Form.printAction.OldGrid;
            }
            else
            {
                var pager = this.Form.grid.Pager;
                pager.Refresh(queryParams, () => { this.Form.grid2.IsVisible = false; this.Form.grid.IsVisible = true; });
                this.Form.printAction.OldGrid = "grid";
                this.Form.printAction.CarpaGrid = this.Form.printAction.OldGrid;
            }
        }
        /// <summary>
        /// After a new query condition is accepted, the report always returns to the normal view:
        /// the checkbox is cleared, cMode is set to N, the title is reset, grid is refreshed and
        /// shown, and the query summary is redrawn from basicParams.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            this.Form.ckbCollectPType.IsChecked = false;
            this.queryParams["cMode"] = "N";
            this.Form.lblname.Text = this.Form.printAction.Name = this.Form.Title = "自定义数量余额表";
            this.Form.grid.Pager.Refresh(this.queryParams, () => { this.Form.grid.IsVisible = true; this.Form.grid2.IsVisible = false; });
            this.ShowQueryParamStr(this.basicParams.QueryParamStr);
        }

        /// <summary>
        /// Re-runs the visible grid's pager with the parameters it already holds.
        /// </summary>
        internal void btnRefreshClick(object sender, System.EventArgs e)
        {
            if (this.Form.ckbCollectPType.IsChecked)
                this.Form.grid2.Pager.Refresh();
            else
                this.Form.grid.Pager.Refresh();
        }

        /// <summary>
        /// Opens the detail query for the selected row of the active grid after the server checks
        /// the detail right for module 1998. It returns without a message when no row is selected.
        /// </summary>
        internal void btnDetailViewClick(object sender, System.EventArgs e)
        {
            var row = new HashObject() as IHashObject;
            if (this.Form.ckbCollectPType.IsChecked)
                row = this.Form.grid2.SelectedRowData;
            else
                row = this.Form.grid.SelectedRowData;
            if (row == null) return;
            var ModuleNumber = 1998;
            this.Service.GetDetailRight(ModuleNumber, (IHashObject data) =>
            {
                // A false Limit flag is reported as an error here, before any detail parameters
                // are built.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用自定义数量明细表的权限。");
                //传递数据到明细表查询条件界面
                var basicParams = new TBasicParams();
                basicParams.PTypeId = row.GetValue<string>("ptypeid");
                basicParams.KTypeId = row.GetValue<string>("ktypeid");
                var Custom1TypeId = row.GetValue<string>("ftypeid");
                var Custom2TypeId = row.GetValue<string>("stypeid");
                basicParams.Custom1TypeId = Custom1TypeId;
                basicParams.Custom2TypeId = Custom2TypeId;
                // LMode follows which custom ids are non-empty. Both set gives 0, only ftypeid
                // gives 2, only stypeid gives 1. With both empty, LMode keeps the TBasicParams
                // default.
                if (Custom1TypeId != "" && Custom2TypeId != "")
                    basicParams.LMode = 0;
                if (Custom1TypeId != "" && Custom2TypeId == "")
                    basicParams.LMode = 2;
                if (Custom1TypeId == "" && Custom2TypeId != "")
                    basicParams.LMode = 1;
                // In the collected view the row-derived values are overridden with LMode 0 and
                // both custom ids set to "00000".
                if (this.Form.ckbCollectPType.IsChecked)
                {
                    basicParams.LMode = 0;
                    basicParams.Custom1TypeId = "00000";
                    basicParams.Custom2TypeId = "00000";
                }
                // The detail range ends at this report's OverDate (empty when absent) and starts
                // at the current period's start date from the service.
                basicParams.EndDate = this.queryParams.GetValue<string>("OverDate", "");
                basicParams.Date = this.Service.CurrJxcPeriodToStartDate();
                var queryCondition = new ReportQueryCondition(basicParams);
                var queryForm = new BaseQueryFormAction(queryCondition.CustomQtyDetailCondition());
                queryForm.Form.ShowModal();
                var obj = queryForm.Form.PageParams;
                // The server's detailLimit string travels in the page parameters as powerdetail.
                // The Ok handler opens CustomQtyDetail.gaml with those same parameters.
                var LimitDetail = data.GetValue<IHashObject>("LimitDetail");
                obj["powerdetail"] = LimitDetail.GetValue<string>("detailLimit", "");
                queryForm.Form.Ok += (sender1, e1) =>
                {
                    PageManager.ShowPage(string.Format("{0}/StockManage/Report/CustomQtyDetail.gaml", "IndustryTrade"), obj);
                };
            });
        }

        /// <summary>
        /// The detail button and the grid2 double-click both route to btnDetailViewClick, which
        /// picks the grid from the checkbox state.
        /// </summary>
        internal override void DoBtnDetailClick(object sender, System.EventArgs e)
        {
            this.btnDetailViewClick(sender, e);
        }
        internal void DoRowDbl2Click(object sender, System.EventArgs e)
        {
            this.btnDetailViewClick(sender, e);
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/自定义数量余额表");
        }
        public CustomQtyBalanceAction(CustomQtyBalanceForm form)
            : base(form)
        {
        }
        public CustomQtyBalanceAction()
            : base()
        {
        }

        protected override CustomQtyBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<CustomQtyBalanceForm>("StockManage/Report/CustomQtyBalance.gaml");
        }
    }
}
