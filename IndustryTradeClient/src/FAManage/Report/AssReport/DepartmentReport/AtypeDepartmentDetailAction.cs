/*
 * Drives a detail ledger for one account split by department. Initialize sets up the account mode,
 * the zero-display columns, the account selector and the row colours. The grid is rebuilt from the
 * chosen mode. The selected account id lives in PageParams["is_AtypeId"], so the selector value,
 * the deferred full-name lookup and later refreshes all read the same value.
 */
#region

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;
using System;
using System.Collections.Generic;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows;
using ClientCommonLibrary.Common;
using System.Windows.Controls;


#endregion

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class AtypeDepartmentDetailAction :
        AssReportParenAction<AtypeDepartmentDetailForm, AtypeDepartmentDetailServiceProxy>
    {
        public override void Initialize()
        {
            // Mode and zero-display columns are prepared first so they are already in place when
            // base.Initialize runs.
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();
            base.Initialize();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";

            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0001000000";
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Detail };
            Form.edtAtype.Value = PageParams["is_AtypeId"];

            // The full name is looked up through Service in a call queued on the form's
            // dispatcher, so it runs after Initialize returns and uses the id just assigned to
            // Value.
            Form.Dispatcher.BeginInvoke(() =>
                                        {
                                            Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                                        });
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // The detail grid layout is picked from the current ddeMode text before the shared
            // grid setup runs.
            InitGeneralDetailGrid2(Form.ddeMode.Text);
            base.InitGrid(true);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Stores the newly picked account in PageParams before the base handling, keeping it
            // in step with the value Initialize loaded from there.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        #region 报表

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title ends with the mode text, so a mode of "M" gives "科目部门明细账--M".
            action.CMReportName = string.Format("科目部门明细账--{0}", Form.ddeMode.Text);
        }

        #endregion

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        public AtypeDepartmentDetailAction(AtypeDepartmentDetailForm form) : base(form) { }


        public AtypeDepartmentDetailAction() { }

        protected override AtypeDepartmentDetailForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeDepartmentDetailForm>("FAManage/Report/AssReport/DepartmentReport/AtypeDepartmentDetail.gaml");
        }
    }
}
