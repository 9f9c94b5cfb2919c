/*
 * Shows the account–employee detail ledger on the shared auxiliary report page. Initialize
 * prepares the account-mode dropdown and the zero-display columns and then runs base.Initialize.
 * It then configures the account selector and seeds the account from the "is_AtypeId" page
 * parameter. The selector writes its choice back to the same parameter. The grid layout and the
 * report title both follow the mode dropdown's text.
 */
using System;
using System.Windows;
using System.Windows.Browser;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage;
using Galbenia.Windows.Controls;
using Carpa.Net;
using System.Collections.Generic;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class AtypeEmployeeDetailAction : AssReportParenAction<AtypeEmployeeDetailForm, IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy.AtypeEmployeeDetailServiceProxy>
    {   
        #region AtypeEmployeeDetailAction
        public override void Initialize()
        {            
            // These run ahead of base.Initialize, so the mode and zero-display columns already
            // exist when the base class sets up.
            this.InitialAccountMode(Form.ddeMode);
            base.AddDisplayZeroClumns();
            base.Initialize();
            this.Form.unaccount.BackColor = "CFFAD8";
            this.Form.accounted.BackColor = "#F1F7F8";
            this.Form.edtAtype.SelectorPageParams["CheckAssis"] = "1000000000";
            this.Form.edtAtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption> { ClientCommonLibrary.Common.BaseSelectOption.InsideOnly };
            // A missing "is_AtypeId" gives an empty account id.
            this.Form.edtAtype.Value = this.PageParams.GetValue<string>("is_AtypeId", string.Empty);
            // The full-name lookup is queued on the dispatcher, so it runs after Initialize
            // returns and uses the "AtypeCW" type.
            this.Form.Dispatcher.BeginInvoke(
                 () =>
                 {
                     this.Form.edtAtype.Text = this.Service.GetBasicFullName(this.Form.edtAtype.Value.ToString(), "AtypeCW", "");
                 });
            
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // The detail grid columns are chosen by the current mode text before the base grid
            // setup runs.
            this.InitGeneralDetailGrid2(this.Form.ddeMode.Text);
            base.InitGrid();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The new account id is stored before base handling, so base code that reads
            // PageParams sees the selection.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title is "科目职员明细账--" followed by the selected mode, so exports name the mode.
            action.CMReportName = string.Format(
                "科目职员明细账--{0}", this.Form.ddeMode.Text);
        }
        #endregion AtypeEmployeeDetailAction

        #region AtypeEmployeeDetailFormEvent
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion AtypeEmployeeDetailFormEvent

        #region Constructor
        public AtypeEmployeeDetailAction(AtypeEmployeeDetailForm form)
            : base(form)
        {
        }
        public AtypeEmployeeDetailAction()
            : base()
        {
        }
        #endregion Constructor

        #region CreateForm
        protected override AtypeEmployeeDetailForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeEmployeeDetailForm>(
                "FAManage/Report/AssReport/EmployeeReport/AtypeEmployeeDetail.gaml");
        }        
        #endregion CreateForm
    }
}
