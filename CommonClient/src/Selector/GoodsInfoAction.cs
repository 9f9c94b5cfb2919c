/*
 * Drives a goods selector page. Initialize reads page parameters and wires grid and form events,
 * then InitControls adjusts columns and the quantity checkbox from the options and service
 * settings. Checking a row, by Space or through the checkbox column, can prefill its input
 * quantity, capped so that checked rows together stay within the bill quantity. Enter,
 * double-click or the select button gather the selected rows (or the focused row) into retRecords
 * through AddOneBaseInfo, adding goods info fetched from the service. ReturnSelectedRecords then
 * puts them in the hidden field, closes the form with OK and raises OnSelected.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
#endregion

namespace CommonClient.Selector
{
    public abstract class GoodsInfoAction<TForm, TService> : PageAction<TForm, TService>
        where TForm : Form
        where TService : GoodsInfoServiceProxy
    {
        /// <summary>
        /// Options from the page params; SearchGoodsByBarcode makes selection cancel the form and
        /// hides the check and input quantity columns.
        /// </summary>
        protected List<BaseSelectOption> selectOption;
        protected TSelectPStyle fQryStyle;
        protected XWSelectorEdit edtPtype;
        protected IHashObject PtypeInfo;
        protected XWGrid grid;
        protected MultiSelectColumn chkColumn;
        protected Galbenia.Windows.Controls.CheckBox chkInputQty;
        protected HiddenField hdField;
        /// <summary>
        /// Raised after DoOk and given the hidden field that holds the returned records.
        /// </summary>
        public SelectorSelectedHandler OnSelected;
        /// <summary>
        /// Replaced with a new list on each selection, so only the latest batch is returned.
        /// </summary>
        protected HashObjectList retRecords = new HashObjectList();
        protected string hashKey;
        protected Boolean useMutiSelect = false;
        /// <summary>
        /// Bill quantity from the qty page param; while it is zero no input quantity is prefilled,
        /// otherwise it caps the sum of prefilled quantities.
        /// </summary>
        protected double dBillQty=0;

        public GoodsInfoAction()
            : base()
        {

        }

        public GoodsInfoAction(TForm form)
            : base(form)
        {
        }


        public override void Initialize()
        {
            base.Initialize();
            fQryStyle = PageParams.GetValue<TSelectPStyle>("style", TSelectPStyle.All);
            // Controls are looked up here before InitControls, which uses grid and chkInputQty
            // without null checks.
            edtPtype = (XWSelectorEdit)Form.FindControl("edtPtype");
            grid = (XWGrid)Form.FindControl("grid");
            grid.RowDoubleClick += new EventHandler(grid_RowDoubleClick);
            chkColumn = (MultiSelectColumn)grid.FindColumn("checked");
            chkInputQty = (Galbenia.Windows.Controls.CheckBox)Form.FindControl("chkInputQty");
            // The cast expects a List<BaseSelectOption> under this key; without the key an empty
            // list means no options.
            selectOption = PageParams.ContainsKey("selectOption") ? (List<BaseSelectOption>) PageParams["selectOption"] : new List<BaseSelectOption>();
            hdField = (HiddenField)Form.FindControl("retRecords"); 
            dBillQty = PageParams.GetValue<double>("qty", 0);

            InitControls();
            Form.KeyDown += new KeyEventHandler(Form_KeyDown);
            grid.KeyDown += new KeyEventHandler(grid_KeyDown);            
            grid.RowEnterPress += new EventHandler<System.ComponentModel.CancelEventArgs>(grid_RowEnterPress);
      
            // Hides the custom-field code columns with AllowHide turned off.
            SetColumnAllowHide("ftypeid_fusercode");
            SetColumnAllowHide("stypeid_susercode");

        }

        /// <summary>
        /// Enter on a row runs selection; if the inputqty cell has focus, focus moves to the qty
        /// column first.
        /// </summary>
        void grid_RowEnterPress(object sender, EventArgs e)
        {   
            // Nothing happens on an empty grid or when no column has focus.
            if(grid.RecordCount <=0 || grid.FocusedColumn==null )
                 return;
            if (grid.FocusedColumn.DataField.Equals("inputqty") )
            {
                  grid.FocusedColumn = grid.FindColumn("qty");
            } 
                        
          
             DoBtnSeleceClick(null, e);
        }

        /// <summary>
        /// Sums inputqty over checked rows other than ARow, giving how much of the bill quantity is
        /// already used. Example: rows 0 and 2 checked with 3 and 4, ARow 2, result 3.
        /// </summary>
        private double  CheckedRowInputQty(int ARow)
        {
            double result = 0.0;
            for (int i = 0; i < grid.RecordCount; i++)
            {
                if (i == ARow) continue;
                IHashObject data = grid.GetRowData(i);
                if (data == null || ((!data.ContainsKey("checked")) || (!data.GetValue<bool>("checked")))) continue;
                if (data.ContainsKey("inputqty"))  result = result+ data.GetValue<double>("inputqty", 0.0);
            }
            return result;
        }
        /// <summary>
        /// Space on the checked column toggles the row; with the input-quantity box ticked and a
        /// nonzero bill quantity, a newly checked row whose inputqty is 0 gets its qty, capped to
        /// what remains.
        /// </summary>
        void grid_KeyDown(object sender, KeyEventArgs e)
        {
            
            if (e.Key == Key.Space)
            {
                if (grid.FocusedColumn.DataField.Equals("checked"))
                {
                    var row = grid.SelectedRowData;
                    if (row == null)
                        return;
                    row["checked"] = !row.GetValue<bool>("checked");
                   
                    if (chkInputQty.IsChecked==true)
                    {
                        // For FactGoodsAction a row is only prefilled when its qty is positive;
                        // other actions prefill regardless of qty.
                        if ((row.GetValue<bool>("checked")&&(row.GetValue<double>("inputqty", 0)==0))&& (!(this is FactGoodsAction) || (row.GetValue<double>("qty", 0) > 0)) && (Math.Abs(dBillQty) > 0))
                        {
                            double qty = row.GetValue<double>("qty");
                            double rowqty = CheckedRowInputQty(grid.SelectedRowIndex);
                            // Example: bill 10, other checked rows hold 7, row qty 5, so inputqty
                            // becomes 3.
                            if (qty > (dBillQty - rowqty))
                                qty = dBillQty - rowqty;
                            row["inputqty"] = qty;

                        }
                    }
                    // Queued on the dispatcher so focus moves after this key handling; focusing
                    // checked and then inputqty leaves the cursor on the quantity cell.
                    Form.Dispatcher.BeginInvoke(() =>
                        {                      
                            var column = grid.FindColumn("inputqty");
                            if (column != null && column.IsVisible)
                            {
                                grid.FocusedColumn = grid.FindColumn("checked");
                                grid.FocusedColumn = column;
                            }
                        });
                    // Unchecking clears the row's input quantity before the row is written back.
                    if(!row.GetValue<bool>("checked"))
                        row["inputqty"] = 0;
                    grid.ModifySelectedRowData(row);
                }
            }

        }
        /// <summary>
        /// Same prefill rule as the Space handler, driven by the checkbox column's change event;
        /// unchecking resets inputqty to 0.
        /// </summary>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
         {
             if ((bool)e.Value == true)
             {
                 if (chkInputQty.IsChecked == true)
                 {
                     e.Column.IsReadOnly = false;
                     if ((((HashObject)e.RowData).GetValue<double>("inputqty", 0) == 0) && (!(this is FactGoodsAction) || (((HashObject)e.RowData).GetValue<double>("qty", 0) > 0)) && (Math.Abs(dBillQty) > 0))
                     {
                         double qty = ((HashObject)e.RowData).GetValue<double>("qty");
                         double rowqty = CheckedRowInputQty(grid.SelectedRowIndex);
                         if (qty > (dBillQty - rowqty))
                             qty = dBillQty - rowqty;
                         ((HashObject)e.RowData)["inputqty"] = qty;
                     }
                     grid.ModifyRowData(e.RowIndex, e.RowData, true);
                 }
                 Form.Dispatcher.BeginInvoke(() =>
                 {
                     // The handler is detached while focus moves and reattached after, so a Change
                     // raised meanwhile does not run it again.
                     e.Column.Change -= DoSelectChange;
                     var column = grid.FindColumn("inputqty");
                     if (column != null && column.IsVisible)
                     {
                         grid.FocusedColumn = column;
                     }
                     e.Column.Change += DoSelectChange;
                 });
             }
             else {
                 ((HashObject)e.RowData)["inputqty"] = 0;
                 grid.ModifyRowData(e.RowIndex, e.RowData, true);
             }
         }

         /// <summary>
         /// Enter anywhere on the form runs the same selection as the select button.
         /// </summary>
         void Form_KeyDown(object sender, KeyEventArgs e)
         {
             if (e.Key == Key.Enter)
                 DoBtnSeleceClick(null, e);
         }

         /// <summary>
         /// Same flow as DoBtnSeleceClick, except that a double-click while inputqty has focus does
         /// nothing.
         /// </summary>
         void grid_RowDoubleClick(object sender, EventArgs e)
         {
             if (selectOption.Contains(BaseSelectOption.SearchGoodsByBarcode))
             {
                 Form.DoCancel();
                 return;
             }
             if (grid.RecordCount == 0)
                 return;
             if ((grid.FocusedColumn.DataField == "inputqty"))
                 return;
             // Goods info for the product in edtPtype is fetched once per selection and read by
             // AddOneBaseInfo for every row.
             PtypeInfo = Service.GetPtypeInfo(edtPtype.Value.ToString());
             retRecords = new HashObjectList ();
             // Multi-selected rows take precedence; otherwise only the focused row is returned.
             if (grid.SelectedItems.Count > 0)
             {
                 for (int i = 0; i < grid.SelectedItems.Count; i++)
                     AddOneBaseInfo(grid.SelectedItems[i]);
             }
             else
             {
                 AddOneBaseInfo(grid.SelectedRowData);
             }
             ReturnSelectedRecords();
         }

        protected virtual void InitControls()
        {
            if (selectOption.Contains(BaseSelectOption.SearchGoodsByBarcode))
            {
                // Barcode mode forces CarryOn, which below also disables the product editor.
                fQryStyle = TSelectPStyle.CarryOn;
                SetColumnAllowHide("inputqty");
            }
            // ShowInputQty defaults to true; false hides both the column and the checkbox.
            if (!PageParams.GetValue<bool>("ShowInputQty", true))
            {
                SetColumnAllowHide("inputqty");
                chkInputQty.IsVisible = false;
            } 
            
            // Removes the inputqty footer total when the service setting is off.
            if(!Service.IsShowQtyFooter())
                SetColumnSummary("inputqty",ColumnSummaryKind.None);
            
            if (fQryStyle == TSelectPStyle.CarryOn && edtPtype != null)
                edtPtype.IsEnabled = false;
           
            if (edtPtype != null)
            {
                edtPtype.IsSelectOnly = true;
                edtPtype.Change += edtPtype_Change;
                // The product editor's own selector page gets these two options.
                edtPtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>
                                                                  {
                                                                      BaseSelectOption.SearchGoodsByBarcode,
                                                                      BaseSelectOption.onlyFRecord
                                                                  };
            }
            if (selectOption.Contains(BaseSelectOption.SearchGoodsByBarcode)&&chkColumn!=null)
            {
                chkColumn.DesignVisible = false;
                chkColumn.IsVisible = false;
            }
            // The checkbox starts from the stored setting that DoCheckBoxChange saves.
            chkInputQty.IsChecked = Service.GetInputQtySysCon();
        }
        /// <summary>
        /// Changing the product reloads the grid with the new ptypeid in the page params.
        /// </summary>
        void edtPtype_Change(object sender, EventArgs e)
        {
            PageParams["ptypeid"] = edtPtype.Value;
            grid.Pager.Refresh(PageParams);
        }
        /// <summary>
        /// Resets entries larger than 100000000 in magnitude to 0; negatives pass here.
        /// </summary>
        internal void DoInputQtychange(object sender, ColumnChangeEventArgs e)
        {
            var row = e.RowData as HashObject;
            if (Math.Abs(Convert.ToDouble(e.Value)) > 100000000)
                e.Value = 0;
           
        }

        /// <summary>
        /// Editing is cancelled by default; only the checked cell, and the inputqty cell of a
        /// checked row, may be edited.
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            e.Cancel = true;
            if (e.Column.DataField == "checked")
            {
                e.Cancel = false;
            }
            else
            {
                var row = e.RowData as IHashObject;
                if ((e.Column.DataField == "inputqty") && (row.GetValue<bool>("checked")))
                {
                    e.Cancel = false;
                }
            }
        }

        /// <summary>
        /// Saves the checkbox state as 1 or 0, which InitControls reads back.
        /// </summary>
        internal void DoCheckBoxChange(object sender, EventArgs e)
        {
            int check = 0;
            if (chkInputQty.IsChecked == true)
                check = 1;
            else
                check = 0;
            Service.SaveInputQtySysCon(check);
        }

      

        /// <summary>
        /// True when no rows are multi-selected.
        /// </summary>
        protected bool CheckSelectedItemNull()
        {
            return grid.SelectedItems.Count == 0;
        }
        
        /// <summary>
        /// Writes go to a clone of the row, which gets product fields from edtPtype and PtypeInfo,
        /// so PtypeInfo must be loaded first.
        /// </summary>
        protected virtual void AddOneBaseInfo(IHashObject row)
        { 
            var r = (HashObject)row.Clone();  
            r["ptypeid"] = ((object)edtPtype.Value).ToString() ;
            r["pfullname"] = edtPtype.Text;
            r["usercode"] = PtypeInfo.GetValue<string>("usercode", "");
            r["brandtypeid"] = PtypeInfo.GetValue<string>("brandtypeid");
            r["brfullname"] = PtypeInfo.GetValue<string>("brfullname");
            r["namepy"] = PtypeInfo.GetValue<string>("namepy");
            // Management flags default to 0 when the b-prefixed source field is missing.
            r["manageblockno"] = r.GetValue<int>("bblockno", 0);
            r["managecustom1"] = r.GetValue<int>("bcustom1", 0);
            r["managecustom2"] = r.GetValue<int>("bcustom2", 0);
            r["managecustom3"] = r.GetValue<int>("bcustom3", 0);
            r["managecustom4"] = r.GetValue<int>("bcustom4", 0);
            // pstypeid comes from the source row's position field.
            r["pstypeid"] = row.GetValue<string>("position");
            r["kfullname"] = r.GetValue<string>("ktypeid_kfullname");          
            r["name"] = PtypeInfo.GetValue<string>("name");
            // Each custom name is written under two keys with the same value.
            r["custom1name"] = r["customname1"] = r.GetValue<string>("ftypeid_ffullname");
            r["custom2name"] = r["customname2"] = r.GetValue<string>("stypeid_sfullname");           
            retRecords.Add(r);
        }

        /// <summary>
        /// 选择商品-按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoBtnSeleceClick(object sender, EventArgs e)
        {
            // In barcode mode nothing is returned; the form is just cancelled.
            if (selectOption.Contains(BaseSelectOption.SearchGoodsByBarcode))
            {
                Form.DoCancel();
                return;
            }
            if (grid.RecordCount == 0)
                return;
            // PtypeInfo must be loaded before AddOneBaseInfo reads it.
            PtypeInfo = Service.GetPtypeInfo(edtPtype.Value.ToString());
            retRecords = new HashObjectList ();
            if (grid.SelectedItems.Count > 0)
            {
                for (int i = 0; i < grid.SelectedItems.Count; i++)
                    AddOneBaseInfo(grid.SelectedItems[i]);
            }
            else
            {
                AddOneBaseInfo(grid.SelectedRowData);
            }
            ReturnSelectedRecords();
        }

        public void ReturnSelectedRecords()
        {
            // The hidden field is filled before DoOk, and OnSelected then receives that same
            // field.
            hdField.Value = retRecords;
            Form.DoOk();
            if (OnSelected != null)
            {
                OnSelected(hdField);
            }

        }
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            
        }

        
        /// <summary>
        /// Hides a column with AllowHide turned off; a missing column is skipped.
        /// </summary>
        private void SetColumnAllowHide(string cName)
        {
            var column = grid.FindColumn(cName) ;
            if (column != null)
            {
                column.AllowHide = false;
                column.IsVisible = false;
            }
        }

        /// <summary>
        /// Expects a number column; a missing column is skipped.
        /// </summary>
        private void SetColumnSummary(string cName, ColumnSummaryKind summaryKind)
        {
            var column = grid.FindColumn(cName);
            if (column != null)
            {
                (column as XWNumberColumn).SummaryKind = summaryKind ;
            }
        }
    }
}
