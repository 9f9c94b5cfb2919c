/*
 * Lets the user choose which query conditions to show, rename them, reorder them and set their
 * default values, through an editable grid. The caller fills FControlParamList (every condition)
 * and FCurShowParam (shown condition id to default value) before Initialize. SetGridData then
 * builds one row per applicable condition. Edits are checked by CheckData and saved by btnOKClick,
 * which also rebuilds both collections in the grid's order before closing the form. Reordering
 * with the up and down buttons is stored on the server at once, one swap per click. Cell-edit and
 * rendering handlers lock the checkbox of fixed rows and the caption of rows whose label cannot be
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Message;
using CommonServer.CommonBox.Proxy;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
namespace CommonClient.CommonBox
{
    public class QueryConditionConfigAction : PageAction<QueryConditionConfigForm, QueryConditionConfigServiceProxy>
    {
        /// <summary>
        /// Upper bound on a custom caption's length. For example, an 11-character caption fails
        /// CheckData.
        /// </summary>
        private const int maxLength = 10;
        /// <summary>
        /// All conditions, including NotApplicable ones. This class never assigns it, so it must be
        /// set before Initialize. btnOKClick replaces its contents with the new order.
        /// </summary>
        public List<QueryParams> FControlParamList;
        /// <summary>
        /// Maps each shown condition's Id to its default value. Membership here decides a row's
        /// "checked" state. It must be set before Initialize, like FControlParamList.
        /// </summary>
        public Dictionary<int, string> FCurShowParam;
        /// <summary>
        /// Passed unchanged to every service call, which selects the store that captions and order
        /// are saved to.
        /// </summary>
        public bool FPlugInLoad = false;

        public QueryConditionConfigAction(QueryConditionConfigForm form)
            : base(form)
        {
        }

        public QueryConditionConfigAction()
        {
        }

        protected override QueryConditionConfigForm CreateForm()
        {
            return GamlReader.LoadForm<QueryConditionConfigForm>("CommonBox/QueryConditionConfig.gaml");
        }

        public override void Initialize()
        {
            // base.Initialize runs first, so the form's controls exist before SetGridData fills
            // MainGrid.
            base.Initialize();
            this.SetGridData();
            this.Form.MainGrid.AllowExport = false;
            this.Form.MainGrid.AllowExpression = false;
            this.Form.MainGrid.AllowFilter = false;
            this.Form.MainGrid.AllowFrozen = false;
            this.Form.MainGrid.AllowGrouping = false;
            this.Form.MainGrid.AllowHideColumn = false;
            this.Form.MainGrid.AllowLocate = false;
            this.Form.MainGrid.AllowSort = false;
            this.Form.MainGrid.AllowXiWa = false;
            CommonFunc.SetControlEffect(Form.btnUp);
            CommonFunc.SetControlEffect(Form.btnDown);
            Form.btnUp.Image = CommonFunc.GetSYSImageName("QueryCondUp.png", true);
            Form.btnDown.Image = CommonFunc.GetSYSImageName("QueryCondDown.png", true);
        }

        /// <summary>
        /// Rebuilds the grid from the two collections. Example: Id 5 with FCurShowParam[5] = "abc"
        /// gives checked = true and defaultvalue "abc". A condition missing from FCurShowParam
        /// gives checked = false and uses its own DefaultValue.
        /// </summary>
        private void SetGridData()
        {
            this.Form.MainGrid.Clear();
            // The row limit counts skipped NotApplicable conditions too, so it is never below the
            // number of rows added.
            this.Form.MainGrid.MaxRowCount = this.FControlParamList.Count;
            IHashObjectList list = new HashObjectList();

            for (int i = 0; i < this.FControlParamList.Count; i++)
            {
                if (this.FControlParamList[i].NotApplicable)
                {
                    continue;
                }
                IHashObject data = new HashObject();

                data["paramcaption"] = this.FControlParamList[i].ParamCaption;
                data["customcaption"] = this.FControlParamList[i].CustomCaption;
                data["checked"] = this.FCurShowParam.ContainsKey(this.FControlParamList[i].Id);
                data["id"] = this.FControlParamList[i].Id;
                // Flags are stored as the strings "1" and "0". ColumnCanModify and CheckData
                // compare against those values.
                data["fixed"] = this.FControlParamList[i].Fixed ? "1" : "0";
                data["canmodifylabel"] = this.FControlParamList[i].CanModifyLabel ? "1" : "0";
                string cmpValue = null;
                if (!this.FCurShowParam.TryGetValue(this.FControlParamList[i].Id, out cmpValue))
                    cmpValue = this.FControlParamList[i].DefaultValue;
                data["defaultvalue"] = cmpValue;

                list.Add(data);
            }
            this.Form.MainGrid.Refresh(list);
        }

        internal void MainGridAfterDataBind(object sender, EventArgs e)
        {
            // After each bind, the first row is selected, so the up and down buttons have a row to
            // act on.
            if (this.Form.MainGrid.RecordCount >= 0)
            {
                this.Form.MainGrid.SelectedRowIndex = 0;
            }
        }

        /// <summary>
        /// Collects every problem over all rows into one warning, shows it, and returns false if
        /// there was any. Only rows with canmodifylabel "1" have their caption checked. At least
        /// one row must be ticked, whatever its flags.
        /// </summary>
        private bool CheckData()
        {
            MessageComm warnMessage = new MessageComm();
            warnMessage.ClearMsg();
            int showNum = 0;
            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject cmpData = (IHashObject)this.Form.MainGrid.GetRowData(i);
                if (cmpData == null)
                {
                    continue;
                }
                if (cmpData.GetValue<bool>("checked"))
                    showNum++;
                if (!cmpData.GetValue<string>("canmodifylabel", "0").Equals("1"))
                    continue;
                string paramCaption = cmpData.GetValue<string>("paramcaption");
                string customCaption = cmpData.GetValue<string>("customcaption");
                if (string.IsNullOrEmpty(customCaption.Trim()))
                {
                    // Row numbers in the messages are 1-based (i + 1), matching what the user
                    // sees.
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称不能为空。", i + 1, paramCaption));
                }
                if (customCaption.Contains("\'"))
                {
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称不允许有特殊字符：\'。", i + 1, paramCaption));
                }
                if (customCaption.Contains("\""))
                {
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称不允许有特殊字符：\"。", i + 1, paramCaption));
                }
                if (customCaption.Contains("&"))
                {
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称不允许有特殊字符：&。", i + 1, paramCaption));
                }
                if (customCaption.Contains("<"))
                {
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称不允许有特殊字符：<。", i + 1, paramCaption));
                }
                if (customCaption.Contains(">"))
                {
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称不允许有特殊字符：>。", i + 1, paramCaption));
                }
                if (customCaption.Length > maxLength)
                {
                    warnMessage.AddMsg(string.Format("第{0}行条件【{1}】的显示名称录入太长，不能超过[{2}]个字符。", i + 1, paramCaption, maxLength));
                }
            }
            if (!(showNum > 0))
                warnMessage.AddMsg("请至少选择一个查询条件。");
            if (warnMessage.HasMsg())
            {
                warnMessage.ShowWarningMsg();
                return false;
            }
            return true;
        }

        private void SaveCustomCaption()
        {
            // Sends the Id and caption of every row, including rows whose label cannot be changed.
            // The server therefore gets the full set, not only the edits.
            IList rowLists = new List<IHashObject>();
            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = (IHashObject)this.Form.MainGrid.GetRowData(i);
                int id = rowData.GetValue<int>("id");
                string customCaption = rowData.GetValue<string>("customcaption");
                IHashObject cmp = new HashObject();
                cmp["Id"] = id;
                cmp["CustomCaption"] = customCaption;
                rowLists.Add(cmp);
            }
            // The completion callback is empty, so nothing in this class waits for or reacts to
            // the save's outcome.
            this.Service.SaveCustomCaption(this.FPlugInLoad, rowLists, () =>
            {

            });
        }

        /// <summary>
        /// Restores each row's tick to SysDefaultShow, and its caption to ParamCaption where the
        /// label can be changed. Default values and row order are left as they are. Each row is
        /// matched to its condition by a linear search on Id.
        /// </summary>
        internal void btnReSetClick(object sender, EventArgs e)
        {
            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject cmpData = (IHashObject)this.Form.MainGrid.GetRowData(i);

                int id = cmpData.GetValue<int>("id");
                for (int j = 0; j < this.FControlParamList.Count; j++)
                {
                    if (this.FControlParamList[j].Id == id)
                    {
                        cmpData["checked"] = this.FControlParamList[j].SysDefaultShow;
                        if (this.FControlParamList[j].CanModifyLabel)
                            cmpData["customcaption"] = this.FControlParamList[j].ParamCaption;
                        this.Form.MainGrid.ModifyRowData(i, cmpData, true);
                        break;
                    }
                }
            }
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            // Validation comes before saving, so an invalid caption is never sent to the server.
            if (!this.CheckData())
                return;
            this.SaveCustomCaption();
            //步骤一   遍历出要固定排列的条件
            List<int> cmpDefault = new List<int>();//与可执行不适用组合
            // Index of every condition by Id, used to rebuild the list in grid order. A duplicate
            // Id in FControlParamList makes Add throw ArgumentException.
            Dictionary<int, QueryParams> cmpMap = new Dictionary<int, QueryParams>();
            for (int i = 0; i < FControlParamList.Count; i++)
            {
                if (FControlParamList[i].NotApplicable)
                    cmpDefault.Add(FControlParamList[i].Id);
                cmpMap.Add(FControlParamList[i].Id, FControlParamList[i]);
            }
            //步骤二  重新生成条件
            FCurShowParam.Clear();
            FControlParamList.Clear();
            QueryParams gridRow;
            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject cmpData = (IHashObject)this.Form.MainGrid.GetRowData(i);
                int id = cmpData.GetValue<int>("id");
                if (cmpMap.TryGetValue(id, out gridRow))
                {
                    gridRow.CustomCaption = cmpData.GetValue<string>("customcaption");
                    FControlParamList.Add(gridRow);
                }
                // FCurShowParam is rebuilt from ticked rows, with each row's edited default value.
                // The resulting key order follows the grid.
                if (cmpData.GetValue<bool>("checked"))
                    FCurShowParam.Add(id, cmpData.GetValue<string>("defaultvalue"));
            }
            // NotApplicable conditions have no grid row, so they are appended at the end. Example:
            // list [A, B (not applicable), C] with the grid showing C, A becomes [C, A, B].
            for (int i = 0; i < cmpDefault.Count; i++)
            {
                if (cmpMap.TryGetValue(cmpDefault[i], out gridRow))
                    FControlParamList.Add(gridRow);
            }
            // Closes with an OK result after both collections are rebuilt, so the caller reads the
            // new state.
            Form.DoOk();
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DobtnUpClick(object sender, EventArgs e)
        {
            // The first row has nothing above it, and an index of -1 means no row is selected. In
            // both cases the click is ignored.
            if (this.Form.MainGrid.SelectedRowIndex <= 0) return;
            var curRowId = this.Form.MainGrid.GetRowData(this.Form.MainGrid.SelectedRowIndex).GetValue<int>("id");
            var anotherRowid = this.Form.MainGrid.GetRowData(this.Form.MainGrid.SelectedRowIndex - 1).GetValue<int>("id");
            // The grid rows are swapped only after the server confirms, so screen order matches
            // stored order. The callback locates the rows by the ids sent to the server, so a
            // change of selection while the call is pending does not change which rows get swapped.
            this.Service.SwapConditionOrder(this.FPlugInLoad, curRowId, anotherRowid, () =>
            {
                int curIndex = this.FindRowIndexById(curRowId);
                int anotherIndex = this.FindRowIndexById(anotherRowid);
                this.Form.MainGrid.SwapRowData(curIndex, anotherIndex);
                this.Form.MainGrid.SelectedRowIndex = anotherIndex;
            });

        }

        /// <summary>
        /// Mirrors DobtnUpClick, swapping the selected row with the one below. Like that handler,
        /// it swaps the grid rows only inside the server's callback, so the selection moves with
        /// the row.
        /// </summary>
        internal void DobtnDownClick(object sender, EventArgs e)
        {
            // The last row cannot move down. With 4 rows, index 3 returns here.
            if (this.Form.MainGrid.SelectedRowIndex >= this.Form.MainGrid.RecordCount - 1) return;
            var curRowId = this.Form.MainGrid.GetRowData(this.Form.MainGrid.SelectedRowIndex).GetValue<int>("id");
            var anotherRowid = this.Form.MainGrid.GetRowData(this.Form.MainGrid.SelectedRowIndex + 1).GetValue<int>("id");
            this.Service.SwapConditionOrder(this.FPlugInLoad, curRowId, anotherRowid, () =>
            {
                int curIndex = this.FindRowIndexById(curRowId);
                int anotherIndex = this.FindRowIndexById(anotherRowid);
                this.Form.MainGrid.SwapRowData(curIndex, anotherIndex);
                this.Form.MainGrid.SelectedRowIndex = anotherIndex;
            });

        }

        /// <summary>
        /// Finds a row's current position by its Id, or returns -1 if no row has that Id. The swap
        /// callbacks use this position instead of the index captured at click time.
        /// </summary>
        private int FindRowIndexById(int id)
        {
            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                if (this.Form.MainGrid.GetRowData(i).GetValue<int>("id") == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Locks two cases: the "checked" column of a row whose fixed flag is 1, and the
        /// "customcaption" column of a row whose canmodifylabel is "0". A null rowData allows any
        /// edit.
        /// </summary>
        private bool ColumnCanModify(Column column, IHashObject rowData)
        {
            if (column.DataField.Equals("checked") && rowData != null && rowData.GetValue<int>("fixed") == 1)
                return false; //判断选中列是否可以编辑.fixed=1时不能编辑
            else if (column.DataField.Equals("customcaption") && rowData != null && rowData.GetValue<string>("canmodifylabel", "0").Equals("0"))
                return false; //判断自定义名称是否可以编辑.canmodifylabel=0时不能编辑
            else
                return true;
        }

        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            IHashObject rowData = (IHashObject)e.RowData;
            // Cancelling here stops the editor from opening, so locked cells never change through
            // the grid.
            if (!ColumnCanModify(e.Column, rowData))
                e.Cancel = true;
        }

        internal void MainGridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Rows that are null or have no fields are left with the default colour.
            if (e.RowData != null && (e.RowData as HashObject).Count > 0)
            {
                // Grey marks any cell the user cannot edit directly: read-only columns, columns
                // that show replacement text, and cells locked by ColumnCanModify.
                if (e.Column.IsReadOnly || !string.IsNullOrEmpty(e.Column.ReplaceText) || !ColumnCanModify(e.Column, e.RowData as HashObject))
                    e.BackColor = "#e6e6e6";
            }
        }
    }
}
