/*
 * Fills commission-price bill grid rows from products picked in a selector. SetPtypeColumn
 * overrides the GridColumnSelector hook and writes each Ptype record into a freshly cleared row:
 * the first goes into the selected row, and later ones into the row GetNextEmptyRow returns. For
 * each row it then looks up free-field values using the form's bill date and btype, formats and
 * stores the row, and recalculates the total-amount and quantity formulas. Once all records are
 * placed, focus moves to the next row or to the next editable column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer;
using CommonClient.Bills.BillSelector;

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    /// <summary>
    /// Grid selector for the commission price form. Bill date and btype are read from the form
    /// passed to the constructor, which replaces the instance created by the field initializer.
    /// </summary>
    public class BillCommissionPriceGridSelector : GridColumnSelector
    {
        private BillCommissionPriceForm form = new BillCommissionPriceForm();
        public BillCommissionPriceGridSelector(CMXWGrid grid, TBills fbills, BillCommissionPriceForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }
        /// <summary>
        /// Places each selected record in its own row. needFocusNextRow starts false and is set
        /// only when a serial-number or scanned record meets its system switch; this method only
        /// ever clears the inherited needFocusNextColumn.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            needFocusNextRow = false;
            // The first record overwrites the selected row's data; if there is no selection, a new
            // HashObject is used below instead.
            IHashObject tRow = grid.SelectedRowData;
            for (int i = 0; i < records.Count; i++)
            {
                #region
                Ptype ptype = (Ptype)records[i];
                int rowIndex = 0;
                // From the second record on, each record goes to the row GetNextEmptyRow finds
                // from the selected index by ptypeid. Three records therefore fill the selected
                // row plus the next two rows it returns.
                if (i > 0)
                {
                    rowIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    tRow = grid.CMGetRowData(rowIndex);
                }
                if (tRow == null)
                    tRow = new HashObject();
                // Clearing drops every earlier value in the row, including those of a previous
                // product, before the product fields are copied in.
                tRow.Clear();
                //设置商品上的数据
                tRow["ptypeid"] = ptype.TypeId;
                tRow["pfullname"] = ptype.FullName;
                tRow["pusercode"] = ptype.UserCode;
                tRow["type"] = ptype.Type;
                tRow["standard"] = ptype.Standard;
                tRow["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", ptype.TypeId);
                tRow["area"] = ptype.Area;
                tRow["unit1"] = ptype.Unit;
                tRow["unitrate1"] = ptype.UnitRate1;
                tRow["unitrate2"] = ptype.UnitRate2;
                tRow["pname"] = ptype.Name;
                tRow["pnamepy"] = ptype.NamePy;
                tRow["comment1"] = ptype.Comment1;
                tRow["comment2"] = ptype.Comment2;
                tRow["comment3"] = ptype.Comment3;
                tRow["comment4"] = ptype.Comment4;
                tRow["comment5"] = ptype.Comment5;
                tRow["comment6"] = ptype.Comment6;
                tRow["comment7"] = ptype.Comment7;
                tRow["comment8"] = ptype.Comment8;
                tRow["pcostmode"] = ptype.pCostModeName;
                tRow["parea"] = ptype.Area;
                tRow["psafedaycount"] = ptype.Safedaycount;
                tRow["pcomment"] = ptype.Comment;
                tRow["punitother"] = ptype.UnitOther;
                tRow["billunit"] = ptype.Unit;
                tRow["unitfz"] = ptype.UnitFz;
                tRow["baseunit"] = ptype.Unit;
                tRow["billunitfz"] = ptype.Unit2;
                tRow["billunitfz2"] = ptype.Unit3;
                tRow["pbrandtypename"] = ptype.BrandName;
                // New rows start at unit 1 and discount 1, and each row gets its own serialguid.
                tRow["unit"] = 1;
                tRow["discount"] = 1;
                tRow["serialguid"] = Guid.NewGuid().ToString();
                tRow["btypeothercode"] = ptype.BtypeOtherCode;
                tRow["manageblockno"] = ptype.ManageBlockNo;
                tRow["managecustom1"] = ptype.ManageCustom1;
                tRow["managecustom2"] = ptype.ManageCustom2;
                tRow["managecustom3"] = ptype.ManageCustom3;
                tRow["managecustom4"] = ptype.ManageCustom4;
                // Batch and custom fields are copied only when the product's flag for them is 1.
                // Otherwise they stay absent, and the free-field lookup reads them as empty
                // strings.
                if (ptype.ManageBlockNo == 1)
                {
                    tRow["blockno"] = ptype.BlockNo;
                    tRow["prodate"] = ptype.ProDate;
                }
                if (ptype.ManageCustom1 == 1)
                {
                    tRow["ftypeid"] = ptype.ftypeid;
                    tRow["ct1fullname"] = ptype.CustomName1;
                }
                if (ptype.ManageCustom2 == 1)
                {
                    tRow["stypeid"] = ptype.stypeid;
                    tRow["ct2fullname"] = ptype.CustomName2;
                }
                if (ptype.ManageCustom3 == 1)
                    tRow["c3typeid"] = ptype.CustomName3;
                if (ptype.ManageCustom4 == 1)
                    tRow["c4typeid"] = ptype.CustomName4;
                // The retail price key comes from the bill's field table, so its name follows the
                // bill layout.
                tRow[FBills.BillMainFields[TBillColumnNumField.RetailPrice1].szDataBaseName] = ptype.RetailPriceUnit1;

                // The free-field lookup takes the form's bill date and btype plus the row's keys.
                // It runs before FormatRowData, so anything it writes into the row is formatted
                // with the rest.
                TBillFreeDomParam FBillFreeDomParam = new TBillFreeDomParam();
                FBillFreeDomParam.VchType = FBills.vchtype;
                FBillFreeDomParam.ProcNames = FBills.BillFreeDomProcNames;
                FBillFreeDomParam.BillDate = form.edtBillDate.Text;
                FBillFreeDomParam.BtypeId = form.edtBType.Value.ToString();
                FBillFreeDomParam.KtypeId = tRow.GetValue<string>("ktypeid", "");
                FBillFreeDomParam.PtypeId = ptype.TypeId;
                FBillFreeDomParam.Custom1 = tRow.GetValue<string>("ftypeid", "");
                FBillFreeDomParam.Custom2 = tRow.GetValue<string>("stypeid", "");
                FBillFreeDomParam.Custom3 = tRow.GetValue<string>("c3typeid", "");
                FBillFreeDomParam.Custom4 = tRow.GetValue<string>("c4typeid", "");
                FBillFreeDomParam.BlockNo = tRow.GetValue<string>("blockno", "");
                FBillFreeDomParam.ProDate = tRow.GetValue<string>("prodate", "");
                FBillFreeDomParam.BillUnit = tRow.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, tRow, FBillFreeDomParam);

                tRow = FormatRowData(grid, tRow);

                // Only the first record replaces the selected row; later records are written at
                // the index found above.
                if (i == 0)
                    grid.ModifySelRowDataAndAppendRow(tRow);
                else
                    grid.ModifyRowDataAndAppendRow(rowIndex, tRow);

                // The clone serves as the prior row for the total-amount change event. The event
                // reports the current total against an old value of 0, as if the amount had just
                // been entered; quantity formulas then run twice for the row, the second time with
                // the extra flag true.
                IHashObject oldQty = tRow.Clone();
                Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TotalAmt].szDataBaseName);
                int trow_index = rowIndex;
                // A rowIndex of 0 stands for the selected row here, which is where the first
                // record went.
                if (trow_index == 0)
                    trow_index = grid.SelectedRowIndex;
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(tRow, trow_index, column, tRow.GetValue<double>(column.DataField), 0);
                BillCalc.GridTotalColumnChange(column, e, trow_index, true, oldQty);

                ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, trow_index);
                ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, trow_index, true);

                // When switch 151 is on for a serial-number product, or switch 129 for a scanned
                // one, focus goes to the next empty row instead of the next column.
                if (((ptype.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (ptype.isScan && GlobalStaticParams.CheckSysCon(129))))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
                #endregion
            }
            // Focus is settled once after the loop, so several records move it only one time. The
            // serial-number grid is refreshed either way.
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            RefreshSerialNoGrid(grid);
            if (needFocusNextColumn)
            {
                // The next editable column is searched from the focused column; if none is found,
                // focus stays where it is.
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }
        }
    }
}
