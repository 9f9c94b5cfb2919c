/*
 * Runs the task-bill query report. The base report class runs the query with the condition from
 * GetTaskBill, and this class adds number filtering, refresh and opening a bill. Before a bill
 * opens, Service.DoJudge checks that its vchcode still exists. The row then opens in a modal
 * QueryGetTask page, and when that page closes the grid is refreshed with the current queryParams
 * and the earlier selection is restored if it is still in range. The "Number" entry in queryParams
 * is shared by the filter box, the condition dialog and every refresh.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using CommonServer.Common;
using IndustryTradeServer.WorkTable.Report.Proxy;
using Carpa.Common;

namespace IndustryTradeClient.WorkTable.Report
{
    /// <summary>
    /// 任务单查询窗口的逻辑
    /// </summary>
    public class GetTaskBillAction : BaseReportAction<GetTaskBillForm, GetTaskBillServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            //清空创建人显示字段对应的替换字段
            Form.grid.ClearReplaceBaseInfoCaption();
            //增加“职员”替换“创建人”
            Form.grid.AddReplaceBaseInfoCaption("InputNo", "职员", "创建人");
        }

        /// <summary>
        /// 取得查询条件
        /// </summary>
        /// <param name="queryCondition">查询条件对象</param>
        /// <returns>生成的条件</returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Uses the GetTaskBill builder on the ReportQueryCondition passed in.
            return queryCondition.GetTaskBill();
        }

        /// <summary>
        /// 设定条件后重新查询
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // Clears the number filter on screen and in queryParams before the base re-query, so
            // new conditions are not narrowed by an old number.
            Form.NumberQuery.Text = "";
            queryParams["Number"] = "";
            base.AfterQueryConditonClick();
        }
        /// <summary>
        /// 任务单编辑按钮
        /// </summary>
        /// <param name="sender">发送对象</param>
        /// <param name="e">事件</param>
        internal void DoEditTaskBill(object sender, System.EventArgs e)
        {
            // Nothing happens when no row is selected.
            if (Form.grid.SelectedRowData == null) return;
            // Stops with the bill-number message when DoJudge returns false for the row's vchcode.
            // The check is a direct call that returns a bool.
            UIUtils.CheckError(JudgeVchcode(Form.grid.SelectedRowData.GetValue<int>("vchcode")) == false, string.Format("单据号为【{0}】的任务单可能已被删除，请刷新后重试。", Form.grid.SelectedRowData.GetValue<string>("number")));
            HashObject hashObject = new HashObject();
            // The modal page gets a clone of the selected row; the new HashObject made just before
            // is replaced at once.
            hashObject = (HashObject)Form.grid.SelectedRowData.Clone();
            // The format expands to
            // "IndustryTrade/WorkTable/BusinessManage/TaskBill/QueryGetTask.gaml".
            var returnForm = PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/TaskBill/QueryGetTask.gaml", "IndustryTrade"), hashObject);
            // The index is taken when the page opens. After the refresh it is reselected only if
            // it is still below RecordCount: row 5 is kept when 6 records come back, but not when
            // 5 do.
            int RowIndex = Form.grid.SelectedRowIndex;
            returnForm.Closed += (sender1, e1) =>
            {
                // Refreshes with the same queryParams, so the active filter and number still apply
                // after editing.
                Form.grid.Pager.Refresh(queryParams, () =>
                {
                    if (RowIndex >= 0 && RowIndex < Form.grid.RecordCount)
                        Form.grid.SelectedRowIndex = RowIndex;
                });
            };
        }
        /// <summary>
        /// 双击打开任务单
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件</param>
        internal void OnDoubleClick(object sender, System.EventArgs e)
        {
            // Same steps as DoEditTaskBill: the existence check, the cloned row, the modal page,
            // and the refresh with selection restore.
            if (Form.grid.SelectedRowData == null) return;
            UIUtils.CheckError(JudgeVchcode(Form.grid.SelectedRowData.GetValue<int>("vchcode")) == false, string.Format("单据号为【{0}】的任务单可能已被删除，请刷新后重试。", Form.grid.SelectedRowData.GetValue<string>("number")));
            HashObject hashObject = new HashObject();
            hashObject = (HashObject)Form.grid.SelectedRowData.Clone();
            var returnForm = PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/TaskBill/QueryGetTask.gaml", "IndustryTrade"), hashObject);
            int RowIndex = Form.grid.SelectedRowIndex;
            returnForm.Closed += (sender1, e1) =>
            {
                Form.grid.Pager.Refresh(queryParams, () =>
                {
                    if (RowIndex >= 0 && RowIndex < Form.grid.RecordCount)
                        Form.grid.SelectedRowIndex = RowIndex;
                });
            };
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender">事件的触发器</param>
        /// <param name="e">事件参数</param>
        internal override void BtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void DoRefresh(object sender, System.EventArgs e)
        {
            // Re-runs the query with the current queryParams, including any Number filter.
            Form.grid.Pager.Refresh(queryParams);
        }

        private bool JudgeVchcode(int vchcode)
        {
            return Service.DoJudge(vchcode);
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("工作台/工作台");
        }
        /// <summary>
        /// 回车键任务编号模糊检索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTextEnterPress(object sender, EnterPressEventArgs e)
        {
            FilterQuery();
        }

        /// <summary>
        /// 单击检索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFilterClick(object sender, System.EventArgs e)
        {
            FilterQuery();
        }

        /// <summary>
        /// 模糊检索过滤
        /// </summary>
        private void FilterQuery()
        {
            // The 60 limit is measured with StringUtils.GetByteLength, not with the string's
            // Length.
            UIUtils.CheckError((StringUtils.GetByteLength(Form.NumberQuery.Text) > 60), "输入【任务编号】模糊检索超长。");
            // Both Enter in the box and the filter button end here. The text is stored as typed,
            // and the refresh applies it.
            queryParams["Number"] = Form.NumberQuery.Text;
            Form.grid.Pager.Refresh(queryParams);
        }

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        public GetTaskBillAction():base(){}

        /// <summary>
        ///  构造函数
        /// </summary>
        /// <param name="form">窗体</param>
        public GetTaskBillAction(GetTaskBillForm form):base(form) { }
        #endregion

        #region Form Show
        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>窗体对象</returns>
        protected override GetTaskBillForm CreateForm()
        {
            return GamlReader.LoadForm<GetTaskBillForm>(@"WorkTable/Report/GetTaskBill.gaml");
        }
        #endregion
    }
}
