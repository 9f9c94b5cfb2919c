/*
 * Drives the account-by-employee general ledger report window. Initialize reads the account id
 * from PageParams "is_Xtypeid" into the header account selector and fills in its display name
 * later. The query dialog, the header selector and the detail button all work through the same
 * PageParams collection. The query dialog and the selector both write "is_AtypeId" before the grid
 * is rebuilt or refreshed. The detail button clones PageParams into a new detail window and adds
 * the employee scope the user picks.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using System.ComponentModel;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 科目职员总账
    /// </summary>
    public class AtypeEmployeeBalanceAction : AssReportParenAction<AtypeEmployeeBalanceForm, AtypeEmployeeBalanceServiceProxy>
    {
        #region 初始化函数
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The account-mode dropdown and the zero-display columns are set up before
            // base.Initialize, so the base setup already sees them.
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();
            base.Initialize();

            // After base setup, the account selector is limited to leaf nodes and given a fixed
            // assistant-check filter.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "1000000000";
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyLeafNode };
            Form.edtAtype.Value = PageParams["is_Xtypeid"];
            // BeginInvoke queues the full-name lookup on the form's dispatcher, so it runs after
            // Initialize returns rather than inline; until then the selector shows no name.
            Form.Dispatcher.BeginInvoke(delegate { Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""); });
        }
        /// <summary>
        /// 初始化Grid
        /// </summary>
        /// <param name="isLoadAType"></param>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The grid layout follows the current account-mode text, with "employee number" and
            // "employee full name" as the captions of the two type columns.
            InitGeneralBalanceGrid(Form.ddeMode.Text, "职员编号", "职员全名");
            base.InitGrid(true);
        }
        #endregion

        #region 界面互动函数
        /// <summary>
        /// 工具栏事件-条件过滤
        /// </summary>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/EmployeeReport/AtypeEmployeeBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                // The dialog's parameters overwrite matching keys in this window's PageParams, so
                // every later step reads the new conditions.
                form.PageParams.CopyTo(PageParams);
                InitGrid(true);//根据选择情况切换科目列

                Form.edtAtype.Value = PageParams["is_Xtypeid"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                // The chosen account id is copied into "is_AtypeId" before the refresh, which
                // keeps the query path in step with DoSelectorSelected.
                PageParams["is_AtypeId"] = PageParams["is_Xtypeid"];
                RefreshGridData();
            };
        }
        /// <summary>
        /// 表头科目改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The picked account is stored before the base handler runs, so any reload it triggers
            // uses the new account.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }
        /// <summary>
        /// 设置打印标题
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Set after the base call so this name replaces whatever the base assigned, for
            // example "科目职员总账--" followed by the mode text.
            action.CMReportName = string.Format("科目职员总账--{0}", Form.ddeMode.Text);
        }
        /// <summary>
        /// 工具栏事件-关闭
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        /// <summary>
        /// 工具栏事件-刷新
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        /// <summary>
        /// 工具栏事件-明细账
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            MultiRadioBoxAction action = new MultiRadioBoxAction();
            action.PageParams["title"] = "请选择";
            // Index 0 means the current (selected) employee and index 1 means all employees, and
            // the Ok handler branches on that index.
            action.PageParams["items"] = new string[] { "当前职员", "所有职员" };
            action.ExecuteModal();
            action.Form.Ok += delegate(object s1, System.ComponentModel.CancelEventArgs e1)
            {

                int choiceIndex = action.Form.PageParams.GetValue<int>("result", 0);
                // "Current employee" needs a selected row with a non-empty "typeid"; otherwise a
                // message is shown and no detail window opens.
                if (choiceIndex == 0 && (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("typeid", string.Empty))))
                {
                    MessageBox.Show("请选择一个职员再查看明细账。");
                    return;
                }
                AtypeEmployeeDetailAction detailAction = new AtypeEmployeeDetailAction();
                // Cloning gives the detail window its own copy, so its key changes below do not
                // reach this report's PageParams.
                detailAction.PageParams = this.PageParams.Clone();
                detailAction.PageParams["is_EtypeId"] = choiceIndex == 0 ? grid.SelectedRowData["typeid"].ToString() : string.Empty;
                // Example: with "all employees" chosen, is_EtypeId becomes empty, is_Xtypeid
                // becomes "ALL", and GetBalanceDetailList receives true.
                detailAction.PageParams["is_Xtypeid"] = choiceIndex == 0 ? grid.SelectedRowData["typeid"].ToString() : "ALL";
                detailAction.PageParams["DetailList"] = this.GetBalanceDetailList(choiceIndex != 0);
                // Zero-amount detail is shown only when the zero filter checkbox on this report is
                // not checked.
                detailAction.PageParams["ShowZeroDetail"] = !Form.chkFilterZero.IsChecked;
                detailAction.PageParams["DisplayMode"] = Form.ddeMode.Text;
                detailAction.ExecuteMDI();


            };

        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认的
        /// </summary>
        public AtypeEmployeeBalanceAction(AtypeEmployeeBalanceForm form) : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AtypeEmployeeBalanceAction()
            : base() { }

        protected override AtypeEmployeeBalanceForm CreateForm()
        {
            // Loads the window layout from its GAML definition.
            return GamlReader.LoadForm<AtypeEmployeeBalanceForm>(@"FAManage/Report/AssReport/EmployeeReport/AtypeEmployeeBalance.gaml");
        }
        #endregion
    }
}
