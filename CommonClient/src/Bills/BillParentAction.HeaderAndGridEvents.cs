/*
 * Event handlers for a bill form's header selectors and its grids. Header handlers copy the bill
 * type and date into a selector's parameters, or find the bill title slot that owns the control
 * and open a custom selector for it. Grid selector columns share an Enterflag handshake: an enter
 * press sets filter flags, and the next button click keeps or clears them. Context-menu commands
 * act on the control named by Form.ActiveControl, which DoContextMenu sets to the grid the menu
 * was opened on. Every row edit marks the bill as modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsFill;

using Carpa.Collections;
using Carpa.Net;
using CommonClient.BaseTypeInfo;
using CommonClient.CommonBox;
using CommonClient.Selector;
using CommonClient.CostCalculate;
using CommonClient.Bills.BillSelector;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>,
        BillForm, IPrintReportInterceptor, IPrintReportCheckRight,
        ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 单据表头事件
        /// <summary>
        /// Before the employee selector runs, it gets the bill's real voucher type and the current
        /// date text, so its choices depend on the header as it stands now.
        /// </summary>
        public void DoEtypeSelectorEditClick(object sender, EventArgs e)
        {
            (sender as SelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
            (sender as SelectorEdit).SelectorPageParams["billDate"] = billDateEdit.Text;

            SelectorEditSelect ese = new SelectorEditSelect((sender as SelectorEdit));
            ese.DoEtypeEditSelected();
        }
        /// <summary>
        /// Same as the employee handler, but the stock selector gets the voucher type and bill date
        /// first.
        /// </summary>
        public void DoKtypeSelectorEditClick(object sender, EventArgs e)
        {
            (sender as SelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
            (sender as SelectorEdit).SelectorPageParams["billDate"] = billDateEdit.Text;

            SelectorEditSelect ese = new SelectorEditSelect((sender as SelectorEdit));
            ese.DoKtypeEditSelected();
        }
        /// <summary>
        /// Unlike the employee and stock handlers, it passes no voucher type or date to the
        /// selector.
        /// </summary>
        public void DoSummarySelectorEditClick(object sender, EventArgs e)
        {
            SelectorEditSelect ese = new SelectorEditSelect((sender as SelectorEdit));
            ese.DoSummaryEditSelected();
        }

        /// <summary>
        /// Cancels the event's default handling and opens the custom base selector instead, passing
        /// only the control's label as LocationStr.
        /// </summary>
        public void DoUserDefinedSelectorDoubleClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IHashObject FormParams = new HashObject();

            e.Cancel = true;
            FormParams["LocationStr"] = (sender as SelectorEdit).Label;
            ShowCustomBaseSelecor((sender as SelectorEdit), FormParams);
        }

        /// <summary>
        /// For an enter press, the typed text goes in as filterStr, with isFilter and isEnter set,
        /// so the custom selector starts out filtered by what the user typed.
        /// </summary>
        public void DoUserDefinedSelectorEnterPress(object sender, EnterPressEventArgs e)
        {
            IHashObject FormParams = new HashObject();
            FormParams["filterStr"] = (sender as SelectorEdit).Text;
            FormParams["isFilter"] = true;
            FormParams["isEnter"] = true;

            e.Cancel = true;

            FormParams["LocationStr"] = (sender as SelectorEdit).Label;

            ShowCustomBaseSelecor((sender as SelectorEdit), FormParams);
        }

        /// <summary>
        /// A button click opens the custom selector unfiltered, with only the label as LocationStr.
        /// </summary>
        public void DouserDefinedButtonClick(object sender, EventArgs e)
        {
            IHashObject FormParams = new HashObject();
            FormParams["LocationStr"] = (sender as SelectorEdit).Label;

            ShowCustomBaseSelecor((sender as SelectorEdit), FormParams);
        }

        /// <summary>
        /// Checks title slots 0 to 62, cast to TBillTitleProperty, for the one whose control is
        /// this sender, then opens a FreeDomBaseSelecor built from that slot's dataType. The loop
        /// does not stop at the first match, so a control held by more than one slot opens one
        /// selector per slot.
        /// </summary>
        private void ShowCustomBaseSelecor(SelectorEdit sender, IHashObject FormParams)
        {
            for (int i = 0; i < 63; i++)
            {
                if (FBills.BillTitles[(TBillTitleProperty)i].Controls != null && FBills.BillTitles[(TBillTitleProperty)i].Controls == sender)
                {
                    FreeDomBaseSelecor fdbs = new FreeDomBaseSelecor(FBills.realvchtype, FBills.BillTitles[(TBillTitleProperty)i].dataType);
                    fdbs.ShowCustomBaseSelecor(FormParams, delegate(string args)
                    {
                        // After the selection, focus returns to the editor by name. The
                        // context-menu handlers rely on Form.ActiveControl pointing at the right
                        // control.
                        Form.ActiveControl = sender.Name;
                    });
                }
            }
        }

        public void DoAtypeSelectorEditClick(object sender, EventArgs e)
        {
            SelectorEditSelect ase = new SelectorEditSelect(sender as SelectorEdit);
            ase.DoAtypeEditSelected();
        }
        #endregion
        #region 单据表体事件
        /// <summary>
        /// Part of the Enterflag handshake: if an enter press came just before this click, isFilter
        /// and isEnter stay true and the enter's filter is used. Enterflag is then reset, so a
        /// later plain click clears both flags and opens unfiltered.
        /// </summary>
        public virtual void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            if (abc.SelectorPageParams.GetValue<bool>("Enterflag", false) == false)
            {
                abc.SelectorPageParams["isFilter"] = false;
                abc.SelectorPageParams["isEnter"] = false;
            }
            // Resetting here means the enter-press state is used at most once.
            abc.SelectorPageParams["Enterflag"] = false;

            // The voucher type and date are set again on each click, so a change to the header
            // date after the grid was built still reaches the selector.
            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;

        }
        /// <summary>
        /// Same handshake as the product column, applied to the position column.
        /// </summary>
        public virtual void DoMainGridPositionColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            if (abc.SelectorPageParams.GetValue<bool>("Enterflag", false) == false)
            {
                abc.SelectorPageParams["isFilter"] = false;
                abc.SelectorPageParams["isEnter"] = false;
            }
            abc.SelectorPageParams["Enterflag"] = false;

            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        /// <summary>
        /// Sets all three flags. Enterflag tells the next button click on this column not to clear
        /// isFilter and isEnter.
        /// </summary>
        public virtual void DoMainGridSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            abc.SelectorPageParams["isFilter"] = true;
            abc.SelectorPageParams["isEnter"] = true;
            abc.SelectorPageParams["Enterflag"] = true;
            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        /// <summary>
        /// Same handshake for the product column of the other grid.
        /// </summary>
        public virtual void DoOtherGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            if (abc.SelectorPageParams.GetValue<bool>("Enterflag", false) == false)
            {
                abc.SelectorPageParams["isFilter"] = false;
                abc.SelectorPageParams["isEnter"] = false;
            }
            abc.SelectorPageParams["Enterflag"] = false;

            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// Enter-press half of the handshake for the other grid.
        /// </summary>
        public virtual void DoOtherGridSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            abc.SelectorPageParams["isFilter"] = true;
            abc.SelectorPageParams["isEnter"] = true;
            abc.SelectorPageParams["Enterflag"] = true;
            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// Same handshake for the product column of the process grid.
        /// </summary>
        public virtual void DoProcessGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            if (abc.SelectorPageParams.GetValue<bool>("Enterflag", false) == false)
            {
                abc.SelectorPageParams["isFilter"] = false;
                abc.SelectorPageParams["isEnter"] = false;
            }
            abc.SelectorPageParams["Enterflag"] = false;

            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;

        }

        /// <summary>
        /// Enter-press half of the handshake for the process grid.
        /// </summary>
        public virtual void DoProcessGridSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn abc = sender as SelectorColumn;
            abc.SelectorPageParams["isFilter"] = true;
            abc.SelectorPageParams["isEnter"] = true;
            abc.SelectorPageParams["Enterflag"] = true;
            abc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            abc.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        public virtual void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
        }

        /// <summary>
        /// The grid is found through the column's OwningGrid, so one handler can serve custom
        /// columns in any CMXWGrid on the bill.
        /// </summary>
        public virtual void DoGridCustomColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn sc = sender as SelectorColumn;
            GridColumnSelector gcs = new GridColumnSelector(((Galbenia.Windows.Controls.Column)sender).OwningGrid as CMXWGrid, FBills);
            gcs.DoCustomColumnSelected(sender);
        }

        /// <summary>
        /// Makes the right-clicked grid the active control. The menu handlers below find their grid
        /// through Form.ActiveControl.
        /// </summary>
        public virtual void DoContextMenu(object sender, DataGridContextMenuEventArgs e)
        {
            Form.ActiveControl = (sender as Galbenia.Windows.Controls.DataGrid).Name;
        }

        public virtual void DoCostCalculate(object sender, EventArgs e)
        {
            // The permission check comes first, then CheckIniOver. The cost calculation page opens
            // only when both pass and the active grid has at least one product id.
            UIUtils.CheckError(!Service.GetLimit(2110), "你没有成本计算的权限，无法导入。");
            if (Service.CheckIniOver())
            {
                var grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
                string productIDs = GetGridPtypeIDs(grid);
                if (!string.IsNullOrEmpty(productIDs))
                {
                    ReportCostCalculateAction action = new ReportCostCalculateAction();
                    IHashObject pageParams = new HashObject();
                    // Takes the comma-separated id list built by GetGridPtypeIDs.
                    pageParams["PTypeId"] = productIDs;
                    action.PageParams = pageParams;
                    action.ExecuteModal();
                    action.Form.Closed += delegate
                    {
                    };
                }
            }
        }

        /// <summary>
        /// Joins the non-empty ptypeid values of all records with commas. Example: rows "12", empty
        /// and "15" build ",12,15", and removing the first character gives "12,15". With no ids the
        /// result is an empty string, which the caller treats as nothing to calculate.
        /// </summary>
        private string GetGridPtypeIDs(CMXWGrid grid)
        {
            string ids = "";
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject obj = grid.GetRowData(i);
                if (obj == null || string.IsNullOrEmpty(obj.GetValue<string>("ptypeid")))
                    continue;

                ids += "," + obj.GetValue<string>("ptypeid");
            }
            if (!string.IsNullOrEmpty(ids))
                return ids.Remove(0, 1);
            return ids;
        }

        public virtual void DoPtypeMenuClick(object sender, EventArgs e)
        {
            // Acts on the grid made active by DoContextMenu. It returns quietly when no row is
            // selected or the row has no product.
            var grid = Form.GetControl<Galbenia.Windows.Controls.XWGrid>(Form.ActiveControl);
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
            {
                return;
            }

            // For voucher type 16 in the other grid, the required detail right is 存货数量明细 instead
            // of 存货金额明细. The check applies only to voucher types in CostViewVchTypes.
            FuncDetailPowers detailPower = FuncDetailPowers.存货金额明细;
            if (FBills.vchtype == 16)
            {
                if (grid == billOtherGrid)
                {
                    detailPower = FuncDetailPowers.存货数量明细;
                }
            }
            UIUtils.CheckError(ClientCommonLibrary.Bills.Common.BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !powerDetail.Detail[detailPower], "没有金额明细权限，不能查看存货信息。");

            BaseIntf bi = new BaseIntf();
            // Differs from the picture handler below only in the third ViewBaseInfo argument (0
            // here, 3 there).
            bi.ViewBaseInfo(BasicType.存货, grid.SelectedRowData.GetValue<string>("ptypeid"), 0, null);
        }

        /// <summary>
        /// Always uses the main grid, whichever control is active, and checks the current-stock
        /// right first.
        /// </summary>
        public virtual void DoCurrGoodsStockMenuClick(object sender, EventArgs e)
        {
            var grid = billMainGrid;
            UIUtils.CheckError(!powerDetail.Detail[FuncDetailPowers.查看当前库存权限], "没有当前库存权限，不能查看当前库存余额。");

            CurrentGoodsStockAction action = new CurrentGoodsStockAction();
            action.BillReadOnly = ReadOnly;
            // Even when the bill is editable, the stock view opens read-only if every condition
            // below holds.
            if ((action.BillReadOnly == false) && //不是只读
                (FBills.vchtype == 34) && //销售开单
                (this.BillSourceInfo.bsiVchtype == 161) && //来源订单
                (this.BillSourceInfo.bsiVchCode > 0) && //来源单据要存在
                (this.BillState != TBillState.New))
            {
                action.BillReadOnly = true;//只读
            }
            // Printing in the stock view follows whether the bill's own print button is enabled.
            action.BillCanPrint = (Form.FindControl<CMToolPrintButton>("btnPrint") as CMToolPrintButton).IsEnabled;
            if (action.BillGrid == null)
            {
                action.BillGrid = grid;
            }
            if (action.BillGridData == null)
            {
                action.BillGridData = new List<IHashObject>();
            }
            //赋值
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                // Each row's grid index is written into its data as rowno before it is cloned. The
                // cloned rows then carry their position, while later edits to them leave the grid
                // unchanged.
                var obj = grid.CMGetRowData(i);
                if (obj != null)
                {
                    obj["rowno"] = i;
                    action.BillGridData.Add(obj.Clone());
                }
            }
            List<IHashObject> rows = new List<IHashObject>();
            if (action.BillGridData != null && action.BillGridData.Count != 0)
            {
                foreach (IHashObject item in action.BillGridData)
                {
                    // Rows with no product are left out, so blank grid lines never reach the stock
                    // view.
                    if (item == null || string.IsNullOrEmpty(item.GetValue<string>("ptypeid")))
                        continue;

                    // For voucher type 21, the warehouse always comes from the 调入仓库 header control
                    // when it exists, overwriting any row value.
                    if (FBills.vchtype.In(21))
                    {
                        if (FBills.BillTitles[TBillTitleProperty.调入仓库].Controls != null)
                            item["ktypeid"] = (FBills.BillTitles[TBillTitleProperty.调入仓库].Controls as Galbenia.Windows.Controls.XWSelectorEdit).Value.ToString();
                    }
                    else
                    {
                        // For other types, only a missing row warehouse is filled. Type 16 takes
                        // 调入仓库, and every other type takes 仓库. If neither control exists, the
                        // field stays empty.
                        if (string.IsNullOrEmpty(item.GetValue<string>("ktypeid")))
                        {
                            if (FBills.vchtype.In(16) && FBills.BillTitles[TBillTitleProperty.调入仓库].Controls != null)
                            {
                                item["ktypeid"] = (FBills.BillTitles[TBillTitleProperty.调入仓库].Controls as Galbenia.Windows.Controls.XWSelectorEdit).Value.ToString();
                            }
                            else if (FBills.BillTitles[TBillTitleProperty.仓库].Controls != null)
                            {
                                item["ktypeid"] = (FBills.BillTitles[TBillTitleProperty.仓库].Controls as Galbenia.Windows.Controls.XWSelectorEdit).Value.ToString();
                            }
                        }
                    }

                    // In View state the quantity, after Func.ToQty, has its sign flipped: a stored
                    // 5 becomes -5. Otherwise the value after Func.ToQty is kept as it is.
                    if (BillState == TBillState.View)
                    {
                        item["qty"] = -1 * Func.ToQty(item.GetValue<double>("qty"));
                    }
                    else
                    {
                        item["qty"] = Func.ToQty(item.GetValue<double>("qty"));
                    }
                    rows.Add(item);
                }

                // The modal opens only when at least one product row is left. SetPriceByQty is
                // hooked up first so price changes from the stock view can come back to the bill.
                if (rows.Count > 0)
                {
                    action.BillGridData = rows;
                    action.SetPtypePriceByQty += SetPriceByQty;
                    action.Form.ShowModal();
                }
            }
        }

        /// <summary>
        /// Same row and permission checks as DoPtypeMenuClick.
        /// </summary>
        public virtual void DoPtypePictureMenuClick(object sender, EventArgs e)
        {
            var grid = Form.GetControl<Galbenia.Windows.Controls.XWGrid>(Form.ActiveControl);
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
            {
                return;
            }

            FuncDetailPowers detailPower = FuncDetailPowers.存货金额明细;
            if (FBills.vchtype == 16)
            {
                if (grid == billOtherGrid)
                {
                    detailPower = FuncDetailPowers.存货数量明细;
                }
            }
            UIUtils.CheckError(ClientCommonLibrary.Bills.Common.BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !powerDetail.Detail[detailPower], "没有金额明细权限，不能查看存货信息。");

            BaseIntf bi = new BaseIntf();
            bi.ViewBaseInfo(BasicType.存货, grid.SelectedRowData.GetValue<string>("ptypeid"), 3, null);
        }

        /// <summary>
        /// Inserts into the active grid and marks the bill as modified.
        /// </summary>
        public virtual void DoAddOneRowUp(object sender, EventArgs e)
        {
            var grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            grid.CMAddOneRowUp();

            if (BillModifyState != TBillModifyState.Modify)
            {
                BillModifyState = TBillModifyState.Modify;
            }
        }
        public virtual void DoAddOneRowDown(object sender, EventArgs e)
        {
            var grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            grid.CMAddOneRowDown();

            if (BillModifyState != TBillModifyState.Modify)
            {
                BillModifyState = TBillModifyState.Modify;
            }
        }

        /// <summary>
        /// The delete hooks run before the row is removed, so overrides still see the row data. obj
        /// may be null, and the hooks then get null.
        /// </summary>
        public virtual void DoDeleteOneRow(object sender, EventArgs e)
        {
            var grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            var obj = grid.SelectedRowData;
            if (grid == billMainGrid)
            {
                DeleteMainOneRow(grid, obj);
            }
            else if (grid == billOtherGrid)
            {
                DeleteOtherOneRow(grid, obj);
            }
            if (obj != null)
            {
                //清除该行绑定的串数
                string serialguid = obj.GetValue<string>("serialguid", "");
                // Serial numbers tied to the row are removed by its serialguid. A row without one
                // passes an empty string.
                FBillSerialNo.Remove(serialguid);
            }

            grid.CMDeleteSelectRow();

            // For voucher types 6 and 45, source-bill info is cleared once GridHasSourceBillRow
            // reports no such rows in the main grid. This runs after the row is deleted, so the
            // deleted row is not counted.
            if (FBills.vchtype.In(6, 45)
                && BillSourceInfo.bsiVchtype > 0 && billMainGrid != null && GridHasSourceBillRow(billMainGrid) == false)
            {
                BillSourceInfo.bsiVchtype = 0;
                BillSourceInfo.bsiVchCode = 0;
            }

            BillModifyState = TBillModifyState.Modify;
        }

        /// <summary>
        /// Hook for subclasses, called before a main-grid row is deleted. It does nothing by
        /// default.
        /// </summary>
        protected virtual void DeleteMainOneRow(CMXWGrid grid, Carpa.Collections.IHashObject rowData)
        {

        }

        /// <summary>
        /// Hook for subclasses, called before an other-grid row is deleted. It does nothing by
        /// default.
        /// </summary>
        protected virtual void DeleteOtherOneRow(CMXWGrid grid, Carpa.Collections.IHashObject rowData)
        {

        }
        /// <summary>
        /// Clears only the active grid, but empties FBillSerialNo for the whole bill.
        /// </summary>
        public virtual void DoDeleteAll(object sender, EventArgs e)
        {
            var grid = Form.GetControl<Galbenia.Windows.Controls.DataGrid>(Form.ActiveControl);
            grid.Clear();
            this.FBillSerialNo.Clear();
            if (BillModifyState != TBillModifyState.Modify)
            {
                BillModifyState = TBillModifyState.Modify;
            }
        }

        public virtual void DoFillAllRow(object sender, EventArgs e)
        {
            // isFillActionExecute stays true while the fill runs, and the finally block resets it
            // even if the fill throws.
            isFillActionExecute = true;
            try
            {
                // billFill is pointed at the active grid every time, so one filler serves
                // whichever grid the menu was opened on.
                billFill.Grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
                billFill.FillAll();
                BillModifyState = TBillModifyState.Modify;
            }
            finally
            {
                isFillActionExecute = false;
            }
        }

        /// <summary>
        /// Same flag and grid handling as DoFillAllRow, but calls FillEmpty.
        /// </summary>
        public virtual void DoFillEmptyRow(object sender, EventArgs e)
        {
            isFillActionExecute = true;
            try
            {
                billFill.Grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
                billFill.FillEmpty();
                BillModifyState = TBillModifyState.Modify;
            }
            finally
            {
                isFillActionExecute = false;
            }
        }
        /// <summary>
        /// Same flag and grid handling, but calls ClearAll. The bill is marked modified only if the
        /// call returns without throwing.
        /// </summary>
        public virtual void DoClearAllRow(object sender, EventArgs e)
        {
            isFillActionExecute = true;
            try
            {
                billFill.Grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
                billFill.ClearAll();
                BillModifyState = TBillModifyState.Modify;
            }
            finally
            {
                isFillActionExecute = false;
            }
        }
        #endregion
    }
}
