/*
 * Runs a grid dialog that splits a bill's payment or receipt across several cash or bank accounts.
 * Initialize reads the bill type, the two bill states and a list of TSettledRecord from page
 * parameters, loads the records into the grid padded to at least five rows, and locks editing in
 * browse mode. Grid edits, row menu actions and selector picks move BillModifyState to the modify
 * state. On OK, rows that have an account are checked, the record list is cleared and refilled
 * from the grid, and it goes to OnSettled together with the state.
 */
using System;
using System.Collections;
using System.Windows;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Bills.Subject.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

using Carpa.Net;
using System.Collections.Generic;

namespace CommonClient.Bills.Subject
{
	public class MultiSettledAction : PageAction<MultiSettledForm,MultiSettledServiceProxy>,ColumnSelectorPageParams
	{
		public MultiSettledAction(MultiSettledForm form) : base(form) { }
		
		public MultiSettledAction() { }
		
		protected override MultiSettledForm CreateForm()
		{
			return GamlReader.LoadForm<MultiSettledForm>("Bills/Subject/MultiSettled.gaml");
		}
		
		public override void Initialize()
		{
            base.Initialize();

            FVchType = PageParams.GetValue<int>("vchtype");
            // Type codes above 10000 carry the parent type above their last four digits; for
            // example 450012 / 10000 gives 45 by integer division. The parent type drives the
            // title, the sign rule and the selector mode.
            FParVchtype = FVchType > 10000 ? FVchType / 10000 : FVchType;
            BillState = PageParams.GetValue<TBillState>("BillState");
            BillModifyState = PageParams.GetValue<TBillModifyState>("BillModifyState");
            FMulSettledData = PageParams.GetValue<IList>("MulSettledRecord");

            // Parent types 45 and 34 get a payment title; every other type gets a receipt title.
            if (FParVchtype == 45 || FParVchtype == 34)
                Form.Title = "单据付款－" + GlobalStaticParams.GetBillName(FVchType);
            else
                Form.Title = "单据收款－" + GlobalStaticParams.GetBillName(FVchType);

            // Only parent type 26 lets the total column go negative, down to -100000000;
            // DobtnOkClick matches this by skipping its negative check for 26.
            if (FParVchtype == 26)
            {
                NumberColumn FundColumn = Form.MainGrid.FindColumn("total") as NumberColumn;
                FundColumn.NumberType = NumberType.Double;
                FundColumn.MinValue = -100000000;
            }

            Form.LbTitle.Text = Form.Title;

            // Browse mode makes the grid read-only and leaves the dialog with only a close button.
            Form.MainGrid.IsReadOnly = BillModifyState == TBillModifyState.bm_State_Browse;
            if (BillModifyState == TBillModifyState.bm_State_Browse)
            {
                Form.btnOk.IsVisible = false;
                Form.btnCancel.Text = "关闭";
            }

            Form.MainGrid.PopopMenuLoading += DoMainGridPopopMenuLoading;
            Form.MainGrid.PopopMenuLoaded += DoMainGridPopopMenuLoaded;
            Form.MainGrid.AllowExport = false;
            Form.MainGrid.AllowExpression = false;
            Form.MainGrid.AllowLocate = false;
            // Matches LoadMainData, which pads the grid to five rows.
            Form.MainGrid.CMMinRowCount = 5;
            LoadMainData();

            // Attached only after LoadMainData, so a Change raised while the initial rows are
            // appended is not handled.
            Form.MainGrid.Change += DoGridChange;
		}
		
