/*
 * Builds the columns of the bill's attached detail grid (billOtherGrid) from the bill's column
 * definitions, and creates selector columns for the process grid's Ktype, Ptype, ct1/ct2 and
 * process fields. CreateOtherGrid first sets grid options from FBills and the detail permissions.
 * It then walks FBills.BillOtherColumns in order: HookObject may supply a column, and otherwise a
 * switch on xwColumnNo picks a factory, which may add one column or several. The selector columns
 * send Change to DoSelectionColumnChange. Their SelectorSelected lambdas write Base64-encoded ids
 * and names into the row's BillMaster, then may move focus to the next enterable column found by
 * FindCanEnterColumn.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataGridColumn = Galbenia.Windows.Controls.Column;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills
{
    /// <summary>  
    /// 单据窗体基础类的父类
    /// </summary>
    /// <typeparam name="TForm">form类型</typeparam>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportCheckRight, IPrintReportInterceptor, ISelectorParentForm, IBillCheckColumnCanModify, ICheckKRight, ICheckFormCanOpen,IPrintGetPtypeImage
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// 表体附属列的日期列
        /// </summary>
        /// <param name="billColumn">列定义</param>
        /// <returns>DataGridCMDateColumn</returns>
        private CMFreeDomDateColumn OtherGridDateFreeDomColumn(BillColumn billColumn)
        {
            // Copies the display settings from the definition: cannotprint is inverted into
            // ReportVisible, sysCaption becomes the report field name, and canset decides whether
            // the user may hide the column.
            CMFreeDomDateColumn result = new CMFreeDomDateColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset
            };
            result.ColumnCustomType = CustomType.CustomPriceVisible;
            // The lower bound is parsed from a fixed yyyy-MM-dd string on each call, so every date
            // column built here has the same minimum selectable date.
            result.MinValue = Convert.ToDateTime("1989-12-30");
            return result;
        }

        /// <summary>
        /// 表体附属列的单位列
        /// </summary>
        /// <param name="billColumn">列定义</param>
        /// <returns>DataGridTextColumn</returns>
        private TextColumn OtherGridBaseUnitColumn(BillColumn billColumn)
        {
            // Unlike the other factories, this one ignores billColumn.canset: the unit column can
            // never be hidden.
            TextColumn result = new TextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = false
            };
            // Each call builds a new column, so the double-click handler is attached once per
            // column instance. Double-clicking the unit cell runs DoOtherGridBaseUnitDblClick.
            result.DoubleClick += new EventHandler(DoOtherGridBaseUnitDblClick);
            return result;
        }

        /// <summary>
        /// 表体附属列的String列
        /// </summary>
        /// <param name="billColumn">列定义</param>
        /// <returns>DataGridTextColumn</returns>
        private TextColumn OtherGridDefaultTextColumn(BillColumn billColumn)
        {
            // Default factory for any column number the switch in CreateOtherGrid does not list;
            // hiding follows canset unless the field is in the fixed list below.
            TextColumn result = new TextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset
            };
            //以下列不允许隐藏。
            if (AppUtils.CheckExists(billColumn.szDataBaseName, "pusercode,pfullname,ausercode,afullname,gfullname"))
            {
                // Overrides canset for the listed Ptype, Atype and G name/code fields. For
                // example, szDataBaseName "pfullname" with canset true still ends with AllowHide
                // false, provided CheckExists matches it in the comma-separated list.
                result.AllowHide = false;
            }
            return result;
        }

        /// <summary>
        /// 创建表体附属DataGrid
        /// </summary>
        private void CreateOtherGrid(bool needSetFieldLimit)
        {
            // With no attached grid the method does nothing: no events, options or columns are
            // set, and needSetFieldLimit is ignored.
            if (billOtherGrid != null)
            {
                // Cell clicks on the attached grid go to billOtherGrid_CellClick, which is
                // subscribed here alongside the column build.
                billOtherGrid.CellClick += new EventHandler<DataGridCellClickEventArgs>(billOtherGrid_CellClick);
                // The grid gets the bill's list of other fields as its CMVchNumbers.
                billOtherGrid.CMVchNumbers = FBills.BillOtherFields;
                // Default and minimum row counts both come from FBills.defaultRowCount, so the
                // grid starts with that many rows and keeps at least that many. For example, a
                // value of 10 gives 10 rows even on an empty bill.
                billOtherGrid.DefaultRowCount = FBills.defaultRowCount;
                billOtherGrid.CMMinRowCount = FBills.defaultRowCount;
                //配置不允许排序的单据表格。
                if (BillBasicConfig.OtherGridCantSortVchTypes.Contains(FBills.vchtype))
                {
                    // Sorting is turned off only for bill types listed in
                    // BillBasicConfig.OtherGridCantSortVchTypes; every other vchtype gets sorting
                    // explicitly enabled.
                    billOtherGrid.AllowSort = false;
                }
                else
                {
                    billOtherGrid.AllowSort = true;
                }

                // Filtering is always off for the attached grid, whatever the bill type.
                billOtherGrid.AllowFilter = false;
                //禁用人民币金额文本值转换成斜体红色。
                billOtherGrid.IsExpressTextValueMarked = false;
                //导出权限。
                billOtherGrid.AllowExport = PowerDetail.Detail[FuncDetailPowers.ReportPermission];
                //分布报表权限。
                billOtherGrid.AllowDistributingReport = PowerDetail.Detail[FuncDetailPowers.ReportPermission];

                #region 附属表Grid列
                // Columns are added in definition order. A case that adds several columns places
                // them together at that point, so the grid's column order follows
                // BillOtherColumns.
                for (int i = 0; i < FBills.BillOtherColumns.Count; i++)
                {
                    //未绑定数据库字段的列跳过。
                    if (string.IsNullOrEmpty(FBills.BillOtherColumns[i].szDataBaseName))
                    {
                        // A definition with a null or empty szDataBaseName adds no column at all,
                        // not even through the hook.
                        continue;
                    }

                    // The hook gets the first chance at every bound column. A non-null result is
                    // added as is and the switch is skipped, so hooked columns never reach the
                    // standard factories below.
                    Column hookColumnResult = HookObject.HookBillGridColumn(FBills.vchtype, this.billTypeMode, FBills.BillOtherColumns[i], needSetFieldLimit);
                    if (hookColumnResult != null)
                    {
                        billOtherGrid.Columns.Add(hookColumnResult);
                        continue;
                    }

                    // The column number, not the field name, decides which factory builds the
                    // column. Any number not listed falls to the default text column.
                    switch (FBills.BillOtherColumns[i].xwColumnNo)
                    {
                        //(动作编码字段*)KCode+KTypeFullName
                        case TBillColumnNumField.xwInput_CorpOrder:
                            // One definition becomes three columns: an id column bound to the
                            // defined field and captioned by sysCaption, then the Ktype code and
                            // Ktype full name columns.
                            billOtherGrid.Columns.Add(BasicIdColumn(FBills.BillOtherColumns[i].szDataBaseName, FBills.BillOtherColumns[i].sysCaption));
                            billOtherGrid.Columns.Add(OtherGridKtypeCodeColumn());
                            billOtherGrid.Columns.Add(OtherGridKtypeFullNameColumn());
                            break;
                        //(动作编码字段)PCode+PTypeFullName
                        case TBillColumnNumField.xwInput_Roof:
                            // Same pattern as the Ktype case, plus whatever extra Ptype columns
                            // AddPtypeColumns appends to the attached grid after the code and full
                            // name.
                            billOtherGrid.Columns.Add(BasicIdColumn(FBills.BillOtherColumns[i].szDataBaseName, FBills.BillOtherColumns[i].sysCaption));
                            billOtherGrid.Columns.Add(OtherGridPtypeCodeColumn());
                            billOtherGrid.Columns.Add(OtherGridPtypeFullNameColumn());
                            AddPtypeColumns(billOtherGrid);
                            break;
                        //b(动作编码字段*)
                        case TBillColumnNumField.b:
                            // The id column is followed by the ZF full-name column, which takes
                            // the definition's visible flag. The id column's settings come only
                            // from BasicIdColumn.
                            billOtherGrid.Columns.Add(BasicIdColumn(FBills.BillOtherColumns[i].szDataBaseName, FBills.BillOtherColumns[i].sysCaption));
                            billOtherGrid.Columns.Add(OtherGridZFFullNameColumn(FBills.BillOtherColumns[i].visible));
                            break;
                        //c(动作编码字段*)
                        case TBillColumnNumField.c:
                            // Mirrors case b, using the ZS full-name column.
                            billOtherGrid.Columns.Add(BasicIdColumn(FBills.BillOtherColumns[i].szDataBaseName, FBills.BillOtherColumns[i].sysCaption));
                            billOtherGrid.Columns.Add(OtherGridZSFullNameColumn(FBills.BillOtherColumns[i].visible));
                            break;
                        //c3
                        case TBillColumnNumField.c3:
                            // columnType 0 gives the C3 full-name column; any other value gives a
                            // date column. For example, columnType 1 produces OtherGridDateColumn
                            // bound to the same definition.
                            if (FBills.BillOtherColumns[i].columnType == 0)
                                billOtherGrid.Columns.Add(GridC3FullNameColumn(FBills.BillOtherColumns[i]));
                            else
                                billOtherGrid.Columns.Add(OtherGridDateColumn(FBills.BillOtherColumns[i]));
                            break;
                        //c4
                        case TBillColumnNumField.c4:
                            // Same split as c3: columnType 0 gives the C4 full-name column, and
                            // anything else gives a date column.
                            if (FBills.BillOtherColumns[i].columnType == 0)
                                billOtherGrid.Columns.Add(GridC4FullNameColumn(FBills.BillOtherColumns[i]));
                            else
                                billOtherGrid.Columns.Add(OtherGridDateColumn(FBills.BillOtherColumns[i]));
                            break;
                        //辅助数量*,件数,转换率*,数量(GMM),数量(进仓),数量(出仓),数量(减),数量(加)。
                        case TBillColumnNumField.xwInput_PuQtyFuZhu:
                        // Both auxiliary-quantity numbers fall through to the same factory.
                        case TBillColumnNumField.QtyFuZhu:
                            billOtherGrid.Columns.Add(OtherGridQtyFuZhuColumn(FBills.BillOtherColumns[i]));
                            break;
                        //主数量*,采购订单数量,销售订单数量,返修订单数量,库存汇总数量,库存明细数量,办事处数量,物料出库数量
                        case TBillColumnNumField.xwInput_PuQty:
                        // All of these quantity numbers share one quantity column factory, which
                        // also serves the three xwSt_ quantity numbers further down.
                        case TBillColumnNumField.xwInput_PuQty2:
                        case TBillColumnNumField.xwInput_SaleOrderQty:
                        case TBillColumnNumField.xwInput_RepairOrderQty:
                        case TBillColumnNumField.xwInput_UnitQty:
                        case TBillColumnNumField.xwInput_UnitQty2:
                        case TBillColumnNumField.xwInput_UnitQty3:
                        case TBillColumnNumField.xwXs_Rebate:
                            billOtherGrid.Columns.Add(OtherGridQtyColumn(FBills.BillOtherColumns[i]));
                            break;
                        //单价*
                        case TBillColumnNumField.xwInput_Price:
                        // Price columns receive needSetFieldLimit, unlike the quantity and text
                        // factories, which are called with only the definition.
                        case TBillColumnNumField.xwInput_Price2:
                        case TBillColumnNumField.xwInput_WwPrice:
                        case TBillColumnNumField.xwInput_WwPrice2:
                            billOtherGrid.Columns.Add(OtherGridPriceColumn(FBills.BillOtherColumns[i], needSetFieldLimit));
                            break;
                        //金额,t4,最终收货金额,应付款金额,费用合计,其他应付总金额,其他应收总金额,其他费用合计,应占其他费用。
                        case TBillColumnNumField.xwInput_SumFee:
                        // Every amount number here maps to the total column factory and also
                        // passes needSetFieldLimit.
                        case TBillColumnNumField.xwInput_SumFee2:
                        case TBillColumnNumField.xwInput_SumDefine:
                        case TBillColumnNumField.xwInput_FinalTotal:
                        case TBillColumnNumField.xwFm_PuTotal:
                        case TBillColumnNumField.xwFm_PuTotal2:
                        case TBillColumnNumField.xwSt_OtherTotal:
                        case TBillColumnNumField.xwSt_OtherTotal2:
                        case TBillColumnNumField.xwSt_SOtherTotal:
                        case TBillColumnNumField.xwSt_SOtherTotal2:
                            billOtherGrid.Columns.Add(OtherGridTotalColumn(FBills.BillOtherColumns[i], needSetFieldLimit));
                            break;
                        //折扣gr2,优惠金额*
                        case TBillColumnNumField.xwInput_IsDiscountUint:
                            // Only xwInput_IsDiscountUint maps to the discount column, which also
                            // receives needSetFieldLimit.
                            billOtherGrid.Columns.Add(OtherGridDiscountColumn(FBills.BillOtherColumns[i], needSetFieldLimit));
                            break;
                        //税率*
                        case TBillColumnNumField.xwInput_Rate:
                            // The tax-rate column is the last factory in the switch that receives
                            // needSetFieldLimit.
                            billOtherGrid.Columns.Add(OtherGridTaxRateColumn(FBills.BillOtherColumns[i], needSetFieldLimit));
                            break;
                        //保质期开始日期,t1,t2,t3,t4
                        case TBillColumnNumField.t1:
                        // All of these date numbers, t1 to t4 included, go to
                        // OtherGridFreeDomColumn rather than OtherGridDateColumn or
                        // OtherGridDateFreeDomColumn.
                        case TBillColumnNumField.t2:
                        case TBillColumnNumField.t3:
                        case TBillColumnNumField.t4:
                        case TBillColumnNumField.xwInput_bzdate_start:
                            //保质期截止日期,附加日期。
                        case TBillColumnNumField.xwInput_bzdate_end:
                        case TBillColumnNumField.xwInput_AddedDate:
                        case TBillColumnNumField.xwXs_YSDate:
                        case TBillColumnNumField.xwXs_ExpiredDate:
                        case TBillColumnNumField.xwXs_ReceiveDate:
                            billOtherGrid.Columns.Add(OtherGridFreeDomColumn(FBills.BillOtherColumns[i]));
                            break;
                        case TBillColumnNumField.xwSt_FreeNum1:
                        // The three free numeric fields share one numeric free-dom column factory.
                        case TBillColumnNumField.xwSt_FreeNum2:
                        case TBillColumnNumField.xwSt_FreeNum3:
                            billOtherGrid.Columns.Add(OtherGridNumFreeDomColumn(FBills.BillOtherColumns[i]));
                            break;
                        //数字2123,入库价,末级变量,iPtaxTypeShow,数字41,两位数字,Num1,重量*,重量(规),折后单价*,重量(GMM),重量(换算规格),数字611,折后单价2*
                        case TBillColumnNumField.num2123:
                        // This whole group maps to OtherGridHiddenFieldColumn, whatever value type
                        // each field holds.
                        case TBillColumnNumField.xwInput_EntryDown:
                        case TBillColumnNumField.xwInput_FinalPriceDetail:
                        case TBillColumnNumField.xwInput_KpNumDetails:
                        case TBillColumnNumField.num41:
                        case TBillColumnNumField.xwInput_Two:
                        case TBillColumnNumField.xwInput_JZQDW:
                        case TBillColumnNumField.xwInput_Weight:
                        case TBillColumnNumField.xwInput_Weight2:
                        case TBillColumnNumField.xwInput_DiscountPrice:
                        case TBillColumnNumField.xwInput_WeightNormal:
                        case TBillColumnNumField.xwInput_WeightDown:
                        case TBillColumnNumField.xwDesignated_DiscountPrice2:
                        case TBillColumnNumField.num611:
                            billOtherGrid.Columns.Add(OtherGridHiddenFieldColumn(FBills.BillOtherColumns[i]));
                            break;
                        //iPtaxType,iBlockNoItemType*
                        case TBillColumnNumField.iPtaxType:
                            // Only iPtaxType reaches the block-number column factory.
                            billOtherGrid.Columns.Add(OtherGridBlockNoColumn(FBills.BillOtherColumns[i]));
                            break;
                        //g,生产日期g1
                        case TBillColumnNumField.g:
                        // Both g numbers use the production-date column.
                        case TBillColumnNumField.g1:
                            billOtherGrid.Columns.Add(OtherGridProDateColumn(FBills.BillOtherColumns[i]));
                            break;
                        //pe,申请付款日期pe,申请付款日期pe2
                        case TBillColumnNumField.xwBuy_PayDemandDate:
                        // These three dates use the plain date column, the same factory the c3/c4
                        // cases pick for a non-zero columnType.
                        case TBillColumnNumField.xwBuy_PayDemandDealDate:
                        case TBillColumnNumField.xwSt_BegsDate:
                            billOtherGrid.Columns.Add(OtherGridDateColumn(FBills.BillOtherColumns[i]));
                            break;
                        case TBillColumnNumField.xwSt_AvailableQty:
                        case TBillColumnNumField.xwSt_ReservedQty:
                        case TBillColumnNumField.xwSt_QtyCleaned:
                            // These quantity fields are built with the quantity column.
                            billOtherGrid.Columns.Add(OtherGridQtyColumn(FBills.BillOtherColumns[i]));
                            break;
                        case TBillColumnNumField.xwInput_WeightMXYRQ:
                            // Only xwInput_WeightMXYRQ uses the number column factory.
                            billOtherGrid.Columns.Add(OtherGridInNumberColumn(FBills.BillOtherColumns[i]));
                            break;

                        //单位列
                        case TBillColumnNumField.xwInput_UnitNum:
                            // The unit column is never hidable and opens
                            // DoOtherGridBaseUnitDblClick on double-click.
                            billOtherGrid.Columns.Add(OtherGridBaseUnitColumn(FBills.BillOtherColumns[i]));
                            break;

                        //数据字典列
                        case TBillColumnNumField.xwXs_INumberEx:
                        // Both numbers use the drop-down column factory.
                        case TBillColumnNumField.xwXs_IOrderType:
                            billOtherGrid.Columns.Add(OtherGridDropDownColumn(FBills.BillOtherColumns[i]));
                            break;
                        default:
                            // Catch-all: builds a text column, with hiding turned off for the
                            // fixed Ptype/Atype/G field list.
                            billOtherGrid.Columns.Add(OtherGridDefaultTextColumn(FBills.BillOtherColumns[i]));
                            break;
                    }
                }
                #endregion
            }
        }

        /// <summary>  
        /// Grid的仓库列
        /// </summary>
        /// <returns>仓库列</returns>
        private XWSelectorColumn ProcessGridKtypeCodeColumn()
        {
            // Unlike the attached-grid factories, this column is not driven by a BillColumn: its
            // field, caption and report name are fixed, and TypeName "ktypecolumn" is set.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
            {
                DataField = "kusercode",
                Caption = "仓库编号",
                TypeName = "ktypecolumn",
                ReportVisible = true,
                ReportField = "仓库编号"
            };
            xwSelColumn.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            // Runs after a Ktype is picked in the selector. Data updates and focus movement are
            // handled independently.
            xwSelColumn.SelectorSelected += (o, e) =>
            {
                // A null ReturnObject skips all data updates, but the focus-forward step below
                // still runs.
                if (e.ReturnObject != null)
                {
                    // Requires e.Column to be a DataGridTextColumn whose BillField is set. The
                    // cast and the BillField access have no guard.
                    BillSplitInfo billFields = ((DataGridTextColumn)e.Column).BillField;
                    if (billFields.BillMaster != null)
                    {
                        Model.Ktype Ktype = e.ReturnObject as Model.Ktype;
                        if (Ktype != null)
                        {
                            // The master's ctid stores the picked KTypeId as a string, passed
                            // through AppUtils.Base64Encode. For example, id 12 is encoded from
                            // the text "12".
                            billFields.BillMaster.ctid = AppUtils.Base64Encode(Ktype.KTypeId.ToString());
                        }
                        // Runs whenever BillMaster exists, even if ReturnObject is not a
                        // Model.Ktype and ctid was left unchanged.
                        ProcessGridKtypeSelected(e.ReturnObject, billFields);
                    }
                }
                // Focus moves to the first enterable Ptype column, as found by FindCanEnterColumn.
                // Handled is set only when a target exists; otherwise the default navigation
                // proceeds.
                if (e.NeedFocusForward)
                {
                    var ptypeCol = FindCanEnterColumn(CommonCtrl.DataGrid_Ptype, e.Column, false);
                    if (ptypeCol != null)
                    {
                        e.Handled = true;
                        EnterGridCell(ptypeCol.Item1, false);
                    }
                }
            };
            return xwSelColumn;
        }
        /// <summary>  
        /// Grid的仓库全名列
        /// </summary>
        /// <returns>仓库全名列</returns>
        private XWSelectorColumn ProcessGridKtypeFullNameColumn()
        {
            // Same selection and focus logic as the Ktype code column, bound to kfullname, so
            // picking from either column updates ctid the same way.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
            {
                DataField = "kfullname",
                Caption = "仓库全名",
                TypeName = "ktypecolumn",
                ReportVisible = true,
                ReportField = "仓库全名"
            };
            xwSelColumn.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            xwSelColumn.SelectorSelected += (o, e) =>
            {
                if (e.ReturnObject != null)
                {
                    BillSplitInfo billFields = ((DataGridTextColumn)e.Column).BillField;
                    if (billFields.BillMaster != null)
                    {
                        Model.Ktype Ktype = e.ReturnObject as Model.Ktype;
                        if (Ktype != null)
                        {
                            billFields.BillMaster.ctid = AppUtils.Base64Encode(Ktype.KTypeId.ToString());
                        }
                        ProcessGridKtypeSelected(e.ReturnObject, billFields);
                    }
                }
                if (e.NeedFocusForward)
                {
                    var ptypeCol = FindCanEnterColumn(CommonCtrl.DataGrid_Ptype, e.Column, false);
                    if (ptypeCol != null)
                    {
                        e.Handled = true;
                        EnterGridCell(ptypeCol.Item1, false);
                    }
                }
            };
            return xwSelColumn;
        }
        /// <summary>  
        /// Grid的存货编号列
        /// </summary>
        /// <returns>存货编号列</returns>
        private SelectorColumn ProcessGridPtypeCodeColumn()
        {
            // The Ptype code column wires init, button-click and Enter handling to named methods
            // shared with the full-name column, so both columns behave the same in the selector.
            SelectorColumn result = new SelectorColumn
            {
                DataField = "pusercode",
                Caption = "存货编号",
                ReportVisible = true,
                ReportField = "存货编号"
            };
            result.SelectorInit += new EventHandler<SelectorInitEventArgs>(DoProcessGridPtypeSelectorColumnInit);
            result.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            result.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(DoProcessGridPtypeColumnButtonClick);
            result.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(DoProcessGridSelectorEnterPress);
            return result;
        }
        /// <summary>  
        /// Grid的存货全名列
        /// </summary>
        /// <returns>存货全名列</returns>
        private SelectorColumn ProcessGridPtypeFullNameColumn()
        {
            // Same handlers as the code column, bound to pfullname. The line below then turns
            // hiding off for this column only.
            SelectorColumn result = new SelectorColumn
            {
                DataField = "pfullname",
                Caption = "存货全名",
                ReportVisible = true,
                ReportField = "存货全名"
            };
            result.SelectorInit += new EventHandler<SelectorInitEventArgs>(DoProcessGridPtypeSelectorColumnInit);
            result.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            result.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(DoProcessGridPtypeColumnButtonClick);
            result.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(DoProcessGridSelectorEnterPress);
            //存货全名列不允许隐藏。
            result.AllowHide = false;
            return result;
        }

        /// <summary>  
        /// Grid的职方全名列
        /// </summary>
        /// <returns>职方全名列</returns>
        private XWSelectorColumn ProcessGridZFFullNameColumn(bool visible)
        {
            // Built with property setters and no Caption. The header text comes from
            // CustomCaptionType.CorpCTMaker, and the column's visibility from the passed flag.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.IsVisible = visible;
            xwSelColumn.DataField = "ct1fullname";
            xwSelColumn.TypeName = "ct1typecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ColumnCustomType = CustomType.CustomCTNumberNoLeft;
            xwSelColumn.ColumnCustomCaptionType = CustomCaptionType.CorpCTMaker;
            xwSelColumn.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            xwSelColumn.SelectorSelected += (o, e) =>
            {
                if (e.ReturnObject != null)
                {
                    // Only the BillMaster of the row's BillField is used. When it is null, nothing
                    // is written, but validation and focus still run.
                    BillMaster billMaster = ((DataGridTextColumn)e.Column).BillField.BillMaster;
                    if (billMaster != null)
                    {
                        Model.CT1type ct1Type = e.ReturnObject as Model.CT1type;
                        if (ct1Type != null)
                        {
                            // zfid is written only when the returned object is a Model.CT1type,
                            // encoded from its CTypeId text.
                            billMaster.zfid = AppUtils.Base64Encode(ct1Type.CTypeId.ToString());
                        }
                        //表体选择后同步修改主表的值。
                        billMaster.ct1fullname = BindingName.CT1FullName;
                        // Both master fields are overwritten with BindingName values whenever
                        // BillMaster exists, even if ReturnObject was not a CT1type.
                        billMaster.ct1typecode = BindingName.CT1TypeUserCode;
                    }
                }
                //校验
                DoOtherGridCt1XWCellValuesChanged();
                // DoOtherGridCt1XWCellValuesChanged runs on every selection, including a null
                // ReturnObject, and before any focus change.
                if (e.NeedFocusForward)
                {
                    // The target is looked up as Form_ZiZhi and entered with
                    // EnterPtypeCellByFormPic, not EnterGridCell as in the Ktype columns.
                    Tuple<CommonCtrl, DataGridColumn> ptypeCol = FindCanEnterColumn(CommonCtrl.Form_ZiZhi, e.Column, false);
                    if (ptypeCol != null)
                    {
                        e.Handled = true;
                        EnterPtypeCellByFormPic(ptypeCol.Item1);
                    }
                }
            };
            return xwSelColumn;
        }
        /// <summary>  
        /// Grid的职税全名列
        /// </summary>
        /// <returns>职税全名列</returns>
        private XWSelectorColumn ProcessGridZSFullNameColumn(bool visible)
        {
            // Mirrors the ZF column, using ct2 fields, the CT2 custom type and the ct2 validation
            // routine.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.IsVisible = visible;
            xwSelColumn.DataField = "ct2fullname";
            xwSelColumn.TypeName = "ct2typecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ColumnCustomType = CustomType.CustomCT2NumberNoLeft;
            xwSelColumn.ColumnCustomCaptionType = CustomCaptionType.CorpCTMaker;
            xwSelColumn.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            xwSelColumn.SelectorSelected += (o, e) =>
            {
                if (e.ReturnObject != null)
                {
                    BillMaster billMaster = ((DataGridTextColumn)e.Column).BillField.BillMaster;
                    if (billMaster != null)
                    {
                        Model.CT2type ct2Type = e.ReturnObject as Model.CT2type;
                        if (ct2Type != null)
                        {
                            // zsid is set only for a Model.CT2type return, from its CTypeId text
                            // passed through Base64Encode.
                            billMaster.zsid = AppUtils.Base64Encode(ct2Type.CTypeId.ToString());
                        }
                        //表体选择后同步修改主表的值。
                        billMaster.ct2fullname = BindingName.CT2FullName;
                        // As with ct1, the ct2 name and code are overwritten with BindingName
                        // values whenever BillMaster exists.
                        billMaster.ct2typecode = BindingName.CT2TypeUserCode;
                    }
                }
                //校验
                DoOtherGridCt2XWCellValuesChanged();
                // Validation via DoOtherGridCt2XWCellValuesChanged has already run by this point,
                // whatever the selection returned.
                if (e.NeedFocusForward)
                {
                    Tuple<CommonCtrl, DataGridColumn> ptypeCol = FindCanEnterColumn(CommonCtrl.Form_ZiZhi, e.Column, false);
                    if (ptypeCol != null)
                    {
                        e.Handled = true;
                        EnterPtypeCellByFormPic(ptypeCol.Item1);
                    }
                }
            };
            return xwSelColumn;
        }
        /// <summary>  
        /// Grid的工序编号列
        /// </summary>
        /// <returns>工序编号列</returns>
        private XWSelectorColumn ProcessGridProcessUserCodeColumn()
        {
            // The process code column has a fixed field gxusercode and TypeName "gxcolumn". Its
            // selection handler writes nothing to BillMaster.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
            {
                DataField = "gxusercode",
                Caption = "工序编号",
                TypeName = "gxcolumn",
                ReportVisible = true,
                ReportField = "工序编号"
            };
            xwSelColumn.Change += new EventHandler<ColumnChangeEventArgs>(DoSelectionColumnChange);
            xwSelColumn.SelectorSelected += (o, e) =>
            {
                if (e.ReturnObject != null)
                {
                    CommonServer.Bills.Model.TProcess process = e.ReturnObject as CommonServer.Bills.Model.TProcess;
                    // Only a CommonServer TProcess return triggers DoPriceDriveByProcPrice, with
                    // its ProcessId and UserCode; any other object leaves pricing untouched.
                    if (process != null)
                    {
                        //工序计价驱动
                        DoPriceDriveByProcPrice(process.ProcessId, process.UserCode);
                    }
                }
                if (e.NeedFocusForward)
                {
                    // The next enterable column is looked up as DataGrid_Process. Handled is set
                    // only when such a column exists.
                    Tuple<CommonCtrl, DataGridColumn> ptypeCol = FindCanEnterColumn(CommonCtrl.DataGrid_Process, e.Column, false);
                    if (ptypeCol != null)
                    {
                        e.Handled = true;
                        EnterGridCell(ptypeCol.Item1, false);
                    }
                }
            };
            return xwSelColumn;
        }
    }
}
