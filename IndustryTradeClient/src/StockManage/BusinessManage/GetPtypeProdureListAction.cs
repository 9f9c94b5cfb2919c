/*
 * Drives a page for choosing product assembly and split templates. Template rows are loaded into a
 * grid through Service.GetTemplateData, filtered by PageParams. PageParams keys "custom1",
 * "custom2", "ptypeid", "comment" and "type" are the query state that each reload sends and that
 * the condition dialog and type combo rewrite. Users edit a per-row "qty" column, and can fill or
 * clear it through the grid's popup menu. Templates are added, modified or deleted through modal
 * editors, and the grid is reloaded after each change. Choosing templates turns rows into result
 * objects. When Service.CheckIniOver is true, the cost-calculation dialog runs first; the form
 * then closes and OnSelected receives the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient;
using Carpa.Net;
using CommonClient.CostCalculate;
using IndustryTradeClient.StockManage.Report;
using IndustryTradeServer.StockManage.BusinessManage.Proxy;

namespace IndustryTradeClient.StockManage.BusinessManage
{
    /// <summary>
    /// Page action pairing the template list form with its service proxy; the handlers marked
    /// internal are wired to the form's buttons and grid events.
    /// </summary>
    public class GetPtypeProdureListAction : PageAction<GetPtypeProdureListForm, GetPtypeProdureListServiceProxy>
    {
        private IHashObject queryParams = new HashObject();

        public GetPtypeProdureListAction(GetPtypeProdureListForm form)
            : base(form)
        {
        }

        public GetPtypeProdureListAction()
        {
        }

        protected override GetPtypeProdureListForm CreateForm()
        {
            // The form layout comes from a gaml file, so the controls used below (grid, cmbType,
            // the buttons) must exist in that file.
            return GamlReader.LoadForm<GetPtypeProdureListForm>("StockManage/BusinessManage/GetPtypeProdureList.gaml");
        }

        /// <summary>
        /// Callback raised with the chosen templates. Each entry carries "tempId", "ptypeId",
        /// "typeId", "summary" and "qty", built by RowDataToResult. It is checked for null before
        /// every call, so a caller may leave it unset.
        /// </summary>
        public ProduceListHandler OnSelected;

        public override void Initialize()
        {
            // Button rights are applied before the grid's popup menu and refresh events are
            // hooked.
            base.Initialize();
            this.SetBtnRight();
            this.Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
            this.Form.grid.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoaded);
            this.Form.grid.RefreshMenuClick += new EventHandler(DoRefresh);
        }

        private void SetBtnRight()
        {
            string result = Service.GetProductTemplateStringLimit();
            // With no limit string, the buttons keep whatever visibility the gaml layout gives
            // them.
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            // The parsed rights decide, one flag per button, whether add, modify, delete,
            // calculation and material-shortage calculation are shown.
            PowerDetailRelations powerDetail = CommonFunc.GetDetailLimit(result);

            this.Form.btnAdd.IsVisible = powerDetail.Detail[FuncDetailPowers.A];
            this.Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.M];
            this.Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.D];
            this.Form.btnCalc.IsVisible = powerDetail.Detail[FuncDetailPowers.ProductCalc];
            this.Form.btnMaterialShortCalc.IsVisible = powerDetail.Detail[FuncDetailPowers.LackMaterialCalc];
        }

        /// <summary>
        /// Appends the three quantity menu items every time the menu loads. Whether they are shown
        /// is decided afterwards in DoMainGridPopopMenuLoaded.
        /// </summary>
        private void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem menuFillAll = new MenuItem();
            menuFillAll.Text = "整列填充";
            menuFillAll.Click += new EventHandler(DoFillAllColumns);
            e.PopupMenu.Items.Add(menuFillAll);

            MenuItem menuFillEmpty = new MenuItem();
            menuFillEmpty.Text = "空白填充";
            menuFillEmpty.Click += new EventHandler(DoFillEmptyColumns);
            e.PopupMenu.Items.Add(menuFillEmpty);

            MenuItem menuClearAll = new MenuItem();
            menuClearAll.Text = "整列清空";
            menuClearAll.Click += new EventHandler(DoClearAllColumns);
            e.PopupMenu.Items.Add(menuClearAll);
        }

        /// <summary>
        /// Copies the selected row's qty into every other row. For example, if the selected row has
        /// 5 and the other rows have 0 and 3, both become 5. A zero qty on the selected row does
        /// nothing.
        /// </summary>
        internal virtual void DoFillAllColumns(object sender, EventArgs e)
        {
            IHashObject data = this.Form.grid.SelectedRowData;
            if (data == null)
            {
                return;
            }
            double qty = data.GetValue<double>("qty", 0);
            if (!BasicFun.IsZero(qty))
            {
                for (int i = 0; i <= this.Form.grid.RowCount - 1; i++)
                {
                    // The source row is skipped because it already holds the value.
                    if (i == this.Form.grid.SelectedRowIndex)
                        continue;
                    // Errors are swallowed per row, so one bad row does not stop the rest from
                    // being filled.
                    try
                    {
                        IHashObject gridData = this.Form.grid.GetRowData(i) as IHashObject;
                        if (gridData == null)
                        {
                            continue;
                        }
                        gridData["qty"] = qty;
                        this.Form.grid.ModifyRowData(i, gridData);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Like DoFillAllColumns, but only rows whose qty is zero are filled. With 5 selected and
        /// other rows at 0 and 3, the result is 5 and 3.
        /// </summary>
        internal virtual void DoFillEmptyColumns(object sender, EventArgs e)
        {
            IHashObject data = this.Form.grid.SelectedRowData;
            if (data == null)
            {
                return;
            }
            double qty = data.GetValue<double>("qty", 0);
            if (!BasicFun.IsZero(qty))
            {
                for (int i = 0; i <= this.Form.grid.RowCount - 1; i++)
                {
                    if (i == this.Form.grid.SelectedRowIndex)
                        continue;
                    try
                    {
                        IHashObject gridData = this.Form.grid.GetRowData(i) as IHashObject;
                        if (gridData == null || !BasicFun.IsZero(gridData.GetValue<double>("qty", 0)))
                        {
                            continue;
                        }
                        gridData["qty"] = qty;
                        this.Form.grid.ModifyRowData(i, gridData);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Sets every non-zero qty to 0, the selected row included. It does not depend on a
        /// selection; rows already at zero are not rewritten.
        /// </summary>
        internal virtual void DoClearAllColumns(object sender, EventArgs e)
        {
            for (int i = 0; i <= this.Form.grid.RowCount - 1; i++)
            {
                try
                {
                    IHashObject gridData = this.Form.grid.GetRowData(i) as IHashObject;
                    if (gridData == null || BasicFun.IsZero(gridData.GetValue<double>("qty", 0)))
                    {
                        continue;
                    }
                    gridData["qty"] = 0;
                    this.Form.grid.ModifyRowData(i, gridData);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The three quantity items start hidden and disabled. They are shown only when some grid
        /// row has a "ptypeid" and the focused column is "qty".
        /// </summary>
        private void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Text == "整列填充" || item.Text == "空白填充" || item.Text == "整列清空")
                {
                    item.IsEnabled = false;
                    item.IsVisible = false;
                    #region 判断在该行中是否存在数据，如果不存在，不显示右键功能
                    try
                    {
                        // If the check throws, the item simply stays hidden.
                        if (!this.CheckHasData())
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        continue;
                    }
                    #endregion
                    if (this.Form.grid.FocusedColumn != null && this.Form.grid.FocusedColumn.DataField == "qty")
                    {
                        item.IsEnabled = true;
                        item.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否存在模板
        /// </summary>
        private bool CheckHasData()
        {
            // Scans the records and stops at the first row that has a non-empty "ptypeid".
            bool hasData = false;
            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                //当是数据行，并且存在模板时才执行
                if (this.Form.grid.CMGetRowData(i) != null
                    && !String.IsNullOrEmpty(this.Form.grid.CMGetRowData(i).GetValue<string>("ptypeid")))
                {
                    hasData = true;
                    break;
                }
            }
            return hasData;
        }

        /// <summary>
        /// Collects every multi-selected row with a positive "prid". If there are none, it falls
        /// back to the single selected row, and with nothing valid it returns without closing.
        /// </summary>
        internal void DoSelected(object sender, EventArgs e)
        {
            var iniOver = Service.CheckIniOver();
            HashObjectList result = new HashObjectList();
            foreach (IHashObject it in (IEnumerable)this.Form.grid.SelectedItems)
            {
                if (it == null || it.GetValue<int>("prid").ToInt32() <= 0)
                {
                    continue;
                }
                result.Add(RowDataToResult(it));
            }
            if (result.Count == 0)
                result = GetSelectedRowData();
            if (result.Count == 0)
                return;
            // When the service reports that initial setup is over, closing the form and raising
            // OnSelected is deferred until the cost-calculation dialog closes.
            if (iniOver)
            {
                CostCalc(result, () =>
                {
                    this.Form.DoOk();
                    if (OnSelected != null)
                        OnSelected(result);
                });
            }
            else
            {
                this.Form.DoOk();
                if (OnSelected != null)
                    OnSelected(result);
            }
        }

        /// <summary>
        /// Same completion path as DoSelected, but only the double-clicked selected row is used.
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            var iniOver = Service.CheckIniOver();
            var result = GetSelectedRowData();
            if (result.Count == 0)
                return;
            if (iniOver)
            {
                CostCalc(result, () =>
                {
                    this.Form.DoOk();
                    if (OnSelected != null)
                        OnSelected(result);
                }
                    );
            }
            else
            {
                this.Form.DoOk();
                if (OnSelected != null)
                    OnSelected(result);
            }
        }

        /// <summary>
        /// Returns an empty list when there is no selected row or its "prid" is not positive, so
        /// callers test Count instead of null.
        /// </summary>
        private HashObjectList GetSelectedRowData()
        {
            var result = new HashObjectList();
            IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null || rowData.GetValue<int>("prid").ToInt32() <= 0)
                return result;
            result.Add(RowDataToResult(rowData));
            return result;
        }

        /// <summary>
        /// Maps grid keys to result keys: "prid" becomes "tempId" and "prptypeid" becomes
        /// "ptypeId".
        /// </summary>
        private IHashObject RowDataToResult(IHashObject rowData)
        {
            var data = new HashObject();
            data["tempId"] = rowData.GetValue<int>("prid").ToInt32();
            data["ptypeId"] = rowData.GetValue<string>("prptypeid");

            // The type is read from the combo, not from the row, so every result in one selection
            // gets the same typeId. Only 1 (assembly) and 2 (split) pass the check.
            int type = int.Parse(this.Form.cmbType.Value.ToString());
            UIUtils.CheckError(type != 1 && type != 2, "模板数据有误，不能生成为组装/拆分单。");
            string typeName = "";
            if (type == 1)
                typeName = "组装";
            else
                typeName = "拆分";

            data["typeId"] = type;
            // The summary names the operation and the template, for example "调用组装模板：【Name(Code)】"
            // when fullname is Name and usercode is Code.
            data["summary"] = string.Format("调用{0}模板：【{1}({2})】",
                typeName,
                rowData.GetValue<string>("prfullname"),
                rowData.GetValue<string>("prusercode"));

            data["qty"] = rowData.GetValue<double>("qty");
            return data;
        }

        /// <summary>
        /// Builds a comma-separated "PTypeId" list for the cost-calculation report and runs DoAfter
        /// once that report's form closes. Callers pass only non-empty lists, because the leading
        /// separator is later cut off by position.
        /// </summary>
        private void CostCalc(HashObjectList needCalcData, Action DoAfter)
        {
            var param = new HashObject();
            param["PTypeId"] = string.Empty;
            foreach (IHashObject i in needCalcData)
            {
                if (i.GetValue<int>("typeId") == 1)
                {
                    // For assembly templates, the server returns the product type ids for the
                    // template. Its last character is dropped before the ids are appended.
                    var ptypeIdList = Service.GetPtypeForCalcCost(i.GetValue<int>("tempId"));
                    param["PTypeId"] += "," + ptypeIdList.Substring(0, ptypeIdList.Length - 1);
                }
                else
                {
                    param["PTypeId"] += "," + i.GetValue<string>("ptypeId");
                }
            }
            // Removes the leading comma added by the loop. For example, two split rows with
            // ptypeIds "7" and "9" give ",7,9", which becomes "7,9".
            param["PTypeId"] = param.GetValue<string>("PTypeId").Substring(1, param.GetValue<string>("PTypeId").Length - 1);

            var form = new ReportCostCalculateAction();
            form.PageParams = param;
            form.ExecuteModal();
            form.Form.Closed += (a, b) =>
            {
                DoAfter();
            };
        }

        /// <summary>
        /// Seeds the condition dialog with the current query state, using empty strings and type 1
        /// when a key is absent.
        /// </summary>
        internal void DoQueryCond(object sender, EventArgs e)
        {
            var temp = new TBasicParams();
            temp.ModeNum = base.PageParams.GetValue<string>("custom1", "");
            temp.ModeNam = base.PageParams.GetValue<string>("custom2", "");
            temp.PTypeId = base.PageParams.GetValue<string>("ptypeid", "");
            temp.Comment = base.PageParams.GetValue<string>("comment", "");
            temp.EState = base.PageParams.GetValue<int>("type", 1);
            ReportQueryCondition condition = new ReportQueryCondition(temp);
            LoadMenu(condition.GetPtypeProdureListCondition());
        }

        /// <summary>
        /// Needs a selected row with a non-zero "prid", and the server must confirm it is an
        /// assembly template that still exists.
        /// </summary>
        internal void DoCalc(object sender, EventArgs e)
        {
            IHashObject data = this.Form.grid.SelectedRowData;
            if (data == null)
            {
                return;
            }
            int id = data.GetValue<int>("prid").ToInt32();
            if (id == 0)
            {
                return;
            }
            UIUtils.CheckError(!Service.CheckPtypeProdure(id), "你选择的模板不是组装模板或者已经被其他用户删除，请重新选择。");
            // The quantity-calculation page receives the template id and the row's "ptypeid".
            ProductCAlcQtyAction calcQty = new ProductCAlcQtyAction();
            calcQty.PageParams["id"] = id;
            calcQty.PageParams["ptypeid"] = data.GetValue<string>("ptypeid");
            calcQty.Form.ShowModal();
        }

        /// <summary>
        /// Mode "N" with NdxId 0 opens the editor for a new template.
        /// </summary>
        internal void DoAdd(object sender, EventArgs e)
        {
            IHashObject queryParam = new HashObject();
            queryParam["Mode"] = "N";
            queryParam["NdxId"] = 0;
            ShowModelManagePage(queryParam);
        }

        /// <summary>
        /// Works on the selected row only, and returns quietly when that row has no "prid".
        /// </summary>
        internal void DoModify(object sender, EventArgs e)
        {
            if (this.Form.grid.RecordCount == 0)
            {
                return;
            }
            if (this.Form.grid.SelectedRowData != null)
            {
                HashObject data = this.Form.grid.SelectedRowData as HashObject;
                if (data.GetValue<int>("prid", 0) == 0)
                {
                    return;
                }
                // If the template was removed elsewhere, the user is told and the grid is reloaded
                // after the message instead of opening the editor.
                if (!Service.CheckModelIsExists(data.GetValue<int>("prid")))
                {
                    MessageBox.Show("该模板已被删除，不能修改。",
                        () =>
                        {
                            Service.GetTemplateData(this.PageParams, (IList result) =>
                            {
                                this.Form.grid.DataSource = result;
                            });
                        });
                    return;
                }
                // Mode "M" with the template id opens the editor on an existing template.
                IHashObject queryParam = new HashObject();
                queryParam["Mode"] = "M";
                queryParam["NdxId"] = data.GetValue<int>("prid"); // 产品组装拆分ID
                ShowModelManagePage(queryParam);
            }
        }

        /// <summary>
        /// Deletes the templates chosen by GetSelectID after confirmation. The callbacks chain in
        /// order: delete, success message, then reload of the grid.
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            if (this.Form.grid.RecordCount == 0)
            {
                return;
            }
            List<int> selectedId = GetSelectID();
            if (selectedId.Count == 0)
            {
                return;
            }
            MessageBox.ConfirmOk("你确认要删除选中模板吗？删除后将不能恢复。",
                () => this.Service.DelProductAssemble(selectedId,
                    result => MessageBox.Show("删除模板成功。", () => this.Service.GetTemplateData(PageParams,
                        result1 => this.Form.grid.DataSource = result1))));
        }

        /// <summary>
        /// Same selection rule as DoSelected: multi-selected rows with a positive "prid" first,
        /// otherwise the single selected row if its "prid" is non-zero.
        /// </summary>
        private List<int> GetSelectID()
        {
            List<int> selectedId = new List<int>();
            foreach (IHashObject it in (IEnumerable)this.Form.grid.SelectedItems)
            {
                if (it == null || it.GetValue<int>("prid").ToInt32() <= 0)
                {
                    continue;
                }
                selectedId.Add(it.GetValue<int>("prid").ToInt32());
            }
            if (selectedId.Count == 0)
            {
                HashObject rowData = this.Form.grid.SelectedRowData as HashObject;
                if (rowData == null)
                {
                    return selectedId;
                }
                int id = rowData.GetValue<int>("prid").ToInt32();
                if (id == 0)
                {
                    return selectedId;
                }
                selectedId.Add(id);
            }
            return selectedId;
        }

        /// <summary>
        /// Reloads the grid with the current PageParams; the grid's refresh menu is also wired
        /// here.
        /// </summary>
        internal void DoRefresh(object sender, EventArgs e)
        {
            this.Service.GetTemplateData(this.PageParams, result =>
            {
                this.Form.grid.DataSource = result;
            });
        }

        /// <summary>
        /// Opens the query-condition dialog. When it confirms, its values are copied into
        /// PageParams and the grid is reloaded.
        /// </summary>
        private void LoadMenu(Condition pageParam)
        {
            var queryform = new BaseQueryFormAction(pageParam);
            queryform.Form.ShowModal();
            queryform.Form.Ok += (object sender, CancelEventArgs e) =>
            {
                this.PageParams["custom1"] = queryform.Form.PageParams["ModeNum"];
                this.PageParams["custom2"] = queryform.Form.PageParams["ModeNam"];
                this.PageParams["ptypeid"] = queryform.Form.PageParams["PTypeId"];
                this.PageParams["comment"] = queryform.Form.PageParams["Comment"];
                // EState is written to both the "type" parameter and the type combo, so later
                // selections build results with the queried type.
                this.PageParams["type"] = this.Form.cmbType.Value = queryform.Form.PageParams["EState"];
                this.Service.GetTemplateData(this.PageParams, result =>
                {
                    this.Form.grid.DataSource = result;
                });
            };
        }

        /// <summary>
        /// Remembers the selected row index before opening the template editor, so the selection
        /// can be restored after the reload that follows its Ok.
        /// </summary>
        private void ShowModelManagePage(IHashObject queryP)
        {
            int selectIndex = this.Form.grid.SelectedRowIndex;
            ProduceModelEditorAction mm = new ProduceModelEditorAction();
            mm.PageParams = queryP;
            mm.ExecuteModal();
            mm.Form.Ok += (senderO, eO) =>
            {
                this.Service.GetTemplateData(this.PageParams, result =>
                {
                    this.Form.grid.DataSource = result;
                    // The old index is kept when it is still in range. If rows were removed and it
                    // now points past the end, selection moves to row 0; with no rows nothing is
                    // selected. For example, index 4 with 3 rows left becomes 0.
                    if (this.Form.grid.RecordCount == 0)
                        selectIndex = -1;
                    else if (selectIndex > this.Form.grid.RecordCount - 1)
                        selectIndex = 0;
                    if (selectIndex >= 0)
                        this.Form.grid.SelectedRowIndex = selectIndex;
                    // In mode "C" the last row is selected instead, where the newly created row is
                    // expected.
                    if (queryP.GetValue<string>("Mode").Equals("C"))
                        this.Form.grid.SelectedRowIndex = this.Form.grid.RecordCount - 1;
                });
            };
        }

        internal void DoClose(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// 生产短缺计算
        /// </summary>
        internal void DoMaterialShortCalc(object sender, EventArgs e)
        {
            IHashObject data = this.Form.grid.SelectedRowData;
            if (data == null)
            {
                return;
            }
            int id = data.GetValue<int>("prid").ToInt32();
            if (id == 0)
            {
                return;
            }
            UIUtils.CheckError(!Service.CheckPtypeProdure(id), "你选择的模板不是组装模板或者已经被其他用户删除，请重新选择。");
            double produceQty = data.GetValue<double>("qty");
            MaterialShortCalcAction materialShort = new MaterialShortCalcAction();
            materialShort.PageParams["id"] = id;
            materialShort.PageParams["ProduceQty"] = produceQty;
            materialShort.PageParams["ptypeid"] = data.GetValue<string>("ptypeid");
            materialShort.Form.ShowModal();
        }

        /// <summary>
        /// Stores the combo value as the "type" query parameter and reloads; RowDataToResult also
        /// reads this combo.
        /// </summary>
        internal void DoTypeChange(object sender, EventArgs e)
        {
            this.PageParams["type"] = this.Form.cmbType.Value;
            this.Service.GetTemplateData(this.PageParams, result =>
            {
                this.Form.grid.DataSource = result;
            });
        }

        /// <summary>
        /// Cancels the edit unless ColumnCanModify allows it.
        /// </summary>
        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            if (!ColumnCanModify(e))
                e.Cancel = true;
        }

        /// <summary>
        /// Only the "qty" and "selected" columns are editable, and only on rows with a non-zero
        /// "prid"; blank rows stay read-only.
        /// </summary>
        private bool ColumnCanModify(DataGridCellBeginEditEventArgs e)
        {
            if (e.RowData == null || (e.RowData as HashObject).GetValue<int>("prid", 0) == 0)
                return false;
            string columnName = e.Column.DataField;
            if (columnName == "qty" || columnName == "selected")
                return true;
            return false;
        }

        internal void DoGridLoaded(object sender, EventArgs e)
        {
            // When a non-zero "VchType" is passed in, the grid's row limit is set to the rows
            // already loaded, so it cannot grow beyond them.
            if (base.PageParams.GetValue<int>("VchType", 0) != 0)
                this.Form.grid.MaxRowCount = this.Form.grid.RecordCount;
        }

    }
}
