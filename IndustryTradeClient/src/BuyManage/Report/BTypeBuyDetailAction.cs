/*
 * Drives a purchase detail report that can switch between a per-bill grid and a summary grid,
 * grid2. Initialize builds the condition label from the query parameters and tags the query with a
 * module name. DoCbkOnChange handles the summary checkbox: it writes lMode into the shared
 * queryParams, refreshes the chosen grid, and then points grid, mGridOperation and the print
 * action at that grid. If grid2 is not yet initialized, its refresh is deferred to its Loaded
 * event through grid2_Loaded, which unhooks itself after one run. The bill-format dialog refreshes
 * whichever grid is active once it is confirmed.
 */
using System;
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.CommonBox;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BTypeBuyDetailAction : BuyDetailBaseAction<BTypeBuyDetailForm, BTypeBuyDetailServiceProxy>
    {
        public BTypeBuyDetailAction(BTypeBuyDetailForm form)
            : base(form)
        {
        }

        public BTypeBuyDetailAction()
        {
        }

        protected override BTypeBuyDetailForm CreateForm()
        {
            // The layout comes from the gaml file, and the controls used below (lblCondition,
            // grid, grid2, cbkgather, btnCallBill, printAction) are resolved from it.
            return GamlReader.LoadForm<BTypeBuyDetailForm>("BuyManage/Report/BTypeBuyDetail.gaml");
        }

        public override void Initialize()
        {
            // The base call must run first, because grid, queryParams, basicParams and FormParams
            // are all read further down.
            base.Initialize();

            // The base caption substitutions are cleared, and only the one for the etypeid column
            // is registered.
            grid.ClearReplaceBaseInfoCaption();
            grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            // With no FormParams the label keeps whatever text the form already has, and the
            // appends below add to that text.
            if (FormParams.Count > 0)
                Form.lblCondition.Text = FormParams.GetValue<string>("fullname");

            // Registers the product filter with its display name looked up from the local cache,
            // then rebuilds QueryParamStr from basicParams.queryFields and shows it.
            this.SetLabelQuery(basicParams, BasicType.PType, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")) , "存    货");
            this.basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);

            this.ShowQueryParamStr(basicParams.QueryParamStr);

            // Each of the four blocks appends a caption and a name only if the label lacks that
            // caption and the id is not "00000". For example, an ETypeId of "00000" adds nothing.
            if (!Form.lblCondition.Text.Contains("经 办 人") && queryParams.GetValue<string>("ETypeId") != "00000")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 经 办 人：" + LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId"));
            }
            if (!Form.lblCondition.Text.Contains("供 应 商") && queryParams.GetValue<string>("STypeId") != "00000")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 供 应 商：" + LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
            }
            // Two spacings of the warehouse caption are tested, so the caption is not appended
            // again when the label already holds either form.
            if (!Form.lblCondition.Text.Contains("仓    库") && !Form.lblCondition.Text.Contains("仓   库") && queryParams.GetValue<string>("KTypeId") != "00000")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
            }
            if (!Form.lblCondition.Text.Contains("部    门") && queryParams.GetValue<string>("DTypeId") != "00000")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 部    门：" + LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", queryParams.GetValue<string>("DTypeId"));
            }
            // These two keys are set on queryParams after the label is built, so every later
            // refresh that passes queryParams carries them.
            queryParams["ModuleName"] = "供应商采购明细表";
            queryParams["PlugInLoad"] = false; 
        }

        protected override void InitDefaultShowCaptions()
        {
            // These are the captions shown by default on the detail grid.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("税额");
            defaultShowCaptions.Add("价税合计");

            defaultShowBaseInfoFields.Add("ptypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The report narrows the shared condition through StockBuyDetailCondition.
            return queryCondition.StockBuyDetailCondition();
        }

        #region 单据格式设置
        internal void btnBillConfigClick(object sender, EventArgs e)
        {
            BillConfigAction bco = new BillConfigAction();
            bco.Form.ShowModal();
            bco.Form.FormParams["lMode"] = 6;
            // The handler runs only on Ok. It refreshes the grid that matches the checkbox, and in
            // summary mode it re-runs CheckIsGather(true) after refreshing grid2.
            bco.Form.Ok += (sender1, e1) =>
            {
                if (Form.cbkgather.IsChecked)
                {
                    Form.grid2.Pager.Refresh(this.queryParams);
                    CheckIsGather(true);
                }
                else
                    Form.grid.Pager.Refresh(this.queryParams);
            };
        }
        #endregion

        #region 事件处理
        internal void DoCbkOnChange(object sender, EventArgs e)
        {
            // This is the same object as queryParams, not a copy, so the lMode written below
            // persists in queryParams for later refreshes.
            IHashObject queryParamsTemp = queryParams;
            if (Form.cbkgather.IsChecked)
            {
                Form.Title = Form.Title + "(存货汇总)";
                queryParamsTemp["lMode"] = 1;
                Form.btnCallBill.IsVisible = false;
                mGridOperation.SetActiveGrid(Form.grid2);

                // An initialized grid2 is refreshed now, and visibility and print settings switch
                // only in the refresh callback. Otherwise everything switches at once, and the
                // refresh waits for Loaded.
                if (Form.grid2.IsInitialized)
                    Form.grid2.Pager.Refresh(queryParamsTemp, () =>
                    {
                        Form.grid2.IsVisible = true;
                        Form.grid.IsVisible = false;
                        grid = Form.grid2;
                        mGridOperation.SetActiveGrid(Form.grid2);
                        Form.printAction.OldGrid = "grid2";
                        Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                        CheckIsGather(true);
                    });
                else
                {
                    Form.grid2.IsVisible = true;
                    Form.grid.IsVisible = false;
                    grid = Form.grid2;
                    mGridOperation.SetActiveGrid(Form.grid2);
                    Form.printAction.OldGrid = "grid2";
                    Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                    // Tag carries the parameters to grid2_Loaded, which checks for them before
                    // refreshing.
                    Form.grid2.Tag = queryParams;
                    Form.grid2.Loaded += new RoutedEventHandler(grid2_Loaded);
                }
            }
            else
            {
                // Unchecking removes the suffix added when checking, restores the call-bill button
                // and refreshes the detail grid with lMode 0.
                Form.Title = Form.Title.Replace("(存货汇总)", "");
                Form.btnCallBill.IsVisible = true;
                queryParamsTemp["lMode"] = 0;
                mGridOperation.SetActiveGrid(Form.grid);

                Form.grid.Pager.Refresh(queryParamsTemp, () =>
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
            // These lines run before any refresh callback, so the report name follows the new
            // title at once.
            Form.lblname.Text = Form.Title;
            Form.printAction.CMReportName = Form.Title;
        }

        void grid2_Loaded(object sender, RoutedEventArgs e)
        {
            if (Form.grid2.Tag is IHashObject)
                Form.grid2.Pager.Refresh((IHashObject)Form.grid2.Tag, () =>
                    {
                        CheckIsGather(true);
                    });
            // Unhooking makes the deferred refresh happen on the first Loaded only.
            Form.grid2.Loaded -= new RoutedEventHandler(grid2_Loaded);
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购明细表",false);
        }

        #endregion
    }
}
