/*
 * Fills purchase-bill grid rows from products picked in a selector and keeps quantity,
 * serial-number and price calculations in step with each change. SetPtypeColumn walks the chosen
 * records in order. A serial-filtered or scanned product that already has a matching row only
 * raises that row's quantity by one, while any other product clears a target row, copies product,
 * stock and management fields into it, and calls SetPtypeInfo for tax, quantity and price. After
 * every write the quantity-change calculation and the form's column formulas are rerun for that
 * row. The form passed in supplies the stock, supplier and bill-date editors and the BillForm
 * action these steps read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillSelector;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.BuyManage.Bills.BillSelector
{
    public class BillBuyGridSelector : GridColumnSelector
    {
        BillBuyForm form = new BillBuyForm();
        /// <summary>
        /// The form given here replaces the one created at the field, and it is the one whose
        /// editors and Action every later step reads.
        /// </summary>
        public BillBuyGridSelector(CMXWGrid grid, TBills fbills, BillBuyForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// The first record may land in the selected row. Later records, and a scanned product when
        /// the selected row already holds a product, go to the next empty row found from the
        /// selection. needFocusNextRow is reset to false on each call.
        /// </summary>
        protected override void  SetPtypeColumn(List<BaseInfo> records)
        {
            needFocusNextRow = false;
            // data starts as the selected row. It is the row overwritten by the first record when
            // that record is neither merged nor redirected by lTempRow.
            IHashObject data = (grid as DataGrid).SelectedRowData;
            string ktypeId = "";
            int i = 0;

            for (; i < records.Count; i++)
            {
                Ptype ptypeInfo = (Ptype)records[i];
                if (ptypeInfo.IsFitlerSN)//C#动态类型有问题，这里转换一次
                {
                    // A hit means an existing row of this product takes the serial number instead
                    // of a new row being started.
                    int tmpindex = FindSerialNoSame("ptypeid", ptypeInfo, false);
                    if (tmpindex >= 0)
                    {
                        data = (grid as DataGrid).FindRowData(tmpindex);
                        // If the serial number is already listed on that row, the row is left
                        // unchanged but the record is still skipped, so scanning it again adds no
                        // quantity.
                        if (!FindSameSerialNo(this.grid, data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.Smallint01].szDataBaseName), ptypeInfo.FitlerSN))
                        {
                            // The clone keeps the row as it was before the increment, and the
                            // quantity-change calculation receives it as the previous row.
                            IHashObject rowData = data.Clone();
                            data[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;
                            (grid as DataGrid).ModifyRowData(tmpindex, data, true);
                            Column c = (grid as DataGrid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);
                            double newVal = data.GetValue<double>(c.DataField);
                            // The change is always +1, so the old value is rebuilt from the new
                            // one: qty 2 becomes 3, and the event reports 3 over 2.
                            double oldVal = newVal - 1;
                            ColumnChangeEventArgs cce = new ColumnChangeEventArgs(data, tmpindex, c, newVal, oldVal);
                            BillCalc.GridQtyColumnChange(c, cce, tmpindex, true, rowData);
                            (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, tmpindex, false);
                            AddOneSerialNo(data, (ptypeInfo as Ptype).FitlerSN, (ptypeInfo as Ptype).FitlerSNComment);
                        }
                        // Merged records leave column focus where it is and skip the new-row path
                        // below.
                        needFocusNextColumn = false;
                        continue;
                    }
                }

                bool lTempRow = false;
                // Scanned products merge by product and default unit unless CostMode is 3; such
                // products fall through to a row of their own.
                if (ptypeInfo.isScan && ptypeInfo.CostMode!=3)
                {
                    int tmpindex = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId); 
                    if (tmpindex >= 0)
                    {
                        data =(grid as DataGrid).FindRowData(tmpindex);
                        IHashObject oldData = data.Clone();
                        // This is the same +1 merge as in the serial case: a row with qty 4 that
                        // is scanned again becomes 5, and the calculation sees 5 over 4.
                        data[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName) + 1;
                        (grid as DataGrid).ModifyRowData(tmpindex, data, true);
                        Column c = (grid as DataGrid).FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                        double newVal = data.GetValue<double>(c.DataField);
                        double oldVal = newVal - 1;
                        ColumnChangeEventArgs cce = new ColumnChangeEventArgs(data, tmpindex, c, newVal, oldVal);
                        BillCalc.GridQtyColumnChange(c, cce, tmpindex, true, oldData);
                        (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, tmpindex, false);
                        needFocusNextColumn = false;
                        continue;
                    }

                    // With no matching row, a product already in the selected row sets lTempRow,
                    // so this scan goes to the next empty row instead of overwriting that product.
                    if ((grid as DataGrid).SelectedRowData != null)
                    {
                        if ((grid as DataGrid).SelectedRowData.ContainsKey("ptypeid"))
                        {
                            if (!string.IsNullOrEmpty((grid as DataGrid).SelectedRowData["ptypeid"].ToString()))
                            {
                                lTempRow = true;
                            }
                        }
                    }
                }

                int index = 0;
                // Only the first record with no lTempRow writes into the selected row itself;
                // every other case asks for the next row without a ptypeid after the selected
                // index.
                if (i > 0 || lTempRow)
                {
                    index = grid.GetNextEmptyRow((grid as DataGrid).SelectedRowIndex, "ptypeid");
                    data = grid.CMGetRowData(index);
                }

                // A position with no row data gets a fresh object.
                if (data == null)
                    data = new HashObject();

                // The stock comes from GetAutoDefaultKtype, given the row's current stock, the
                // product, the bill's stock editor and the product's own stock; an empty result
                // falls back to the product's stock.
                ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, this.form.edtKType.Value.ToString(), ptypeInfo.KtypeId);

                if (ktypeId.Equals(string.Empty))
                    ktypeId = ptypeInfo.KtypeId;
                // detailsign is read before Clear wipes the row. It is then written back and
                // passed to SetPtypeInfo, where a value of 1 skips the price lookup.
                int dsign = data.GetValue<int>("detailsign", 0);
                // Clearing drops every value of the product that was in the row before, so none of
                // its batch, custom or price fields carry into the new one.
                data.Clear();

                data["ktypeid"] = ktypeId;
                data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
                data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
                data["detailsign"] = dsign;
                data["ptypeid"] = ptypeInfo.TypeId;
                data["pfullname"] = ptypeInfo.FullName;
                data["pusercode"] = ptypeInfo.UserCode;
                data["type"] = ptypeInfo.Type;
                data["standard"] = ptypeInfo.Standard;
                data["barcode"] = ptypeInfo.Barcode;
                data["parea"] = ptypeInfo.Area;
                data["unit1"] = ptypeInfo.Unit;
                data["unitrate1"] = ptypeInfo.UnitRate1;
                data["unitrate2"] = ptypeInfo.UnitRate2;
                data["pname"] = ptypeInfo.Name;
                data["pnamepy"] = ptypeInfo.NamePy;
                data["comment1"] = ptypeInfo.Comment1;
                data["comment2"] = ptypeInfo.Comment2;
                data["comment3"] = ptypeInfo.Comment3;
                data["comment4"] = ptypeInfo.Comment4;
                data["comment5"] = ptypeInfo.Comment5;
                data["comment6"] = ptypeInfo.Comment6;
                data["comment7"] = ptypeInfo.Comment7;
                data["comment8"] = ptypeInfo.Comment8;
                data["pcostmode"] = ptypeInfo.pCostModeName;
                data["parea"] = ptypeInfo.Area;
                data["psafedaycount"] = ptypeInfo.Safedaycount;
                data["pcomment"] = ptypeInfo.Comment;
                data["punitother"] = ptypeInfo.UnitOther;
                data["billunit"] = ptypeInfo.DefaultUnit;
                data["unitfz"] = ptypeInfo.UnitFz;
                data["baseunit"] = ptypeInfo.Unit;
                data["billunitfz"] = ptypeInfo.Unit2;
                data["billunitfz2"] = ptypeInfo.Unit3;
                data["pbrandtypename"] = ptypeInfo.BrandName;
                data["unit"] = ptypeInfo.DefaultUnitId;
                // Discount starts at 1, and each filled row receives a new serialguid string.
                data["discount"] = 1;
                data["serialguid"] = Guid.NewGuid().ToString();

                data["btypeothercode"] = ptypeInfo.BtypeOtherCode;
                data["manageblockno"] = ptypeInfo.ManageBlockNo;
                data["managecustom1"] = ptypeInfo.ManageCustom1;
                data["managecustom2"] = ptypeInfo.ManageCustom2;
                data["managecustom3"] = ptypeInfo.ManageCustom3;
                data["managecustom4"] = ptypeInfo.ManageCustom4;
                data["manageserialno"] = ptypeInfo.ManageSerialNo;

                // Batch, production date and custom ids are copied only when the product manages
                // them (flag 1). Otherwise those keys stay absent, and SetPtypeInfo reads them as
                // empty strings.
                if (ptypeInfo.ManageBlockNo == 1)
                {
                    data["blockno"] = ptypeInfo.BlockNo;
                    data["prodate"] = ptypeInfo.ProDate;
                }
                if (ptypeInfo.ManageCustom1 == 1)
                {
                    data["ftypeid"] = ptypeInfo.ftypeid;
                    data["ct1fullname"] = ptypeInfo.CustomName1;
                }
                if (ptypeInfo.ManageCustom2 == 1)
                {
                    data["stypeid"] = ptypeInfo.stypeid;
                    data["ct2fullname"] = ptypeInfo.CustomName2;
                }
                if (ptypeInfo.ManageCustom3 == 1)
                    data["c3typeid"] = ptypeInfo.CustomName3;
                if (ptypeInfo.ManageCustom4 == 1)
                    data["c4typeid"] = ptypeInfo.CustomName4;

                // This must run after the fields above, because SetPtypeInfo reads ktypeid,
                // ftypeid, stypeid, c3typeid, c4typeid, blockno, prodate and unit from this row.
                SetPtypeInfo(data, ktypeId, ptypeInfo, dsign);

                data = FormatRowData(this.grid, data);

                // Both branches write the row and append a row: the first targets the selected
                // row, the second the row found above.
                if (i == 0 && !lTempRow)
                    grid.ModifySelRowDataAndAppendRow(data);
                else
                    grid.ModifyRowDataAndAppendRow(index, data);

                // index stays 0 when the selected row was written, so the selected index is used
                // for the recalculation.
                int addtmpindex = index;
                if (addtmpindex == 0)
                    addtmpindex = (grid as DataGrid).SelectedRowIndex;

                // The new row is recalculated from an old quantity of 0, so an InputQty of 5 is
                // treated as a change from 0 to 5.
                IHashObject rowData1 = data.Clone();
                Column c1 = (grid as DataGrid).FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                ColumnChangeEventArgs cce1 = new ColumnChangeEventArgs(data, addtmpindex, c1, data.GetValue<double>(c1.DataField), 0);
                BillCalc.GridQtyColumnChange(c1, cce1, addtmpindex, true, rowData1);
                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, addtmpindex, false);
                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, addtmpindex, true);

                // && binds before ||, so this reads as (serial-filtered and setting 151) or
                // (scanned and setting 129). Either case moves entry to the next empty row instead
                // of the next column.
                if (ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151) || ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }

            // This runs once after all records, so the selection jumps past every row this batch
            // filled.
            if(needFocusNextRow)
                (grid as DataGrid).SelectedRowIndex = grid.GetNextEmptyRow();

            // The serial-number grid is refreshed once per call, after serials added by both the
            // merge path and the new-row path.
            RefreshSerialNoGrid(grid);

            if (needFocusNextColumn)
            {
                // Focus moves to the editable column after the focused one only when nothing
                // turned needFocusNextColumn off.
                Column c = FindNextEditColumn(grid, (grid as DataGrid).FocusedColumn.DataField);
                if (c != null)
                    c.Focus();
            }
        }

        /// <summary>
        /// Works on a row that SetPtypeColumn has just filled. It sets tax rate, quantity and
        /// bill-free values, then, unless nTag is 1, takes discount, tax rate and price from
        /// GetBillPtypePrice.
        /// </summary>
        private void SetPtypeInfo(IHashObject data, string ktypeId, Ptype ptypeInfo, int nTag)
        {
            if (FBills.BillMainFields[TBillColumnNumField.Smallint02].szDataBaseName != "")
                data[FBills.BillMainFields[TBillColumnNumField.Smallint02].szDataBaseName] = ptypeInfo.TaxRate;
            else
                data[FBills.BillMainFields[TBillColumnNumField.Smallint02].szDataBaseName] = 0;

            double qty = 0;

            // Quantity follows the merge rules: a serial-filtered product counts one and registers
            // its serial, a scanned one with CostMode other than 3 counts one, and anything else
            // takes the entered InputQty.
            if (ptypeInfo.IsFitlerSN)
            {
                qty = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                qty = 1;
            else
                qty = ptypeInfo.InputQty;

            data[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = qty;
            data[grid.CMVchNumbers[TBillColumnNumField.Price2].szDataBaseName] = ptypeInfo.PrePrice4;

            TBillFreeDomParam bfd = new TBillFreeDomParam();
            bfd.VchType = FBills.vchtype;
            bfd.ProcNames = FBills.BillFreeDomProcNames;

            bfd.BillDate = this.form.edtBillDate.Text;
            bfd.BtypeId = this.form.edtBType.Value.ToString();
            bfd.KtypeId = data.GetValue<string>("ktypeid", "");
            bfd.PtypeId = ptypeInfo.TypeId;

            bfd.Custom1 = data.GetValue<string>("ftypeid", "");
            bfd.Custom2 = data.GetValue<string>("stypeid", "");
            bfd.Custom3 = data.GetValue<string>("c3typeid", "");
            bfd.Custom4 = data.GetValue<string>("c4typeid", "");
            bfd.BlockNo = data.GetValue<string>("blockno", "");
            bfd.ProDate = data.GetValue<string>("prodate", "");
            // The unit defaults to 1 when the row has none; the price parameters below use the
            // same default.
            bfd.BillUnit = data.GetValue<int>("unit", 1);

            GetGridFreeDomValue(grid, data, bfd);

            // Rows whose detailsign is 1 stop here and get no discount, tax or price from the
            // lookup.
            if (nTag == 1)
                return;

            TBillPtypePriceParam ptypeParam1 = new TBillPtypePriceParam();
            ptypeParam1.VchType = FBills.vchtype;
            ptypeParam1.ProcName = FBills.BillPtypePriceProcName;
            ptypeParam1.BillDate = this.form.edtBillDate.Text;

            ptypeParam1.BtypeId = this.form.edtBType.Value.ToString();
            ptypeParam1.KtypeId = data.GetValue<string>("ktypeid", "");
            ptypeParam1.PtypeId = ptypeInfo.TypeId;
            ptypeParam1.Custom1 = data.GetValue<string>("ftypeid", "");
            ptypeParam1.Custom2 = data.GetValue<string>("stypeid", "");
            ptypeParam1.Custom3 = data.GetValue<string>("c3typeid", "");
            ptypeParam1.Custom4 = data.GetValue<string>("c4typeid", "");
            ptypeParam1.BlockNo = data.GetValue<string>("blockno", "");
            ptypeParam1.ProDate = data.GetValue<string>("prodate", "");
            // The lookup is given discount 1 and the quantity just chosen, while tax is read from
            // the tax key with a default of 0.
            ptypeParam1.Discount = 1;

            ptypeParam1.TaxRate = data.GetValue<double>("tax", 0);
            ptypeParam1.Qty = qty;
            ptypeParam1.BillUnit = data.GetValue<int>("unit", 1);

            // The returned discount, tax rate and price overwrite the Disc, Smallint02 and Price
            // columns, including the tax rate set at the start of this method.
            TBillPtypePriceInfo ptypePrice = GetBillPtypePrice(FBills, ptypeParam1);
            data[grid.CMVchNumbers[TBillColumnNumField.Disc].szDataBaseName] = ptypePrice.Discount;
            data[grid.CMVchNumbers[TBillColumnNumField.Smallint02].szDataBaseName] = ptypePrice.TaxRate;
            data[grid.CMVchNumbers[TBillColumnNumField.Price].szDataBaseName] = ptypePrice.Price;
        }
        
    }
}
