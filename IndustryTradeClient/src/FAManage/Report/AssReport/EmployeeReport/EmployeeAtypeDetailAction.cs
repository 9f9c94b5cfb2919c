/*
 * Employee ledger by account, built on the shared assisted-report base. Initialize sets the
 * account mode and zero-display columns, colours the unaccount and accounted controls, and seeds
 * the employee selector from the is_Xtypeid page parameter. Picking another employee rewrites the
 * employee keys before the base handles the selection. The grid layout and report title follow the
 * chosen mode text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class EmployeeAtypeDetailAction : AssReportParenAction<EmployeeAtypeDetailForm, EmployeeAtypeDetailServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            // These two calls come before base.Initialize, while the form settings below come
            // after it.
            InitialAccountMode(this.Form.ddeMode);
            AddDisplayZeroClumns();
            base.Initialize();
            this.Form.unaccount.BackColor = "CFFAD8";
            this.Form.accounted.BackColor = "#F1F7F8";
            this.Form.edtEtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Final };
            // is_Xtypeid is the key EmployeeThreeColBalanceQueryAction fills with the chosen
            // employee id in SetCondition.
            this.Form.edtEtype.Value = this.PageParams["is_Xtypeid"];
            // The full name is looked up later on the dispatcher, so Text is filled after
            // Initialize returns, from whatever Value holds at that time.
            Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtEtype.Text = Service.GetBasicFullName(this.Form.edtEtype.Value.ToString(), "Employee", "");
            });
        }
        #endregion


        protected override void InitGrid(bool isLoadAType=true)
        {
            // The grid layout follows the mode text, and the base is always called with true,
            // whatever argument came in.
            InitGeneralDetailGrid(this.Form.ddeMode.Text);
            base.InitGrid(true);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both employee keys get the new id before the base call, so the base works with the
            // new selection.
            this.PageParams["is_EtypeId"] = (sender as XWSelectorEdit).Value;
            this.PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }


        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title is the fixed prefix, two dashes, then the mode text; for example, mode "M"
            // gives "职员科目明细账--M".
            action.CMReportName = string.Format("职员科目明细账--{0}", this.Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            RefreshGridData();
        }

        #region 构造函数
        public EmployeeAtypeDetailAction(EmployeeAtypeDetailForm form)
            : base(form)
        {
        }

        public EmployeeAtypeDetailAction()
        {
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override EmployeeAtypeDetailForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeAtypeDetailForm>("FAManage/Report/AssReport/EmployeeReport/EmployeeAtypeDetail.gaml");
        }

        #endregion
    }
}
