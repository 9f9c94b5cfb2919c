/*
 * Drives a sales detail report page that shows either a detail grid ("grid") or an item summary
 * grid ("gridGather"), switched by the cklMode check box. LMode maps the check box to 0 for detail
 * and 1 for summary, and the mode is written to queryParams["lMode"] so later refreshes carry it.
 * Initialize caches the controls, applies the default mode, then hides item columns and sets the
 * red-highlight columns. DoOnChange switches the active grid and refreshes it, locking the check
 * box until the refresh callback runs. It then updates the view button and the print source.
 * DoLoading gives each grid a config ID derived from "cMode".
 */
namespace IndustryTradeClient.SaleManage.Report
{
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.Report;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.ReportManage.Report;
    using IndustryTradeServer.SaleManage.Report;
    using IndustryTradeServer.SaleManage.Report.Proxy;

    /// <summary>
    /// 销售明细表页面。
    /// </summary>
    public class HTypeSaleDetailAction : DetailReportParentAction<HTypeSaleDetailForm, HTypeSaleDetailServiceProxy>
    {
        // 显示模式
        private string mode;
        /// <summary>
        /// These controls are cached in Initialize, and DoOnChange uses them. printAction is only
        /// looked up inside DoOnChange.
        /// </summary>
        protected Label lbTitle;
        protected XWGrid gridDetail;
        protected XWGrid gridGather;
        protected CheckBox cklMode;
        protected CMReportAction printAction;
        /// <summary>
        /// The getter returns 1 when the box is checked and 0 otherwise. The setter uses
        /// Convert.ToBoolean, so any non-zero value checks the box; for example, 2 checks it and
        /// then reads back as 1.
        /// </summary>
        public int LMode
        {
            get { return Form.cklMode.IsChecked ? 1 : 0; }
            set { Form.cklMode.IsChecked = Convert.ToBoolean(value); }
        }
        /// <summary>
        /// Starts as a fresh grid and is replaced in SetDefaultValue and btnConfigClick by
        /// whichever of "grid" or "gridGather" matches LMode.
        /// </summary>
        public XWGrid xwGrid = new XWGrid();
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid","职员","经办人");

            this.lbTitle = this.Form.GetControl<Label>("lbTitle");
            // The detail grid is the control named "grid", the same control the base exposes as
            // Form.grid.
            this.gridDetail = this.Form.GetControl<XWGrid>("grid");
            this.gridGather = this.Form.GetControl<XWGrid>("gridGather");
            this.cklMode = this.Form.GetControl<CheckBox>("cklMode");

            // SetDefaultValue must run first because it sets the mode and check box that later
            // code reads. InitForm only changes detail columns and the red-column list.
            this.SetDefaultValue();
            this.InitForm();
        }

        /// <summary>
        /// 初始化报表默认显示列。
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // These captions make up the default visible columns. btypeid is the only base-info
            // field shown by default.
            this.defaultShowCaptions.Add("单据日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("数量");
            this.defaultShowCaptions.Add("单价");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowCaptions.Add("税额");
            this.defaultShowCaptions.Add("价税合计");
            // 基础资料列
            this.defaultShowBaseInfoFields.Add("btypeid");
        }

        /// <summary>
        /// 设置默认查询/显示值。
        /// </summary>
        private void SetDefaultValue()
        {
            this.mode = this.queryParams.GetValue<string>("cMode");
            // In mode "P" the toggle is hidden, so the page stays in the lMode read on the next
            // line.
            this.Form.cklMode.IsVisible = this.mode != "P";
            this.LMode = this.queryParams.GetValue<int>("lMode");// 默认为明细
            // The name is built from LMode: 0 gives "grid" and 1 gives "gridGather".
            this.xwGrid = this.Form.FindControl("grid" + (this.LMode == 0 ? "" : "Gather")) as XWGrid;
            // The summary grid copies export and distribution permissions from the selected grid.
            // When LMode is 1 it copies them from itself.
            this.Form.gridGather.AllowExport = this.xwGrid.AllowExport;
            this.Form.gridGather.AllowDistributingReport = this.xwGrid.AllowDistributingReport;
        }

