/*
 * Runs a price-comparison page that turns demand rows into supplier-grouped draft bills. Demand
 * rows are loaded into mainGrid from a bill query or a chosen sales order, and can be merged into
 * collectGrid when the ptypeCollect box is checked. Quote rows are loaded into bottomGrid.
 * ComparePrice copies the cheapest matching quote's supplier and price onto each checked demand
 * row. DoMakeBuyBillClick then checks the rows on the server, merges them, splits them by supplier
 * into BillData objects and saves them one after another through ToDraft. The active demand grid
 * is chosen by ptypeCollect through DisplayWBuyBillGrid, and the last query ranges are kept in
 * three HashObject fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsDraft;
using CommonClient.CommonBox;
using CommonClient.Message;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using ArrayList = Carpa.Collections.ArrayList;
using ReportQueryCondition = CommonClient.Common.ReportQueryCondition;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// Page controller for PriceMakeBillForm that calls the server through
    /// PriceMakeBillServiceProxy. The three print interfaces let the report machinery call
    /// DoBeforePrintExecute, SetReportName and DoBeforePrint so printing uses whichever demand grid
    /// is on screen together with bottomGrid.
    /// </summary>
    public class PriceMakeBillAction : PageAction<PriceMakeBillForm, PriceMakeBillServiceProxy>,
        IPrintReportInterceptor, IPrintSetReportName, IPrintBeforeExecuteInterceptor
    {
        /// <summary>
        /// Holds BeginDate and EndDate from the last run of QueryWantBuyBillData; ShowBillQuery
        /// copies them back into PageParams so the next query form opens with the same range.
        /// </summary>
        private IHashObject wantBillDate;
        /// <summary>
        /// Holds BeginDate, EndDate and STypeId from the last quote query; this object itself, not
        /// the form's full parameter set, is what GetAskPriceBillData receives.
        /// </summary>
        private IHashObject askBillDate;
        /// <summary>
        /// Seeds the sales-order query form and is then replaced by that form's whole PageParams
        /// after each Ok, so the next query starts from the last one, including the fixed keys
        /// written in the Ok handler.
        /// </summary>
        private IHashObject saleBillDate;

        /// <summary>
        /// Calls the base setup first, then clears the remembered query ranges and the comparison
        /// flag, hooks the mainGrid context-menu events, applies the export permission and sets the
        /// default visible columns of all three grids.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.wantBillDate = new HashObject();
            this.askBillDate = new HashObject();
            this.saleBillDate = new HashObject();
            this.ContrastPriceIsChick = false;
            // Both events are needed: Loading adds the extra menu item each time, and Loaded then
            // decides whether that item is visible from the state of the last row.
            Form.mainGrid.PopopMenuLoading += DoGridPopopMenuLoading;
            Form.mainGrid.PopopMenuLoaded += mainGrid_PopopMenuLoaded;
            SetRight();
            #region 默认设置显示列
            // Each string is a comma-separated list of column captions shown by default; the
            // mainGrid list has one caption at its start that the collectGrid list lacks, and
            // bottomGrid shows quote columns such as quantity bounds and effective dates.
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.mainGrid, "单据编号,存货全名,单位全名,数量,单价,金额,需求日期", "", false);
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.collectGrid, "存货全名,单位全名,数量,单价,金额,需求日期", "", false);
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.bottomGrid, "存货全名,基本单位,单位全名,数量下限,数量上限,单价,生效日期,失效日期", "", false);
            #endregion
        }

        /// <summary>
        /// Reads the "powerdetail" page parameter, turns it into detail permissions and takes the
        /// one export flag from them; that single flag controls the print button and both export
        /// and distributed-report options on mainGrid, collectGrid and bottomGrid.
        /// </summary>
        private void SetRight()
        {
            PowerDetailRelations powerDetailLimits = new PowerDetailRelations();
            // The empty PowerDetailRelations created above is replaced here by the result of
            // GetDetailLimit; a missing parameter is passed on as an empty string.
            powerDetailLimits = CommonFunc.GetDetailLimit(PageParams.GetValue("powerdetail", ""));
            bool ispower = powerDetailLimits.Detail[FuncDetailPowers.导出报表权限];
            this.Form.btnPrint.IsVisible = ispower;
            this.Form.mainGrid.AllowExport = ispower;
            this.Form.collectGrid.AllowExport = ispower;
            this.Form.bottomGrid.AllowExport = ispower;
            this.Form.mainGrid.AllowDistributingReport = ispower;
            this.Form.collectGrid.AllowDistributingReport = ispower;
            this.Form.bottomGrid.AllowDistributingReport = ispower;
        }

        /// <summary>
        /// 当前显示的请购单据Grid
        /// </summary>
        private XWGrid DisplayWBuyBillGrid
        {
            get
            {
                // Collect mode shows merged rows in collectGrid, otherwise detail rows in
                // mainGrid; the price, total and attribute change handlers all write back through
                // this property, so they follow whichever grid is active.
                if (this.Form.ptypeCollect.IsChecked)
                    return Form.collectGrid;
                else
                    return Form.mainGrid;
            }
        }
        /// <summary>
        /// Display text used by DoQtyUpGetText for a quote whose upper quantity bound is 0, because
        /// the comparison rules treat an upper bound of 0 as no upper limit.
        /// </summary>
        private String Positive_Infinity = "+∞";
        /// <summary>
        /// Offers three bill types in detail mode but only one in collect mode. The chosen index
        /// goes to ShowBillQuery, whose first two branches require collect mode to be off. So in
        /// collect mode the single choice, result 0, falls through to the quote query branch. For
        /// example, with collect on and the only item picked, index 0 skips both branches and opens
        /// the ask-price condition form.
        /// </summary>
        internal void DoSelectBillClick(object sender, EventArgs e)
        {
            MultiRadioBoxAction queryForm;
            if (!this.Form.ptypeCollect.IsChecked)
                queryForm = new MultiRadioBoxAction("请购单", "销售订单", "询价单");
            else
                queryForm = new MultiRadioBoxAction("询价单");
            queryForm.PageParams["title"] = "请选择单据类型";
            queryForm.ExecuteModal();
            // The Ok handler reads the selected index from the "result" key of the radio form's
            // parameters, defaulting to 0.
            queryForm.Form.Ok += (s2, e2) =>
            {
                HashObject tempParams = queryForm.Form.PageParams as HashObject;
                ShowBillQuery(tempParams.GetValue("result", 0));
            };
        }

        /// <summary>
        /// 单据条件过滤
        /// </summary>
        /// <param name="index">索引</param>
        private void ShowBillQuery(int index)
        {
            // Builds one query form for the chosen source: index 0 loads mainGrid through
            // QueryWantBuyBillData, index 1 chains a sales-order selection that refreshes
            // mainGrid, and every other case loads quote rows into bottomGrid through
            // QueryAskPriceBillData; the single ShowModal at the end opens whichever form was
            // built.
            TBasicParams param = new TBasicParams();
            BaseQueryFormAction queryform;
            if (index == 0 && !this.Form.ptypeCollect.IsChecked)
            {
                // The remembered range is written into PageParams before SetDetailData copies
                // PageParams into param, so the condition form is built with the last used dates.
                PageParams["BeginDate"] = this.wantBillDate.GetValue("BeginDate", "");
                PageParams["EndDate"] = this.wantBillDate.GetValue("EndDate", "");
                param.SetDetailData(this.PageParams);
                ReportQueryCondition condition = new ReportQueryCondition(param);
                queryform = new BaseQueryFormAction(condition.WantBuyBillCondition());
                queryform.Form.Ok += QueryWantBuyBillData;
            }
            else if (index == 1 && !this.Form.ptypeCollect.IsChecked)
            {
                // Unlike the other two branches, this one seeds the condition from the stored
                // saleBillDate object rather than from PageParams.
                param.SetDetailData(this.saleBillDate);
                ReportQueryCondition condition = new ReportQueryCondition(param);
                queryform = new BaseQueryFormAction(condition.SaleBookSelect());
                queryform.Form.Ok += (sen, ee) =>
                {
                    // Fixed keys are written onto the query form's own parameters before they are
                    // handed to JxcOrderBillAction; CTypeId is copied into BTypeId so the
                    // selection screen receives the chosen party under that key.
                    queryform.Form.PageParams["vchtype"] = 151;
                    queryform.Form.PageParams["isbuysalevchtype"] = 1;
                    queryform.Form.PageParams["sourcevchtype"] = 0;
                    queryform.Form.PageParams["resulttype"] = ResultType.Item;
                    queryform.Form.PageParams["BTypeId"] = queryform.Form.PageParams["CTypeId"];
                    this.saleBillDate = queryform.Form.PageParams;
                    JxcOrderBillAction billSelectAction = new JxcOrderBillAction();
                    billSelectAction.PageParams = queryform.Form.PageParams;
                    billSelectAction.Form.ShowModal();
                    // The selection returns a VchCode and a SelectList string, and both go to
                    // GetSaleOrderBillData; the list it returns is shown in mainGrid through
                    // Refresh.
                    billSelectAction.OnSelected += delegate(HashObject result)
                    {
                        String vchcode = result.GetValue<string>("VchCode");
                        String selectedList = result.GetValue<string>("SelectList");
                        Service.GetSaleOrderBillData(vchcode, selectedList, delegate(IList list)
                        {
                            Form.mainGrid.Refresh(list);
                        });
                    };
                };
            }
            else
            {
                PageParams["BeginDate"] = this.askBillDate.GetValue("BeginDate", "");
                PageParams["EndDate"] = this.askBillDate.GetValue("EndDate", "");
                param.SetDetailData(this.PageParams);
                ReportQueryCondition condition = new ReportQueryCondition(param);
                queryform = new BaseQueryFormAction(condition.AskPriceBillCondition());
                queryform.Form.Ok += QueryAskPriceBillData;
            }
            queryform.Form.ShowModal();
        }

        /// <summary>
        /// Copies every key from the closing query form into this page's PageParams, using a new
        /// Object when a key has no value, and remembers the date range. It then adds the current
        /// collect flag as "cmode" and sends the form's parameters to GetWantBuyBillData. The
        /// result becomes mainGrid's data and clears the comparison flag.
        /// </summary>
        private void QueryWantBuyBillData(object sender, CancelEventArgs e)
        {
            IHashObject tempParams = (sender as Galbenia.Windows.Controls.Form).PageParams;
            foreach (String item in tempParams.Keys)
                PageParams[item] = tempParams.GetValue(item, new Object());
            this.wantBillDate["BeginDate"] = PageParams.GetValue("BeginDate", "");
            this.wantBillDate["EndDate"] = PageParams.GetValue("EndDate", "");
            // cmode is added after the copy loop, so it reaches the service but is not stored in
            // PageParams.
            tempParams["cmode"] = this.Form.ptypeCollect.IsChecked;
            Service.GetWantBuyBillData(tempParams,
                                        delegate(IList result)
                                        {
                                            this.ContrastPriceIsChick = false;
                                            Form.mainGrid.DataSource = result;
                                        }
                                        );
        }

        /// <summary>
        /// Follows the same copy step as QueryWantBuyBillData, but the service receives only the
        /// three keys kept in askBillDate; the returned quotes fill bottomGrid, which ComparePrice
        /// and the print routines read.
        /// </summary>
        private void QueryAskPriceBillData(object sender, CancelEventArgs e)
        {
            IHashObject tempParams = (sender as Galbenia.Windows.Controls.Form).PageParams;
            foreach (String item in tempParams.Keys)
                PageParams[item] = tempParams.GetValue(item, new Object());
            this.askBillDate["BeginDate"] = PageParams.GetValue("BeginDate", "");
            this.askBillDate["EndDate"] = PageParams.GetValue("EndDate", "");
            this.askBillDate["STypeId"] = PageParams.GetValue("STypeId", "");
            Service.GetAskPriceBillData(this.askBillDate,
                                        delegate(IList result)
                                        {
                                            Form.bottomGrid.DataSource = result;
                                        }
                                        );
        }

        /// <summary>
        /// Handles the collect checkbox. When it becomes checked, the selected mainGrid rows are
        /// inspected; when it is cleared, all collectGrid rows are. If any of them carries compare
        /// "1", written by ComparePrice, the user must confirm before the prices are wiped and the
        /// view switched. Declining flips the checkbox back.
        /// </summary>
        internal void DoCheckBoxChange(object sender, EventArgs e)
        {
            bool isClear = false;
            // The grid picked here is the one being left: checking moves away from mainGrid, and
            // unchecking moves away from collectGrid.
            XWGrid grid = ((sender as Galbenia.Windows.Controls.CheckBox).IsChecked)
                        ? Form.mainGrid : Form.collectGrid;
            IList selectedRows = ((sender as Galbenia.Windows.Controls.CheckBox).IsChecked)
                                    ? Form.mainGrid.SelectedItems : Form.collectGrid.DataSource;
            for (int i = 0; i < selectedRows.Count; i++)
            {
                IHashObject tempHash = (IHashObject)selectedRows[i];
                String tempCom = tempHash.GetValue<String>("compare");
                if (tempCom != null && tempCom == "1")
                {
                    isClear = true;
                    break;
                }
            }
            if (isClear)
            {
                MessageBox.Confirm("将清空比价结果，是否继续？", delegate(bool isOk)
                {
                    if (isOk)
                    {
                        // The grid's saved data becomes its data source before the results are
                        // cleared and again afterwards, so ClearGridContrastPriceResult works on
                        // the saved rows and the grid then holds the cleared rows.
                        grid.DataSource = grid.SaveData();
                        ClearGridContrastPriceResult(grid);
                        this.ContrastPriceIsChick = false;
                        this.Form.mainGrid.IsVisible = !(sender as Galbenia.Windows.Controls.CheckBox).IsChecked;
                        // ShowCollectGrid rebuilds collectGrid from mainGrid's selected rows when
                        // checked, so the merge runs on rows whose prices were just cleared.
                        ShowCollectGrid((sender as Galbenia.Windows.Controls.CheckBox).IsChecked);
                        grid.DataSource = grid.SaveData();
                    }
                    else
                    {
                        // Restores the previous checkbox state so the checkbox keeps matching the
                        // grid that stays visible.
                        this.Form.ptypeCollect.IsChecked = !this.Form.ptypeCollect.IsChecked;
                    }
                });
            }
            else
            {
                // With no compared rows, the view switches straight away: mainGrid is hidden
                // exactly when collectGrid is shown.
                this.Form.mainGrid.IsVisible = !(sender as Galbenia.Windows.Controls.CheckBox).IsChecked;
                ShowCollectGrid((sender as Galbenia.Windows.Controls.CheckBox).IsChecked);
            }
        }

        /// <summary>
        /// Starts by cancelling every edit and then reopens only allowed cells. The select column
        /// needs a row with a product. Rows with an empty "number" allow the product code and name,
        /// and once a product is set they allow other columns, subject to the bcustom flags. Rows
        /// with a number allow only a fixed list of supplier, check, attribute, price and total
        /// columns.
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            e.Cancel = true;
            IHashObject rowData = (IHashObject)e.RowData;
            // A row without ptypeid cannot be checked, which matches DoAfterToggleSelectAll
            // unchecking such rows after select-all.
            if (e.Column is MultiSelectColumn)
            {
                e.Cancel = rowData == null || string.IsNullOrEmpty(rowData.GetValue<String>("ptypeid"));
            }
            else
            {
                if (rowData == null || (rowData.GetValue("number", "") == String.Empty))
                {
                    if (e.Column.DataField.In(new string[] { "pusercode", "pfullname" }))
                    {
                        e.Cancel = false;
                    }
                    else if (rowData != null && (rowData.GetValue("ptypeid", "") != String.Empty))
                    {
                        // Returning here leaves the e.Cancel = true set at the top, so an
                        // attribute column stays locked when the product's matching bcustom flag
                        // is 0; for example bcustom2 = 0 locks stypeid, ct2usercode and
                        // ct2fullname.
                        if (e.Column.DataField.In(new string[] { "ftypeid", "ct1usercode", "ct1fullname" }) && rowData.GetValue<int>("bcustom1") == 0) return;
                        if (e.Column.DataField.In(new string[] { "stypeid", "ct2usercode", "ct2fullname" }) && rowData.GetValue<int>("bcustom2") == 0) return;
                        if (e.Column.DataField.In(new string[] { "c3typeid" }) && rowData.GetValue<int>("bcustom3") == 0) return;
                        if (e.Column.DataField.In(new string[] { "c4typeid" }) && rowData.GetValue<int>("bcustom4") == 0) return;
                        e.Cancel = false;
                    }
                }
                else
                {
                    // The whitelist runs first and the bcustom checks below run after it, so a
                    // listed attribute column is locked again when its flag is 0; product and
                    // quantity columns are never opened on these rows.
                    if (e.Column.DataField.In(new string[] { "bvtypeid", "bvbusercode", "bvbfullname", "checked",
                        "ftypeid", "stypeid", "c3typeid", "c4typeid",
                        "ct1usercode", "ct1fullname", "ct2usercode", "ct2fullname", "price", "total" }))
                        e.Cancel = false;
                    if (e.Column.DataField.In(new string[] { "ftypeid", "ct1usercode", "ct1fullname" }) && rowData.GetValue<int>("bcustom1") == 0)
                        e.Cancel = true;
                    if (e.Column.DataField.In(new string[] { "stypeid", "ct2usercode", "ct2fullname" }) && rowData.GetValue<int>("bcustom2") == 0)
                        e.Cancel = true;
                    if (e.Column.DataField.In(new string[] { "c3typeid" }) && rowData.GetValue<int>("bcustom3") == 0)
                        e.Cancel = true;
                    if (e.Column.DataField.In(new string[] { "c4typeid" }) && rowData.GetValue<int>("bcustom4") == 0)
                        e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// 比较两个单据的条件
        /// </summary>
        private bool ContrastPriceIsChick
        {
            // Cleared whenever demand rows are reloaded or comparison results are wiped.
            get;
            set;
        }

        /// <summary>
        /// In collect mode every collectGrid row is a candidate, otherwise only the selected
        /// mainGrid rows; an empty set is passed to CheckError with its message before ComparePrice
        /// is reached.
        /// </summary>
        internal void DoContrastPriceClick(object sender, EventArgs e)
        {
            bool ispclet = this.Form.ptypeCollect.IsChecked;
            IList wantBuyBillData = ispclet
                ? this.Form.collectGrid.DataSource
                : this.Form.mainGrid.SelectedItems;
            UIUtils.CheckError(wantBuyBillData.Count == 0, "没有选择合法的记录。");
            ComparePrice(ispclet);
        }
        /// <summary>
        /// For each checked demand row, every bottomGrid quote is scanned and the cheapest match is
        /// kept. A quote matches on the same ptypeid, the quantity above qtydown and at most qtyup
        /// (0 means unbounded), the row date within the effect and invalid dates, and equal
        /// stypeid, ftypeid and trimmed c3typeid and c4typeid. For example, qty 50 against quotes
        /// (0..100 at 9.5) and (10..unbounded at 9.2) takes 9.2.
        /// </summary>
        private void ComparePrice(bool check)
        {
            XWGrid grid = new XWGrid();
            if (check) grid = Form.collectGrid;
            else grid = Form.mainGrid;
            // The selected row index is remembered so it can be put back after the rows have been
            // rewritten.
            int index = grid.SelectedRowIndex;
            // The saved data becomes the data source, so objGrid below refers to the rows that
            // ModifyRowData later writes back.
            grid.DataSource = grid.SaveData();
            // Nothing is compared when either the demand grid or the quote grid has no data.
            if (grid.DataSource == null || Form.bottomGrid.DataSource == null) return;
            for (int i = 0; i < grid.DataSource.Count; i++)
            {
                //遍历比价grid中的数据
                IHashObject objGrid = (IHashObject)grid.DataSource[i];
                // Only rows whose "checked" value is true take part; all others keep their current
                // price and supplier.
                if (!objGrid.GetValue<bool>("checked")) { continue; }
                String ptypeid = "";
                String bvtypeid = "";
                String bvfullname = "";
                String bvuserCode = "";
                String rowPtypeid = objGrid.GetValue<String>("ptypeid");
                double price = 0;
                double qty = objGrid.GetValue<double>("qty", 0);
                String date = objGrid.GetValue<String>("date", "");
                double qtydown = 0;
                double qtyup = 0;
                double tax = 0;
                //遍历基础数据grid中，获取符合的数据
                for (int index2 = 0; index2 < Form.bottomGrid.DataSource.Count; index2++)
                {
                    IHashObject objBase = (IHashObject)Form.bottomGrid.DataSource[index2];
                    ptypeid = objBase.GetValue<String>("ptypeid");
                    String effectdate = objBase.GetValue<String>("effectdate", "");
                    String invadate = objBase.GetValue<String>("invadate", "");
                    if (objBase.GetValue<String>("qtydown") != null || objBase.GetValue<String>("qtydown") != "0")
                        qtydown = objBase.GetValue<double>("qtydown", 0);
                    if (objBase.GetValue<String>("qtyup") != null || objBase.GetValue<String>("qtyup") != "0")
                        qtyup = objBase.GetValue<double>("qtyup", 0);
                    //对比符合的数据相同字段，获得价格最小符合记录
                    if (rowPtypeid == ptypeid
                        && qty > qtydown && (qty <= qtyup || qtyup == 0)
                        && (String.IsNullOrEmpty(date) || String.IsNullOrEmpty(effectdate) || Convert.ToDateTime(date) >= Convert.ToDateTime(effectdate))
                        && (String.IsNullOrEmpty(date) || String.IsNullOrEmpty(invadate) || Convert.ToDateTime(date) <= Convert.ToDateTime(invadate))
                        && (objGrid.GetValue("stypeid", "") == objBase.GetValue("stypeid", "") && objGrid.GetValue("ftypeid", "") == objBase.GetValue("ftypeid", "")
                        && objGrid.GetValue<String>("c3typeid", "").Trim() == objBase.GetValue<String>("c3typeid", "").Trim()
                        && objGrid.GetValue<String>("c4typeid", "").Trim() == objBase.GetValue<String>("c4typeid", "").Trim()))
                    {
                        // A running price of 0 means no match yet, so the first match is always
                        // taken; a matching quote priced at 0 can therefore be replaced by any
                        // later match.
                        if (price == 0 || price > objBase.GetValue<double>("price", 0))
                        {
                            price = objBase.GetValue<double>("price", 0);
                            bvtypeid = objBase.GetValue<String>("bvtypeid", "");
                            bvfullname = objBase.GetValue<String>("bvbfullname", "");
                            bvuserCode = objBase.GetValue<String>("bvbusercode", "");
                            tax = objBase.GetValue<double>("tax", 0);
                        }
                    }
                }
                // A row with no match, or whose best match has an empty supplier id, is left
                // exactly as it was, including any earlier result.
                if (bvtypeid != "")
                {
                    objGrid["bvtypeid"] = bvtypeid;
                    objGrid["bvbfullname"] = bvfullname;
                    objGrid["price"] = price;
                    objGrid["tax"] = tax;
                    objGrid["bvbusercode"] = bvuserCode;
                    // compare "1" marks the row as compared; DoCheckBoxChange looks for this value
                    // before switching views.
                    objGrid["compare"] = "1";
                    if (price > 0)
                    {
                        // A total above 100,000,000 is rejected: for example qty 20,000 at price
                        // 6,000 gives 120,000,000. The message callback then zeroes price and
                        // total and sets compare to "0" on that row.
                        double total = qty * price;
                        if (total > 100000000)
                        {
                            String strErrMsg = String.Format("第【{0}】行运算结果超过允许值，单价将自动清空。", i + 1);
                            MessageBox.Show(strErrMsg, delegate()
                            {
                                objGrid["price"] = 0;
                                objGrid["total"] = 0;
                                objGrid["compare"] = "0";
                                grid.ModifyRowData(i, objGrid, true);
                                grid.SelectedRowIndex = index;
                            });
                            // Returning here ends the whole comparison, so later rows are not
                            // compared in this run; the callback restores the selected row index
                            // itself.
                            return;
                        }
                        objGrid["total"] = total;
                    }
                    // With a price of 0 the supplier and tax are still written but total keeps its
                    // previous value.
                    grid.ModifyRowData(i, objGrid, true);
                }
            }
            grid.SelectedRowIndex = index;
        }

        /// <summary>
        /// 比较两个单据的数据
        /// </summary>
        /// <param name="wList">请购单集合</param>
        /// <param name="aList">询价单集合</param>
        /// <returns></returns>
        private bool ContrastPrice(ArrayList wList, ArrayList aList)
        {
            // Works on plain lists instead of grids. Each demand item takes the first quote that
            // passes ContrastRule, and because the quotes are sorted by ascending price that is
            // the cheapest match. Price, total and supplier are written onto the item. It returns
            // false only when a list is null or empty.
            if (wList == null || aList == null || wList.Count == 0 || aList.Count == 0) return false;
            // The sort is done in place, so the caller's quote list is left in ascending price
            // order.
            aList.Sort(CompareMinPrice);
            bool isChicked = false;
            double selectqty, selectprice;
            foreach (HashObject wItem in wList)//从 请购单 or 订单 数据集中取出一条数据
            {
                selectqty = wItem.GetValue<double>("qty", 0);
                selectprice = wItem.GetValue<double>("price", 0);
                foreach (HashObject aItem in aList)//从 询价单 or 采购订单 数据集中取出一条数据
                {
                    if (ContrastRule(wItem, aItem))//判断 存货 数量 日期 属性1 属性2 属性3 属性4
                    {
                        isChicked = true;
                        // With quotes sorted as 8.0 then 8.5 and both matching, the break after
                        // the first hit keeps 8.0.
                        selectprice = aItem.GetValue<double>("price", 0);
                        wItem["bvtypeid"] = aItem.GetValue<String>("bvtypeid", "");
                        wItem["bvbfullname"] = aItem.GetValue<String>("bvbfullname", "");
                        break;
                    }
                }
                if (isChicked)
                {
                    wItem["price"] = selectprice;
                    wItem["total"] = selectqty * selectprice;
                }
                // Resets the match flag so a row without a match keeps its own price and total.
                isChicked = false;
            }
            return true;
        }
        /// <summary>
        /// 对比比价条件
        /// </summary>
        /// <param name="w">请购单</param>
        /// <param name="a">询价单</param>
        /// <returns>是否满足比价条件</returns>
        private bool ContrastRule(HashObject w, HashObject a)
        {
            // Uses the same rule as the inline test in ComparePrice, except that dates are read as
            // DateTime values with DateTime.Now as the default. The quantity must be strictly
            // above qtydown, so qty 10 against qtydown 10 fails. An upper bound of 0 accepts any
            // larger quantity.
            return w.GetValue<String>("ptypeid", "") == a.GetValue<String>("ptypeid", "") && w.GetValue<double>("qty", 0) > a.GetValue<double>("qtydown", 0)
                && (w.GetValue<double>("qty", 0) <= a.GetValue<double>("qtyup", 0) || a.GetValue<double>("qtyup", 0) == 0)
                && (w.GetValue<String>("date", "") == "" || a.GetValue<String>("effectdate", "") == "" || w.GetValue<DateTime>("date", DateTime.Now) >= a.GetValue<DateTime>("effectdate", DateTime.Now))
                && (w.GetValue<String>("date", "") == "" || a.GetValue<String>("invadate", "") == "" || w.GetValue<DateTime>("date", DateTime.Now) <= a.GetValue<DateTime>("invadate", DateTime.Now))
                && (w.GetValue<String>("ftypeid", "") == a.GetValue<String>("ftypeid", "") && w.GetValue<String>("stypeid", "") == a.GetValue<String>("stypeid", "")
                && w.GetValue<String>("c3typeid", "").Trim() == a.GetValue<String>("c3typeid", "").Trim()
                && w.GetValue<String>("c4typeid", "").Trim() == a.GetValue<String>("c4typeid", "").Trim());
        }

        private static int CompareMinPrice(Object x, Object y)
        {
            // Orders quote rows by ascending price, with a missing price read as 0; equal prices
            // compare as 0.
            HashObject xH = x as HashObject;
            HashObject yH = y as HashObject;
            if (xH.GetValue<double>("price", 0) == yH.GetValue<double>("price", 0)) return 0;
            if (xH.GetValue<double>("price", 0) > yH.GetValue<double>("price", 0)) return 1;
            return -1;
        }

        public IList GetGridSelectItems(XWGrid grid)
        {
            // Any grid other than mainGrid is answered with collectGrid's full data: mainGrid
            // contributes only its selected rows, collectGrid all of its rows.
            if (grid == Form.mainGrid)
                return Form.mainGrid.SelectedItems;
            else
                return Form.collectGrid.DataSource;
        }

        /// <summary>
        /// 清空比价记录
        /// </summary>
        private void ClearContrastPriceResult()
        {
            // Clears results in both demand grids and then the comparison flag.
            ClearGridContrastPriceResult(Form.mainGrid);
            ClearGridContrastPriceResult(Form.collectGrid);
            ContrastPriceIsChick = false;
        }

        /// <summary>
        /// 清空比价结果的具体实现
        /// </summary>
        private void ClearGridContrastPriceResult(XWGrid grid)
        {
            // Through GetGridSelectItems this clears only the selected rows of mainGrid but every
            // row of collectGrid.
            IList wantBuyBillData = GetGridSelectItems(grid);
            foreach (HashObject item in wantBuyBillData)
            {
                item["price"] = 0;
                item["total"] = 0;
                item["bvtypeid"] = "";
                item["bvbfullname"] = "";
                // compare is reset to an empty string; DoCheckBoxChange reacts only to "1", so
                // both "" and "0" count as not compared.
                item["compare"] = "";
            }
            // Refreshes the grid with its own data so the cleared values are redrawn.
            grid.Refresh(grid.DataSource);
        }

        private IList CopyList(IList data)
        {

            // A null list gives an empty HashObjectList, so callers can loop without a null check.
            if (data == null)
                return new HashObjectList();

            // The merge in GetCollectData writes into the objects returned by Clone rather than
            // into the rows passed in.
            IList list = new HashObjectList();
            foreach (HashObject item in data)
            {
                list.Add(item.Clone());
            }
            return list;
        }
        /// <summary>
        /// 采集数据总计
        /// </summary>
        private IList GetCollectData(IList data, bool isCountBtype)
        {
            // Merges rows that share the CollectCondition key. Quantities are summed, totals are
            // summed after rounding each to 2 places, and price becomes total divided by quantity.
            // The absorbed rows are removed. For example, rows of qty 10, total 95.004 and qty 5,
            // total 47.5 become qty 15, total 142.5, price 9.5. The key and the original first
            // quantity, kept in dlyqty, stay on the surviving row.
            ArrayList resultData = new ArrayList();
            // Null or empty input yields an empty list rather than null.
            if (data == null || data.Count == 0) return resultData;

            IList tempData = CopyList(data);

            for (int i = 0; i < tempData.Count; i++)
            {
                HashObject mainRow = tempData[i] as HashObject;
                mainRow["dlyqty"] = mainRow.GetValue<double>("qty", 0);
                bool isCollected = false;
                for (int j = i + 1; j < tempData.Count; j++)
                {
                    HashObject otherRow = tempData[j] as HashObject;
                    if (CollectCondition(mainRow, otherRow, isCountBtype))
                    {
                        isCollected = true;
                        mainRow["qty"] = mainRow.GetValue<double>("qty", 0) + otherRow.GetValue<double>("qty", 0);
                        mainRow["total"] = ClientCommonLibrary.Common.Func.Round(mainRow.GetValue<double>("total", 0), 2) + ClientCommonLibrary.Common.Func.Round(otherRow.GetValue<double>("total", 0), 2);
                        mainRow["price"] = mainRow.GetValue<double>("qty", 0) != 0 ? mainRow.GetValue<double>("total", 0) / mainRow.GetValue<double>("qty", 0) : 0;
                        // The merged row is removed and j steps back, so the row that slides into
                        // position j is still examined.
                        tempData.Remove(otherRow);
                        j--;
                    }
                }
                if (isCollected)
                {
                    mainRow["price"] = (mainRow.GetValue<double>("qty", 0) == 0) ? (0)
                                    : (mainRow.GetValue<double>("total", 0) / mainRow.GetValue<double>("qty", 0));
                    // Only merged rows have their tax rate fetched again from the service; a row
                    // that absorbed nothing keeps its own tax value.
                    mainRow["tax"] = Service.GetPtypeTaxRate(mainRow.GetValue<String>("ptypeid"));
                }
                resultData.Add(mainRow);
            }
            return resultData;
        }

        private bool CollectCondition(HashObject h1, HashObject h2, bool isCountBtype)
        {
            // Rows merge only when product, the four attribute values (the last two trimmed), the
            // date string and, when isCountBtype is true, the supplier id are all equal. Both
            // callers pass true, so different suppliers are never merged.
            return h1.GetValue<String>("ptypeid", "") == h2.GetValue<String>("ptypeid", "")
                    && h1.GetValue<String>("ftypeid", "") == h2.GetValue<String>("ftypeid", "")
                    && h1.GetValue<String>("stypeid", "") == h2.GetValue<String>("stypeid", "")
                    && h1.GetValue<String>("c3typeid", "").Trim() == h2.GetValue<String>("c3typeid", "").Trim()
                    && h1.GetValue<String>("c4typeid", "").Trim() == h2.GetValue<String>("c4typeid", "").Trim()
                    && h1.GetValue<String>("date", "") == h2.GetValue<String>("date", "")
                    && (!isCountBtype || h1.GetValue<String>("bvtypeid", "") == h2.GetValue<String>("bvtypeid", ""));
        }

        private String GetValue(HashObject h1, String key)
        {
            // Turns a null or empty value into "", so rows with no supplier group together in
            // GetListBillData.
            if (String.IsNullOrEmpty(h1.GetValue<String>(key))) return "";
            return h1.GetValue<String>(key);
        }

        /// <summary>
        /// 显示采集数据面板
        /// </summary>
        private void ShowCollectGrid(bool isShow)
        {
            // Hiding keeps the old collectGrid data; showing always rebuilds it from mainGrid's
            // selected rows, split by supplier.
            this.Form.collectGrid.IsVisible = isShow;
            if (isShow)
            {
                this.Form.collectGrid.DataSource = GetCollectData(this.Form.mainGrid.SelectedItems, true);
            }
        }
        /// <summary>
        /// 生成订单
        /// </summary>
        internal void DoMakeBuyBillClick(object sender, EventArgs e)
        {
            // Takes the rows on screen, checks them with CheckBtype, merges them with
            // GetCollectData, applies the limits in CheckMackDataMaxVaule, groups them into one
            // bill per supplier and hands the bills to ToDraft starting at index 0.
            var grid = DisplayWBuyBillGrid;
            grid.SaveData();
            var choosedGridData = GetGridSelectItems(grid);
            // In collect mode an empty selection returns without a message; in detail mode it goes
            // to CheckError below.
            if (choosedGridData.Count == 0 && DisplayWBuyBillGrid == Form.collectGrid) return;
            UIUtils.CheckError(grid.RecordCount == 0 || choosedGridData.Count == 0, "没有选择合法记录，不能生成草稿。");
            // The server check always reads mainGrid, even when collectGrid is the active grid.
            if (!CheckBtype()) return;
            IList makeData = GetCollectData(choosedGridData, true);
            if (!CheckMackDataMaxVaule(makeData)) return;
            ToDraft(0, GetListBillData(makeData));
        }

        /// <summary>
        /// 检查物料税率
        /// </summary>
        private bool CheckBtype()
        {
            // Sends the mainGrid XML to CheckBaseInfo. Every returned row's errinfo is gathered
            // into one error message, and any returned row stops draft creation.
            IList result = Service.CheckBaseInfo(GetMainGridXml());
            if (result.Count > 0)
            {
                MessageComm messageComm = new MessageComm();
                foreach (HashObject item in result)
                {
                    messageComm.AddMsg(item.GetValue<string>("errinfo"));
                }
                messageComm.ShowErrorMsg();
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获得明细列表xml
        /// </summary>
        /// <returns></returns>
        private string GetMainGridXml()
        {
            // Builds a Root element with one Record per mainGrid row that is not empty and has a
            // ptypeid. RowNo is the 1-based grid position, so skipped rows leave gaps: filled row
            // 0, blank row 1 and filled row 2 give RowNo 1 and 3. The supplier and the four
            // attribute values are written as attributes, the last two trimmed.
            StringBuilder sb = new StringBuilder();
            String btypeId, ptypeid = String.Empty;
            sb.Append("<Root>");
            for (int i = 0; i <= this.Form.mainGrid.RowCount - 1; i++)
            {
                IHashObject rowData = this.Form.mainGrid.FindRowData(i);
                if (this.Form.mainGrid.IsEmptyRow(i) || rowData == null) continue;
                ptypeid = rowData.GetValue<string>("ptypeid");
                btypeId = rowData.GetValue<string>("bvtypeid");
                if (String.IsNullOrEmpty(ptypeid))
                    continue;
                sb.Append("<Record ");
                sb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
                sb.Append(ReplaceSpecialChar("PtypeID=\"{0}\"{1}", ptypeid, " "));
                sb.Append(ReplaceSpecialChar("BtypeID=\"{0}\"{1}", btypeId, " "));
                sb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", rowData.GetValue<string>("ftypeid"), " "));
                sb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", rowData.GetValue<string>("stypeid"), " "));
                sb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", rowData.GetValue<string>("c3typeid").Trim(), " "));
                sb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", rowData.GetValue<string>("c4typeid").Trim(), " "));
                sb.Append("/>");
            }
            sb.Append("</Root>");
            return sb.ToString();
        }

        /// <summary>
        /// 替换预留字段
        /// </summary>
        /// <param name="AText"></param>
        /// <param name="spaceStr"></param>
        /// <returns></returns>
        private string ReplaceSpecialChar(string AText, Object value, string spaceStr)
        {
            // Formats first and escapes afterwards. "&" must be replaced before "<", otherwise the
            // ampersand inside "&lt;" would itself become "&amp;lt;". Only the two-character
            // sequence of two single quotes is turned into "&apos;".
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        private void ToDraft(int index, List<BillData> makeData)
        {
            // Saves the bills one at a time: each bill gets a number, its hash goes through the
            // hook and back into the BillData, and BillDraft processes it. Only on a positive
            // retCode is the voucher number advanced and the next index started from the callback.
            // With three bills, indices 0 to 2 are saved and ToDraft(3) reports 3.
            if (index < makeData.Count)
            {
                // The number is fetched just before each bill and advanced only after that bill
                // succeeds.
                makeData[index].billnumber = Service.GetBillNumber(makeData[index].vchtype);
                IHashObject param = makeData[index].ToBillHash();
                IList detail = param.GetValue<IList>("details");
                HookObject.HookBillBuildBillPackagedData(0, 150, 0, param, detail);
                param["details"] = detail;
                makeData[index].FromHash(param);
                makeData[index].SetDetailData(param);
                BillDraft billDraft = new BillDraft(makeData[index].vchtype, makeData[index]);
                billDraft.Process((result) =>
                {
                    if (result.retCode <= 0)
                    {
                        // A non-positive result stops the chain, so bills after this one are not
                        // attempted.
                        CommonFunc.ThrowErrorMsg("操作失败，请稍候重试。");
                    }
                    else
                    {
                        Service.IncVchNumber(makeData[index].vchtype, makeData[index].billdate.ToString("yyyy-MM-dd"));
                        ToDraft(++index, makeData);
                    }
                });
            }
            else
            {
                // With an empty bill list the first call already has index 0, so no success
                // message is shown.
                if (index != 0) MessageBox.Show(String.Format("生成采购订单草稿成功。本次生成【{0}】张草稿，请在草稿查询中处理。", index));
            }
        }

        public bool CheckMackDataMaxVaule(IList makeData)
        {
            // Price sign, price size and amount size go straight to CheckError. Quantity and the
            // two auxiliary quantities are collected into one warning instead. An auxiliary
            // quantity is qty divided by the product's unitrate1 or unitrate2 from local data; for
            // example qty 50,000,000 with a rate of 0.25 gives 200,000,000, above the 100,000,000
            // limit.
            MessageComm messageComm = new MessageComm();
            foreach (HashObject item in makeData)
            {
                String ptypeid = item.GetValue("ptypeid", "");
                String pfullname = item.GetValue("pfullname", "");

                UIUtils.CheckError(item.GetValue<double>("price", 0) < 0, String.Format("存货【{0}】的单价不能为负。", pfullname));
                UIUtils.CheckError(Math.Abs(item.GetValue<double>("price", 0)) > 100000000, String.Format("存货【{0}】单价超过允许的值，不能生成草稿。", pfullname));
                UIUtils.CheckError(Math.Abs(item.GetValue<double>("qty", 0) * item.GetValue<double>("price", 0)) > 100000000, String.Format("存货【{0}】金额超过允许的值，不能生成草稿。", pfullname));
                if (Math.Abs(item.GetValue<double>("qty", 0)) > 100000000) messageComm.AddMsg(String.Format("存货【{0}】数量超过允许的值，不能生成草稿。", pfullname));
                double rate2 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", ptypeid);
                if (Math.Abs(item.GetValue<double>("qty", 0)) / rate2 > 100000000) messageComm.AddMsg(String.Format("存货【{0}】辅助数量1超过允许的值，不能生成草稿。", pfullname));
                double rate3 = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", ptypeid);
                if (Math.Abs(item.GetValue<double>("qty", 0)) / rate3 > 100000000) messageComm.AddMsg(String.Format("存货【{0}】辅助数量2超过允许的值，不能生成草稿。", pfullname));
            }
            // Any collected warning is shown once for all rows and blocks draft creation.
            if (messageComm.HasMsg())
            {
                messageComm.ShowWarningMsg();
                return false;
            }
            return true;
        }
        private List<BillData> GetListBillData(IList makeData)
        {
            // Groups rows by supplier, using GetValue so a missing supplier groups as "". Each
            // group becomes one BillData whose header comes from its first row, with one detail
            // per row in input order. IsPack marks rows already used. For example, suppliers A, B,
            // A give two bills: A with rows 1 and 3, and B with row 2.
            List<BillData> listData = new List<BillData>();
            for (int i = 0; i < makeData.Count; i++)
            {
                HashObject mainRow = makeData[i] as HashObject;
                if (mainRow.GetValue<bool>("IsPack")) continue;
                String bvtypeid = GetValue(mainRow, "bvtypeid");
                BillData tempData = PackTitleDataDraft(mainRow);
                tempData.Details = new List<BillDetail>();
                tempData.Details.Add(PackColumnDataDraft(mainRow));
                mainRow["IsPack"] = true;
                for (int j = i + 1; j < makeData.Count; j++)
                {
                    HashObject otherRow = makeData[j] as HashObject;
                    // Later rows without a product are never added to another row's bill.
                    if (String.IsNullOrEmpty(otherRow.GetValue<string>("ptypeid"))) continue;
                    if (otherRow.GetValue<bool>("IsPack")) continue;

                    if (bvtypeid == GetValue(otherRow, "bvtypeid"))
                    {
                        tempData.Details.Add(PackColumnDataDraft(otherRow));
                        otherRow["IsPack"] = true;
                    }
                }
                listData.Add(tempData);
            }
            return listData;
        }

        private BillData PackTitleDataDraft(HashObject param)
        {
            // Fills the bill header: draft flag 1, the row's supplier, its QM-check need from the
            // service, the period from the form, the current operator name and redword "F".
            BillData tempData = new BillData();
            tempData.vchtype = 150; //采购订单
            tempData.draft = 1;
            tempData.btypeid = param.GetValue("bvtypeid", "");
            tempData.isqmcheck = Service.IsBtypeNeedQMCheck(tempData.btypeid);
            tempData.period = (int)this.Form.period.Value;
            tempData.inputno = GlobalStaticParams.CurrOperatorName;
            tempData.redword = "F";
            tempData.gatheringdate = ""; //付款日期
            // The bill date is parsed back from the text of the form's logon date.
            tempData.billdate = DateTime.Parse(this.Form.LogOnDate.Value.ToString());  //单据日期
            tempData.ndxsummary = "比价生单生成的采购订单草稿"; //摘要      
            return tempData;
        }

        private BillDetail PackColumnDataDraft(HashObject param)
        {
            // Builds one detail line with discount 1, so the discounted price and total equal the
            // plain ones. tax_total is total times (1 + tax/100), taxtotal is the difference and
            // taxprice is tax_total per unit. For example total 1000 at tax 13 gives 1130 and 130,
            // and with qty 100 a tax price of 11.3, before the library's rounding helpers are
            // applied.
            String bvtypeid = GetValue(param, "bvtypeid");
            BillDetail detail = new BillDetail();
            detail.ptypeid = param.GetValue("ptypeid", "");
            detail.usedtype = 1;
            detail.qty = param.GetValue("qty", 0.0);
            detail.price = ClientCommonLibrary.Common.Func.StringToTaxPrice(param.GetValue("price", 0.0));
            detail.total = ClientCommonLibrary.Common.Func.StringToTotal(param.GetValue("total", 0.0));
            detail.tax = param.GetValue<double>("tax");
            detail.ftypeid = param.GetValue("ftypeid", "");
            detail.stypeid = param.GetValue("stypeid", "");
            detail.c3typeid = param.GetValue("c3typeid", "").Trim();
            detail.c4typeid = param.GetValue("c4typeid", "").Trim();
            detail.todate = param.GetValue("date", "");
            // Looks up the supplier's own code for this product; the product id is wrapped in
            // single quotes before it is sent.
            detail.btypeothercode = Service.GetBtypeOtherCode(bvtypeid, String.Format("'{0}'", detail.ptypeid));
            detail.discount = 1;
            detail.discountprice = detail.price;
            detail.discounttotal = detail.total;
            detail.tax_total = ClientCommonLibrary.Common.Func.StringToTotal(detail.discounttotal * (1 + detail.tax / 100));
            detail.taxtotal = ClientCommonLibrary.Common.Func.StringToTotal(detail.tax_total - detail.discounttotal);
            detail.taxprice = ClientCommonLibrary.Common.Func.StringToTaxPrice(detail.tax_total / detail.qty);

            return detail;
        }

        internal void DoPriceOnChange(object sender, ColumnChangeEventArgs e)
        {
            // A price entered without a quantity is rejected and both price and total are zeroed.
            // Otherwise, if |qty × price| is above 10,000,000,000 the change is cancelled and the
            // price cleared; if not, total becomes qty × price rounded to 2 places, for example
            // qty 3 at 2.5 gives 7.5.
            HashObject rowData = e.RowData as HashObject;
            if ((String.IsNullOrEmpty(rowData.GetValue<string>("qty")) || rowData.GetValue<double>("qty", 0) == 0)
                && (Math.Abs(rowData.GetValue<double>("price", 0))) > 0)
            {
                MessageBox.Show("请先输入数量。");
                rowData["price"] = 0;
                rowData["total"] = 0;
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
                return;
            }
            if (Math.Abs(rowData.GetValue<double>("qty", 0) * rowData.GetValue<double>("price", 0)) > 10000000000)
            {
                e.Cancel = true;
                // The handler is detached while the row is rewritten, so setting price to 0 is not
                // handled as a new price edit, and is attached again before the error is raised.
                DisplayWBuyBillGrid.FindColumn("price").Change -= DoPriceOnChange;
                rowData["price"] = 0;
                rowData["total"] = 0;
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
                DisplayWBuyBillGrid.FindColumn("price").Change += DoPriceOnChange;
                CommonFunc.ThrowErrorMsg(String.Format("运算结果超过允许值,单价将自动清空。", e.Column.Caption));
            }
            rowData["total"] = ClientCommonLibrary.Common.Func.Round(rowData.GetValue<double>("qty", 0) * rowData.GetValue<double>("price", 0),2);
            DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
        }

        internal void DoTotalOnChange(object sender, ColumnChangeEventArgs e)
        {
            // The reverse of DoPriceOnChange: a total entered without a quantity is rejected,
            // otherwise price becomes total divided by quantity, for example total 90 with qty 12
            // gives 7.5; the row is written back through the selected row rather than by index.
            HashObject rowData = e.RowData as HashObject;
            if ((String.IsNullOrEmpty(rowData.GetValue<string>("qty")) || rowData.GetValue<double>("qty", 0) == 0)
                && (Math.Abs(rowData.GetValue<double>("total", 0))) > 0)
            {
                MessageBox.Show("请先输入数量。");
                rowData["price"] = 0;
                rowData["total"] = 0;
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
                return;
            }
            if (Math.Abs(rowData.GetValue<double>("qty", 0)) > 0)
                rowData["price"] = rowData.GetValue<double>("total", 0) / rowData.GetValue<double>("qty", 0);
            else
                rowData["price"] = 0;
            DisplayWBuyBillGrid.ModifySelectedRowData(rowData);
        }
        #region Report
        public void DoBeforePrintExecute(ReportInterceptorBeforeExecuteEventArgs e)
        {
            // The Carpa report takes a comma-separated list of grid names, made of the active
            // demand grid plus bottomGrid; the other report path is given only the active grid's
            // name.
            if (e.Sender.IsUsingCarpaReport)
            {
                if (this.Form.ptypeCollect.IsChecked)
                {
                    (e.Sender as CMReportAction).CarpaGrid = "collectGrid,bottomGrid";
                }
                else
                {
                    (e.Sender as CMReportAction).CarpaGrid = "mainGrid,bottomGrid";
                }
            }
            else
                e.Sender.Grid = DisplayWBuyBillGrid.Name;
        }
        /// <summary>
        /// Required by IPrintSetReportName; the report name is left unchanged.
        /// </summary>
        public void SetReportName(CMReportAction action)
        {

        }
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Loads master data first, then detail data from the active demand grid and from
            // bottomGrid in that order, using the loader for the report kind in use, and only then
            // runs the report.
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);
            XWGrid grid = new XWGrid();
            if (this.Form.ptypeCollect.IsChecked)
                grid = this.Form.collectGrid;
            else
                grid = this.Form.mainGrid;
            if (e.Sender.IsUsingCarpaReport)
            {
                PrintCommon.LoadCarpaPrintDetailData(ref e, grid);
                PrintCommon.LoadCarpaPrintDetailData(ref e, this.Form.bottomGrid);
            }
            else
            {
                PrintCommon.LoadOldPrintDetailData(ref e, grid);
                PrintCommon.LoadOldPrintDetailData(ref e, this.Form.bottomGrid);
            }
            e.DoReport();
        }
        /// <summary>
        /// Required by the interceptor interface; nothing is done after the report.
        /// </summary>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }
        #endregion Report

        #region OnClick
        //外部帮助调用
        internal void DClick(object sender, EventArgs e)
        {
            // Opens the help topic for this page by its path.
            AppUtils.ExecHelp("单据处理/比价生单", false);
        }

        //数量列change事件
        internal void DoQtychange(object sender, ColumnChangeEventArgs e)
        {
            HashObject rowData = e.RowData as HashObject;
            // A negative value shows a message whose callback later zeroes quantity and total. A
            // zero value zeroes total at once. Any other value sets total to price × new quantity
            // rounded to 2 places, for example price 4.25 and qty 8 give 34.
            if (Convert.ToDouble(e.Value) < 0)
            {
                String strErrMsg = "数量必须大于零,现已经将数量清空，请重新输入。";
                MessageBox.Show(strErrMsg, delegate()
                {
                    rowData["qty"] = 0;
                    rowData["total"] = 0;
                    e.Column.OwningGrid.ModifyRowData(e.RowIndex, rowData, true);
                    return;
                });
            }
            if (Convert.ToDouble(e.Value) == 0)
            {
                rowData["qty"] = 0;
                rowData["total"] = 0;
                e.Column.OwningGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
            else
            {
                rowData["total"] = ClientCommonLibrary.Common.Func.Round(rowData.GetValue<double>("price") * Convert.ToDouble(e.Value),2);
                e.Column.OwningGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
        }

        //存货列change事件
        internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
        {
            // Clearing the product replaces the whole row with a new empty row, so its attributes,
            // supplier, price and total are dropped together.
            XWSelectorColumn col = new XWSelectorColumn();
            if (e.Value == null || String.IsNullOrEmpty(e.Value.ToString()))
            {
                {
                    DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, DisplayWBuyBillGrid.CreateRowData(), true);
                }
            }
        }

        //往来列change事件
        internal void DoBtypeChange(object sender, ColumnChangeEventArgs e)

        {
            // Clearing the supplier clears its code, name and id together; choosing one moves
            // focus to the next editable column after the supplier name.
            if (String.IsNullOrEmpty(e.Value.ToString()))
            {
                HashObject rowData = e.RowData as HashObject;
                rowData["bvbusercode"] = "";
                rowData["bvbfullname"] = "";
                rowData["bvtypeid"] = "";
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
            else
                this.FindNextEditColumn(DisplayWBuyBillGrid, "bvbfullname").Focus();
        }

        //属性1
        internal void DoCustom1Change(object sender, ColumnChangeEventArgs e)
        {

            // The attribute id, code and name are cleared as a set so the row never keeps a code
            // without its id.
            if (String.IsNullOrEmpty(e.Value.ToString()))
            {
                HashObject rowData = e.RowData as HashObject;
                rowData["ftypeid"] = "";
                rowData["ct1usercode"] = "";
                rowData["ct1fullname"] = "";
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
        }
        //属性2
        internal void DoCustom2Change(object sender, ColumnChangeEventArgs e)
        {

            // Same as DoCustom1Change, for the second attribute's id, code and name.
            if (String.IsNullOrEmpty(e.Value.ToString()))
            {
                HashObject rowData = e.RowData as HashObject;
                rowData["stypeid"] = "";
                rowData["ct2usercode"] = "";
                rowData["ct2fullname"] = "";
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
        }
        //属性3
        internal void DoCustom3Change(object sender, ColumnChangeEventArgs e)
        {

            // Only c3typeid is cleared, because this column holds the chosen value itself;
            // Custom3Selector writes the FullName into it.
            if (String.IsNullOrEmpty(e.Value.ToString()))
            {
                HashObject rowData = e.RowData as HashObject;
                rowData["c3typeid"] = "";
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
        }
        //属性4
        internal void DoCustom4Change(object sender, ColumnChangeEventArgs e)
        {
            if (String.IsNullOrEmpty(e.Value.ToString()))
            {
                // Same as DoCustom3Change for c4typeid, which Custom4Selector also fills with a
                // FullName.
                HashObject rowData = e.RowData as HashObject;
                rowData["c4typeid"] = "";
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
        }

        //需求日期
        internal void DoDateOnChange(object sender, ColumnChangeEventArgs e)
        {
            // A cleared date is stored as "", which the comparison rules treat as no date.
            if (e.Value == null || String.IsNullOrEmpty(e.Value.ToString()))
            {
                HashObject rowData = e.RowData as HashObject;
                rowData["date"] = "";
                DisplayWBuyBillGrid.ModifyRowData(e.RowIndex, rowData, true);
            }
        }

        //存货开单读取subgird
        private void PtypeSelect(SelectorEdit e, bool isFilter)
        {
            // A row without a product offers the wider option set that includes Custom and Price;
            // a row that already has one offers only the quantity options. When called from Enter
            // with text that differs from the stored value, the typed text is sent as a filter.
            List<BaseSelectOption> options;
            IHashObject dataRow = this.Form.mainGrid.SelectedRowData;

            if (dataRow == null || String.IsNullOrEmpty(dataRow.GetValue<string>("ptypeid")))
                options = new List<BaseSelectOption>() { BaseSelectOption.HasQty, BaseSelectOption.Custom, BaseSelectOption.Price,
                    BaseSelectOption.Qty, BaseSelectOption.QtyByWeight };
            else
                options = new List<BaseSelectOption>() { BaseSelectOption.Qty, BaseSelectOption.QtyByWeight };
            HashObject VchType = new HashObject();
            VchType["SelectOption"] = options;
            if (e.Value.ToString() != e.Text && isFilter)
            {
                VchType["filterStr"] = e.Text;
                VchType["isFilter"] = true;
                VchType["isEnter"] = true;
            }
            SelectorIntf.SelectPtype(null, VchType, delegate(List<BaseInfo> records)
            {

                // The first chosen product overwrites the selected row, or a new object if none is
                // selected. Each further product gets a new object placed by AppendForceRowData.
                // Every row gets its product ids, bcustom flags used by DoCellBeginEdit, attribute
                // ids and names with codes from local data, and a quantity from InputQty when
                // positive. Price and total start at 0.
                IHashObject record = this.Form.mainGrid.SelectedRowData;

                for (int i = 0; i < records.Count; i++)
                {
                    if (record == null || i > 0)
                        record = new HashObject();
                    Ptype ptypeinfo = (Ptype)records[i];
                    record["ptypeid"] = ptypeinfo.TypeId;
                    record["pfullname"] = ptypeinfo.FullName;
                    record["pusercode"] = ptypeinfo.UserCode;
                    record["bcustom1"] = ptypeinfo.ManageCustom1;
                    record["bcustom2"] = ptypeinfo.ManageCustom2;
                    record["bcustom3"] = ptypeinfo.ManageCustom3;
                    record["bcustom4"] = ptypeinfo.ManageCustom4;
                    record["ftypeid"] = ptypeinfo.ftypeid;
                    record["ct1fullname"] = ptypeinfo.CustomName1;
                    record["ct1usercode"] = LocalBaseInfo.GetBasicLocalValueByString("custom1", "fusercode", ptypeinfo.ftypeid);
                    record["stypeid"] = ptypeinfo.stypeid;
                    record["ct2fullname"] = ptypeinfo.CustomName2;
                    record["ct2usercode"] = LocalBaseInfo.GetBasicLocalValueByString("custom2", "susercode", ptypeinfo.stypeid);
                    record["c3typeid"] = ptypeinfo.c3typeid;
                    record["c4typeid"] = ptypeinfo.c4typeid;
                    if (ptypeinfo.InputQty > 0)
                        record["qty"] = ptypeinfo.InputQty;
                    else
                        record["qty"] = 0;
                    record["price"] = 0;
                    record["total"] = 0;
                     // Tax starts as the product's own rate; GetCollectData replaces it only for
                     // rows that absorb others.
                     record["tax"] = ptypeinfo.TaxRate;
                    if (i == 0)
                        ModifySelRowDataAndAppendRow(record); 
                    else
                        AppendForceRowData(record);
                }

                // Only the Enter path moves focus on past the product columns.
                if (isFilter)
                    FindNextEditColumn(this.Form.mainGrid, "pfullname").Focus();
            }
            );
        }

        //存货回车事件
        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {
            // Turns off the default move to the next cell and marks the key handled, then opens
            // the product selector with filtering.
            e.FocusNext = false;
            this.PtypeSelect(e.Edit, true);
            e.Cancel = true;
        }

        //存货选择按扭
        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {
            // The button opens the selector without a filter.
            PtypeSelect(e.Edit, false);
        }

        /// <summary>
        ///加载存货档案多记录
        /// </summary>
        public void AppendForceRowData(Object rowData)
        {
            // Searches from the row after the selected one to the last row for a slot that has no
            // record or no ptypeid, overwrites it, and appends a row only when none is found. The
            // selection does not move, so each further product searches again from the same point
            // and skips the rows already filled; for example with row 2 selected, row 3 filled and
            // row 4 empty, the record goes into row 4.
            bool isCreated = false;
            for (int i = this.Form.mainGrid.SelectedRowIndex + 1; i <= this.Form.mainGrid.RowCount - 1; i++)
            {
                IHashObject item;
                if (i > this.Form.mainGrid.RecordCount - 1)
                    item = null;
                else
                    item = this.Form.mainGrid.GetRowData(i);
                if (item == null || String.IsNullOrEmpty(item.GetValue<string>("ptypeid")))
                {
                    this.Form.mainGrid.ModifyRowData(i, rowData, true);
                    isCreated = true;
                    break;
                }
            }

            if (!isCreated)
            {
                this.Form.mainGrid.AppendRowData(rowData, true);
            }
        }


        /// <summary>
        /// 覆盖首行并在下方添加一个row
        /// </summary>
        /// <param name="rowData"></param>
        public void ModifySelRowDataAndAppendRow(Object rowData)
        {
            // The selected row is overwritten and a row is added below it; the selection mark on
            // that row is set and then cleared, so it ends unmarked.
            Form.mainGrid.ModifySelRowDataAndAppendRow(rowData as IHashObject);
            this.Form.mainGrid.SetRowSelected(this.Form.mainGrid.SelectedRowIndex, true);
            this.Form.mainGrid.SetRowSelected(this.Form.mainGrid.SelectedRowIndex, false);
        }

        internal void DoRowEnterPress(object sender, CancelEventArgs e)
        {
            // Enter moves focus from quantity to price, from price to total and from total to
            // date; the checks read the column captured before the first move, so one key press
            // moves only one step.
            Column pressedColumn = this.Form.mainGrid.FocusedColumn;
            if (pressedColumn == null)
                return;
            if (pressedColumn.DataField == "qty")
                this.Form.mainGrid.FocusSelectedRowColumn("price");
            if (pressedColumn.DataField == "price")
                this.Form.mainGrid.FocusSelectedRowColumn("total");
            if (pressedColumn.DataField == "total")
                this.Form.mainGrid.FocusSelectedRowColumn("date");
        }

        /// <summary>
        /// 选择Grid中多选中单元格
        /// </summary>
        internal void DoAfterToggleSelectAll(object sender, MultiSelectColumnAfterToggleSelectAllEventArgs e)
        {
            // After select-all, any checked row without a product is unchecked again, so blank
            // rows never take part in comparison or draft creation.
            MultiSelectColumn multi = sender as MultiSelectColumn;
            DataGrid grid = multi.OwningGrid;
            for (int i = 0; i < grid.RowCount; i++)
            {
                if (grid.FindRowData(i) == null) continue;
                IHashObject rowData = grid.GetRowData(i);

                if (rowData.GetValue<bool>("checked", false) && string.IsNullOrEmpty(rowData.GetValue<String>("ptypeid")))
                {
                    rowData["checked"] = false;
                    grid.ModifyRowData(i, rowData, true);
                }
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            // Closes the page's form.
            this.Form.Close();
        }
        /// <summary>
        /// 定义一个委托
        /// 当用户右击mainGrid的时候，往系统默认右键菜单中增加一个“增加一行”菜单，并添加响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DoGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Adds a menu item that appends a row through DoGridAddRow; whether it shows is
            // decided later in mainGrid_PopopMenuLoaded.
            MenuItem menuItem = new MenuItem();
            menuItem = new MenuItem();
            menuItem.Text = "增加一行";
            menuItem.Click += new EventHandler(DoGridAddRow);
            e.PopupMenu.Items.Add(menuItem);
        }
        /// <summary>
        /// The item is shown only when the last mainGrid row has data with a product, so at most
        /// one blank row can be added at the end; the loop stops at the first item with that text.
        /// </summary>
        private void mainGrid_PopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Text == "增加一行")
                {
                    if (this.Form.mainGrid.FindRowData(this.Form.mainGrid.RowCount - 1) == null) item.IsVisible = false;
                    else if (String.IsNullOrEmpty(this.Form.mainGrid.FindRowData(this.Form.mainGrid.RowCount - 1).GetValue<String>("ptypeid")))
                        item.IsVisible = false;
                    else item.IsVisible = true;
                    break;
                }
            }
        }

        /// <summary>
        /// 对mainGrid右键添加“一行”增加一个最后加一新行的响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoGridAddRow(object sender, EventArgs e)
        {
            // Appends a row with no data to the end of mainGrid.
            this.Form.mainGrid.AppendRowData(null);
        }

        // 询价数量显示为﹢∞
        internal void DoQtyUpGetText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Empty bottomGrid rows keep their own text; a zero upper quantity is shown as the
            // infinity mark.
            if (this.Form.bottomGrid.IsEmptyRow(e.RowIndex)) return;

            if (ClientCommonLibrary.Common.Func.StringToQty(e.Value) == 0)
                e.Text = Positive_Infinity;
        }
        #endregion OnClick

        #region 比价Grid增加属性选择器

        internal void DoCustom3Select(object sender, SelectorButtonClickEventArgs e)
        {
            // The button opens the attribute selector without filtering.
            Custom3Selector(e.Edit, false);
        }

        internal void DoCustom3Enter(object sender, SelectorEnterPressEventArgs e)
        {
            // Turns off the default move to the next cell, opens the selector and marks the key
            // handled.
            e.FocusNext = false;
            Custom3Selector(e.Edit, true);
            e.Cancel = true;
        }

        private void Custom3Selector(SelectorEdit e, bool isFilter)
        {
            // Needs a selected mainGrid row, whose ptypeid is passed so the selector lists values
            // for that product. The first result's FullName is stored in c3typeid, and focus then
            // moves past that column in the active grid. Rows are always read and written in
            // mainGrid.
            if (Form.mainGrid.SelectedRowIndex < 0 || Form.mainGrid.SelectedRowData == null) return;
            IHashObject dataRow = this.Form.mainGrid.SelectedRowData;
            e.SelectorPageParams["ptypeid"] = dataRow.GetValue<string>("ptypeid");
            SelectorIntf.SelectCT3(e, new List<BaseSelectOption>() { BaseSelectOption.Free1 },
                delegate(List<BaseInfo> result)
                {
                    IHashObject dataRow1 = this.Form.mainGrid.SelectedRowData;
                    dataRow1["c3typeid"] = result[0].FullName;
                    Form.mainGrid.ModifySelectedRowData(dataRow1);
                    this.FindNextEditColumn(DisplayWBuyBillGrid, "c3typeid").Focus();
                }
            );

        }

        internal void DoCustom4Select(object sender, SelectorButtonClickEventArgs e)
        {
            Custom4Selector(e.Edit, false);
        }

        internal void DoCustom4Enter(object sender, SelectorEnterPressEventArgs e)
        {
            e.FocusNext = false;
            Custom4Selector(e.Edit, true);
            e.Cancel = true;
        }

        private void Custom4Selector(SelectorEdit e, bool isFilter)
        {
            // Same as Custom3Selector for the fourth attribute, with the FullName stored in
            // c4typeid.
            if (Form.mainGrid.SelectedRowIndex < 0 || Form.mainGrid.SelectedRowData == null) return;
            IHashObject dataRow = this.Form.mainGrid.SelectedRowData;
            e.SelectorPageParams["ptypeid"] = dataRow.GetValue<string>("ptypeid");
            SelectorIntf.SelectCT4(e, new List<BaseSelectOption>() { BaseSelectOption.Free1 },
                delegate(List<BaseInfo> result)
                {
                    IHashObject dataRow1 = this.Form.mainGrid.SelectedRowData;
                    dataRow1["c4typeid"] = result[0].FullName;
                    Form.mainGrid.ModifySelectedRowData(dataRow1);
                    this.FindNextEditColumn(DisplayWBuyBillGrid, "c4typeid").Focus();
                }
            );
        }

        internal void DoCT1SelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Passes the selected mainGrid row's product to the first attribute selector before it
            // opens; with no selected row nothing is set.
            if (Form.mainGrid.SelectedRowIndex < 0 || Form.mainGrid.SelectedRowData == null) return;
            e.Edit.SelectorPageParams["ptypeid"] = this.Form.mainGrid.SelectedRowData.GetValue<string>("ptypeid");
        }

        internal void DoCT2SelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Same as DoCT1SelectorInit for the second attribute selector.
            if (Form.mainGrid.SelectedRowIndex < 0 || Form.mainGrid.SelectedRowData == null) return;
            e.Edit.SelectorPageParams["ptypeid"] = this.Form.mainGrid.SelectedRowData.GetValue<string>("ptypeid");
        }

        #endregion

        /// <summary>
        ///    获取下一个列编辑状态的列
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="dataField"></param>
        /// <returns></returns>
        protected Column FindNextEditColumn(XWGrid grid, string dataField)
        {
            // Walks the columns in display order, or in declared order when none is set, and first
            // finds the named column. It then returns the first later column that is editable,
            // enabled and visible, that passes IBillCheckColumnCanModify when the action
            // implements it, and that is not of the same type. So after pfullname the paired
            // pusercode is skipped. It returns null when no column qualifies.
            Column column = null;
            Column findColumn = null;
            bool isFind = false;
            if (grid.ColumnsDisplayOrder.Count > 0)
            {
                for (int i = 0; i < grid.ColumnsDisplayOrder.Count; i++)
                {
                    column = grid.FindColumn(grid.ColumnsDisplayOrder[i]);
                    if (!isFind && column.DataField.Equals(dataField))
                    {
                        findColumn = column;
                        continue;
                    }
                    if (column.IsReadOnly || column.IsEnabled == false || column.IsVisible == false)
                        continue;
                    if (column.OwningGrid.Form.Action is IBillCheckColumnCanModify
                        && !((column.OwningGrid.Form.Action as IBillCheckColumnCanModify).CheckColumnCanModify(column, grid.SelectedRowIndex, grid.SelectedRowData)))
                        continue;
                    if (findColumn != null && !IsSameType(column, findColumn))
                    {
                        isFind = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    column = grid.Columns[i];
                    if (!isFind && column.DataField.Equals(dataField))
                    {
                        findColumn = column;
                        continue;
                    }
                    if (column.IsReadOnly || column.IsEnabled == false || column.IsVisible == false)
                        continue;
                    if (column.OwningGrid.Form.Action is IBillCheckColumnCanModify
                        && !((column.OwningGrid.Form.Action as IBillCheckColumnCanModify).CheckColumnCanModify(column, grid.SelectedRowIndex, grid.SelectedRowData)))
                        continue;
                    if (findColumn != null && !IsSameType(column, findColumn))
                    {
                        isFind = true;
                        break;
                    }
                }
            }
            if (isFind) return column;
            return null;
        }
        /// <summary>
        ///    两列是否为同一类型列
        /// </summary>
        /// <param name="column1"></param>
        /// <param name="column2"></param>
        /// <returns></returns>
        protected bool IsSameType(Column column1, Column column2)
        {
            // Two columns count as one type when they share a data field or both belong to the
            // same code and name pair, which lets FindNextEditColumn skip the other half of a
            // pair.
            if (column1.DataField.Equals(column2.DataField)) return true;                       // 编码、名称
            if (AppUtils.CheckExists(column1.DataField, new string[] { "pusercode", "pfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "pusercode", "pfullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "kusercode", "kfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "kusercode", "kfullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "ausercode", "afullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "ausercode", "afullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "dusercode", "dfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "dusercode", "dfullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "musercode", "mfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "musercode", "mfullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "psusercode", "psfullname" }) && AppUtils.CheckExists(column2.DataField, new string[] { "psusercode", "psfullname" })) return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "psusercode2", "psfullname2" }) && AppUtils.CheckExists(column2.DataField, new string[] { "psusercode2", "psfullname2" })) return true;
            return false;
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // collectGrid starts hidden, and its parent block is rendered again so the layout
            // reflects that.
            this.Form.collectGrid.IsVisible = false;
            (this.Form.collectGrid.Parent as Galbenia.Windows.Controls.VBlock).Render();
        }

        #region PriceMakeBillAction 构造函数

        /// <summary>
        /// Wraps a form that already exists.
        /// </summary>
        public PriceMakeBillAction(PriceMakeBillForm form)
            : base(form)
        {
        }
        /// <summary>
        /// The form is created later through CreateForm.
        /// </summary>
        public PriceMakeBillAction()
            : base()
        {
        }
        protected override PriceMakeBillForm CreateForm()
        {
            // Loads the page layout from its gaml resource path.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PriceMakeBillForm>("BuyManage/Bills/PriceMakeBill.gaml");
        }
        #endregion
    }
}
