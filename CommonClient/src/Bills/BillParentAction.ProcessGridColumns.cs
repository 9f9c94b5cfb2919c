/*
 * Builds the column objects for bill detail grids, each configured from its arguments and the
 * current bill's settings. The three process columns react to a pick from their selector by
 * writing process codes into the current row and the row below it of bill.billitems. That chain is
 * looked up in the process list held by bill.gxcontrol. The numeric columns copy their layout from
 * a BillColumn, set their decimal format and footer summary, and attach one of three calculation
 * handlers, picked by FBills.vchtype. The text and date columns mainly attach double-click and
 * change handlers.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> :
        PageAction<TForm, TService> , BillForm, IPrintReportInterceptor, BillSelector.ISelectorParentForm,
        IBillCheckColumnCanModify, IPrintReportCheckRight, IPrintGetPtypeImage, ICheckKRight,  ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 生成工序表网格相关控件

        /// <summary>
        /// 生成工序表网格相关控件 - 生成 工序全名 列
        /// </summary>
        private XWSelectorColumn ProcessGridProcessFullNameColumn()
        {
            //生成列
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
            {
                DataField = "gxfullname",
                Caption = "工序全名",
                TypeName = "gxcolumn",
                ReportVisible = true,
                ReportField = "工序全名",
            };
            // The same change handler is attached to all three process columns.
            xwSelColumn.Change += DoSelectionColumnChange;
            // The pick is written into the bill items, not into the grid cell. The item is found
            // by the grid's CurrentRowIndex, so grid rows and bill.billitems.Items must stay in
            // the same order for the right item to change.
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                XWSelectorColumn xwselColumn = s as XWSelectorColumn;
                // No null check follows these casts. The handler relies on VchDataBaseItem being a
                // Bill, gxcontrol being a GXBillControlData, and the picked DataContext being a
                // GXBillControlDataItem.
                Bill bill = FBills.VchDataBaseItem as Bill;
                Common.GXBillControlData gxcontroldata = bill.gxcontrol as Common.GXBillControlData; //工序数据库结果集
                // Example: picking an item with processcode "A" and processnextcode "B" writes "A"
                // into the current row. If the list holds an item whose processcode is "B", the
                // row below gets "B"; otherwise it gets "". On the last row only the current row
                // changes.
                Common.GXBillControlDataItem selectgxcontroldata = e.DataContext as Common.GXBillControlDataItem; //选择的工序数据
                //给当前行赋值
                bill.billitems.Items[DetailListViewController.CurrentGrid.CurrentRowIndex].ItemCode = selectgxcontroldata.processcode;
                //找到下一工序，给下一工序赋值
                Common.GXBillControlDataItem nextgxcontroldata = gxcontroldata.Items.Find(targetgxcontroldata => targetgxcontroldata.processcode == selectgxcontroldata.processnextcode);
                //给下一工序赋值
                if (DetailListViewController.CurrentGrid.CurrentRowIndex < bill.billitems.Items.Count - 1)
                    bill.billitems.Items[DetailListViewController.CurrentGrid.CurrentRowIndex + 1].ItemCode = nextgxcontroldata == null ? "" : selectgxcontroldata.processnextcode;
            };
            // The column is returned unattached, with its two handlers already subscribed.
            return xwSelColumn;
        }

        /// <summary>
        /// 生成工序表网格相关控件 - 生成 下一工序编号 列
        /// </summary>
        private XWSelectorColumn ProcessGridNextProcessUserCodeColumn()
        {
            //生成列
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
            {
                DataField = "gxusercode",
                Caption = "下一工序编号",
                TypeName = "gxcolumn",
                ReportVisible = true,
                ReportField = "下一工序编号",
            };
            // Uses the same change handler as the other two process columns.
            xwSelColumn.Change += DoSelectionColumnChange;
            // This column is read from the next process's side. The picked item goes into the row
            // below, and the current row gets that item's predecessor.
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                XWSelectorColumn xwselColumn = s as XWSelectorColumn;
                // Same unchecked casts as the full-name column: a Bill with a GXBillControlData
                // process list must be loaded.
                Bill bill = FBills.VchDataBaseItem as Bill;
                Common.GXBillControlData gxcontroldata = bill.gxcontrol as Common.GXBillControlData;
                Common.GXBillControlDataItem selectgxcontroldata = e.DataContext as Common.GXBillControlDataItem; //选择的工序数据
                // Find gives null when no item's processcode equals the pick's preprocesscode. The
                // next statement turns that into "" for the current row.
                Common.GXBillControlDataItem curgxcontroldata = gxcontroldata.Items.Find(targetgxcontroldata => targetgxcontroldata.processcode == selectgxcontroldata.preprocesscode);
                //给当前行赋值
                bill.billitems.Items[DetailListViewController.CurrentGrid.CurrentRowIndex].ItemCode = curgxcontroldata == null ? "" : curgxcontroldata.processcode;
                //给下一工序赋值
                if (DetailListViewController.CurrentGrid.CurrentRowIndex < bill.billitems.Items.Count - 1)
                    bill.billitems.Items[DetailListViewController.CurrentGrid.CurrentRowIndex + 1].ItemCode = selectgxcontroldata.processcode;
            };
            // Example: picking "B" whose preprocesscode is "A" writes "A" into the current row and
            // "B" into the row below. If "A" is not in the list, the current row gets "" while "B"
            // is still written. On the last row the row below is skipped.
            return xwSelColumn;
        }

        /// <summary>
        /// 生成工序表网格相关控件 - 生成 下一工序全名 列
        /// </summary>
        private XWSelectorColumn ProcessGridNextProcessFullNameColumn()
        {
            //生成列
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
            {
                DataField = "gxfullname",
                Caption = "下一工序全名",
                TypeName = "gxcolumn",
                ReportVisible = true,
                ReportField = "下一工序全名",
            };
            // The selection logic below matches ProcessGridNextProcessUserCodeColumn step for
            // step. This column differs only in its DataField and captions.
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                XWSelectorColumn xwselColumn = s as XWSelectorColumn;
                // Needs the same loaded Bill and process list as the other two process columns,
                // with no null check.
                Bill bill = FBills.VchDataBaseItem as Bill;
                Common.GXBillControlData gxcontroldata = bill.gxcontrol as Common.GXBillControlData;
                Common.GXBillControlDataItem selectgxcontroldata = e.DataContext as Common.GXBillControlDataItem; //选择的工序数据
                // A missing predecessor yields null here, and the current row then gets "" instead
                // of a code.
                Common.GXBillControlDataItem curgxcontroldata = gxcontroldata.Items.Find(targetgxcontroldata => targetgxcontroldata.processcode == selectgxcontroldata.preprocesscode);
                //给当前行赋值
                bill.billitems.Items[DetailListViewController.CurrentGrid.CurrentRowIndex].ItemCode = curgxcontroldata == null ? "" : curgxcontroldata.processcode;
                //给下一工序赋值
                if (DetailListViewController.CurrentGrid.CurrentRowIndex < bill.billitems.Items.Count - 1)
                    bill.billitems.Items[DetailListViewController.CurrentGrid.CurrentRowIndex + 1].ItemCode = selectgxcontroldata.processcode;
            };
            // Both next-process columns write the same two rows on a pick, so either one can drive
            // the process chain.
            return xwSelColumn;
        }
        #endregion

        #region 生成收料检验工单网格相关控件
        /// <summary>
        /// 生成生产制造设置的附助数量列
        /// </summary>
        private CMXWNumberColumn ProcessGridQtyFuZhuColumn(BillColumn billColumn)
        {
            //生成列
            CMXWNumberColumn qtyColumn = new CMXWNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = false
            };
            // A summary needs both showQtySummary and system condition 144. ProcessGridQtyColumn
            // instead accepts either showQtySummary or a listed vchtype. This column also always
            // sets AllowHide to false rather than copying canset.
            if (FBills.showQtySummary && GlobalStaticParams.CheckSysCon(144))
                qtyColumn.SummaryKind = ColumnSummaryKind.Summary;
            else
            {
                // When there is no summary, AllowSummary is switched off as well as the summary
                // kind.
                qtyColumn.SummaryKind = ColumnSummaryKind.None;
                qtyColumn.AllowSummary = false;
            }
            // Type name, scale 4 and precision 13 match ProcessGridQtyColumn, so both quantity
            // columns are formatted alike.
            qtyColumn.TypeName = "qty";
            qtyColumn.DecimalScale = 4;
            qtyColumn.DecimalPrecision = 13;
            qtyColumn.HideExpressColumnByIsVisible = true;
            //计算事件
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // The no-calc list is checked first. A vchtype in AllNoCalcVchTypes always gets
                // BillNotCalcGridCalc.GridTotalColumnChange, even when IsQtyZeroVchtype would
                // return true.
                if (IsQtyZeroVchtype())
                    qtyColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    qtyColumn.Change += BillCalc.GridColumnChange;
            }
            else
                qtyColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // Exactly one of the three calculation handlers is attached before the column is
            // returned.
            return qtyColumn;
        }
        #endregion

        #region 生成订单类单据网格数值类型列函数
        /// <summary>
        /// 生成订单类单据的数量列
        /// </summary>
        private CMXWNumberColumn ProcessGridQtyColumn(BillColumn billColumn)
        {
            //生成列
            CMXWNumberColumn qtyColumn = new CMXWNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                TypeName = "qty"
            };
            // Either flag turns the summary on. If the bill's showQtySummary is false but its
            // vchtype is in AllShowQtyVchTypes, the column still sums.
            if (FBills.showQtySummary || BillBasicConfig.AllShowQtyVchTypes.Contains(FBills.vchtype))
                qtyColumn.SummaryKind = ColumnSummaryKind.Summary;
            else
            {
                // Both properties are cleared, as in ProcessGridQtyFuZhuColumn.
                qtyColumn.SummaryKind = ColumnSummaryKind.None;
                qtyColumn.AllowSummary = false;
            }
            // Same type name, scale 4 and precision 13 as the auxiliary quantity column.
            qtyColumn.DecimalScale = 4;
            qtyColumn.DecimalPrecision = 13;
            qtyColumn.HideExpressColumnByIsVisible = true;
            //计算事件
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // The handler is chosen in this order: the no-calc list, then the qty-zero check,
                // then the default BillCalc handler.
                if (IsQtyZeroVchtype())
                    qtyColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    qtyColumn.Change += BillCalc.GridColumnChange;
            }
            else
                qtyColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // The column is returned with one calculation handler attached.
            return qtyColumn;
        }

        /// <summary>
        /// 生成订单类单据的单价列
        /// </summary>
        private CMXWNumberColumn ProcessGridPriceColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            //生成列
            CMXWNumberColumn priceColumn = new CMXWNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                SummaryKind = ColumnSummaryKind.None,
                AllowSummary = false
            };
            // Price columns never sum, because the initializer fixes SummaryKind to None and
            // AllowSummary to false.
            priceColumn.HideExpressColumnByIsVisible = true;
            // Listed vchtypes get 6 decimals with precision 15; all others get 4 with precision
            // 13. Both keep precision minus scale at 9.
            if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
            {
                priceColumn.TypeName = "price6";
                priceColumn.DecimalScale = 6;
                priceColumn.DecimalPrecision = 15;
            }
            else
            {
                priceColumn.TypeName = "price4";
                priceColumn.DecimalScale = 4;
                priceColumn.DecimalPrecision = 13;
            }
            //计算事件
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // Same three-way handler choice as the quantity columns.
                if (IsQtyZeroVchtype())
                    priceColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    priceColumn.Change += BillCalc.GridColumnChange;
            }
            else
                priceColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // Masking needs needSetFieldLimit and any vchtype other than 16. For vchtype 16 the
            // flag has no effect and the column stays as configured.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                // The mask is applied after the Change handler is attached. The handler stays
                // subscribed while the column shows "****" and is read-only.
                priceColumn.ReplaceText = "****";
                priceColumn.IsReadOnly = true;
            }
            // A masked column overrides billColumn.readOnly, since IsReadOnly is forced to true
            // here.
            return priceColumn;
        }

        /// <summary>
        /// 生成订单类单据的金额列
        /// </summary>
        private CMXWNumberColumn ProcessGridTotalColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            //生成列
            CMXWNumberColumn totalColumn = new CMXWNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                SummaryKind = ColumnSummaryKind.Summary,
                TypeName = "total",
                DecimalScale = 2,
                DecimalPrecision = 11
            };
            // Unlike price and discount, the total column always sums. Its 2 decimals and
            // precision 11 are set in the initializer.
            totalColumn.HideExpressColumnByIsVisible = true;
            //计算事件
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // Same three-way handler choice, with the no-calc list checked first.
                if (IsQtyZeroVchtype())
                    totalColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    totalColumn.Change += BillCalc.GridColumnChange;
            }
            else
                totalColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // Same masking rule as the price column: it needs needSetFieldLimit and a vchtype
            // other than 16.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                totalColumn.ReplaceText = "****";
                // Read-only is forced whatever billColumn.readOnly says.
                totalColumn.IsReadOnly = true;
            }
            // The footer summary stays on even when the cell text is masked.
            return totalColumn;
        }

        /// <summary>
        /// 生成订单类单据的折扣列
        /// </summary>
        private CMXWNumberColumn ProcessGridDiscountColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            //生成列
            CMXWNumberColumn discountColumn = new CMXWNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                SummaryKind = ColumnSummaryKind.None,
                AllowSummary = false,
                TypeName = "qty",
                DecimalScale = 4,
                DecimalPrecision = 13,
                MaxValue = 10,
                DefaultValue = 1,
                NumberType = NumberType.Redundant
            };
            // The discount entry is capped at MaxValue 10 and starts at DefaultValue 1. It uses
            // the quantity format of 4 decimals and precision 13, with no summary.
            discountColumn.HideExpressColumnByIsVisible = true;
            //计算事件
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // Same three-way handler choice as the other numeric columns.
                if (IsQtyZeroVchtype())
                    discountColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    discountColumn.Change += BillCalc.GridColumnChange;
            }
            else
                discountColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // Same masking rule: needSetFieldLimit and a vchtype other than 16.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                discountColumn.ReplaceText = "****";
                discountColumn.IsReadOnly = true;
            }
            // A masked discount column is read-only, so only the default or loaded value appears
            // behind "****".
            return discountColumn;
        }

        /// <summary>
        /// 生成订单类单据的税率列
        /// </summary>
        private CMXWNumberColumn ProcessGridTaxRateColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            //生成列
            CMXWNumberColumn taxRateColumn = new CMXWNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                SummaryKind = ColumnSummaryKind.None,
                AllowSummary = false,
                TypeName = "dig2",
                DecimalScale = 2,
                DecimalPrecision = 11
            };
            // Tax rate uses type "dig2" with 2 decimals and precision 11 and never sums.
            taxRateColumn.HideExpressColumnByIsVisible = true;
            //计算事件
            if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // Same three-way handler choice as the other numeric columns.
                if (IsQtyZeroVchtype())
                    taxRateColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillQtyZeroCalc.GridColumnChange);
                else
                    taxRateColumn.Change += BillCalc.GridColumnChange;
            }
            else
                taxRateColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillNotCalcGridCalc.GridTotalColumnChange);
            // Same masking rule as price, total and discount.
            if (needSetFieldLimit && FBills.vchtype != 16)
            {
                taxRateColumn.ReplaceText = "****";
                taxRateColumn.IsReadOnly = true;
            }
            // The column is returned with its handler attached and, when limited, masked.
            return taxRateColumn;
        }
        #endregion

        #region 生成订单类单据网格以下控件相关函数

        #region 生成单据自由项列函数

        /// <summary>
        /// 生成单据文本类型自由项列
        /// </summary>
        private CMXWExpressionTextColumn ProcessGridFreeDomColumn(BillColumn billColumn)
        {
            //生成列
            CMXWExpressionTextColumn txtColumn = new CMXWExpressionTextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                ColumnCustomType = CustomType.GridTip,
                Expression = "",
                ReplaceExpressionVariableOnly = true
            };
            // Only the text free-item column gets a double-click handler; the numeric free-item
            // column below has none.
            txtColumn.DoubleClick += TextFreeDomDblClick;
            // Whether this column sums depends on GetFreeDomIsSum for the column's xwColumnNo, not
            // on the bill's quantity summary settings.
            if (GetFreeDomIsSum(billColumn.xwColumnNo))
            {
                // A summed free-item column shows its footer with a scale of 14.
                txtColumn.SummaryKind = ColumnSummaryKind.Summary;
                txtColumn.SummaryDecimalScale = 14;
            }
            else
            {
                // With no summary, SummaryText is also cleared so the footer shows no text for
                // this column.
                txtColumn.SummaryKind = ColumnSummaryKind.None;
                txtColumn.SummaryText = "";
            }
            // The column is returned with its double-click handler and summary settings in place.
            return txtColumn;
        }

        /// <summary>
        /// 生成单据数值类型自由项列
        /// </summary>
        private CMXWExpressionNumberColumn ProcessGridNumFreeDomColumn(BillColumn billColumn)
        {
            //生成列
            CMXWExpressionNumberColumn txtColumn = new CMXWExpressionNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                ColumnCustomType = CustomType.GridTip,
                Expression = "",
                ReplaceExpressionVariableOnly = true,
            };
            // Same summary rule as the text free-item column, decided by xwColumnNo.
            if (GetFreeDomIsSum(billColumn.xwColumnNo))
            {
                // Footer scale 14, as in the text free-item column.
                txtColumn.SummaryKind = ColumnSummaryKind.Summary;
                txtColumn.SummaryDecimalScale = 14;
            }
            else
            {
                // Same clearing of kind and footer text as the text variant.
                txtColumn.SummaryKind = ColumnSummaryKind.None;
                txtColumn.SummaryText = "";
            }
            // No calculation or double-click handler is attached to this column.
            return txtColumn;
        }

        /// <summary>
        /// 生成单据隐藏列
        /// </summary>
        private CMNumberColumn ProcessGridHiddenFieldColumn(BillColumn billColumn)
        {
            // A plain CMNumberColumn gets no decimal format, no calculation handler and no
            // summary. Its visibility still comes from billColumn.visible.
            CMNumberColumn numberColumn = new CMNumberColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                SummaryKind = ColumnSummaryKind.None,
            };
            // Set as on the numeric order columns.
            numberColumn.HideExpressColumnByIsVisible = true;
            // The column is returned with only the copied layout and these two settings.
            return numberColumn;
        }

        #endregion

        /// <summary>
        /// 生成订单类单据批号列
        /// </summary>
        private TextColumn ProcessGridBlockNoColumn(BillColumn billColumn)
        {
            //生成列
            TextColumn txtColumn = new TextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
            };
            //双击事件
            txtColumn.DoubleClick += DoProcessGridBlockNoDblClick;
            // Double-clicking the batch number cell runs DoProcessGridBlockNoDblClick.
            return txtColumn;
        }

        /// <summary>
        /// 生成订单类单据内部批号列
        /// </summary>
        private TextColumn ProcessGridInNumberColumn(BillColumn billColumn)
        {
            //生成列
            TextColumn txtColumn = new TextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
            };
            //双击事件
            txtColumn.DoubleClick += DoProcessGridInNumberDblClick;
            // Double-clicking the inner number cell runs DoProcessGridInNumberDblClick, a
            // different handler from the batch number column.
            return txtColumn;
        }

        /// <summary>
        /// Builds a date column that shares the batch number column's double-click handler and runs
        /// DoGridDateColumnChange on change. Caption and ReportField are set only for columns other
        /// than production date and expiry date. Those two get a custom type and a ReadString
        /// caption type instead.
        /// </summary>
        private DateColumn ProcessGridDateColumn(BillColumn billColumn)
        {
            // Caption and ReportField are left out here on purpose. The branches below decide
            // whether they come from billColumn.
            DateColumn dateColumn = new DateColumn
            {
                DataField = billColumn.szDataBaseName,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                AllowHide = billColumn.canset
            };
            //双击事件
            dateColumn.DoubleClick += DoProcessGridBlockNoDblClick;
            //计算事件
            dateColumn.Change += DoGridDateColumnChange;
            // Matches on xwColumnNo, not on DataField, to spot the production date column.
            if (billColumn.xwColumnNo == TBillColumnNumField.cBatchDate_cl) //生产日期
            {
                // Production date gets CustomType.GridBatchDate.
                dateColumn.ColumnCustomType = CustomType.GridBatchDate;
                dateColumn.ColumnCustomCaptionType = CustomCaptionType.ReadString;
            }
            else if (billColumn.xwColumnNo == TBillColumnNumField.cValidDate_cl) //有效期至
            {
                // Expiry date gets CustomType.GridDate. It differs from the production date branch
                // only in this type.
                dateColumn.ColumnCustomType = CustomType.GridDate;
                dateColumn.ColumnCustomCaptionType = CustomCaptionType.ReadString;
            }
            else
            {
                // Only ordinary date columns take their captions from billColumn.
                dateColumn.Caption = billColumn.columnCaption;
                dateColumn.ReportField = billColumn.sysCaption;
            }
            // Placed after the branches, so the lower bound applies to every kind of date column
            // this method builds.
            dateColumn.MinValue = Convert.ToDateTime("1989-12-30");
            // The column is returned with both handlers attached.
            return dateColumn;
        }

        #endregion
    }
}
