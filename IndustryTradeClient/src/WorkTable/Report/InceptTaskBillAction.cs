/*
 * Lists task bills and lets the user add, edit or delete them through AddInceptAction dialogs. The
 * add, edit and delete buttons are shown only when the user holds the matching function power.
 * Edit and delete first ask the server, through JudgeVchcode, whether the selected bill still
 * exists. After a dialog completes or a delete succeeds, the grid pager is refreshed with the
 * current queryParams, and edits try to restore the previous row selection.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.WorkTable.BusinessManage.TaskBill;
using IndustryTradeServer.WorkTable.Report.Proxy;
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using System.ComponentModel;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.WorkTable.Report {
    /// <summary>
    /// 短期计划任务单明细表事件处理入口.
    /// </summary>
    public class InceptTaskBillAction : BaseReportAction<InceptTaskBillForm, InceptTaskBillServiceProxy> {
        #region 覆盖方法
        /// <summary>
        /// 初始化方法。
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            // Any inherited caption replacements are cleared first, so only the relabelling of the
            // "inputno" column's "职员" caption to "创建人" applies.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("inputno", "职员", "创建人");
            Form.AddTaskBill.IsVisible = powerDetail.Detail[FuncDetailPowers.New];
            Form.EditTaskBill.IsVisible = powerDetail.Detail[FuncDetailPowers.Modify];
            Form.DeleteTaskBill.IsVisible = powerDetail.Detail[FuncDetailPowers.Delete];
        }
        /// <summary>
        /// 增加新页面。
        /// </summary>
        internal void DoAddTaskBill(object sender, EventArgs e) {
            // A vchcode of 0 with userFunction "A" opens the dialog for a new bill, while
            // DoEditTask passes the row's vchcode with "E".
            IHashObject condition = new HashObject();
            condition["vchcode"] = 0;
            condition["userFunction"] = "A";
            AddInceptAction addInceptAction = new AddInceptAction();
            addInceptAction.Form.PageParams = condition;
            addInceptAction.Form.ShowModal();

            // The grid is refreshed both when the dialog raises OnAfterAdd and when it confirms
            // with Ok.
            addInceptAction.OnAfterAdd += delegate() { this.Form.grid.Pager.Refresh(queryParams); };
            addInceptAction.Form.Ok += delegate(object sender1, CancelEventArgs e1) {
                this.Form.grid.Pager.Refresh(queryParams);
            };
        }
        /// <summary>
        /// 获取查询功能的参数，也用于打印查询条件。
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return queryCondition.OutTaskBill();
        }

        internal void DoEditTaskBill(object sender, EventArgs e) {
            DoEditTask();
        }
        internal void DoDeleteTaskBill(object sender, EventArgs e) {
            if (Form.grid.SelectedRowData == null) return;
            
            // The first check asks the server whether the bill still exists. The second allows
            // only rows whose estate is exactly "未执行".
            UIUtils.CheckError(!JudgeVchcode(Form.grid.SelectedRowData.GetValue<int>("vchcode")), "该任务单已被删除，请刷新后重试！");
            UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<string>("estate") != "未执行", "任务单正在执行或者执行完毕，不能删除！");

            var param = new HashObject();
            // vchcode is read as an int for the existence check but passed to DeleteTask as a
            // string.
            param["Vchcode"] = Form.grid.SelectedRowData.GetValue<string>("vchcode");
            // Deletion needs user confirmation, and the grid refreshes only from the success
            // callback of Service.DeleteTask.
            MessageBox.ConfirmOk(string.Format("是否删除任务编号为【{0}】的单据？", Form.grid.SelectedRowData.GetValue<string>("number")), delegate() {
                Service.DeleteTask(param, delegate() {
                    MessageBox.Show("成功删除1张任务单。", () => { this.Form.grid.Pager.Refresh(queryParams); });
                });
            });
        }
        internal void OnDoubleClick(object sender, EventArgs e) {
            DoEditTask();
        }

        /// <summary>
        /// Shared by the edit button and double-click, so both follow the same checks and refresh
        /// behaviour.
        /// </summary>
        private void DoEditTask() {
            if (Form.grid.SelectedRowData == null) return;

            UIUtils.CheckError(!JudgeVchcode(Form.grid.SelectedRowData.GetValue<int>("vchcode")), string.Format("单据号为【{0}】的任务单可能已被删除，请刷新后重试。", Form.grid.SelectedRowData.GetValue<string>("number")));

            var condition = new HashObject();
            condition["vchcode"] = Form.grid.SelectedRowData.GetValue<string>("vchcode");
            condition["userFunction"] = "E";
            AddInceptAction addInceptAction = new AddInceptAction();
            addInceptAction.Form.PageParams = condition;
            addInceptAction.Form.ShowModal();

            // The selected index is captured before any refresh. After reload it is reselected
            // only if it is still below RecordCount. For example, with RowIndex 4, a refreshed
            // grid of 3 rows leaves the selection as it is.
            var RowIndex = Form.grid.SelectedRowIndex;
            addInceptAction.OnAfterAdd += delegate() { this.Form.grid.Pager.Refresh(queryParams, () => { if (RowIndex < Form.grid.RecordCount) Form.grid.SelectedRowIndex = RowIndex; }); };
            addInceptAction.Form.Ok += delegate(object sender1, CancelEventArgs e1) {
                this.Form.grid.Pager.Refresh(queryParams, () => { if (RowIndex < Form.grid.RecordCount) Form.grid.SelectedRowIndex = RowIndex; });
            };
        }



        internal override void BtnCloseClick(object sender, EventArgs e) {
            Form.Close();
        }

        /// <summary>
        /// A true result means the bill is still present. Callers negate it to report a deleted
        /// bill.
        /// </summary>
        private bool JudgeVchcode(int vchcode) {
            return Service.DoJudge(vchcode);
        }

        /// <summary>
        /// Opens the help topic "工作台/工作台" through AppUtils.ExecHelp.
        /// </summary>
        internal void HClick(object sender, EventArgs e) {
            AppUtils.ExecHelp("工作台/工作台", false);
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 根据指定的窗体构造报表事件处理实例.
        /// </summary>
        /// <param name="form">窗体.</param>
        public InceptTaskBillAction(InceptTaskBillForm form)
            : base(form) {
        }
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public InceptTaskBillAction() {
        }
        /// <summary>
        /// 创建窗体，供系统内部调用。
        /// </summary>
        protected override InceptTaskBillForm CreateForm() {
            // The form layout is loaded from this GAML path relative to the client's form root.
            return GamlReader.LoadForm<InceptTaskBillForm>("WorkTable/Report/InceptTaskBill.gaml");
        }

        #endregion
    }

}
