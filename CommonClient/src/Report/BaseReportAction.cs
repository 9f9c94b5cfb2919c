/*
 * Base behaviour for report pages that show a grid of query results. Initialize finds the named
 * controls, reads the incoming query hash from a hidden field and applies permissions. After that
 * the page keeps two parallel forms of the query: queryParams, the raw hash handed to the grid
 * pager, and basicParams, a typed copy rebuilt from it by SetBasicParams. The query dialog,
 * refresh, cost-calculation and print handlers all read or rewrite these two, and powerDetail, set
 * in SetRight, gates printing and cost calculation. The remaining members mask cost columns,
 * recalculate the rate column and its summary, and turn query fields into print master data.
 */
namespace CommonClient.Report {
    using System;
    using Carpa.Collections;
    using Galbenia.Windows;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using CommonClient;
    using CommonClient.CommonBox;
    using CommonClient.CostCalculate;
    using ClientCommonLibrary.Common;
    using System.Collections.Generic;
    using CommonServer.Report.Proxy;
    using ClientCommonLibrary.Bills.Common;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Text.RegularExpressions;
    using System.Windows;
    using ReportQueryCondition = CommonClient.Common.ReportQueryCondition;

/// <summary>
/// The three print interfaces are served by DoBeforePrint and DoAfterReport, by HasPrintRight, and
/// by SetReportName. TService must be a BaseReportServiceProxy because the refresh and permission
/// paths call its IsDBToPager, CheckIniOver, GetCostCaculateRight and GetInventoryAccounting.
/// </summary>
public abstract class BaseReportAction<TForm, TService> : PageAction<TForm, TService>, 
        IPrintReportInterceptor, IPrintReportCheckRight, IPrintSetReportName where TForm : Form where TService : BaseReportServiceProxy
    {

        /// <summary>
        /// 明细grid
        /// </summary>
        protected XWGrid grid;
        /// <summary>
        /// 隐藏的grid
        /// </summary>
        protected XWGrid hiddenGrid;

        /// <summary>
        /// 查询标签
        /// </summary>
        protected Label lblCondition;
        
        /// <summary>
        /// 查询参数
        /// </summary>
        protected IHashObject queryParams = new HashObject();
        /// <summary>
        /// 基本参数
        /// </summary>
        protected TBasicParams basicParams = new TBasicParams();
        /// <summary>
        /// 存储合计信息的表
        /// </summary>
        protected IHashObject colSum = new HashObject();
        /// <summary>
        /// 明细功能权限
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();
        /// <summary>
        /// 需要***的列名
        /// </summary>
        protected List<string> needStartCol = new List<string>();

        /// <summary>
        /// 筛选时需要用到的
        /// </summary>
        private List<string> typeidFileds = new List<string>() { "PTypeId", "BTypeId", "STypeId", "CTypeId", "ETypeId", "KTypeId" };


        /// <summary>
        /// //过滤定位操作栏
        /// </summary>
        protected CMGridOperationTools gridOperationTools;
        /// <summary>
        /// 表格定位操作类
        /// </summary>
        protected CommonClient.CommonBox.CMGridOperation mGridOperation;

        /// <summary>
        /// 默认显示的列Captions
        /// </summary>
        protected List<string> defaultShowCaptions = new List<string>();

        /// <summary>
        /// 需要过滤类型
        /// </summary>
        protected static List<BasicType> NeedFilterType = new List<BasicType> { BasicType.Partner, BasicType.Ktype, BasicType.Keeper, BasicType.Kind };

        //菜单项lable是否显示的属性名(用于明细跳转)
        protected List<string> defaultShowBaseInfoFields = new List<string>();
        
        public BaseReportAction() {
        }
        
        public BaseReportAction(TForm form) : base(form) {
        }
        
        /// <summary>
        /// The order matters: InitControls assigns grid, lblCondition and queryParams, and the
        /// later steps read them, so IniLocateAndFilter, SetRight and the grid calls must stay
        /// after it.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            // Runs before InitControls, so basicParams is filled from the hidden field even before
            // lblCondition exists; the label text is applied later by ShowQueryParamStr.
            IniBasicParams();
            InitControls();
            IniLocateAndFilter();
            // SetRight parses the "powerdetail" entry of the queryParams that InitControls just
            // took from the hidden field; until then powerDetail is the empty default.
            SetRight();
            SetGridPopopMenuLoaded();
            ShowQueryParamStr(basicParams.QueryParamStr);
            ClientCommonLibrary.Common.CommonFunc.SetXWGridRightDisableFields(grid);
            ClientCommonLibrary.Common.CommonFunc.HideGridSelectColumn(grid);
            // Runs last, so the default visible-column set is applied after the right-disabled
            // fields and the select column have been handled.
            SetGridDefaultHiddenCaptions();
        }

