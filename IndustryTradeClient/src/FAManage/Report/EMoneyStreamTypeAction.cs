/*
 * Maintains the money-stream type list. Rows are added or modified through a modal
 * EMoneyStreamTypeInfoAction, deleted after a confirmation prompt, and mapped to general-ledger
 * accounts by double-clicking the debit or lend account column. The rowIndex field is shared
 * between Modify and the refresh callback, so the previously selected row is selected again after
 * a modify reloads the grid. When GlobalStaticParams.CompanyFlag equals 2, the classify, modify
 * and delete buttons are disabled, and double-clicking outside the account columns does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.BusinessManage;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    /*账务管理>账簿中心>现流流量对应科目表*/
    public class EMoneyStreamTypeAction : FAManageAction<EMoneyStreamTypeForm, EMoneyStreamTypeServiceProxy>
    {
        #region 初始化

        /// <summary>
        /// 如果是内部公司，则“编辑”、“修改”、“删除”不可用
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Form.grid.AllowSort = true;
            // Only the three buttons are disabled. Add stays enabled, and the account-column
            // double-click still works for this flag value.
            if (GlobalStaticParams.CompanyFlag == 2)
            {
                Form.btnClassed.IsEnabled = false;
                Form.btnModify.IsEnabled = false;
                Form.btnDelete.IsEnabled = false;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 添加
        /// </summary>
        internal void DoAdd(object sender, EventArgs e)
        {
            // The grid is looked up by name only as a guard. The popup's refresh callback later
            // works on Form.grid.
            DataGrid grid = Form.GetControl<DataGrid>("grid");
            if (grid == null)
                return;
            SetAddPopup();
        }

        /// <summary>
        /// 修改
        /// </summary>
        internal void DoModify(object sender, EventArgs e)
        {
            IHashObject srcHsDataRow = Form.grid.SelectedRowData;
            if (srcHsDataRow == null)
                return;
            Modify(Form.grid.Name);
        }

        /// <summary>
        /// 删除
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            IHashObject data = Form.grid.SelectedRowData;
            if (data == null)
                return;
            // Rows whose id is missing or not positive are skipped silently, without showing the
            // prompt.
            if (data.GetValue<int>("id") <= 0)
                return;
            MessageBox.Ask("删除后不能恢复，请确认是否删除编码为【" + data.GetValue<string>("usercode") + "】的项目？", new string[] { "确定", "取消" },
                delegate(int result)
                {
                    // Index 0 is the first button, "确定". Any other answer leaves the row
                    // untouched.
                    if (result == 0)
                    {
                        // The delete request is sent first, and the form is refreshed afterwards,
                        // so the list can reflect the removal.
                        Delete(data);
                        Form.Refresh();
                    }
                });
        }

        /// <summary>
        /// 双击进入修改或总账科目对应
        /// </summary>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject srcHsDataRow = Form.grid.SelectedRowData;
            if (srcHsDataRow == null)
                return;
            //总账科目对应
            if (Form.grid.SelectedColumn.DataField.Equals("debitatypename") || Form.grid.SelectedColumn.DataField.Equals("lendatypename"))
            {
                IHashObject rowData = Form.grid.SelectedRowData;
                if (rowData == null || rowData.Keys.Count <= 0)
                    return;
                if (!rowData.ContainsKey("id"))
                    return;
                int id = rowData.GetValue<int>("id", 0);
                int sonnum = rowData.GetValue<int>("sonnum", 0);
                // Rows with child rows (sonnum above 0) cannot be mapped, so the double-click is
                // ignored for them.
                if (sonnum > 0)
                    return;
                // The direction defaults to "l" for the lend column and becomes "d" only for the
                // debit column. The same code goes both to the mapping dialog and to the name
                // lookup.
                string sDirection = "l";
                if (Form.grid.SelectedColumn.DataField.Equals("debitatypename"))
                    sDirection = "d";
                MoneyStreamEquivalentAtypeAction action = new MoneyStreamEquivalentAtypeAction();
                action.PageParams["MoneyId"] = id;
                action.PageParams["Direction"] = sDirection;
                // When the mapping dialog is confirmed, the account name is fetched again for this
                // id and direction. Only the selected row is updated, without reloading the whole
                // grid.
                action.Form.Ok += delegate(object ss, System.ComponentModel.CancelEventArgs ee)
                {
                    rowData[Form.grid.SelectedColumn.DataField] = Service.GetMoneyStreamAtypeName(id, sDirection);
                    Form.grid.ModifySelectedRowData(rowData);
                };
                action.Form.ShowModal();
            }
            else
            {
                // For this company flag, double-clicking a non-account column does not open the
                // modify popup.
                if (GlobalStaticParams.CompanyFlag == 2)
                    return;
                Modify(Form.grid.Name);
            }
        }
        #endregion

        /// <summary>
        /// Row position saved by Modify before the popup opens. RefreshEmoneyStreamTypeAfterModify
        /// reselects that row and then resets this field to 0. The add path never sets it, so after
        /// an add, row 0 is selected whenever the grid has records.
        /// </summary>
        protected int rowIndex = 0;
        #region 方法
        /// <summary>
        /// 修改
        /// </summary>
        public void Modify(string gridName)
        {
            DataGrid grid = Form.GetControl<DataGrid>(gridName);

            if (grid == null)
                return;
            // The index is recorded before the row-data null check, so it is updated even when the
            // method returns early.
            rowIndex = grid.SelectedRowIndex;
            IHashObject hashObject = grid.SelectedRowData;
            if (hashObject == null)
                return;
            SetModifyPopup(hashObject);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Delete(IHashObject hashObject)
        {
            Service.DeleteEMoneyStreamTypeInfo(hashObject);
        }

        /// <summary>
        /// 设置添加弹出框
        /// </summary>
        public void SetAddPopup()
        {
            EMoneyStreamTypeInfoAction action = new EMoneyStreamTypeInfoAction();
            action.PageParams["cMode"] = OperationMode.Add;
            action.PageParams["baseData"] = new HashObject();
            // Add mode starts with an empty HashObject and direction 0.
            action.PageParams["direction"] = 0;
            action.OnUpdateListAfterAdd += delegate()
            {
                RefreshEmoneyStreamTypeAfterModify(Form.grid);
            };
            action.ExecuteModal();
        }
        /// <summary>
        /// 设置修改弹出框
        /// </summary>
        /// <param name="dataRow"></param>
        public void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;
            EMoneyStreamTypeInfoAction action = new EMoneyStreamTypeInfoAction();
            action.PageParams["cMode"] = OperationMode.Modify;
            action.PageParams["id"] = dataRow["id"];
            action.PageParams["baseData"] = dataRow;
            // A direction of "-" maps to 1, and any other value, including null, maps to 0. So "-"
            // gives 1, and "+" gives 0.
            if (dataRow.GetValue<string>("direction") == "-")
                action.PageParams["direction"] = 1;
            else
                action.PageParams["direction"] = 0;
            action.OnUpdateListAfterModify += delegate()
            {
                RefreshEmoneyStreamTypeAfterModify(Form.grid);
            };
            action.ExecuteModal();
        }
        /// <summary>
        /// 刷新
        /// </summary>
        protected void RefreshEmoneyStreamTypeAfterModify(DataGrid grid)
        {
            if (grid == null)
                return;
            // The data is reloaded asynchronously, and the grid is refilled inside the callback.
            // The selection is restored there, after the new rows exist.
            Service.LoadGridData(delegate(IList list)
            {
                Form.grid.Refresh(list);
                // The saved row is reselected only if it still exists. For example, with rowIndex
                // 5 and 5 records (indexes 0 to 4), the selection is left as it is.
                if (grid.RecordCount > this.rowIndex)
                    grid.SelectedRowIndex = this.rowIndex;
                this.rowIndex = 0;
            });
        }
        #endregion

        #region 构造函数

        public EMoneyStreamTypeAction(EMoneyStreamTypeForm form)
            : base(form)
        {
        }
        public EMoneyStreamTypeAction()
        {
        }

        /// <summary>
        /// 创建窗体
        /// </summary>
        protected override EMoneyStreamTypeForm CreateForm()
        {
            return GamlReader.LoadForm<EMoneyStreamTypeForm>("FAManage/Report/EMoneyStreamType.gaml");
        }

        #endregion
    }
}
