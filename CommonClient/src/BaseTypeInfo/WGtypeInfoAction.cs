/*
 * Edits a work group: its user code, its full name and a grid of employee rows, in either Insert
 * or Modify mode. Initialize reads typeId, cMode and hasPrint from the page parameters. In Insert
 * mode it asks the service for the next user code. The OK button and the close prompt both go
 * through UpdateAdd, which validates the input, sends form and grid data to InsertWGtypeInfo and
 * raises OnRefreshAfterAddOrUpdate from the callback. The grid's context menu and its
 * selector-column handlers add, insert and delete rows and fill them from the employee selector.
 * LoadEmployee skips employees already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    public class WGtypeInfoAction : PageAction<WGtypeInfoForm, CommonServer.BaseTypeInfo.Proxy.WGtypeInfoServiceProxy>
    {
        /// <summary>
        /// Parent id used by GetNextUserCode and by the Insert save; no shown code changes it.
        /// </summary>
        string parId = "00000";
        string typeId;
        /// <summary>
        /// Set by DoEtypeColumnButtonClick when the selector opens on a row that already holds an
        /// employee; LoadEmployee reads it with currEtypeid so that row may pick its own employee
        /// again.
        /// </summary>
        protected bool isModifyRow = false;
        /// <summary>
        /// When true, DoClosing asks whether to save before closing. DoCancel sets it; btnOKClick
        /// and the OK branch of the prompt clear it.
        /// </summary>
        bool isEnabled = false;
        string currEtypeid = "";
        OperationMode operateMode;
        List<BaseSelectOption> selectOptions = new List<BaseSelectOption>()
        {
            BaseSelectOption.WorkGroup,
            BaseSelectOption.IsFilterEmployee
        };
        public WGtypeInfoAction(WGtypeInfoForm form)
            : base(form)
        {
        }

        public WGtypeInfoAction()
        {
        }
        protected override WGtypeInfoForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<WGtypeInfoForm>("BaseTypeInfo/WGtypeInfo.gaml");
        }

        /// <summary>
        /// Raised after a successful save, with the new type id on insert or the existing typeId on
        /// modify.
        /// </summary>
        public event RefreshGridAfterAddORUpdateEventHandler OnRefreshAfterAddOrUpdate;

		public override void Initialize()
        {
            base.Initialize();
            this.SetGridPropMenu();
            IHashObject param = this.PageParams;
            typeId = param.GetValue<string>("typeId");
            this.operateMode = param.GetValue<OperationMode>("cMode");
            // Must follow reading cMode, because GetNextUserCode only calls the service in Insert
            // mode.
            this.GetNextUserCode(parId);
            if (this.operateMode == OperationMode.Modify)
                this.Form.grid.DefaultRowCount = this.Form.grid.RecordCount;
            this.Form.grid.IsClientSort = true;
            this.Form.btnPrint.IsVisible = this.PageParams.GetValue<bool>("hasPrint");
        }
        /// <summary>
        /// The code arrives asynchronously and is written into txtUserCode from the service
        /// callback.
        /// </summary>
        private void GetNextUserCode(string parId)
        {
            if (this.operateMode == ClientCommonLibrary.Common.OperationMode.Insert)
            {
                this.Service.GetNextUserCode(parId, delegate(string usercode)
                {
                    this.Form.txtUserCode.Text = usercode;
                });
            }
        }
        internal void btnOKClick(object sender, EventArgs e)
        {
            // Cleared before saving so that a later close does not prompt again.
            isEnabled = false;
            this.Form.btnOK.Focus();
            this.UpdateAdd(false);
        }
        /// <summary>
        /// isCancel is true only when the save comes from the close prompt; in Insert mode it makes
        /// the form close after saving instead of staying open for another entry.
        /// </summary>
        private void UpdateAdd(bool isCancel)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(this.Form.txtFullName.Text.Trim() == "", "工作组全名不能为空。");
            string str = string.Empty;
            // Comma-separated list of forbidden characters, checked against both the code and the
            // full name and quoted in the error message.
            str = "(,%,),&,`,;,',\"";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(str, this.Form.txtUserCode.Text) || CommonFunc.CheckSpecialChar(str, this.Form.txtFullName.Text), string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", str));

            IHashObject data = new HashObject();
            data = this.Form.SaveData();
            IList list = this.Form.grid.SaveData();
            // Counts non-null rows only; if SaveData returns [null, row, null], i is 1 and the
            // check passes.
            int i = 0;
            foreach (IHashObject temp in list)
            {
                if (temp != null)
                    i++;
            }
            UIUtils.CheckError(i == 0, "请至少录入一条详细信息。");

            if (this.operateMode == ClientCommonLibrary.Common.OperationMode.Insert)
            {
                // Insert passes parId with "A". On success it clears the name and grid and fetches
                // a fresh code, ready for the next entry.
                this.Service.InsertWGtypeInfo(data, list, parId, "A", delegate(IHashObject result)
                {
                    if (OnRefreshAfterAddOrUpdate != null)
                    {
                        OnRefreshAfterAddOrUpdate((result.GetValue<string>("NewTypeID", "")));
                    }
                    this.GetNextUserCode(parId);
                    this.Form.txtFullName.Text = "";
                    this.Form.grid.Clear();
                    if (isCancel)
                        this.Form.DoOk();
                });
            }
            else
            {
                // Modify passes typeId with "M". The cached "gztype" entry for typeId is
                // invalidated before listeners refresh, and then the form closes.
                this.Service.InsertWGtypeInfo(data, list, typeId, "M", delegate(IHashObject result)
                {
                    XWClientBaseInfoCache.InvalidateBaseInfoCache("gztype", typeId);
                    if (OnRefreshAfterAddOrUpdate != null)
                    {
                        OnRefreshAfterAddOrUpdate(typeId);
                    }
                    this.Form.DoOk();
                });
            }
        }

        private void SetGridPropMenu()
        {
            if (this.Form.grid != null)
                (this.Form.grid as XWGrid).PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(this.DoMainGridPopopMenuLoading);
        }
        /// <summary>
        /// Stores the grid's name in ActiveControl; the row menu handlers look the grid up by that
        /// name.
        /// </summary>
        internal void DoContextMenu(object sender, DataGridContextMenuEventArgs e)
        {
            this.Form.ActiveControl = (sender as DataGrid).Name;
        }
        /// <summary>
        /// Adds insert-before, insert-after and delete items to the grid popup; only the first one
        /// starts a new group.
        /// </summary>
        protected void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item;

            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = ClientCommonLibrary.Bills.Common.TBillPopupItem.BILL_ITEM_INSERT_ROW_BEFORE;
            item.BeginGroup = true;
            item.Click += new EventHandler(this.DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = ClientCommonLibrary.Bills.Common.TBillPopupItem.BILL_ITEM_INSERT_ROW_AFTER;
            item.Click += new EventHandler(this.DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = ClientCommonLibrary.Bills.Common.TBillPopupItem.BILL_ITEM_DELETE_ROW;
            item.Click += new EventHandler(this.DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
        }
        internal void DoAddOneRowUp(object sender, EventArgs e)
        {
            DataGrid grid;

            grid = this.Form.GetControl<DataGrid>(this.Form.ActiveControl);
            // Expression columns keep user input only while the empty row is inserted at the
            // selected index, and are reset right afterwards.
            this.SetGridFreeDomCalc(grid as XWGrid, true);
            grid.InsertRowData(grid.SelectedRowIndex, null);
            this.SetGridFreeDomCalc(grid as XWGrid, false);
        }
        internal void DoAddOneRowDown(object sender, EventArgs e)
        {
            DataGrid grid;
            grid = this.Form.GetControl<DataGrid>(this.Form.ActiveControl);

            this.SetGridFreeDomCalc(grid as XWGrid, true);
            // With RowCount 5 and row 4 selected, a row is appended; with row 2 selected, a row is
            // inserted at index 3.
            if (grid.SelectedRowIndex == grid.RowCount - 1)
                grid.AppendRowData(null, true);
            else
                grid.InsertRowData(grid.SelectedRowIndex + 1, null);
            this.SetGridFreeDomCalc(grid as XWGrid, false);

        }
        internal void DoDeleteOneRow(object sender, EventArgs e)
        {
            DataGrid grid;
            grid = this.Form.GetControl<DataGrid>(this.Form.ActiveControl);
            grid.DeleteRow(grid.SelectedRowIndex);
        }
        /// <summary>
        /// Sets KeepUserInput on every XWExpressionTextColumn of the grid; it does nothing when the
        /// grid is null.
        /// </summary>
        protected void SetGridFreeDomCalc(XWGrid grid, bool value)
        {
            if (grid != null)
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    if (grid.Columns[i] is XWExpressionTextColumn)
                        (grid.Columns[i] as XWExpressionTextColumn).KeepUserInput = value;
                }
            }
        }
        internal void DoEtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            // Opens the employee selector with the column's page parameters; the chosen employees
            // go to LoadEmployee.
            CommonClient.Selector.SelectorIntf.SelectEtype(null, column.SelectorPageParams, new Selector.SelectorSelectedEventHandler(this.LoadEmployee));
        }
        internal void DoEtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            // Enterflag is set only by DoSelectorEnterPress. A plain button click turns filtering
            // off, and the flag is then reset so each open starts without it.
            if (!column.SelectorPageParams.GetValue<bool>("Enterflag", false))
            {
                column.SelectorPageParams["isFilter"] = false;
                column.SelectorPageParams["isEnter"] = false;
            }
            column.SelectorPageParams["Enterflag"] = false;
            var selectrow = this.Form.grid.SelectedRowData;
            if (column.DataField == "eusercode" || column.DataField == "efullname")
            {
                // On an empty row the selector also filters employees. On a row that already has
                // an employee, only the WorkGroup option is passed, and that row's etypeid is
                // remembered for the duplicate check.
                if (selectrow == null || string.IsNullOrEmpty(selectrow.GetValue<string>("etypeid")))
                {
                    isModifyRow = false;
                    currEtypeid = "";
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    {
                        BaseSelectOption.IsFilterEmployee,
                        BaseSelectOption.WorkGroup
                    };
                }
                else
                {
                    isModifyRow = true;
                    currEtypeid = this.Form.grid.SelectedRowData.GetValue<string>("etypeid", "");
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                    {
                        BaseSelectOption.WorkGroup
                    };
                }
            }
            // The typed text is used as the filter only if the user changed it.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }
        internal void DoSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            column.SelectorPageParams["isFilter"] = true;
            column.SelectorPageParams["isEnter"] = true;
            column.SelectorPageParams["Enterflag"] = true;
        }
        /// <summary>
        /// For each selected employee, builds a row and scans the saved grid rows for the same
        /// etypeid; a match counts as a duplicate unless it is the row being modified. The first
        /// new employee overwrites the selected row via ModifySelRowDataAndAppendRow, and later
        /// ones are appended. Duplicate names are collected and reported together; for example,
        /// choosing A and B when B is already listed fills the row with A and reports "B".
        /// </summary>
        protected void LoadEmployee(List<BaseInfo> list)
        {
            int count = this.Form.grid.RowCount;
            IList saveResult = this.Form.grid.SaveData();
            string str = "";
            int trueNO = -1;
            for (int i = 0; i < list.Count; i++)
            {
                var fullName = "";
                IHashObject row = new HashObject();
                var etypeid = (list[i] as Employee).TypeId;
                row["etypeid"] = etypeid;
                row["efullname"] = (list[i] as Employee).FullName;
                row["eusercode"] = (list[i] as Employee).UserCode;
                row["tel"] = (list[i] as Employee).Tel;
                row["dfullname"] = (list[i] as Employee).Dfullname;
                for (int j = 0; j < saveResult.Count; j++)
                {
                    if (saveResult[j] != null && etypeid == ((IHashObject)saveResult[j]).GetValue<string>("etypeid", "") && !(this.isModifyRow && etypeid == this.currEtypeid))
                    {
                        fullName = (saveResult[j] as IHashObject).GetValue<string>("efullname", "");
                    }
                }
                if (fullName == "")
                {
                    trueNO = trueNO + 1;

                    int selectedRowIndex = this.Form.grid.SelectedRowIndex;
                    if (trueNO == 0)
                    {
                        this.Form.grid.ModifySelRowDataAndAppendRow(row);
                    }
                    else
                    {
                        this.Form.grid.AppendForceRowData(row);
                    }
                }
                else
                {

                    str = str + "，\"" + fullName + "\"";
                }
            }
            if (str != string.Empty)
            {
                // Drops the leading separator: "，\"A\"，\"B\"" becomes "\"A\"，\"B\"".
                str = str.Remove(0, 1);
                MessageBox.Show(string.Format("表格中已有职员{0}存在，不能重复添加。", str));
            }
        }
        /// <summary>
        /// Returns the index of the first empty row after rowIndex, or -1. With rowIndex 2,
        /// RowCount 5 and row 3 filled but row 4 empty, it returns 4.
        /// </summary>
        protected int FindNextNullRow(int rowIndex)
        {
            while ((rowIndex = rowIndex + 1) <= this.Form.grid.RowCount - 1)
            {
                if (this.Form.grid.IsEmptyRow(rowIndex))
                    return rowIndex;
            }
            return -1;
        }

        internal void OnEtypeChange(object sender, ColumnChangeEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            // Phone and department columns can never be edited here. Other columns are editable
            // only on a row with an employee whose field is still empty.
            if (column.DataField == "tel" || column.DataField == "dfullname")
                e.Cancel = true;
            else
            {
                if (grid.SelectedRowData != null && !string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("etypeid", "")))
                {

                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField, "")))
                        grid.ModifySelectedRowData(null);
                    else
                        e.Cancel = true;
                }
                else
                    e.Cancel = true;
            }
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels the close and asks instead. OK saves with isCancel true, and Cancel forces
            // the close with Close(true).
            if (isEnabled)
            {
                e.Cancel = true;
                MessageBox.Confirm("是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。", delegate(bool isOk)
                {
                    if (isOk)
                    {
                        isEnabled = false;
                        this.UpdateAdd(true);
                    }
                    else
                        this.Form.Close(true);
                });
            }
        }

        internal void DoCancel(object sender, EventArgs e)
        {
            // A close prompt is armed only when the OK button is visible.
            isEnabled = this.Form.btnOK.IsVisible;
        }
    }
}
