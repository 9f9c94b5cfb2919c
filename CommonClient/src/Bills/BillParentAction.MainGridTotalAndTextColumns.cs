/*
 * Builds the column objects for the bill's main detail grid, plus one drop-down for another grid,
 * from BillColumn settings. Each builder copies the same base settings from a BillColumn (data
 * field, caption, visibility, read-only flag, print visibility, hide permission) and then adds
 * formatting, footer summary rules and event handlers for its own column type. The number builders
 * choose their Change handler from the voucher type in FBills, so how a grid recalculates depends
 * on the bill being edited. The free-item columns read FBills' per-item total-up flags through
 * GetFreeDomIsSum, and most date columns send edits through DoGridDateColumnChange, which trims
 * the value and updates dependent dates on the same row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Bills.BillSelector;
using System.ServiceModel;
using CommonServer.Bills.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据页面Action基类
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// Builds an amount column that is summed in the grid footer, with two decimals within
        /// eleven digits of precision. needSetFieldLimit masks the column and locks it.
        /// </summary>
        private CMXWNumberColumn MainGridTotalColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            // ReportVisible is the inverse of cannotprint and AllowHide follows canset. The same
            // mapping is repeated in every builder below.
            CMXWNumberColumn column = new CMXWNumberColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                SummaryKind = ColumnSummaryKind.Sum,
                TypeName = "total",
                DecimalScale = 2,
                DecimalPrecision = 11,
                HideExpressColumnByIsVisible = true
            };


            // The order of the branches matters. The exact types 203 and 204 are tested before the
            // no-calc list, so each gets its own calculator whether or not the list contains it.
            // For example, vchtype 203 always attaches BillIniCommissionCalc. A type that is
            // neither 203 nor 204 and is in AllNoCalcVchTypes falls through to the last branch.
            if (FBills.vchtype == 203)
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                // Among calculating voucher types, IsQtyZeroVchtype picks the quantity-zero
                // calculator. Every other calculating type uses the general BillCalc handler.
                if (IsQtyZeroVchtype())
                    column.Change += ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridColumnChange;
                else
                    column.Change += ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridColumnChange;
            }
            else
            {
                // Even no-calc voucher types get a Change handler: the total-column variant of
                // BillNotCalcGridCalc.
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillNotCalcGridCalc.GridTotalColumnChange;
            }

            // Masking runs after the handler is attached, so the handler stays subscribed. The
            // cell shows the mask text in place of its value, and IsReadOnly is forced to true
            // whatever billColumn.readOnly says.
            if (needSetFieldLimit)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }

            return column;
        }

        /// <summary>
        /// Builds the discount column. It is never summed in the footer, uses four decimals within
        /// thirteen digits of precision, defaults to 1 and accepts at most 10. Handler choice and
        /// masking match the total column.
        /// </summary>
        private CMXWNumberColumn MainGridDiscountColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            CMXWNumberColumn column = new CMXWNumberColumn()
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
                MaxValue = 10M,
                DefaultValue = 1d,
                NumberType = NumberType.None,
                DecimalScale = 4,
                DecimalPrecision = 13,
                HideExpressColumnByIsVisible = true
            };

            // This is the same voucher-type chain as in MainGridTotalColumn and
            // MainGridTaxRateColumn, so a given bill attaches the same calculator to all three
            // columns.
            if (FBills.vchtype == 203)
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridColumnChange;
                else
                    column.Change += ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridColumnChange;
            }
            else
            {
                // No-calc voucher types also reuse the total-column handler here, not a
                // discount-specific one.
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillNotCalcGridCalc.GridTotalColumnChange;
            }

            // The masked discount column becomes read-only, which also stops edits from reaching
            // the attached calculator.
            if (needSetFieldLimit)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }
            return column;
        }

        /// <summary>
        /// 金额-税率栏
        /// </summary>
        /// <returns></returns>
        private CMXWNumberColumn MainGridTaxRateColumn(BillColumn billColumn, bool needSetFieldLimit)
        {
            // Builds the tax rate column: two decimals within eleven digits of precision, TypeName
            // "dig2", and no footer summary. Handler choice and masking match the other two number
            // builders.
            CMXWNumberColumn column = new CMXWNumberColumn()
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
                DecimalPrecision = 11,
                HideExpressColumnByIsVisible = true
            };

            // The same four-way dispatch as the total and discount columns: 203, then 204, then
            // calculating types split by IsQtyZeroVchtype, then the no-calc fallback.
            if (FBills.vchtype == 203)
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniCommissionCalc.GridColumnChange;
            }
            else if (FBills.vchtype == 204)
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridColumnChange;
            }
            else if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
            {
                if (IsQtyZeroVchtype())
                    column.Change += ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridColumnChange;
                else
                    column.Change += ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridColumnChange;
            }
            else
            {
                column.Change += ClientCommonLibrary.Bills.BillsCalc.BillNotCalcGridCalc.GridTotalColumnChange;
            }

            // Masking overrides the configured read-only flag, exactly as in the other number
            // builders.
            if (needSetFieldLimit)
            {
                column.ReplaceText = "****";
                column.IsReadOnly = true;
            }

            return column;
        }
        /// <summary>
        /// 单据自定义项类型是否可以汇总
        /// </summary>
        /// <param name="billColumnNumField"></param>
        /// <returns></returns>
        private bool GetFreeDomIsSum(TBillColumnNumField billColumnNumField)
        {
            // Maps a free-item column number to its total-up flag on FBills. Flags are checked for
            // items 1 to 10 and 14 to 16. Any other column number returns false, so that column is
            // built without a footer sum.
            if (billColumnNumField == TBillColumnNumField.nColumnNo_Free1)
                return FBills.IsTotalUpFreeDom01;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free2)
                return FBills.IsTotalUpFreeDom02;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free3)
                return FBills.IsTotalUpFreeDom03;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free4)
                return FBills.IsTotalUpFreeDom04;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free5)
                return FBills.IsTotalUpFreeDom05;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free6)
                return FBills.IsTotalUpFreeDom06;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free7)
                return FBills.IsTotalUpFreeDom07;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free8)
                return FBills.IsTotalUpFreeDom08;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free9)
                return FBills.IsTotalUpFreeDom09;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free10)
                return FBills.IsTotalUpFreeDom10;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free14)
                return FBills.IsTotalUpFreeDom14;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free15)
                return FBills.IsTotalUpFreeDom15;
            else if (billColumnNumField == TBillColumnNumField.nColumnNo_Free16)
                return FBills.IsTotalUpFreeDom16;
            else
                return false;
        }
        /// <summary>
        /// 自定义文本栏
        /// </summary>
        /// <returns></returns>
        private CMXWExpressionTextColumn MainGridFreeDomColumn(BillColumn billColumn)
        {
            // Builds a text free-item column tagged as an additional item, with an empty
            // Expression and ReplaceExpressionVariableOnly set.
            CMXWExpressionTextColumn column = new CMXWExpressionTextColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                ColumnCustomType = CustomType.AdditionalItem,
                Expression = "",
                ReplaceExpressionVariableOnly = true
            };

            // Double-click goes to TextFreeDomDblClick. The numeric free-item builder below
            // attaches no double-click handler.
            column.DoubleClick += TextFreeDomDblClick;
            // When FBills flags this item for totals, the footer sums it with a summary scale of
            // 14. Otherwise there is no summary and the summary text is set to an empty string.
            if (GetFreeDomIsSum(billColumn.xwColumnNo))
            {
                column.SummaryKind = ColumnSummaryKind.Sum;
                column.SummaryDecimalScale = 14;
            }
            else
            {
                column.SummaryKind = ColumnSummaryKind.None;
                column.SummaryText = "";
            }
            return column;
        }

        private CMXWExpressionNumberColumn MainGridNumFreeDomColumn(BillColumn billColumn)
        {
            // Numeric free-item column. Its construction and summary rule are the same as the text
            // variant, but no event handlers are attached.
            CMXWExpressionNumberColumn column = new CMXWExpressionNumberColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                ColumnCustomType = CustomType.AdditionalItem,
                Expression = "",
                ReplaceExpressionVariableOnly = true
            };

            // The sum-or-none decision again depends on GetFreeDomIsSum, so free items 11 to 13,
            // which have no flag there, are never summed.
            if (GetFreeDomIsSum(billColumn.xwColumnNo))
            {
                column.SummaryKind = ColumnSummaryKind.Sum;
                column.SummaryDecimalScale = 14;
            }
            else
            {
                column.SummaryKind = ColumnSummaryKind.None;
                column.SummaryText = "";
            }
            return column;
        }



        private CMXWNumberColumn MainGridHiddenFieldColumn(BillColumn billColumn)
        {
            // Builds a number column with TypeName "price4". AllowHide is not set and no handlers
            // are attached, so this column keeps the column type's defaults for those.
            CMXWNumberColumn column = new CMXWNumberColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                TypeName = "price4",
                HideExpressColumnByIsVisible = true
            };
            return column;
        }

        private TextColumn MainGridBlockNoColumn(BillColumn billColumn)
        {
            // Block-number text column. Double-click and Enter are routed to separate block-number
            // handlers.
            TextColumn column = new TextColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset
            };
            column.DoubleClick += DoMainGridBlockNoDblClick;
            column.EnterPress += DoMainGridBlockNoEnterPress;
            return column;
        }


        private TextColumn MainGridInNumberColumn(BillColumn billColumn)
        {
            // Text column whose only behaviour is a double-click handler.
            TextColumn column = new TextColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
            };
            column.DoubleClick += DoMainGridInNumberDblClick;
            return column;
        }

        private DateColumn MainGridProDateColumn(BillColumn billColumn)
        {
            // Production-date column with a fixed lower date bound. It shares the block-number
            // double-click handler, and edits go through DoGridDateColumnChange.
            DateColumn column = new DateColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                MinValue = Convert.ToDateTime("1989-12-30")
            };
            column.DoubleClick += DoMainGridBlockNoDblClick;
            column.Change += DoGridDateColumnChange;
            return column;
        }

        private DateColumn MainGridDateColumn(BillColumn billColumn)
        {
            // Caption and ReportField are left out of the initializer on purpose. The branch below
            // sets them only for columns other than the bill date and the reference date.
            DateColumn column = new DateColumn()
            {
                DataField = billColumn.szDataBaseName,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                AllowHide = billColumn.canset,
                MinValue = Convert.ToDateTime("1989-12-30")
            };
            column.Change += DoGridDateColumnChange;
            // The bill-date and succeed-date columns get a custom column type and the default
            // caption type, so their caption does not come from billColumn. Any other date column
            // copies columnCaption and sysCaption.
            if (billColumn.xwColumnNo == TBillColumnNumField.nColumnNo_Date)
            {
                column.ColumnCustomType = CustomType.BillDate;
                column.ColumnCustomCaptionType = default(CustomCaptionType);
            }
            else if (billColumn.xwColumnNo == TBillColumnNumField.nColumnNo_SucceedDate)
            {
                column.ColumnCustomType = CustomType.ReferenceDate;
                column.ColumnCustomCaptionType = default(CustomCaptionType);
            }
            else
            {
                column.Caption = billColumn.columnCaption;
                column.ReportField = billColumn.sysCaption;
            }

            return column;
        }

        private CMFreeDomDateColumn MainGridDateFreeDomColumn(BillColumn billColumn)
        {
            // Free-item date column tagged as an additional item, with the same lower date bound.
            // No Change handler is attached, so its values are not trimmed by
            // DoGridDateColumnChange.
            CMFreeDomDateColumn column = new CMFreeDomDateColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                ColumnCustomType = CustomType.AdditionalItem,
                MinValue = Convert.ToDateTime("1989-12-30")
            };
            return column;
        }

        /// <summary>
        /// Handles edits on date columns and the dependent dates that follow from them.
        /// </summary>
        public void DoGridDateColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // A non-empty value is cut to its first ten characters and written back both to
            // e.Value and to the row's HashObject under the column's data field. For example, a
            // date followed by a time keeps only the ten-character date part. A null or empty
            // value skips this step but still reaches the checks below.
            if (e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()))
            {
                e.Value = e.Value.ToString().Substring(0, 10);
                ((HashObject)e.RowData)[e.Column.DataField] = e.Value;
            }

            // The edited field is compared with the database names of the grid's start-date and
            // batch-time slots in CMVchNumbers. A start-date edit calls SetProduceDate for the
            // row, and a batch-time edit calls SetProDate. Any other date column stops here.
            if (e.Column.DataField == ((CMXWGrid)e.Column.OwningGrid).CMVchNumbers[TBillColumnNumField.nColumnNo_StartDate].szDataBaseName)
                SetProduceDate((CMXWGrid)e.Column.OwningGrid, e.RowIndex);
            else if (e.Column.DataField == ((CMXWGrid)e.Column.OwningGrid).CMVchNumbers[TBillColumnNumField.nColumnNo_BatchTime].szDataBaseName)
                SetProDate((CMXWGrid)e.Column.OwningGrid, e.RowIndex);
        }

        /// <summary>
        /// Searches the grid's bill columns for a database name that matches dataFiled ignoring
        /// case (both sides are lower-cased). It returns the first match's column number as an int,
        /// in dictionary enumeration order, and returns 0 when nothing matches.
        /// </summary>
        int GetColumnNo(CMXWGrid grid, string dataFiled)
        {
            Dictionary<int, BillColumn> columns = GetBillColumns(grid);
            foreach (var item in columns)
            {
                if (item.Value.szDataBaseName.ToLower() == dataFiled.ToLower())
                    return (int)item.Value.xwColumnNo;
            }
            return 0;
        }

        private DropDownColumn MainGridDropDownColumn(BillColumn billColumn)
        {
            // The drop-down shows text from the field name plus "_text" and stores its value in
            // the field itself. For example, a field named unit displays unit_text.
            DropDownColumn column = new DropDownColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                DataTextField = billColumn.szDataBaseName + "_text",
                DataValueField = billColumn.szDataBaseName,
                DropDownStyle = DropDownStyle.Simplified
            };
            // Only voucher types in AllBillHaveGiftVchtypes get the double-click handler, which
            // just calls SetDetailSigh.
            if (BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype))
                column.DoubleClick += MainGridDropDownColumnDoubleClick;
            return column;
        }

        private void MainGridDropDownColumnDoubleClick(object sender, EventArgs e)
        {
            SetDetailSigh();
        }
        private DropDownColumn OtherGridDropDownColumn(BillColumn billColumn)
        {
            // This drop-down is built the same way as the main-grid one but never attaches a
            // double-click handler, whatever the voucher type.
            DropDownColumn column = new DropDownColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                DataTextField = billColumn.szDataBaseName + "_text",
                DataValueField = billColumn.szDataBaseName,
                DropDownStyle = DropDownStyle.Simplified
            };
            return column;
        }

        private TextColumn MainGridBaseUnitColumn(BillColumn billColumn)
        {
            // The base-unit column ignores canset and can never be hidden. Double-click goes to
            // its own handler.
            TextColumn column = new TextColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = false
            };
            column.DoubleClick += DoMainGridBaseUnitDblClick;
            return column;
        }

        private TextColumn MainGridDefaultTextColumn(BillColumn billColumn)
        {
            TextColumn column = new TextColumn()
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset
            };

            // Fields that AppUtils.CheckExists finds in the listed name set become unhidable,
            // overriding canset. All other text columns keep the canset value.
            if (AppUtils.CheckExists(billColumn.szDataBaseName, "pusercode,pfullname,ausercode,afullname,gfullname"))
                column.AllowHide = false;
            return column;

        }
    }
}
