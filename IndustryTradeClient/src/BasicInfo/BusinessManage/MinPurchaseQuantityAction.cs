/*
 * Lets a user maintain a grid of minimum purchase quantities, one row per product and supplier
 * pair, and save it through the service proxy. Initialize reads the page's permission string,
 * gates print, export and save, hooks the row popup menu and builds the columns, after which
 * IniGrid fills the grid from Service.LoadData. Picking a product or supplier in a selector column
 * goes through the column's init handler to SetPtypeColumn or SetBtypeColumn, which copy the
 * chosen record into the row unless CheckRepeat rejects a duplicate pair; clearing a selector cell
 * goes through DoSelectionColumnChange. Saving runs CheckData over every row, serialises the rows
 * as XML and treats any rows the service returns as error messages. The bModified flag is set by
 * edits, selections and row insertions or deletions and cleared only by a successful save, and it
 * decides whether closing the form first asks to save.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Selector;
using CommonClient.Message;
using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class MinPurchaseQuantityAction : PageAction<MinPurchaseQuantityForm, MinPurchaseQuantityServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight, IPrintSetReportName
    {
        /// <summary>
        /// Permission set for this page. The default instance is replaced in Initialize by the one
        /// parsed from the "powerdetail" page parameter, and the save button, cell editing, row
        /// menu items and print right all read its fdModify or fdPrint entries.
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();
        /// <summary>
        /// Set only inside the supplier columns' SelectorSelected handlers; when
        /// DoSelectionColumnChange sees it set, it clears it and returns without touching the row.
        /// </summary>
        private bool isSelector = false;
        /// <summary>
        /// Unsaved-changes flag read by DoFormCloseing. Selections, data changes and the row insert
        /// and delete items set it, and it is cleared only after SaveData gets an empty error list
        /// back from the service.
        /// </summary>
        private bool bModified = false;

        public MinPurchaseQuantityAction(MinPurchaseQuantityForm form)
            : base(form)
        {
        }

        public MinPurchaseQuantityAction()
        {
        }

        /// <summary>
        /// Supplies the form by loading its layout from the gaml resource under the business manage
        /// folder.
        /// </summary>
        protected override MinPurchaseQuantityForm CreateForm()
        {
            return GamlReader.LoadForm<MinPurchaseQuantityForm>("BasicInfo/BusinessManage/MinPurchaseQuantity.gaml");
        }

        public override void Initialize()
        {
            // Base initialisation runs before anything below reads Form or PageParams.
            base.Initialize();

            // When the "powerdetail" page parameter is absent, an empty string is passed to
            // CommonFunc.GetDetailLimit.
            powerDetail = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            // Print permission governs the print button, grid export and distributing reports
            // together, so all three are on or off as one.
            bool _canPrint = powerDetail.Detail[FuncDetailPowers.fdPrint];

            //工具栏
            Form.btnPrint.IsEnabled = _canPrint;  //打印

            //行菜单
            Form.MainGrid.AllowExport = _canPrint;
            Form.MainGrid.AllowDistributingReport = _canPrint;

            // Without modify permission the save button is disabled; DoCellBeginEdit and the row
            // menu items check the same fdModify entry.
            Form.btnSave.IsEnabled = powerDetail.Detail[FuncDetailPowers.fdModify]; //保存

            //行菜单绑定点击事件
            Form.MainGrid.PopopMenuLoading += DoMainGridPopopMenuLoading;
            // Loading adds the insert and delete items; Loaded then disables them when modify
            // permission is missing, finding them by their TBillPopupItem tags.
            Form.MainGrid.PopopMenuLoaded += DoMainGridPopopMenuLoaded;

            // Columns are built only after the permission fields are set, and IniGrid also starts
            // the data load.
            IniGrid();
        }

        private void IniGrid()
        {
            // The grid itself is editable, but DoCellBeginEdit cancels edits outside the two
            // product selector columns, the two supplier selector columns and qty.
            Form.MainGrid.IsReadOnly = false;
            Form.MainGrid.DefaultRowCount = 15;
            Form.MainGrid.AllowBaseInfoFilter = false;
            Form.MainGrid.AllowCollapse = false;
            Form.MainGrid.AllowFilter = false;
            Form.MainGrid.AllowGrouping = false;
            Form.MainGrid.AllowLocate = false;
            Form.MainGrid.AllowExpression = false;

            // Column order is product id, product code and full name, extra product columns, then
            // supplier id, code and full name, extra supplier columns, and last the quantity;
            // FindNextEditColumn walks this order when ColumnsDisplayOrder is empty.
            Form.MainGrid.Columns.Add(BasicIdColumn("ptypeid", "ptypeid"));
            Form.MainGrid.Columns.Add(MainGridPtypeCodeColumn());
            Form.MainGrid.Columns.Add(MainGridPtypeFullNameColumn());
            AddPtypeColumns();

            Form.MainGrid.Columns.Add(BasicIdColumn("bvtypeid", "bvtypeid"));
            Form.MainGrid.Columns.Add(MainGridBtypeCodeColumn());
            Form.MainGrid.Columns.Add(MainGridBtypeFullNameColumn());
            AddBtypeColumns();

            // Editable quantity column with a summed footer. Scale 4 and precision 13 allow 4
            // decimal places in 13 digits, which leaves 9 integer digits, just enough for the
            // upper limit of 100000000 that CheckData enforces.
            CMXWNumberColumn colQty = new CMXWNumberColumn();
            colQty.DataField = "qty";
            colQty.Caption = "最小采购量";
            colQty.IsVisible = true;
            colQty.IsReadOnly = false;
            colQty.ReportVisible = true;
            colQty.ReportField = "最小采购量";
            colQty.AllowHide = true;
            colQty.TypeName = "qty";
            colQty.SummaryKind = ColumnSummaryKind.Sum;
            colQty.DecimalScale = 4;
            colQty.DecimalPrecision = 13;
            colQty.HideExpressColumnByIsVisible = true;
            Form.MainGrid.Columns.Add(colQty);

            // The result arrives through a callback that binds the returned list as the grid's
            // data source. Rows loaded here can carry an id field, which SaveData sends back as
            // Id; rows added in the grid have none and are sent with Id 0.
            Service.LoadData(delegate(IList result)
            {
                Form.MainGrid.DataSource = result;
            });
        }

        /// <summary>
        /// Hidden key column holding a record id; the row data behind it is what CheckRepeat,
        /// CheckData and SaveData compare and send, and ReportVisible false keeps it out of printed
        /// reports.
        /// </summary>
        private TextColumn BasicIdColumn(string dataBaseName, string caption)
        {
            return new TextColumn() { DataField = dataBaseName, Caption = caption, ReportVisible = false, IsVisible = false };
        }

        /// <summary>
        /// Supplier code selector. Its init handler opens the supplier selector, whose callback
        /// SetBtypeColumn fills the row, while Change and SelectorSelected deal with a cleared
        /// cell.
        /// </summary>
        private SelectorColumn MainGridBtypeCodeColumn()
        {
            SelectorColumn selColumn = new SelectorColumn();
            selColumn.DataField = "busercode";
            selColumn.Caption = "单位编号";
            selColumn.ReportVisible = true;
            selColumn.ReportField = "单位编号";
            selColumn.Change += DoSelectionColumnChange;
            selColumn.ButtonClick += DoMainGridSelColumnButtonClick;
            selColumn.SelectorInit += DoMainGridBtypeSelectorColumnInit;
            selColumn.EnterPress += DoMainGridSelectorEnterPress;
            // Runs after a selection in the supplier code cell. When the edit box ends up empty it
            // calls DoSelectionColumnChange directly with null event arguments, so the row's
            // supplier fields are blanked; the flag is set and then reset on both branches.
            selColumn.SelectorSelected += delegate(object sender, SelectorSelectedEventArgs e)
            {
                isSelector = true;

                // A null value, or one whose text is empty, counts as cleared.
                if (e.Edit.Value == null || string.IsNullOrEmpty(e.Edit.Value.ToString()))
                {
                    isSelector = false;
                    DoSelectionColumnChange(selColumn, null);
                }
                else
                {
                    isSelector = false;
                }

            };
            return selColumn;
        }

        /// <summary>
        /// Same wiring as the supplier code column but bound to the supplier full name; both
        /// columns write and clear the same set of supplier fields.
        /// </summary>
        private SelectorColumn MainGridBtypeFullNameColumn()
        {
            SelectorColumn selColumn = new SelectorColumn();
            selColumn.DataField = "bfullname";
            selColumn.Caption = "单位全名";
            selColumn.ReportVisible = true;
            selColumn.ReportField = "单位全名";
            selColumn.Change += DoSelectionColumnChange;
            selColumn.ButtonClick += DoMainGridSelColumnButtonClick;
            selColumn.SelectorInit += DoMainGridBtypeSelectorColumnInit;
            selColumn.EnterPress += DoMainGridSelectorEnterPress;
            selColumn.SelectorSelected += delegate(object sender, SelectorSelectedEventArgs e)
            {
                isSelector = true;

                if (e.Edit.Value == null || string.IsNullOrEmpty(e.Edit.Value.ToString()))
                {
                    isSelector = false;
                    DoSelectionColumnChange(selColumn, null);
                }
                else
                {
                    isSelector = false;
                }

            };
            return selColumn;
        }

        /// <summary>
        /// Product code selector. SelectPtype calls back into SetPtypeColumn, which can spread a
        /// multi-record selection over several rows, and AllowHide false stops the user hiding this
        /// column.
        /// </summary>
        private SelectorColumn MainGridPtypeCodeColumn()
        {
            SelectorColumn selColumn = new SelectorColumn();
            selColumn.DataField = "pusercode";
            selColumn.Caption = "存货编号";
            selColumn.ReportVisible = true;
            selColumn.ReportField = "存货编号";
            selColumn.SelectorInit += DoMainGridPtypeSelectorColumnInit;
            selColumn.Change += DoSelectionColumnChange;
            selColumn.ButtonClick += DoMainGridSelColumnButtonClick;
            selColumn.EnterPress += DoMainGridSelectorEnterPress;
            selColumn.AllowHide = false;
            return selColumn;
        }

        /// <summary>
        /// Product full name selector with the same handlers as the product code column; neither
        /// product column has a SelectorSelected handler, so clearing a product goes only through
        /// Change.
        /// </summary>
        private SelectorColumn MainGridPtypeFullNameColumn()
        {
            SelectorColumn selColumn = new SelectorColumn();
            selColumn.DataField = "pfullname";
            selColumn.Caption = "存货全名";
            selColumn.ReportVisible = true;
            selColumn.ReportField = "存货全名";
            selColumn.SelectorInit += DoMainGridPtypeSelectorColumnInit;
            selColumn.Change += DoSelectionColumnChange;
            selColumn.ButtonClick += DoMainGridSelColumnButtonClick;
            selColumn.EnterPress += DoMainGridSelectorEnterPress;
            selColumn.AllowHide = false;
            return selColumn;
        }

        /// <summary>
        /// Read-only supplier detail columns, hidden by default and listed in AllDefaultHideColumn,
        /// but available in column design and reports. Their field names must match the keys
        /// SetBtypeColumn writes and DoSelectionColumnChange blanks, so a new column here needs a
        /// matching line in both methods.
        /// </summary>
        protected virtual void AddBtypeColumns()
        {
            TextColumn txtColumn = new TextColumn();
            txtColumn.DataField = "bname";
            txtColumn.Caption = "单位简名";
            txtColumn.ReportField = "单位简名";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bnamepy";
            txtColumn.Caption = "单位助记码";
            txtColumn.ReportField = "单位助记码";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "btelandaddress";
            txtColumn.Caption = "单位地址";
            txtColumn.ReportField = "单位地址";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bmophone";
            txtColumn.Caption = "单位电话";
            txtColumn.ReportField = "单位电话";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bfax";
            txtColumn.Caption = "单位传真";
            txtColumn.ReportField = "单位传真";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bemail";
            txtColumn.Caption = "单位电子信箱";
            txtColumn.ReportField = "单位电子信箱";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bpostcode";
            txtColumn.Caption = "单位邮编";
            txtColumn.ReportField = "单位邮编";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bbankandacount";
            txtColumn.Caption = "单位开户银行";
            txtColumn.ReportField = "单位开户银行";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bbankaccounts";
            txtColumn.Caption = "单位开户行账号";
            txtColumn.ReportField = "单位开户行账号";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bperson";
            txtColumn.Caption = "单位联系人";
            txtColumn.ReportField = "单位联系人";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "btaxnumber";
            txtColumn.Caption = "单位税号";
            txtColumn.ReportField = "单位税号";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "bcomment";
            txtColumn.Caption = "单位备注";
            txtColumn.ReportField = "单位备注";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "battnid";
            txtColumn.Caption = "单位联系人证件号";
            txtColumn.ReportField = "单位联系人证件号";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "btaxregnum";
            txtColumn.Caption = "单位税务登记号";
            txtColumn.ReportField = "单位税务登记号";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);
        }

        /// <summary>
        /// Read-only product detail columns, hidden by default and listed in AllDefaultHideColumn.
        /// SetPtypeColumn fills each of these fields from the chosen Ptype record, so a new column
        /// here needs a matching assignment there; FindNextEditColumn passes over all of them
        /// because they are hidden and read-only.
        /// </summary>
        protected virtual void AddPtypeColumns()
        {
            TextColumn txtColumn = new TextColumn();
            txtColumn.DataField = "pname";
            txtColumn.Caption = "存货简名";
            txtColumn.ReportField = "存货简名";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "pnamepy";
            txtColumn.Caption = "存货助记码";
            txtColumn.ReportField = "存货助记码";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "unit1";
            txtColumn.Caption = "存货基本单位";
            txtColumn.ReportField = "存货基本单位";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "standard";
            txtColumn.Caption = "存货规格";
            txtColumn.ReportField = "存货规格";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "type";
            txtColumn.Caption = "存货型号";
            txtColumn.ReportField = "存货型号";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "parea";
            txtColumn.Caption = "存货产地";
            txtColumn.ReportField = "存货产地";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "psafedaycount";
            txtColumn.Caption = "安全库存天数";
            txtColumn.ReportField = "安全库存天数";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "pcomment";
            txtColumn.Caption = "存货备注";
            txtColumn.ReportField = "存货备注";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "barcode";
            txtColumn.Caption = "存货条码";
            txtColumn.ReportField = "存货条码";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "unit2";
            txtColumn.Caption = "存货辅助单位1";
            txtColumn.ReportField = "存货辅助单位1";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "unit3";
            txtColumn.Caption = "存货辅助单位2";
            txtColumn.ReportField = "存货辅助单位2";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "unitfz";
            txtColumn.Caption = "存货辅助单位";
            txtColumn.ReportField = "存货辅助单位";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "unitrate1";
            txtColumn.Caption = "存货单位关系1";
            txtColumn.ReportField = "存货单位关系1";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "unitrate2";
            txtColumn.Caption = "存货单位关系2";
            txtColumn.ReportField = "存货单位关系2";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "punitother";
            txtColumn.Caption = "副单位";
            txtColumn.ReportField = "副单位";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "pbrandtypename";
            txtColumn.Caption = "品牌";
            txtColumn.ReportField = "品牌";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment1";
            txtColumn.Caption = "存货备用1";
            txtColumn.ReportField = "存货备用1";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment2";
            txtColumn.Caption = "存货备用2";
            txtColumn.ReportField = "存货备用2";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment3";
            txtColumn.Caption = "存货备用3";
            txtColumn.ReportField = "存货备用3";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment4";
            txtColumn.Caption = "存货备用4";
            txtColumn.ReportField = "存货备用4";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment5";
            txtColumn.Caption = "存货备用5";
            txtColumn.ReportField = "存货备用5";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment6";
            txtColumn.Caption = "存货备用6";
            txtColumn.ReportField = "存货备用6";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment7";
            txtColumn.Caption = "存货备用7";
            txtColumn.ReportField = "存货备用7";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "comment8";
            txtColumn.Caption = "存货备用8";
            txtColumn.ReportField = "存货备用8";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);

            txtColumn = new TextColumn();
            txtColumn.DataField = "pcostmode";
            txtColumn.Caption = "存货成本计价"; 
            txtColumn.ReportField = "存货成本计价";
            txtColumn.ReportVisible = true;
            txtColumn.IsReadOnly = true;
            txtColumn.IsVisible = false;
            txtColumn.DesignVisible = true;
            txtColumn.SaveInitConfig = true;
            txtColumn.SaveInitVisible = true;
            Form.MainGrid.AllDefaultHideColumn.Add(txtColumn.DataField);
            Form.MainGrid.Columns.Add(txtColumn);
        }

        /// <summary>
        /// Handles a selector cell whose text was removed. It acts only when the row already holds
        /// an id for that side and the edited field is now empty; typing over a value without
        /// emptying it leaves the row as it is.
        /// </summary>
        internal void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The supplier columns' SelectorSelected handler clears the flag before it calls
            // this method, so that call runs in full and clears the supplier fields.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            // Every caller in this class passes one of the four selector columns, whose DataField
            // picks the branch below.
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // Clearing the product passes null to ModifySelectedRowData instead of a row
                    // with only the product blanked; the supplier branch below instead blanks its
                    // own fields and keeps the row when a product remains.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "busercode":
                case "bfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("bvtypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            // Every supplier field is set to an empty string: the id, code and
                            // full name plus the same fourteen detail fields that AddBtypeColumns
                            // shows.
                            IHashObject newRowData = grid.SelectedRowData;
                            newRowData["bvtypeid"] = "";
                            newRowData["busercode"] = "";
                            newRowData["bfullname"] = "";
                            newRowData["bname"] = "";
                            newRowData["bnamepy"] = "";
                            newRowData["btelandaddress"] = "";
                            newRowData["bmophone"] = "";
                            newRowData["bfax"] = "";
                            newRowData["bemail"] = "";
                            newRowData["bpostcode"] = "";
                            newRowData["bbankandacount"] = "";
                            newRowData["bbankaccounts"] = "";
                            newRowData["bperson"] = "";
                            newRowData["btaxnumber"] = "";
                            newRowData["bcomment"] = "";
                            newRowData["battnid"] = "";
                            newRowData["btaxregnum"] = "";

                            // Example: a row holding ptypeid P1 and bvtypeid B1 whose supplier
                            // code is cleared is written back with P1 and empty supplier fields,
                            // and CheckData then reports that row's supplier as missing; with no
                            // product either, null is passed as in the product branch.
                            if (!string.IsNullOrEmpty(newRowData.GetValue<string>("ptypeid")))
                            {
                                grid.ModifySelectedRowData(newRowData);
                            }
                            else
                                grid.ModifySelectedRowData(null);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the supplier selector with the column's SelectorPageParams, the same object the
        /// Enter and button handlers write into; the chosen records arrive in SetBtypeColumn.
        /// </summary>
        internal void DoMainGridBtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn selColumn = sender as SelectorColumn;
            SelectorIntf.SelectBStype(null, selColumn.SelectorPageParams, SetBtypeColumn);
        }

        /// <summary>
        /// Marks the next lookup as a filtered one started by Enter; Enterflag tells
        /// DoMainGridSelColumnButtonClick not to reset isFilter and isEnter.
        /// </summary>
        internal void DoMainGridSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            column.SelectorPageParams["isFilter"] = true;
            column.SelectorPageParams["isEnter"] = true;
            column.SelectorPageParams["Enterflag"] = true;
        }

        /// <summary>
        /// Product counterpart of the supplier selector init; its callback is SetPtypeColumn.
        /// </summary>
        internal void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn selColumn = sender as SelectorColumn;
            SelectorIntf.SelectPtype(null, selColumn.SelectorPageParams, SetPtypeColumn);
        }

        /// <summary>
        /// Sets the selector parameters before a lookup opens. The filter flags survive only for a
        /// lookup that followed an Enter press, because Enterflag is cleared each time: Enter then
        /// the button keeps isFilter true, while a second click alone sets it false.
        /// </summary>
        internal void DoMainGridSelColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            if (!column.SelectorPageParams.GetValue<bool>("Enterflag", false))
            {
                column.SelectorPageParams["isFilter"] = false;
                column.SelectorPageParams["isEnter"] = false;
            }
            column.SelectorPageParams["Enterflag"] = false;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // An empty product row gets three select options, botNoSystem, botAll and
                // botNoStop, while a row that already holds a product, and every supplier lookup,
                // gets botAll alone.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.botNoSystem, BaseSelectOption.botAll, BaseSelectOption.botNoStop };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.botAll };
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.botAll };

            // These fixed values go to the selector on every lookup; filterStr is the typed text
            // only when the user changed the cell text, otherwise an empty string.
            column.SelectorPageParams["vchtype"] = "0";
            column.SelectorPageParams["ktypeid"] = "";
            column.SelectorPageParams["btypeid"] = "";
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        /// <summary>
        /// Receives the products chosen in the selector. The duplicate check runs only when exactly
        /// one record was chosen; with several, the first fills the selected row and each later one
        /// fills the row GetNextEmptyRow returns, and none of those pairs is checked for a repeat.
        /// </summary>
        private void SetPtypeColumn(List<BaseInfo> records)
        {
            if (records.Count == 1)
            {
                // Mode 0 puts the new product id beside the row's current supplier id and compares
                // that pair with every other row; on a clash a message is shown and nothing is
                // written.
                if (!CheckRepeat(0, Form.MainGrid.SelectedRowIndex, records[0].TypeId))
                    return;
            }

            IHashObject rowData = Form.MainGrid.SelectedRowData;
            for (int i = 0; i < records.Count; i++)
            {
                Ptype type = (Ptype)records[i];

                int newRowIndex = 0;
                if (i > 0)
                {
                    // The empty-row search is keyed on ptypeid, which the previous iteration has
                    // just written into its row.
                    newRowIndex = Form.MainGrid.GetNextEmptyRow(Form.MainGrid.SelectedRowIndex, "ptypeid");
                    rowData = Form.MainGrid.CMGetRowData(newRowIndex);
                }

                // A missing row object is replaced by a new HashObject so the assignments below
                // always have a target.
                if (rowData == null)
                    rowData = new HashObject();
                rowData["ptypeid"] = type.TypeId;
                rowData["pfullname"] = type.FullName;
                rowData["pusercode"] = type.UserCode;
                rowData["type"] = type.Type;
                rowData["standard"] = type.Standard;
                rowData["barcode"] = type.Barcode;
                rowData["parea"] = type.Area;
                rowData["unit1"] = type.Unit;
                rowData["unitrate1"] = type.UnitRate1;
                rowData["unitrate2"] = type.UnitRate2;
                rowData["pname"] = type.Name;
                rowData["pnamepy"] = type.NamePy;
                rowData["comment1"] = type.Comment1;
                rowData["comment2"] = type.Comment2;
                rowData["comment3"] = type.Comment3;
                rowData["comment4"] = type.Comment4;
                rowData["comment5"] = type.Comment5;
                rowData["comment6"] = type.Comment6;
                rowData["comment7"] = type.Comment7;
                rowData["comment8"] = type.Comment8;
                rowData["pcostmode"] = type.pCostModeName;
                rowData["psafedaycount"] = type.Safedaycount;
                rowData["pcomment"] = type.Comment;
                rowData["punitother"] = type.UnitOther;
                rowData["unitfz"] = type.UnitFz;
                rowData["unit2"] = type.Unit2;
                rowData["unit3"] = type.Unit3;
                rowData["pbrandtypename"] = type.BrandName;

                // A product-only row still gets an empty bvtypeid key; CheckData and SaveData skip
                // rows lacking either key, so without it the row would escape the missing-supplier
                // check.
                if (!rowData.Keys.Contains("bvtypeid"))
                    rowData["bvtypeid"] = "";

                // Any NumberColumn field left empty becomes 0 before the row is written back.
                rowData = FormatRowData(Form.MainGrid, rowData);

                if (i == 0)
                    Form.MainGrid.ModifySelRowDataAndAppendRow(rowData);
                else
                    Form.MainGrid.ModifyRowDataAndAppendRow(newRowIndex, rowData);
            }

            // Focus moves on to the next editable column of a different kind, so after picking a
            // product the cursor leaves both product columns.
            bModified = true;
            Column nextColumn = FindNextEditColumn(Form.MainGrid, Form.MainGrid.FocusedColumn.DataField);
            if (nextColumn != null)
                nextColumn.Focus();
        }

        /// <summary>
        /// Receives the chosen supplier; only the first record is used even if several came back,
        /// and it is checked for a repeat before anything is written.
        /// </summary>
        private void SetBtypeColumn(List<BaseInfo> records)
        {
            Btype type = (Btype)records[0];
            // Mode 1 checks the pair formed by the row's current product id and the new supplier
            // id.
            if (!CheckRepeat(1, Form.MainGrid.SelectedRowIndex, type.TypeId))
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null)
                rowData = new HashObject();
            // Contact, bank and tax fields are read from the client base info cache row for
            // "bvtype" with the same id; its bv-prefixed keys are copied into the row's b-prefixed
            // fields, with bcomment coming from bvbcomment.
            IHashObject value = XWClientBaseInfoCache.GetRowData("bvtype", type.TypeId);

            rowData["bvtypeid"] = type.TypeId;
            rowData["busercode"] = type.UserCode;
            rowData["bfullname"] = type.FullName;
            rowData["bname"] = type.Name;
            rowData["bnamepy"] = type.NamePy;
            rowData["btelandaddress"] = value.GetValue<string>("bvtelandaddress");
            rowData["bmophone"] = value.GetValue<string>("bvmophone");
            rowData["bfax"] = value.GetValue<string>("bvfax");
            rowData["bemail"] = value.GetValue<string>("bvemail");
            rowData["bpostcode"] = value.GetValue<string>("bvpostcode");
            rowData["bbankandacount"] = value.GetValue<string>("bvbankandacount");
            rowData["bbankaccounts"] = value.GetValue<string>("bvbankaccounts");
            rowData["bperson"] = value.GetValue<string>("bvperson");
            rowData["btaxnumber"] = value.GetValue<string>("bvtaxnumber");
            rowData["bcomment"] = value.GetValue<string>("bvbcomment");
            rowData["battnid"] = value.GetValue<string>("bvAttnID");
            rowData["btaxregnum"] = value.GetValue<string>("bvTaxRegNum");

            // Mirror of the product case: a supplier-only row gets an empty ptypeid key so
            // CheckData reports the missing product instead of skipping the row.
            if (!rowData.Keys.Contains("ptypeid"))
                rowData["ptypeid"] = "";

            rowData = FormatRowData(Form.MainGrid, rowData);

            Form.MainGrid.ModifySelRowDataAndAppendRow(rowData);
            bModified = true;
            Column nextColumn = FindNextEditColumn(Form.MainGrid, Form.MainGrid.FocusedColumn.DataField);
            if (nextColumn != null)
                nextColumn.Focus();
        }

        /// <summary>
        /// Returns false and shows a message when choosing sTypeid for row ARow would give it the
        /// same product and supplier pair as another row. nMode 0 replaces the product id and any
        /// other value replaces the supplier id, while the other side is taken from the row as it
        /// is. While either side is still empty no comparison is made and the method returns true.
        /// </summary>
        private bool CheckRepeat(int nMode, int ARow, string sTypeid)
        {
            IHashObject vData = Form.MainGrid.CMGetRowData(ARow);
            string vtypeid = "";
            string btypeid = "";
            if (vData != null && vData.Keys.Count > 0)
            {
                vtypeid = vData.GetValue<string>("ptypeid");
                btypeid = vData.GetValue<string>("bvtypeid");
            }

            if (nMode == 0)
                vtypeid = sTypeid;
            else
                btypeid = sTypeid;

            // Pairs are compared as "productId;supplierId" strings. Example: row 2 holds P1;B1 and
            // row 0 holds only B1; choosing P1 for row 0 builds "P1;B1", which matches at i = 2,
            // and the message names row 3 because rows are shown counting from 1.
            string type = vtypeid + ";" + btypeid;
            if (!string.IsNullOrEmpty(vtypeid) && !string.IsNullOrEmpty(btypeid))
            {
                for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
                {
                    // The row being edited is skipped, so reselecting its own current product or
                    // supplier never counts as a repeat.
                    if (i == ARow)
                        continue;
                    vData = Form.MainGrid.CMGetRowData(i);
                    if (vData == null || vData.Keys.Count <= 0) continue;
                    vtypeid = vData.GetValue<string>("ptypeid");
                    btypeid = vData.GetValue<string>("bvtypeid");
                    if (type.Equals(vtypeid + ";" + btypeid))
                    {
                        // The message names the product when nMode is 0 and the supplier
                        // otherwise.
                        MessageBox.Show(string.Format("当前所选{0}将造成第{1}行与当前行存货+供应商重复，不能选择。", nMode == 0 ? "存货" : "供应商", i + 1));
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For each NumberColumn in the grid, puts 0 into the row when that field is missing or
        /// empty, so no numeric field is left blank; it returns the same object it was given.
        /// </summary>
        private IHashObject FormatRowData(XWGrid grid, IHashObject rowData)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i] is NumberColumn)
                    if (string.IsNullOrEmpty(rowData.GetValue<string>(grid.Columns[i].DataField, string.Empty)))
                        rowData[grid.Columns[i].DataField] = 0;
            }

            return rowData;
        }

        /// <summary>
        /// Finds where focus goes after a selection. It walks columns in ColumnsDisplayOrder, or in
        /// definition order when that list is empty, remembers the column bound to dataField, and
        /// returns the first later column that is editable, enabled, visible, allowed by the
        /// action's IBillCheckColumnCanModify check when the action implements it, and not the same
        /// kind as the current one. Columns before the current one are never returned, and null
        /// means none qualified.
        /// </summary>
        private Column FindNextEditColumn(XWGrid grid, string dataField)
        {
            Column retColumn = null, curColumn = null;
            bool foundNextEditColumn = false;

            if (grid.ColumnsDisplayOrder.Count > 0)
            {
                for (int i = 0; i < grid.ColumnsDisplayOrder.Count; i++)
                {
                    retColumn = grid.FindColumn(grid.ColumnsDisplayOrder[i]);
                    if (foundNextEditColumn == false && retColumn.DataField.Equals(dataField))
                    {
                        curColumn = retColumn;
                        continue;
                    }
                    // Hidden, read-only and disabled columns are passed over, which skips the id
                    // columns and every detail column added by AddPtypeColumns and
                    // AddBtypeColumns.
                    if (retColumn.IsReadOnly || !retColumn.IsEnabled || !retColumn.IsVisible || (retColumn.OwningGrid.Form.Action is IBillCheckColumnCanModify && !(retColumn.OwningGrid.Form.Action as IBillCheckColumnCanModify).CheckColumnCanModify(retColumn, grid.SelectedRowIndex, grid.SelectedRowData)))
                        continue;
                    // A column of the same kind is passed over too, so starting from the product
                    // code the product full name is skipped because IsSameType treats the two as
                    // one.
                    if (curColumn != null && !IsSameType(retColumn, curColumn))
                    {
                        foundNextEditColumn = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    retColumn = grid.Columns[i];
                    if (foundNextEditColumn == false && retColumn.DataField.Equals(dataField))
                    {
                        curColumn = retColumn;
                        continue;
                    }
                    if (retColumn.IsReadOnly || !retColumn.IsEnabled || !retColumn.IsVisible || (retColumn.OwningGrid.Form.Action is IBillCheckColumnCanModify && !(retColumn.OwningGrid.Form.Action as IBillCheckColumnCanModify).CheckColumnCanModify(retColumn, grid.SelectedRowIndex, grid.SelectedRowData)))
                        continue;
                    if (curColumn != null && !IsSameType(retColumn, curColumn))
                    {
                        foundNextEditColumn = true;
                        break;
                    }
                }
            }

            // When the loop runs out without a break, retColumn still holds the last column
            // examined, so the flag rather than retColumn decides the result.
            if (foundNextEditColumn)
                return retColumn;
            else
                return null;
        }

        /// <summary>
        /// Two columns are the same kind when they share a field, when both belong to the product
        /// selector pair, or when both belong to the supplier selector pair; qty matches only
        /// itself.
        /// </summary>
        private bool IsSameType(Column column1, Column column2)
        {
            if (column1.DataField.Equals(column2.DataField))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "pusercode", "pfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "pusercode", "pfullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "busercode", "bfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "busercode", "bfullname" })) return true;
            return false;
        }

        /// <summary>
        /// Validates every row before a save and shows all problems in one warning. A row with only
        /// one of the two ids reports the missing side, and a full row must have a quantity above 0
        /// and at most 100000000 and a pair not seen in an earlier row; a row whose two ids are
        /// both empty passes without a message.
        /// </summary>
        private bool CheckData()
        {
            int oldRow = 0;
            MessageComm messageComm = new MessageComm();
            Dictionary<string, int> noRepeat = new Dictionary<string, int>();

            for (int j = 0; j <= Form.MainGrid.RecordCount - 1; j++)
            {
                IHashObject rowData = Form.MainGrid.CMGetRowData(j);
                // Rows lacking either key are skipped; SetPtypeColumn and SetBtypeColumn always
                // write both keys, so a row that had any selection is checked.
                if (rowData == null || rowData.Keys.Count <= 0 || !rowData.Keys.Contains("ptypeid") || !rowData.Keys.Contains("bvtypeid"))
                    continue;

                string typeid = rowData.GetValue<string>("ptypeid", "");
                string btypeid = rowData.GetValue<string>("bvtypeid", "");
                double Qty = rowData.GetValue<double>("qty");

                if (string.IsNullOrEmpty(typeid) && !string.IsNullOrEmpty(btypeid))
                    messageComm.AddMsg(string.Format("第{0}行数据存货不能为空。", j + 1));

                if (!string.IsNullOrEmpty(typeid) && string.IsNullOrEmpty(btypeid))
                    messageComm.AddMsg(string.Format("第{0}行数据供应商不能为空。", j + 1));

                if (!string.IsNullOrEmpty(typeid) && !string.IsNullOrEmpty(btypeid))
                {
                    // Example: qty 0 or 100000000.5 is rejected, while 0.0001 and 100000000 pass.
                    if (Qty <= 0 || Qty > 100000000)
                        messageComm.AddMsg(string.Format("第{0}行数据数量不符合要求，数量必须大于0小于等于100000000。", j + 1));

                    // The first row holding a pair is stored under its 1-based number, and a later
                    // row with the same pair reports both numbers: rows at indexes 1 and 4 both
                    // holding P1;B1 give rows 2 and 5. The later row is not stored again, so a
                    // third copy is also compared with the first.
                    if (noRepeat.TryGetValue(typeid + ";" + btypeid, out oldRow))
                        messageComm.AddMsg(string.Format("第{0}行与第{1}行数据存货+供应商重复，请检查。", oldRow, j + 1));
                    else
                        noRepeat.Add(typeid + ";" + btypeid, j + 1);
                }
            }

            // Messages are collected over all rows first, so one save attempt lists every problem,
            // and any message cancels the save.
            if (messageComm.HasMsg())
            {
                messageComm.ShowWarningMsg();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Fills {0} with value and {1} with spaceStr, then escapes characters that would break the
        /// XML text. "&amp;" is replaced before "&lt;" so the ampersand of "&amp;lt;" is not
        /// escaped again; for example "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". Two
        /// consecutive apostrophes become "&amp;apos;".
        /// </summary>
        protected string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            AText = string.Format(AText, value, spaceStr);
            //防止单据中含有&,<等XML特殊关键符，否则导致这些字符之后的数据无法保存！
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        /// <summary>
        /// Validates, then sends the whole grid as one XML string: a Root element holding one
        /// Record per row that has both id keys, with RowNo, Id, PtypeId, BtypeId and Qty
        /// attributes. The service answers with a list that is empty on success, and any rows in it
        /// are errors.
        /// </summary>
        private bool SaveData()
        {
            if (!CheckData())
                return false;

            StringBuilder strXML = new StringBuilder();
            strXML.Append("<Root>");
            for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
            {
                IHashObject row = Form.MainGrid.CMGetRowData(i);
                // The same key filter as in CheckData, so only rows that were validated are sent.
                if (row == null || row.Keys.Count <= 0 || !row.Keys.Contains("ptypeid") || !row.Keys.Contains("bvtypeid")) continue;
                // Rows loaded from the service can carry an id, which is sent back; rows added in
                // the grid have none and go out with Id 0.
                int Id = row.Keys.Contains("id") ? row.GetValue<int>("id") : 0;
                strXML.Append("<Record ");
                // RowNo is the 1-based grid position counted over all rows, so skipped rows leave
                // gaps: with data only in rows 0 and 2, the records carry RowNo 1 and 3.
                strXML.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
                strXML.Append(ReplaceSpecialChar("Id=\"{0}\"{1}", Id, " "));
                strXML.Append(ReplaceSpecialChar("PtypeId=\"{0}\"{1}", row.GetValue<string>("ptypeid", ""), " "));
                strXML.Append(ReplaceSpecialChar("BtypeId=\"{0}\"{1}", row.GetValue<string>("bvtypeid", ""), " "));
                strXML.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", row.GetValue<double>("qty", 0), " "));
                strXML.Append("/>");
            }
            strXML.Append("</Root>");

            // The proxy's SaveData returns its list directly, whereas LoadData hands its result to
            // a callback.
            IList pResult = Service.SaveData(strXML.ToString());
            // On failure bModified stays set, so closing the form still asks about saving.
            if (pResult.Count > 0)
            {
                MessageComm messageComm = new MessageComm();
                // The errmsg of every returned row is added to the warning.
                for (int i = 0; i < pResult.Count; i++)
                {
                    IHashObject tmpData = pResult[i] as IHashObject;
                    messageComm.AddMsg(tmpData.GetValue<string>("errmsg"));
                }
                messageComm.ShowWarningMsg();

                return false;
            }
            else
            {
                // Only a successful save clears the flag, after which closing no longer prompts.
                bModified = false;
                MessageBox.Show("数据保存成功。");
                return true;
            }
        }

        #region 控件事件

        internal void DobtnSaveClick(object sender, EventArgs e)
        {
            // SaveData shows its own success or warning messages, so its result is not used here.
            SaveData();
        }

        internal void DobtnHelpClick(object sender, EventArgs e)
        {

        }
        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Allows editing only in the four selector columns and qty, only with modify permission,
        /// and for qty only once the row holds a product id or a supplier id; every other case
        /// cancels the edit.
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            string dataField = e.Column.DataField;
            if (!dataField.Equals("pusercode") && !dataField.Equals("pfullname") && !dataField.Equals("busercode") && !dataField.Equals("bfullname")
                && !dataField.Equals("qty"))
            {
                e.Cancel = true;
                return;
            }

            if (!powerDetail.Detail[FuncDetailPowers.fdModify])
            {
                e.Cancel = true;
                return;
            }
            if (dataField.Equals("qty"))
            {
                IHashObject rowData = e.RowData as IHashObject;
                // Cancels when there is no row, when neither id key exists, or when both ids are
                // empty; one non-empty id on either side is enough to type a quantity.
                if (rowData == null || !(rowData.Keys.Contains("ptypeid") || rowData.Keys.Contains("bvtypeid")) || (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))
                    && string.IsNullOrEmpty(rowData.GetValue<string>("bvtypeid"))))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Any data change marks the grid as unsaved.
        /// </summary>
        internal void DoDataChange(object sender, EventArgs e)
        {
            bModified = true;
        }

        /// <summary>
        /// With unsaved changes the close is always cancelled here and the decision moves to the
        /// question's callback: the first button saves and then closes only if SaveData succeeds,
        /// and the second closes without saving, both through Close(true). Without changes the
        /// close goes ahead.
        /// </summary>
        internal void DoFormCloseing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (bModified)
            {
                string[] buttons = new string[] { " 是 ", " 否 " };
                MessageBox.Ask("数据已改变，是否保存？点否将直接关闭界面。", buttons,
                    delegate(int result)
                    {
                        // result 0 is the first button, " 是 "; a failed save keeps the form open
                        // with its warnings shown.
                        if (result == 0)
                        {
                            if (SaveData())
                                Form.Close(true);
                        }
                        else
                        {
                            Form.Close(true);
                        }
                    });
                // Cancelling does not depend on the answer, so the form closes only through the
                // callback above.
                e.Cancel = true;
            }
        }

        #region 网格右键菜单的事件处理

        /// <summary>
        /// Adds the insert-before, insert-after and delete row items; each Tag carries a
        /// TBillPopupItem value that DoMainGridPopopMenuLoaded uses to find them again.
        /// </summary>
        private void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {

            #region 行菜单

            MenuItem menuItem;
            menuItem = new MenuItem();
            menuItem.Text = "前插一行";
            menuItem.Tag = TBillPopupItem.pumInserBefore;
            menuItem.BeginGroup = true;
            menuItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = TBillPopupItem.pumInserAfter;
            menuItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = TBillPopupItem.pumDelete;
            menuItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menuItem);

            #endregion 行菜单

        }

        /// <summary>
        /// Row structure changes count as unsaved changes even before any cell is filled.
        /// </summary>
        internal virtual void DoAddOneRowUp(object sender, EventArgs e)
        {
            Form.MainGrid.CMAddOneRowUp();
            bModified = true;
        }

        internal virtual void DoAddOneRowDown(object sender, EventArgs e)
        {
            Form.MainGrid.CMAddOneRowDown();
            bModified = true;
        }

        internal virtual void DoDeleteOneRow(object sender, EventArgs e)
        {
            Form.MainGrid.CMDeleteSelectRow();
            bModified = true;
        }

        /// <summary>
        /// Disables the three row items when modify permission is missing; items without a
        /// TBillPopupItem tag, and any other tag values, are left alone.
        /// </summary>
        private void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem menuItem in e.PopupMenu.Items)
            {
                if (menuItem.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menuItem.Tag)
                    {
                        case TBillPopupItem.pumInserBefore:
                        case TBillPopupItem.pumInserAfter:
                        case TBillPopupItem.pumDelete:
                            if (!powerDetail.Detail[FuncDetailPowers.fdModify])
                                menuItem.IsEnabled = false;
                            break;
                    }
                }
            }
        }
        protected virtual void DoGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {

        }

        #endregion

        #endregion 控件事件

        #region IPrintReportInterceptor 成员

        /// <summary>
        /// Master print data loading is delegated to PrintCommon; these virtual methods let a
        /// derived action replace each step DoBeforePrint takes.
        /// </summary>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)//得到主单打印数据
        {
            PrintCommon.LoadPrintMasterData(ref e);
        }

        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        /// <summary>
        /// Fills the print data and starts the report: master data first, then detail data in the
        /// form the chosen report engine uses, Carpa reports or the older format, and only then
        /// e.DoReport.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadPrintMasterData(ref e);

            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        /// <summary>
        /// Print right comes from the same fdPrint entry that enabled the print button and export
        /// in Initialize.
        /// </summary>
        public bool HasPrintRight()
        {
            return powerDetail.Detail[FuncDetailPowers.fdPrint];
        }

        /// <summary>
        /// The report name is the form title when a form exists; otherwise the action is left
        /// unchanged.
        /// </summary>
        protected virtual void SetReportTitle(CMReportAction action)
        {
            if (Form != null)
                action.CMReportName = Form.Title;
        }

        /// <summary>
        /// Forwards to the overridable SetReportTitle, so a derived action can supply another name.
        /// </summary>
        public void SetReportName(CMReportAction action)
        {
            SetReportTitle(action);
        }

        #endregion
    }
}
