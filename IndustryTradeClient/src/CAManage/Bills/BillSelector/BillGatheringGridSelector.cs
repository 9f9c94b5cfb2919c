/*
 * Fills grid rows of a gathering bill from chosen Ptype records. A scanned product whose cost mode
 * is not 3 is merged into an existing row with the same product and default unit by adding one to
 * its quantity. Otherwise the first record overwrites the selected row, and later records go to
 * the next empty row found from the selected index. A scanned product also goes there when the
 * selected row already holds one. Each written row is formatted and stored, then passed to
 * BillCalc.GridQtyColumnChange with a clone of its values. Focus then moves to the next editable
 * column.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

using CommonClient.Bills;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;



namespace IndustryTradeClient.CAManage.Bills.BillSelector
{
    /// <summary>
    /// 基础信息选择器
    /// </summary>
    public class BillGatheringGridSelector : GridColumnSelector
    {
        #region 构造函数
        public BillGatheringGridSelector(CMXWGrid grid, TBills fbills)
            : base(grid, fbills)
        {

        }
        #endregion

        #region 虚函数
        #region 设置产品信息
        /// <summary>
        /// 设置产品信息
        /// </summary>
        /// <param name="records">产品集合</param>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            var row = grid.SelectedRowData;
            // With a single record equal to the selected row's product, the method returns at
            // once: no fields are rewritten, no quantity is recalculated and focus does not move.
            if (records.Count == 1)
            {
                if (row != null && records[0].TypeId.Equals(row.GetValue<string>("ptypeid")))//扫描进来的为该产品，此处不做更新
                    return;
            }
            for (int i = 0; i < records.Count; i++)
            {
                Ptype ptype = (Ptype)records[i];
                // Becomes true only when a scanned product found no matching row and the selected
                // row already holds a product, so the selected row is not overwritten.
                bool bAppend = false;
                //检查是否有扫描来的，
                if (ptype.isScan && ptype.CostMode != 3)
                {
                    //检查是否有相同的，
                    int sameMthodSameRow = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    //如果相同
                    if (sameMthodSameRow >= 0)
                    {
                        //修改此行
                        row = grid.FindRowData(sameMthodSameRow);
                        // The clone is taken before the increment, so BillCalc receives the row as
                        // it was before the change.
                        IHashObject beforeChangeRow = row.Clone();

                        //果行已经存在加上1个
                        row[FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName] = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName) + 1;

                        grid.ModifyRowData(sameMthodSameRow, row, true);
                        Column QtyColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName);
                        double QtyValue = row.GetValue<double>(QtyColumn.DataField);
                        // The previous quantity is rebuilt from the new one: a row going from 3 to
                        // 4 reports 4 as new and 3 as old.
                        object oldValue = QtyValue - 1;
                        ColumnChangeEventArgs changeArgs = new ColumnChangeEventArgs(row, sameMthodSameRow, QtyColumn, QtyValue, oldValue);
                        BillCalc.GridQtyColumnChange(QtyColumn, changeArgs, sameMthodSameRow, true, beforeChangeRow);

                        (grid.Form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Number].szDataBaseName, sameMthodSameRow, false);
                        // A merged product skips the field copy below, since its row already holds
                        // the product.
                        continue;
                    }
                    //如果不相同
                    if ((grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString())))
                    {
                        bAppend = true;
                    }
                }
                // Stays 0 when the first record overwrites the selected row.
                int addRow = 0;
                if (i > 0 || bAppend)
                {
                    // The search starts at the selected row and looks for a row whose ptypeid is
                    // empty.
                    addRow = grid.GetNextEmptyRow(grid.SelectedRowIndex,"ptypeid");
                    row = grid.CMGetRowData(addRow);
                }
                // Row is null when nothing is selected or the found row has no data yet.
                if (row == null)
                {
                    row = new HashObject();
                }
                row["ptypeid"] = ptype.TypeId;
                row["pfullname"] = ptype.FullName;
                row["pusercode"] = ptype.UserCode;
                row["type"] = ptype.Type;
                row["standard"] = ptype.Standard;
                row["barcode"] = ptype.Barcode;
                row["area"] = ptype.Area;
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
                row["unit"] = ptype.DefaultUnitId;
                row["discount"] = 1;
                // The column mapped to TBillColumnNumField.Code receives the product's PrePrice4.
                row[FBills.BillMainFields[TBillColumnNumField.Code].szDataBaseName] = ptype.PrePrice4;

                if (ptype.isScan && ptype.CostMode != 3)//最后的成本算法 不为组装单
                {
                    // Scanned rows start at quantity 1; other rows keep whatever quantity the row
                    // already had.
                    row[FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName] = 1;
                }
                row = FormatRowData(grid, row);
                if (i == 0 && !bAppend)
                    grid.ModifySelRowDataAndAppendRow(row);
                else
                    grid.ModifyRowDataAndAppendRow(addRow, row);
                IHashObject beforeChangeData = row.Clone();
                Column QtyColumn1 = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName);
                // An addRow of 0 is taken to mean the selected row was written, so the index falls
                // back to SelectedRowIndex.
                int intRowIndex = addRow; //行号
                if (intRowIndex == 0)
                    intRowIndex = grid.SelectedRowIndex;

                // The old value passed is 0, so the quantity change is handled as if the row
                // started from zero.
                ColumnChangeEventArgs changeArgs1 = new ColumnChangeEventArgs(row, intRowIndex, QtyColumn1, row.GetValue<double>(QtyColumn1.DataField), 0);
                BillCalc.GridQtyColumnChange(QtyColumn1, changeArgs1, intRowIndex, true, beforeChangeData);
            }
            Column nextColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
            if (nextColumn != null) nextColumn.Focus();
        }
        #endregion
        #endregion
    }
}
