/*
 * Lists tasks in a paged grid filtered by queryParams. Double-clicking a row opens one of two task
 * dialogs, chosen by SelectIndex, and refreshes the grid afterwards, re-selecting the same row
 * index. A task-number fuzzy filter is kept in queryParams["Number"], applied by Enter or the
 * filter button, and cleared whenever the query condition is changed.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Report;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.Report.Proxy;
using IndustryTradeClient.WorkTable.BusinessManage.TaskBill;

namespace IndustryTradeClient.WorkTable.Report
{
    public class TaskReportAction : BaseReportAction<TaskReportForm, TaskReportServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clears earlier caption replacements before registering the one for the InputNo
            // column.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("InputNo", "职员", "创建人");
        }

        internal override void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void OnDoubleClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;
            Service.IsDelete(Form.grid.SelectedRowData.GetValue<int>("vchcode"), Form.grid.SelectedRowData.GetValue<string>("number"));

            // The row index is captured before the dialog opens so that selection can be restored
            // after the refresh.
            int rowIndex = Form.grid.SelectedRowIndex;
            IHashObject para;
            // SelectIndex 0 opens AddInceptAction and 1 opens QueryGetTaskAction; any other value
            // opens nothing.
            if (queryParams.GetValue<int>("SelectIndex") == 0)
            {
                para = new HashObject();
                para["vchcode"] = Form.grid.SelectedRowData.GetValue<int>("vchcode");
                para["userFunction"] = "E";
                para["vchtype"] = 501;
                AddInceptAction action = new AddInceptAction();
                action.Form.PageParams = para;
                action.Form.ShowModal();
                action.OnAfterAdd += (() =>
                {
                    Form.grid.Pager.Refresh(queryParams, () =>
                    {
                        Form.grid.SelectedRowIndex = rowIndex;
                    });
                });
                // Re-selects only when the refreshed grid still has more than rowIndex rows, e.g.
                // rowIndex 5 needs at least 6 rows.
                action.Form.Ok += (sender1, e1) =>
                {
                    Form.grid.Pager.Refresh(queryParams, () =>
                    {
                        if (Form.grid.RecordCount > rowIndex)
                            Form.grid.SelectedRowIndex = rowIndex;
                    });
                };
            }
            else if(queryParams.GetValue<int>("SelectIndex") == 1)
            {
                para = new HashObject();
                para["vchcode"] = Form.grid.SelectedRowData.GetValue<int>("vchcode");
                para["userFunction"] = "E";
                para["vchtype"] = 501;
                QueryGetTaskAction queryAction = new QueryGetTaskAction();
                queryAction.Form.PageParams = para;
                queryAction.Form.ShowModal();
                // Hooks Closed rather than Ok, so the refresh runs however the dialog is closed.
                queryAction.Form.Closed += (sender1, e1) =>
                {
                    Form.grid.Pager.Refresh(queryParams, () =>
                    {
                        if (Form.grid.RecordCount > rowIndex)
                            Form.grid.SelectedRowIndex = rowIndex;
                    });
                };
            }
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.TaskReport();
        }

        protected override void AfterQueryConditonClick()
        {
            // Drops the number filter so the new query condition is not narrowed by an old task
            // number.
            Form.NumberQuery.Text = "";
            queryParams["Number"] = "";
            base.AfterQueryConditonClick();
        }

        private void FilterQuery()
        {
            // The length limit is counted in bytes, not characters, and is checked before
            // queryParams is changed.
            UIUtils.CheckError(Carpa.Common.StringUtils.GetByteLength(Form.NumberQuery.Text) > 60, "输入【任务编号】模糊检索超长。");
            queryParams["Number"] = Form.NumberQuery.Text;
            Form.grid.Pager.Refresh(queryParams);
        }

        internal void DoTextEnterPress(object sender, Galbenia.Windows.Controls.EnterPressEventArgs e)
        {
            FilterQuery();
        }

        internal void DoFilterClick(object sender, EventArgs e)
        {
            FilterQuery();
        }

        internal void DoRefresh(object sender, EventArgs e)
        {
            // Reloads with the current queryParams, including any number filter already set.
            Form.grid.Pager.Refresh(queryParams);
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for the work desk page.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("工作台/工作台", false);
        }


        public TaskReportAction(TaskReportForm form)
            : base(form)
        {
        }

        public TaskReportAction()
            : base()
        { }

        protected override TaskReportForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<TaskReportForm>("WorkTable/Report/TaskReport.gaml");
        }
    }
}
