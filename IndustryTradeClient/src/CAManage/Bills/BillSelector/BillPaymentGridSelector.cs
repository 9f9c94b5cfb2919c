/*
 * Fills payment-bill grid rows from inventory items picked in a selector. Each selected Ptype
 * either bumps the quantity on an existing row or is written into the selected or next empty row.
 * In the bump case, a scanned item whose cost mode is not 3 and which matches an existing row's
 * item and default unit adds 1 to that row's quantity. In every case BillCalc.GridQtyColumnChange
 * then recalculates the row from the quantity column. Once all items are placed, focus moves to
 * the next editable column.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillSelector;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Bills.BillSelector
{
    public class BillPayMentGridSelector : GridColumnSelector
    {
        public BillPayMentGridSelector(CMXWGrid grid, TBills fbills)
            : base(grid, fbills)
        {
            
        }

        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            IHashObject oldData = grid.SelectedRowData;

            // Picking one item that matches the selected row's ptypeid returns early, with no row
            // change and no recalculation.
            if (records.Count == 1)
            {
                if (oldData != null && ((Ptype)records[0]).TypeId.Equals(oldData.GetValue<string>("ptypeid")))
                {
                    //单据选择存货，如果选择的存货没变则退出
                    return;
                }
            }
            var index = 0;
            while (index < records.Count)
            {
                var ptype = ((Ptype)records[index]);
                var isCreateNewRow = false;
                // Merging by quantity applies only to scanned items whose CostMode is not 3. Other
                // items always get a row of their own.
                if (ptype.CostMode != 3 && ptype.isScan)
                {
                    // Looks up a row with the same item id and default unit; a negative result
                    // means there is none.
                    int fsamePtypeIndex = this.FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    if (fsamePtypeIndex >= 0)
                    {
                        oldData = ((DataGrid)grid).FindRowData(fsamePtypeIndex);
                        // A clone taken before the increment gives the calculation the row as it
                        // was.
                        IHashObject orginRowDate = oldData.Clone();
                        oldData[this.FBills.BillMainFields[TBillColumnNumField.NUM01].szDataBaseName] = oldData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.NUM01].szDataBaseName) + 1;
                        ((DataGrid)grid).ModifyRowData(fsamePtypeIndex, oldData, true);
                        Column fc = ((DataGrid)grid).FindColumn(this.FBills.BillMainFields[TBillColumnNumField.NUM01].szDataBaseName);            
                        double newValueN = oldData.GetValue<double>(fc.DataField);
                        // The previous quantity is derived from the new one, so a row going from 4
                        // to 5 reports 5 new and 4 old.
                        double oldValueN = newValueN - 1;
                        ColumnChangeEventArgs evnp = new ColumnChangeEventArgs(oldData, grid.SelectedRowIndex, fc, newValueN, oldValueN);
                        
                        BillCalc.GridQtyColumnChange(fc, evnp, fsamePtypeIndex, true, orginRowDate);
                        // continue skips the row-filling code below, so a merged item never takes
                        // a row of its own.
                        index++;
                        continue;
                    }
                    else
                    {
                        // Only for scan items with no match: if the selected row already holds an
                        // item, a new row is used so that item is not overwritten.
                        if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                        {
                            isCreateNewRow = true;
                        }
                    }
                }

                var rowIndex = 0;
                // The first item fills the selected row, unless isCreateNewRow is set. Later items
                // go to the next row after the selection whose ptypeid is empty.
                if (index > 0 || isCreateNewRow)
                {
                    rowIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    oldData = grid.CMGetRowData(rowIndex);
                }
                if (oldData == null) oldData = new HashObject();

                oldData["ptypeid"] = ptype.TypeId;
                oldData["pfullname"] = ptype.FullName;
                oldData["pusercode"] = ptype.UserCode;
                oldData["type"] = ptype.Type;
                oldData["standard"] = ptype.Standard;
                oldData["barcode"] = ptype.Barcode;
                oldData["area"] = ptype.Area;
                oldData["unit1"] = ptype.Unit;
                oldData["unitrate1"] = ptype.UnitRate1;
                oldData["unitrate2"] = ptype.UnitRate2;
                oldData["pname"] = ptype.Name;
                oldData["pnamepy"] = ptype.NamePy;

                oldData["comment1"] = ptype.Comment1;
                oldData["comment2"] = ptype.Comment2;
                oldData["comment3"] = ptype.Comment3;
                oldData["comment4"] = ptype.Comment4;
                oldData["comment5"] = ptype.Comment5;
                oldData["comment6"] = ptype.Comment6;
                oldData["comment7"] = ptype.Comment7;
                oldData["comment8"] = ptype.Comment8;
                oldData["pcostmode"] = ptype.pCostModeName;
                oldData["parea"] = ptype.Area;
                oldData["psafedaycount"] = ptype.Safedaycount;
                oldData["pcomment"] = ptype.Comment;
                oldData["punitother"] = ptype.UnitOther;

                oldData["billunit"] = ptype.DefaultUnit;
                oldData["unitfz"] = ptype.UnitFz;
                oldData["baseunit"] = ptype.Unit;
                oldData["billunitfz"] = ptype.Unit2;
                oldData["billunitfz2"] = ptype.Unit3;
                oldData["unit"] = ptype.DefaultUnitId;
                // Discount starts at 1, and the NUM05 field is filled from PrePrice4.
                oldData["discount"] = 1;
                oldData[this.FBills.BillMainFields[TBillColumnNumField.NUM05].szDataBaseName] = ptype.PrePrice4;
                
                // Scanned items start at quantity 1; for others the quantity field is not set
                // here.
                if (ptype.CostMode != 3 && ptype.isScan) oldData[this.FBills.BillMainFields[TBillColumnNumField.NUM01].szDataBaseName] = 1;

                oldData = FormatRowData(grid, oldData);
                // The selected-row path and the rowIndex path both modify the row and append a
                // row.
                if (index == 0 && !isCreateNewRow) grid.ModifySelRowDataAndAppendRow(oldData);
                else grid.ModifyRowDataAndAppendRow(rowIndex, oldData);

                // The clone is taken after FormatRowData and the write, so it holds the row as
                // filled.
                IHashObject temp = oldData.Clone();
                Column fillColumn = ((DataGrid)grid).FindColumn(this.FBills.BillMainFields[TBillColumnNumField.NUM01].szDataBaseName);
                int tIndex = rowIndex;
                // On the selected-row path rowIndex stays 0, so the selected index is passed to
                // the calculation instead.
                if (tIndex == 0) tIndex = ((DataGrid)grid).SelectedRowIndex;
                // The change is reported as going from 0 to the row's quantity. For example, a
                // scanned item with quantity 1 reports 0 to 1.
                ColumnChangeEventArgs evn = new ColumnChangeEventArgs(oldData, tIndex, fillColumn, oldData.GetValue<double>(fillColumn.DataField), 0);
                BillCalc.GridQtyColumnChange(fillColumn, evn, tIndex, true, temp);
                index++;

            }
            //进入后找到一个该进入的列
            Column col = FindNextEditColumn((XWGrid)grid, ((DataGrid)grid).FocusedColumn.DataField);
            // Focus moves only when an editable column after the focused column's field is found.
            if (col != null) 
                col.Focus();
             
        }
    }
}
