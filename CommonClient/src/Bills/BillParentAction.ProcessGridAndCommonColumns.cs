/*
 * Builds the columns of a flexible bill's processing grid from the configured column descriptors,
 * and builds the account and warehouse selector columns used on the main grid. CreateProcessGrid
 * walks FBills.BillProcessColumns in order and switches on each descriptor's column number to pick
 * a factory method. Some column numbers expand into several columns: a hidden id column followed
 * by code and full-name columns. The factories in this file copy the descriptor's caption,
 * visibility, read-only and print settings onto the new column. The cell-click handlers record
 * which grid was clicked by setting the form's ActiveControl to that grid's name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using CommonClient.Common;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills
{
    /// <summary> 
    /// 灵活单据基类 
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, 
        IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify,
        IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 创建加工业杂表格列

        /// <summary>
        /// 日期自定义列
        /// </summary>
        /// <param name="billColumn"></param>
        /// <returns></returns>
        private CMFreeDomDateColumn ProcessGridDateFreeDomColumn(BillColumn billColumn)
        {
            // Builds the column from the descriptor's settings, with ReportVisible as the inverse
            // of cannotprint. ColumnCustomType is set to Date and MinValue to 1989-12-30, which
            // sets the lowest date the column's MinValue allows.
            var column = new CMFreeDomDateColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset,
                ColumnCustomType = CustomType.Date,
                MinValue = Convert.ToDateTime("1989-12-30")
            };
            return column;
        }

        /// <summary>
        /// 单位(加工业杂)
        /// </summary>
        /// <param name="billColumn"></param>
        /// <returns></returns>
        private TextColumn ProcessGridBaseUnitColumn(BillColumn billColumn)
        {
            // Uses the same descriptor mapping as the other processing-grid columns, except that
            // AllowHide is forced to false whatever canset says. This keeps the unit column from
            // being hidden by the user.
            var column = new TextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = false,
            };
            //单位(加工杂项)双击弹出拆分单位设置界面
            column.DoubleClick +=DoProcessGridBaseUnitDblClick;
            return column;
        }

        /// <summary>
        /// 加工业杂共其他列
        /// </summary>
        /// <param name="billColumn"></param>
        /// <returns></returns>
        private TextColumn ProcessGridDefaultTextColumn(BillColumn billColumn)
        {
            // AllowHide starts from the descriptor's canset flag and may be overridden just below.
            var column = new TextColumn
            {
                DataField = billColumn.szDataBaseName,
                Caption = billColumn.columnCaption,
                IsVisible = billColumn.visible,
                IsReadOnly = billColumn.readOnly,
                ReportVisible = !billColumn.cannotprint,
                ReportField = billColumn.sysCaption,
                AllowHide = billColumn.canset
            };
            // When AppUtils.CheckExists matches the database name against the listed product and
            // account code and full-name fields, hiding is turned off even if canset allowed it.
            if (AppUtils.CheckExists(billColumn.szDataBaseName, "pusercode,pfullname,ausercode,afullname,gfullname"))
                column.AllowHide = false;
            return column;
        }

        /// <summary>
        /// 创建加工业杂表格列
        /// </summary>
        private void CreateProcessGrid(bool needSetFieldLimit)
        {
            // Returns before wiring any event or column when the form has no processing grid, so
            // calling this on such a form does nothing.
            if (billProcessGrid == null) return;
            //添加单元格单击，设置主表当前Grid
            billProcessGrid.CellClick += billProcessGrid_CellClick;

            // Grid-level settings come from FBills before any column is added.
            billProcessGrid.CMVchNumbers = FBills.BillProcessFields;
            billProcessGrid.DefaultRowCount = FBills.defaultRowCount;
            // The default and minimum row counts are both set to FBills.defaultRowCount.
            billProcessGrid.CMMinRowCount = FBills.defaultRowCount;
            billProcessGrid.AllowSort = true;
            billProcessGrid.AllowFilter = false;
            billProcessGrid.IsExpressTextValueMarked = false;
            // Export and distributed reports are both gated on the PrintBill detail right, so a
            // user without that right can neither print-distribute nor export the grid.
            billProcessGrid.AllowExport = PowerDetail.Detail[FuncDetailPowers.PrintBill];
            billProcessGrid.AllowDistributingReport = PowerDetail.Detail[FuncDetailPowers.PrintBill];
            // Columns are appended in descriptor order, so the grid's column order follows
            // BillProcessColumns. A single descriptor may add one, two or three columns, depending
            // on its case below.
            for (var i = 0; i < FBills.BillProcessColumns.Count; i++)
            {
                // A descriptor with a null or empty database name adds no column at all.
                if (string.IsNullOrEmpty(FBills.BillProcessColumns[i].szDataBaseName))
                    continue;

                // Column numbers not listed in any case fall through to the default branch and
                // become plain text columns.
                switch (FBills.BillProcessColumns[i].xwColumnNo)
                {
                    // Warehouse adds three columns: a hidden id column bound to the descriptor's
                    // field and caption, then the warehouse code column, then the warehouse
                    // full-name column.
                    case TBillColumnNumField.Ktype: //仓库
                        billProcessGrid.Columns.Add(BasicIdColumn(FBills.BillProcessColumns[i].szDataBaseName, FBills.BillProcessColumns[i].sysCaption));
                        billProcessGrid.Columns.Add(ProcessGridKtypeCodeColumn());
                        billProcessGrid.Columns.Add(ProcessGridKtypeFullNameColumn());
                        break;
                    // Product adds the same three-column group, and AddPtypeColumns then appends
                    // more product columns to this grid.
                    case TBillColumnNumField.Ptype: //商品
                        billProcessGrid.Columns.Add(BasicIdColumn(FBills.BillProcessColumns[i].szDataBaseName, FBills.BillProcessColumns[i].sysCaption));
                        billProcessGrid.Columns.Add(ProcessGridPtypeCodeColumn());
                        billProcessGrid.Columns.Add(ProcessGridPtypeFullNameColumn());
                        AddPtypeColumns(billProcessGrid);
                        break;
                    // InType and OutType each add two columns: the hidden id column, and a
                    // full-name column whose visibility comes from the descriptor's visible flag.
                    case TBillColumnNumField.InType:
                        billProcessGrid.Columns.Add(BasicIdColumn(FBills.BillProcessColumns[i].szDataBaseName, FBills.BillProcessColumns[i].sysCaption));
                        billProcessGrid.Columns.Add(ProcessGridZFFullNameColumn(FBills.BillProcessColumns[i].visible));
                        break;
                    case TBillColumnNumField.OutType:
                        billProcessGrid.Columns.Add(BasicIdColumn(FBills.BillProcessColumns[i].szDataBaseName, FBills.BillProcessColumns[i].sysCaption));
                        billProcessGrid.Columns.Add(ProcessGridZSFullNameColumn(FBills.BillProcessColumns[i].visible));
                        break;
                    // For C3 and C4, a columnType of 0 gives a full-name column; any other value
                    // gives a date column built by ProcessGridDateColumn.
                    case TBillColumnNumField.C3Type: //自定义列
                        //保存的是化名
                        if(FBills.BillProcessColumns[i].columnType == 0)
                        billProcessGrid.Columns.Add(GridC3FullNameColumn(FBills.BillProcessColumns[i]));
                        else
                        billProcessGrid.Columns.Add(ProcessGridDateColumn(FBills.BillProcessColumns[i]));
                        break;
                    case TBillColumnNumField.C4Type:
                        //保存的是化名
                        if (FBills.BillProcessColumns[i].columnType == 0)
                        billProcessGrid.Columns.Add(GridC4FullNameColumn(FBills.BillProcessColumns[i]));
                        else
                            billProcessGrid.Columns.Add(ProcessGridDateColumn(FBills.BillProcessColumns[i]));
                        break;
                    // The user-code cases follow the warehouse pattern: a hidden id column
                    // followed by code and full-name columns for the current or next process user.
                    case TBillColumnNumField.UserCode:
                        billProcessGrid.Columns.Add(BasicIdColumn(FBills.BillProcessColumns[i].szDataBaseName, FBills.BillProcessColumns[i].sysCaption));
                        billProcessGrid.Columns.Add(ProcessGridProcessUserCodeColumn());
                        billProcessGrid.Columns.Add(ProcessGridProcessFullNameColumn());
                        break;
                    case TBillColumnNumField.NextUserCode:
                        billProcessGrid.Columns.Add(BasicIdColumn(FBills.BillProcessColumns[i].szDataBaseName, FBills.BillProcessColumns[i].sysCaption));
                        billProcessGrid.Columns.Add(ProcessGridNextProcessUserCodeColumn());
                        billProcessGrid.Columns.Add(ProcessGridNextProcessFullNameColumn());
                        break;
                    // overQty and qty2 use the auxiliary-quantity factory, not the main quantity
                    // factory below.
                    case TBillColumnNumField.overQty:
                    case TBillColumnNumField.qty2:
                        billProcessGrid.Columns.Add(ProcessGridQtyFuZhuColumn(FBills.BillProcessColumns[i]));
                        break;
                    // All these quantity numbers share one factory. Unlike the price, total,
                    // discount and tax-rate factories, it is not given needSetFieldLimit.
                    case TBillColumnNumField.Qty:
                    case TBillColumnNumField.inQty:
                    case TBillColumnNumField.outTotalQty:
                    case TBillColumnNumField.outQty:
                    case TBillColumnNumField.InQty:
                    case TBillColumnNumField.OutQty:
                    case TBillColumnNumField.overTotalQty:
                    case TBillColumnNumField.TotalQty:
                        billProcessGrid.Columns.Add(ProcessGridQtyColumn(FBills.BillProcessColumns[i]));
                        break;
                    // The price, total, discount and tax-rate factories receive needSetFieldLimit
                    // as passed in by the caller of CreateProcessGrid.
                    case TBillColumnNumField.Price:
                    case TBillColumnNumField.inPrice:
                    case TBillColumnNumField.outPrice:
                    case TBillColumnNumField.PriceTaxIn:
                        billProcessGrid.Columns.Add(ProcessGridPriceColumn(FBills.BillProcessColumns[i], needSetFieldLimit));
                        break;
                    case TBillColumnNumField.Total:
                    case TBillColumnNumField.inTotal:
                    case TBillColumnNumField.outTotal:
                    case TBillColumnNumField.balance:
                    case TBillColumnNumField.TotalTaxIn:
                    case TBillColumnNumField.inTotalTaxIn:
                    case TBillColumnNumField.outTotalTaxIn:
                    case TBillColumnNumField.balanceTaxIn:
                    case TBillColumnNumField.taxTotal:
                    case TBillColumnNumField.discountTotal:
                        billProcessGrid.Columns.Add(ProcessGridTotalColumn(FBills.BillProcessColumns[i], needSetFieldLimit));
                        break;
                    case TBillColumnNumField.Discount:
                        billProcessGrid.Columns.Add(ProcessGridDiscountColumn(FBills.BillProcessColumns[i], needSetFieldLimit));
                        break;
                    case TBillColumnNumField.TaxRate:
                        billProcessGrid.Columns.Add(ProcessGridTaxRateColumn(FBills.BillProcessColumns[i], needSetFieldLimit));
                        break;
                    // The FreeDom fields and the UsrDefDate1-5 fields share the generic free-field
                    // factory. The separate UsrDefDateFreeDom cases below go to the date-typed
                    // factory instead.
                    case TBillColumnNumField.FreeDom1:
                    case TBillColumnNumField.FreeDom2:
                    case TBillColumnNumField.FreeDom3:
                    case TBillColumnNumField.FreeDom4:
                    case TBillColumnNumField.FreeDom5:
                    case TBillColumnNumField.UsrDefDate1:
                    case TBillColumnNumField.UsrDefDate2:
                    case TBillColumnNumField.UsrDefDate3:
                    case TBillColumnNumField.UsrDefDate4:
                    case TBillColumnNumField.UsrDefDate5:
                        billProcessGrid.Columns.Add(ProcessGridFreeDomColumn(FBills.BillProcessColumns[i]));
                        break;
                    // The three user-defined numeric fields use the numeric free-field factory.
                    case TBillColumnNumField.UsrDefNumeric1:
                    case TBillColumnNumField.UsrDefNumeric2:
                    case TBillColumnNumField.UsrDefNumeric3:
                        billProcessGrid.Columns.Add(ProcessGridNumFreeDomColumn(FBills.BillProcessColumns[i]));
                        break;
                    // Batch, weight, count, warrant and pick-quantity fields all go through
                    // ProcessGridHiddenFieldColumn.
                    case TBillColumnNumField.BatchNo:
                    case TBillColumnNumField.Wight:
                    case TBillColumnNumField.CountPack:
                    case TBillColumnNumField.inWight:
                    case TBillColumnNumField.inCount:
                    case TBillColumnNumField.outWight:
                    case TBillColumnNumField.outCount:
                    case TBillColumnNumField.rcvWight:
                    case TBillColumnNumField.rcvCount:
                    case TBillColumnNumField.Warrant:
                    case TBillColumnNumField.pickQty:
                    case TBillColumnNumField.unPickQty:
                    case TBillColumnNumField.inBatchNo:
                    case TBillColumnNumField.outBatchNo:
                        billProcessGrid.Columns.Add(ProcessGridHiddenFieldColumn(FBills.BillProcessColumns[i]));
                        break;
                    case TBillColumnNumField.BlockNo:
                        billProcessGrid.Columns.Add(ProcessGridBlockNoColumn(FBills.BillProcessColumns[i]));
                        break;
                    case TBillColumnNumField.ProduceDate:
                    case TBillColumnNumField.Arrive:
                        billProcessGrid.Columns.Add(ProcessGridDateColumn(FBills.BillProcessColumns[i]));
                        break;
                    //自定义日期列
                    case TBillColumnNumField.UsrDefDateFreeDom1:
                    case TBillColumnNumField.UsrDefDateFreeDom2:
                    case TBillColumnNumField.UsrDefDateFreeDom3:
                        // UsrDefDateFreeDom1-3 use ProcessGridDateFreeDomColumn, the date-typed
                        // column with a minimum date, defined at the top of this file.
                        billProcessGrid.Columns.Add(ProcessGridDateFreeDomColumn(FBills.BillProcessColumns[i]));
                        break;
                    case TBillColumnNumField.InNumber://客户端直接用入库编号即可，单据id服务器端已赋值
                        billProcessGrid.Columns.Add(ProcessGridInNumberColumn(FBills.BillProcessColumns[i])); 
                        break;
                    case TBillColumnNumField.Unit://基本单位
                        billProcessGrid.Columns.Add(ProcessGridBaseUnitColumn(FBills.BillProcessColumns[i]));
                        break;
                    // Any other column number gets a plain text column from
                    // ProcessGridDefaultTextColumn. This way an unlisted descriptor still appears
                    // in the grid rather than being dropped.
                    default:
                        billProcessGrid.Columns.Add(ProcessGridDefaultTextColumn(FBills.BillProcessColumns[i]));
                        break;
                }
            }
        }

        #endregion

        #region 点击表格切换

        /// <summary>
        /// Sets the form's ActiveControl to the Name of the grid that raised the click. Both
        /// handlers in this region do the same thing; they are virtual so derived bill forms can
        /// override them.
        /// </summary>
        protected virtual void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            var mainForm = Form;
            mainForm.ActiveControl = (sender as DataGrid).Name;
        }

        /// <summary>
        /// Subscribed to billProcessGrid.CellClick in CreateProcessGrid, so clicking the processing
        /// grid makes it the form's active control.
        /// </summary>
        protected virtual void billProcessGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            var mainForm = Form;
            mainForm.ActiveControl = (sender as DataGrid).Name;
        }

        #endregion

        #region 公用单据列

        /// <summary>
        /// 基础ID列
        /// </summary>
        private TextColumn BasicIdColumn(string dataBaseName, string caption)
        {
            // Hidden on screen and excluded from reports. It carries the descriptor's field next
            // to the visible code and name columns added right after it.
            var column = new TextColumn
            {
                DataField = dataBaseName,
                Caption = caption,
                ReportVisible = false,
                IsVisible = false
            };
            return column;
        }

        /// <summary>
        /// 科目编号列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn MainGridAtypeCodeColumn()
        {
            // Account code selector bound to the fixed field ausercode. It shares the TypeName
            // atypecolumn with the account full-name column, and its report field matches its
            // caption.
            var xwSelColumn = new XWSelectorColumn
            {
                DataField = "ausercode",
                Caption = "科目编号",
                TypeName = "atypecolumn",
                ReportVisible = true,
                ReportField = "科目编号"
            };
            // Edits and Enter key presses go to the same handlers used by the other main-grid
            // selector columns in this file.
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The lambda captures xwSelColumn, so the selected handler gets the column itself
            // rather than the sender. It then passes the column's field, text and type name to
            // SetSelectCellText.
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                DoAtypeSelectorColumn_Selected(xwSelColumn, e);
                SetSelectCellText(xwSelColumn.DataField, xwSelColumn.Text, xwSelColumn.TypeName);
            };
            return xwSelColumn;
        }

        /// <summary>
        /// 科目全名列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn MainGridAtypeFullNameColumn()
        {
            var xwSelColumn = new XWSelectorColumn
            {
                DataField = "afullname",
                Caption = "科目全名",
                TypeName = "atypecolumn",
                ReportVisible = true,
                ReportField = "科目全名"
            };
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // Unlike the account code column, the account full-name column cannot be hidden by the
            // user.
            xwSelColumn.AllowHide = false;
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                DoAtypeSelectorColumn_Selected(xwSelColumn, e);
                SetSelectCellText(xwSelColumn.DataField, xwSelColumn.Text, xwSelColumn.TypeName);
            };
            return xwSelColumn;
        }

        /// <summary>
        /// 仓库编号列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn MainGridKtypeCodeColumn()
        {
            // Warehouse code selector bound to kusercode. It shares the TypeName ktypecolumn and
            // the SelectorInit handler with the warehouse full-name column.
            var xwSelColumn = new XWSelectorColumn
            {
                DataField = "kusercode",
                Caption = "仓库编号",
                TypeName = "ktypecolumn",
                ReportVisible = true,
                ReportField = "仓库编号"
            };
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridKtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The column starts hidden but stays visible in design mode, and its initial
            // configuration and visibility are flagged for saving.
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            // The field name is also recorded in the main grid's AllDefaultHideColumn list.
            this.billMainGrid.AllDefaultHideColumn.Add("kusercode");

            // For vchtype 16, both the caption and the ReportField are changed, so the screen
            // header and the printed header stay the same.
            if (FBills.vchtype == 16)//其他出库单
            {
                xwSelColumn.Caption = "出库仓库编号"; xwSelColumn.ReportField = "出库仓库编号";
            }

            // Runs the warehouse selected handler with this column, then passes its field, text
            // and type name to SetSelectCellText. This is the same pattern as the account columns.
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                DoKtypeSelectorColumn_Selected(xwSelColumn, e);
                 SetSelectCellText(xwSelColumn.DataField, xwSelColumn.Text, xwSelColumn.TypeName);
            };
            return xwSelColumn;
        }

        /// <summary>
        /// 仓库全名列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn MainGridKtypeFullNameColumn()
        {
            // Warehouse full-name selector bound to kfullname, wired to the same change, init and
            // Enter handlers as the warehouse code column. Unlike the code column, it is not
            // hidden by default.
            var xwSelColumn = new XWSelectorColumn
            {
                DataField = "kfullname",
                Caption = "仓库全名",
                TypeName = "ktypecolumn",
                ReportVisible = true,
                ReportField = "仓库全名"
            };
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridKtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            //入库调拨单不允许隐藏仓库全名
            if (FBills.vchtype == 57)
                xwSelColumn.AllowHide = false;

            if (FBills.vchtype == 16)//其他出库单 
            {
                xwSelColumn.Caption = "出库仓库全名"; xwSelColumn.ReportField = "出库仓库全名";
            }
            // Same selected wiring as the warehouse code column. The two warehouse columns differ
            // only in their field, their default visibility and the vchtype 57 hide rule.
            xwSelColumn.SelectorSelected += (s, e) =>
            {
                DoKtypeSelectorColumn_Selected(xwSelColumn, e);
                SetSelectCellText(xwSelColumn.DataField, xwSelColumn.Text, xwSelColumn.TypeName);
            };
            return xwSelColumn;
        }

        #endregion
    }
}
