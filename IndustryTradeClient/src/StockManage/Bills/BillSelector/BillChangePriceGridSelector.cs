/*
 * Fills bill grid rows with products picked in a product selector, for a change-price bill form.
 * SetPtypeColumn takes the picked records and hands them to a recursive loop. The first record
 * overwrites the currently selected row, and each later record goes into the next empty row. Every
 * row is rebuilt from scratch: the warehouse is kept or defaulted, product fields are copied, the
 * row is formatted, and the form recalculates formulas from the carton-number column. Two flags
 * shared with the base class, needFocusNextRow and needFocusNextColumn, decide where focus goes
 * afterwards, and serial numbers are refreshed at the end.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using System.Collections.Generic;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{

    public class BillChangePriceGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Replaced by the constructor argument. It is needed to reach the form's action for
        /// formula recalculation.
        /// </summary>
        BillChangePriceForm form = new BillChangePriceForm();
        public BillChangePriceGridSelector(CMXWGrid grid, TBills fbills, BillChangePriceForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// 设置存货列
        /// </summary>
        /// <param name="records"></param>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset before the loop. SetColumnData sets it when any product needs serial-number or
            // scan entry.
            needFocusNextRow = false;
            // The original count is passed along so the recursion can tell the first record, which
            // goes to the selected row, from later ones.
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow)
            {
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            }
            RefreshSerialNoGrid(this.grid);
        }

        /// <summary>
        /// Consumes records from the front and removes each one after writing it, so the list
        /// passed in is emptied. With 3 records, calls see counts 3, 2, 1 and 0. Only the call at 3
        /// writes the selected row. When the list is empty, focus may move to the next editable
        /// column.
        /// </summary>
        void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    Column findColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (findColumn != null)
                        findColumn.Focus();
                }
                return;
            }
            IHashObject p = new HashObject();
            if (records.Count == recordCount)
                p = grid.SelectedRowData;
            string ktypeId = "";
            Ptype ptypeInfo = (Ptype)records[0];
            int index = 0;
            if (records.Count != recordCount)
            {
                // Later records search for the next row with an empty ptypeid after the selected
                // row.
                index = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                p = grid.CMGetRowData(index);
            }
            if (p == null)
                p = new HashObject();
            // The row's existing warehouse wins. Only a blank one falls back to the product's
            // default warehouse.
            ktypeId = p.GetValue<string>("ktypeid", "");
            if (ktypeId.Equals(string.Empty))
                ktypeId = ptypeInfo.KtypeId;
            // Clearing drops every field from the row's previous product before refilling,
            // including the warehouse, which is why it was saved above.
            p.Clear();
            // Warehouse fields are written only if the grid has a warehouse column.
            Column column = this.grid.FindColumn("ktypeid");
            if (column != null)
            {
                p["ktypeid"] = ktypeId;
                p["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
                p["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
            }
            // Index 0 tells SetColumnData to write through the selected-row path.
            SetColumnData(p, records.Count != recordCount ? index : 0, ktypeId, ptypeInfo);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);
        }

        void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo)
        {
            data["ptypeid"] = ptypeInfo.TypeId;
            data["pfullname"] = ptypeInfo.FullName;
            data["pusercode"] = ptypeInfo.UserCode;
            data["type"] = ptypeInfo.Type;
            data["standard"] = ptypeInfo.Standard;
            data["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", ptypeInfo.TypeId);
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
            data["billunit"] = ptypeInfo.Unit;//拷贝最小计量单位
            data["unitfz"] = ptypeInfo.UnitFz;
            data["baseunit"] = ptypeInfo.Unit;//拷贝最小计量单位
            data["billunitfz"] = ptypeInfo.Unit2;
            data["billunitfz2"] = ptypeInfo.Unit3;
            data["pbrandtypename"] = ptypeInfo.BrandName;
            data["unit"] = 1;          
            data["discount"] = 1;
            data["serialguid"] = Guid.NewGuid().ToString();
            data["costmode"] = ptypeInfo.CostMode;
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            // Batch number and production date are copied only for cost mode 3 products that
            // manage batches.
            if (ptypeInfo.CostMode.Equals(3) && ptypeInfo.ManageBlockNo.Equals(1))
            {
                data["blockno"] = ptypeInfo.BlockNo;
                data["prodate"] = ptypeInfo.ProDate;
            }
            // Each custom attribute is copied only when the product manages it (flag 1).
            if (ptypeInfo.ManageCustom1.Equals(1))
            {
                data["ftypeid"] = ptypeInfo.ftypeid;
                data["ct1fullname"] = ptypeInfo.CustomName1;
            }
            if (ptypeInfo.ManageCustom2.Equals(1))
            {
                data["stypeid"] = ptypeInfo.stypeid;
                data["ct2fullname"] = ptypeInfo.CustomName2;
            }
            if (ptypeInfo.ManageCustom3.Equals(1))
                data["c3typeid"] = ptypeInfo.CustomName3;
            if (ptypeInfo.ManageCustom4.Equals(1))
                data["c4typeid"] = ptypeInfo.CustomName4;
            // The bill's ProductHSNo column, resolved by its database name, receives the product's
            // unit-1 retail price.
            data[base.FBills.BillMainFields[TBillColumnNumField.ProductHSNo].szDataBaseName] = ptypeInfo.RetailPriceUnit1;
            data = base.FormatRowData(grid, data);
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);
            // Formula recalculation needs a real row index, so index 0 becomes the selected row's
            // index.
            int rowindex = index;
            if (rowindex == 0)
                rowindex = ((DataGrid)this.grid).SelectedRowIndex;
            (form.Action as BillForm).CalcGridColumnFormula(this.grid, this.grid.CMVchNumbers[TBillColumnNumField.CartonNum].szDataBaseName, rowindex, true);

            // If serial-number filtering is on (setting 151) or scanning is on (setting 129) for
            // this product, focus moves to the next empty row instead of the next column.
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151))
                || (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }
    }
}
