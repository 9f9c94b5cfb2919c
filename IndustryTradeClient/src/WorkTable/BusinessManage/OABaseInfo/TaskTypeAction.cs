/*
 * Manages the task-type list. Add and modify both open OABaseTypeEditAction as a modal dialog with
 * baseType "B" and refresh the grid's pager when that dialog's form raises Ok. They differ in
 * isAddNew and in whether the selected row's id and full name are passed. Delete asks for
 * confirmation, then sends the selected row's id and fullname to the service and refreshes the
 * pager in its completion callback. A row double-click reuses the modify path.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// [类名]TaskTypeAction
	/// [描  述]事务类型
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class TaskTypeAction : PageAction<TaskTypeForm, IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy.TaskTypeServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 增加事务类型
        /// </summary>
        internal void DoAddType(object sender, EventArgs e)
        {
            OABaseTypeEditAction action = new OABaseTypeEditAction();
            action.PageParams["baseType"] = "B";
            // Only baseType and isAddNew are passed here; the modify path also passes id, FullName
            // and baseData.
            action.PageParams["isAddNew"] = true;
            action.ExecuteModal();
            action.Form.Ok += (se, ea) =>
            {
                Form.grid.Pager.Refresh();
            };
        }

        /// <summary>
        /// 编辑事务类型
        /// </summary>
        internal void DoModifyType(object sender, EventArgs e)
        {
            // With no row selected the method does nothing, which also covers a double-click
            // routed here through OnRowDblClick.
            if (Form.grid.SelectedRowData != null)
            {
                OABaseTypeEditAction action = new OABaseTypeEditAction();
                action.PageParams["baseType"] = "B";
                action.PageParams["isAddNew"] = false;
                action.PageParams["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
                action.PageParams["FullName"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                // The full name is passed twice: as the FullName parameter and inside a baseData
                // hash under the key "FullName". The row itself stores it under lowercase
                // "fullname".
                HashObject data = new HashObject();
                data["FullName"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                action.PageParams["baseData"] = data;
                action.ExecuteModal();
                action.Form.Ok += (se, ea) =>
                {
                    Form.grid.Pager.Refresh();
                };
            }
        }

        /// <summary>
        /// 删除事务类型
        /// </summary>
        internal void DoDeleteType(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData != null)
            {
                string message = string.Empty;
                message = "确定要删除类型吗？";
                MessageBox.ConfirmOk(message, () =>
                {
                    // The row is read inside the confirmation callback, so the selection current
                    // when the user confirms is the one sent to the service.
                    HashObject data = new HashObject();
                    data["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
                    data["fullname"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                    Service.DelTaskType(data, () =>
                    {
                        // The pager refresh runs in the service's completion callback, reloading
                        // the grid after the call returns.
                        Form.grid.Pager.Refresh();
                    });
                }
               );
            }
        }

        /// <summary>
        /// 事务关闭检验
        /// </summary>
        internal void DoCloseCheck(object sender, EventArgs e)
        {
            // Closes the form through DoCancel without any further check.
            Form.DoCancel();
        }

        /// <summary>
        /// DataGrid行 DoubleClick
        /// </summary>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            this.DoModifyType(sender, e);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public TaskTypeAction(TaskTypeForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public TaskTypeAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        protected override TaskTypeForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<TaskTypeForm>("WorkTable/BusinessManage/OABaseInfo/TaskType.gaml");
        }
    }
}
