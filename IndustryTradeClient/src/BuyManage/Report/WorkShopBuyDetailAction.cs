/*
 * Drives a purchase detail report that switches between a row-level grid (grid) and a gathered
 * grid (grid2). The checkbox handler writes lMode into the shared queryParams and refreshes the
 * chosen grid through its pager. Once data arrives, it swaps visibility and points the grid field,
 * the grid-operation helper and the print action at that grid. If grid2 is not yet initialized,
 * the query is parked in its Tag and a one-shot Loaded handler does the refresh. The bill-config
 * dialog reuses the same queryParams, so it refreshes in the last chosen mode.
 */
namespace IndustryTradeClient.BuyManage.Report {
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.CommonBox;
    using CommonClient.Common;
    using IndustryTradeServer.BuyManage.Report.Proxy;
    using System.Windows;
    public class WorkShopBuyDetailAction : BuyDetailBaseAction<WorkShopBuyDetailForm, WorkShopBuyDetailServiceProxy> {
        /// <summary>
        /// Inherited caption replacements are cleared before the etypeid one is added, so only this
        /// replacement applies. The condition label shows the caller's fullname only when page
        /// parameters were passed.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            if (FormParams.Count > 0) Form.lblCondition.Text = FormParams.GetValue<string>("fullname");
        }

        protected override void InitDefaultShowCaptions() {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("税额");
            defaultShowCaptions.Add("价税合计");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return queryCondition.StockBuyDetailCondition();
        }
        internal void btnBillConfigClick(object sender, EventArgs e) {
            BillConfigAction action = new BillConfigAction();
            // lMode is set before ShowModal, because the form reads FormParams as it opens.
            action.FormParams["lMode"] = 6;
            action.Form.ShowModal();
            // On confirmation, the grid matching the gather checkbox is refreshed with
            // queryParams, which still carry the lMode set by DoCbkOnChange. The gathered branch
            // also reapplies CheckIsGather(true).
            action.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((object sender1, System.ComponentModel.CancelEventArgs e1) => {
                if (Form.cbkgather.IsChecked) {
                    Form.grid2.Pager.Refresh(queryParams);
                    CheckIsGather(true);
                }
                else
                    Form.grid.Pager.Refresh(queryParams);
            });
        }

        /// <summary>
        /// 存货汇总和明细钩子处理
        /// </summary>
        internal void DoCbkOnChange(object sender, EventArgs e) {
            // hashObject is the same object as queryParams. The lMode written below (1 gathered, 0
            // detail) therefore stays in queryParams for later refreshes.
            IHashObject hashObject = queryParams;
            if (Form.cbkgather.IsChecked) {
                // The suffix appended here is the exact text removed in the unchecked branch, so
                // toggling back restores the plain title.
                Form.Title = Form.Title + "(存货汇总)";
                hashObject["lMode"] = 1;
                Form.btnCallBill.IsVisible = false;
                mGridOperation.SetActiveGrid(Form.grid2);
                // An initialized grid2 is refreshed at once, and the visibility swap waits for the
                // refresh callback. Otherwise the swap happens now and the refresh waits for
                // grid2_Loaded, using queryParams (already holding lMode 1) passed through Tag.
                if (Form.grid2.IsInitialized) {
                    Form.grid2.Pager.Refresh(hashObject, () => {
                        Form.grid2.IsVisible = true;
                        Form.grid.IsVisible = false;
                        grid = Form.grid2;
                        mGridOperation.SetActiveGrid(Form.grid2);
                        Form.printAction.OldGrid = "grid2";
                        Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                        CheckIsGather(true);
                    });
                } else {
                    Form.grid2.IsVisible = true;
                    Form.grid.IsVisible = false;
                    Form.printAction.OldGrid = "grid2";
                    grid = Form.grid2;
                    mGridOperation.SetActiveGrid(Form.grid2);
                    Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                    Form.grid2.Tag = queryParams;
                    Form.grid2.Loaded += grid2_Loaded;
                }
            } else {
                Form.Title = Form.Title.Replace("(存货汇总)", "");
                Form.btnCallBill.IsVisible = true;
                hashObject["lMode"] = 0;
                mGridOperation.SetActiveGrid(Form.grid);
                // The detail grid is requested with lMode 0. Only after the data returns is it
                // shown, grid2 hidden and CheckIsGather(false) applied.
                Form.grid.Pager.Refresh(hashObject, () => {
                    Form.grid.IsVisible = true;
                    Form.grid2.IsVisible = false;
                    grid = Form.grid;
                    mGridOperation.SetActiveGrid(Form.grid);
                    Form.printAction.OldGrid = "grid";
                    Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                    CheckIsGather(false);
                });
            }
            // This runs right after the branch and before any refresh callback, so the label and
            // print report name take the title with or without the gather suffix.
            Form.lblname.Text = Form.Title;
            Form.printAction.CMReportName = Form.Title;
        }

        void grid2_Loaded(object sender, RoutedEventArgs e) {
            // The Tag type check skips the refresh if nothing was parked. The handler detaches
            // itself either way, so later Loaded events do not refresh again.
            if (Form.grid2.Tag is IHashObject) {
                Form.grid2.Pager.Refresh((IHashObject)Form.grid2.Tag,
                    () => {
                        CheckIsGather(true);
                    });
            }
            Form.grid2.Loaded -= grid2_Loaded;
        }

        internal void HOnClick(object sender, EventArgs e) {
            AppUtils.ExecHelp("业务查询/采购明细表", false);
        }

        public WorkShopBuyDetailAction(WorkShopBuyDetailForm form)
            : base(form) {
        }

        public WorkShopBuyDetailAction() {
        }

        protected override WorkShopBuyDetailForm CreateForm() {
            return GamlReader.LoadForm<WorkShopBuyDetailForm>("BuyManage/Report/WorkShopBuyDetail.gaml");
        }
    }
}