        /// <summary>
        /// Subclasses fill defaultShowCaptions and defaultShowBaseInfoFields in
        /// InitDefaultShowCaptions; if they leave both lists empty, the base call passes two empty
        /// lists.
        /// </summary>
        protected virtual void SetGridDefaultHiddenCaptions() {
            InitDefaultShowCaptions();
            //默认显示列
            HiddenGridCaptions(grid as CMXWGrid);
        }

        /// <summary>
        /// 默认要执行隐藏的Captions
        /// </summary>
        protected virtual void InitDefaultShowCaptions() { 
        }
        
        /// <summary>
        /// The parameter shadows the grid field, and the caller passes grid as CMXWGrid, which is
        /// null when the grid is a plain XWGrid.
        /// </summary>
        protected void HiddenGridCaptions(CMXWGrid grid)
        {
            CommonFunc.SetGridDefaultColumns(grid, defaultShowCaptions, defaultShowBaseInfoFields, false);
        }

        /// <summary>
        /// 初始化定位和过滤
        /// </summary>
        protected virtual void IniLocateAndFilter() {
            // When the form has no control named "grid", mGridOperation stays null, so
            // DoFilterClick, DoLocateClick and DoGridRefresh need a grid on the form.
            if (grid != null) {
                mGridOperation = new CommonClient.CommonBox.CMGridOperation(grid);
            }
        }
        
        protected virtual void IniBasicParams() {
            IHashObject obj;
            // The hidden field carries an IHashObject prepared by the page that opened this one; a
            // value of any other type yields null and basicParams keeps its defaults.
            if (Form.FindControl("queryParams") != null ) { //从采购汇总表传进来的
                obj = (((HiddenField)Form.FindControl<HiddenField>("queryParams")).Value as IHashObject);
                if (obj != null) {
                    // Reads the entry back as a typed List<QueryFields> and stores it under the
                    // same key, so FromHash finds a list and not whatever object the hash held.
                    obj["queryFields"] = obj.GetValue<List<QueryFields>>("queryFields");
                    basicParams.FromHash(obj);
                }
            }
        }
        
        protected virtual void SetGridPopopMenuLoaded() {
            if (grid != null) {
                // Hooks the grid's menu-loaded event to DoGridPopopMenuLoaded, which is empty
                // here, so subclasses add menu items by overriding it.
                grid.PopopMenuLoaded += new System.EventHandler<XWGridPopopMenuEventArgs>(this.DoGridPopopMenuLoaded);
            }
        }
        
        /// <summary>
        /// Sums every column over all grid rows by DataField and writes the totals into colSum,
        /// overwriting earlier totals for the same field; e.g. rows with total 10 and 5.5 give
        /// colSum["total"] = 15.5, and an empty grid gives 0 for each column.
        /// </summary>
        protected virtual IHashObject GetColSum() {
            for (int i = 0; i < grid.Columns.Count; i++) {
                double tempSum = 0;
                string dataField = grid.Columns[i].DataField;
                for (int j = 0; j < grid.RowCount; j++) {
                    IHashObject rowData = grid.FindRowData(j);
                    try {
                        tempSum += rowData.GetValue<double>(dataField);
                    }
                    catch
                    {
                        tempSum = 0;
                    }
                }
                colSum[dataField] = tempSum;
            }
            return colSum;
        }
        
        protected virtual void InitControls() {
            // The direct casts mean a control with one of these names but a different type throws
            // here, while a missing control leaves the field null.
            grid = (XWGrid)Form.FindControl("grid");
            lblCondition = (Label)Form.FindControl("lblCondition");
            gridOperationTools = (CMGridOperationTools)Form.FindControl("GridOperation");
            if (lblCondition != null) {
                // Makes the condition label as wide as the host content minus 100 pixels.
                lblCondition.Width = System.Windows.Application.Current.Host.Content.ActualWidth - 100;
            }
            // The cost-calculation button is hidden, but its presence still matters:
            // RefreshGridData and DoGridRefresh check for it to send refreshes through the
            // cost-calculation path.
            if (Form.FindControl("BtnCostCaculate") != null) {
                if (Form.FindControl("BtnCostCaculate") is CMToolButton) {
                    ((CMToolButton)Form.FindControl<CMToolButton>("BtnCostCaculate")).IsVisible = false;
                } else {
                    ((Button)Form.FindControl<Button>("BtnCostCaculate")).IsVisible = false;
                }
            }
            IniGridOperationTools();
            // Replaces the empty default with the hidden-field hash; the `as HashObject` cast
            // gives null for other types, which is why later methods test queryParams for null.
            if (Form.FindControl<HiddenField>("queryParams") != null) {
                queryParams = ((HiddenField)Form.FindControl<HiddenField>("queryParams")).Value as HashObject;
            }
        }
        
        protected virtual void IniGridOperationTools() {
            // The grid filter bar is shown only when Service.IsDBToPager() returns false.
            if (gridOperationTools != null) gridOperationTools.GridFilterVisible = !Service.IsDBToPager();
        }
        
