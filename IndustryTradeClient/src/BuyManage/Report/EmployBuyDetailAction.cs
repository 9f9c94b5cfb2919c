/*
 * Drives the employee purchase detail report, which has two grids: grid holds bill rows (lMode 0)
 * and grid2 holds inventory-summary rows (lMode 1). The gather checkbox switches between them. It
 * writes lMode into queryParams, refreshes the chosen grid, then points the inherited grid field,
 * the grid operation helper and the print action at that grid. If grid2 isn't initialized yet, its
 * refresh waits for its Loaded event. Initialize fills the condition label from FormParams and
 * appends the supplier name when a supplier filter is set.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using System.ComponentModel;
using CommonClient.CommonBox;
namespace IndustryTradeClient.BuyManage.Report
{
    public class EmployBuyDetailAction : BuyDetailBaseAction<EmployBuyDetailForm, EmployBuyDetailServiceProxy>
    {
        public EmployBuyDetailAction(EmployBuyDetailForm form) : base(form)
        {
        }

        public EmployBuyDetailAction()
        {
        }

        protected override EmployBuyDetailForm CreateForm()
        {
            return GamlReader.LoadForm<EmployBuyDetailForm>("BuyManage/Report/EmployBuyDetail.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // The caller's fullname replaces the label text only when form parameters were passed
            // in.
            if (FormParams.Count > 0)
                Form.lblCondition.Text = FormParams.GetValue<string>("fullname");

            // The supplier part is appended once. It is skipped when the label already shows a
            // supplier caption or STypeId is "00000"; the name is looked up locally from the
            // bvtype data.
            if (!Form.lblCondition.Text.Contains("供 应 商") && queryParams.GetValue<string>("STypeId") != "00000")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 供 应 商：" + ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
            }
        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions form the default visible columns; the product and unit id fields
            // below are the default base-info columns.
            base.defaultShowCaptions.Add("单据日期");
            base.defaultShowCaptions.Add("单据编号");
            base.defaultShowCaptions.Add("单据类型");
            base.defaultShowCaptions.Add("数量");
            base.defaultShowCaptions.Add("单价");
            base.defaultShowCaptions.Add("金额");
            base.defaultShowCaptions.Add("税额");


            base.defaultShowCaptions.Add("价税合计");

            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }


        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The condition comes only from StockBuyDetailCondition.
            return queryCondition.StockBuyDetailCondition();
        }

        internal void btnBillConfigClick(object sender, EventArgs e)
        {
            // When the bill configuration dialog confirms, the visible report refreshes with the
            // current queryParams: grid2 plus the gather flag when the checkbox is checked,
            // otherwise grid.
            BillConfigAction action = new BillConfigAction();
            action.Form.ShowModal();
            action.Form.FormParams["lMode"] = 6;
            action.Form.Ok += delegate(object sender1, CancelEventArgs e1)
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
        /// <summary>
        /// 存货汇总 0明细表表2 1存货汇总表表1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCbkOnChange(object sender, EventArgs e)
        {
            // para refers to the same object as queryParams, so the lMode written here remains in
            // queryParams for later refreshes, such as the bill config Ok handler.
            IHashObject para = queryParams;
            if (Form.cbkgather.IsChecked)
            {
                // The suffix is added here and removed by Replace in the other branch, so
                // alternating toggles keep at most one suffix in the title.
                Form.Title = Form.Title + "(存货汇总)";
                para["lMode"] = 1; Form.btnCallBill.IsVisible = false;
                mGridOperation.SetActiveGrid(Form.grid2);
                // If grid2 is ready, the visibility and active-grid switch happen in the refresh
                // callback after data arrives. Otherwise the switch is immediate, and queryParams
                // is kept in Tag for grid2_Loaded to refresh with.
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
                    Form.grid2.Tag = queryParams;
                    Form.grid2.Loaded += new System.Windows.RoutedEventHandler(grid2_Loaded);
                }
            }
            else
            {//0明细表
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
            // The label and the printed report name follow the new title at once, even though the
            // grid switch may still be waiting on a refresh callback.
            Form.lblname.Text = Form.Title;
            Form.printAction.CMReportName = Form.Title;
        }

        private void grid2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Refreshes only when Tag holds the parameters left by DoCbkOnChange, then gathers the
            // rows.
            if (Form.grid2.Tag is IHashObject)
            {
                Form.grid2.Pager.Refresh((IHashObject)Form.grid2.Tag, () =>
                {
                    CheckIsGather(true);
                });
            }
            // Detaching makes this a one-time handler. Removing a newly created delegate works
            // because delegates compare equal by target and method.
            Form.grid2.Loaded -= new System.Windows.RoutedEventHandler(grid2_Loaded);
        }
        internal void HOnClick(object sender, EventArgs e)
        {
            // Opens the purchase detail help topic.
            AppUtils.ExecHelp("业务查询/采购明细表", false);
        }
    }
}