		/// <summary>
		/// Appends one row per record, then blank rows up to five in total; with 2 records it adds
		/// 3 blanks, with 7 records none. Blank rows store total as the string "0".
		/// </summary>
		private void LoadMainData()
		{
            int ISCount = FMulSettledData.Count;
            for (int i = 0; i < ISCount; ++i)
			{
                TSettledRecord rec = (TSettledRecord)FMulSettledData[i];
                IHashObject obj = new HashObject();
                obj["atypeid"] = rec.ATypeId;
                obj["ausercode"] = rec.AUserCode;
                obj["afullname"] = rec.AFullName;
                obj["anamepy"] = rec.ANamePy;
                obj["acomment"] = rec.AComment;
                obj["total"] = rec.Total;

                Form.MainGrid.AppendRowData(obj);
            }

            for (int i = ISCount; i < 5; i++)
            {
                IHashObject obj = new HashObject();
                obj["atypeid"] = "";
                obj["ausercode"] = "";
                obj["afullname"] = "";
                obj["anamepy"] = "";
                obj["acomment"] = "";
                obj["total"] = "0";
                Form.MainGrid.AppendRowData(obj);
            }
            // Selecting the first row is deferred through the dispatcher, and any exception it
            // throws is swallowed.
            Form.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    Form.MainGrid.SelectedRowIndex = 0;
                }
                catch
                {
                }
            });            
		}
		
		/// <summary>
		/// Adds insert-before, insert-after and delete items, tagged so DoMainGridPopopMenuLoaded
		/// can find them.
		/// </summary>
		protected virtual void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem mi = new MenuItem();
            mi.Text = "前插一行";
            mi.Tag = TBillPopupItem.ResultionageLineForward;
            mi.BeginGroup = true;
            mi.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(mi);

            mi = new MenuItem();
            mi.Text = "后插一行";
            mi.Tag = TBillPopupItem.ResultionageLineNext;
            mi.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(mi);

            mi = new MenuItem();
            mi.Text = "删除一行";
            mi.Tag = TBillPopupItem.ResultionagedelLine;
            mi.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(mi);
        }
		
		/// <summary>
		/// Disables the three row items in browse mode; items with other tags are left unchanged.
		/// </summary>
		protected virtual void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem mi in e.PopupMenu.Items)
            {

                if (mi.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)mi.Tag)
                    {
                        case TBillPopupItem.ResultionageLineForward:
                        case TBillPopupItem.ResultionagedelLine:
                        case TBillPopupItem.ResultionageLineNext:
                            {
                                mi.IsEnabled = !(BillModifyState == TBillModifyState.bm_State_Browse);
                            }
                            break;
                    }
                }
            }
        }
		
		#region ----------------UI事件----------------
		
		/// <summary>
		/// Checks every row before changing anything: the first loop stops at the first bad amount
		/// and reports its 1-based row number, and the second loop rebuilds the records. Both loops
		/// skip null rows and rows with no atypeid, so blank padding rows are never saved.
		/// </summary>
		internal void DobtnOkClick(object sender, EventArgs e)
		{
            if (BillModifyState == TBillModifyState.bm_State_Browse)
            {
                Form.Close();
                return;
            }

            int count = Form.MainGrid.RecordCount;
            for (int i = 0; i < count; ++i)
            {
                IHashObject row_data = Form.MainGrid.GetRowData(i);
                if (row_data == null)
                    continue;                    
                if (String.IsNullOrEmpty(row_data.GetValue<string>("atypeid")))
					continue;

                double jje = row_data.GetValue<double>("total");
                // Amounts within 0.00001 of zero count as zero; for example, 0.000001 on the third
                // grid row fails with row 3 in the message.
                UIUtils.CheckError(Math.Abs(jje) < 0.00001, string.Format("第{0}行数据，金额不能为0。", i + 1));
                // Negative amounts are refused for every parent type except 26.
                UIUtils.CheckError((FParVchtype != 26) && (jje < -0.00001), string.Format("第{0}行数据，金额不能为负。", i + 1));	
            }

            // Every row has already passed the checks, so a failed check can never leave this list
            // cleared and half refilled.
            FMulSettledData.Clear();
            int j = 0;
            for (int i = 0; i < count; ++i)
            {
                IHashObject row_data = Form.MainGrid.GetRowData(i);
                if (row_data == null)
                    continue;
                if (String.IsNullOrEmpty(row_data.GetValue<string>("atypeid")))
                    continue;
                ++j;                

                TSettledRecord ASArec = new TSettledRecord();
                ASArec.ATypeId = row_data.GetValue<string>("atypeid");
                ASArec.AUserCode = row_data.GetValue<string>("ausercode");
                ASArec.AFullName = row_data.GetValue<string>("afullname");
                ASArec.ANamePy = row_data.GetValue<string>("anamepy");
                ASArec.AComment = row_data.GetValue<string>("acomment");
                ASArec.Total = row_data.GetValue<double>("total");

                FMulSettledData.Add(ASArec);
            }

            // The callback receives the current state, which is BaseModify after any edit,
            // together with the rebuilt record list.
            HashObject ApageParam = new HashObject();
            ApageParam["BillModifyState"] = BillModifyState;
            ApageParam["MulSettledRecord"] = FMulSettledData;

            if (OnSettled != null)
                OnSettled(ApageParam);

            Form.DoOk();
		}
		
		internal void DobtnCancelClick(object sender, EventArgs e)
		{
            Form.Close();
		}
		#endregion

        
        
        /// <summary>
        /// Reuses the column's own parameter object when it has one, so the keys written here stay
        /// on that column between calls. Typed text is used as a filter only when the user changed
        /// it, and parent types 6 and 34 select bank accounts while all others select cash
        /// accounts.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject row_data = Form.MainGrid.SelectedRowData;

            IHashObject param = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bs_SelectUse };
            param["vchtype"] = FParVchtype;
            param["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            if (FParVchtype == 6 || FParVchtype == 34)
                param["Mode"] = TCMSubjectType.ct_bank;
            else
                param["Mode"] = TCMSubjectType.ct_cash;

            return param;
        }

        /// <summary>
        /// Padding rows hold total as the string "0"; once a row has an account, total is rewritten
        /// as a number, 0 if it converts to zero, or else its double value.
        /// </summary>
        internal void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            if (BillModifyState != TBillModifyState.bm_State_Browse)
                BillModifyState = TBillModifyState.bm_State_BaseModify;
            IHashObject row_data = Form.MainGrid.SelectedRowData;
            if (row_data != null && !String.IsNullOrEmpty(row_data.GetValue<string>("atypeid")))
                row_data["total"] = AppUtils.ToDouble(row_data.GetValue<double>("total")) == 0 ? 0 : row_data.GetValue<double>("total");
        }

        internal void DoGridChange(object sender, EventArgs e)
        {
            if (BillModifyState != TBillModifyState.bm_State_Browse)
                BillModifyState = TBillModifyState.bm_State_BaseModify;
        }
        /// <summary>
        /// On a cancelled bill, both the total cells and the column footer are drawn in red.
        /// </summary>
        internal void DoCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            if (BillState == TBillState.bs_Cancel)
            {
                if (e.Column.DataField.Equals("total"))
                {
                    e.TextColor = "Red";
                    e.Column.FooterTextColor = "Red";
                }
            }
        }

        /// <summary>
        /// Editing the amount is refused on rows without an account, so a total can only be entered
        /// after an account is picked.
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            if (e.Column.DataField.Equals("total"))
            {
                IHashObject row_data = (IHashObject)e.RowData;
                if (row_data == null || String.IsNullOrEmpty(row_data.GetValue<string>("atypeid")))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Row inserts and deletes set BaseModify directly; in browse mode the menu items that call
        /// them are disabled.
        /// </summary>
        internal virtual void DoAddOneRowUp(object sender, EventArgs e)
        {
            Form.MainGrid.CMAddOneRowUp();
            if (BillModifyState != TBillModifyState.bm_State_BaseModify)
                BillModifyState = TBillModifyState.bm_State_BaseModify;
        }

        internal virtual void DoAddOneRowDown(object sender, EventArgs e)
        {
            Form.MainGrid.CMAddOneRowDown();
            if (BillModifyState != TBillModifyState.bm_State_BaseModify)
                BillModifyState = TBillModifyState.bm_State_BaseModify;
        }

        internal virtual void DoDeleteOneRow(object sender, EventArgs e)
        {
            Form.MainGrid.CMDeleteSelectRow();
            if (BillModifyState != TBillModifyState.bm_State_BaseModify)
                BillModifyState = TBillModifyState.bm_State_BaseModify;
        }

        /// <summary>
        /// When a selector column is cleared on a row that still has an account, the row is passed
        /// to ModifySelectedRowData with null.
        /// </summary>
        internal void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            SelectorColumn temp_col = sender as SelectorColumn;
            XWGrid temp_grid = temp_col.OwningGrid as XWGrid;
            if (!String.IsNullOrEmpty(temp_grid.SelectedRowData.GetValue<string>("atypeid")))
            {
                if (String.IsNullOrEmpty(temp_grid.SelectedRowData.GetValue<string>(temp_col.DataField)))
                {
                    temp_grid.ModifySelectedRowData(null);
                }
            }
        }
		
		#region ----------------自定义属性----------------
		
		private int FVchType;
		
		/// <summary>
		/// Parent bill type set in Initialize; every type-based rule uses it, while FVchType is
		/// used only to derive it and to look up the bill name.
		/// </summary>
		private int FParVchtype;

		private TBillState BillState;
		
		/// <summary>
		/// Starts from the page parameter and moves to BaseModify on edits, except in browse mode;
		/// it is returned through OnSettled.
		/// </summary>
		private TBillModifyState BillModifyState;
		
		private IList FDataRowList = new ArrayList();
		
		/// <summary>
		/// Records shown in the grid; taken from the MulSettledRecord page parameter in Initialize
		/// and rebuilt when OK is clicked.
		/// </summary>
		private IList FMulSettledData = new ArrayList();
        
		/// <summary>
		/// Called on a successful OK with a HashObject that holds BillModifyState and
		/// MulSettledRecord.
		/// </summary>
		public MultiSelectedEventHandler OnSettled;
		
		#endregion
	}
}
