/*
 * Turns products picked in a selector into rows of the buy requisition bill grid. SetPtypeColumn
 * walks the picked records in order. A serial-number product, or a scanned product whose cost mode
 * is not 3, that matches an existing row only adds one to that row's quantity. Any other product
 * is written into the selected row or the next empty row, priced through the base class lookups,
 * and recalculated. Focus flags set during the loop decide, after it ends, whether focus moves to
 * the next empty row or to the next editable column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using CommonClient.Bills;
using CommonClient.Bills.BillSelector;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer;
using Grasp.IndustryTrade.Controls;
using Carpa.Collections;

using ClientCommonLibrary.Bills.BillsCalc;



namespace IndustryTradeClient.BuyManage.Bills.BillSelector
{
    public class BillBuyRequsitionGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Owning form: supplies the bill date for the price lookups, and its Action, cast to
        /// BillForm, runs the grid column formulas.
        /// </summary>
        private BillBuyRequisitionForm form;

        public BillBuyRequsitionGridSelector(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, TBills fbills, BillBuyRequisitionForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }


        /// <summary>
        /// Fills grid rows from the selected product records. The first record that is not merged
        /// goes into the currently selected row, and later ones go into empty rows. Each filled row
        /// gets a quantity recalculation and two formula passes.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            this.needFocusNextRow = false;

            // Starts as the selected row, so the first new record overwrites it unless isAddRow
            // redirects it.
            IHashObject row = this.grid.SelectedRowData;

            for (int i = 0; i < records.Count; i++)
            {

                Ptype ptype = (Ptype)records[i];

                // Serial-number product: if a matching row exists, add one to its quantity instead
                // of adding a new row.
                if (ptype.IsFitlerSN)//序列号商品，需要认找同一个序列号，编辑数量
                {
                    int sameNo = base.FindSerialNoSame("ptypeid", ptype, false);                    

                    if (sameNo >= 0)
                    {
                        row = this.grid.FindRowData(sameNo);
                        // Snapshot taken before the increment, so the quantity-change calculation
                        // sees the row's earlier values.
                        IHashObject oldRow = row.Clone();
                        row[grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName] = row.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName) + 1;
                        grid.ModifyRowData(sameNo, row, true);

                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName);
                        double newValue = row.GetValue<double>(column.DataField);
                        // The increment is always 1, so the old value is the new one minus 1. For
                        // example, 3 becomes 4 and the handler gets old value 3, new value 4.
                        double oldValue = newValue - 1;

                        ColumnChangeEventArgs columnEvent = new ColumnChangeEventArgs(row, sameNo, column, newValue, oldValue);
                      
                        BillCalc.GridQtyColumnChange(column, columnEvent, sameNo, true, oldRow);
                        ((BillForm)this.form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName, sameNo, false);
                  
                          
                        // A merged record fills no new row, so the loop skips the rest and focus
                        // stays off the next column.
                        this.needFocusNextColumn = false;                        
                        continue;
                    }
                }



                bool isAddRow = false;

                // Scanned product with cost mode other than 3: merge into a row with the same
                // product and default unit, the same way as serial products.
                if (ptype.isScan && ptype.CostMode!=3)//扫描枪输入，也是加数量
                {
                    int sameNo = base.FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);

                    if (sameNo >= 0)
                    {
                        row = this.grid.FindRowData(sameNo);
                        IHashObject oldRow = row.Clone();
                        row[FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName] = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName) + 1;
                        grid.ModifyRowData(sameNo, row, true);

                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName);
                        double newValue = row.GetValue<double>(column.DataField);
                        double oldValue = newValue - 1;

                        ColumnChangeEventArgs columnEvent = new ColumnChangeEventArgs(row, sameNo, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, columnEvent, sameNo, true,oldRow);
                        ((BillForm)this.form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName, sameNo, false);
                        this.needFocusNextColumn = false;                      
                        continue;
                    }

                    // No row to merge into, but the selected row already holds a product, so the
                    // new row must go to an empty row instead of overwriting it.
                    if (this.grid.SelectedRowData != null && this.grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(this.grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        isAddRow = true;
                    }
                }

                // Stays 0 when writing into the selected row; it is replaced only when an empty
                // row is fetched.
                int empltRowIndex = 0;

                // Every record after the first, or a scan that must not overwrite the selected
                // row, goes to the next empty row after the selected index.
                if (i > 0 || isAddRow)
                {
                    empltRowIndex = this.grid.GetNextEmptyRow(this.grid.SelectedRowIndex, "ptypeid");
                    row = this.grid.CMGetRowData(empltRowIndex);
                }

                // No row data at that index yet, so a fresh object is filled instead.
                if (row == null)
                    row = new HashObject();


                // Clears whatever the target row held, so no fields from an earlier product
                // survive.
                row.Clear();



                row["ptypeid"] = ptype.TypeId;
                row["pfullname"] = ptype.FullName;
                row["pusercode"] = ptype.UserCode;


                //规格型号、国际条码、备注
                row["type"] = ptype.Type;
                row["standard"] = ptype.Standard;
                row["barcode"] = ptype.Barcode;
                row["parea"] = ptype.Area;
                row["unit1"] = ptype.Unit;
                row["unitrate1"] = ptype.UnitRate1;
                row["unitrate2"] = ptype.UnitRate2;


                row["pname"] = ptype.Name;
                row["pnamepy"] = ptype.NamePy;
                row["comment1"] = ptype.Comment1;
                row["comment2"] = ptype.Comment2;
                row["comment3"] = ptype.Comment3;
                row["comment4"] = ptype.Comment4;
                row["comment5"] = ptype.Comment5;
                row["comment6"] = ptype.Comment6;
                row["comment7"] = ptype.Comment7;
                row["comment8"] = ptype.Comment8;


                row["pcostmode"] = ptype.pCostModeName;
                row["parea"] = ptype.Area;
                row["psafedaycount"] = ptype.Safedaycount;
                row["pcomment"] = ptype.Comment;


                row["punitother"] = ptype.UnitOther;
                row["billunit"] = ptype.DefaultUnit;


                row["unitfz"] = ptype.UnitFz;
                row["baseunit"] = ptype.Unit;
                row["billunitfz"] = ptype.Unit2;
                row["billunitfz2"] = ptype.Unit3;
                row["pbrandtypename"] = ptype.BrandName;

                // The row's unit is the product's default unit id. The price and free-dom lookups
                // read it back, with 1 used if it is missing.
                row["unit"] = ptype.DefaultUnitId;//默认当前商品单位

                row["discount"] = 1;

                // Fresh GUID per filled row, so two rows of the same product still have distinct
                // serial keys.
                row["serialguid"] = Guid.NewGuid().ToString();



                row["manageblockno"] = ptype.ManageBlockNo;
                row["managecustom1"] = ptype.ManageCustom1;
                row["managecustom2"] = ptype.ManageCustom2;
                row["managecustom3"] = ptype.ManageCustom3;
                row["managecustom4"] = ptype.ManageCustom4;

                // Batch number and production date start empty, so the lookups below receive empty
                // strings for them.
                row["blockno"] = "";
                row["prodate"] = "";

                // Custom fields are copied only when the product manages that custom dimension
                // (flag equals 1). Otherwise the keys stay absent and read back as "".
                if (ptype.ManageCustom1 == 1)
                {
                    row["ftypeid"] = ptype.ftypeid;
                    row["ct1fullname"] = ptype.CustomName1;
                }


                if (ptype.ManageCustom2 == 1)
                {
                    row["stypeid"] = ptype.stypeid;
                    row["ct2fullname"] = ptype.CustomName2;
                }


                if (ptype.ManageCustom3 == 1)
                    row["c3typeid"] = ptype.CustomName3;

                if (ptype.ManageCustom4 == 1)
                    row["c4typeid"] = ptype.CustomName4;


                // Quantity choice: serial product gives 1 and registers its serial number on the
                // row; a qualifying scan gives 1; otherwise the quantity typed in the selector.
                double qty = 0;

                if (ptype.IsFitlerSN)
                {
                    qty = 1;
                    base.AddOneSerialNo(row, ptype.FitlerSN, ptype.FitlerSNComment);
                }
                else if (ptype.isScan && ptype.CostMode != 3)
                    qty = 1;
                else
                    qty = ptype.InputQty;

                row[grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName] = qty;
                // The price column starts from PrePrice4. The price-policy column is filled
                // separately from the lookup result below.
                row[grid.CMVchNumbers[TBillColumnNumField.FPrice].szDataBaseName] = ptype.PrePrice4;

                TBillPtypePriceParam ptypePriceParam = new TBillPtypePriceParam();
                ptypePriceParam.VchType = FBills.vchtype;
                ptypePriceParam.ProcName = FBills.BillPtypePriceProcName;
                ptypePriceParam.BillDate = this.form.edtBillDate.Text;

                // Read back after the row was cleared and refilled, so keys not assigned above,
                // such as ktypeid and tax, yield the given defaults.
                ptypePriceParam.KtypeId = row.GetValue<string>("ktypeid", "");
                ptypePriceParam.PtypeId = ptype.TypeId;

                ptypePriceParam.Custom1 = row.GetValue<string>("ftypeid", "");
                ptypePriceParam.Custom2 = row.GetValue<string>("stypeid", "");
                ptypePriceParam.Custom3 = row.GetValue<string>("c3typeid", "");
                ptypePriceParam.Custom4 = row.GetValue<string>("c4typeid", "");
                ptypePriceParam.BlockNo = row.GetValue<string>("blockno", "");
                ptypePriceParam.ProDate = row.GetValue<string>("prodate", "");
                ptypePriceParam.Discount = 1;
                ptypePriceParam.TaxRate = row.GetValue<double>("tax", 0);
                ptypePriceParam.Qty = qty;
                ptypePriceParam.BillUnit = row.GetValue<int>("unit", 1);


                // Price lookup through the bill's configured procedure; only its Price is written
                // to the row.
                TBillPtypePriceInfo ptypePriceInfo = base.GetBillPtypePrice(FBills, ptypePriceParam);

                row[grid.CMVchNumbers[TBillColumnNumField.FPricePolicy].szDataBaseName] = ptypePriceInfo.Price;



                
                // Same lookup keys, plus an empty business-partner id, are passed to the free-dom
                // lookup, which writes its values into the row.
                TBillFreeDomParam freeDomParam = new TBillFreeDomParam();
                freeDomParam.VchType = FBills.vchtype;
                freeDomParam.ProcNames = FBills.BillFreeDomProcNames;
                freeDomParam.BillDate = this.form.edtBillDate.Text;


                freeDomParam.BtypeId = "";
                freeDomParam.KtypeId = row.GetValue<string>("ktypeid", "");
                freeDomParam.PtypeId = ptype.TypeId;

                freeDomParam.Custom1 = row.GetValue<string>("ftypeid", "");
                freeDomParam.Custom2 = row.GetValue<string>("stypeid", "");
                freeDomParam.Custom3 = row.GetValue<string>("c3typeid", "");
                freeDomParam.Custom4 = row.GetValue<string>("c4typeid", "");
                freeDomParam.BlockNo = row.GetValue<string>("blockno", "");
                freeDomParam.ProDate = row.GetValue<string>("prodate", "");
                freeDomParam.BillUnit = row.GetValue<int>("unit", 1);

                this.GetGridFreeDomValue(grid, row, freeDomParam);




                // FormatRowData returns the row to use, so the result replaces the local reference
                // before it is written.
                row = this.FormatRowData(grid, row);

                // First record without isAddRow lands in the selected row; all others land at the
                // fetched empty index.
                if (i == 0 && !isAddRow)
                    grid.ModifySelRowDataAndAppendRow(row);
                else
                    grid.ModifyRowDataAndAppendRow(empltRowIndex, row);

                // Snapshot of the finished row, passed as the old row to the quantity-change
                // calculation.
                IHashObject oldRow1 = row.Clone();

                Column column1 = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName);
                // When the record went into the selected row, empltRowIndex is still 0, so the
                // selected index is used instead.
                int rowIndex=empltRowIndex ;
                if (rowIndex == 0)
                    rowIndex = grid.SelectedRowIndex;
                // Old quantity 0: a newly filled row is treated as its quantity rising from zero
                // to qty.
                ColumnChangeEventArgs columnEvent1 = new ColumnChangeEventArgs(row, rowIndex, column1, row.GetValue<double>(column1.DataField), 0);
                BillCalc.GridQtyColumnChange(column1, columnEvent1, rowIndex, true, oldRow1);

                ((BillForm)this.form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName, rowIndex, false);
                ((BillForm)this.form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.FQty].szDataBaseName, rowIndex, true);



                // When the system setting checked for serial or scanned products is on, the cursor
                // goes to the next row instead of the next column, so the serial number is not
                // edited.
                if ((ptype.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (ptype.isScan && GlobalStaticParams.CheckSysCon(129)))//有序列号商品，扫描商品设置进入下一行，不需要编辑序列号
                {
                    this.needFocusNextColumn = false;
                    this.needFocusNextRow = true;
                }
            }
            // Checked once after all records, so focus lands on the first empty row after the last
            // one filled.
            if (needFocusNextRow)
                this.grid.SelectedRowIndex = this.grid.GetNextEmptyRow();


            base.RefreshSerialNoGrid(grid);

            // Otherwise focus moves to the next editable column after the focused one, if there is
            // any.
            if (this.needFocusNextColumn)
            {
                Column c = base.FindNextEditColumn(this.grid, this.grid.FocusedColumn.DataField);
                if (c != null)
                    c.Focus();
            }
        }

    }


}
