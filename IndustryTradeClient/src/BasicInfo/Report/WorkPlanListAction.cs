/*
 * Drives the work plan list page. Initialize relabels two grid columns. Add, Modify and Copy open
 * WorkPlanInfoAction as a modal page, and Delete, Disable and Enable ask for confirmation before
 * calling the matching service method on the selected row. Every path that changes data ends in
 * RefreshGrid, either from the detail page's Cancel event or from the service callback. Modify and
 * Copy first write a cMode value into the selected row, and they configure and open the detail
 * page only inside the callback passed to Service.CheckData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.BasicInfo.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using Carpa.Collections;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// 工序计划表-主界面 的动作.
    /// </summary>
    public partial class WorkPlanListAction : PageAction<WorkPlanListForm, WorkPlanListServiceProxy>
    {
        #region WorkPlanListAction 的构造方法
        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public WorkPlanListAction(WorkPlanListForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public WorkPlanListAction()
        {
        }
        #endregion

        /// <summary>
        /// 加载界面设置
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first leaves only the two replacements added below in effect on the grid.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("ptypeid", "存货", "产成品");
            this.Form.grid.AddReplaceBaseInfoCaption("inputno", "职员", "拟定人");
        }
        /// <summary>
        /// 加载表单
        /// </summary>
        protected override WorkPlanListForm CreateForm()
        {
            // The form layout is loaded from this gaml resource path, so renaming or moving that
            // file needs this string changed too.
            return GamlReader.LoadForm<WorkPlanListForm>("BasicInfo/Report/WorkPlanList.gaml");
        }
        #region Buttons

        internal void DoAdd(object sender, EventArgs e)
        {
            var addPage = new WorkPlanInfoAction();//可以进入新增界面
            // Only operateMode is set for adding, while Modify and Copy also pass number and
            // baseData.
            addPage.PageParams["operateMode"] = OperationMode.Add;
            // The grid reloads when the detail page raises Cancel, and this handler is attached
            // before ExecuteModal opens the page.
            addPage.Form.Cancel += (se, ea) =>
            {
                RefreshGrid();
            };
            addPage.ExecuteModal();
        }
        /// <summary>
        /// 刷新表格
        /// </summary>
        private void RefreshGrid()
        {
            // The filter is rebuilt from the same constant values on every call, so no state of
            // this page feeds into the reload.
            var f = new HashObject();
            f["BaseMode"] = "GJ";
            f["IsGroup"] = true;
            f["ParTypeId"] = "00000";
            this.Form.grid.Pager.Refresh(f);
        }

        internal void DoModify(object sender, EventArgs e)
        {
            var addPage = new WorkPlanInfoAction();
            var row = this.Form.grid.SelectedRowData;
            // With no selected row nothing happens, and the addPage created just above is dropped
            // unused.
            if (row == null) return;
            // cMode is written into the selected row object itself, so the row passed to CheckData
            // and later handed over as baseData carries the Modify mode.
            row["cMode"] = ClientCommonLibrary.Common.OperationMode.Modify;
            // The detail page is configured and opened only inside this callback, so it appears
            // only once CheckData invokes it.
            this.Service.CheckData(row, () =>
            {
                addPage.PageParams["operateMode"] = ClientCommonLibrary.Common.OperationMode.Modify;
                // The row's gjtypeid is passed as the number, which is the same field Delete uses
                // as the id.
                addPage.PageParams["number"] = row.GetValue<string>("gjtypeid");
                addPage.PageParams["baseData"] = row;
                addPage.Form.Cancel += (se, ea) =>
                {
                    RefreshGrid();
                };
                addPage.ExecuteModal();
            });
        }
        internal void DoDelete(object sender, EventArgs e)
        {
            // With no selection Delete, Disable and Enable return before asking.
            if (this.Form.grid.SelectedRowData == null) return;
            Galbenia.Windows.Common.MessageBox.ConfirmOk("确认删除选中的工序计划？", () =>
            {
                // The id is read with "" as the fallback when the field is absent.
                this.Service.DeleteWorkPlan(this.Form.grid.SelectedRowData.GetValue<string>("gjtypeid", ""), (result) =>
                {
                    // The result is not inspected, and the grid reloads whenever the callback
                    // runs.
                    RefreshGrid();
                });
            });
        }

        internal void DoDisable(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null) return;
            Galbenia.Windows.Common.MessageBox.ConfirmOk("确认停用选中的工序计划？", () =>
            {
                // Unlike Delete, which sends only gjtypeid, this sends the whole selected row
                // object.
                this.Service.DisablePlan(this.Form.grid.SelectedRowData, (result) =>
                {
                    RefreshGrid();
                });
            });
        }

        internal void DoEnable(object sender, EventArgs e)
        {
            // Enable follows the same steps as Disable, with EnablePlan instead of DisablePlan.
            if (this.Form.grid.SelectedRowData == null) return;
            Galbenia.Windows.Common.MessageBox.ConfirmOk("确认启用选中的工序计划？", () =>
            {
                this.Service.EnablePlan(this.Form.grid.SelectedRowData, (result) =>
                {
                    RefreshGrid();
                });
            });
        }


        internal void DoClose(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion
        /// <summary>
        /// 行双击，则打开修改页面
        /// </summary>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
 	        // Double-click reuses the whole Modify path, including its empty-selection check and
 	        // the CheckData step.
 	        DoModify(e,e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            // The string is the help topic key handed to AppUtils.ExecHelp.
            AppUtils.ExecHelp("系统初始化/工序", false);
        }

        /// <summary>
        /// 复制
        /// </summary>
        internal void DoCopy(object sender, EventArgs e)
        {
            var addPage = new WorkPlanInfoAction();
            var row = this.Form.grid.SelectedRowData;
            if (row == null) return;
            // Copy follows the same steps as DoModify and differs only in the OperationMode.Copy
            // value written to the row and to the page parameters.
            row["cMode"] = ClientCommonLibrary.Common.OperationMode.Copy;
            this.Service.CheckData(row, () =>
            {
                addPage.PageParams["operateMode"] = ClientCommonLibrary.Common.OperationMode.Copy;
                addPage.PageParams["number"] = row.GetValue<string>("gjtypeid");
                addPage.PageParams["baseData"] = row;
                addPage.Form.Cancel += (se, ea) =>
                {
                    RefreshGrid();
                };
                addPage.ExecuteModal();
            });
        }
    }
}
