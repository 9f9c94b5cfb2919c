/*
 * Collects the bill-side helpers used when rows are pulled in from other bills, when a linked bill
 * is opened, and after save, audit or voucher actions finish. Grid helpers scan rows by index and
 * read source fields through the grid's CMVchNumbers column names, treating a missing value as 0;
 * the clear helpers drop the whole grid on the first mismatching row. ProcessBillOpenType chains
 * Load with SaveData or Auditing callbacks and reports the outcome through OnSettled. The
 * after-action methods share FBills, BillState, BillModifyState and FBillAuditer, and most return
 * the page to an empty Browse state with vchcode set to 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using BillFunction = ClientCommonLibrary.Bills.Common.BillFunction;
using CommonServer.Bills.Proxy;
using CommonClient.BillAuditProcess;
using CommonClient.Selector;
using CommonClient.Bills.BillSelector;
using CommonClient.PtypeBatchPrint;

namespace CommonClient.Bills
{
	public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
		where TForm : Form
		where TService : BillParentServiceProxy
	{
		/// <summary>
		/// Builds the page parameters for the product batch print dialog: the column database names
		/// mapped from FBills.BillMainFields let the dialog read quantity, unit and total values
		/// from the saved grid rows, and KtypeId comes from GetBillOutGoingStock.
		/// </summary>
		protected void DoPtypeGatherClick(object sender, EventArgs e)
		{
			IHashObject pageParams = new HashObject();
			pageParams["Vchtype"] = FBills.realvchtype;
			PtypeBatchPrintParams batchParams = new PtypeBatchPrintParams
			{
				Vchtype = FBills.realvchtype,
				Vchcode = FBills.vchcode,
				KtypeId = GetBillOutGoingStock(),
				GridContainKtype = BillFunction.CheckKtypeColExists(billMainGrid),
				ProDateColName = FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName,
				BlockNoColName = FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName,
				QtyColName = FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName,//数量
				nUnitColName = FBills.BillMainFields[TBillColumnNumField.nUnitQty].szDataBaseName,// 辅助单位数量
				BaseQtyColName = FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName,//基本单位数量
				FzQtyColName = FBills.BillMainFields[TBillColumnNumField.FzQty].szDataBaseName,//辅助数量
				FzQtyColName2 = FBills.BillMainFields[TBillColumnNumField.FzQty2].szDataBaseName,//辅助数量2
				QtyOtherColName = FBills.BillMainFields[TBillColumnNumField.Qty_Other].szDataBaseName,
				BillUnitColName = FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName,
				BillUnitFZColName = FBills.BillMainFields[TBillColumnNumField.Unit2].szDataBaseName,
				BillUnitFZColName2 = FBills.BillMainFields[TBillColumnNumField.Unit2_2].szDataBaseName,
				UnitRateColName = FBills.BillMainFields[TBillColumnNumField.UnitRate].szDataBaseName,
				UnitRateColName2 = FBills.BillMainFields[TBillColumnNumField.UnitRate2].szDataBaseName,
				TotalColName = FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName,
				DiscountTotalColName = FBills.BillMainFields[TBillColumnNumField.DiscountTotal].szDataBaseName,
				TaxTotalColName = FBills.BillMainFields[TBillColumnNumField.TaxTotal].szDataBaseName,
				BillState = this.BillState,
				BillModifyState = this.BillModifyState,
				PrintTitle     = new MasterFieldDataCollection()
			};
			// The PrintTitle collection is created empty in the initializer and is passed here
			// with the form before batchParams is stored in pageParams.
			InitPrintMasterData(batchParams.PrintTitle, new HashObject(), Form, false);

			pageParams["BatchParams"] = batchParams;

			// SaveData is called once, and the list is used both for the row count and as
			// "griddata".
			System.Collections.IList GridData = billMainGrid.SaveData();
			// Printing in the dialog is offered only when the form's print button is enabled and
			// the grid has at least one row.
			pageParams["print"] = Form.FindControl<CMToolPrintButton>("btnPrint").IsEnabled && GridData.Count > 0;
			pageParams["ViewCost"] = CheckDetailLimit(FuncDetailPowers.look_stockActCost);
			pageParams["griddata"] = GridData;

			PtypeBatchPrintAction action = new PtypeBatchPrintAction();
			action.PageParams = pageParams;
			action.ExecuteModal();
		}

		/// <summary>
		/// Clears the whole grid at the first row whose source bill type is set and differs from
		/// sourceVchtype; rows with no source type read as 0 and are skipped. Example:
		/// sourceVchtype 11 with rows of 0 and 11 keeps the grid, while one row of 16 clears it.
		/// </summary>
		protected void ClearGridWhenDifferentSource(CMXWGrid grid, int sourceVchtype)
		{
			for (int i = 0; i <= grid.RecordCount - 1; i++)
			{
				var row = grid.GetRowData(i);
				if (row == null)
					continue;

				int detailSourceVchType = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcvchtype_detail].szDataBaseName, 0);
				if (detailSourceVchType > 0 && detailSourceVchType != sourceVchtype)
				{
					grid.Clear();
					return;
				}
			}
		}

		/// <summary>
		/// Like the one-type version, but a row with a source type also mismatches when its settle
		/// source type differs. A row whose first source type is 0 is skipped even if its settle
		/// type differs.
		/// </summary>
		protected void ClearGridWhenDifferentSource(CMXWGrid grid, int sourcevchtype, int sourcevchtype2)
		{
			for (int i = 0; i <= grid.RecordCount - 1; i++)
			{
				var row = grid.GetRowData(i);
				if (row == null)
					continue;

				int detailSourceVchType = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcvchtype_detail].szDataBaseName, 0);
				int detailSourceVchType2 = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.SettleSrcvchType_detail].szDataBaseName, 0);
				if (detailSourceVchType > 0 && (detailSourceVchType != sourcevchtype || detailSourceVchType2 != sourcevchtype2))
				{
					grid.Clear();
					return;
				}
			}
		}

		/// <summary>
		/// Compares the incoming details, not the grid rows, against the supplier title value; an
		/// empty supplier clears the grid without looking at the details.
		/// </summary>
		protected void ClearGridWhenDifferentBtype(CMXWGrid grid, System.Collections.IList details)
		{
			// A null Value on the supplier selector is read as the empty string.
			string btypeId = (FBills.BillTitles[TBillTitleProperty.Supplier].Controls as XWSelectorEdit).Value == null ? "" : (FBills.BillTitles[TBillTitleProperty.Supplier].Controls as XWSelectorEdit).Value.ToString();
			if (string.IsNullOrEmpty(btypeId))
			{
				grid.Clear();
				return;
			}
			foreach (HashObject row in details)
			{
				if (row.GetValue<string>("btypeid") != btypeId)
				{
					grid.Clear();
					return;
				}
			}
		}

		/// <summary>清空销售选单和销售订单不同供应商的单据明细</summary>
		/// <param name="grid"></param>
		/// <param name="details"></param>
		/// <returns>返回是否清空</returns>
		protected bool ClearGridWhenDifferentBtypeAndSettleBtype(CMXWGrid grid, System.Collections.IList details)
		{
			// Both ids default to the empty string when their selector has no value.
			string btypeId = (FBills.BillTitles[TBillTitleProperty.Supplier].Controls as XWSelectorEdit).Value == null ? "" : (FBills.BillTitles[TBillTitleProperty.Supplier].Controls as XWSelectorEdit).Value.ToString();
			string settleBtypeId = (FBills.BillTitles[TBillTitleProperty.SettleBtype].Controls as XWSelectorEdit).Value == null ? "" : (FBills.BillTitles[TBillTitleProperty.SettleBtype].Controls as XWSelectorEdit).Value.ToString();
			// The grid is cleared unconditionally only when both ids are empty; if just one is
			// empty, the loop still runs and compares the rows against the empty string for that
			// id.
			if (string.IsNullOrEmpty(btypeId) && string.IsNullOrEmpty(settleBtypeId))
			{
				grid.Clear();
				return true;
			}
			foreach (HashObject row in details)
			{
				if (row.GetValue<string>("btypeid") != btypeId || row.GetValue<string>("settlebtypeid") != settleBtypeId)
				{
					grid.Clear();
					return true;
				}
			}
			// False means every detail row matched both ids and the grid was left as it was.
			return false;
		}

		/// <summary>
		/// Returns true when any grid row already carries this source line order; since a missing
		/// value reads as 0, passing 0 matches rows that have no source.
		/// </summary>
		protected bool HasSameSourceBillDetail(CMXWGrid grid, int sourcedlyorder)
		{
			for (int i = 0; i <= grid.RecordCount - 1; i++)
			{
				var row = grid.GetRowData(i);
				if (row == null)
					continue;

				int src = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcdlyorder_detail].szDataBaseName, 0);
				if (src == sourcedlyorder)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Both orders must match within the same row; a row matching only one of them does not
		/// count.
		/// </summary>
		protected bool HasSameSourceBillDetail(CMXWGrid grid, int sourcedlyorder, int sourcedlyorder2)
		{
			for (int i = 0; i <= grid.RecordCount - 1; i++)
			{
				var row = grid.GetRowData(i);
				if (row == null)
					continue;

				int src = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcdlyorder_detail].szDataBaseName, 0);
				int src2 = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.SettleSrcdlyorder_detail].szDataBaseName, 0);
				if (src == sourcedlyorder && src2 == sourcedlyorder2)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A row counts as a duplicate only when source bill type, source bill code and source line
		/// order all match.
		/// </summary>
		protected bool HasSameSourceBillDetail(CMXWGrid grid, int sourcevchtype, int sourcevchcode, int sourcedlyorder)
		{
			for (int i = 0; i <= grid.RecordCount - 1; i++)
			{
				var row = grid.GetRowData(i);
				if (row == null)
					continue;

				int srcVchtype = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcvchtype_detail].szDataBaseName, 0);
				int srcVchcode = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcvchcode_detail].szDataBaseName, 0);
				int srcDLYOrder = row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcdlyorder_detail].szDataBaseName, 0);

				if (srcVchtype == sourcevchtype && srcVchcode == sourcevchcode && srcDLYOrder == sourcedlyorder)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Stores the account selector's Tag as the last account type for this real bill type; a
		/// missing account control or a null Tag skips the call. A Tag outside the Int16 range
		/// makes Convert.ToInt16 throw.
		/// </summary>
		private void SaveLastAccountType()
		{
			if (FBills.BillTitles[TBillTitleProperty.Account].Controls == null)
				return;

			var edit = FBills.BillTitles[TBillTitleProperty.Account].Controls as XWSelectorEdit;
			if (edit.Tag == null)
				return;

			Service.SaveLastAccountType(FBills.realvchtype, (int)System.Convert.ToInt16(edit.Tag));
		}

		/// <summary>
		/// Returns false without scanning when the grid has no source-type column configured;
		/// otherwise any row with a positive source type counts.
		/// </summary>
		private bool GridHasSourceBillRow(CMXWGrid grid)
		{
			if (string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.srcvchtype_detail].szDataBaseName))
				return false;

			for (int i = 0; i <= grid.RecordCount - 1; i++)
			{
				var row = grid.GetRowData(i);
				if (row == null)
					continue;

				if (row.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.srcvchtype_detail].szDataBaseName, 0) > 0)
					return true;
			}
			return false;
		}

		protected double GetBtypeCurrentARAP(string btypeId)
		{
			// Passes FBills.vchtype, not realvchtype, together with the SQL fragment from
			// HookObject.
			return Service.GetBtypeCurrentARAP(FBills.vchtype, btypeId, HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
		}

		public TBills GetBills()
		{
			return FBills;
		}

		/// <summary>
		/// Chooses the opening flow from FBills.openType; any other open type does nothing here.
		/// </summary>
		protected void ProcessBillOpenType()
		{
			if (FBills.openType == TBillOpenType.New)
			{   //新开链接单据
				// A new linked bill only loads, then falls back to the Default open type.
				Load(loadResult => FBills.openType = TBillOpenType.Default, false);
			}
			else if (FBills.openType == TBillOpenType.SourceBill)
			{   //新开由源单据生成的链接单据
				// A failed load closes the form and reports Abandon; a successful one switches to
				// Edit and saves at once.
				Load(loadResult =>
				{
					if (loadResult != TBillLoadState.Succeed)
					{
						this.Form.DoOk();
						if (null != OnSettled)
						{
							OnSettled(TBillSettleState.Abandon);
						}
					}
					else
					{
						// The bill number is refreshed for an inserted bill only when system
						// setting 72 is off.
						if (BillState == TBillState.Insert)
						{
							if (!GlobalStaticParams.CheckSysCon(72))
							{
								RefreshBillNumber();
							}
						}

						this.BillModifyState = TBillModifyState.Edit;

						SaveData(saveResult =>
						    {
						        // Any save result other than Faile is reported as Abandon.
						        TBillSettleState state = TBillSettleState.Abandon;
						        if (saveResult == TBillSaveAuditState.Faile)
						        {
						            state = TBillSettleState.Fail;
						        }
						        else if (FBills.batchType == TBillBatch.BatchNoticeSale)
						        {
						            // For BatchNoticeSale the form stays open: open and batch
						            // types are reset and the return skips DoOk and OnSettled.
						            FBills.openType = TBillOpenType.Default;
						            FBills.batchType = TBillBatch.NoBatch;

						            // Without the print detail right the saved bill is left
						            // read-only in View state.
						            if (!this.CheckDetailLimit(FuncDetailPowers.print))
										this.BillModifyState = TBillModifyState.View;
							        
						            return;
						        }

						        this.Form.DoOk();
						        if (null != OnSettled)
						        {
						            OnSettled(state);
						        }
						    });
					}
				}, true);
			}
			else if (FBills.openType == TBillOpenType.Audit)
			{   //新开由审核单据生成的链接单据
				// Audit flow: load, then audit; the form is closed and OnSettled called whatever
				// the audit result, with Fail only for Faile.
				Load(loadResult =>
				{
					if (loadResult != TBillLoadState.Succeed)
					{
						this.Form.DoOk();
						if (null != OnSettled)
						{
							OnSettled(TBillSettleState.Abandon);
						}
					}
					else
					{
						Auditing(auditResult =>
						    {
						        TBillSettleState state = TBillSettleState.Abandon;
						        if (auditResult == TBillSaveAuditState.Faile)
						        {
						            state = TBillSettleState.Fail;
						        }

						        this.Form.DoOk();
						        if (null != OnSettled)
						        {
						            OnSettled(state);
						        }
						    });
					}
				}, false);
			}
		}

        /// <summary>
        /// Opens a unit quantity dialog on double-click in a quantity column. It gives up in View
        /// state, on the Qty_Other column, on read-only grids or columns, with no selected row or
        /// product, when the begin-edit event is cancelled, or when ColumnCanModify refuses.
        /// </summary>
        public virtual void GridQtyDblClick(object sender, EventArgs e)
        {
            if (BillModifyState == TBillModifyState.View)
                return;
			if ((sender as Column).DataField == ((sender as Column).OwningGrid as CMXWGrid).CMVchNumbers[TBillColumnNumField.Qty_Other].szDataBaseName)
				return;

			CMXWGrid grid = null;
			Column col = null;

            grid = (sender as Column).OwningGrid as CMXWGrid;
            col = sender as Column;

			if (grid.IsReadOnly || col.IsReadOnly)
				return;

			//获得行数据
			var rowData = grid.SelectedRowData;
			if (rowData == null)
				return;

			var ptypeId = rowData.GetValue<String>("ptypeid");
			if (string.IsNullOrEmpty(ptypeId))
				return;

			// Raising CellBeginEdit lets grid handlers veto the edit just as a normal cell edit
			// would.
			var arg = new DataGridCellBeginEditEventArgs(rowData, grid.SelectedRowIndex, col);
			grid.RaiseCellBeginEdit(arg);
			if (arg.Cancel)
				return;

			if (!ColumnCanModify(col, grid.SelectedRowIndex, rowData))
				return;

            // Counts the product's non-empty unit1 to unit3 names; the dialog opens only with at
            // least two units. Example: unit1 "box" and unit2 "piece" give 2, so it continues.
            var rates = 0;
			if (!string.IsNullOrEmpty(LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit1", ptypeId)))
				rates++;
			if (!string.IsNullOrEmpty(LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit2", ptypeId)))
				rates++;
			if (!string.IsNullOrEmpty(LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit3", ptypeId)))
				rates++;

			if (rates <= 1)
				return;

			bool isFz = false;
			Column fzCol = null;
			// The edit is redirected to the BaseQty column only if that column exists, is
			// writable, is not vetoed by CellBeginEdit and passes ColumnCanModify; otherwise the
			// clicked column keeps the value.
			if (GetBillUseBaseQtyColumnForInputQty(col.DataField) && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName))
			{
				fzCol = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName);
				if (!fzCol.IsReadOnly)
				{
					arg = new DataGridCellBeginEditEventArgs(rowData, grid.SelectedRowIndex, fzCol);
					grid.RaiseCellBeginEdit(arg);
					if (!arg.Cancel)
					{
						if (ColumnCanModify(fzCol, grid.SelectedRowIndex, rowData))
							isFz = true;
					}
				}
			}
			if (isFz)
				col = fzCol;

			var qty = rowData.GetValue<double>(col.DataField, 0);

            var qtyInputForm = new BillQtyInputAction();
			qtyInputForm.PageParams["ptypeid"] = ptypeId;
			qtyInputForm.PageParams["qty"] = qty;
			qtyInputForm.Form.ShowModal();
			// The Ok handler is attached to the dialog form and writes the result into
			// col.DataField of the captured row.
			qtyInputForm.Form.Ok += delegate(object formObj, System.ComponentModel.CancelEventArgs args)
			{
				var dbQty = qtyInputForm.ResultParent;
				if (dbQty != qty)
				{
					var isOk = true;
					// A negative result is kept only if IPtypeModulePower exists and allows
					// negative bill entry; otherwise the old quantity is written back.
					if (dbQty < 0)
					{
						IPtypeModulePower power = Module.Current.GetInterface<IPtypeModulePower>();
						if (power == null)
							isOk = false;
						else
							isOk = power.CheckOpenBillNegative();
					}

					if (isOk)
						rowData.SetValues(col.DataField, dbQty.ToString());
					else
						rowData.SetValues(col.DataField, qty.ToString());

					//仓库库存不足提示
					if (GlobalStaticParams.CheckSysCon(TSysConParams.syscon_noAllowWhenKtypeNoStock) && dbQty != 0)
					{
						//交货单，退货单与预订单不控制库存，选单控制库存
						IPtypeModulePower power = Module.Current.GetInterface<IPtypeModulePower>();
						if (null != power && !power.CheckOpenBillNegative())
						{
							string qtyColumnName = CommonFunc.GetPropertyGroupColumnName(grid, null, TPtypePropertyGroup.Qty);
							// currentQty is the old value when the edited column is the quantity
							// column, else the row's quantity column value.
							double currentQty = col.DataField == qtyColumnName ? qty : rowData.GetValue<double>(qtyColumnName, 0);
							double currentStock = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Curkcqty].szDataBaseName, 0);
							// Warns when the new value exceeds stock and either grows past current
							// quantity or shrinks while current quantity, rounded by
							// Convert.ToInt32, is still at least stock. Example: stock 5, current
							// 10, new 7: 7 > 5, 7 < 10 and 10 >= 5, so it warns.
							if (dbQty > currentStock && (dbQty > currentQty || (dbQty < currentQty && Convert.ToInt32(currentQty) >= currentStock)))
							{
								bool newRow = rowData.GetValue<int>("ptypecode_inc", 0) == 0;
								if (!newRow || GlobalStaticParams.CheckSysCon(TSysConParams.syscon_noAllowWhenKtypeNoStock))
								{
									// The value written above is kept; the return only stops the
									// handler after the message.
									Page.ShowMessage(LanguageCenter.Current.Translate("ui_s_o_n_qty_low_stock"));
									return;
								}
							}
						}
					}
				}
			};
		}

		/// <summary>
		/// Defaults to true, so the base quantity column is preferred unless an override returns
		/// false for the clicked field.
		/// </summary>
		protected virtual bool GetBillUseBaseQtyColumnForInputQty(string dataField)
		{
			return true;
		}

		/// <summary>
		/// For vchtype 16, 21 or 48 the Warehouse selector value is used; otherwise the
		/// FromWarehouse selector if its control exists; else the empty string, which becomes the
		/// print dialog's KtypeId.
		/// </summary>
		protected virtual string GetBillOutGoingStock()
		{
			if (FBills.vchtype.In(new int[] { 16, 21, 48 }))//销售订单、预订单、出库调价单
				return ((FBills.BillTitles[TBillTitleProperty.Warehouse].Controls as XWSelectorEdit).Value).ToString();
			else if (FBills.BillTitles[TBillTitleProperty.FromWarehouse].Controls != null)//调拨类单据
				return ((FBills.BillTitles[TBillTitleProperty.FromWarehouse].Controls as XWSelectorEdit).Value).ToString();
			else
				return "";
		}

		protected virtual bool GetBillCanUsePtypeGather()
		{
			// Product gathering is enabled only for the listed vchtype values.
			return FBills.vchtype.In(new int[] { 151, 11, 25, 21, 141, 48, 16, 46, 47 });//16开启销售订单。
		}

		bool ICheckFormCanOpen.NeedCheckFormCanOpen(IHashObject pageParams)
		{
			// The open check runs only when the BillOpenType page parameter is New.
			return pageParams.GetValue<TBillOpenType>("BillOpenType") == TBillOpenType.New;
		}

		private void RefreshbObTimeStampAfter(Carpa.Collections.IHashObject result)
		{
			// A non-negative retCode resets the page to an empty Browse bill with vchcode 0; a
			// negative one only shows errMessage and leaves the bill untouched.
			int retCode = result.GetValue<int>("retCode");
			//刷新成功
			if (retCode >= 0)
			{
				BillState = TBillState.Browse;//设置为浏览状态
				ClearBillData();//清空控件数据
				BillModifyState = TBillModifyState.Browse;
				FBills.vchcode = 0;
			}
			else
				Galbenia.Windows.Common.MessageBox.Show(result.GetValue<string>("errMessage"));//刷新失败
		}

		#region 审核管理

		/// <summary>刷新审核控件</summary>
		private void RefreshAudit()
		{
			//审核人
			lbAuditor.Text = FBillAuditer.GetAuditor();
			//修改-浏览 时间戳
			BillOldBillInfo.obTimeStamp = Service.GetBillTimeStamp(FBills.vchcode, FBills.realvchtype);
			//设置控件状态
			if (FBillAuditer.BillIsAudit())
			{
				// The state follows FBillAuditer.BillIsAudit after the auditor label and timestamp
				// are refreshed.
				BillState = TBillState.Audit;
			}
			else
			{
				BillState = TBillState.UnAudit;
			}
		}

		/// <summary>退审核操作后</summary>
		private void RejectedAfter()
		{
			// Same refresh as RefreshAudit, with FIsRejected raised first.
			FIsRejected = true;
			//审核人
			lbAuditor.Text = FBillAuditer.GetAuditor();
			//修改-浏览 时间戳
			BillOldBillInfo.obTimeStamp = Service.GetBillTimeStamp(FBills.vchcode, FBills.realvchtype);
			//设置控件状态
			if (FBillAuditer.BillIsAudit())
			{
				BillState = TBillState.Audit;
			}
			else
			{
				BillState = TBillState.UnAudit;
			}
		}
		#endregion

		private void ModifyLoadAfter(TBillLoadState loadResult)
		{
			// onModifyClicking is true only around the assignment to BillModifyState;
			// ModifyClickAfter runs after it is cleared.
			onModifyClicking = true;
			//设置当前状态为编辑
			this.BillModifyState = TBillModifyState.Edit;
			onModifyClicking = false;
			ModifyClickAfter();
		}

		/// <summary>
		/// Copied data from PageParams is loaded before the custom and manual fields are reset, so
		/// the reset sees the copied values.
		/// </summary>
		private void Load()
		{
			//通过上一层传过来的参数 设置
			LoadCopyData(this.PageParams);
			//设置自定义字段,手工字段的状态
			ResetBillFreedomField();
		}

		private void ProcessAfter(TBillProcessState processState)
		{
            if (processState == TBillProcessState.Succeed)
            {

                // Only a successful process empties the page; FBillAuditer.VchCode is zeroed along
                // with FBills.vchcode so no bill stays selected.
                BillState = TBillState.Browse;//设置单据的状态
                ClearBillData();//先把数据的值为空，然后重新加载数据。
                FBills.vchcode = 0; //是当前所在的单据为空
                FBillAuditer.VchCode = 0;
                BillModifyState = TBillModifyState.Browse;
            }
        }

		private void DeleteBillConfirmed()
		{
			DeleteBill();
		}

		private void ResetAfterSave()
		{
			// Same reset as after processing, then the bill edit views are refreshed through
			// CommonFunc.RefreshBillData.
			BillState = TBillState.Browse;//设置为浏览状态
			ClearBillData();//清空控件数据
			BillModifyState = TBillModifyState.Browse;
			FBills.vchcode = 0;
			CommonFunc.RefreshBillData(BillMode.Bill);//刷新单据编辑界面
		}

		private void UnVouchFlagAfter(TBillProcessState result)
		{
			//成功
			if (result == TBillProcessState.Succeed)
			{
				// Only a successful result closes the form.
				TForm frm = this.Form;
				frm.Close(true);
			}
		}

		/// <summary>生成的前操作</summary>
		/// <param name="result">生成成功返回true 失败返回false</param>
		private void CreateVoucherBeforeProcess(TBillProcessState result)
		{
			//成功
			if (result == TBillProcessState.Succeed)
			{
				//生成成功，直接退出
				TForm frm = this.Form;
				// A successful generation closes the form at once.
				frm.Close(true);
			}
			else
			{
				//生成出错，关闭时不自动关闭
				TForm frm = this.Form;
				// After a failure AutoClosing is set to false in the form's page parameters,
				// leaving the form open.
				frm.PageParams["AutoClosing"] = false;
			}
		}

		private void openVoucherForm_Closed(object voucherForm, EventArgs closedArgs)
		{
			// Closing the voucher form sets canLoadVoucher, so a voucher may be opened again.
			canLoadVoucher = true;
		}

		/// <summary>查询历史单据 注册关闭时允许查看凭证事件</summary>
		/// <param name="form"></param>
		private void RegisterFormCloseEvent(Form form)
		{
			//注册关闭事件
			form.Closed += delegate(object source, EventArgs e)
			{
				// Each form passed here sets canLoadVoucher when it closes, like
				// openVoucherForm_Closed.
				canLoadVoucher = true;
			};
		}
	}
}