        /// <summary>
        /// 初始化表格显示列设置。
        /// </summary>
        private void InitForm()
        {
            // These three columns must exist in the detail grid, because FindColumn's result is
            // used directly. They are hidden both at run time and in the column designer.
            string[] needHideCols = new string[] { "ptypeid", "standard", "type" };
            foreach (string col in needHideCols)
            {
                Column gridCol = this.Form.grid.FindColumn(col);
                gridCol.IsVisible = false;
                gridCol.DesignVisible = false;
            }

            // Clearing first keeps repeated calls from adding duplicates and replaces any earlier
            // entries.
            this.needRedCol.Clear();
            this.needRedCol.Add("qty");
            this.needRedCol.Add("total");
            this.needRedCol.Add("zqtotal");
            this.needRedCol.Add("tax_total");
            this.needRedCol.Add("taxtotal");
        }


        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <param name="queryCondition">查询条件</param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Re-selects the grid by LMode, so the query runs against whichever grid the user is
            // viewing.
            this.grid = this.Form.FindControl("grid" + (this.LMode == 0 ? "" : "Gather")) as XWGrid;
            return queryCondition.SellDetailCondition();
        }

        /// <summary>
        /// 查看明细/汇总切换。
        /// </summary>
        /// <param name="sender">发起者。</param>
        /// <param name="e">事件参数。</param>
        internal void DoOnChange(object sender, EventArgs e)
        {
            string title = this.lbTitle.Text;
            // Switching to summary appends "(存货汇总)" and switching back removes it. For example,
            // "销售明细表" becomes "销售明细表(存货汇总)", and the form title follows.
            this.Form.Title = this.lbTitle.Text = this.LMode == 0 ? title.Replace("(存货汇总)", "") : title + "(存货汇总)";
            // Stored before any refresh so the Pager.Refresh calls below pass the current mode in
            // queryParams.
            this.queryParams["lMode"] = this.LMode;
            this.grid = this.Form.FindControl("grid" + (this.LMode == 0 ? "" : "Gather")) as XWGrid;
            if (this.LMode == 1)
            {
                this.mGridOperation.SetActiveGrid(this.gridGather);
                // An initialized summary grid is refreshed at once. Otherwise it is shown now, and
                // its first load is handled by gridGather_Loaded.
                if (this.gridGather.IsInitialized)
                {
                    // The check box stays disabled during the refresh and is re-enabled in the
                    // callback, together with the grid visibility swap.
                    this.cklMode.IsEnabled = false;
                    gridGather.Pager.Refresh(queryParams, () => {
                        this.cklMode.IsEnabled = true;
                        gridGather.IsVisible = true;
                        gridDetail.IsVisible = false;
                    });
                }
                else
                {
                    this.cklMode.IsEnabled = true;
                    gridGather.IsVisible = true;
                    gridDetail.IsVisible = false;
                    this.gridGather.Tag = this.queryParams;
                    // gridGather_Loaded removes this handler after it runs. Delegates to the same
                    // target and method compare equal, so the -= removes it and the load refresh
                    // happens once.
                    this.gridGather.Loaded += new System.Windows.RoutedEventHandler(gridGather_Loaded);
                }
            }
            else
            {
                this.mGridOperation.SetActiveGrid(this.gridDetail);
                // Switching back to detail always refreshes the detail grid, with the same
                // lock-and-swap pattern.
                this.cklMode.IsEnabled = false;
                gridDetail.Pager.Refresh(queryParams, () =>
                {
                    this.cklMode.IsEnabled = true;
                    gridGather.IsVisible = false;
                    gridDetail.IsVisible = true;
                });
            }
            // 查看线
            if (this.Form.FindControl("btnView") != null)
            {
                // btnView may be either a CMToolButton or a Button. In both cases it is hidden
                // while the summary is shown.
                if (this.Form.FindControl("btnView") is CMToolButton)
                    (this.Form.FindControl("btnView") as CMToolButton).IsVisible = !this.cklMode.IsChecked;
                else
                    (this.Form.FindControl("btnView") as Button).IsVisible = !this.cklMode.IsChecked;
            }

            // 打印
            this.printAction = this.Form.GetControl<CMReportAction>("printAction");
            // Printing follows the visible grid, and the report name uses the title that was just
            // updated.
            this.printAction.OldGrid = (!this.cklMode.IsChecked) ? "grid" : "gridGather";
            this.printAction.CarpaGrid = this.printAction.OldGrid;
            this.printAction.CMReportName = this.Form.Title;// 打印title
        }
        void gridGather_Loaded(object sender, EventArgs e)
        {
            // BeginInvoke queues the refresh on the dispatcher instead of running it inside the
            // Loaded event.
            Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.cklMode.IsEnabled = false;
                this.Form.gridGather.Pager.Refresh(queryParams, () => { this.Form.cklMode.IsEnabled = true; });
                this.Form.gridGather.Loaded -= new System.Windows.RoutedEventHandler(gridGather_Loaded);
            });
        }

        internal void btnConfigClick(object sender, EventArgs e)
        {
            var action = new CommonClient.CommonBox.BillConfigAction();
            action.Form.ShowModal();
            action.Form.FormParams["lMode"] = 4;
            this.xwGrid = this.Form.FindControl("grid" + (this.LMode == 0 ? "" : "Gather")) as XWGrid;
            // When the config dialog is confirmed, the grid for the current mode is refreshed with
            // the current queryParams.
            action.Form.Ok += (sender1, e1) =>
            {
                this.xwGrid.Pager.Refresh(queryParams);
            };
        }

        internal void DoOnLoaded(object sender, EventArgs e)
        {
            // The summary grid starts hidden, and DoOnChange shows it when LMode becomes 1.
            this.Form.gridGather.IsVisible = false;
        }
        internal void DoLoading(object sender, EventArgs e)
        {
            HashObject caption = new HashObject() {
                {"P",1647},
                {"B",1649},
                {"E",1651},
                {"D",1685},
                {"H",1653},
                {"K",1687}
            };
            // If "cMode" is absent it defaults to "P". The detail grid gets the table value ×10+1
            // and the summary grid gets ×10+2; for example, "H" gives 16531 and 16532.
            this.Form.grid.ConfigID = caption.GetValue<int>(this.PageParams.GetValue<string>("cMode", "P")) * 10 + 1;
            this.Form.gridGather.ConfigID = caption.GetValue<int>(this.PageParams.GetValue<string>("cMode", "P")) * 10 + 2;
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售明细表", false);
        }
        /// <summary>
        /// 初始化页面。
        /// </summary>
        public HTypeSaleDetailAction(HTypeSaleDetailForm form) : base(form)
        {
        }
        /// <summary>
        /// 初始化页面。
        /// </summary>
        public HTypeSaleDetailAction()
        {
        }

        protected override HTypeSaleDetailForm CreateForm()
        {
            return GamlReader.LoadForm<HTypeSaleDetailForm>("SaleManage/Report/HTypeSaleDetail.gaml");
        }
	}
}
