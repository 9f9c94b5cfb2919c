/*
 * Fills fee rows of a buy fee list grid from chosen Otype records. It writes each record's fields
 * into the currently selected row, commits the row, and recalculates that row's column formula. It
 * then moves focus to the next editable column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using CommonClient.Bills.BillSelector;
using CommonClient;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace IndustryTradeClient.BuyManage.Bills.BillSelector
{
    public class BillBuyFeeListGridSelector : GridColumnSelector
	{
        public BillBuyFeeListGridSelector(CMControls.CMXWGrid grid, TBills fbills)
            : base(grid,fbills)
        {
        }


        /// <summary>
        /// Each record must be an Otype, because the explicit cast throws otherwise. With an empty
        /// list nothing is written, but focus still moves.
        /// </summary>
        protected override void SetOtypeColumn(List<BaseInfo> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                // The selected row is read afresh on each pass, so each record writes into
                // whatever row is selected at that point. A new HashObject stands in when nothing
                // is selected.
                IHashObject sel_hrow_value = grid.SelectedRowData;
                if (sel_hrow_value == null)
                    sel_hrow_value = new HashObject();

                Otype otype = (Otype)records[i];
                sel_hrow_value["ofullname"] = otype.FullName;
                sel_hrow_value["atypeid"] = otype.ATypeId;
                sel_hrow_value["ausercode"] = otype.UserCode;
                sel_hrow_value["afullname"] = otype.AFullName;
                sel_hrow_value["orec"] = otype.Rec;
                sel_hrow_value["feetypeid"] = otype.GTypeId;
                // Commits the row values, then recomputes the formula driven by column c20 for the
                // selected row index.
                grid.ModifySelRowDataAndAppendRow(sel_hrow_value);
                (grid.Form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.c20].szDataBaseName, grid.SelectedRowIndex, true);
            }

            //跳到相应的列
            Column sel_column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
            // Focus moves only if a next editable column after the focused column exists.
            if (sel_column != null)
                sel_column.Focus();

        }
	}
}
