/*
 * Runs an overdue-receivables detail report whose grid lists bills with their due dates, amounts
 * and unsettled balances. The cbkDuizhang checkbox switches the query mode between "C" and "V".
 * While checked, it turns off grid distributing, collapsing and grouping, and disables the
 * call-bill and cancel-alarm buttons. SetButtonEnable keeps those two buttons off whenever the
 * grid is empty, the selected row has vchcode 0, or the checkbox is checked, and it is rerun after
 * loads, refreshes and selection changes. Cancelling an alarm sends the selected bill's vchcode
 * and vchtype to the service after confirmation, then reloads the grid.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using IndustryTradeServer.CAManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.Common;
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeClient.CAManage.Report
{
    [ClientAction("CAManage.Report.DelayAccountReceivableAction")]
    public class DelayAccountReceivableAction : DetailReportParentAction<DelayAccountReceivableForm,DelayAccountReceivableServiceProxy> {

        public DelayAccountReceivableAction(DelayAccountReceivableForm form)
            : base(form)
        {
        }

        public DelayAccountReceivableAction()
        {
        }

        protected override DelayAccountReceivableForm CreateForm()
        {
            return GamlReader.LoadForm<DelayAccountReceivableForm>("CAManage/Report/DelayAccountReceivable.gaml");
        }

        public override void Initialize() {
            base.Initialize();
            // The buttons start disabled when the grid has no records or its data source is empty.
            // The three caption replacements relabel the base-info columns for this report.
            this.SetButtonEnable(this.Form.grid.RecordCount == 0 || this.Form.grid.DataSource.Count == 0);
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
        }
        /// <summary>
        /// Sets the columns shown by default, chosen by caption, plus the bctypeid and btypeid
        /// base-info fields.
        /// </summary>
        protected override void InitDefaultShowCaptions() {
            this.defaultShowCaptions.Add("业务发生时间");
            this.defaultShowCaptions.Add("货款到期时间");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowCaptions.Add("已结算金额");
            this.defaultShowCaptions.Add("尚未结算余额");

            this.defaultShowBaseInfoFields.Add("bctypeid");
            this.defaultShowBaseInfoFields.Add("btypeid");
        }


        /// <summary>
        /// Double-clicking a row opens its bill only while the checkbox is unchecked.
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null)
                return;
            if (!this.Form.cbkDuizhang.IsChecked)
            {
                this.BtnViewBillClick(sender, e);
            }
        }

        protected override void AfterRefreshGridData()
        {
            this.SetButtonEnable(this.Form.grid.RecordCount == 0 || this.Form.grid.DataSource.Count == 0);
        }
        /// <summary>
        /// The condition dialog comes from DelyAcountReceiveCondition on the supplied query
        /// condition object.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.DelyAcountReceiveCondition();
        }

        internal void DoAccReceChange(object sender, EventArgs e)
        {
            // Param refers to the same object as queryParams, so the cMode written below also
            // changes the params used by later refreshes.
            IHashObject param = this.queryParams;
            if (this.Form.cbkDuizhang.IsChecked)
            {
                param["cMode"] = "C";
                this.Form.btnCallBill.IsEnabled = false;
                this.Form.btnCancelAlarm.IsEnabled = false;
            }
            else
            {
                param["cMode"] = "V";
                this.Form.btnCallBill.IsEnabled = true;
                this.Form.btnCancelAlarm.IsEnabled = true;
            }
            this.Form.grid.AllowDistributing = !this.Form.cbkDuizhang.IsChecked;
            this.Form.grid.AllowCollapse = !this.Form.cbkDuizhang.IsChecked;
            this.Form.grid.AllowGrouping = !this.Form.cbkDuizhang.IsChecked;
            // Filters are cleared before the pager reloads with the new mode. The button state is
            // recomputed only once that reload finishes.
            this.CancelFilter(param);
            this.Form.grid.Pager.Refresh(param, () => { AfterAccRece(); });
        }

        private void AfterAccRece()
        {
            // Example: with the checkbox unchecked and 0 records this yields true, so both buttons
            // are disabled.
            bool isEnabled = this.Form.cbkDuizhang.IsChecked || this.Form.grid.RecordCount == 0;

            this.SetButtonEnable(isEnabled);
        }
        /// <summary>
        /// A true argument disables both buttons, so callers pass the condition under which the
        /// buttons must be off.
        /// </summary>
        private void SetButtonEnable(bool ischeck)
        {

            this.Form.btnCallBill.IsEnabled = !ischeck;
            this.Form.btnCancelAlarm.IsEnabled = !ischeck;
        }

        internal void BtnCancelAlarmClick(object sender, EventArgs e)
        {
            // While the checkbox is checked, CheckError receives the message that only a single
            // bill can have its alarm cancelled.
            UIUtils.CheckError(this.Form.cbkDuizhang.IsChecked, "只能对单张单据取消报警。");
            if (this.Form.grid.SelectedRowData == null)
                return;
            // Nothing happens in the SearchFromResult grid state, or when the base check reports
            // the selected row as a grouping summary row.
            if (this.Form.grid.XWGridState == XWGridState.SearchFromResult)
                return;
            if (!this.CheckSelectRowDataIsGroupingSummaryRow(this.Form.grid, this.Form.grid.SelectedRowData))
            {
                int vchcode = this.Form.grid.SelectedRowData.GetValue<int>("vchcode");
                int vchtype = this.Form.grid.SelectedRowData.GetValue<int>("vchtype");
                string number = this.Form.grid.SelectedRowData.GetValue<string>("number");
                string msg = string.Format("单据号为【{0}】的单据将被取消报警,取消后不可恢复，是否继续？", number);
                // The prompt shows the bill number and warns that cancelling cannot be undone.
                // Service.Update runs only after OK, and the success message's callback reloads
                // the grid and recomputes the buttons.
                MessageBox.Confirm(msg, (Ok) =>
                {
                    if (Ok)
                    {
                        this.Service.Update(vchcode, vchtype, result =>
                        {
                            MessageBox.Show("取消报警成功。", () =>
                            {
                                this.Form.grid.Pager.Refresh(()=> 
                                {
                                    this.SetButtonEnable(this.Form.grid.RecordCount == 0 || this.Form.grid.DataSource.Count == 0);
                                });
                            });                 
                        });
                    }
                });
            }
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // The employee full-name and code columns are renamed only when present, because their
            // FindColumn results are used directly.
            if (this.IsExistColumn("$employee$etypeid$efullname"))
            {
                this.grid.FindColumn("$employee$etypeid$efullname").Caption = "经办人全名";
            }
            if (this.IsExistColumn("$employee$etypeid$eusercode"))
            {
                this.grid.FindColumn("$employee$etypeid$eusercode").Caption = "经办人编号";
            }
        }

        /// <summary>
        /// Scans the columns of the control named grid in order and matches ColumnName exactly.
        /// </summary>
        public bool IsExistColumn(string name)
        {
            XWGrid grid = this.Form.FindControl<XWGrid>("grid");
            foreach (Column c in grid.Columns)
            {
                if (c.ColumnName == name)
                {
                    return true;
                }
            }
            return false;
        }
        internal void DoOnSelectionChange(object sender, EventArgs e)
        {
            if (this.Form.grid.XWGridState == XWGridState.SearchFromResult)
                return;
            IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null)
                return;
            // A row with vchcode 0, or a checked checkbox, disables both buttons.
            this.SetButtonEnable(rowData.GetValue<int>("vchcode") == 0||this.Form.cbkDuizhang.IsChecked);
        }

        internal void OnConfigResetted(object sender, EventArgs e)
        {
            // Applies the same relabeling as on load again after a configuration reset.
            if (this.IsExistColumn("$employee$etypeid$efullname"))
            {
                this.grid.FindColumn("$employee$etypeid$efullname").Caption = "经办人全名";
            }
            if (this.IsExistColumn("$employee$etypeid$eusercode"))
            {
                this.grid.FindColumn("$employee$etypeid$eusercode").Caption = "经办人编号";
            }
        }

        /// <summary>
        /// 打印：由窗体的打印动作（printAction）打印表格
        /// </summary>
        internal void DoFormPrint(object sender, EventArgs e)
        {
            Form.printAction.Execute();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/超期应收款", false);
        }
    }
}
