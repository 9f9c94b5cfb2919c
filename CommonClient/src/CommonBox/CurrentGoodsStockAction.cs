/*
 * Shows current stock for the goods on a bill's rows and lets the user edit bill quantities, then
 * writes those quantities back into the bill. ReadData turns the bill rows into XML and asks the
 * service for stock figures, which fill the local grid. Each stock row's rowno is the index of its
 * source row in BillGrid, and the write-back relies on that. Rows deleted here are only recorded
 * in DeleteRowList. They are removed from the bill when OK runs WriteBackToBill; Close discards
 * both the edits and the deletions. BillGrid, BillGridData and the flags must be set before
 * Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using CommonServer.CommonBox.Proxy;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa;
using ClientCommonLibrary.Bills.BillsCalc;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.CommonBox
{
    /// <summary>
    /// 当前库存量
    /// </summary>

    public class CurrentGoodsStockAction : PageAction<CurrentGoodsStockForm, CurrentGoodsStockServiceProxy>
    {
        /// <summary>
        /// 传递给XML的字段
        /// </summary>
        private const string XMLFields = ";ROWNO;UNIT;PTYPEID;KTYPEID;FTYPEID;STYPEID;C3TYPEID;C4TYPEID;BLOCKNO;PRODATE;QTY;";
        /// <summary>
        /// 打开当前库存量前的窗体中的表格,用于返回数据给窗体
        /// </summary>
        public CMXWGrid BillGrid;
        /// <summary>
        /// 单据中的表格的ItemsSource数据集合,主要获取其中的商品编号和仓库编号,通过这两个编号来搜索当前指定商品在指定仓库中的库存量
        /// </summary>
        public System.Collections.IList BillGridData;
        /// <summary>
        /// 单据是否只读,设置Grid控件的ReadOnly属性,并禁用【确定】按钮
        /// </summary>
        public bool BillReadOnly;
        /// <summary>
        /// 单据是否允许打印,设置Grid控件的AllowExport属性
        /// </summary>
        public bool BillCanPrint;
        /// <summary>
        /// 回写数量时按数量设置价格
        /// </summary>
        public TSetPtypePriceByQty SetPtypePriceByQty;


        /// <summary>
        /// Holds the rowno values of rows deleted in the stock grid, which are the bill grid
        /// indices to delete on OK; the list can hold the same index twice.
        /// </summary>
        List<int> DeleteRowList = new List<int>();


        /// <summary>
        /// 初始化Action,参数为Form
        /// </summary>
        /// <param name="form"></param>
        public CurrentGoodsStockAction(CurrentGoodsStockForm form)
            : base(form)
        { }
        public CurrentGoodsStockAction()
        { }


        /// <summary>
        /// 创建Form
        /// </summary>
        /// <returns>返回创建好的Form</returns>
        protected override CurrentGoodsStockForm CreateForm()
        {
            // Loads the form layout from the gaml resource; the form's InitializeAction then binds
            // its controls and wires them to this action.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CurrentGoodsStockForm>("CommonBox/CurrentGoodsStock.gaml");
        }


        /// <summary>
        /// 初始化Form和数据.
        /// </summary>
        /// 
        public override void Initialize()
        {
            // Form settings are applied before ReadData, so they are in place by the time the
            // service callback fills the grid.
            base.Initialize();
            //初始化Form
            InitForm();
            ReadData();
        }
        private void InitForm()
        {
            //单据是否为只读
            Form.btnOK.IsEnabled = !BillReadOnly;
            // When read-only, OK is disabled, so WriteBackToBill can never run and the bill is
            // left unchanged.
            Form.grid.IsReadOnly = BillReadOnly;

            //是否允许打印
            Form.grid.AllowExport = BillCanPrint;
            //单据数量字段的明细和小计
            (Form.grid.FindColumn("billqty") as XWNumberColumn).AllowSummary = ((bool)ServerContext["NeedShowSumQty"]);
            (Form.grid.FindColumn("stockqty") as XWNumberColumn).AllowSummary = ((bool)ServerContext["NeedShowSumQty"]);
            (Form.grid.FindColumn("virtualqty") as XWNumberColumn).AllowSummary = ((bool)ServerContext["NeedShowSumQty"]);
            (Form.grid.FindColumn("stockqtyother") as XWNumberColumn).AllowSummary = ((bool)ServerContext["NeedShowSumQty"]);
            // Menu items are added while the popup is loading and shown or hidden once it has
            // loaded, so both handlers are needed.
            Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
            Form.grid.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoaded);
            // The column list and key fields are passed as text to
            // CommonFunc.SetGridDefaultColumns.
            CommonFunc.SetGridDefaultColumns(Form.grid, "单位,单据数量,库存数量,虚拟库存数量", "ptypeid,ktypeid");
        }

        void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // A read-only bill gets no delete or fill items at all.
            if (!BillReadOnly)
            {
                var blister = new MenuItem();

                blister.Text = "删除一行";
                blister.BeginGroup = true;
                blister.Click += new EventHandler(DoDeleteOneRow);
                e.PopupMenu.Items.Add(blister);

                blister = new MenuItem();
                blister.Text = "整列填充";
                blister.BeginGroup = true;
                blister.Click += new EventHandler(DoFillColumn);
                e.PopupMenu.Items.Add(blister);

                blister = new MenuItem();
                blister.Text = "空白填充";
                blister.BeginGroup = false;
                blister.Click += new EventHandler(DoFillEmptyColumn);
                e.PopupMenu.Items.Add(blister);

                blister = new MenuItem();
                blister.Text = "整列清空";
                blister.BeginGroup = false;
                blister.Click += new EventHandler(DoClearColumn);
                e.PopupMenu.Items.Add(blister);
            }
        }



        void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // With no focused column, every item stays visible.
            if (Form.grid.FocusedColumn == null)
                return;
            foreach (MenuItem blister in e.PopupMenu.Items)
            {
                if (blister.Text == "空白填充" || blister.Text == "整列清空" || blister.Text == "整列填充")
                {
                    if (Form.grid.FocusedColumn != null)
                    {
                        // The three column-fill items apply only to billqty; on any other column
                        // they are disabled and hidden, but the delete-row item is left alone.
                        if (Form.grid.FocusedColumn.DataField == "billqty")
                        {
                            blister.IsEnabled = true;
                            blister.IsVisible = true;
                           
                        }
                        else
                        {
                            blister.IsEnabled = false;
                            blister.IsVisible = false;
                        }
                    }

                      
                }
            }

        }
      
        internal virtual void DoDeleteOneRow(object sender, System.EventArgs e)
        {
            var r = Form.grid.SelectedRowData;
            if (r != null)
            {
                // Only the bill row index is recorded here; the bill itself is not touched until
                // WriteBackToBill.
                DeleteRowList.Add(r.GetValue<int>("rowno"));
                Form.grid.DeleteRow(Form.grid.SelectedRowIndex);
            }
        }

        internal virtual void DoFillColumn(object sender, System.EventArgs e)
        {
            string field = Form.grid.FocusedColumn.DataField;
            if (Form.grid.SelectedRowData == null)
                return;
            double val = Form.grid.SelectedRowData.GetValue<double>(field, 0d);
            // Values within 1e-09 of zero count as empty, so filling from an empty cell does
            // nothing. If the selected row's billqty is 5, every row's billqty becomes 5.
            if (Math.Abs(val) > 1e-09)
            {
                for (int row = 0; row <= Form.grid.RowCount - 1; row++)
                {
                    var r = Form.grid.CMGetRowData(row);
                    if (r == null)
                        continue;
                    r[field] = val;

                    Form.grid.ModifyRowData(row, r, true);
                }
            }
        }


        internal virtual void DoFillEmptyColumn(object sender, System.EventArgs e)
        {
            string field = Form.grid.FocusedColumn.DataField;
            if (Form.grid.SelectedRowData == null)
                return;
            double val = Form.grid.SelectedRowData.GetValue<double>(field, 0d);
            if (Math.Abs(val) > 1e-09)
            {
                for (int row = 0; row <= Form.grid.RowCount - 1; row++)
                {
                    var r = Form.grid.CMGetRowData(row);
                    if (r == null)
                        continue;
                    var t = r.GetValue<double>(field, 0d);
                    // Only empty cells are filled: with rows 5, 0, 3 and 5 selected, the result is
                    // 5, 5, 3.
                    if (Math.Abs(t) <= 1e-09)
                    {
                        r[field] = val;
                        Form.grid.ModifyRowData(row, r, true);
                    }
                }
            }
        }

        internal virtual void DoClearColumn(object sender, System.EventArgs e)
        {
            string field = Form.grid.FocusedColumn.DataField;
            for (int row = 0; row <= Form.grid.RowCount - 1; row++)
            {
                var r = Form.grid.CMGetRowData(row);
                if (r == null)
                    continue;

                // Unlike the fill actions, clearing needs no selected row and sets every row's
                // value to 0.
                r[field] = 0;
                Form.grid.ModifyRowData(row, r, true);
            }
        }


        /// <summary>
        /// 将商品列表中的数据合并到XML中
        /// </summary>
        /// <param name="ptypeList">商品列表</param>
        /// <returns>返回根据列表中数据生成的XML</returns>
        private string GetXMLFromList(System.Collections.IList ptypeList)
        {
            // Produces a Root element with one Record per item. A list holding items that are not
            // HashObject throws InvalidCastException in the foreach.
            string XML = "<Root>";
            string hasAttr;
            foreach (HashObject item in ptypeList)
            {
                hasAttr = ";";
                // Empty qty and unit are set on the bill's own row objects, not on a copy, so the
                // defaults of 0 and 1 stay on them.
                if (string.IsNullOrEmpty(item.GetValue<string>("qty", "")))
                    item["qty"] = 0;
                if (string.IsNullOrEmpty(item.GetValue<string>("unit", "")))
                    item["unit"] = 1;
                XML += "<Record ";
                foreach (string key in item.Keys)
                {
                    // Keys are matched without regard to case against XMLFields, and hasAttr keeps
                    // each attribute to one per record. Keys ptypeid, PTYPEID and price give a
                    // single PTYPEID attribute, and price is dropped.
                    if ((hasAttr.IndexOf(";" + key.ToUpper() + ";") < 0) && (XMLFields.IndexOf(";" + key.ToUpper() + ";") >= 0))
                    {
                        hasAttr = hasAttr + key.ToUpper() + ";";
                        // A null value is written as an empty attribute.
                        XML += string.Format("{0}=\"{1}\" ", key.ToUpper(), ReplaceSpecialChar(item.GetValue<string>(key) ?? ""));
                    }   
                }
                XML += "/>";
            }
            XML += "</Root>";
            return XML;            
        }

        private string ReplaceSpecialChar(string AText)
        {
            // The ampersand is replaced first; otherwise the ampersands in the entities added by
            // the later replacements would be escaped again.
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("\"", "&quot;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        private void ReadData()
        {
            // With no bill rows, no request is made and the grid stays empty.
            if ((BillGridData == null) || (BillGridData.Count == 0))
                return;
            IHashObject ho = new HashObject();
            ho["PtypeInfoXML"] = GetXMLFromList(BillGridData);
            ho["OperatorID"] = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorId;
            Service.GetData(ho, delegate(System.Collections.IList result)
            {
                // The grid is filled in the service callback, not before GetData returns.
                Form.grid.DataSource = result;
                // MaxRowCount is set to the number of returned rows.
                Form.grid.MaxRowCount = ((System.Collections.ICollection)result).Count;
                if (!BillReadOnly)
                {
                    Form.grid.Focus();
                    // In an editable bill, focus goes to billqty on the first row so the user can
                    // start typing at once.
                    Form.grid.SelectedRowIndex = 0;
                    Form.grid.FindColumn("billqty").Focus();
                }
            });
        }


        internal void btnOK_Click(object sender, System.EventArgs e)
        {
            //把数量回写到单据
            WriteBackToBill();
            Form.Close();
        }


        private void WriteBackToBill()
        {
            // The bill's qty column is the target of every write and is passed to the
            // recalculation as the changed column.
            var column = BillGrid.FindColumn("qty");
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                // Empty stock rows are skipped, and so are rows whose rowno has no matching bill
                // row.
                if (Form.grid.IsEmptyRow(i))
                    continue;
                var data = Form.grid.CMGetRowData(i);
                int RowNo = data.GetValue<int>("rowno");
                RowNo = data.GetValue<int>("rowno");
                var row = BillGrid.CMGetRowData(RowNo);
                if (row == null)
                    continue;
                // The clone keeps the row as it was before the change, so a cancelled
                // recalculation can restore it.
                var oldrow = row.Clone();
                var oldqty = row.GetValue<double>(column.DataField, 0d);
                // Rows with an unchanged quantity are not recalculated, so prices and amounts on
                // them stay as they were.
                if (oldqty == data.GetValue<double>("billqty"))
                    continue;

                row[column.DataField] = data.GetValue<double>("billqty");
                // The event args carry both the new and the old quantity, so CalcBillRow can act
                // as though the user had edited qty in the bill.
                var e = new ColumnChangeEventArgs(row, RowNo, column, row[column.DataField], oldqty);

                BillCalc.CalcBillRow(RowNo, column, e, oldrow);
                if (SetPtypePriceByQty != null)
                    SetPtypePriceByQty(BillGrid, RowNo);

                // If the recalculation set Cancel, the row is restored. Otherwise the bill form's
                // column formulas are run for qty on that row, and the cast expects the bill
                // grid's form action to be a BillForm.
                if (e.Cancel)
                    BillGrid.ModifyRowData(RowNo, oldrow, true);
                else
                    (BillGrid.Form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(BillGrid, column.DataField, RowNo, false);
            }

            // Deletion runs after the write-back loop because rowno values refer to the original
            // row positions. It walks backwards so that removing a row does not shift indices
            // still to be checked.
            for (int i = BillGrid.RecordCount - 1; i >= 0; i--)
            {
                if (DeleteRowList.Contains(i))
                    BillGrid.CMDeleteRow(i);
            }

            // A second backward pass removes any rows left empty in the bill.
            for (int i = BillGrid.RecordCount - 1; i >= 0; i--)
            {
                if (BillGrid.IsEmptyRow(i))
                    BillGrid.CMDeleteRow(i);
            }
            BillGrid.SelectedRowIndex = 0;
        }

        internal void btnClose_Click(object sender, System.EventArgs e)
        {
            // Closing this way discards edits and recorded deletions; only OK writes back.
            Form.Close();
        }

        internal void CellBeginEdit(object sender, Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs e)
        {
            // 设置单元格是否可修改
            IHashObject data = (IHashObject)e.RowData;
            // Only the billqty cell of a row with a goods id can be edited; every other cell is
            // blocked.
            if (!ColumnCanModify(e.Column, data))
            {
                e.Cancel = true;
            }
        }

        private bool ColumnCanModify(Column column, IHashObject data)
        {
            if (column.DataField.Equals("billqty") && data != null && !string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return true;
            return false;
        }

        /// <summary>
        /// Called after each changed row is recalculated, with the bill grid and that row's index,
        /// so prices can be set from the new quantity.
        /// </summary>
        public delegate void TSetPtypePriceByQty(CMXWGrid grid, int rowindex);

    }
}
