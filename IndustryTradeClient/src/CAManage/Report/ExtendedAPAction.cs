/*
 * Drives the overdue accounts-payable report window, whose grid rows carry bill fields such as
 * vchcode, vchtype and number. The Duizhang checkbox switches the query's cMode between "S" and
 * "V", turns grid grouping, collapsing and distributing off or on, and governs the call-bill and
 * cancel-alarm buttons. SetButtonEnable also disables those buttons after a load or refresh that
 * leaves the grid empty, and on selection of a row whose vchcode is 0. Cancelling an alarm asks
 * for confirmation, calls the service with the row's vchcode and vchtype, then refreshes the grid
 * and re-evaluates the buttons. Employee column captions are renamed both on load and after the
 * grid configuration is reset.
 */
using System;
using System.Collections.Generic;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using IndustryTradeServer.CAManage.Report;
using IndustryTradeServer.CAManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;


namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 超期应付款三层结构报表窗口处理类
    /// </summary>
    public class ExtendedAPAction : DetailReportParentAction<ExtendedAPForm, ExtendedAPServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            //业务信息列替换，注意适用于多结构的替换
            this.SetButtonEnable(this.Form.grid.RecordCount == 0 || ((System.Collections.ICollection)this.Form.grid.DataSource).Count == 0);
            ((XWGrid)this.Form.grid).AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            ((XWGrid)this.Form.grid).AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            ((XWGrid)this.Form.grid).AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
        }
        /// <summary>
        /// 初始化默认列头
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            this.defaultShowCaptions.Add("业务发生时间");
            this.defaultShowCaptions.Add("货款到期时间");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowCaptions.Add("已结算金额");
            this.defaultShowCaptions.Add("尚未结算余额");
            // These base-info fields are shown by default, in addition to the captions above.
            this.defaultShowBaseInfoFields.Add("bvtypeid");
            this.defaultShowBaseInfoFields.Add("btypeid");
        }
        /// <summary>
        /// 表格行双击事件
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null) return;
            // With the checkbox checked, double-clicking does nothing, which matches the disabled
            // bill button in that mode.
            if (!this.Form.cbkDuizhang.IsChecked)
                BtnViewBillClick(sender, e);
        }

        protected override void AfterRefreshGridData()
        {
            this.SetButtonEnable(this.Form.grid.RecordCount == 0 || ((System.Collections.ICollection)this.Form.grid.DataSource).Count == 0);
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.ExtendedAPCondition();
        }

        internal void DoAccReceChange(object sender, EventArgs e)
        {          
            // This is the same object as queryParams, not a copy, so the cMode set here stays in
            // effect for later refreshes of this window.
            IHashObject paramsCopy = queryParams;
            if (this.Form.cbkDuizhang.IsChecked)
            {
                paramsCopy["cMode"] = "S";
                this.Form.btnCallBill.IsEnabled = false;
                this.Form.btnCancelAlarm.IsEnabled = false;
            }
            else
            {
                paramsCopy["cMode"] = "V";
                this.Form.btnCallBill.IsEnabled = true;
                this.Form.btnCancelAlarm.IsEnabled = true;
            }
            ((XWGrid)this.Form.grid).AllowDistributing = !this.Form.cbkDuizhang.IsChecked;
            ((XWGrid)this.Form.grid).AllowCollapse = !this.Form.cbkDuizhang.IsChecked;
            ((XWGrid)this.Form.grid).AllowGrouping = !this.Form.cbkDuizhang.IsChecked;
            this.CancelFilter(paramsCopy);
            // The buttons enabled above are checked again after the data arrives, because an empty
            // result must disable them again.
            this.Form.grid.Pager.Refresh(paramsCopy, new Action(delegate() { this.AfterAccRece(); }));
        }

        private void AfterAccRece()
        {
            // True in Duizhang mode or when no rows came back; for example, unchecked with 0 rows
            // still disables both buttons.
            bool flag = this.Form.cbkDuizhang.IsChecked || this.Form.grid.RecordCount == 0;
            this.SetButtonEnable(flag);
        }

        /// <summary>
        /// The flag means disable: true turns both the call-bill and cancel-alarm buttons off.
        /// </summary>
        private void SetButtonEnable(bool ischeck)
        {
            this.Form.btnCallBill.IsEnabled = !ischeck;
            this.Form.btnCancelAlarm.IsEnabled = !ischeck;
        }

        /// <summary>
        /// 取消报警描述。
        /// </summary>
        /// <param name="sender">消息发送者。</param>
        /// <param name="e">事件数据。</param>
        internal void BtnCancelAlarmClick(object sender, EventArgs e)
        {
            // This check comes before the row checks, so in Duizhang mode the message appears even
            // when no row is selected.
            Galbenia.Windows.Common.UIUtils.CheckError(this.Form.cbkDuizhang.IsChecked, "只能对单张单据取消报警。");
            if (this.Form.grid.SelectedRowData == null) return;
            // Nothing happens while the grid is in the Right state, the same state in which
            // DoOnSelectionChange leaves the buttons alone.
            if (((XWGrid)this.Form.grid).XWGridState == Galbenia.Windows.Controls.XWGridState.Right) return;
            //报表统计行不能下查看单
            if (this.CheckSelectRowDataIsGroupingSummaryRow((XWGrid)this.Form.grid, this.Form.grid.SelectedRowData)) return;
            // vchcode and vchtype identify the bill sent to Service.Update; number is used only in
            // the confirmation text.
            int vchcode = this.Form.grid.SelectedRowData.GetValue<int>("vchcode");
            int vchtype = this.Form.grid.SelectedRowData.GetValue<int>("vchtype");
            string number = this.Form.grid.SelectedRowData.GetValue<string>("number");
            string msg = string.Format("单据号为【{0}】的单据将被取消报警,取消后不可恢复，是否继续？", number);
            Galbenia.Windows.Common.MessageBox.Confirm(msg, delegate(bool Ok)
            {
                if (Ok)
                    this.Service.Update(vchcode, vchtype, delegate(bool result)
                    {
                        Galbenia.Windows.Common.MessageBox.Show("取消报警成功。", delegate() { 
                            // After the update, the grid reloads and the buttons are re-evaluated
                            // against the new row count.
                            this.Form.grid.Pager.Refresh(delegate() { this.SetButtonEnable(this.Form.grid.RecordCount == 0 || ((System.Collections.ICollection)this.Form.grid.DataSource).Count == 0); });
                        });
                    });

            });
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Each column is looked up with IsExistColumn before FindColumn is called, so only
            // names present in the grid are renamed.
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
        /// Scans the columns of the control named grid for an exact ColumnName match, and returns
        /// false when none matches, including when the column list is empty.
        /// </summary>
        public bool IsExistColumn(string name)
        {
            Galbenia.Windows.Controls.XWGrid xwGrid1 = this.Form.FindControl<Galbenia.Windows.Controls.XWGrid>("grid");
            foreach (Column column in xwGrid1.Columns)
            {
                if (column.ColumnName == name)
                {
                    return true;
                }
            }
            return false;
        }

        internal void DoOnSelectionChange(object sender, EventArgs e)
        {
            if (((XWGrid)this.Form.grid).XWGridState != Galbenia.Windows.Controls.XWGridState.Right)
            {
                //超期应付款报表增加取消报警功能，因为此报表已经没有对单功能，和单据没有关联
                //故此改变取消报警按钮的状态取决于是否选中了单据
                IHashObject selectRow = this.Form.grid.SelectedRowData;
                if (selectRow == null) return;
                // A vchcode of 0 or the Duizhang mode disables both buttons; otherwise the
                // selected row enables them.
                SetButtonEnable(selectRow.GetValue<int>("vchcode") == 0 || this.Form.cbkDuizhang.IsChecked);
            }
        }

        internal void OnConfigResetted(object sender, EventArgs e)
        {
            // After a configuration reset, the grid gets the same employee caption renaming as at
            // load.
            if (this.IsExistColumn("$employee$etypeid$efullname"))
            {
                this.grid.FindColumn("$employee$etypeid$efullname").Caption = "经办人全名";
            }
            if (this.IsExistColumn("$employee$etypeid$eusercode"))
            {
                this.grid.FindColumn("$employee$etypeid$eusercode").Caption = "经办人编号";
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/超期应付款", false);
        }

        #region Constructor & Gaml Builder

        /// <summary>首选构造器。</summary>
        public ExtendedAPAction(ExtendedAPForm form) : base(form) { }

        public ExtendedAPAction() { }

        protected override ExtendedAPForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ExtendedAPForm>("CAManage/Report/ExtendedAP.gaml");
        }
        #endregion
    }
}