        protected virtual void SetBasicParams() {
            // Rebuilds basicParams from the current queryParams. It is called after each
            // query-dialog OK and after DoBeforeResfreshClick rewrites the KTypeId, queryFields
            // and QueryParamStr keys.
            IHashObject param = queryParams.Clone();
            basicParams.FromHash(param);
        }
        
        protected virtual Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return new Condition();
        }
        
        /// <summary>
        /// Flow: the BeforeQueryConditonClick gate, then the subclass's Condition built from the
        /// current basicParams, then the modal dialog. On OK the dialog's PageParams are merged
        /// into queryParams, basicParams is rebuilt, and AfterQueryConditonClick refreshes the
        /// grid.
        /// </summary>
        internal virtual void BtnQueryConditonClick(object sender, EventArgs e) {
            if (!this.BeforeQueryConditonClick()) return ;
            Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            var queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryParams["String01"] = ""; //String01 为洽谈业务套打相关的都有的字段，若是清空了商品等条件，则要恢复到默认显示(previewbiztypeprinteditpriceaction.cs)
            queryForm.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1) {
                BeforeQueryFormOk();
                // Keys the dialog returns overwrite existing entries, and keys it does not return
                // keep their previous values in queryParams.
                foreach (string key in queryForm.Form.PageParams.Keys) {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }
        
        protected virtual void BeforeQueryFormOk() {
        }
        
        internal virtual void BtnCloseClick(object sender, EventArgs e) {
            Form.Close();
        }
        
        /// <summary>
        /// Returning false cancels opening the query dialog; the base version always returns true.
        /// </summary>
        protected virtual bool BeforeQueryConditonClick() {
            bool returnValue = true;
            if (queryParams != null) {
            }
            return returnValue;
        }
        
        /// <summary>
        /// BackToList runs before RefreshGridData, so a subclass can switch views before the new
        /// data loads.
        /// </summary>
        protected virtual void AfterQueryConditonClick() {
            BackToList();
            RefreshGridData();
        }
        
        protected virtual void BackToList() {
        }
        
        /// <summary>
        /// Same body as BtnRefreshData; both let BeforeResfreshClick adjust the query before
        /// reloading.
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e) {
            BeforeResfreshClick();
            RefreshGridData();
        }
        
        internal void BtnRefreshData(object sender, EventArgs e) {
            BeforeResfreshClick();
            RefreshGridData();
        }
        
        protected virtual void BeforeResfreshClick() {
        }
        
        /// <summary>
        /// The label is updated first from basicParams, so it reflects the last SetBasicParams.
        /// When the form has BtnCostCaculate, the reload goes through BtnCostCaculateClick, which
        /// itself ends in the same pager refresh, either at once or after its dialog closes.
        /// </summary>
        protected virtual void RefreshGridData() {
            ShowQueryParamStr(basicParams.QueryParamStr);
            if (Form.FindControl("BtnCostCaculate") == null) {
                grid.Pager.Refresh(queryParams, new Action(this.AfterRefreshGridData));
            } else {
                BtnCostCaculateClick(null, null);
            }
        }
        
        /// <summary>
        /// 用于显示查询条件
        /// </summary>
        /// <param name="queryParamStr"></param>
        protected virtual void ShowQueryParamStr(string queryParamStr) {
            // A null label leaves nothing to update, so pages without lblCondition still refresh
            // normally.
            if (lblCondition != null) lblCondition.Text = queryParamStr;
        }
        
        protected virtual void AfterRefreshGridData() {
        }
        
        /// <summary>
        /// Summary rate is profittotal * 100 / (total - totalback), rounded to 2 places, with 0
        /// when the denominator is 0; e.g. 30, 250, 50 give 30 * 100 / 200 = 15.00. It is skipped
        /// when the rate column is missing or masked.
        /// </summary>
        internal virtual void gridOnSummaryLoaded(object sender, EventArgs e) {
            if (!CheckColumnSum("rate")) return;
            decimal profittotal = GetSummaryValue("profittotal");
            decimal total = GetSummaryValue("total");
            decimal totalback = GetSummaryValue("totalback");
            decimal rate = decimal.Round(((total - totalback) == 0 ? (0) : (profittotal * 100 / (total - totalback))), 2);
            (sender as XWGrid).Columns["rate"].SummaryValue = rate;
        }
        
        /// <summary>
        /// 销售毛利专属
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void gridOnSummaryLoaded_sale(object sender, EventArgs e) {
            // Same formula with maoli as the numerator; e.g. maoli 20, total 160, totalback 10
            // give 2000 / 150 = 13.33.
            if (!CheckColumnSum("rate")) return;
            decimal profittotal = GetSummaryValue("maoli");
            decimal total = GetSummaryValue("total");
            decimal totalback = GetSummaryValue("totalback");
            decimal rate = decimal.Round(((total - totalback) == 0 ? (0) : (profittotal * 100 / (total - totalback))), 2);
            (sender as XWGrid).Columns["rate"].SummaryValue = rate;
        }

        /// <summary>
        /// Looks up the field grid by column name; returns false when the column is absent or when
        /// OnAfterDataBind has set its ReplaceText to "***", which stops both rate recalculations.
        /// </summary>
        public bool CheckColumnSum(string columnName) {
            if (grid.Columns[columnName] != null)
            {
                return grid.Columns[columnName].ReplaceText != "***";
            }
            else
                return false;
        }
        
        /// <summary>
        /// A missing column and a null summary both count as 0, so the rate formulas fall back to
        /// their zero case and do not throw.
        /// </summary>
        protected decimal GetSummaryValue(string columnName) {
            Column col = grid.FindColumn(columnName);
            if (col != null) {
                return (col.SummaryValue == null ? 0 : col.SummaryValue.Value);
            } else {
                return 0;
            }
        }
        
        /// <summary>
        /// Only the rate column is rewritten: blank text shows "0", masked text is left as "***",
        /// and numeric text is rounded to 2 decimals, e.g. "3.14159" becomes 3.14.
        /// </summary>
        internal virtual void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e) {
            if (e.Column.DataField == "rate") {
                if (e.Text.Trim() == "") e.Text = "0";
                if (e.Text.Trim() == "***") return;
                Regex reg = new Regex(@"(\-?\d+\.?\d*)");
                if (reg.IsMatch(e.Text)) {
                    decimal val = decimal.Round(decimal.Parse(e.Text), 2);
                    e.Text = (val.ToDouble()).ToString();                    
                }                
            }
        }

        /// <summary>
        /// 重算一行数据中的成本毛利率
        /// </summary>
        public void CountRowRate() {
            // Uses the cost profit and total fields as numerator and denominator.
            CountRowRate("profittotal", "total");
        }

        /// <summary>
        /// 重算一行数据中的成本毛利率
        /// </summary>
        public void CountRowRate(string pTotalName,string totalName) {
            // Only in the sort-number view or summary view, and only when an unmasked rate column
            // exists. Each row with a rate key gets rate = profit * 100 / total, rounded to 2
            // places, with 0 for a zero total; e.g. 45 and 300 give 15.00.
            XWGridState gridState = grid.XWGridState;
            if ((gridState == XWGridState.SortNoCalcView || gridState == XWGridState.SummaryView) && ColumnsIsExits(grid, "rate")) {
                if (!CheckColumnSum("rate")) return;
                for (int i = 0; i < grid.DataSource.Count; i++) {
                    HashObject rowData = grid.DataSource[i] as HashObject;
                    if (rowData.ContainsKey("rate") || (rowData.ContainsKey("rate") && rowData.GetValue<int>("sortno") % 2 == 0) ) {                        
                        decimal profittotal = rowData.GetValue<decimal>(pTotalName);
                        decimal total = rowData.GetValue<decimal>(totalName);
                        decimal rate = decimal.Round((total == 0 ? (0) : (profittotal * 100 / total)), 2);
                        rowData["rate"] = rate;
                    }
                }
            }
        }

        /// <summary>
        /// 看列名是否存在
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="dataField"></param>
        /// <returns></returns>
        public bool ColumnsIsExits(XWGrid grid, string dataField) {
            // Matches on DataField by linear scan, unlike the grid.Columns[name] indexer used by
            // CheckColumnSum.
            for (int i = 0; i < grid.Columns.Count; i++) {
                if (grid.Columns[i].DataField == dataField) return true;
            }
            return false;
        }
              
        /// <summary>
        /// 进行"***"替换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnAfterDataBind(object sender, EventArgs e)
        {            
            // Fetches the grid by name again and not from the field. When CheckViewCost is false,
            // every row's value in each listed column that exists becomes "***". NumberColumns
            // also get ReplaceText "***", and that later makes CheckColumnSum return false.
            XWGrid grid = Form.FindControl<XWGrid>("grid");
            if (grid.DataSource == null) return;
            for(int i=0;i<grid.RowCount;i++)
            {                
                if (grid.DataSource.Count > 0)
                {
                    HashObject hashObj = (HashObject)grid.DataSource[i];
                    if (queryParams.GetValue<bool>("CheckViewCost") == false)
                    {
                        //成本不显示，替换为未***
                        for (int j = 0; j < needStartCol.Count; j++)
                        { 
                            if (needStartCol.Contains( needStartCol[j]) && grid.FindColumn(needStartCol[j]) != null)
                            {
                                hashObj[needStartCol[j]] = "***";
                                if (grid.FindColumn(needStartCol[j]) is NumberColumn)
                                {
                                    NumberColumn numberColumn = (NumberColumn)grid.FindColumn(needStartCol[j]);
                                    if (numberColumn == null)
                                    {
                                        continue;
                                    }
                                    numberColumn.ReplaceText = "***";
                                }
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// 库存成本测算Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void BtnCostCaculateClick(object sender, EventArgs e) {
            // Three checks must all pass: the detail right from SetRight, Service.CheckIniOver and
            // Service.GetCostCaculateRight. If they do, the modal cost calculation gets the
            // current queryParams and the pager refreshes when that form closes; otherwise the
            // pager refreshes at once with the same callback.
            if (powerDetail.Detail[FuncDetailPowers.CostCaculateR] && Service.CheckIniOver() && Service.GetCostCaculateRight()) {
                ReportCostCalculateAction costCalculateAction = new ReportCostCalculateAction();
                costCalculateAction.PageParams = queryParams;
                costCalculateAction.ExecuteModal();
                costCalculateAction.Form.Closed += delegate(object se1, EventArgs e1) {
                    grid.Pager.Refresh(queryParams, new Action(this.AfterRefreshGridData));
                };
            }
            else
            {
                grid.Pager.Refresh(queryParams, new Action(this.AfterRefreshGridData));
            }
        }

        /// <summary>
        /// 删除当前选择行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoDeleteOneRow(object sender, EventArgs e) { 
            // Looks up the grid as a DataGrid by name and removes the row at its current selection
            // index.
            DataGrid grid = Form.GetControl<DataGrid>("grid");
            grid.DeleteRow(grid.SelectedRowIndex);
        }

        /// <summary>
        /// 显示菜单加载完成virtual方法供子类重载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e) { 
            
        }

        /// <summary>
        /// 刷新pupumenu的item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e) {
            // Adds a "删除一行" item that calls DoDeleteOneRow for the selected row.
            MenuItem miDelete = new MenuItem();
            miDelete.Text = "删除一行";
            miDelete.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(miDelete);
        }

        /// <summary>
        /// 设权限
        /// </summary>
        public virtual void SetRight() {
            // Parses the "powerdetail" string into powerDetail, which HasPrintRight,
            // BtnCostCaculateClick and DoGridRefresh read later. When btnPrint exists, the same
            // print right also sets the grid's export and distribution flags; without btnPrint
            // those flags stay unchanged.
            if (queryParams != null) {
                powerDetail = CommonFunc.GetDetailLimit(queryParams.GetValue<string>("powerdetail", ""));
                if ( Form.FindControl("btnPrint") != null) {
                    bool isPrint = powerDetail.Detail[FuncDetailPowers.Print];
                    if (Form.FindControl("btnPrint") is CMToolPrintButton) {
                        ((CMToolPrintButton)Form.FindControl<CMToolPrintButton>("btnPrint")).IsVisible = isPrint;
                    } else {
                        ((Button)Form.FindControl<Button>("btnPrint")).IsVisible = isPrint;
                        ((Button)Form.FindControl<Button>("btnPrint")).Width = 65;
                    }
                    grid.AllowExport = isPrint;
                    grid.AllowDistributingReport = isPrint;
                }
            }
        }

        


        //设置标签属性值
        protected virtual QueryFields SetLabelQuery(TBasicParams basParams,BasicType baseType,string typeId,string fullName,string label)
        {
            // Null arguments become "". The first entry with the same baseType gets the new text
            // and value, keeping its label and labelQueryType, and is returned. Otherwise a new
            // Default entry is appended, so each baseType appears at most once through this path.
            bool isFind = false;
            QueryFields queryFileds = new QueryFields();
            if (basParams.queryFields == null) basParams.queryFields = new List<QueryFields>();
            typeId = (typeId == null ? "" : typeId);
            fullName = (fullName == null ? "" : fullName);
            label = (label == null ? "" : label);
            
            for(int j=0;j<basParams.queryFields.Count;j++)
            {
                if (basParams.queryFields[j].baseType == baseType)
                {
                    basParams.queryFields[j].text = fullName;
                    basParams.queryFields[j].value = typeId;
                    isFind = true;
                    return basParams.queryFields[j];
                }
            }
            if (!isFind)
            {
                queryFileds.label = label;
                queryFileds.text = fullName;
                queryFileds.value = typeId;
                queryFileds.labelQueryType = LabelQueryType.Default;
                queryFileds.baseType = baseType;
                basParams.queryFields.Add(queryFileds);
            }
            return queryFileds;
        }

        //设置标签属性值
        private QueryFields SetLabelQueryBeginOrEndDate(TBasicParams basParams,string label,string value, LabelQueryType lq)
        {
            // Begin and end dates are stored as BasicType.Station entries told apart by
            // labelQueryType; the date string goes into both text and value, and an existing entry
            // is updated in place.
            bool isFind = false;
            QueryFields queryFileds = new QueryFields();
            if (basParams.queryFields == null) basParams.queryFields = new List<QueryFields>();            
            label = label == null ? "" : label;
            value = value == null ? "" : value;            

            for (int j = 0; j < basParams.queryFields.Count; j++)
            {
                if (basParams.queryFields[j].labelQueryType == lq &&
                    basParams.queryFields[j].baseType == BasicType.Station) //当baseType为Station时，为时间开始结束
                {
                    basParams.queryFields[j].text = value;
                    basParams.queryFields[j].value = value;
                    isFind = true;
                    return basParams.queryFields[j];
                }
            }
            if (!isFind)
            {
                queryFileds.label = label;
                queryFileds.text = value;
                queryFileds.value = value;
                queryFileds.labelQueryType = lq;
                queryFileds.baseType = BasicType.Station;//当baseType为Station时，为时间开始结束
                basParams.queryFields.Add(queryFileds);
            }
            return queryFileds;
        }

        /// <summary>
        /// 设置开始时间
        /// </summary>
        /// <param name="basParams"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual QueryFields SetLabelQueryBeginDate(TBasicParams basParams,string value)
        {
            // Stores the value under the "开始日期" label as the BeginDate entry.
            return SetLabelQueryBeginOrEndDate(basParams, "开始日期", value, LabelQueryType.BeginDate);            
        }

        /// <summary>
        /// 设置日期结束时间
        /// </summary>
        /// <param name="basParams"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual QueryFields SetLabelQueryEndDate(TBasicParams basParams,string value)
        {
            // Stores the value under the "结束日期" label as the EndDate entry.
            return SetLabelQueryBeginOrEndDate(basParams, "结束日期", value, LabelQueryType.EndDate);
        }

        //清楚指定的查询条件
        protected void RemoveQueryFieldByBasicType(TBasicParams basParams, BasicType baseType) {
            // Removes only the first entry with the given baseType, then returns. Unlike
            // SetLabelQuery, it expects queryFields to be non-null.
            for (int i = 0; i < basParams.queryFields.Count; i++) {
                QueryFields queryField = basParams.queryFields[i];
                if (queryField.baseType == baseType) {
                    basParams.queryFields.RemoveAt(i--);
                    return;
                }
            }
        }

        //清楚指定的查询条件
        protected void RemoveQueryFieldByBasicTypeAndLabelQueryType(TBasicParams basParams, BasicType baseType,LabelQueryType labelQueryType) {
            // Removes the first entry matching both the baseType and the labelQueryType, e.g. only
            // the EndDate Station entry.
            for (int i = 0; i < basParams.queryFields.Count; i++) {
                QueryFields queryField = basParams.queryFields[i];
                if (queryField.baseType == baseType && queryField.labelQueryType == labelQueryType) {
                    basParams.queryFields.RemoveAt(i--);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the first entry matching both the baseType and the exact label text.
        /// </summary>
        protected void RemoveQueryFieldByBasicTypeAndLabel(TBasicParams basParams, BasicType baseType, string label) {
            for (int i = 0; i < basParams.queryFields.Count; i++) {
                QueryFields queryField = basParams.queryFields[i];
                if (queryField.baseType == baseType && queryField.label == label) {
                    basParams.queryFields.RemoveAt(i--);
                    return;
                }
            }
        }

        /// <summary>
        /// Expects queryParams["queryFields"] to hold an object[] of QueryFields. Each element is
        /// copied field by field into a new object and appended without checking for existing
        /// entries, so calling it twice duplicates the list.
        /// </summary>
        protected virtual void AddQueryField() {

            object[] objs = queryParams.GetValue<object[]>("queryFields");
            if(basicParams.queryFields == null) basicParams.queryFields = new List<QueryFields>();
            for (int i = 0; i < objs.Length; i++) {
                QueryFields query = objs[i] as QueryFields;
                QueryFields temp = new QueryFields();
                temp.baseType = query.baseType;
                temp.text = query.text;
                temp.value = query.value;
                temp.label = query.label;
                temp.labelQueryType = query.labelQueryType;
                basicParams.queryFields.Add(temp);
            }
        }

        /// <summary>
        /// 菜单加载完成virtual方法供子类重载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DoGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e) { 
        }

        /// <summary>
        /// 设置主打印参数
        /// </summary>
        /// <param>报表模板名称</param>
        /// <returns>PrintReportInterceptorEventArgs</returns>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e) {
            // Common master data loads first. An empty query-field list is rebuilt from the query
            // condition without showing the dialog. Each field with a label, other than the report
            // date, becomes a master field named by its label with its text as the value, so
            // duplicate labels overwrite each other in MasterData.
            PrintCommon.LoadPrintMasterData(ref e);
            if (basicParams.queryFields == null || basicParams.queryFields.Count == 0) {
                Condition queryCondition = this.GetQueryCondition(new ReportQueryCondition(basicParams));
                BaseQueryFormAction queryForm = new BaseQueryFormAction(queryCondition);
                basicParams.queryFields = queryForm.GetQueryFields();
            }
            foreach (QueryFields queryFields in basicParams.queryFields) {
                if (string.IsNullOrEmpty(queryFields.label) || queryFields.labelQueryType == LabelQueryType.ReportDate)
                     continue;
                MasterFieldData dataTemp = new MasterFieldData();
                dataTemp.name = queryFields.label;
                dataTemp.dataField = dataTemp.name;
                dataTemp.value = queryFields.text;
                e.MasterFields.Add(dataTemp);
                e.MasterData[dataTemp.name] = dataTemp.value;
            }
        }

        /// <summary>
        /// 设置从表参数
        /// </summary>
        /// <param>报表模板名称</param>
        /// <returns>PrintReportInterceptorEventArgs</returns>
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e) {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        /// <summary>
        /// 设置从表参数
        /// </summary>
        /// <param>报表模板名称</param>
        /// <returns>PrintReportInterceptorEventArgs</returns>
        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e) {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        /// <summary>
        /// Master data must be loaded before detail data, and e.DoReport runs only after both are
        /// in place.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e) {
            LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)//若是Carpa的则是新的打印包
            {
                LoadCarpaPrintDetailData(ref e);
            }
            else//否则是旧的打印包
            {
                LoadOldPrintDetailData(ref e);
            }
            e.DoReport();
        }

        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e) {
        }

        /// <summary>
        /// Reads the print right from powerDetail, so it is only meaningful after SetRight has run.
        /// </summary>
        public bool HasPrintRight() {
            return powerDetail.Detail[FuncDetailPowers.Print];
        }

        /// <summary>
        /// 设置标题栏标题
        /// </summary>
        protected virtual void SetReportTitle(CMReportAction action) { 
            // With no form, CMReportName is left unchanged.
            if(this.Form != null)
                action.CMReportName = this.Form.Title;
        }



        /// <summary>
        /// 设置标题
        /// </summary>
        public void SetReportName(CMReportAction action) {
            SetReportTitle( action);
        }

        //刷新后，删除多余条件[判断此参数是为了区分是库存余额表不需要执行；另外判断如果条件为空也不执行]
        protected void DoBeforeResfreshClick()
        {
            // Runs only when Service.GetInventoryAccounting() is false and KTypeId holds a
            // non-blank value other than "00000". In that case a temporary params object drops its
            // Ktype query field, takes KTypeId "00000" and rebuilds its condition text. Those
            // three values are written back into queryParams and basicParams is rebuilt from them.
            if(Service.GetInventoryAccounting()==false && queryParams.ContainsKey("KTypeId"))
            {
                if(queryParams["KTypeId"].ToString() !="00000" && queryParams["KTypeId"].ToString().Trim().Length > 0)
                {
                    IHashObject param = queryParams.Clone();
                    TBasicParams basicParamstmp = new TBasicParams();                    
                    
                    basicParamstmp.SetDetailData(param);
                    RemoveQueryFieldByBasicType(basicParamstmp, BasicType.Ktype);
                    basicParamstmp.KTypeId = "00000";
                    basicParamstmp.QueryParamStr = CommonFunc.GetQueryCond(basicParamstmp.queryFields);
                    //设置当前界面上的
                    queryParams["KTypeId"] = basicParamstmp.KTypeId;
                    queryParams["queryFields"] = basicParamstmp.queryFields;                    
                    queryParams["QueryParamStr"] = basicParamstmp.QueryParamStr;
                    SetBasicParams();
                }
            }
        }

        protected bool DisPlayOrNot(QueryFields item) {
            // A blank text hides the field. For Partner, Ktype, Keeper and Kind, an empty value or
            // "00000" also hides it; e.g. a Ktype with value "00000" returns false.
            if (item.text.Trim().Length == 0) return false;
            else {
                if(NeedFilterType.Contains(item.baseType)){
                    if (item.value.ToString().Length == 0 || item.value.ToString().Equals("00000")) return false;
                }
                   
                return true;
            }
        }

        /// <summary>
        /// 过滤事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoFilterClick(object sender, EventArgs e) {
            // The completion callback ignores the isFilter result.
            mGridOperation.ShowFilterForm(delegate(bool isFilter) { 
            
            });
        }

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoLocateClick(object sender, EventArgs e) {
            // Opens the locate form of the operation helper built in IniLocateAndFilter.
            mGridOperation.ShowLocateForm();
        }

        /// <summary>
        /// 刷新事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoGridRefresh(object sender, EventArgs e) {
            // Follows the same gate as BtnCostCaculateClick with the added system check 140, but
            // reloads through mGridOperation.RefreshTargetGrid and not through the pager directly.
            if (Form.FindControl("BtnCostCaculate") != null) {
                if (powerDetail.Detail[FuncDetailPowers.CostCaculateR] && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(140) && Service.CheckIniOver() && Service.GetCostCaculateRight()) { 
                    ReportCostCalculateAction costCalculateAction = new ReportCostCalculateAction();
                    costCalculateAction.PageParams = queryParams;
                    costCalculateAction.ExecuteModal();
                    costCalculateAction.Form.Closed += delegate(object se1, EventArgs e1) {
                        mGridOperation.RefreshTargetGrid();
                    };
                } else {
                    mGridOperation.RefreshTargetGrid();
                }
            } else {
                mGridOperation.RefreshTargetGrid();
            }

        }

        /// <summary>
        /// 选中行改变：调单据按钮（btnView、btnCallBill、btnViewBill）只在选中行是一张单据（vchcode、vchtype 大于 0）时可用，
        /// 明细按钮（btnDetailView）只在选中了一行且不是分组合计行时可用
        /// </summary>
        internal virtual void OnGridSelectionChanged(object sender, EventArgs e) {
            // Falls back to the grid field when the sender is not an XWGrid. Missing vchcode or
            // vchtype keys read as 0, which disables the bill buttons, and controls that are not
            // CMToolButtons are skipped.
            XWGrid selectGrid = sender as XWGrid ?? grid;
            IHashObject rowData = selectGrid.SelectedRowData;
            bool isBill = rowData != null && AppUtils.ToInt32(rowData.GetValue<int>("vchcode", 0)) > 0 && AppUtils.ToInt32(rowData.GetValue<int>("vchtype", 0)) > 0;
            foreach (string name in new string[] { "btnView", "btnCallBill", "btnViewBill" }) {
                CMToolButton button = Form.FindControl(name) as CMToolButton;
                if (button != null) button.IsEnabled = isBill;
            }
            CMToolButton btnDetailView = Form.FindControl("btnDetailView") as CMToolButton;
            if (btnDetailView != null) btnDetailView.IsEnabled = rowData != null && !CheckSelectRowDataIsGroupingSummaryRow(selectGrid, rowData);
        }

        /// <summary>
        /// 表格要数据上下文（分页器取页之前）：分页器还没有查询参数时，给出报表当前的查询参数
        /// </summary>
        internal virtual void OnQueryDataContext(object sender, QueryDataContextEventArgs e) {
            // Hands over the queryParams object itself, so DogridGridDataLoading later sees the
            // same reference and skips merging.
            if (queryParams != null && (e.DataContext == null || e.DataContext.Count == 0)) e.DataContext = queryParams;
        }

        /// <summary>
        /// 分页器取数之前：取数参数里没有的报表查询参数补进去，翻页、查找都按报表当前的查询条件
        /// </summary>
        internal virtual void DogridGridDataLoading(object sender, DataGridLoadingorFindEventArgs e) {
            // Keys already in the pager's parameters win; only missing keys are copied from
            // queryParams, e.g. a page number set by the pager is kept.
            if (queryParams == null || e.QueryParams == null || ReferenceEquals(e.QueryParams, queryParams)) return;
            foreach (string key in queryParams.Keys) {
                if (!e.QueryParams.ContainsKey(key)) e.QueryParams[key] = queryParams[key];
            }
        }

        /// <summary>
        /// 排序之后：行的次序变了，按选中行重设调单据、明细按钮
        /// </summary>
        internal virtual void OnSortChanged(object sender, SortChangedEventArgs e) {
            // The selection stays where it was while rows move, so the button states are
            // recomputed through the selection handler.
            OnGridSelectionChanged(sender, EventArgs.Empty);
        }

        /// <summary>
        /// 打印：由窗体的打印动作（printAction）打印表格
        /// </summary>
        internal virtual void BtnPrintClick(object sender, EventArgs e) {
            // Does nothing if the form has no CMReportAction named "printAction".
            CMReportAction printAction = Form.FindControl("printAction") as CMReportAction;
            if (printAction != null) printAction.Execute();
        }

        /// <summary>
        /// 检查选中行的国年内是合计行
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="rowData"></param>
        /// <returns></returns>
        protected bool CheckSelectRowDataIsGroupingSummaryRow(XWGrid grid, IHashObject rowData) {
            // An even sortno marks a group summary row, but only in SummaryView; a missing sortno
            // is not a summary row. For example, sortno 4 counts and 3 does not.
            bool isSummary = false;
            if (rowData.ContainsKey("sortno")) {
                isSummary = rowData.GetValue<int>("sortno", 1) % 2 == 0;
            }
            if (grid.XWGridState == XWGridState.SummaryView && isSummary) return true;
            return false;
        }

        /// <summary>
        /// 隐藏条件过滤
        /// </summary>
        /// <param name="param"></param>
        protected virtual void CancelFilter(IHashObject param) {
            // Turns off the grid filter flag and clears its filter string in the given parameters.
            param["IsGridFilter"] = false;
            param["GridFilterStr"] = "";
        }

    }
}
