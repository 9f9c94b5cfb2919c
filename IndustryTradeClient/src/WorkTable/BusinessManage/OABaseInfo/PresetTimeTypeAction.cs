/*
 * Manages the list of preset work time types. Add and modify open PresetTimeTypeEditAction as a
 * modal page, and the grid is refreshed when that page's Ok event fires. Delete asks for
 * confirmation and then calls the service, and a double click on a row behaves like modify. Each
 * row carries an id, a fullname and a minute value, which are passed to the edit page and to the
 * delete call.
 */
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
using System.ServiceModel;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// ClassName:PresetTimeTypeAction
    /// 	@description 预置工时类型Action
    /// </summary>
    public class PresetTimeTypeAction : PageAction<PresetTimeTypeForm,PresetTimeTypeServiceProxy>
    {

        /// <summary>
        /// Action的初始化方法，一般用于读取及初始化数据，Form组件初始化完成后执行
        /// @link{PageAction#Initialize()}
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 新增单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAddType(object sender, EventArgs e)
        {
            PresetTimeTypeEditAction action = new PresetTimeTypeEditAction();
            // isAddNew set to true asks the edit page for a new record; no row data is passed.
            action.PageParams["isAddNew"] = true;
            action.ExecuteModal();
            action.Form.Ok += (se, ea) =>
            {
                // Refreshing the pager reloads the grid so the new type appears.
                Form.grid.Pager.Refresh();
            };
        }

        /// <summary>
        ///  修改单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoModifyType(object sender, EventArgs e)
        {
            // Without a selected row nothing happens.
            if (Form.grid.SelectedRowData != null)
            {
                PresetTimeTypeEditAction action = new PresetTimeTypeEditAction();
                action.PageParams["isAddNew"] = false;
                // The row values are passed both as single page parameters and grouped in
                // baseData.
                action.PageParams["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
                action.PageParams["FullName"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                action.PageParams["Minute"] = Form.grid.SelectedRowData.GetValue<int>("minute");
                HashObject data = new HashObject();
                data["FullName"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                data["Minute"] = Form.grid.SelectedRowData.GetValue<int>("minute");
                action.PageParams["baseData"] = data;
                action.ExecuteModal();
                action.Form.Ok += (se, ea) =>
                {
                    Form.grid.Pager.Refresh();
                };
            }
        }

        /// <summary>
        /// 删除单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDeleteType(object sender, EventArgs e)
        {

            if (Form.grid.SelectedRowData != null)
            {
                string szMsg = string.Empty;
                szMsg = "确定要删除类型吗？";
                Galbenia.Windows.Common.MessageBox.ConfirmOk(szMsg, () =>
                {
                    // The row is read inside the confirm callback, so the row selected at
                    // confirmation time is the one deleted.
                    HashObject index = new HashObject();
                    index["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
                    index["fullname"] = Form.grid.SelectedRowData.GetValue<string>("fullname");
                    // The grid reloads only after the service reports success.
                    Service.DelTimeType(index, new WebServiceSucceedEventHandler(() =>
                    {
                        Form.grid.Pager.Refresh();
                    }));
                });
            }
        }


        /// <summary>
        ///  关闭窗口界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCloseCheck(object sender, EventArgs e)
        {
            // Closing goes through the form's cancel path.
            Form.DoCancel();
        }

        /// <summary>
        /// 列表的双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // A double click with no selected row does nothing, since DoModifyType checks the
            // selection.
            DoModifyType(sender, e);
        }

        #region 构造函数

        public PresetTimeTypeAction(PresetTimeTypeForm form)
            : base(form)
        {
        }

        public PresetTimeTypeAction()
            : base()
        {
        }

        #endregion

        /// <summary>
        /// 创建窗体
        /// 
        /// @return
        /// </summary>
        override protected PresetTimeTypeForm CreateForm()
        {
            return GamlReader.LoadForm<PresetTimeTypeForm>("WorkTable/BusinessManage/OABaseInfo/PresetTimeType.gaml");
        }
    }
}
