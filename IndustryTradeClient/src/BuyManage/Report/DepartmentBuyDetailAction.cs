/*
 * Drives a department purchase detail report form that can switch between a per-bill detail grid
 * and an inventory summary grid. The base report action supplies the query parameters, grid
 * handling and print action. This class sets the default columns and the query condition, and
 * swaps the two grids when the summary checkbox changes. Switching writes lMode into the shared
 * queryParams (0 for detail, 1 for summary) before refreshing, so later refreshes reuse that mode.
 * The bill configuration dialog and the deferred Loaded handler both refresh through the same
 * queryParams and re-run CheckIsGather.
 */
using System;
using CommonClient.Bills;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using Galbenia.Windows.Controls;
using System.ServiceModel;

namespace IndustryTradeClient.BuyManage.Report
{
    public class DepartmentBuyDetailAction : BuyDetailBaseAction<DepartmentBuyDetailForm, DepartmentBuyDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clears any inherited caption replacements, then shows the etypeid base info column
            // as 经办人 instead of 职员.
            grid.ClearReplaceBaseInfoCaption();
            grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // When the form is opened with parameters, the fullname value becomes the condition
            // label; with no parameters the label keeps its layout text.
            if (FormParams.Count > 0)
                Form.lblCondition.Text = FormParams.GetValue<string>("fullname");
        }

        /// <summary>
        /// Captions and base info fields (ptypeid, btypeid) that the base class shows by default.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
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

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBuyDetailCondition();
        }

        internal void btnBillConfigClick(object sender, EventArgs e)
        {
            BillConfigAction billConfigAction = new BillConfigAction();
            billConfigAction.Form.ShowModal();
            // The dialog gets lMode 6 in its FormParams. Its Ok handler refreshes, with
            // queryParams, whichever grid the summary checkbox currently selects, and for the
            // summary grid it also re-applies the summary state.
            billConfigAction.Form.FormParams["lMode"] = 6;

            billConfigAction.Form.Ok += (sender1, e1) =>
            {
                if (Form.cbkgather.IsChecked)
                {
                    Form.grid2.Pager.Refresh(queryParams);
                    CheckIsGather(true);
                }
                else
                    Form.grid.Pager.Refresh(queryParams);
            };
        }

        internal void DoCbkOnChange(object sender, EventArgs e)
        {
            // para refers to the same object as queryParams, so the lMode written below stays in
            // effect for later refreshes.
            Carpa.Collections.IHashObject para = queryParams;
            if (Form.cbkgather.IsChecked)
            {
                Form.Title = Form.Title + "(存货汇总)";
                para["lMode"] = 1;
                Form.btnCallBill.IsVisible = false;
                mGridOperation.SetActiveGrid(Form.grid2);
                // An initialized grid2 is refreshed first and swapped into view only in the
                // callback, so the detail grid stays visible until the summary data arrives.
                if (Form.grid2.IsInitialized)
                {
                    Form.grid2.Pager.Refresh(para, () =>
                    {
                        Form.grid2.IsVisible = true;
                        Form.grid.IsVisible = false;
                        grid = Form.grid2;
                        mGridOperation.SetActiveGrid(Form.grid2);
                        Form.printAction.OldGrid = "grid2";
                        Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                        CheckIsGather(true);
                    });
                }
                else
                {
                    Form.grid2.IsVisible = true;
                    Form.grid.IsVisible = false;
                    grid = Form.grid2;
                    mGridOperation.SetActiveGrid(Form.grid2);
                    Form.printAction.OldGrid = "grid2";
                    Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                    // A grid2 that is not yet initialized is not refreshed here. It is shown at
                    // once, the parameters are parked in its Tag, and grid2_Loaded runs the
                    // refresh on first load.
                    Form.grid2.Tag = queryParams;
                    Form.grid2.Loaded += new System.Windows.RoutedEventHandler(grid2_Loaded);
                }
            }
            else
            {
                // Leaving summary mode strips the suffix added above and restores the bill call
                // button. The detail grid becomes visible only after its refresh completes.
                Form.Title = Form.Title.Replace("(存货汇总)", "");
                Form.btnCallBill.IsVisible = true;
                para["lMode"] = 0;
                mGridOperation.SetActiveGrid(Form.grid);
                Form.grid.Pager.Refresh(para, () =>
                {
                    Form.grid.IsVisible = true;
                    Form.grid2.IsVisible = false;
                    grid = Form.grid;
                    mGridOperation.SetActiveGrid(Form.grid);
                    Form.printAction.OldGrid = "grid";
                    Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                    CheckIsGather(false);
                });
            }
            // Runs right after the refreshes are started, so the label and the printed report name
            // follow the new title without waiting for data.
            Form.lblname.Text = Form.Title;
            Form.printAction.CMReportName = Form.Title;
        }

        void grid2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reads the parameters parked by DoCbkOnChange. If Tag holds no IHashObject, nothing
            // is refreshed.
            if (Form.grid2.Tag is Carpa.Collections.IHashObject)
            {
                Form.grid2.Pager.Refresh(Form.grid2.Tag as Carpa.Collections.IHashObject, () =>
                {
                    CheckIsGather(true);
                });
            }
            // Unhooks itself so later Loaded events do not refresh again. A new delegate for the
            // same method and target matches the one that was added.
            Form.grid2.Loaded -= new System.Windows.RoutedEventHandler(grid2_Loaded);
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购明细表", false);
        }

        public DepartmentBuyDetailAction(DepartmentBuyDetailForm form)
            : base(form)
        {
        }
        public DepartmentBuyDetailAction()
            : base()
        {
        }

        /// <summary>
        /// Builds the form from the DepartmentBuyDetail.gaml layout.
        /// </summary>
        protected override DepartmentBuyDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<DepartmentBuyDetailForm>("BuyManage/Report/DepartmentBuyDetail.gaml");
        }
    }
}
