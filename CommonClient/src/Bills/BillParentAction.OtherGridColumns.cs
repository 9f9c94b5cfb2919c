/*
 * Builds the column objects for the bill form's secondary grid. Most factories take a BillColumn
 * definition and copy its database field, caption, visibility, read-only, print and hide settings
 * onto a new column control. Each then adds formatting, summary rules and event handlers for its
 * kind of column. Numeric columns get a recalculation handler chosen from the bill type held in
 * FBills. Price, total, discount and tax-rate columns may then be masked by needSetFieldLimit or
 * by the powerDetail contract-price power. The factories only build and return columns and attach
 * the handlers; the handlers run later, when the user edits or clicks a cell.
 */
using System;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;


using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

using CommonServer.Bills.Proxy;


using CommonClient.Bills.BillSelector;
using Proxy = CommonServer.Bills.Proxy;

namespace CommonClient.Bills
{   
    //单据 基类
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen where TForm : Form where TService : BillParentServiceProxy
    {
        /// <summary>
        /// Builds the selector column bound to "ct2fullname". It takes a visibility flag rather
        /// than a BillColumn, so no caption or read-only setting comes from a bill definition. It
        /// is printed whatever that flag says, and its caption type is left at the enum default
        /// alongside the AllInOne custom type.
        /// </summary>
        private XWSelectorColumn OtherGridZSFullNameColumn(bool visible)
        {
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.IsVisible = visible;
            xwSelColumn.DataField = "ct2fullname";
            xwSelColumn.TypeName = "ct2typecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ColumnCustomType = CustomType.AllInOne;
            xwSelColumn.ColumnCustomCaptionType = default(CustomCaptionType);
            xwSelColumn.SelectorInit += DoCustomSelectorColumnInit;     //定制列
            xwSelColumn.Change += DoSelectionColumnChange;
            //自定义选中发生了自动替换
            xwSelColumn.SelectorSelected += (sender, e) =>
            {
                            // Selections on a view-only bill return here, before any price display
                            // or stock query can change the row.
                            if (FBills.isViewAble)
                                return;
                            SelectMapParams piSelect;
                            // Only AppointValue selections are handled, and only when the tag
                            // casts to a non-null SelectMapParams. The cast and the null test
                            // happen inside the condition, so piSelect is set before the block
                            // uses it.
                            if (e.DataType == SelectorDataType.AppointValue && (piSelect = (SelectMapParams)e.TagObject) != null)
                            {
                                try
                                {
                                    // getDataName gives the field the chosen value maps to. A null
                                    // or empty name skips every price and stock step below.
                                    string szDbName = piSelect.getDataName();
                                    if (!String.IsNullOrEmpty(szDbName))
                                    {
                                        bool haveConfirmChange;//表示是否已经措施过选择物料时，弹ui
                                        object objValue = piSelect.getValue();
                                        // First price refresh for the mapped field and value, with
                                        // both flags false. haveConfirmChange is an out value that
                                        // this handler never reads.
                                        DisplayOutPriceByPtype(out haveConfirmChange, false, false, szDbName, objValue);
                                        // Receive-type bills query stock with
                                        // SelectValueType.ZiShu. All other bill types use the
                                        // overload without that argument.
                                        if (FBills.vchtype.IsReceiveBill())
                                        {
                                            StockSoreChaXunData(false, SelectValueType.ZiShu);
                                        }
                                        else
                                        {
                                            StockSoreChaXunData(false);
                                        }
                                        // The second DisplayOutPriceByPtype call runs only when
                                        // the mapped field is "ct4fullname", and it comes after
                                        // the stock query. It passes true as the first flag, so a
                                        // selection that changes that field refreshes prices
                                        // twice.
                                        if (szDbName == "ct4fullname")//当单位发生改变后重新计算单据价格（资金另外处理）
                                        {
                                            DisplayOutPriceByPtype(out haveConfirmChange, true, false, "ct4fullname", objValue);
                                        }
                                    }
                                }
                                finally
                                {

                                }
                            }
            };
            return xwSelColumn;
        }
        /// <summary>
        /// Builds the auxiliary quantity column. Its summary rule is stricter than the main
        /// quantity column's: it needs both FBills.showQtySummary and system setting 144. When
        /// either is false, summing is switched off and the user cannot turn it on.
        /// </summary>
        private CMXWNumberColumn OtherGridQtyFuZhuColumn(BillColumn billColumn)
        {
            CMXWNumberColumn column = new CMXWNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            // AllowHide is fixed to false here, so billColumn.canset is ignored for this column.
            column.AllowHide = false; //辅助数量不能隐藏
            if (FBills.showQtySummary && GlobalStaticParams.CheckSysCon(144))
            {
                column.SummaryKind = ColumnSummaryKind.SummaryByDatabase;
            }
            else
            {
                column.SummaryKind = ColumnSummaryKind.None;
                column.AllowSummary = false;
            }
            column.TypeName = "qty";
            column.DecimalScale = 4;
            column.DecimalPrecision = 13;
            column.HideExpressColumnByIsVisible = true;
            // One recalculation handler is picked by bill type. Types in AllNoCalcVchTypes get
            // only the total handler from BillNotCalcGridCalc. For any other type,
            // IsQtyZeroVchtype picks BillQtyZeroCalc when true and BillCalc when false. The price,
            // total, discount and tax-rate factories repeat this same choice.
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillCalc.GridColumnChange);
            }
            else
                column.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // GridQtyColumnChange is added after the calculation handler. In a normal multicast
            // event it therefore runs after the recalculation for the same edit.
            column.Change += GridQtyColumnChange;
            column.DoubleClick += GridQtyDblClick;  //双击计算数量
            return column;
        }
        /// <summary>
        /// Builds the main quantity column. Hiding follows billColumn.canset. Summing is on when
        /// either showQtySummary is set or the bill type is in AllShowQtyVchTypes. So a listed type
        /// gets a database summary even with showQtySummary false.
        /// </summary>
        private CMXWNumberColumn OtherGridQtyColumn(BillColumn billColumn)
        {
            CMXWNumberColumn column = new CMXWNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.TypeName = "qty";
            if (FBills.showQtySummary || BillBasicConfig.AllShowQtyVchTypes.Contains(FBills.vchtype))
            {
                column.SummaryKind = ColumnSummaryKind.SummaryByDatabase;
            }
            else
            {
                column.SummaryKind = ColumnSummaryKind.None;
                column.AllowSummary = false;
            }
            column.DecimalScale = 4;
            column.DecimalPrecision = 13;
            column.HideExpressColumnByIsVisible = true;
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillCalc.GridColumnChange);
            }
            else
                column.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            column.Change += GridQtyColumnChange;
            column.DoubleClick += GridQtyDblClick;  //双击计算数量
            return column;
        }
        /// <summary>
        /// Builds the unit price column, which is never summed. Its precision depends on the bill
        /// type, and after the handlers are wired it may be masked.
        /// </summary>
        private CMXWNumberColumn OtherGridPriceColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn column = new CMXWNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.SummaryKind = ColumnSummaryKind.None;
            column.AllowSummary = false;
            column.HideExpressColumnByIsVisible = true;
            // Bill types in DynamicPriceBitVchtypes get six decimal places with precision 15. All
            // others get four places with precision 13. Both keep nine digits before the decimal
            // point.
            if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
            {
                column.TypeName = "price6";
                column.DecimalScale = 6;
                column.DecimalPrecision = 15;
            }
            else
            {
                column.TypeName = "price4";
                column.DecimalScale = 4;
                column.DecimalPrecision = 13;
            }
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillCalc.GridColumnChange);
            }
            else
                column.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // The masking steps run after IsReadOnly was copied from billColumn, so they override
            // it. For any type other than 16, needSetFieldLimit alone decides the mask. For type
            // 16 the flag is ignored, and the HeTongMingXiBillSalePrice detail power decides
            // instead.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            // Example: type 16 with needSetFieldLimit true but the power granted leaves the price
            // visible and editable as billColumn says. Type 16 without the power shows "****" and
            // is read-only.
            if (FBills.vchtype == 16 && !powerDetail.Detail[FuncDetailPowers.HeTongMingXiBillSalePrice])
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            return column;
        }
        /// <summary>
        /// Builds the amount column. Unlike price, discount and tax rate, it is always summed by
        /// database. It uses two decimal places with precision 11.
        /// </summary>
        private CMXWNumberColumn OtherGridTotalColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn column = new CMXWNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.SummaryKind = ColumnSummaryKind.SummaryByDatabase;
            column.TypeName = "total";
            column.DecimalScale = 2;
            column.DecimalPrecision = 11;
            column.HideExpressColumnByIsVisible = true;
            // Same handler choice as the quantity and price columns, so an amount edit triggers
            // the same calculator as a quantity or price edit on this bill type.
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillCalc.GridColumnChange);
            }
            else
                column.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // The same two-step masking as the price column. The "****" text replaces the shown
            // value, and the column is forced read-only.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            if (FBills.vchtype == 16 && !powerDetail.Detail[FuncDetailPowers.HeTongMingXiBillSalePrice])
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            return column;
        }
        /// <summary>
        /// Builds the discount column. It is formatted like a quantity with four decimals, never
        /// summed, and capped and defaulted below.
        /// </summary>
        private CMXWNumberColumn OtherGridDiscountColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn column = new CMXWNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.SummaryKind = ColumnSummaryKind.None;
            column.AllowSummary = false;
            column.TypeName = "qty";
            column.DecimalScale = 4;
            column.DecimalPrecision = 13;
            // Entries are capped at 10, and new rows start at 1. No MinValue is set, and
            // NumberType.All lets negative values through. So a value such as -0.5 is accepted,
            // while 10.5 is above the cap.
            column.MaxValue = 10;
            column.DefaultValue = 1d;//折让默认为1
            column.NumberType = NumberType.All;//折让可以有负数

            column.HideExpressColumnByIsVisible = true;
            // Discount edits feed the same recalculation handlers as price and amount. A changed
            // discount therefore goes through the row calculator for this bill type.
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillCalc.GridColumnChange);
            }
            else
                column.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // Masked under the same rules as price and amount, so a user who cannot see prices
            // cannot see or edit discounts either.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            if (FBills.vchtype == 16 && !powerDetail.Detail[FuncDetailPowers.HeTongMingXiBillSalePrice])
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            return column;
        }
        /// <summary>
        /// Builds the tax rate column. It uses the "dig2" type with two decimals and precision 11,
        /// and it is never summed.
        /// </summary>
        private CMXWNumberColumn OtherGridTaxRateColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn column = new CMXWNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.SummaryKind = ColumnSummaryKind.None;
            column.AllowSummary = false;
            column.TypeName = "dig2";
            column.DecimalScale = 2;
            column.DecimalPrecision = 11;
            column.HideExpressColumnByIsVisible = true;
            // Tax rate edits are routed to the same calculator as price, amount and discount.
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    column.Change += new EventHandler<ColumnChangeEventArgs>(BillCalc.GridColumnChange);
            }
            else
                column.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // The same masking as price: needSetFieldLimit for types other than 16, the
            // contract-price power for type 16.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            if (FBills.vchtype == 16 && !powerDetail.Detail[FuncDetailPowers.HeTongMingXiBillSalePrice])
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            return column;
        }
        /// <summary>
        /// Builds a text column for a user-defined item. It uses the Search custom type and an
        /// empty expression with ReplaceExpressionVariableOnly set. Double-clicking opens
        /// TextFreeDomDblClick.
        /// </summary>
        private CMXWExpressionTextColumn OtherGridFreeDomColumn(BillColumn billColumn)
        {
            CMXWExpressionTextColumn column = new CMXWExpressionTextColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.ColumnCustomType = CustomType.Search;
            column.Expression = "";
            column.ReplaceExpressionVariableOnly = true;
            column.DoubleClick += TextFreeDomDblClick;//双击定制
            //如果自定义项目需要合计则按数据库合计
            if (GetFreeDomIsSum(billColumn.xwColumnNo))
            {
                column.SummaryKind = ColumnSummaryKind.SummaryByDatabase;
                column.SummaryDecimalScale = 14;
            }
            else
            {
                column.SummaryKind = ColumnSummaryKind.None;
                column.SummaryText = "";
            }
            return column;
        }
        /// <summary>
        /// The numeric counterpart of the text item column, with the same custom type, expression
        /// settings and summary rule. It attaches no double-click handler.
        /// </summary>
        private CMXWExpressionNumberColumn OtherGridNumFreeDomColumn(BillColumn billColumn)
        {
            CMXWExpressionNumberColumn column = new CMXWExpressionNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.ColumnCustomType = CustomType.Search;
            column.Expression = "";
            column.ReplaceExpressionVariableOnly = true;
            //如果自定义项目需要合计则按数据库合计
            if (GetFreeDomIsSum(billColumn.xwColumnNo))
            {
                column.SummaryKind = ColumnSummaryKind.SummaryByDatabase;
                column.SummaryDecimalScale = 14;
            }
            else
            {
                column.SummaryKind = ColumnSummaryKind.None;
                column.SummaryText = "";
            }
            return column;
        }
        /// <summary>
        /// Builds a plain number column from the definition, with no summary and no change
        /// handlers. Edits here trigger no recalculation.
        /// </summary>
        private CMNumberColumn OtherGridHiddenFieldColumn(BillColumn billColumn)
        {
            CMNumberColumn column = new CMNumberColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.SummaryKind = ColumnSummaryKind.None;
            column.HideExpressColumnByIsVisible = true;
            return column;
        }
        /// <summary>
        /// Builds the block number text column. Double-click and Enter both start a lookup, through
        /// separate handlers.
        /// </summary>
        private TextColumn OtherGridBlockNoColumn(BillColumn billColumn)
        {
            TextColumn column = new TextColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.DoubleClick += //双击查找
                    DoOtherGridBlockNoDblClick;
            column.EnterPress += // 回车查找
                    DoOtherGridBlockNoEnterPress;
            return column;
        }
        /// <summary>
        /// Builds the in-number text column. Only a double-click starts a lookup; Enter has no
        /// handler here.
        /// </summary>
        private TextColumn OtherGridInNumberColumn(BillColumn billColumn)
        {
            TextColumn column = new TextColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.DoubleClick += //双击查找
                    DoOtherGridInNumberDblClick;
            return column;
        }
        /// <summary>
        /// Builds the production date column. Double-click reuses the block number lookup handler,
        /// so it opens the same search as the block number cell.
        /// </summary>
        private DateColumn OtherGridProDateColumn(BillColumn billColumn)
        {
            DateColumn column = new DateColumn();
            column.DataField = billColumn.szDataBaseName;
            column.Caption = billColumn.columnCaption;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.ReportField = billColumn.sysCaption;
            column.AllowHide = billColumn.canset;
            column.DoubleClick += //双击查找
                    DoOtherGridBlockNoDblClick;
            // Date edits go through DoGridDateColumnChange. The minimum selectable date is
            // 1989-12-30, parsed from the string on each call.
            column.Change += DoGridDateColumnChange;
            column.MinValue = Convert.ToDateTime("1989-12-30");//最小可选日期
            return column;
        }
        /// <summary>
        /// Builds a general date column. The caption and print field from billColumn are applied
        /// only in the final branch.
        /// </summary>
        private DateColumn OtherGridDateColumn(BillColumn billColumn)
        {
            DateColumn column = new DateColumn();
            column.DataField = billColumn.szDataBaseName;
            column.IsVisible = billColumn.visible;
            column.IsReadOnly = billColumn.readOnly;
            column.ReportVisible = !billColumn.cannotprint;
            column.AllowHide = billColumn.canset;
            column.Change += DoGridDateColumnChange;
            // Posting date and validity date columns get the Date or Validity custom type instead,
            // with the default caption type. Neither sets Caption or ReportField from the
            // definition.
            if (billColumn.xwColumnNo == TBillColumnNumField.PostingDate)
            {
                column.ColumnCustomType = CustomType.Date;
                column.ColumnCustomCaptionType = default(CustomCaptionType);
            }
            else if (billColumn.xwColumnNo == TBillColumnNumField.ValidityDate)
            {
                column.ColumnCustomType = CustomType.Validity;
                column.ColumnCustomCaptionType = default(CustomCaptionType);
            }
            else
            {
                column.Caption = billColumn.columnCaption;
                column.ReportField = billColumn.sysCaption;
            }
            // Same minimum date as the production date column, and the same change handler.
            column.MinValue = Convert.ToDateTime("1989-12-30");//最小可选日期
            return column;
        }
    }
}
