/*
 * Runs the purchase-order bill screen. Initialize fixes the bill type in FBills.vchtype, then
 * fills the header editors and the detail grid from page parameters when the bill is built from
 * another bill (a requisition, a sales order or generic build data), and LoadBillData fills them
 * from a saved bill. SetButtonEnable gates every command on BillState, BillModifyState and the
 * user's detail powers. Before saving, DisposeBillData converts each grid row to base-unit
 * quantities and prices and rounds them. The context-menu handlers build follow-up bills or a
 * deposit payment from the service's order data. State shared across methods sits in FBills,
 * BillOldBillInfo and oldBtypeId, and several paths defer their work through the form dispatcher
 * or run it in service and dialog callbacks.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Report.Template;
using CommonClient.CommonBox;
using CommonClient.Selector;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeClient.BuyManage.Bills.BillSelector;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using ClientCommonLibrary.Bills.BillsCalc;
using Galbenia.Windows.Common;

#endregion

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// Order-specific bill action layered on BillParentAction, typed by its form and its service
    /// proxy. It also implements ColumnSelectorPageParams and BillFillFuncs; the public members
    /// SelectorPageParams, IsRowEmpty and CalcOneRow further down are the entry points that grid
    /// selectors and helpers can call back into.
    /// </summary>
    public class BillBuyOrderAction : BillParentAction<BillBuyOrderForm, BillBuyOrderServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Binds the action to a form the caller has already created; everything else is set up
        /// later through Initialize and the protected overrides.
        /// </summary>
        public BillBuyOrderAction(BillBuyOrderForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Builds the action without a form; CreateForm below is the override that produces one by
        /// loading the GAML layout.
        /// </summary>
        public BillBuyOrderAction()
        {
        }

        /// <summary>
        /// Returns a new form instance loaded from the order layout; every control referenced in
        /// this class (editors, MainGrid, buttons, menu items) comes from that layout.
        /// </summary>
        protected override BillBuyOrderForm CreateForm()
        {
            return GamlReader.LoadForm<BillBuyOrderForm>("BuyManage/Bills/BillBuyOrder.gaml");
        }

        /// <summary>
        /// Order of steps matters: vchtype is set first so that the base initialisation and the
        /// title lookup both see this bill type, then the title and state are applied, the copy and
        /// interface menus are built, the open type is processed, and only at the end are the
        /// auto-build and auto-copy paths run, which fill the bill from PageParams.
        /// </summary>
        public override void Initialize()
        {
            FBills.vchtype = 150;
            base.Initialize();
            // The window title and the large title label show the same bill name looked up from
            // vchtype; the label's Tag carries a TLabelWordColor value.
            this.Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            this.Form.LbTitle.Tag = TLabelWordColor.BillCentral;

            // A freshly opened screen starts in bsNew; the build paths later move it to bsAdd once
            // rows have been filled in.
            BillModifyState = TBillModifyState.bsNew;

            // The delivery date starts empty; it is only filled when a source record (build data,
            // copy data or a saved bill) supplies one.
            this.Form.dtpGatheringDate.Text = "";

            // The copy-bill popup and the interface popup are built here, after base.Initialize,
            // on controls taken from this form.
            CreateBillCopyMenu(this.Form.pmCopyBill);
            CreateBillIntfCommonMenu(this.Form.pmIntfBillMenu, this.Form.btnIntfCommon);
            // AutoBuildSelf below only acts when FBills.openType is otBuild, so the open type is
            // processed before it runs.
            ProcessBillOpenType();

            // AutoBuildSelf only queues its work on the dispatcher, so the grid is actually filled
            // after Initialize has returned.
            AutoBuildSelf();
            AutoCopySelf();
        }
        /// <summary>
        /// Chooses how to build a new order from PageParams: sourcevchtype 142 (a purchase
        /// requisition, as the bill-name comment elsewhere says) goes to BuyRequsitonToBuyOrder,
        /// 151 to SaleOrderToBuyOrder per the inline comment, and any other value to the generic
        /// LoadBuildData followed by ResetBillFreedomField. A missing sourcevchtype reads as the
        /// int default and takes the generic path.
        /// </summary>
        private void AutoBuildSelf()
        {
            //自动生成购货订单
            int sourcevchtype = PageParams.GetValue<int>("sourcevchtype");
            // Nothing is built unless the bill was opened in otBuild mode; a plain new bill or an
            // opened saved bill skips all three paths.
            if (FBills.openType == TBillOpenType.otBuild) {
                // The branch runs later on the UI dispatcher rather than inline, after the current
                // call chain, including the rest of Initialize, has finished.
                this.Form.Dispatcher.BeginInvoke(() => { 
                    if (sourcevchtype == 142) {
                        BuyRequsitonToBuyOrder();
                    } else if (sourcevchtype == 151) { //从销售订单生成的采购订单
                        SaleOrderToBuyOrder();
                    } else {
                        // For any other source type PageParams itself is the build data, so it
                        // must carry the details list and the ndxData header list that
                        // LoadBuildData reads.
                        this.LoadBuildData(this.PageParams);
                        this.ResetBillFreedomField();
                    }
                });
            }
        }
        /// <summary>
        /// Copies the header from the first ndxData record into the editors, then rewrites every
        /// detail so it carries only the quantity not yet carried out on the source, with totals
        /// rebuilt from per-unit prices, and writes it into the grid. Returns without touching the
        /// form when details is null or empty.
        /// </summary>
        private void LoadBuildData(IHashObject param)
        {
            IList details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0) return;
            // Only the first header record is read, so ndxData must hold at least one record
            // whenever details is non-empty.
            IHashObject ndx = param.GetValue<IList>("ndxData")[0] as HashObject;
            this.Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            this.Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ndx.GetValue<string>("efullname");
            this.Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            this.Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            this.Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            this.Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            this.Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            this.Form.dtpGatheringDate.Text = ndx.GetValue<string>("gatheringdate");
            // isqmcheck is an integer flag: only the value 1 ticks the quality-check box, and a
            // missing key defaults to 0, which leaves it unticked.
            this.Form.chkQMCheck.IsChecked = ndx.GetValue<int>("isqmcheck", 0) == 1;

            int index = 0;
            // The grid is emptied first so rows left over from an earlier load do not mix with the
            // built rows.
            this.Form.MainGrid.Clear();
            foreach (IHashObject item in details)
            {
                // When no supplier ends up in the header, each row's btypeothercode is blanked as
                // well.
                if (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()))
                    item["btypeothercode"] = "";
                // dlyorder is zeroed so the row does not carry the source bill's line number into
                // this bill.
                item[this.FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = 0;


                // An empty number column is filled from the source row's number key, so each line
                // keeps a visible reference to the bill it came from.
                if (item.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName).Equals(string.Empty))
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName] = item.GetValue<string>("number");

                // qty is the source quantity and toqty the remainder still open: qty minus the
                // quantity already carried out. Example: qty 10 with toqty 4 leaves 6.
                double qty = item.GetValue<double>("qty");
                double toqty = item.GetValue<double>("qty") - item.GetValue<double>("toqty");

                double price = item.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName);
                double discountprice = item.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName);
                double taxprice = item.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName);
                // Per-unit prices are re-derived as total divided by qty, so they stay consistent
                // with the stored totals; a zero quantity gives zero prices instead of a division
                // by zero. Example: total 120 over qty 10 gives price 12.
                if (Math.Abs(qty) > 0)
                {
                    price = item.GetValue<double>("total") / qty;
                    discountprice = item.GetValue<double>("discounttotal") / qty;
                    taxprice = item.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    price = 0;
                    discountprice = 0;
                    taxprice = 0;
                }

                // Only rows with a remainder above 0.00001 in magnitude are rescaled: qty and
                // baseqty become the remainder, toqty is reset, and each total is the remainder
                // times the derived price. Example: remainder 6 at price 12 gives total 72; with
                // discount price 12 and tax price 14.04 it gives tax_total 84.24. Rows with no
                // remainder keep their stored figures.
                if (Math.Abs(toqty) > 0.00001)
                {
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcToQty].szDataBaseName] = 0;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName] = toqty;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcBaseQty].szDataBaseName] = toqty;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName] = Func.ToTotal(toqty * price);
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName] = Func.ToTotal(toqty * discountprice);
                    // The tax amount is the tax-inclusive total minus the discounted total, each
                    // passed through ToTotal separately; in the example above 84.24 − 72 = 12.24.
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName] = Func.ToTotal(toqty * taxprice) - Func.ToTotal(toqty * discountprice);
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = Func.ToTotal(toqty * taxprice);
                }

                // Only rows entered in unit 2 or 3 get the derived prices written back into their
                // price columns; rows in unit 1 keep the prices they arrived with.
                if (ExtendFuc.In(item.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.bcUnit].szDataBaseName), new int[] { 2, 3 }))
                {
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName] = price;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName] = discountprice;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = taxprice;
                }

                // The carried quantities for the second and third units are reset together with
                // toqty.
                item["toqty2"] = 0;
                item["toqty3"] = 0;
                // ResetUnit recalculates the auxiliary-unit columns from the row as now modified,
                // so it has to come after the quantity and price changes.
                ResetUnit(this.Form.MainGrid, item); //处理辅单位

                index++;
                // index is incremented before the test, so the first detail targets row 1. Rows
                // are overwritten in place while index is below RowCount − 1, otherwise appended.
                // Example: with RowCount 5, details one to three overwrite rows 1–3 and the fourth
                // and later are appended.
                if (index < this.Form.MainGrid.RowCount - 1) this.Form.MainGrid.ModifyRowData(index, item, true);
                else this.Form.MainGrid.AppendRowData(item);
            }
        }
        /// <summary>
        /// Turns the requisition rows passed in PageParams into order rows: the header comes from
        /// the first ndxData record when one exists, and each product row gets discount 1, a tax
        /// rate looked up per product and recomputed tax price and totals. The bill is then marked
        /// as a new addition.
        /// </summary>
        private void BuyRequsitonToBuyOrder()
        {
            // openType is set to otNone first, so later checks for otBuild no longer see this bill
            // as one still being built.
            this.FBills.openType = TBillOpenType.otNone;
            IList ndxdata = PageParams.GetValue<IList>("ndxData");
            HashObject data;
            // An empty ndxData is tolerated here: the header editors are left unchanged and only
            // the details are loaded.
            if (ndxdata.Count > 0)
            {
                data = (HashObject)PageParams.GetValue<IList>("ndxData")[0];
                this.Form.edtEType.Value = data.GetValue<string>("etypeid");
                this.Form.edtEType.Text = data.GetValue<string>("efullname");
                // The department editor is filled from the projectid key, not dtypeid as in
                // LoadBuildData and LoadCopyData.
                this.Form.edtDType.Value = data.GetValue<string>("projectid");
                this.Form.edtDType.Text = data.GetValue<string>("dfullname");
                this.Form.edtSummary.Text = data.GetValue<string>("summary");

                LoadUserDefineData(data);
            }
            // The requisition's bill name is looked up once and used below as the prefix of each
            // row's number column.
            string billName = GlobalStaticParams.GetBillName(142); //142购货申请

            // Refresh replaces the whole grid content with the details list; the loop then edits
            // those rows in place by index.
            this.Form.MainGrid.Refresh(PageParams.GetValue<IList>("details"));
            int index;
            for (index = 0; index < this.Form.MainGrid.RecordCount; index++)
            {
                IHashObject data1 = this.Form.MainGrid.GetRowData(index);
                // Rows without a product id are skipped, so blank rows pass through untouched.
                if (data1 == null || string.IsNullOrEmpty(data1.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.bcPtypeId].szDataBaseName)))
                    continue;

                data1[this.FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = 0;
                // The base unit column is seeded from unit1, so the base unit shown matches the
                // product's first unit.
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcBaseUnit].szDataBaseName] = data1[this.FBills.BillMainFields[TBillColumnNumField.bcunit1].szDataBaseName];
                double ntotal = data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName);
                // An empty number becomes the bill name, a full-width colon and the source number,
                // e.g. the requisition name followed by "：" and the source row's number.
                if (data1.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName).Equals(string.Empty))
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName] = billName + "：" + data1.GetValue<string>("number");
                // With discount 1 the discounted price and discounted total simply copy the plain
                // price and total.
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcDiscount].szDataBaseName] = 1;
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName] = data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName);
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName] = data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName);
                // The tax rate comes from the service, one call per product row, and is a
                // percentage: 13 means 13%.
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName] = this.Service.GetPtypeTaxRate(data1.GetValue<string>("ptypeid")); //读取存货信息税 含税单价=(1+增值税率）*折扣单价       
                // Tax price = (1 + rate/100) × discounted price, rounded by ToTaxPrice; rate 13 on
                // price 10 gives 11.3.
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = Func.ToTaxPrice((1 + data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName) / 100) * data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName));
                // Tax amount = discounted total × rate/100 and tax_total = discounted total × (1 +
                // rate/100); a discounted total of 100 at rate 13 gives 13 and 113.
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName] = Func.ToTotal(data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName) * (data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName) / 100));
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = Func.ToTotal(data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName) * (1 + data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName) / 100));
                ntotal = data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName);
                // With a non-zero quantity the tax price is replaced by tax_total / qty, matching
                // the rounded total: 113 / 10 gives 11.3. A zero quantity keeps the formula value
                // from above.
                if (ntotal != 0)
                {
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName) / ntotal; //含税单价=价税合计数/数量						
                }
                // BasicFun.IsZero decides the fallback, so a rate of 0 or a tax amount that
                // rounded to 0 both reset the tax price and tax_total to the untaxed values.
                if (BasicFun.IsZero(data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName)) || BasicFun.IsZero(data1.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName)))
                {
                    //税率或税额为零时，含税单价取单价，价税合计取金额
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = data1[this.FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName];
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = data1[this.FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName];
                }

                // Carried quantities for all three units start at 0 on the new order.
                data1[this.FBills.BillMainFields[TBillColumnNumField.bcToQty].szDataBaseName] = 0;
                data1["toqty2"] = 0;
                data1["toqty3"] = 0;
                ResetUnit(this.Form.MainGrid, data1); //处理辅单位
                this.Form.MainGrid.ModifyRowData(index, data1, true);
            }
            ResetBillFreedomField();
            // Both states become bsAdd, so the bill is treated as a new, unsaved addition.
            BillState = TBillState.bsAdd;
            BillModifyState = TBillModifyState.bsAdd;
        }
        /// <summary>
        /// Builds order rows from a sales order passed in PageParams as SourceBillData, details and
        /// ndxData. Only the open quantity is kept: prices and totals are zeroed, discount is reset
        /// to 1, the tax rate is looked up per product, and each row records the sales order's
        /// vchtype, vchcode and line number as its source.
        /// </summary>
        private void SaleOrderToBuyOrder()
        {
            // openType is cleared before anything else, as in BuyRequsitonToBuyOrder.
            this.FBills.openType = TBillOpenType.otNone;
            BillData billData = PageParams.GetValue<BillData>("SourceBillData"); //销售订单的数据和表头

            IList detaildata = PageParams.GetValue<IList>("details");
            // The grid is refreshed immediately; the header and the row rewrite are queued on the
            // dispatcher, and by the time they run the loop sees the rows loaded here.
            this.Form.MainGrid.Refresh(detaildata);

            // The whole header and row rewrite runs in a second deferred dispatcher call, after
            // the one already queued by AutoBuildSelf.
            this.Form.Dispatcher.BeginInvoke(() => { 
                HashObject data = (HashObject)PageParams.GetValue<IList>("ndxData")[0];
                this.Form.edtEType.Value = data.GetValue<string>("etypeid");
                this.Form.edtEType.Text = data.GetValue<string>("efullname");
                this.Form.edtDType.Value = data.GetValue<string>("projectid");
                this.Form.edtDType.Text = data.GetValue<string>("dfullname");
                this.Form.edtSummary.Text = data.GetValue<string>("summary");
                this.Form.edtKType.Value = data.GetValue<string>("ktypeid");
                this.Form.edtKType.Text = data.GetValue<string>("kfullname");

                LoadUserDefineData(data);

                // The summary read from the header just above is replaced by a generated text
                // naming the source sales order's bill number.
                this.Form.edtSummary.Text = string.Format("从销售订单【{0}】生成", billData.billnumber);
                int index;
                for (index = 0; index < this.Form.MainGrid.RecordCount; index++)
                {
                    IHashObject data1 = this.Form.MainGrid.GetRowData(index);
                    if (data1 == null || string.IsNullOrEmpty(data1.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcPtypeId].szDataBaseName)))
                        continue; 

                    // The base unit is seeded from unit1, as in the requisition path.
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcBaseUnit].szDataBaseName] = data1[this.FBills.BillMainFields[TBillColumnNumField.bcunit1].szDataBaseName];
                    //未完成数量
                    double ntotal = data1.GetValue<double>("qty") - data1.GetValue<double>("toqty");

                    // The open quantity (qty − toqty, e.g. 10 − 3 = 7) becomes the order quantity;
                    // every price, total and the tax amount below are zeroed.
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName] = ntotal;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = 0;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcDiscount].szDataBaseName] = 1;
                    // The tax rate is still looked up per product even though every price stays at
                    // zero until one is entered.
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName] = this.Service.GetPtypeTaxRate(data1.GetValue<string>("ptypeid")); //读取存货信息税
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcToQty].szDataBaseName] = 0;
                    data1["toqty2"] = 0;
                    data1["toqty3"] = 0;
                    //明细中的来源信息
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcSourceVchType].szDataBaseName] = billData.vchtype;
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcSourceVchCode].szDataBaseName] = billData.vchcode;
                    // The sales order line number is copied into SourceDlyOrder before DlyOrder is
                    // zeroed; swapping these two lines would record 0 as the source line.
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcSourceDlyOrder].szDataBaseName] = data1.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName);
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = 0;
                    // Source vchtype and vchcode are kept but the source bill number is written as
                    // an empty string.
                    data1[this.FBills.BillMainFields[TBillColumnNumField.bcSourceBillNumber].szDataBaseName] = "";

                    this.ResetUnit(this.Form.MainGrid, data1); //处理辅单位
                    this.Form.MainGrid.ModifyRowData(index, data1, true);
                }
                ResetBillFreedomField();
                BillState = TBillState.bsAdd;
                BillModifyState = TBillModifyState.bsAdd;
            });
        }

        #region 表头事件处理

        /// <summary>
        /// Cancels the Enter key event raised by the summary editor, so Enter does not run the
        /// editor's default Enter handling.
        /// </summary>
        private void edtSummary_EnterPress(object sender, Galbenia.Windows.Controls.EnterPressEventArgs e)
        {
            e.Cancel = true;
        }

        #endregion

        #region 方法

        /// <summary>
        /// After the base clears the common fields, the order-specific state is reset: the
        /// remembered supplier id, the delivery date and the quality-check box.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();

            this.oldBtypeId = "";
            this.Form.dtpGatheringDate.Text = "";
            this.Form.chkQMCheck.IsChecked = false;
        }
        /// <summary>
        /// Creates the order's XML builder and checker for the current vchtype, after the base has
        /// set up its own classes; FBillXml is used later by LoadBillData and FormatBillXml.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();

            FBillXml = new BillBuyOrderXml(FBills.vchtype);
            FBillChecker = new BillBuyOrderChecker(FBills, this.Form);
        }
        /// <summary>
        /// Points the base class's shared control slots (number, date, audit image, bill mark,
        /// auditor, print count, pop-tip box) at this form's controls, so base code that updates
        /// them acts on this screen.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            billNumberEdit = this.Form.edtBillNumber;
            billDateEdit = this.Form.edtBillDate;
            imageAudit = this.Form.imgAudit;
            imageBillMark = this.Form.imgBillMark;
            lbAuditor = this.Form.lbAuditor;
            lbPrintCount = this.Form.lbPrintCount;
            ckShowPopTip = this.Form.ckbShowPopTip;
        }
        /// <summary>
        /// Recomputes every command's enabled and visible state from BillModifyState, BillState,
        /// the user's detail powers and the last-year and rejected flags. Later assignments build
        /// on earlier ones, so the order of the statements is part of the logic.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save starts enabled for any addition, or for a modification of a bill that is
            // drafting, saved or passed; its menu item mirrors the button.
            this.Form.btnSave.MainBtnEnable = (this.BillModifyState == TBillModifyState.bsAdd) ||
                                        (this.BillModifyState == TBillModifyState.bsModify &&
                                        (BillState == TBillState.bsDrafting || BillState == TBillState.bsSave || BillState == TBillState.bsPass));
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;
            this.Form.btnCancel.IsEnabled = (this.BillModifyState == TBillModifyState.bsModify || this.BillModifyState == TBillModifyState.bsAdd);

            // With auditing on, Modify needs a saved bill plus the MODIFY power or a draft plus
            // MODIFY_C, and then also requires Cancel to be disabled, no end state and no edit in
            // progress.
            if (BillUseAuditing)
            {
                this.Form.meSaveToDraft.IsEnabled = this.Form.btnSave.MainBtnEnable || ExtendFuc.In(BillState, TBillState.bsDrafting, TBillState.bsPass, TBillState.bsDisAllow, TBillState.bsSave, TBillState.bsEnd, TBillState.bsForceOver);
                this.Form.btnModify.IsEnabled = (this.BillState == TBillState.bsSave && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_MODIFY]) ||
                                          (this.BillState == TBillState.bsDrafting && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_MODIFY_C]);
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && !FBills.isEndState;
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (this.BillState == TBillState.bsSave || this.BillState == TBillState.bsDrafting) && this.BillModifyState == TBillModifyState.bsNone;
            }
            else
            {
                // && binds tighter than ||, so the draft item is enabled either when Save is
                // enabled on a bill not disallowed, or whenever the state is drafting, passed,
                // ended or force-closed, whatever the save button says.
                this.Form.meSaveToDraft.IsEnabled = this.Form.btnSave.MainBtnEnable && this.BillState != TBillState.bsDisAllow || ExtendFuc.In(BillState, TBillState.bsDrafting, TBillState.bsPass, TBillState.bsEnd, TBillState.bsForceOver);
                // Without auditing, a passed bill can also be modified with the MODIFY power, and
                // the final check requires passed or drafting state with nothing being edited.
                this.Form.btnModify.IsEnabled = ((this.BillState == TBillState.bsSave || this.BillState == TBillState.bsPass) && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_MODIFY]) ||
                                          (this.BillState == TBillState.bsDrafting && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_MODIFY_C]);
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && (this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_MODIFY] || this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_MODIFY_C]) && !FBills.isEndState;
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (this.BillState == TBillState.bsPass || this.BillState == TBillState.bsDrafting) && this.BillModifyState == TBillModifyState.bsNone;
            }

            // Save also requires the ADD power, and its menu item is re-synchronised after this
            // narrowing.
            this.Form.btnSave.MainBtnEnable = this.Form.btnSave.MainBtnEnable && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_ADD];
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;
            // Delete needs Cancel disabled, a state among saved, drafting, disallowed, passed or
            // ended, and the DELETE power.
            this.Form.btnDelete.IsEnabled = !this.Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.bsSave, TBillState.bsDrafting, TBillState.bsDisAllow, TBillState.bsPass, TBillState.bsEnd) && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_DELETE];
            this.Form.btnLoadFromOther.IsEnabled = this.BillModifyState == TBillModifyState.bsModify || this.BillModifyState == TBillModifyState.bsAdd || this.BillModifyState == TBillModifyState.bsNew;
            this.Form.meLoadTemplate.IsEnabled = this.BillModifyState != TBillModifyState.bsNone;

            // Force-close needs the OVER power, a passed bill, no end state and no edit in
            // progress.
            this.Form.meForceClose.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_OVER] && this.BillState == TBillState.bsPass && !FBills.isEndState &&
                this.BillModifyState != TBillModifyState.bsAdd && this.BillModifyState != TBillModifyState.bsModify && this.BillState != TBillState.bsEnd && this.BillState != TBillState.bsForceOver;

            this.Form.btnPrint.IsVisible = this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_PRINT];
            this.Form.btnPrint.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_PRINT] && this.BillModifyState != TBillModifyState.bsNew && this.BillModifyState != TBillModifyState.bsDel && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_PRINT];
            this.Form.btnBuildBill.IsEnabled = this.BillState == TBillState.bsPass && this.BillModifyState == TBillModifyState.bsNone && this.BillState == TBillState.bsPass;
            this.Form.btnCopyBill.IsEnabled = ExtendFuc.In(this.BillState, TBillState.bsPass, TBillState.bsSave, TBillState.bsDisAllow, TBillState.bsForceOver, TBillState.bsEnd) && this.BillModifyState == TBillModifyState.bsNone && this.PowerDetail.Detail[FuncDetailPowers.BSE_TRADE_BILL_BUY_ORDER_COPY];

            // The audit button is shown only when auditing is used; audit needs a saved or
            // disallowed bill, unaudit a passed or disallowed one, and re-audit any of those
            // three, each with nothing being edited and no end state.
            if (BillUseAuditing)
            {
                this.Form.btnAuditing.IsVisible = true;
                this.Form.btnAuditing.IsEnabled = true;
                this.Form.btnAuditing.MainBtnEnable = this.BillModifyState == TBillModifyState.bsNone && (this.BillState == TBillState.bsSave || this.BillState == TBillState.bsDisAllow) && !FBills.isEndState;
                this.Form.meAuditBill.IsEnabled = this.Form.btnAuditing.MainBtnEnable;
                this.Form.meUnAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.bsNone && (this.BillState == TBillState.bsPass || this.BillState == TBillState.bsDisAllow) && !FBills.isEndState;
                this.Form.meReAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.bsNone && ExtendFuc.In(this.BillState, TBillState.bsSave, TBillState.bsPass, TBillState.bsDisAllow) && !FBills.isEndState;
            }
            else
            {
                this.Form.btnAuditing.IsVisible = false;
            }

            // A non-draft bill whose loaded period is 0 disables modify, unaudit and re-audit,
            // whatever the branches above decided.
            if (this.BillOldBillInfo.obPeriod == 0 && this.BillState != TBillState.bsDrafting)
            {
                this.Form.btnModify.IsEnabled = false;
                this.Form.meUnAuditBill.IsEnabled = false;
                this.Form.meReAuditBill.IsEnabled = false;
            }

            // The last-year and rejected flags are applied last, so they override every enabling
            // set earlier in the method.
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !FIsLastYear;
            this.Form.btnAuditing.IsEnabled = this.Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meUnAuditBill.IsEnabled = this.Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meReAuditBill.IsEnabled = this.Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }
        /// <summary>
        /// Binds each header title property in FBills.BillTitles to its editor on this form,
        /// including the sixteen user-defined fields, so shared title logic reads and writes these
        /// controls.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            //自定义按钮块
            userDefinedBlock = this.Form.blkUserDefined;

            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_BIZ_DATE].Controls = this.Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_NUMBER].Controls = this.Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_BTYPE_ID].Controls = this.Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_DTYPE_ID].Controls = this.Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_ETYPE_ID].Controls = this.Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_KTYPE_ID].Controls = this.Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_SUMMARY].Controls = this.Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_GATHERING_DATE].Controls = this.Form.dtpGatheringDate;

            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED01].Controls = this.Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED02].Controls = this.Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED03].Controls = this.Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED04].Controls = this.Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED05].Controls = this.Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED06].Controls = this.Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED07].Controls = this.Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED08].Controls = this.Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED09].Controls = this.Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED10].Controls = this.Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED11].Controls = this.Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED12].Controls = this.Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED13].Controls = this.Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED14].Controls = this.Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED15].Controls = this.Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED16].Controls = this.Form.edtUserDefined16;

        }
        /// <summary>
        /// Adds the top image-button panel to the user-defined panel when one exists, otherwise to
        /// the form's first image-button bar.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null) userDefinedPanel.Items.Add(topImageBtnPanel);
            else this.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }
        /// <summary>
        /// After the base sets the titles, each of the sixteen user-defined editors takes its label
        /// from the display name configured for that title.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.BILLTITLE_NAME_USERDEFINED16].displayName;
        }

        #endregion

        #region 表格事件处理

        /// <summary>
        /// Builds nine context-menu items for the detail grid; each item's Tag is a TBillPopupItem
        /// that DoMainGridPopopMenuLoaded uses to enable or hide it.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.bpiPtype;
            // BeginGroup starts a new visual group, so the menu is split into product, row, fill
            // and stock sections.
            item.BeginGroup = true;
            item.Click += new System.EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.bpiPtype;
            item.Click += new System.EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.bpiAddRowUp;
            item.BeginGroup = true;
            item.Click += new System.EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.bpiAddRowDown;
            item.Click += new System.EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.bpiDeleteRow;
            item.Click += new System.EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.Tag = TBillPopupItem.bpiFillAll;
            item.BeginGroup = true;
            item.Click += new System.EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.bpiFillEmpty;
            item.Click += new System.EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.bpiClearAll;
            item.Click += new System.EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "当前库存";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiCurrGoodsStock;
            item.Click += new System.EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(item);
        }
        /// <summary>
        /// 菜单显示后，对菜单的显示、禁用、可见性进行设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs after the menu is shown; the base runs first and the rules here then override
            // its settings for the items tagged by this class.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.bpiPtype:
                            break;
                        case TBillPopupItem.bpiPtypePicture:
                            break;
                        case TBillPopupItem.bpiTaxRateConversion:
                            break;
                        case TBillPopupItem.bpiNumConversion:
                            break;
                        case TBillPopupItem.bpiAddRowUp:
                        case TBillPopupItem.bpiAddRowDown:
                        case TBillPopupItem.bpiDeleteRow:
                            // Inserting and deleting rows is disabled while the bill is only being
                            // viewed (BillModifyState bsNone).
                            item.IsEnabled = !(this.BillModifyState == TBillModifyState.bsNone);
                            break;

                        case TBillPopupItem.bpiFillAll:
                        case TBillPopupItem.bpiFillEmpty:
                        case TBillPopupItem.bpiClearAll:
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            // The fill items are hidden and disabled for a read-only focused
                            // column, in view mode, for basic columns, and for columns that
                            // BillFunction marks as hidden from filling.
                            if (this.Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bsNone || BillFunction.IsBasicColumn(this.Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(this.Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                        default: break;
                    }
                }
            }
        }

        #endregion

        #region 接口方法隐藏

        /// <summary>
        /// Loads a saved bill: the base runs first, then the header comes from the first ndxData
        /// record, the old-bill info, supplier and over flags are captured, the state is reset from
        /// the draft flag, and the details are handed to the XML builder, shown in the grid and
        /// given their auxiliary-unit values.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The header is the first record of ndxData, cast to HashObject.
            IHashObject ndx = (HashObject)billData.GetValue<IList>("ndxData")[0]; //取单据表头

            this.Form.edtBillDate.Text = ndx.GetValue<string>("date");
            this.Form.edtBillNumber.Text = ndx.GetValue<string>("number");
            // Each id is kept only when its full name is present; a record with an id but an empty
            // name loads as an empty editor.
            this.Form.edtBType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("bfullname")) ? "" : ndx.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            this.Form.edtEType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("efullname")) ? "" : ndx.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ndx.GetValue<string>("efullname");
            this.Form.edtDType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("dfullname")) ? "" : ndx.GetValue<string>("projectid");
            this.Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            this.Form.edtKType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("kfullname")) ? "" : ndx.GetValue<string>("ktypeid");
            this.Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            this.Form.edtSummary.Text = ndx.GetValue<string>("summary");
            // On a saved bill the delivery date comes from the todate key, whereas the build and
            // copy paths read gatheringdate.
            this.Form.dtpGatheringDate.Text = ndx.GetValue<string>("todate");
            LoadUserDefineData(ndx); //自定义数据
            // inputno is remembered in FBills so DisposeBillData can put it back on the record
            // when a bill that is not new, modified or drafting is saved.
            FBills.inputno = ndx.GetValue<string>("inputno"); //录入人员编号

            //审核字段
            this.Form.chkQMCheck.IsChecked = ndx.GetValue<int>("isqmcheck") == 1;
            // Audit level and the old-bill date, number, input name, period and timestamp are
            // captured here; SetButtonEnable checks the period and FormatBillXml sends the
            // timestamp.
            AuditLeveal = ndx.GetValue<int>("auditleveal");
            this.BillOldBillInfo.obDate = ndx.GetValue<string>("date");
            this.BillOldBillInfo.obNumber = ndx.GetValue<string>("number");
            this.BillOldBillInfo.obInputName = ndx.GetValue<string>("inputname");
            this.BillOldBillInfo.obPeriod = ndx.GetValue<int>("period");
            this.BillOldBillInfo.obTimeStamp = ndx.GetValue<int>("timestamp");

            // oldBtypeId starts as the loaded supplier, so DoBTypeSelected can tell whether the
            // supplier has changed.
            oldBtypeId = ndx.GetValue<string>("btypeid");
            FBillOverInfo.OrderOver = ndx.GetValue<bool>("orderover");
            FBillOverInfo.UserOver = ndx.GetValue<bool>("userover");
            // The state is reset from the draft flag before the details are loaded, and the same
            // flag is passed to AfterLoadBill at the end.
            ReSetBillState(ndx.GetValue<int>("draft"));

            IList details = billData.GetValue<IList>("details"); //取明细数据
            // The raw details are given to the XML builder before the grid shows them.
            FBillXml.SetBackDetailData(new IList[] { details });
            this.Form.MainGrid.Refresh(details);

            // RefreshGridData recomputes the auxiliary-unit columns of every loaded product row
            // before AfterLoadBill runs.
            RefreshGridData();
            AfterLoadBill(ndx.GetValue<int>("draft"));
        }

        #endregion

        /// <summary>
        /// 刷新表格中各行的辅单位数据
        /// </summary>
        private void RefreshGridData()
        {
            // Walks every record, skips rows without a product, runs ResetUnit on the rest and
            // writes each row back in place.
            for (int nRow = 0; nRow < this.Form.MainGrid.RecordCount; nRow++)
            {
                IHashObject rowData = this.Form.MainGrid.GetRowData(nRow);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcPtypeId].szDataBaseName)))
                    continue;

                ResetUnit(this.Form.MainGrid, rowData); // 处理辅单位
                this.Form.MainGrid.ModifyRowData(nRow, rowData, true);
            }
        }
        /// <summary>
        /// Passes the current state and the concurrency timestamp to the XML builder: a draft sends
        /// timestamp 0, any other state sends the timestamp captured when the bill was loaded.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            if (BillState != TBillState.bsDrafting)
                FBillXml.TimeStamp = this.BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The serial information is loaded for the same bill data and formatted together with
            // it.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }
        /// <summary>
        /// Prepares the bill for saving: fills header fields the base leaves open, then for each
        /// detail sets links and its warehouse, converts auxiliary-unit quantities and prices to
        /// the base unit, rounds every amount and fills a missing delivery date from the header.
        /// Finally it may copy a common warehouse into an empty header warehouse.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData detailData = base.DisposeBillData(billData);
            // The period is the month of the bill date, 1 to 12.
            detailData.period = detailData.billdate.Month;
            // For bills not being added, modified or drafted, the input person's number loaded
            // with the bill is restored.
            if (BillState != TBillState.bsAdd && BillState != TBillState.bsModify && BillState != TBillState.bsDrafting)
                detailData.inputno = FBills.inputno;
            // The header total is the grid's tax-inclusive sum, which reports read from the
            // header.
            detailData.total = SumTaxTotal; //报表需要取表头合计
            detailData.attach = 1;
            string ktypeid = "";
            string kfullname = "";
            int bEmptyIndex = 0;
            int bRecCount = 0;
            // True when the grid has its own warehouse column, in which case each row may keep its
            // own warehouse.
            bool bCanChangeKtype = BillFunction.CheckKtypeColExists(this.Form.MainGrid);
            foreach (BillDetail data in billData.Details)
            {
                bRecCount++;
                // custom5 records the row's 1-based position, so the third detail stores "3".
                data.custom5 = bRecCount.ToString(); //记录订单明细序号
                data.btypeid = detailData.btypeid; //供应商
                // A row keeps its own warehouse when the grid has a warehouse column or nothing is
                // being edited; otherwise it takes the header warehouse, and in both cases an
                // empty one falls back to the header.
                data.ktypeid = bCanChangeKtype || this.BillModifyState == TBillModifyState.bsNone ? data.ktypeid : detailData.ktypeid;
                data.ktypeid = data.ktypeid.Equals(string.Empty) ? detailData.ktypeid : data.ktypeid;
                data.usedtype = 1;
                data.groupId = 0;

                // A unitrate1 of 0 is treated as 1, so unit-2 rows are not divided by zero.
                data.unitrate1 = data.unitrate1 == 0 ? 1 : data.unitrate1;
                // The prices as entered are kept in the _unit fields before the conversion below
                // rewrites price, discountprice and taxprice.
                data.price_unit = data.price;
                data.discountprice_unit = data.discountprice;
                data.taxprice_unit = data.taxprice;
                if (BillState == TBillState.bsDrafting)
                    data.dlyorder = 0;
                // Unit 2 rows are converted with unitrate1: quantity is multiplied and prices
                // divided, so 2 units at rate 12 and price 120 become 24 base units at 10.
                // costprice is replaced only when the converted value is above 0.00001.
                if (data.unit == 2)
                {
                    data.qty = Func.ToQty(data.qty) * data.unitrate1;
                    data.price = data.price / data.unitrate1;
                    data.discountprice = data.discountprice / data.unitrate1;
                    data.taxprice = data.taxprice / data.unitrate1;
                    double decPrice = data.costprice / data.unitrate1;
                    if (decPrice > 0.00001) data.costprice = decPrice;
                }
                else if (data.unit == 3)
                {
                    // Unit 3 rows are converted the same way with unitrate2.
                    data.qty = Func.ToQty(data.qty) * data.unitrate2;
                    data.price = data.price / data.unitrate2;
                    data.discountprice = data.discountprice / data.unitrate2;
                    data.taxprice = data.taxprice / data.unitrate2;
                    double decPrice = data.costprice / data.unitrate2;
                    if (decPrice > 0.00001) data.costprice = decPrice;
                }

                // Rows without a warehouse are counted, and the first row that has one supplies
                // the candidate warehouse for the header.
                if (data.ktypeid.Equals(string.Empty)) bEmptyIndex++;
                else if (ktypeid.Equals(string.Empty))
                {
                    ktypeid = data.ktypeid;
                    kfullname = data.kfullname;
                }

                // qty is finally set from baseqty, so the stored quantity is the grid's base
                // quantity after rounding; the converted value above is replaced.
                data.qty = Func.ToQty(data.baseqty);
                data.fzqty = Func.ToQty(data.fzqty);
                data.fzqty2 = Func.ToQty(data.fzqty2);

                data.toqty = Func.ToQty(data.toqty);
                data.total = Func.ToTotal(data.total);
                data.discounttotal = Func.ToTotal(data.discounttotal);
                data.taxtotal = Func.ToTotal(data.taxtotal);
                data.tax_total = Func.ToTotal(data.tax_total);
                data.costtotal = Func.ToTotal(data.costtotal);
                data.invoicetotal = Func.ToTotal(data.invoicetotal);
                data.vchtotal = Func.ToTotal(data.vchtotal);
                data.gatheringtotal = Func.ToTotal(data.gatheringtotal);
                data.freedom14 = Func.ToNumFreeDom(data.freedom14);
                data.freedom15 = Func.ToNumFreeDom(data.freedom15);
                data.freedom16 = Func.ToNumFreeDom(data.freedom16);

                //动态单价处理
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Bill types listed in DynamicPriceBitVchtypes round all six prices with
                    // ToTaxPrice; other types use ToPrice.
                    data.price = Func.ToTaxPrice(data.price);
                    data.discountprice = Func.ToTaxPrice(data.discountprice);
                    data.taxprice = Func.ToTaxPrice(data.taxprice);
                    data.price_unit = Func.ToTaxPrice(data.price_unit);
                    data.discountprice_unit = Func.ToTaxPrice(data.discountprice_unit);
                    data.taxprice_unit = Func.ToTaxPrice(data.taxprice_unit);
                }
                else
                {
                    data.price = Func.ToPrice(data.price);
                    data.discountprice = Func.ToPrice(data.discountprice);
                    data.taxprice = Func.ToPrice(data.taxprice);
                    data.price_unit = Func.ToPrice(data.price_unit);
                    data.discountprice_unit = Func.ToPrice(data.discountprice_unit);
                    data.taxprice_unit = Func.ToPrice(data.taxprice_unit);
                }
                //明细交货日期为空时取单据的交货日期
                if (string.IsNullOrEmpty(data.todate)) data.todate = detailData.gatheringdate;
            }

            // When the header warehouse is empty, no row lacks a warehouse and one was found, the
            // header takes the first row's warehouse: rows A, A, B give A.
            if ((detailData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(this.Form.edtKType.Text)) && bEmptyIndex == 0 && !string.IsNullOrEmpty(ktypeid))
            {
                this.Form.edtKType.Value = ktypeid;
                this.Form.edtKType.Text = kfullname;
                detailData.ktypeid = ktypeid;
            }
            return detailData;
        }

        /// <summary>
        /// Supplier id remembered when the supplier selector opens (or when a bill is loaded) and
        /// cleared by ClearBillData; DoBTypeSelected compares the new supplier against it.
        /// </summary>
        private string oldBtypeId = "";

        /// <summary>
        /// After the base setup, the product column selection is handled by an order-specific grid
        /// selector built on this grid, FBills and the form.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            BillBuyOrderGridSelector gridSelector = new BillBuyOrderGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, this.Form);
            gridSelector.DoPtypColumnSelected(sender);
        }
        /// <summary>
        /// Prepares the selector parameters before the product or other selector opens: the option
        /// list, bill type, date, warehouse, supplier and any typed filter text.
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // On product code or name columns, an empty row may create or update products and use
            // bill prices; a row that already holds a product only gets no-quantity mode. Both
            // then exclude warehouse and supplier-supply filtering.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SpNewAndUpdate, BaseSelectOption.SpNoQty, BaseSelectOption.SpBillPrice };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SpNoQty };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SpNoHasKtypeid);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SpNoHasBtypeSupply);
            }
            else column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SpNoQty };

            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's own warehouse is used only when the grid has a warehouse column and the
            // row has one; otherwise the header warehouse is used.
            column.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(this.Form.MainGrid) && rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = this.Form.edtBType.Value;
            // The typed text is sent as a filter only when the user actually changed it, so
            // opening the selector on an untouched cell shows everything.
            column.SelectorPageParams["filterStr"] =  e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        /// <summary>
        /// Cancels the cell edit whenever ColumnCanModify rejects the column for this row.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grd = (XWGrid)sender;
            string column = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;
            // grd and column are read but only ColumnCanModify decides the outcome.
            if (!this.ColumnCanModify(e.Column, e.RowIndex, data)) e.Cancel = true;
        }
        /// <summary>
        /// Decides per column and row whether a cell is editable: the base must allow it, only the
        /// product and warehouse columns are editable before a product is chosen, auxiliary
        /// quantities follow BillFunction's checks, and batch or custom columns need the product's
        /// matching manage flag.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            // Without a product id, every column except product code and name and warehouse code
            // and name is locked.
            string dataField = column.DataField;
            //未选存货时只有存货和仓库列可以编辑
            if (dataField != "pusercode" && dataField != "pfullname" && dataField != "kusercode" && dataField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return false;
            }
            // The two auxiliary quantity columns are checked by BillFunction against the grid and
            // row.
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcFzQty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(this.Form.MainGrid, data)) return false;
            }
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcFzQty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(this.Form.MainGrid, data)) return false;
            }

            // Batch number, production date and expiry date are editable only for products whose
            // manageblockno is non-zero; the custom columns likewise need their managecustom flag,
            // with a missing flag read as 0.
            if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcBlockNo].szDataBaseName)
                || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcProDate].szDataBaseName)
                || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcValidDate].szDataBaseName))
                && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcManageBlockNo].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcManageCustom1].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcManageCustom2].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcManageCustom3].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcManageCustom4].szDataBaseName, 0) == 0)
                return false;
            return true;
        }
        /// <summary>
        /// Handles a selector column's text being changed or cleared. The isSelector flag skips
        /// exactly one change and is reset here, so the next change is handled normally.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            if (isSelector)
            {
                isSelector = false;
                return;
            }

            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            IHashObject rowData;
            // Only clearing is handled here: when a selector cell is emptied, the id behind it is
            // cleared too.
            switch (column.DataField)
            {
                // Clearing the product code or name of a row that had a product clears the whole
                // row.
                case "pusercode":
                case "pfullname":
                    //清空存货时清空整行
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))
                        && string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        grid.ModifySelectedRowData(null);
                    break;
                case "kusercode":
                case "kfullname":
                    // Clearing the warehouse wipes its id, code and name; a row left without a
                    // product is cleared entirely, otherwise it is written back.
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid"))) break;
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField))) break;
                    rowData = grid.SelectedRowData;
                    rowData["ktypeid"] = "";
                    rowData["kusercode"] = "";
                    rowData["kfullname"] = "";
                    if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                        grid.ModifySelectedRowData(null);
                    else
                        grid.ModifySelectedRowData(rowData);
                    break;
                // Clearing the first or second custom column wipes its id and name only when an id
                // was set.
                case "ct1fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid"))
                        && string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        rowData = grid.SelectedRowData;
                        rowData["ftypeid"] = "";
                        rowData["ct1fullname"] = "";
                        grid.ModifySelectedRowData(rowData);
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid"))
                        && string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        rowData = grid.SelectedRowData;
                        rowData["stypeid"] = "";
                        rowData["ct2fullname"] = "";
                        grid.ModifySelectedRowData(rowData);
                    }
                    break;
            }
        }
        /// <summary>
        /// Opens the template chooser, and for each chosen template fetches its details scaled by
        /// the requested quantity, prices each line for this supplier, warehouse and date, appends
        /// the rows and runs the quantity calculations. The grid is cleared before the new rows are
        /// added.
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {
            CallTemplateAction callTemplateAction = new CallTemplateAction();
            IHashObject param = new HashObject();
            // The template query is sent with fixed parameters and empty filters.
            param["lMode"] = 0;
            param["VchType"] = 140;
            param["ModeNum"] = "";
            param["ModeNam"] = "";
            param["PTypeId"] = "";
            param["Comment"] = "";
            param["Custom3"] = 0;
            callTemplateAction.PageParams = param;

            callTemplateAction.Form.Height = 500;
            callTemplateAction.Form.Width = 760;
            callTemplateAction.Form.ShowModal();

            // The rows are only built when the chooser raises OnSelected with its result list.
            callTemplateAction.OnSelected += delegate(IHashObjectList resultList)
            {
                //按模板和生成数量取明细，并按价格参数取单价
                this.Form.MainGrid.Clear();
                // Each result carries a template id and a generation quantity; the template's
                // lines are fetched from the service for each one.
                foreach (IHashObject item in resultList)
                {
                    // tmpqty is the multiplier applied to every template line quantity.
                    double tmpqty = item.GetValue<double>("dNewQty");
                    double newqty = 0;
                    IList details = Service.GetTemplateList(FBills.vchtype, this.Form.edtBillDate.Text, this.Form.edtKType.Value.ToString(), tmpqty, item.GetValue<int>("nID"), this.Form.edtBType.Value.ToString());
                    foreach (object curr in details)
                    {
                        HashObject detailRec = curr as HashObject;
                        IHashObject insobj = new HashObject();


                        // Price lookup parameters: this bill's type, procedure, date, supplier and
                        // warehouse, the line's product and tax rate, no discount (1) and empty
                        // custom and batch values.
                        TBillPtypePriceParam billptypeparam = new TBillPtypePriceParam();
                        billptypeparam.VchType = FBills.vchtype;
                        billptypeparam.ProcName = FBills.BillPtypePriceProcName;
                        billptypeparam.BillDate = this.Form.edtBillDate.Text;
                        billptypeparam.BtypeId = this.Form.edtBType.Value.ToString();
                        billptypeparam.KtypeId = this.Form.edtKType.Value.ToString();

                        billptypeparam.PtypeId = detailRec.GetValue<string>("ptypeid");
                        billptypeparam.Custom1 = "";
                        billptypeparam.Custom2 = "";
                        billptypeparam.Custom3 = "";
                        billptypeparam.Custom4 = "";
                        billptypeparam.BlockNo = "";
                        billptypeparam.ProDate = "";
                        billptypeparam.Discount = 1;
                        billptypeparam.TaxRate = detailRec.GetValue<double>("tax", 0);
                        // The scaled quantity is multiplier × line quantity, e.g. 5 × 2 = 10;
                        // CheckError raises its error when the magnitude exceeds 100,000,000.
                        billptypeparam.Qty = tmpqty * detailRec.GetValue<double>("qty");
                        UIUtils.CheckError(Math.Abs(billptypeparam.Qty) > 100000000, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");

                        // Prices are requested for the base unit (1), and the row below is also
                        // set to unit 1.
                        billptypeparam.BillUnit = 1; //基本单位    
                        // The looked-up price, discount and tax rate overwrite the template line's
                        // own values before the row is built from it.
                        TBillPtypePriceInfo result = new CommonClient.Bills.BillSelector.DataBaseSelector().GetBillPtypePrice(this.FBills, billptypeparam);
                        detailRec["price"] = result.Price;
                        detailRec["discount"] = result.Discount;
                        detailRec["tax"] = result.TaxRate;
                        // newqty is the absolute, ToQty-rounded scaled quantity, so a negative
                        // template quantity enters the grid as a positive one.
                        newqty = Math.Abs(Func.ToQty(tmpqty * detailRec.GetValue<double>("qty")));
                        if (newqty < -100000000 || newqty > 100000000)
                        {
                            this.Form.MainGrid.Clear();
                            this.Form.MainGrid.SelectedRowIndex = 0;
                            UIUtils.CheckError(true, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }

                        insobj["ptypeid"] = detailRec.GetValue<string>("ptypeid");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcunit1].szDataBaseName] = detailRec.GetValue<string>("unit");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcBaseUnit].szDataBaseName] = detailRec.GetValue<string>("unit");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcunitfz].szDataBaseName] = detailRec.GetValue<string>("unitfz");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcunit2].szDataBaseName] = detailRec.GetValue<string>("unit2");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcunit3].szDataBaseName] = detailRec.GetValue<string>("unit3");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcunitrate1].szDataBaseName] = detailRec.GetValue<double>("unitrate1");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcunitrate2].szDataBaseName] = detailRec.GetValue<double>("unitrate2");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcCostMode].szDataBaseName] = detailRec.GetValue<int>("costmode");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcPstandard].szDataBaseName] = detailRec.GetValue<string>("standard");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcPtype].szDataBaseName] = detailRec.GetValue<string>("type");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcPbarcode].szDataBaseName] = detailRec.GetValue<string>("barcode");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcUnit].szDataBaseName] = 1;
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName] = detailRec.GetValue<double>("tax", 0);
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcDiscount].szDataBaseName] = detailRec.GetValue<double>("discount", 0);
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcManageBlockNo].szDataBaseName] = detailRec.GetValue<int>("manageblockno");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcManageCustom1].szDataBaseName] = detailRec.GetValue<int>("managecustom1");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcManageCustom2].szDataBaseName] = detailRec.GetValue<int>("managecustom2");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcManageCustom3].szDataBaseName] = detailRec.GetValue<int>("managecustom3");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcManageCustom4].szDataBaseName] = detailRec.GetValue<int>("managecustom4");
                        insobj["pusercode"] = detailRec.GetValue<string>("usercode");
                        insobj["pfullname"] = detailRec.GetValue<string>("fullname");
                        insobj["parea"] = detailRec.GetValue<string>("area");
                        insobj["pname"] = detailRec.GetValue<string>("pname");
                        insobj["pnamepy"] = detailRec.GetValue<string>("pnamepy");
                        insobj["psafedaycount"] = detailRec.GetValue<string>("safedaycount");
                        insobj["pcomment"] = detailRec.GetValue<string>("pcomment");
                        insobj["punitother"] = detailRec.GetValue<string>("unitother");
                        insobj["pbrandtypename"] = detailRec.GetValue<string>("pbrandtypename");
                        insobj["pcostmode"] = detailRec.GetValue<string>("pcostmode");

                        // The warehouse comes from GetAutoDefaultKtype for the product and header
                        // warehouse, and its code and name from the locally cached stock list.
                        insobj["ktypeid"] = this.GetAutoDefaultKtype("", detailRec.GetValue<string>("ptypeid"), this.Form.edtKType.Value.ToString(), "");
                        insobj["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", insobj.GetValue<string>("ktypeid"));
                        insobj["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", insobj.GetValue<string>("ktypeid"));
                        // Retail price, discount and price are set last as decimals, overwriting
                        // the discount value written a few lines above.
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcLsPrice].szDataBaseName] = detailRec.GetValue<decimal>("retailprice");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcDiscount].szDataBaseName] = detailRec.GetValue<decimal>("discount");
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName] = detailRec.GetValue<decimal>("price");
                        // The clone is taken before the quantity is set, so the quantity
                        // calculation receives the row without its quantity as its old data.
                        IHashObject insobjclone = insobj.Clone(); //此处克隆备用方法参数

                        // The row is appended, then the quantity-column calculation and the grid
                        // formulas run twice on the selected row, once with true and once with
                        // false.
                        insobj[FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName] = Math.Abs(newqty);
                        this.Form.MainGrid.AppendRowData(insobj);
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridQtyColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName), null, -1, true, insobjclone);
                        this.CalcGridFormula(this.Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName, this.Form.MainGrid.SelectedRowIndex, true);
                        this.CalcGridFormula(this.Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName, this.Form.MainGrid.SelectedRowIndex, false);
                    }
                }
                // Supplier product codes are refreshed once, after all templates have been added.
                RefreshBtypeOtherCode(billMainGrid);
            };
        }
        /// <summary>
        /// Loads requisition lines into this order: a query dialog picks conditions, a requisition
        /// selector picks lines, the service loads them, a hook adjusts the data, and
        /// LoadBillDataFromOther fills the grid.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            //调用购货申请的查询
            ClientCommonLibrary.Common.TBasicParams basicParams = new ClientCommonLibrary.Common.TBasicParams();
            // The query conditions carry the header's MType value, or an empty string when none is
            // set.
            basicParams.MTypeId = string.IsNullOrEmpty(this.Form.edtMType.Value.ToString()) ? "" : this.Form.edtMType.Value.ToString();
            CommonClient.Common.ReportQueryCondition report = new CommonClient.Common.ReportQueryCondition(basicParams);
            BaseQueryFormAction queryform = new BaseQueryFormAction(report.CondSelectRequsition());
            queryform.Form.ShowModal();

            queryform.Form.Ok += delegate(object sen, System.ComponentModel.CancelEventArgs ee)
            {
                // When the query is confirmed the selector is told to list requisitions (142) for
                // this bill type as destination.
                queryform.Form.PageParams["vchtype"] = 142; //购货申请
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                SelectBillBuyRequsitionAction selector = new SelectBillBuyRequsitionAction();
                selector.PageParams = queryform.Form.PageParams;
                selector.Form.ShowModal();
                selector.OnSelected += new ClientCommonLibrary.Common.BillSelectedEventHandler(delegate(Carpa.Collections.HashObject result)
                {
                    string SourceVchCode = result.GetValue<string>("VchCode");
                    string SelectList = result.GetValue<string>("SelectList");
                    // Nothing is loaded unless both the source bill code and the selected line
                    // list are present.
                    if (string.IsNullOrEmpty(SourceVchCode) || string.IsNullOrEmpty(SelectList))
                        return;
                    // The service calls back asynchronously with the loaded rows; the hook runs on
                    // them before they reach the grid.
                    this.Service.LoadOtherBillData(SourceVchCode, SelectList, delegate(IList loadresult)
                    {
                        //数据挂钩，主要用于重设打开单据的部分参数，比如交货日期、发票日期
                        ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(142, FBills.vchtype, 0, null, loadresult);
                        LoadBillDataFromOther(loadresult);
                    });
                });
            };
        }
        /// <summary>
        /// Like BuyRequsitonToBuyOrder, but the header is taken from the first product row, the tax
        /// rate from each row's own tax key rather than the service, and only BillModifyState is
        /// set, leaving BillState unchanged.
        /// </summary>
        private void LoadBillDataFromOther(IList detailData)
        {
            this.Form.MainGrid.Refresh(detailData);
            string billName = GlobalStaticParams.GetBillName(142); //142购货申请
            // The header is filled from the first row with a product; hasSetHeadInfo stops later
            // rows overwriting it.
            bool hasSetHeadInfo = false;
            int nRow = 0;
            while (nRow <= this.Form.MainGrid.RecordCount - 1)
            {
                IHashObject rowData = this.Form.MainGrid.GetRowData(nRow);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcPtypeId].szDataBaseName)))
                {
                    nRow = nRow + 1;
                    continue;
                }

                if (!hasSetHeadInfo)
                {
                    this.Form.edtEType.Value = rowData.GetValue<string>("etypeid");
                    this.Form.edtEType.Text = rowData.GetValue<string>("efullname");
                    this.Form.edtDType.Value = rowData.GetValue<string>("projectid");
                    this.Form.edtDType.Text = rowData.GetValue<string>("dfullname");
                    this.Form.edtSummary.Text = rowData.GetValue<string>("summary");

                    LoadUserDefineData(rowData);
                    hasSetHeadInfo = true;
                }
                // Without a supplier on the header, each row's supplier product code is blanked.
                if (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()))
                    rowData["btypeothercode"] = "";
                double qty = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName);
                if (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName).Equals(string.Empty))
                    rowData[FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName] = billName + "：" + rowData.GetValue<string>("number");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcDiscount].szDataBaseName] = 1;
                rowData[FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName);
                rowData[FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName);
                // Here the rate comes from the loaded row's tax key, so a row without one gets
                // rate 0 and falls into the zero-tax branch below.
                rowData[FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName] = rowData.GetValue<double>("tax"); //含税单价=(1+增值税率）*折扣单价       
                rowData[FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = Func.ToTaxPrice((1 + rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName) / 100) * rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName));
                rowData[FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName] = Func.ToTotal(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName) * (rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName) / 100));
                rowData[FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = Func.ToTotal(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName) * (1 + rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName) / 100));
                // Tax price is re-derived as tax_total / qty when qty is non-zero, e.g. 226 / 20 =
                // 11.3.
                qty = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName);
                if (qty != 0)
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName) / qty; //含税单价=价税合计数/数量						
                }
                if (BasicFun.IsZero(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTax].szDataBaseName)) || BasicFun.IsZero(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName)))
                {
                    //税率或税额为零时，含税单价取单价，价税合计取金额
                    rowData[FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = rowData[FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName];
                    rowData[FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = rowData[FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName];
                }

                // Line number and the three carried quantities are reset, so every line starts
                // fully open on the new order.
                rowData[FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = 0;
                rowData["toqty"] = 0;
                rowData["toqty2"] = 0;
                rowData["toqty3"] = 0;
                ResetUnit(this.Form.MainGrid, rowData); //处理辅单位
                this.Form.MainGrid.ModifyRowData(nRow, rowData, true);
                nRow = nRow + 1;
            }
            ResetBillFreedomField();
            // BillModifyState becomes bsAdd so the rows can be saved as a new order.
            BillModifyState = TBillModifyState.bsAdd;
        }
        /// <summary>
        /// Force-closes a passed order: it refuses on a query account or an order already
        /// force-closed or completed, asks for confirmation, calls the service and on success
        /// switches the state to bsForceOver.
        /// </summary>
        internal void DobtnForceClose(object sender, EventArgs e)
        {
            // CheckError raises its error when the condition is true, so a non-formal (query)
            // account stops here before any confirmation.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            UIUtils.CheckError(BillState == TBillState.bsForceOver, "订单已中止执行。");
            UIUtils.CheckError(BillState == TBillState.bsEnd, "订单已完成。");
            MessageBox.ConfirmOk("请你确认是否中止当前订单？", () =>
            {
                // The service reports success as a bool; on false nothing changes and no message
                // is shown.
                this.Service.UserFinishOrder(FBills.vchcode, delegate(bool result)
                {
                    if (result)
                    {
                        MessageBox.Show(string.Format("中止订单【{0}】成功。", this.Form.edtBillNumber.Text), () =>
                        {
                            // The state changes inside the success message's callback, so the form
                            // reflects it only after that message.
                            BillState = TBillState.bsForceOver;
                        });
                    }
                });
            });
        }
        /// <summary>
        /// Opens the batch-stock selector for a product row and writes the chosen batches back. One
        /// selection fills the current row; with several, a batch matching an existing row updates
        /// that row's quantity, the first unmatched batch fills the current row and each further
        /// one is inserted as a new row below it.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Nothing happens in view mode, on a row without a product, or for a product not
            // managed by batch.
            if (BillModifyState == TBillModifyState.bsNone) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.bcManageBlockNo].szDataBaseName) == 0) return;

            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            // The row's own warehouse is used when the grid has a warehouse column and the row has
            // one; otherwise the header warehouse.
            string ktypeid = this.Form.edtKType.Value.ToString();
            if (BillFunction.CheckKtypeColExists(AGrid))
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            // The selector is asked for batch style with the product, warehouse, custom values,
            // real bill type, date and the row's base quantity.
            IHashObject param = new HashObject();
            param["style"] = TSelectPStyle.spBlockNo;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcPtypeId].szDataBaseName);
            param["ktypeid"] = ktypeid;
            param["btypeid"] = "";
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcCustom1].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcCustom2].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");
            param["custom4"] = data.GetValue<string>("c4typeid", "");
            param["pstypeid"] = "";
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;
            param["qty"] = data.GetValue<double>("baseqty", 0);

            StocksGoodsAction stocksGoods = new StocksGoodsAction();
            stocksGoods.PageParams = param;
            stocksGoods.Form.ShowModal();
            // All changes happen in this callback, which fires once the user confirms a selection.
            stocksGoods.OnSelected += delegate(HiddenField result)
            {
                HashObjectList selected = (HashObjectList)result.Value;
                string baseQtyField = AGrid.CMVchNumbers[TBillColumnNumField.bcBaseQty].szDataBaseName;
                string blockNoField = AGrid.CMVchNumbers[TBillColumnNumField.bcBlockNo].szDataBaseName;
                string proDateField = AGrid.CMVchNumbers[TBillColumnNumField.bcProDate].szDataBaseName;
                IHashObject oldData;
                Column qtyColumn;
                ColumnChangeEventArgs args;

                // A single batch always goes to the current row: warehouse and custom values,
                // batch, production date, and the entered quantity when it is above 0.00001.
                if (selected.Count == 1)
                {
                    IHashObject item = selected[0];
                    // SetBlockNoTypeInfo copies the warehouse and custom ids before the batch
                    // fields are set.
                    SetBlockNoTypeInfo(AGrid, data, item);
                    data[blockNoField] = item.GetValue<string>("blockno");
                    data[proDateField] = item.GetValue<string>("prodate");
                    SetProduceDate(AGrid, data);
                    AGrid.ModifySelectedRowData(data);
                    // The base-quantity change handler runs only when the entered quantity
                    // actually differs from the old one.
                    if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                    {
                        oldData = data.Clone();
                        data[baseQtyField] = item.GetValue<double>("inputqty");
                        qtyColumn = AGrid.FindColumn(baseQtyField);
                        if (data.GetValue<double>(qtyColumn.DataField) != oldData.GetValue<double>(qtyColumn.DataField))
                        {
                            args = new ColumnChangeEventArgs(data, ARow, qtyColumn, data.GetValue<double>(qtyColumn.DataField), oldData.GetValue<double>(qtyColumn.DataField));
                            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(qtyColumn, args, -1, true, oldData);
                        }
                    }
                    // Formulas then run for the base quantity (only when a quantity was entered),
                    // the batch number and the production date.
                    if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, baseQtyField, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, blockNoField, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, proDateField, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Each selected batch is first matched against existing rows before deciding
                    // where it goes.
                    for (int i = 0; i < selected.Count; i++)
                    {
                        bool found = false;
                        // The new-row template is a copy of the clicked row with its line number
                        // zeroed, so inserted rows keep the product and other fields.
                        IHashObject newRow = data.Clone();
                        newRow["dlyorder"] = 0;
                        IHashObject item = selected[i];
                        // The match key is product, warehouse and the four custom ids taken from
                        // the selection.
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = item.GetValue<string>("ptypeid", "");
                        blockInfo.KtypeId = item.GetValue<string>("ktypeid", "");
                        blockInfo.UserDefined01 = item.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = item.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = item.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = item.GetValue<string>("c4typeid", "");

                        //相同存货、仓库、自定义项和批号的行直接更新数量
                        for (int row = 0; row <= AGrid.RecordCount - 1; row++)
                        {
                            IHashObject rowData = AGrid.GetRowData(row);
                            if (rowData == null) continue;

                            string rowPtypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcPtypeId].szDataBaseName, "");
                            string rowKtypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcKtypeid].szDataBaseName, "");
                            // A row without its own warehouse is compared using the header
                            // warehouse.
                            if (string.IsNullOrEmpty(rowKtypeId)) rowKtypeId = this.Form.edtKType.Value.ToString();
                            string rowBlockNo = rowData.GetValue<string>(blockNoField, "");
                            string rowProDate = rowData.GetValue<string>(proDateField, "");
                            string rowCustom1 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcCustom1].szDataBaseName, "");
                            string rowCustom2 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcCustom2].szDataBaseName, "");
                            string rowCustom3 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcCustom3].szDataBaseName, "");
                            string rowCustom4 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcCustom4].szDataBaseName, "");
                            // A row matches only when product, warehouse, all four custom ids,
                            // batch number and production date are equal; an empty production date
                            // compares as "".
                            if (blockInfo.PtypeId.Equals(rowPtypeId) && blockInfo.KtypeId.Equals(rowKtypeId)
                                && blockInfo.UserDefined01.Equals(rowCustom1) && blockInfo.UserDefined02.Equals(rowCustom2)
                                && blockInfo.UserDefined03.Equals(rowCustom3) && blockInfo.UserDefined04.Equals(rowCustom4)
                                && item.GetValue<string>("blockno").Equals(rowBlockNo)
                                && item.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(rowProDate) ? "" : rowProDate))
                            {
                                oldData = rowData.Clone();
                                // On a match only the quantity is updated, and only when the
                                // entered quantity is above 0.00001.
                                if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[baseQtyField] = item.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(row, rowData, true);
                                qtyColumn = AGrid.FindColumn(baseQtyField);
                                if (rowData.GetValue<double>(qtyColumn.DataField) != oldData.GetValue<double>(qtyColumn.DataField))
                                {
                                    args = new ColumnChangeEventArgs(rowData, row, qtyColumn, rowData.GetValue<double>(qtyColumn.DataField), oldData.GetValue<double>(qtyColumn.DataField));
                                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(qtyColumn, args, row, true, oldData);
                                }
                                if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, baseQtyField, row, false);
                                found = true;
                                // When the matching row is the clicked row itself, it counts as
                                // already filled, so later batches go into new rows.
                                if (row == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }

                        // A matched batch adds no row.
                        if (found) continue;

                        if (!hasRefreshSelectRow)
                        {
                            //先填充当前选中行
                            IHashObject selectData = AGrid.GetRowData(selectRow);
                            // The first unmatched batch overwrites the clicked row's batch, date,
                            // warehouse and custom values and is then marked as filled.
                            selectData[blockNoField] = item.GetValue<string>("blockno");
                            selectData[proDateField] = item.GetValue<string>("prodate");
                            SetProduceDate(AGrid, selectData);
                            SetBlockNoTypeInfo(AGrid, selectData, item);
                            oldData = selectData.Clone();
                            if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                                selectData[baseQtyField] = item.GetValue<double>("inputqty");
                            AGrid.ModifyRowData(selectRow, selectData, true);
                            qtyColumn = AGrid.FindColumn(baseQtyField);
                            if (selectData.GetValue<double>(qtyColumn.DataField) != oldData.GetValue<double>(qtyColumn.DataField))
                            {
                                args = new ColumnChangeEventArgs(selectData, selectRow, qtyColumn, selectData.GetValue<double>(qtyColumn.DataField), oldData.GetValue<double>(qtyColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(qtyColumn, args, selectRow, true, oldData);
                            }
                            if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid, baseQtyField, selectRow, false);
                            CalcGridFormula(AGrid, blockNoField, selectRow, false);
                            CalcGridFormula(AGrid, proDateField, selectRow, false);
                            hasRefreshSelectRow = true;
                        }
                        else
                        {
                            //其余批号插入新行
                            SetBlockNoTypeInfo(AGrid, newRow, item);
                            // Inserted rows start with nothing carried out (toqty 0).
                            newRow[AGrid.CMVchNumbers[TBillColumnNumField.bcToQty].szDataBaseName] = 0;
                            newRow[blockNoField] = item.GetValue<string>("blockno");
                            newRow[proDateField] = item.GetValue<string>("prodate");
                            SetProduceDate(AGrid, newRow);
                            // The new row is inserted after AOldRow and then addressed as AOldRow +
                            // 1. AOldRow then advances, so each further batch goes below the
                            // previous one.
                            AGrid.InsertForceRowData(AOldRow, newRow);
                            oldData = newRow.Clone();
                            if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                                newRow[baseQtyField] = item.GetValue<double>("inputqty");
                            qtyColumn = AGrid.FindColumn(baseQtyField);
                            args = new ColumnChangeEventArgs(newRow, AOldRow + 1, qtyColumn, newRow.GetValue<double>(qtyColumn.DataField), oldData.GetValue<double>(qtyColumn.DataField));
                            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(qtyColumn, args, AOldRow + 1, true, oldData);
                            if (Math.Abs(item.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid, baseQtyField, AOldRow + 1, false);
                            CalcGridFormula(AGrid, blockNoField, AOldRow + 1, false);
                            CalcGridFormula(AGrid, proDateField, AOldRow + 1, false);
                            AOldRow++;
                        }
                    }
                }

                // Focus moves to the next editable column after the batch column when the caller
                // asked for it.
                if (ASelectNextCol)
                {
                    Column nextColumn = BlockNoFindNextEditColumn((XWGrid)AGrid, AGrid.FocusedColumn.DataField);
                    if (nextColumn != null) nextColumn.Focus();
                }
                // Any batch change marks the bill as being added.
                BillModifyState = TBillModifyState.bsAdd;
            };
        }
        /// <summary>
        /// 把批号选择结果中的仓库和自定义项写入行数据
        /// </summary>
        private void SetBlockNoTypeInfo(CMXWGrid grid, IHashObject target, IHashObject source)
        {
            // Copies the warehouse into the row only when the grid has a warehouse column, and
            // each custom id and name only when that custom column is configured on the grid.
            if (BillFunction.CheckKtypeColExists(grid))
            {
                target["ktypeid"] = source.GetValue<string>("ktypeid");
                target["kusercode"] = source.GetValue<string>("ktypeid_kusercode");
                target["kfullname"] = source.GetValue<string>("ktypeid_kfullname");
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.bcCustom1].szDataBaseName))
            {
                target["ftypeid"] = source.GetValue<string>("ftypeid");
                target["ct1fullname"] = source.GetValue<string>("ftypeid_ffullname");
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.bcCustom2].szDataBaseName))
            {
                target["stypeid"] = source.GetValue<string>("stypeid");
                target["ct2fullname"] = source.GetValue<string>("stypeid_sfullname");
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.bcCustom3].szDataBaseName))
                target["c3typeid"] = source.GetValue<string>("c3typeid");
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.bcCustom4].szDataBaseName))
                target["c4typeid"] = source.GetValue<string>("c4typeid");
        }
        /// <summary>
        /// Lets the user switch a row between units by double-clicking its base-unit cell; nothing
        /// happens in view mode, on a row without a product, or when the product has no second or
        /// third unit.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bsNone) return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The row is cloned before any change so the unit-change calculation can compare
            // against the old values.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            string baseUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcBaseUnit].szDataBaseName, "");
            string unit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcunit2].szDataBaseName, "");
            // && binds tighter than ||, so the method returns when the base unit is empty or when
            // both unit2 and unit3 are empty.
            string unit3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcunit3].szDataBaseName, "");
            //没有辅助单位时不需要选择单位
            if (baseUnit.Equals(string.Empty) || unit2.Equals(string.Empty) && unit3.Equals(string.Empty)) return;

            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction selectUnit = new SelectUnitAction();
            selectUnit.PageParams = param;
            selectUnit.Form.ShowModal();
            // The unit is only changed when the selector returns a different unit; a missing unit
            // on either side reads as 1.
            selectUnit.OnSelected += delegate(IHashObject result)
            {
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcUnit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                if (oldUnit != newUnit)
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
            };
        }
        /// <summary>
        /// Applies a unit change to the selected row: a near-zero quantity is normalised to exactly
        /// 0, the new unit is stored, the unit-column calculation runs against the old values, and
        /// the row is written back after AfterChangeUnit.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // Quantities below 0.0000001 in magnitude become exactly 0 in both qty and baseqty, so
            // tiny leftovers are not converted.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.bcBaseQty].szDataBaseName] = 0;
            }
            rowData["unit"] = newUnit;
            // The calculation is given the unit column and the pre-change clone, so it can tell
            // which unit the row came from.
            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcUnit].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(this.Form.MainGrid, rowData);
            this.Form.MainGrid.ModifySelectedRowData(rowData);
        }
        /// <summary>
        /// 在表格里，判断一行是否是空行
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="grid"></param>
        /// <param name="checkFocusColumn"></param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it does not exist or has no product id; checkFocusColumn
            // does not change the result.
            IHashObject data = grid.GetRowData(nRow);
            return (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcPtypeId].szDataBaseName)));
        }
        /// <summary>
        /// 计算单行的各项金额相关的字段
        /// </summary>
        /// <param name="nRow">需要自动计算的行号</param>
        /// <param name="column">来源列，如果是单行计算的话，就放 null 即可</param>
        /// <param name="e">列事件参数，如果是单行计算的话，就 null 即可</param>
        /// <param name="oldData">原始行列值，如果是单行计算的话，就 null 即可</param>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed in AllNoCalcVchTypes use the non-amount calculator for the row,
            // all others the full BillCalc row calculation; both receive the same arguments.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))  //不计算金额的单据类型
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        /// <summary>
        /// Builds an estimated stock-in bill (161) from this order; refused when the order is
        /// ticked for quality check.
        /// </summary>
        internal void DopmiToBillInStockClick(object sender, EventArgs e)
        {
            // CheckError raises when the box is ticked, so only orders without quality checking
            // reach the service call.
            UIUtils.CheckError(this.Form.chkQMCheck.IsChecked, "未勾选需要质检的订单才能生成估价入库单。");
            // The service loads this order's data shaped for the destination type, and the
            // callback prepares and launches the new bill.
            this.Service.LoadBuyOrderData(this.FBills.vchcode, this.FBills.vchtype, 161, delegate(IHashObject result)
            {
                // The first header record is tagged with this order as the real source before
                // every header's summary is prefixed.
                IList print = result.GetValue<IList>("ndxData");
                (print[0] as IHashObject)["realsourcevchcode"] = FBills.vchcode;
                (print[0] as IHashObject)["realsourcevchtype"] = FBills.vchtype;
                foreach (IHashObject item in print)
                {
                    // Each summary is prefixed with the order number in brackets, e.g. 【number】
                    // followed by the old summary.
                    item["summary"] = string.Format("订单号：【{0}】{1}", item.GetValue<string>("number"), item.GetValue<string>("summary"));
                    // The header warehouse is also copied into ndxktypeid.
                    item["ndxktypeid"] = item.GetValue<string>("ktypeid");
                }
                // buildData is the same object as result, so the source and destination keys are
                // added to the service result itself.
                IHashObject buildData = result;
                buildData["sourcevchtype"] = FBills.vchtype;
                buildData["sourcevchcode"] = FBills.vchcode;
                buildData["dvchtype"] = 161;
                //数据挂钩，主要用于重设打开单据的部分参数，比如交货日期、发票日期
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype, 161, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                BillInterFace commonBilInterFace = new BillInterFace();
                // AllBuildBill receives the prepared data and generates the destination bill.
                commonBilInterFace.AllBuildBill(buildData); //生成单据
            });
        }
        /// <summary>
        /// Builds a purchase bill (34) from this order, with the same quality-check guard, and
        /// additionally links every detail back to this order.
        /// </summary>
        internal void DopmiToBillBuyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(this.Form.chkQMCheck.IsChecked, "未勾选需要质检的订单才能生成采购单。");
            this.Service.LoadBuyOrderData(this.FBills.vchcode, this.FBills.vchtype, 34, delegate(IHashObject result)
            {
                IList print = result.GetValue<IList>("ndxData");
                (print[0] as IHashObject)["realsourcevchcode"] = FBills.vchcode;
                (print[0] as IHashObject)["realsourcevchtype"] = FBills.vchtype;
                foreach (IHashObject item in print)
                {
                    item["summary"] = string.Format("订单号：【{0}】{1}", item.GetValue<string>("number"), item.GetValue<string>("summary"));
                    item["ndxktypeid"] = item.GetValue<string>("ktypeid");
                }
                // Each detail records this order as its real source and as its order, including
                // the order line, and an empty comment gets the order number.
                IList details = result.GetValue<IList>("details");
                foreach (IHashObject item in details)
                {
                    item["realsourcevchcode"] = FBills.vchcode;
                    item["realsourcevchtype"] = FBills.vchtype;
                    item["ordervchcode"] = FBills.vchcode;
                    item["ordervchtype"] = FBills.vchtype;
                    // The order line number is the detail's own dlyorder as loaded from the
                    // service.
                    item["orderdlyorder"] = item["dlyorder"];
                    if (string.IsNullOrEmpty(item.GetValue<string>("comment")))
                        item["comment"] = "采购订单：" + item.GetValue<string>("number");
                }

                IHashObject buildData = result;
                buildData["sourcevchtype"] = FBills.vchtype;
                buildData["sourcevchcode"] = FBills.vchcode;
                buildData["dvchtype"] = 34;
                // The hook adjusts the first header and the details for the purchase destination
                // before the bill is built.
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype, 34, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                BillInterFace commonBilInterFace = new BillInterFace();
                commonBilInterFace.AllBuildBill(buildData); //生成单据
            });
        }
        /// <summary>
        /// Fills a copied bill from the ndx header object and its details; the detail handling
        /// matches LoadBuildData, including the remainder rescaling and the row-index rule.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);

            IList details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0) return;
            // Unlike LoadBuildData, the header comes from a single ndx object, the key that
            // PackageCopyData writes.
            IHashObject ndx = param.GetValue<IHashObject>("ndx");
            this.Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            this.Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ndx.GetValue<string>("efullname");
            this.Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            this.Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            this.Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            this.Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            this.Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            this.Form.dtpGatheringDate.Text = ndx.GetValue<string>("gatheringdate");
            this.Form.chkQMCheck.IsChecked = ndx.GetValue<int>("isqmcheck", 0) == 1;

            // The index is again incremented before use, so the first copied detail targets row 1
            // of the cleared grid.
            int index = 0;
            this.Form.MainGrid.Clear();
            foreach (IHashObject item in details)
            {
                if (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()))
                    item["btypeothercode"] = "";
                item[this.FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = 0;
                if (item.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName).Equals(string.Empty))
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcNumber].szDataBaseName] = item.GetValue<string>("number");

                double qty = item.GetValue<double>("qty");
                double toqty = item.GetValue<double>("qty") - item.GetValue<double>("toqty");
                double price = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName);
                double discountprice = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName);
                double taxprice = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName);
                if (Math.Abs(qty) > 0)
                {
                    price = item.GetValue<double>("total") / qty;
                    discountprice = item.GetValue<double>("discounttotal") / qty;
                    taxprice = item.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    price = 0;
                    discountprice = 0;
                    taxprice = 0;
                }
                // Only lines with an open remainder above 0.00001 are rescaled to that remainder.
                if (Math.Abs(toqty) > 0.00001)
                {
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcToQty].szDataBaseName] = 0;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName] = toqty;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcBaseQty].szDataBaseName] = toqty;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName] = Func.ToTotal(toqty * price);
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountTotal].szDataBaseName] = Func.ToTotal(toqty * discountprice);
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTaxTotal].szDataBaseName] = Func.ToTotal(toqty * taxprice) - Func.ToTotal(toqty * discountprice);
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTax_Total].szDataBaseName] = Func.ToTotal(toqty * taxprice);
                }
                if (ExtendFuc.In(item.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.bcUnit].szDataBaseName), new int[] { 2, 3 }))
                {
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName] = price;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcDiscountPrice].szDataBaseName] = discountprice;
                    item[this.FBills.BillMainFields[TBillColumnNumField.bcTaxPrice].szDataBaseName] = taxprice;
                }

                item["toqty2"] = 0;
                item["toqty3"] = 0;
                ResetUnit(this.Form.MainGrid, item); //处理辅单位

                index++;
                if (index < this.Form.MainGrid.RowCount - 1) this.Form.MainGrid.ModifyRowData(index, item, true);
                else this.Form.MainGrid.AppendRowData(item);
            }
        }
        /// <summary>
        /// Packages the current bill for copying into another bill type: a header object with the
        /// editors' values and totals, plus a cloned detail list with quantities in base units,
        /// base-unit prices, zeroed carry and source fields, and the serial numbers.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject result = base.PackageCopyData(vchtype);

            IHashObject billData = new HashObject();
            billData["date"] = billDateEdit.Text;
            billData["summary"] = this.Form.edtSummary.Text;
            // The supplier is copied only for the purchase type (34) and this order's own type
            // (150).
            if (ExtendFuc.In(vchtype, new int[] { 34, 150 }))
            {
                billData["btypeid"] = this.Form.edtBType.Value;
                billData["bfullname"] = this.Form.edtBType.Text;
            }
            billData["etypeid"] = this.Form.edtEType.Value;
            billData["efullname"] = this.Form.edtEType.Text;
            billData["ktypeid"] = this.Form.edtKType.Value;
            billData["kfullname"] = this.Form.edtKType.Text;
            billData["dtypeid"] = this.Form.edtDType.Value;
            billData["dfullname"] = this.Form.edtDType.Text;
            // The delivery date is copied only when copying to the same bill type.
            if ((vchtype == this.FBills.vchtype))
                billData["gatheringdate"] = this.Form.dtpGatheringDate.Text;
            billData["userdefined01"] = this.Form.edtUserDefined01.Text;
            billData["userdefined02"] = this.Form.edtUserDefined02.Text;
            billData["userdefined03"] = this.Form.edtUserDefined03.Text;
            billData["userdefined04"] = this.Form.edtUserDefined04.Text;
            billData["userdefined05"] = this.Form.edtUserDefined05.Text;
            billData["userdefined06"] = this.Form.edtUserDefined06.Text;
            billData["userdefined07"] = this.Form.edtUserDefined07.Text;
            billData["userdefined08"] = this.Form.edtUserDefined08.Text;
            billData["userdefined09"] = this.Form.edtUserDefined09.Text;
            billData["userdefined10"] = this.Form.edtUserDefined10.Text;
            billData["userdefined11"] = this.Form.edtUserDefined11.Text;
            billData["userdefined12"] = this.Form.edtUserDefined12.Text;
            billData["userdefined13"] = this.Form.edtUserDefined13.Text;
            billData["userdefined14"] = this.Form.edtUserDefined14.Text;
            billData["userdefined15"] = this.Form.edtUserDefined15.Text;
            billData["userdefined16"] = this.Form.edtUserDefined16.Text;
            billData["mtypeid"] = this.Form.edtMType.Value;
            billData["mfullname"] = this.Form.edtMType.Text;
            billData["total"] = SumTaxTotal;
            billData["billtotal"] = billData["total"];
            // The quality-check box is stored as an integer flag, the form LoadCopyData and
            // LoadBuildData read back.
            billData["isqmcheck"] = this.Form.chkQMCheck.IsChecked.ToInt();
            result["ndx"] = billData;

            List<IHashObject> details = new List<IHashObject>();
            bool bCanChangeKtype = BillFunction.CheckKtypeColExists(this.Form.MainGrid);
            // Rows come from the grid's saved data and are cloned, so the edits below do not touch
            // the grid.
            IList dgData = this.Form.MainGrid.SaveData();
            foreach (IHashObject data in dgData)
            {
                IHashObject tmpData = data.Clone();
                // An entry with an empty key is removed from each clone.
                tmpData.Remove("");
                // qty is taken from baseqty, so copied quantities are always in base units.
                tmpData["qty"] = Func.ToQty(tmpData.GetValue<double>("baseqty"));
                tmpData["toqty"] = 0;
                tmpData["toqty2"] = 0;
                tmpData["toqty3"] = 0;
                // Without a warehouse column every row takes the header warehouse.
                if (!bCanChangeKtype)
                {
                    tmpData["ktypeid"] = this.Form.edtKType.Value;
                    tmpData["kfullname"] = this.Form.edtKType.Text;
                }
                //辅单位单价换算为基本单位单价
                if (tmpData.GetValue<int>("unit") == 2)
                {
                    // Unit 2 prices are divided by unitrate1 and rounded, e.g. 120 / 12 = 10;
                    // costprice is replaced only when the result is above 0.00001.
                    tmpData["price"] = Func.ToTaxPrice(tmpData.GetValue<double>("price") / tmpData.GetValue<double>("unitrate1"));
                    tmpData["discountprice"] = Func.ToTaxPrice(tmpData.GetValue<double>("discountprice") / tmpData.GetValue<double>("unitrate1"));
                    tmpData["taxprice"] = Func.ToTaxPrice(tmpData.GetValue<double>("taxprice") / tmpData.GetValue<double>("unitrate1"));
                    double tmpprice = Func.ToTaxPrice(tmpData.GetValue<double>("costprice") / tmpData.GetValue<double>("unitrate1"));
                    if (tmpprice > 0.00001) tmpData["costprice"] = tmpprice;
                }
                else if (tmpData.GetValue<int>("unit") == 3)
                {
                    tmpData["price"] = Func.ToTaxPrice(tmpData.GetValue<double>("price") / tmpData.GetValue<double>("unitrate2"));
                    tmpData["discountprice"] = Func.ToTaxPrice(tmpData.GetValue<double>("discountprice") / tmpData.GetValue<double>("unitrate2"));
                    tmpData["taxprice"] = Func.ToTaxPrice(tmpData.GetValue<double>("taxprice") / tmpData.GetValue<double>("unitrate2"));
                    double tmpprice = Func.ToTaxPrice(tmpData.GetValue<double>("costprice") / tmpData.GetValue<double>("unitrate2"));
                    if (tmpprice > 0.00001) tmpData["costprice"] = tmpprice;
                }
                // Prices are then rounded with ToTaxPrice for dynamic-price bill types, ToPrice
                // for the rest.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    tmpData["price"] = Func.ToTaxPrice(tmpData.GetValue<double>("price"));
                    tmpData["discountprice"] = Func.ToTaxPrice(tmpData.GetValue<double>("discountprice"));
                    tmpData["taxprice"] = Func.ToTaxPrice(tmpData.GetValue<double>("taxprice"));
                }
                else
                {
                    tmpData["price"] = Func.ToPrice(tmpData.GetValue<double>("price"));
                    tmpData["discountprice"] = Func.ToPrice(tmpData.GetValue<double>("discountprice"));
                    tmpData["taxprice"] = Func.ToPrice(tmpData.GetValue<double>("taxprice"));
                }
                // Source links and the line number are zeroed, so the copy does not point back at
                // any earlier bill.
                tmpData["sourcevchcode"] = 0;
                tmpData["sourcevchtype"] = 0;
                tmpData["sourcedlyorder"] = 0;
                tmpData["dlyorder"] = 0;
                tmpData["bomtype"] = "标准BOM";
                // When copying to type 151 the delivery date of each line is cleared.
                if (vchtype == 151) tmpData["todate"] = "";
                details.Add(tmpData);
            }
            result["details"] = details;
            // Serial numbers are cloned into the package alongside the details.
            result["serialno"] = GetSerialNoClone();
            return result;
        }
        /// <summary>
        /// Builds an inspection request (146) from this order; unlike the stock-in and purchase
        /// paths it requires the quality-check box to be ticked.
        /// </summary>
        internal void DopmiToBillBuySendCheckClick(object sender, EventArgs e)
        {
            //质检 - 勾选需要质检的订单才能生成送检单
            UIUtils.CheckError(!this.Form.chkQMCheck.IsChecked, "勾选需要质检的订单才能生成送检单。");
            // The service loads the order data for the inspection destination and the callback
            // launches that bill.
            this.Service.LoadBuyOrderData(this.FBills.vchcode, this.FBills.vchtype, 146, delegate(IHashObject result)
            {
                // Every header summary is prefixed with the order number, as in the other build
                // paths.
                IList print = result.GetValue<IList>("ndxData");
                foreach (IHashObject item in print)
                {
                    item["summary"] = string.Format("订单号：【{0}】{1}", item.GetValue<string>("number"), item.GetValue<string>("summary"));
                }

                // Empty detail comments are filled from the ordernumber key rather than number.
                IList details = result.GetValue<IList>("details");
                foreach (IHashObject item in details)
                {
                    if (string.IsNullOrEmpty(item.GetValue<string>("comment")))
                        item["comment"] = "采购订单：" + item.GetValue<string>("ordernumber");
                }


                IHashObject buildData = result;
                buildData["sourcevchtype"] = FBills.vchtype;
                buildData["sourcevchcode"] = FBills.vchcode;
                buildData["dvchtype"] = 146;
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype, 146, 0,
                    result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                BillInterFace commonBilInterFace = new BillInterFace();
                commonBilInterFace.AllBuildBill(buildData); //生成单据
            });
        }

        #region 表格多项选择器

        /// <summary>
        /// The warehouse selector is told the selected row's product, or an empty string when no
        /// row is selected.
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject rowdata = this.Form.MainGrid.SelectedRowData;
            column.SelectorPageParams["PTypeID"] = rowdata == null ? string.Empty : rowdata.GetValue<string>("ptypeid");
        }

        #endregion

        /// <summary>
        /// Supplies selector parameters for a selector column: the same option rules as
        /// DoMainGridPtypeColumnButtonClick, but the row's warehouse is used whenever it has one,
        /// and no bill date or real bill type is added.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The column's own parameter object is reused when present, so the values written here
            // stay on the column.
            IHashObject selectorParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    selectorParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SpNewAndUpdate, BaseSelectOption.SpNoQty, BaseSelectOption.SpBillPrice };
                else
                    selectorParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SpNoQty };
                (selectorParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SpNoHasKtypeid);
                (selectorParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SpNoHasBtypeSupply);
            }
            else selectorParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SpNoQty };

            selectorParams["vchtype"] = FBills.vchtype;
            // Unlike the button-click path, the row's warehouse wins whenever it is set, with or
            // without a warehouse column.
            selectorParams["ktypeid"] = rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            selectorParams["btypeid"] = this.Form.edtBType.Value;
            // The filter text is sent only when the user changed the edit's text.
            selectorParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return selectorParams;
        }
        /// <summary>
        /// Records the supplier shown when the supplier selector opens, trimmed, as oldBtypeId.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string currBtypeId = this.Form.edtBType.Value.ToString().Trim();
            if (!currBtypeId.Equals(string.Empty))
                oldBtypeId = currBtypeId;
            else
                oldBtypeId = "";
        }
        /// <summary>
        /// Runs when a supplier is picked: the delivery date is cleared if the supplier changed,
        /// the quality-check box is set from the supplier's setting, and the base handling runs
        /// last.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            //更换供应商时清空交货日期
            string currBtypeId = this.Form.edtBType.Value.ToString().Trim();
            // Comparing against oldBtypeId means re-selecting the same supplier keeps the delivery
            // date.
            if (!oldBtypeId.Equals(currBtypeId))
            {
                this.Form.dtpGatheringDate.Text = "";
            }
            //质检业务自动选择
            this.Form.chkQMCheck.IsChecked = this.Service.GetBtypeNeedQMCheck(currBtypeId);

            base.DoBTypeSelected(sender, e);
        }
        internal void DobtnSubscription(object sender, EventArgs e)
        {
            //采购订单订金
            this.Service.CheckGatheringLimit(1093, delegate(IHashObject result)
            {
                // Opens a payment bill (66) for a deposit on this order, once the gathering-limit
                // check confirms the user has payment-bill rights. The payment uses the supplier's
                // settlement unit and carries this order's number.
                UIUtils.CheckError(!result.GetValue<bool>("hasLimit"), "你没有付款单的权限，不能录入订金。");
                IHashObject param = new HashObject();
                param["vchtype"] = 66;
                param["BillOpenType"] = TBillOpenType.otNone;
                //打开付款单前先把订单号传过去
                param["ordernumber"] = this.Form.edtBillNumber.Text.Trim();
                //付款单默认为结算单位
                IHashObject SettleBtype = this.Service.GetSettleBtype(this.Form.edtBType.Value.ToString());
                // The settlement unit comes from the service; a user without rights to it is
                // stopped before the page opens.
                UIUtils.CheckError(!this.Service.CheckUserBRights(SettleBtype.GetValue<string>("btypeid", "")), "没有结算单位的基本信息权限，不能录入订金。");
                param["btypeid"] = SettleBtype.GetValue<string>("btypeid", "");
                param["bfullname"] = SettleBtype.GetValue<string>("bfullname", "");
                param["powerdetail"] = result.GetValue<string>("detailStr", "");
                // The opened payment page and FBills are passed to the subscription hook.
                ClientCommonLibrary.Common.HookObject.HookBillOrderSubscription(this.FBills, PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillPayMent.gaml", "IndustryTrade"), param));
            });
        }
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 150;

            //把必填项的样式配置共用到该类（单据公用）
            billMainGrid = this.Form.MainGrid;
            // The grid and the previous and next view menus are handed to the base before
            // base.DoFormLoading runs, and vchtype is set again here before the base loading as
            // well.
            menuViewPrevBill = this.Form.meViewPrevBill;
            menuViewNextBill = this.Form.meViewNextBill;

            //执行基类的加载过程
            base.DoFormLoading(sender, e);
        }
    }
}
