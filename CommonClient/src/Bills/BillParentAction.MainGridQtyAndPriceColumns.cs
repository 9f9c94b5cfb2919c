/*
 * Builds the column definitions for a bill's main grid. There are selector columns for a second
 * position's code and full name, for two custom types, for two grid custom fields and for the
 * expense item, plus numeric quantity and price columns. Most settings come from a BillColumn
 * record, such as data field, caption, visibility, read-only state and print caption. Each numeric
 * column picks one recalculation Change handler from FBills.vchtype using the same ladder.
 * Quantity columns then add GridQtyColumnChange, and price columns can be masked by a field-limit
 * flag that the caller passes in.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillSelector;
using CommonServer;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.BillsCalc;

using Galbenia.Windows.Controls.Extensions;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight,
        ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// Besides returning the column, this writes to shared grid state: "psusercode2" is added
        /// to billMainGrid.AllDefaultHideColumn. The caption and the print caption are both built
        /// from basicName, so both change together.
        /// </summary>
        private SelectorColumn MainGridPosition2CodeColumn(string basicName)
        {
            SelectorColumn col = new SelectorColumn();
            col.DataField = "psusercode2";
            col.Caption = string.Format("{0}编号", basicName);
            col.ReportVisible = true;
            col.ReportField = string.Format("{0}编号", basicName);
            // The code column and its full-name sibling wire the same four handlers, so init,
            // change, button and Enter behave the same whichever of the two fields is edited.
            col.SelectorInit += DoMainGridPositionSelectorColumnInit;
            col.Change += DoSelectionColumnChange;
            col.ButtonClick += DoMainGridPositionColumnButtonClick;
            col.EnterPress += DoMainGridSelectorEnterPress;
            // The column starts hidden at run time but stays visible in design mode
            // (DesignVisible), and its initial config and visibility are saved (SaveInit* flags).
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            billMainGrid.AllDefaultHideColumn.Add("psusercode2");
            return col;
        }

        /// <summary>
        /// Unlike the code column, this full-name column keeps its default visibility and cannot be
        /// hidden (AllowHide is false).
        /// </summary>
        private SelectorColumn MainGridPosition2FullNameColumn(string basicName)
        {
            SelectorColumn col = new SelectorColumn();
            col.DataField = "psfullname2";
            col.Caption = string.Format("{0}全名", basicName);
            col.ReportVisible = true;
            col.ReportField = string.Format("{0}全名", basicName);
            col.SelectorInit += DoMainGridPositionSelectorColumnInit;
            col.Change += DoSelectionColumnChange;
            col.ButtonClick += DoMainGridPositionColumnButtonClick;
            col.EnterPress += DoMainGridSelectorEnterPress;
            col.AllowHide = false;
            return col;
        }

        /// <summary>
        /// Visibility comes from the caller, not from a BillColumn. The caption is left unset, and
        /// ColumnCustomCaptionType.Custom selects a custom caption.
        /// </summary>
        private XWSelectorColumn MainGridZFFullNameColumn(bool visible)
        {
            XWSelectorColumn col = new XWSelectorColumn();
            col.IsVisible = visible;
            col.DataField = "ct1fullname";
            col.TypeName = "ct1typecolumn";
            col.ReportVisible = true;
            col.ColumnCustomType = CustomType.MainGridZF;
            col.ColumnCustomCaptionType = CustomCaptionType.Custom;
            col.SelectorInit += DoCustomSelectorColumnInit;
            col.Change += DoSelectionColumnChange;
            // The custom selection handler runs only when CanPopupSelectorForm returns false for
            // this column. The `as` cast passes null if the sender is not a Column.
            // FBills.ct1FullName is handed in as the extra argument.
            col.SelectorSelected += (o, s) => { if (this.CanPopupSelectorForm(o as Column, false) == false) DoCustomColumnSelectorSelected(o, s, FBills.ct1FullName); };
            return col;
        }

        /// <summary>
        /// Mirror of the ct1 column above, using the ct2 fields and CustomType.MainGridZS.
        /// </summary>
        private XWSelectorColumn MainGridZSFullNameColumn(bool visible)
        {
            XWSelectorColumn col = new XWSelectorColumn();
            col.IsVisible = visible;
            col.DataField = "ct2fullname";
            col.TypeName = "ct2typecolumn";
            col.ReportVisible = true;
            col.ColumnCustomType = CustomType.MainGridZS;
            col.ColumnCustomCaptionType = CustomCaptionType.Custom;
            col.SelectorInit += DoCustomSelectorColumnInit;
            col.Change += DoSelectionColumnChange;
            // Same guard as the ct1 column, but FBills.ct2FullName is passed instead.
            col.SelectorSelected += (o, s) => { if (this.CanPopupSelectorForm(o as Column, false) == false) DoCustomColumnSelectorSelected(o, s, FBills.ct2FullName); };
            return col;
        }

        /// <summary>
        /// This column binds the id field "c3typeid", not a full name. It wires no SelectorInit
        /// handler, and its button goes to DoGridCustomColumnButtonClick rather than to a main-grid
        /// handler. Visibility is the only value taken from billColumn.
        /// </summary>
        private SelectorColumn GridC3FullNameColumn(BillColumn billColumn)
        {
            SelectorColumn col = new SelectorColumn();
            col.IsVisible = billColumn.visible;
            col.DataField = "c3typeid";
            col.ReportVisible = true;
            col.Change += DoSelectionColumnChange;
            col.ButtonClick += DoGridCustomColumnButtonClick;
            col.EnterPress += DoMainGridSelectorEnterPress;
            // Hand input is allowed, so a value can be typed directly instead of only picked
            // through the button.
            col.AllowHandInput = true;
            col.ColumnCustomType = CustomType.Grid3;
            col.ColumnCustomCaptionType = CustomCaptionType.Custom;
            return col;
        }

        /// <summary>
        /// Same as the c3 column apart from the "c4typeid" field and CustomType.Grid4.
        /// </summary>
        private SelectorColumn GridC4FullNameColumn(BillColumn billColumn)
        {
            SelectorColumn col = new SelectorColumn();
            col.IsVisible = billColumn.visible;
            col.DataField = "c4typeid";
            col.ReportVisible = true;
            col.Change += DoSelectionColumnChange;
            col.ButtonClick += DoGridCustomColumnButtonClick;
            col.EnterPress += DoMainGridSelectorEnterPress;
            col.AllowHandInput = true;
            col.ColumnCustomType = CustomType.Grid4;
            col.ColumnCustomCaptionType = CustomCaptionType.Custom;
            return col;
        }

        /// <summary>
        /// The caption and print caption are fixed literals. The column uses the general main-grid
        /// selector init and button handlers, not the position ones, and it cannot be hidden.
        /// </summary>
        private SelectorColumn MainGridOtypeFullNameColumn()
        {
            SelectorColumn col = new SelectorColumn();
            col.DataField = "ofullname";
            col.Caption = "费用项目";
            col.ReportVisible = true;
            col.ReportField = "费用项目";
            col.SelectorInit += DoMainGridSelectorColumnInit;
            col.Change += DoSelectionColumnChange;
            col.ButtonClick += DoMainGridColumnButtonClick;
            col.EnterPress += DoMainGridSelectorEnterPress;
            col.AllowHide = false;
            return col;
        }

        /// <summary>
        /// AllowHide is always false here, whatever billColumn.canset says, while MainGridQtyColumn
        /// honours canset.
        /// </summary>
        private CMXWNumberColumn MainGridQtyFuZhuColumn(BillColumn billColumn)
        {
            CMXWNumberColumn col = new CMXWNumberColumn();
            col.DataField = billColumn.szDataBaseName;
            col.Caption = billColumn.columnCaption;
            col.IsVisible = billColumn.visible;
            col.IsReadOnly = billColumn.readOnly;
            // Printing is the inverse of cannotprint, so a column flagged cannotprint is left out
            // of the report even when it is visible on screen.
            col.ReportVisible = !billColumn.cannotprint;
            col.ReportField = billColumn.sysCaption;
            col.AllowHide = false;
            // Both conditions must hold here, so summing is stricter than on the main quantity
            // column. For example, showQtySummary true with the CheckSysCon test false gives no
            // total. When summing is off, AllowSummary is cleared as well.
            if (FBills.showQtySummary && GlobalStaticParams.CheckSysCon(0X90))
                col.SummaryKind = ColumnSummaryKind.Sum;
            else
            {
                col.SummaryKind = ColumnSummaryKind.None;
                col.AllowSummary = false;
            }
            col.TypeName = "qty";
            // Four decimal places out of 13 digits. If precision counts all digits, that leaves 9
            // digits before the point.
            col.DecimalScale = 4;
            col.DecimalPrecision = 13;
            col.HideExpressColumnByIsVisible = true;


            // Exactly one calculation handler is attached. Type 203 and type 204 each have their
            // own calculator. Any type outside AllNoCalcVchTypes gets the quantity-zero or the
            // normal calculator, depending on IsQtyZeroVchtype. Types listed as no-calc only
            // refresh totals.
            if (FBills.vchtype == 203)//费用方案
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)//费用决算
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype) == false)
            {
                if (IsQtyZeroVchtype())
                    col.Change += BillQtyZeroCalc.GridColumnChange;
                else
                    col.Change += BillCalc.GridColumnChange;
            }
            else
            {
                col.Change += BillNotCalcGridCalc.GridTotalColumnChange;
            }
            // This is subscribed after the calculation handler, so with an ordinary multicast
            // event it runs once the row has been recalculated.
            col.Change += GridQtyColumnChange;
            col.DoubleClick += GridQtyDblClick;
            return col;
        }


        /// <summary>
        /// Same as the auxiliary quantity column except that hiding follows billColumn.canset and
        /// the summary rule differs.
        /// </summary>
        private CMXWNumberColumn MainGridQtyColumn(BillColumn billColumn)
        {
            CMXWNumberColumn col = new CMXWNumberColumn();
            col.DataField = billColumn.szDataBaseName;
            col.Caption = billColumn.columnCaption;
            col.IsVisible = billColumn.visible;
            col.IsReadOnly = billColumn.readOnly;
            col.ReportVisible = !billColumn.cannotprint;
            col.ReportField = billColumn.sysCaption;
            col.AllowHide = billColumn.canset;
            col.TypeName = "qty";

            // Either condition turns summing on. For example, showQtySummary false but a vchtype
            // in AllShowQtyVchTypes still shows a total.
            if (FBills.showQtySummary || ClientCommonLibrary.Bills.Common.BillBasicConfig.AllShowQtyVchTypes.Contains(FBills.vchtype))
                col.SummaryKind = ColumnSummaryKind.Sum;
            else
            {
                col.SummaryKind = ColumnSummaryKind.None;
                col.AllowSummary = false;
            }
            col.DecimalScale = 4;
            col.DecimalPrecision = 13;
            col.HideExpressColumnByIsVisible = true;

            if (FBills.vchtype == 203)//费用方案
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)//费用决算
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype) == false)
            {
                if (IsQtyZeroVchtype())
                    col.Change += BillQtyZeroCalc.GridColumnChange;
                else
                    col.Change += BillCalc.GridColumnChange;
            }
            else
            {
                col.Change += BillNotCalcGridCalc.GridTotalColumnChange;
            }
            col.Change += GridQtyColumnChange;

            col.DoubleClick += GridQtyDblClick;
            return col;
        }

        /// <summary>
        /// Price columns never sum and have no extra Change handler after the calculator, unlike
        /// quantity columns. Double-click goes to DoMainGridPriceDblClick.
        /// </summary>
        private CMXWNumberColumn MainGridPriceColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn col = new CMXWNumberColumn();
            col.DataField = billColumn.szDataBaseName;
            col.Caption = billColumn.columnCaption;
            col.IsVisible = billColumn.visible;
            col.IsReadOnly = billColumn.readOnly;
            col.ReportVisible = !billColumn.cannotprint;
            col.ReportField = billColumn.sysCaption;
            col.AllowHide = billColumn.canset;
            col.SummaryKind = ColumnSummaryKind.None;
            col.AllowSummary = false;
            col.DoubleClick += DoMainGridPriceDblClick;
            col.HideExpressColumnByIsVisible = true;
            // Types in DynamicPriceBitVchtypes get 6 decimals out of 15 digits instead of 4 out of
            // 13. If precision counts all digits, both keep 9 digits before the point (15 - 6 = 9
            // - 13 - 4).
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
            {
                col.TypeName = "price6";
                col.DecimalScale = 6;
                col.DecimalPrecision = 15;
            }
            else
            {
                col.TypeName = "price4";
                col.DecimalScale = 4;
                col.DecimalPrecision = 13;
            }

            if (FBills.vchtype == 203)//费用方案
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)//费用决算
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype) == false)
            {
                if (IsQtyZeroVchtype())
                    col.Change += BillQtyZeroCalc.GridColumnChange;
                else
                    col.Change += BillCalc.GridColumnChange;
            }
            else
            {
                col.Change += BillNotCalcGridCalc.GridTotalColumnChange;
            }
            // This comes after every other setting, so when needSetFieldLimit is true it overrides
            // billColumn.readOnly. The column shows "****" in place of values and cannot be
            // edited, whatever the config said.
            if (needSetFieldLimit)
            {
                col.ReplaceText = "****";
                col.IsReadOnly = true;
            }
            return col;
        }

        /// <summary>
        /// Built like MainGridPriceColumn, with the same precision choice and calculator choice,
        /// but double-click is routed to DoMainGridTaxPriceDblClick.
        /// </summary>
        private CMXWNumberColumn MainGridTaxPriceColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn col = new CMXWNumberColumn();
            col.DataField = billColumn.szDataBaseName;
            col.Caption = billColumn.columnCaption;
            col.IsVisible = billColumn.visible;
            col.IsReadOnly = billColumn.readOnly;
            col.ReportVisible = !billColumn.cannotprint;
            col.ReportField = billColumn.sysCaption;
            col.AllowHide = billColumn.canset;
            col.SummaryKind = ColumnSummaryKind.None;
            col.AllowSummary = false;
            col.DoubleClick += DoMainGridTaxPriceDblClick;
            col.HideExpressColumnByIsVisible = true;

            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
            {
                col.TypeName = "price6";
                col.DecimalScale = 6;
                col.DecimalPrecision = 15;
            }
            else
            {
                col.TypeName = "price4";
                col.DecimalScale = 4;
                col.DecimalPrecision = 13;
            }

            if (FBills.vchtype == 203)//费用方案
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)//费用决算
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype) == false)
            {
                if (IsQtyZeroVchtype())
                    col.Change += BillQtyZeroCalc.GridColumnChange;
                else
                    col.Change += BillCalc.GridColumnChange;
            }
            else
            {
                col.Change += BillNotCalcGridCalc.GridTotalColumnChange;
            }
            // As with the plain price, the mask is applied last, so a limited user gets a masked,
            // read-only tax price even if the column was configured as editable.
            if (needSetFieldLimit)
            {
                col.ReplaceText = "****";
                col.IsReadOnly = true;
            }
            return col;
        }

        /// <summary>
        /// Built like the other price columns but with no DoubleClick handler at all, so
        /// double-clicking a discount price cell triggers nothing from this method.
        /// </summary>
        private CMXWNumberColumn MainGridDiscountPriceColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn col = new CMXWNumberColumn();
            col.DataField = billColumn.szDataBaseName;
            col.Caption = billColumn.columnCaption;
            col.IsVisible = billColumn.visible;
            col.IsReadOnly = billColumn.readOnly;
            col.ReportVisible = !billColumn.cannotprint;
            col.ReportField = billColumn.sysCaption;
            col.AllowHide = billColumn.canset;
            col.SummaryKind = ColumnSummaryKind.None;
            col.AllowSummary = false;
            col.HideExpressColumnByIsVisible = true;
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
            {
                col.TypeName = "price6";
                col.DecimalScale = 6;
                col.DecimalPrecision = 15;
            }
            else
            {
                col.TypeName = "price4";
                col.DecimalScale = 4;
                col.DecimalPrecision = 13;
            }

            // The same calculator ladder as the other numeric columns, so an edit here
            // recalculates the row through the same handler a quantity or price edit would use.
            if (FBills.vchtype == 203)//费用方案
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)//费用决算
            {
                col.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype) == false)
            {
                if (IsQtyZeroVchtype())
                    col.Change += BillQtyZeroCalc.GridColumnChange;
                else
                    col.Change += BillCalc.GridColumnChange;
            }
            else
            {
                col.Change += BillNotCalcGridCalc.GridTotalColumnChange;
            }
            // The mask and the forced read-only state are applied last here too, overriding any
            // readOnly value taken from billColumn.
            if (needSetFieldLimit)
            {
                col.ReplaceText = "****";
                col.IsReadOnly = true;
            }
            return col;
        }
    }
}
