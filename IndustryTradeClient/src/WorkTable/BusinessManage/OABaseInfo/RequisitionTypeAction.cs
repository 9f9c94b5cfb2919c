/*
 * Maintains the list of requisition types in the same way as the exigence type page, but uses
 * baseType "R" and DelRequisitionType. Add and modify open OABaseTypeEditAction modally and attach
 * a grid pager refresh to its Ok event. Delete confirms first and refreshes in the service
 * callback. Double-click routes to modify, and close cancels the form.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.BaseTypeInfo;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
using Carpa.Collections;
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    public partial class RequisitionTypeAction : PageAction<RequisitionTypeForm, RequisitionTypeServiceProxy>
    {
        #region 构造方法

        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public RequisitionTypeAction(RequisitionTypeForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public RequisitionTypeAction()
        {
        }
        #endregion
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 加载表单
        /// </summary>
        protected override RequisitionTypeForm CreateForm()
        {
            return GamlReader.LoadForm<RequisitionTypeForm>("WorkTable/BusinessManage/OABaseInfo/RequisitionType.gaml");
        }


        #region 事件
        /// <summary>
        /// 增加新类型
        /// </summary>
        internal void DoAddType(object sender, EventArgs e)
        {
            OABaseTypeEditAction action = new OABaseTypeEditAction();
            // "R" tells the shared edit page which kind of type it handles, and isAddNew true
            // marks a new record with no id passed.
            action.PageParams["baseType"] = "R";
            action.PageParams["isAddNew"] = true;
            action.ExecuteModal();
            // Only Ok triggers the pager refresh, so a cancelled edit leaves the grid unchanged.
            action.Form.Ok += (se, ea) =>
            {
                Form.grid.Pager.Refresh();
            };

        }
        /// <summary>
        /// 编辑
        /// </summary>
        internal void DoModifyType(object sender, EventArgs e)
        {
            // The handler does nothing unless a row is selected.
            if (Form.grid.SelectedRowData != null)
            {
                OABaseTypeEditAction action = new OABaseTypeEditAction();
                action.PageParams["baseType"] = "R";
                action.PageParams["isAddNew"] = false;
                // The id and fullname of the selected row go to the edit page as id and FullName.
                action.PageParams["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
                action.PageParams["FullName"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                HashObject baseData = new HashObject();
                // The same fullname is also wrapped in a baseData record under FullName.
                baseData["FullName"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                action.PageParams["baseData"] = baseData;
                action.ExecuteModal();
                action.Form.Ok += (se, ea) =>
                {
                    Form.grid.Pager.Refresh();
                };
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        internal void DoDeleteType(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData != null)
            {
                string message = string.Empty;
                // The confirmation text here mentions types, unlike the exigence page's message.
                message = "确定要删除类型吗？";
                Galbenia.Windows.Common.MessageBox.ConfirmOk(message, () =>
                {
                    HashObject param = new HashObject();
                    // The values are taken from the selection when the user confirms, not when the
                    // button was pressed.
                    param["id"] = this.Form.grid.SelectedRowData.GetValue<int>("id");
                    param["fullname"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                    Service.DelRequisitionType(param, () =>
                    {
                        // The pager refreshes without arguments after DelRequisitionType calls
                        // back.
                        Form.grid.Pager.Refresh();
                    });
                });
            }
        }
        #endregion
        /// <summary>
        /// 关闭
        /// </summary>
        internal void DoCloseCheck(object sender, EventArgs e)
        {
            // Closing uses DoCancel on the form.
            Form.DoCancel();
        }
        /// <summary>
        /// 行双击，则打开修改页面
        /// </summary>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // Double-click runs the modify handler with the same sender and arguments.
            DoModifyType(sender, e);
        }

    }
}
