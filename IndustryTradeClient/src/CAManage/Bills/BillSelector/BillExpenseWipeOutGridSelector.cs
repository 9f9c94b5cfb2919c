/*
 * Writes each chosen Otype record into the grid's selected row of an expense bill, copying its
 * name, account, fee subject and, when the record asks for it, the project held in a bill-title
 * selector. After each write a row is appended and the grid's formulas keyed on the quantity
 * column are recalculated for the selected row. Once every record is written, focus moves to the
 * next editable column after the focused one.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using CommonClient.Bills;
using CommonClient.Bills.BillSelector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;




namespace IndustryTradeClient.CAManage.Bills.BillSelector
{
    /// <summary>
    /// 基础信息选择器
    /// </summary>
    public class BillExpenseWipeOutGridSelector : GridColumnSelector
    {
        #region 构造函数
        public BillExpenseWipeOutGridSelector(CMXWGrid grid, TBills fbills)
            : base(grid, fbills)
        {

        }
        #endregion

        #region 虚函数
        #region 设置基础信息
        /// <summary>
        /// 设置其他出库单位信息
        /// </summary>
        /// <param name="records">其他出库单位集合</param>
        protected override void SetOtypeColumn(List<BaseInfo> records)
        {
            for (int i = 0; i < records.Count; i++)
            {

                // The row is read from the grid again on each pass, so each record goes to
                // whatever row is selected at that point; a new HashObject is used when nothing is
                // selected.
                IHashObject rowData = grid.SelectedRowData;

                if (rowData == null)
                {
                    rowData = new HashObject();
                }

                Otype item = (Otype)records[i];
                rowData["ofullname"] = item.FullName;
                rowData["atypeid"] = item.ATypeId;//单位户头
                rowData["ausercode"] = item.UserCode;//单位户头的编码
                rowData["afullname"] = item.AFullName;//单位户头的全名

                rowData["orec"] = item.Rec;
                // Both feetypeid and gtypeid receive the same GTypeId value.
                rowData["feetypeid"] = item.GTypeId;
                rowData["gtypeid"] = item.GTypeId;//费用科目

                // The cast assumes the OTypePickerProjcet title's Controls is a SelectorEdit; its
                // Value and Text become the row's project id and name.
                if (item.CheckMtype)
                {
                    rowData["mtypeid"] = ((SelectorEdit)(FBills.BillTitles[TBillTitleProperty.OTypePickerProjcet].Controls)).Value;
                    rowData["mfullname"] = ((SelectorEdit)(FBills.BillTitles[TBillTitleProperty.OTypePickerProjcet].Controls)).Text;
                }
                else
                {
                    // Blanking both fields clears any project left in the row by an earlier
                    // choice.
                    rowData["mtypeid"] = "";//部门项目
                    rowData["mfullname"] = "";
                }

                grid.ModifySelRowDataAndAppendRow(rowData);
                (this.grid.Form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Number].szDataBaseName, grid.SelectedRowIndex, true);
            }
            // The search starts from the focused column's DataField; a null result leaves focus
            // where it is.
            Column nextColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
            if (nextColumn != null) nextColumn.Focus();
        }
        #endregion
        #endregion
    }
}
