/*
 * Drives an editor page for a template made of header fields (user code, full name, a header item,
 * summary and two check boxes) and a detail grid of component items with quantity and rate.
 * Initialize adds the item columns and hooks the grid's popup menu, then sets EditStatus from the
 * "Mode" page parameter; that setter either loads the title and grid from the service by NdxId or
 * clears the form. Picking items through the selector fills grid rows in SetPtypeColumn, and
 * header or grid edits set the private IsEdited flag that the close prompt checks. Saving runs
 * CheckBeforeSave, then Save, which sends the header fields and an XML string built from the item
 * rows. AfterSaveSuccess counts the save and either ends the page through DoOk or clears the form
 * for another entry.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using System.Text;
using CommonClient.Selector;
using CommonClient.Message;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using Carpa.Net;
using System.Windows;
using ClientCommonLibrary;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.StockManage.Report
{
    public class ProduceModelEditorAction : PageAction<ProduceModelEditorForm, ProduceModelEditorServiceProxy>
    {
        /// <summary>
        /// The setter does more than store the value: "M" and "C" start an asynchronous load of the
        /// record named by the NdxId page parameter, and any other value clears the form.
        /// </summary>
        public string EditStatus
        {
            get { return _editStatus; }
            set
            {
                _editStatus = value;
                if (value == "M" || value == "C")
                {
                    // A missing NdxId reads as 0, and that id is passed to the title and grid
                    // service calls as it stands.
                    int id = this.PageParams.GetValue<int>("NdxId", 0);
                    LoadFormData(id, () =>
                    {
                        // This runs only after both the title and the grid have loaded. For "C"
                        // the page then counts as edited, so closing it prompts to save the copy.
                        // For "M" the flag is cleared, so a freshly loaded record does not prompt.
                        IsEdited = (value == "C");
                    });
                }
                else
                {
                    // Clearing also resets IsEdited inside ClearFormData; setting it again here
                    // keeps the flag false after any change handlers that the cleared fields
                    // raise.
                    ClearFormData();
                    IsEdited = false;
                }
                if (value == "C")
                {
                    // LoadFormData has already received the source id as an argument, so the load
                    // still reads the source record. From here on the page parameter shows no
                    // existing record for the copy.
                    this.PageParams["NdxId"] = 0;
                }
            }
        }

        /// <summary>
        /// The number of successful saves while this page is open; Exit closes with DoOk instead of
        /// Close once it is above zero.
        /// </summary>
        public int SuccessCount
        {
            get { return _successCount; }
            set { _successCount = value; }
        }

        /// <summary>
        /// Columns are added before EditStatus is set, because setting it starts the load whose
        /// rows carry values for those columns. The header item selector is limited to two options,
        /// while the grid selector in SelectPtype offers more.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            SetGridPropMenu();
            AddPtypeColumns(this.Form.grid);
            SetXWSelectorSelectOptions(this.Form.edtPtype, new List<BaseSelectOption>
            {
                BaseSelectOption.ShowNone,
                BaseSelectOption.ShowOnlyNormal,
            });
            // Setting the property, not the field, is what triggers the load or clear for the
            // initial mode.
            this.EditStatus = this.PageParams.GetValue<string>("Mode");
        }

        private void SetGridPropMenu()
        {
            // The menu is rebuilt on every PopopMenuLoading event, so its items and handlers are
            // attached fresh each time it opens.
            this.Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
        }

        void DoMainGridPopopMenuLoading(object sender, Galbenia.Windows.Controls.XWGridPopopMenuEventArgs e)
        {
            MenuItem menuItem = new MenuItem();
            menuItem = new MenuItem();
            // The first item starts a new group so the three row actions sit apart from whatever
            // the grid already put in the menu.
            menuItem.Text = "前插一行";
            menuItem.Tag = TBillPopupItem.pmiAddOneRowUp;
            menuItem.BeginGroup = true;
            menuItem.Click += new System.EventHandler(this.DoAddOneRowUp);
            e.PopupMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = TBillPopupItem.pmiAddOneRowDown;
            menuItem.Click += new System.EventHandler(this.DoAddOneRowDown);
            e.PopupMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = TBillPopupItem.pmiDelOneRow;
            menuItem.Click += new System.EventHandler(this.DoDeleteOneRow);
            e.PopupMenu.Items.Add(menuItem);
        }

        /// <summary>
        /// The grid is looked up by the form's ActiveControl name, which DoContextMenu sets when
        /// the context menu opens on a grid.
        /// </summary>
        internal void DoAddOneRowUp(object sender, EventArgs e)
        {
            var grid = this.Form.GetControl<CMXWGrid>(this.Form.ActiveControl);
            grid.CMAddOneRowUp();
            this.IsEdited = true;
        }

        internal void DoAddOneRowDown(object sender, EventArgs e)
        {
            var grid = this.Form.GetControl<CMXWGrid>(this.Form.ActiveControl);
            grid.CMAddOneRowDown();
            this.IsEdited = true;
        }

        /// <summary>
        /// Only deletion recalculates the footer: removing a row can drop its qty and rate from the
        /// totals, while an inserted row starts empty.
        /// </summary>
        internal void DoDeleteOneRow(object sender, EventArgs e)
        {
            var grid = this.Form.GetControl<CMXWGrid>(this.Form.ActiveControl);
            grid.CMDeleteSelectRow();
            this.IsEdited = true;
            CalculateFooter();
        }

        /// <summary>
        /// The options go into the selector's own page parameters under the "SelectOption" key, the
        /// same key SelectPtype fills for the grid selector.
        /// </summary>
        protected void SetXWSelectorSelectOptions(XWSelectorEdit editor, List<BaseSelectOption> selectOptions)
        {
            editor.SelectorPageParams["SelectOption"] = selectOptions;
        }

        /// <summary>
        /// Two chained asynchronous calls: the title is fetched first, then the grid rows.
        /// onSuccess runs only after the grid has been refreshed, and not at all if the title comes
        /// back empty, because CheckError stops with the deleted-template message.
        /// </summary>
        private void LoadFormData(int id, Action onSuccess)
        {
            this.Service.GetTitleData(id, (result) =>
            {
                UIUtils.CheckError(result.Count == 0, "当前模板已被删除，请刷新后重试。");
                IHashObject title = result[0] as IHashObject;
                // The stored type maps to the two check boxes: 1 checks only assemble, 2 only
                // split, 3 both, and any other value leaves both unchecked. For example, type 3
                // yields true for both fields.
                int type = title.GetValue<int>("type");
                if (EditStatus.Equals("C"))
                {
                    // A copy starts with empty code and name, so CheckBeforeSave will not pass
                    // until the user enters new ones.
                    title[this.Form.edtUserCode.DataField] = string.Empty;
                    title[this.Form.edtFullName.DataField] = string.Empty;
                }
                title[this.Form.chkAssemble.DataField] = (type == 1 || type == 3);
                title[this.Form.chkSplit.DataField] = (type == 2 || type == 3);
                // The title is bound only after the check box and copy fields are written into it,
                // so the form shows the adjusted values.
                this.Form.DataSource = title;
                //获取表体数据
                this.Service.GetGridData(id, (result1) =>
                {
                    this.Form.grid.Refresh(result1);
                    onSuccess();
                });
            });
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/生产模板管理", false);
        }

        /// <summary>
        /// The selector button opens the item selector with no filter.
        /// </summary>
        internal void DoPtypeSelect(object sender, Galbenia.Windows.Controls.SelectorButtonClickEventArgs e)
        {
            SelectPtype(e.Edit, false);
        }

        /// <summary>
        /// Enter keeps focus in the cell and cancels the default handling. It then opens the
        /// selector with isFilter set, so typed text can narrow the list.
        /// </summary>
        internal void DoPtypeEnter(object sender, Galbenia.Windows.Controls.SelectorEnterPressEventArgs e)
        {
            e.FocusNext = false;
            SelectPtype(e.Edit, true);
            e.Cancel = true;
        }

        internal void DoPtypeChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            // Clearing the item cell replaces the whole row with a fresh row from CreateRowData.
            // This drops the item fields along with qty, rate and id, so the row no longer counts
            // as an item row when validating or packing.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString().Trim()))
            {
                this.Form.grid.ModifyRowData(e.RowIndex, this.Form.grid.CreateRowData(), true);
                this.IsEdited = true;
            }
        }

        /// <summary>
        /// 选择子件存货；当前行已有存货时不可选二级存货
        /// </summary>
        private void SelectPtype(SelectorEdit e, bool isFilter)
        {
            // The option list is chosen from the selected row. An empty row or one with no ptypeid
            // gets four options, and a row that already has an item gets three.
            List<BaseSelectOption> selectOption;
            IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid", "")))
                selectOption = new List<BaseSelectOption> { BaseSelectOption.ShowOnlyNormal, BaseSelectOption.ShowFirst, BaseSelectOption.ShowSecond, BaseSelectOption.ShowNone };
            else
                selectOption = new List<BaseSelectOption> { BaseSelectOption.ShowOnlyNormal, BaseSelectOption.ShowFirst, BaseSelectOption.ShowNone };

            HashObject parms = new HashObject();
            parms["SelectOption"] = selectOption;
            parms["vchtype"] = 0 - 2;
            // Filter parameters are sent only on Enter and only when the editor's text no longer
            // matches its value string, meaning the user typed something new. Otherwise the
            // selector opens unfiltered.
            if (e.Value.ToString() != e.Text && isFilter)
            {
                parms["filterStr"] = e.Text;
                parms["isFilter"] = true;
                parms["isEnter"] = true;
            }

            // The chosen records come back through SetPtypeColumn.
            SelectorIntf.SelectPtype(null, parms, new SelectorSelectedEventHandler(SetPtypeColumn));
        }

        void SetPtypeColumn(List<BaseInfo> records)
        {
            // The first record goes into the selected row. Each further record goes into the next
            // empty row, found by "ptypeid" starting from the selected row index. For example,
            // three records picked on row 2 fill row 2 and then the next two empty rows the grid
            // reports.
            IHashObject curData = this.Form.grid.SelectedRowData;
            int currRow = 0;
            for (int i = 0; i < records.Count; i++)
            {
                if (i > 0)
                {
                    currRow = this.Form.grid.GetNextEmptyRow(this.Form.grid.SelectedRowIndex, "ptypeid");
                    curData = this.Form.grid.CMGetRowData(currRow);
                }
                else
                {
                    currRow = this.Form.grid.SelectedRowIndex;
                }
                // A target row that already has an item keeps its data object, so its qty, rate
                // and id survive while the item fields are overwritten. A row without an item gets
                // a new object, so no leftover fields carry over.
                if (curData == null || string.IsNullOrEmpty(curData.GetValue<string>("ptypeid", "")))
                {
                    curData = new HashObject();
                }
                Ptype srcData = records[i] as Ptype;
                curData["ptypeid"] = srcData.TypeId;
                curData["pfullname"] = srcData.FullName;
                curData["pusercode"] = srcData.UserCode;
                curData["pname"] = srcData.Name;
                curData["pnamepy"] = srcData.NamePy;
                curData["parea"] = srcData.Area;
                curData["psafedaycount"] = srcData.Safedaycount;
                curData["ptype"] = srcData.Type;
                curData["pstandard"] = srcData.Standard;
                curData["unit1"] = srcData.Unit;
                curData["unit2"] = srcData.Unit2;
                curData["unit3"] = srcData.Unit3;
                curData["unitfz"] = srcData.UnitFz;
                curData["unitrate1"] = srcData.UnitRate1;
                curData["unitrate2"] = srcData.UnitRate2;
                curData["tax"] = srcData.TaxRate;
                curData["pcomment"] = srcData.Comment;
                curData["punitother"] = srcData.UnitOther;
                curData["pbrandtypename"] = srcData.BrandName;
                curData["comment1"] = srcData.Comment1;
                curData["comment2"] = srcData.Comment2;
                curData["comment3"] = srcData.Comment3;
                curData["comment4"] = srcData.Comment4;
                curData["comment5"] = srcData.Comment5;
                curData["comment6"] = srcData.Comment6;
                curData["comment7"] = srcData.Comment7;
                curData["comment8"] = srcData.Comment8;
                curData["pcostmode"] = srcData.pCostModeName;
                curData["isscan"] = srcData.isScan;
                // The barcode needs a separate service call for each selected record.
                curData["pbarcode"] = this.Service.GetBarCode(srcData.TypeId);
                
                // The chained assignment writes the same default unit id into both "nunit" and
                // "defaultunitid", and the unit name into both "unitname" and "defaultunit".
                curData["nunit"] = curData["defaultunitid"] = srcData.DefaultUnitId;
                curData["unitname"] = curData["defaultunit"] = srcData.DefaultUnit;

                // The first record uses the selected-row variant, and later records use the
                // variant that takes the row index found above.
                if (i == 0)
                    this.Form.grid.ModifySelRowDataAndAppendRow(curData);
                else
                    this.Form.grid.ModifyRowDataAndAppendRow(currRow, curData);
            }
            // Selection moves to the last row filled, and focus goes to its qty cell so the user
            // can type the quantity next.
            this.Form.grid.SelectedRowIndex = currRow;
            this.Form.grid.FocusSelectedRowColumn("qty");
            this.IsEdited = true;
        }

        internal void BtnCloseClick(object sender, System.EventArgs e)
        {
            // Without edits the page just exits. With edits, a three-button prompt asks what to
            // do: answer 0 validates and saves, 1 exits without saving, and 2 does nothing and
            // leaves the page open.
            if (IsEdited)
            {
                string message = "数据已经发生改变，是否保存？按【取消】键将不做任何处理。";
                string[] buttons = new string[3] { "     是     ", "     否     ", "取     消" };
                MessageBox.Ask(message, buttons,
                    (ok) =>
                    {
                        if (ok == 0)
                        {
                            // If validation fails, the errors are shown and the page stays open.
                            // If the save succeeds, AfterSaveSuccess decides whether the page ends
                            // or clears for the next entry.
                            if (CheckBeforeSave())
                                Save(() =>
                                    {
                                        MessageBox.Show("模板保存成功。", () =>
                                            {
                                                AfterSaveSuccess();
                                            });
                                    });
                        }
                        else if (ok == 1)
                        {
                            Exit();
                        }
                    });
            }
            else
            {
                Exit();
            }
        }

        internal void BtnSaveClick(object sender, System.EventArgs e)
        {
            // The save button follows the same validate, save, confirm and AfterSaveSuccess chain
            // as answer 0 in the close prompt.
            if (CheckBeforeSave())
            {
                Save(() =>
                {
                    MessageBox.Show("模板保存成功。", () =>
                    {
                        AfterSaveSuccess();
                    });
                });
            }
        }

        private void Exit()
        {
            // With no successful save the page closes with Close; after at least one save it ends
            // with DoOk.
            if (this.SuccessCount == 0)
                this.Form.Close();
            else
                this.Form.DoOk();
        }

        private void AfterSaveSuccess()
        {
            // The counter rises before the branch, so even in "N" mode, where the page stays open,
            // a later Exit ends through DoOk.
            this.SuccessCount += 1;
            // Only "N" keeps the page open, clearing it for another template. Every other status
            // clears IsEdited and ends the page with DoOk.
            if (!EditStatus.Equals("N"))
            {
                IsEdited = false;
                this.Form.DoOk();
            }
            else
            {
                ClearFormData();
            }
        }

        private void ClearFormData()
        {
            // NdxId goes back to 0 together with the fields, so the page no longer points at a
            // stored record.
            this.PageParams["NdxId"] = 0;
            this.Form.edtUserCode.Text = string.Empty;
            this.Form.edtFullName.Text = string.Empty;
            this.Form.edtPtype.Text = string.Empty;
            this.Form.edtSummary.Value = string.Empty;
            this.Form.chkAssemble.IsChecked = false;
            this.Form.chkSplit.IsChecked = false;
            // Detaching the grid's data removes all rows, and CalculateFooter then blanks both
            // footers.
            this.Form.grid.DataSource = null;
            this.CalculateFooter();
            // IsEdited is reset last, after all field changes, so change handlers raised while
            // clearing do not leave it set.
            IsEdited = false;
        }

        private void CalculateFooter()
        {
            // Sums qty and rate over every row that has data, and shows an empty footer for a zero
            // total. For example, rows with qty 2 and 3 and rate 40 and 60 give footers "5" and
            // "100"; an empty grid gives "" for both.
            double sumQty = 0;
            double sumRate = 0;
            for (int rowIndex = 0; rowIndex < this.Form.grid.RecordCount; rowIndex++)
            {
                if (this.Form.grid.GetRowData(rowIndex) == null) continue;
                sumQty += this.Form.grid.CMGetRowData(rowIndex).GetValue<double>("qty");
                sumRate += this.Form.grid.CMGetRowData(rowIndex).GetValue<double>("rate");
            }
            (this.Form.grid.FindColumn("qty") as XWNumberColumn).Footer = sumQty == 0 ? "" : sumQty.ToString();
            (this.Form.grid.FindColumn("rate") as XWNumberColumn).Footer = sumRate == 0 ? "" : sumRate.ToString();
        }

        /// <summary>
        /// 保存检查
        /// </summary>
        /// <returns></returns>
        private bool CheckBeforeSave()
        {
            // Every failed rule adds a message, and they are shown together at the end, so the
            // user sees all problems at once and gets false back.
            MessageComm message = new MessageComm();
            if (string.IsNullOrEmpty(this.Form.edtUserCode.Text))
                message.AddMsg("模板编号不能空。");
            if (string.IsNullOrEmpty(this.Form.edtFullName.Text))
                message.AddMsg("模板全名不能空。");
            if (string.IsNullOrEmpty(this.Form.edtPtype.Value.ToString()))
                message.AddMsg("表头存货不能空。");
            // At least one of assemble and split must be checked; both may be checked.
            if (!this.Form.chkAssemble.IsChecked && !this.Form.chkSplit.IsChecked)
                message.AddMsg("组装与拆分至少选择一个。");
            bool hasPtype = false;
            IHashObject curData;            
            double rate = 0;
            for (int rowIndex = 0; rowIndex <= this.Form.grid.RowCount - 1; rowIndex++)
            {
                // Blank rows and rows without a ptypeid are skipped, the same filter PackageXml
                // uses, so only rows that will be saved are checked. Row numbers in the messages
                // are the grid index plus one.
                if (this.Form.grid.IsEmptyRow(rowIndex)) continue;
                curData = this.Form.grid.GetRowData(rowIndex);
                if (curData == null || string.IsNullOrEmpty(curData.GetValue<string>("ptypeid", "")))
                    continue;
                hasPtype = true;
                // A quantity fails if its text is longer than 15 characters or its value is above
                // 1000000000. For example, 1000000001 fails, while 1000000000 passes this check.
                if (curData.GetValue<string>("qty", "").Length > 15 || curData.GetValue<double>("qty") > 1000000000)
                {
                    message.AddMsg(string.Format("第{0}行子件存货数量超过了系统允许的最大值。", rowIndex + 1));
                }
                if (curData.GetValue<double>("qty") <= 0)
                {
                    message.AddMsg(string.Format("第{0}行子件存货数量不能小于或等于零。", rowIndex + 1));
                }
                // Rates matter only when split is checked: each item row then needs a positive
                // rate, and the rates are summed for the total check below.
                if (this.Form.chkSplit.IsChecked && curData.GetValue<double>("rate") <= 0)
                {
                    message.AddMsg(string.Format("第{0}行子件存货金额拆分比例(%)不能小于或等于零。", rowIndex + 1));
                }
                if (this.Form.chkSplit.IsChecked)
                {
                    rate += curData.GetValue<double>("rate");
                }
            }
            if (!hasPtype)
                message.AddMsg("子件存货不能空。");
            // With split checked, the rates must add up to 100 as judged by BasicFun.IsZero on the
            // difference. For example, 60 and 40 pass, while 60 and 30 fail with a sum of 90. With
            // split unchecked, the rates are neither summed nor checked.
            if (this.Form.chkSplit.IsChecked && !BasicFun.IsZero(rate - 100))
                message.AddMsg("金额拆分比例(%)的和必须是100。");
            if (message.HasMsg())
            {
                message.ShowErrorMsg();
                return false;
            }
            return true;
        }

        private void Save(Action afterSuccess)
        {
            IHashObject data;            
            data = new HashObject();
            // The stored NdxId is sent only in "M" mode; "C" and "N" send 0.
            if (EditStatus.Equals("M"))
                data["NdxId"] = this.PageParams.GetValue<int>("NdxId");
            else
                data["NdxId"] = 0;

            data["UserCode"] = this.Form.edtUserCode.Text.Trim();
            data["FullName"] = this.Form.edtFullName.Text.Trim();
            data["PtypeId"] = this.Form.edtPtype.Value.ToString();
            data["Summary"] = this.Form.edtSummary.Text.Trim();
            data["IsAssemble"] = this.Form.chkAssemble.IsChecked;
            data["IsSplit"] = this.Form.chkSplit.IsChecked;
            // The detail rows travel as one XML string built by PackageXml, not as a list.
            data["DetailXml"] = PackageXml();            

            this.Service.SaveData(data, (result) =>
            {
                // An empty result list is success and runs afterSuccess. Otherwise each returned
                // item's "errmsg" is collected and shown together, and afterSuccess does not run.
                if (result.Count == 0)
                    afterSuccess();
                else
                {
                    MessageComm mess = new MessageComm();
                    foreach (IHashObject item in result)
                    {
                        string notError = item.GetValue<string>("errmsg");
                        mess.AddMsg(notError);
                    }
                    mess.ShowErrorMsg();
                }
            });
        }

        private string PackageXml()
        {
            // Builds one Record element per item row inside a Root element, with all values
            // inserted through string.Format. For example, one row could give <Root><Record ID="0"
            // PtypeId="x" Qty="2" Rate="50" RowNo="1" /></Root>.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            IHashObject curData;
            for (int rowIndex = 0; rowIndex <= this.Form.grid.RowCount - 1; rowIndex++)
            {
                // Same skip rule as CheckBeforeSave, so the rows sent are exactly the rows that
                // were validated.
                if (this.Form.grid.IsEmptyRow(rowIndex)) continue;
                curData = this.Form.grid.GetRowData(rowIndex);
                if (curData == null || string.IsNullOrEmpty(curData.GetValue<string>("ptypeid", ""))) continue;
                sb.Append("<Record ");
                // Each row's own "id" is sent only in "M" mode, and every other mode sends 0 for
                // each record. A copied template's rows therefore do not carry the source record's
                // row ids.
                sb.Append(string.Format("ID=\"{0}\" ", EditStatus.Equals("M") ? curData.GetValue<int>("id", 0) : 0));
                sb.Append(string.Format("PtypeId=\"{0}\" ", curData.GetValue<string>("ptypeid", "")));
                sb.Append(string.Format("Qty=\"{0}\" ", curData.GetValue<double>("qty", 0)));
                sb.Append(string.Format("Rate=\"{0}\" ", curData.GetValue<double>("rate", 0)));
                // RowNo is the grid index plus one, so skipped rows leave gaps: items in grid rows
                // 0 and 2 are sent as RowNo 1 and 3.
                sb.Append(string.Format("RowNo=\"{0}\" ", rowIndex + 1));
                sb.Append("/>");
            }
            sb.Append("</Root>");
            return sb.ToString();
        }

        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Permission is judged from the selected row's data, then the footer is recalculated
            // at the start of every edit, whether or not the edit is cancelled.
            IHashObject curData = this.Form.grid.SelectedRowData;
            if (!ColumnCanModify(e.Column, e.RowIndex, curData))
                e.Cancel = true;
            CalculateFooter();
        }

        private bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Only the item code and name columns are always editable, because they are how an
            // item is chosen. qty and rate become editable once the row has a ptypeid. Every other
            // column, including the read-only info columns added in AddPtypeColumns, is blocked.
            string field = column.DataField;
            if (field == "pusercode" || field == "pfullname")
            {
                return true;
            }
            else if (data != null && !string.IsNullOrEmpty(data.GetValue<string>("ptypeid", string.Empty))
                && (field == "qty" || field == "rate"))
            {
                return true;
            }
            return false;
        }

        internal void DoContextMenu(object sender, System.EventArgs e)
        {
            // Records which grid opened its context menu, so the row insert and delete handlers
            // act on that grid.
            this.Form.ActiveControl = (sender as DataGrid).Name;
        }

        internal void DoAfterDataBind(object sender, System.EventArgs e)
        {
            // After binding, one blank row is appended when the grid holds 15 or more rows; with
            // fewer it is left as is. For example, 14 rows get no extra row, and 15 rows get one.
            // The footer is then recalculated for the new data.
            if (!(this.Form.grid.DataSource.Count < 15))
                this.Form.grid.AppendRowData(new HashObject(), true);
            CalculateFooter();
        }

        internal void DoGridLostFocus(object sender, EventArgs e)
        {
            // Leaving the grid recalculates the totals, picking up qty or rate values typed since
            // the last recalculation.
            CalculateFooter();
        }

        internal void DoTitleChange(object sender, EventArgs e)
        {
            // Any header change marks the page edited, so closing prompts to save.
            IsEdited = true;
        }

        internal void DoChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            // A grid change counts as an edit only when the selected row already has an item, so
            // typing in an empty row does not trigger the save prompt.
            if (!string.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                IsEdited = true;
        }

        /// <summary>
        /// Adds read-only item detail columns that SetPtypeColumn fills. Each is hidden by default
        /// but listed in AllDefaultHideColumn and visible at design time, so users can choose to
        /// show it. The hidden list is taken from the grid parameter, while the columns are added
        /// to this.Form.grid; Initialize passes that same grid.
        /// </summary>
        private void AddPtypeColumns(CMXWGrid grid)
        {
            #region pname --存货简名
            TextColumn col = new TextColumn();
            col.DataField = "pname";
            col.Caption = "存货简名";
            col.ReportField = "存货简名";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region pnamepy --存货助记码
            col = new TextColumn();
            col.DataField = "pnamepy";
            col.Caption = "存货助记码";
            col.ReportField = "存货助记码";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region pbarcode --存货条码
            col = new TextColumn();
            col.DataField = "pbarcode";
            col.Caption = "存货条码";
            col.ReportField = "存货条码";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region parea --存货产地
            col = new TextColumn();
            col.DataField = "parea";
            col.Caption = "存货产地";
            col.ReportField = "存货产地";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region unit1 --基本单位
            col = new TextColumn();
            col.DataField = "unit1";
            col.Caption = "基本单位";
            col.ReportField = "基本单位";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region unit2 --辅助单位1
            col = new TextColumn();
            col.DataField = "unit2";
            col.Caption = "辅助单位1";
            col.ReportField = "辅助单位1";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region unit3 --辅助单位2
            col = new TextColumn();
            col.DataField = "unit3";
            col.Caption = "辅助单位2";
            col.ReportField = "辅助单位2";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region unitfz --辅助单位
            col = new TextColumn();
            col.DataField = "unitfz";
            col.Caption = "辅助单位";
            col.ReportField = "辅助单位";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region unitrate1 --单位关系1
            col = new TextColumn();
            col.DataField = "unitrate1";
            col.Caption = "单位关系1";
            col.ReportField = "单位关系1";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region unitrate2 --单位关系2
            col = new TextColumn();
            col.DataField = "unitrate2";
            col.Caption = "单位关系2";
            col.ReportField = "单位关系2";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region pcomment --存货备注
            col = new TextColumn();
            col.DataField = "pcomment";
            col.Caption = "存货备注";
            col.ReportField = "存货备注";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region psafedaycount--安全库存天数
            col = new TextColumn();
            col.DataField = "psafedaycount";
            col.Caption = "安全库存天数";
            col.ReportField = "安全库存天数";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region punitother --副单位
            col = new TextColumn();
            col.DataField = "punitother";
            col.Caption = "副单位";
            col.ReportField = "副单位";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region pcostmode --存货成本计价
            col = new TextColumn();
            col.DataField = "pcostmode";
            col.Caption = "存货成本计价";
            col.ReportField = "存货成本计价";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region pbrandtypename --品牌
            col = new TextColumn();
            col.DataField = "pbrandtypename";
            col.Caption = "品牌";
            col.ReportField = "品牌";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment1 --存货备用1
            col = new TextColumn();
            col.DataField = "comment1";
            col.Caption = "存货备用1";
            col.ReportField = "存货备用1";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment2 --存货备用2
            col = new TextColumn();
            col.DataField = "comment2";
            col.Caption = "存货备用2";
            col.ReportField = "存货备用2";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment3 --存货备用3
            col = new TextColumn();
            col.DataField = "comment3";
            col.Caption = "存货备用3";
            col.ReportField = "存货备用3";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment4 --存货备用4
            col = new TextColumn();
            col.DataField = "comment4";
            col.Caption = "存货备用4";
            col.ReportField = "存货备用4";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment5 --存货备用5
            col = new TextColumn();
            col.DataField = "comment5";
            col.Caption = "存货备用5";
            col.ReportField = "存货备用5";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment6 --存货备用6
            col = new TextColumn();
            col.DataField = "comment6";
            col.Caption = "存货备用6";
            col.ReportField = "存货备用6";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment7 --存货备用7
            col = new TextColumn();
            col.DataField = "comment7";
            col.Caption = "存货备用7";
            col.ReportField = "存货备用7";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion

            #region comment8 --存货备用8
            col = new TextColumn();
            col.DataField = "comment8";
            col.Caption = "存货备用8";
            col.ReportField = "存货备用8";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            this.Form.grid.Columns.Add(col);
            #endregion
        }

        /// <summary>
        /// Backing field for SuccessCount; starts at 0 and is raised only by AfterSaveSuccess.
        /// </summary>
        private int _successCount;

        /// <summary>
        /// True while the page has unsaved changes. Edit handlers set it; loading, clearing and a
        /// save that ends the page clear it. BtnCloseClick reads it to decide whether to prompt.
        /// </summary>
        private bool IsEdited;

        /// <summary>
        /// Backing field for EditStatus; read with Equals in several places, so it is expected to
        /// be set by Initialize before any save or load callback runs.
        /// </summary>
        private string _editStatus;

        internal void DoFormLoaded(object sender, System.EventArgs e)
        {
            // Clears any edit flag raised while the form was being built and bound. The
            // asynchronous load started by EditStatus can still set the flag afterwards, as it
            // does for "C".
            IsEdited = false;
        }

        #region 构造方式

        /// <summary>
        /// Builds the action around an existing form.
        /// </summary>
        public ProduceModelEditorAction(ProduceModelEditorForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Builds the action without a form; CreateForm supplies the layout.
        /// </summary>
        public ProduceModelEditorAction() : base()
        {
        }

        protected override ProduceModelEditorForm CreateForm()
        {
            // The form layout is read from the gaml file at this relative path.
            return GamlReader.LoadForm<ProduceModelEditorForm>(@"StockManage/Report/ProduceModelEditor.gaml");
        }

        #endregion

    }
}
