/*
 * Runs the project-by-account general ledger report: one project is chosen, and the grid lists its
 * balances for each account. Initialize sets isXXKM, prepares the mode dropdown and zero-display
 * columns, runs the base setup, then fills the project selector from PageParams["is_Xtypeid"].
 * When is_Xtypeid is an empty string, the selector text stays empty and no service lookup is made.
 * The query and selector handlers keep is_MtypeId equal to is_Xtypeid in the shared PageParams.
 * The detail button opens the detail report without asking which rows to include.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using System.Collections.Generic;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;

using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    ///项目科目总账 
    /// </summary>
    public class MtypeAtypeBalanceAction : AssReportParenAction<MtypeAtypeBalanceForm, MtypeAtypeBalanceServiceProxy>
    {
        public override void Initialize()
        {
            InitialAccountMode(Form.ddeMode);            //加载账套模式

            // The flag is set before AddDisplayZeroClumns and base.Initialize, so both calls see
            // it set.
            isXXKM = true;
            AddDisplayZeroClumns();

            base.Initialize();

            (Form.edtMtype.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Last };
            // The name is resolved later on the UI thread through the dispatcher.
            Form.edtMtype.Value = PageParams["is_Xtypeid"];
            Form.Dispatcher.BeginInvoke(() =>
            {
                // An empty id gives empty text directly, without calling the service.
                Form.edtMtype.Text = PageParams["is_Xtypeid"].ToString() == ""
                   ? ""
                   : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", "");
            });
        }

        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // Modal query dialog. The work is done in its Ok handler.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeAtypeBalanceQuery.gaml",
                                                   "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // Replaces the shared parameters with the query values before the grid is rebuilt.
                form.PageParams.CopyTo(PageParams);
                InitGrid(true);

                Form.edtMtype.Value = PageParams["is_Xtypeid"];//查询时， 主体参数赋初值
                // This uses the same empty-id rule as Initialize, but runs synchronously.
                Form.edtMtype.Text = PageParams["is_Xtypeid"].ToString() == ""
                    ? ""
                    : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", "");

                // is_MtypeId mirrors is_Xtypeid before the reload.
                PageParams["is_MtypeId"] = PageParams["is_Xtypeid"]; //项目
                RefreshGridData();
            };
        }

        /// <summary>
        /// There is no current-or-all prompt here, and no check for a selected row.
        /// </summary>
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            MtypeAtypeDetailAction action = new MtypeAtypeDetailAction();
            action.PageParams = this.PageParams.Clone();
            // Always asks for the full detail list by passing true.
            action.PageParams["DetailList"] = GetBalanceDetailList(true);
            action.PageParams["DisplayMode"] = Form.ddeMode.Text;
            action.ExecuteMDI();
        }
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Row headings here are the account code and account full name.
            InitGeneralBalanceGrid(Form.ddeMode.Text, "科目编号", "科目全名");
            base.InitGrid(true);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // One chained assignment sets both keys to the selector's value, so they cannot drift
            // apart.
            PageParams["is_MtypeId"] = PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title is the fixed text plus the current mode text.
            action.CMReportName = string.Format("项目科目总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        public MtypeAtypeBalanceAction(MtypeAtypeBalanceForm form) : base(form) { }
        public MtypeAtypeBalanceAction() { }
        /// <summary>
        /// Loads the form layout from its gaml file.
        /// </summary>
        protected override MtypeAtypeBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeAtypeBalanceForm>("FAManage/Report/AssReport/MtypeReport/MtypeAtypeBalance.gaml");
        }
    }
}
