/*
 * Manages the user's list of frequently used tools in a paged grid. Add and modify open a modal
 * edit page. Delete asks for confirmation and calls the service. Successful changes refresh the
 * grid pager, and double-clicking a row follows the modify path.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// 办公基本档案--我的常用软件
    /// </summary>
    public class MySoftWareAction : PageAction<MySoftWareForm, MySoftWareServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAdd(object sender, EventArgs e)
        {
            // The service count caps the list at 20 entries. At the cap the user is told, and the
            // grid refreshes instead of opening the edit page.
            if (Service.GetCount() >= 20)
            {
                MessageBox.Show("常用工具设置个数不能超过20。");
                Form.grid.Pager.Refresh();
                return;
            }
            MySoftWareEditAction editForm = new MySoftWareEditAction();
            // isAddNew true marks the edit page as creating a new entry.
            editForm.PageParams["isAddNew"] = true;
            editForm.ExecuteModal();
            editForm.Form.Ok += (se, ea) =>
            {
                Form.grid.Pager.Refresh();
            };
        }


        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoModify(object sender, EventArgs e)
        {
            // With no selected row nothing happens.
            if (Form.grid.SelectedRowData != null)
            {
                MySoftWareEditAction editForm = new MySoftWareEditAction();
                editForm.PageParams["isAddNew"] = false;
                editForm.PageParams = Form.grid.SelectedRowData;
                editForm.ExecuteModal();
                editForm.Form.Ok += (se, ea) =>
                {
                    Form.grid.Pager.Refresh();
                };
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDelete(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData != null)
            {
                string custMsg = string.Empty;
                custMsg = "确定要删除吗？";
                // Deletion runs only after the user confirms. The id is read from the row selected
                // at that moment, and the grid refreshes only when the service call succeeds.
                MessageBox.ConfirmOk(custMsg, () =>
                {
                    HashObject param = new HashObject();
                    param["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
                    Service.Delete(param, new WebServiceSucceedEventHandler(() =>
                    {
                        Form.grid.Pager.Refresh();
                    }));
                });
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoClose(object sender, EventArgs e)
        {
            // Closing goes through the form's DoCancel.
            Form.DoCancel();
        }

        /// <summary>
        /// 数据DataGrid行双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // A row double-click takes the same path as the modify button.
            DoModify(sender, e);
        }


        public MySoftWareAction(MySoftWareForm form)
            : base(form)
        {

        }

        public MySoftWareAction()
            :base()
        {
        }

        protected override MySoftWareForm CreateForm()
        {
            return GamlReader.LoadForm<MySoftWareForm>("WorkTable/BusinessManage/OABaseInfo/MySoftWare.gaml");
        }
    }
}
