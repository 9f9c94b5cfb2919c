/*
 * Drives a page that shows and edits one accounting period's salary payments, one grid row per
 * employee. Initialize and each query run the same sequence: InitGrid rebuilds the salary item
 * columns from the service, InitCustomControl decides whether the grid may be edited, and ReadData
 * loads the rows, optionally taken from the previous period. Each edit to a salary cell flows
 * through AfterEdited to UpdateRow, which recomputes the personal tax, the totals and the rounding
 * remainder by evaluating the columns' plus/minus expressions itself. Saving, including saving on
 * close, goes through CheckData, which compares the salary item list captured by InitGrid with the
 * server's current list before anything is written. QueryPeriod and nDetainType are shared state
 * read by most methods and reset only on initialization or query.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using Carpa.Net;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Carpa.Collections;

using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.WAManage.BusinessManage.Data.Proxy;

using CommonClient;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Selector;
using CommonClient.Message;
using ClientCommonLibrary.Common;
using MessageBox = Galbenia.Windows.Common.MessageBox;
namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    /// <summary>
    /// Implements IPrintReportInterceptor so the report framework calls DoBeforePrint and
    /// DoAfterReport; the page and service proxy come from the generic base and are reached through
    /// Form and Service.
    /// </summary>
    public class GZInputPayDetailAction : PageAction<GZInputPayDetailForm, GZInputPayDetailServiceProxy>, IPrintReportInterceptor
    {
        /// <summary>
        /// Values of the pubufts field from the salary item list, captured each time InitGrid
        /// rebuilds the columns; CheckData refuses to save if the server later returns a value
        /// missing from this list, since the columns would no longer match the items.
        /// </summary>
        private List<int> pubuftsList = new List<int>();
        #region 变量
        /// <summary>
        /// Rounding mode for paid amounts: above zero, InitGrid adds the three remainder columns
        /// and UpdateRow pays sftotal plus the carried remainder down to a step of
        /// 10^(nDetainType-2); zero or below skips all of that. Set from ServerContext on
        /// Initialize and from the service on each query.
        /// </summary>
        private int nDetainType;
        #endregion

        public GZInputPayDetailAction(GZInputPayDetailForm form)
            : base(form)
        {
        }

        public GZInputPayDetailAction()
        {
        }

        protected override GZInputPayDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GZInputPayDetailForm>("WAManage/BusinessManage/Data/GZInputPayDetail.gaml");
        }

        #region 页面初始化
        /// <summary>
        /// 初始化事件
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // A SelectIndex of 0 is turned into the current financial period by the QueryPeriod
            // setter; this and nDetainType must be set before InitGrid, which reads both.
            QueryPeriod = PageParams.GetValue<int>("SelectIndex");
            nDetainType = (int)ServerContext["nDetainType"].ToInt32();
            // Order matters: columns must exist before ReadData binds rows, and InitCustomControl
            // sets the read-only state that decides whether edits reach AfterEdited.
            InitGrid();
            InitCustomControl();
            ReadData();
        }
        #endregion
        #region 打印
        /// <summary>
        /// 准备打印抬头数据
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Shared header fields are added first, then the period text currently shown on the
            // form is appended both as a field definition and as its value under the same name, so
            // the report can bind the field to the data.
            PrintCommon.LoadPrintMasterData(ref e);
            MasterFieldData fd = new MasterFieldData();
            fd.name = "会计期间";
            fd.dataField = fd.name;
            fd.value = Form.txtPeriod.Text;
            e.MasterFields.Add(fd);
            e.MasterData.Add(fd.name, fd.value);
        }

        /// <summary>
        /// 老报表框架准备打印表体数据
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e, (DataGrid)GetPrintDataGrid());
        }
        /// <summary>
        /// 新报表框架准备打印表体数据
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e, (DataGrid)GetPrintDataGrid());
        }
        /// <summary>
        /// 获取打印用DataGrid
        /// </summary>
        /// <returns>打印用DataGrid</returns>
        private CMXWGrid GetPrintDataGrid()
        {
            // Returns the page's own grid instance after passing each row's department and
            // employee ids to a helper; a row is written back only when the helper reports true,
            // so rows it leaves alone are not modified.
            CMXWGrid grid = Form.grid;
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject rowdata = grid.GetRowData(i);
                if (CommonFunc.SetBaseLocalRowData(rowdata, "department", "dtypeid", rowdata.GetValue<string>("dtypeid", "")))
                    grid.ModifyRowData(i, rowdata, true);
                if (CommonFunc.SetBaseLocalRowData(rowdata, "employee", "etypeid", rowdata.GetValue<string>("etypeid", "")))
                    grid.ModifyRowData(i, rowdata, true);
            }
            return grid;
        }
        /// <summary>
        /// 打印报表事件
        /// </summary>
        /// <param name="e">打印报表事件参数</param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadPrintMasterData(ref e);

            // Detail rows are loaded for whichever report engine the sender uses, both from
            // GetPrintDataGrid, and DoReport runs only after master and detail data are in place.
            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
            e.DoReport();
        }
        /// <summary>
        /// 预览报表事件
        /// </summary>
        /// <param name="e">预览报表参数</param>
        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }
        #endregion

        #region 自定义方法
        /// <summary>
        /// 添加职员按钮是否可用
        /// </summary>
        private void InitCustomControl()
        {
            // Editing is allowed only when the period's salary is not yet allotted and the period
            // is not earlier than the current financial period; e.g. with the financial period at
            // 5, querying period 4 leaves the grid read-only and the three buttons disabled.
            bool isallot = !Service.CheckAllot(QueryPeriod) && QueryPeriod >= Service.GetCWPeriod();
            Form.grid.IsReadOnly = !isallot;
            Form.btnDeleteEmployee.IsEnabled = Form.btnAddEmployee.IsEnabled = Form.btnSave.IsEnabled = isallot;
        }
        /// <summary>
        /// 重置网格事件
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void grid_AfterReset(object sender, EventArgs e)
        {
            InitGrid();
            // InitGrid rebuilds the columns, so the existing data source is assigned back to
            // rebind its rows to the new columns.
            Form.grid.DataSource = Form.grid.DataSource;
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        private void ReadData()
        {
            // The inherit prompt appears only when the service allows inheritance for this period
            // and the period is later than the opening period; otherwise the current period is
            // read directly. Both reads set DataSource in a callback.
            if (Service.CheckInherit(QueryPeriod) && QueryPeriod > (int)ServerContext["nOpenPeriod"].ToInt32())
            {
                string strInfo = "如果本月工资数据需要继承上月的工资数据，请按【确定】按钮。";
                MessageBox.Confirm(strInfo, (result) =>
                {
                    if (result) 
                        ReadLastMonthSalary();
                    else
                        ReadCurrMonthSalary();                    
                });
            }                
            else
                ReadCurrMonthSalary();
        }
        /// <summary>
        /// 读取本月份工资数据
        /// </summary>
        private void ReadCurrMonthSalary()
        {
            Service.GetGZData(QueryPeriod, QueryPeriod, (data) =>
            {
                Form.grid.DataSource = data;
            });
        }

        /// <summary>
        /// 读取上月份工资数据
        /// </summary>
        private void ReadLastMonthSalary()
        {
            // Passes the previous period as the first argument and QueryPeriod as the second,
            // where ReadCurrMonthSalary passes QueryPeriod for both.
            Service.GetGZData(Service.GetPrePeriod(QueryPeriod), QueryPeriod, (data) =>
            {
                Form.grid.DataSource = data;
            });
        }
        /// <summary>
        /// 初始化网格
        /// </summary>
        private void InitGrid()
        {
            int cwPeriod = Service.GetCWPeriod();
            int length = Form.grid.Columns.Count;
            Column[] cols = new Column[length];
            // Every column whose data field contains dtypeid or etypeid is kept and made
            // read-only, and every other column is recorded and then removed, so repeated calls
            // from a query or a reset start from the same employee and department columns before
            // salary columns are added again.
            for (int i = 0; i < length; i++)
            {
                if (Form.grid.Columns[i].DataField.IndexOf("dtypeid") >= 0 || Form.grid.Columns[i].DataField.IndexOf("etypeid") >= 0)
                    Form.grid.Columns[i].IsReadOnly = true;
                else
                    cols[i] = Form.grid.Columns[i];
            }
            for (int i = 0; i < length; i++)
            {
                Form.grid.Columns.Remove(cols[i]);
            }
            XWExpressionNumberColumn col = null;
            HashObject tempObj = null;
            int tempID;
            // Both expressions start from "0" so each item can be appended with a leading
            // operator; GetExpressionColumnValue later splits them on + and -.
            string yfTotalExpression = "0";
            string ydjTotalExpression = "0";
            IList pubufts = Service.GetItemsPubufts();
            pubuftsList.Clear();
            foreach (HashObject item in pubufts)
            {
                pubuftsList.Add(item.GetValue<int>("pubufts"));
            }
            IList sfsalaryitem = Service.GetPaySalaryItem(QueryPeriod);
            for (int i = 0; i < sfsalaryitem.Count; i++)
            {
                tempObj = sfsalaryitem[i] as HashObject;
                if (tempObj.GetValue<char>("type") == 'I')
                {
                    tempID = tempObj.GetValue<int>("id");
                    col = CreateCol(tempObj.GetValue<string>("name"), "salaryitem" + tempID);
                    if (tempID != 3)
                    {
                        col.IsReadOnly = false;
                        col.Change += new EventHandler<ColumnChangeEventArgs>(AfterEdited);
                    }
                    else
                        col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col.TypeName = "accounttotal";
                    if (tempID != 1 && tempObj.GetValue<int>("tax") == 1)
                        ydjTotalExpression += "+salaryitem" + tempID;
                    yfTotalExpression += "+salaryitem" + tempID;
                }
            }
            col = CreateCol("应发合计", "yftotal");
            // Expressions are attached only for the current or a later period; for earlier periods
            // InitCustomControl keeps the grid read-only, so edits never reach UpdateRow there.
            if (QueryPeriod >= cwPeriod)
                col.Expression = yfTotalExpression;
            col.IsReadOnly = true;
            Form.grid.Columns.Add(col);
            col.TypeName = "accounttotal";
            // yfTotalExpression is reused here to build the yktotal expression from the type D
            // items.
            yfTotalExpression = "0";
            for (int i = 0; i < sfsalaryitem.Count; i++)
            {
                tempObj = sfsalaryitem[i] as HashObject;
                // For type D items, id 1 is read-only because UpdateRow writes the service's
                // personal tax into salaryitem1; taxed items other than id 1 are subtracted from
                // yjtotal and every D item adds into yktotal. Example: I2 (tax 1), I3 (tax 0), D1
                // and D4 (tax 1) give yftotal 0+salaryitem2+salaryitem3, yjtotal
                // 0+salaryitem2-salaryitem4 and yktotal 0+salaryitem1+salaryitem4.
                if (tempObj.GetValue<char>("type") == 'D')
                {
                    tempID = tempObj.GetValue<int>("id");
                    col = CreateCol(tempObj.GetValue<string>("name"), "salaryitem" + tempID);
                    if (tempID != 1)
                    {
                        col.IsReadOnly = false;
                        col.Change += new EventHandler<ColumnChangeEventArgs>(AfterEdited);
                    }
                    else
                        col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col.TypeName = "accounttotal";
                    if (tempID != 1 && tempObj.GetValue<int>("tax") == 1)
                        ydjTotalExpression += "-salaryitem" + tempID;
                    yfTotalExpression += "+salaryitem" + tempID;
                }
            }
            col = new XWExpressionNumberColumn();
            col = CreateCol("应扣合计", "yktotal");
            col.IsReadOnly = true;
            if (QueryPeriod >= cwPeriod)
                col.Expression = yfTotalExpression;
            Form.grid.Columns.Add(col);
            col.TypeName = "accounttotal";
            col = CreateCol("应计合计", "yjtotal");
            // yjtotal is hidden; it exists so UpdateRow can read the taxable base through the same
            // expression mechanism.
            col.IsVisible = false;
            if (QueryPeriod >= cwPeriod)
                col.Expression = ydjTotalExpression;
            col.IsReadOnly = true;
            Form.grid.Columns.Add(col);
            col.TypeName = "accounttotal";
            col = CreateCol("实发合计", "sftotal");
            if (QueryPeriod >= cwPeriod)
                col.Expression = "yftotal - yktotal";
            col.IsReadOnly = true;
            Form.grid.Columns.Add(col);
            col.TypeName = "accounttotal";
            // The remainder columns are read-only and filled only by UpdateRow; ldetaintotal comes
            // with the loaded rows or, for added employees, from GetLastDetainTotalByEmployee.
            if (nDetainType > 0)
            {
                col = CreateCol("上期扣零结余", "ldetaintotal");
                col.IsReadOnly = true;
                Form.grid.Columns.Add(col);
                col.TypeName = "accounttotal";
                col = CreateCol("本期扣零", "detaintotal");
                col.IsReadOnly = true;
                Form.grid.Columns.Add(col);
                col.TypeName = "accounttotal";
                col = CreateCol("扣零实发", "klsftotal");
                col.IsReadOnly = true;
                Form.grid.Columns.Add(col);
                col.TypeName = "accounttotal";                
            }
        }

        /// <summary>
        /// 编辑后事件
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        private void AfterEdited(object sender, ColumnChangeEventArgs e)
        {
            // Rows without data cancel the edit. The entered value is clamped to -1,000,000,000
            // through 1,000,000,000 before the row is recomputed, e.g. 2,500,000,000 becomes
            // 1,000,000,000.
            if (e.RowData == null) { e.Cancel = true; return; }
            if (e.Value.ToTotal() < -1000000000) e.Value = -1000000000;
            if (e.Value.ToTotal() > 1000000000) e.Value = 1000000000;
            UpdateRow(e.RowIndex, e.RowData as HashObject);
        }
        /// <summary>
        /// 当该行记录发生变化时
        /// </summary>
        /// <param name="rowIndex">行号</param>
        /// <param name="data">该行数据</param>
        private void UpdateRow(int rowIndex, IHashObject data)
        {
            // yjtotal comes first because the tax call depends on it and its expression never
            // includes salaryitem1; the tax is stored before yktotal is evaluated, since yktotal
            // includes salaryitem1 when a type D item with id 1 exists, and sftotal is last
            // because it reads the fresh yftotal and yktotal.
            double yjTotal = GetExpressionColumnValue("yjtotal",data).ToTotal();
            data["yjtotal"] = yjTotal;
            double personTax = Service.GetGZPersonTax(yjTotal, QueryPeriod).ToTotal();
            data["salaryitem1"] = personTax;
            data["yftotal"] = GetExpressionColumnValue("yftotal",data).ToTotal();
            data["yktotal"] = GetExpressionColumnValue("yktotal",data).ToTotal();
            data["sftotal"] = GetExpressionColumnValue("sftotal",data).ToTotal();
            Form.grid.ModifyRowData(rowIndex, data, true);
            // The row is written back once with the totals, then again with the remainder fields
            // when rounding is enabled.
            if (nDetainType <= 0)
                return;
            double sftotal = data.GetValue<double>("sftotal").ToTotal();
            double ldetaintotal = data.GetValue<double>("ldetaintotal").ToTotal();
            // The remainder left after rounding is paid out down to a step of 10^(nDetainType-2).
            // With nDetainType 3 the step is 10, so 1234.56 becomes 123.456, which Round to
            // nDetainType places keeps, then 123 after Floor, and klsftotal is 1230. Round to
            // nDetainType places comes before Floor so that a quotient stored as 122.99999 still
            // counts as 123.
            double klsftotal = (Math.Floor(Math.Round((sftotal + ldetaintotal) / Math.Pow(10, nDetainType - 2), nDetainType)) * Math.Pow(10, nDetainType - 2)).ToTotal();
            data["klsftotal"] = klsftotal;
            // The unpaid part becomes this period's remainder; continuing the example with
            // ldetaintotal 0, detaintotal is 1234.56 - 1230 = 4.56.
            data["detaintotal"] = (sftotal + ldetaintotal - klsftotal);
            Form.grid.ModifyRowData(rowIndex, data, true);
        }

        /// <summary>
        /// Evaluates a column's expression against one row: terms are field names joined by + or -,
        /// each read from the row as a double. Tracing 0+salaryitem2-salaryitem4: a leading + is
        /// added, the terms are 0, salaryitem2 and salaryitem4, and each pass takes the operator at
        /// the front, applies the term's value, then strips that term.
        /// </summary>
        private double GetExpressionColumnValue(string colName, IHashObject data)
        {
            double value = Convert.ToDouble(0);
            string expression = ((XWExpressionNumberColumn)Form.grid.Columns[colName]).Expression.Replace(" ","");
            // An empty or "0" expression leaves nothing to compute, so the value already stored
            // under the column's field is returned.
            if (expression == "" || expression == "0") return data.GetValue<double>(colName);
            string[] expressItems = expression.Split(new char[] { '+','-' }, StringSplitOptions.RemoveEmptyEntries);
            expression = "+" + expression;
            for (int i = 0; i < expressItems.Length; i++)
            {
                double cValue = data.GetValue<double>(expressItems[i]);
                char Operator = expression[0];
                expression = expression.TrimStart(new char[] { Operator });
                if (Operator == '+')
                    value = value + cValue;
                else if (Operator == '-')
                    value = value - cValue;
                // TrimStart removes any leading characters found in the term, not the term as a
                // whole string; it still stops at the next operator because no term contains + or
                // -, so the next pass finds its operator first.
                expression = expression.TrimStart(expressItems[i].ToCharArray());
            }
            return value;
        }
        #endregion
        #region 自定义控件创建
        /// <summary>
        /// 创建自定义列
        /// </summary>
        /// <param name="caption">列头显示文本</param>
        /// <param name="dataField">数据字段名</param>
        /// <returns>自定义列</returns>
        private XWExpressionNumberColumn CreateCol(string caption, string dataField)
        {
            // Every generated column sums in the footer, which CheckData reads for sftotal, shows
            // two decimals, accepts -100,000,000 to 100,000,000 and shows zero as blank.
            return new XWExpressionNumberColumn
            {
                Caption = caption,
                DataField = dataField,
                SummaryKind = ColumnSummaryKind.Sum,
                MaxValue = 100000000,
                MinValue = -100000000,
                DecimalScale = 2,
                DisplayEmptyForZero = true
            };
        }
        #endregion
        #region 事件
        /// <summary>
        /// 添加职员
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void BtnAddEmployeeClick(object sender, EventArgs e)
        {
            // Query-only accounts are stopped here before the selector opens.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            List<BaseSelectOption> selectType = new List<BaseSelectOption>();
            selectType.Add(BaseSelectOption.ByDepartment);
            selectType.Add(BaseSelectOption.ByUsed);
            selectType.Add(BaseSelectOption.BySalary);
            SelectorIntf.SelectEtype(null,selectType, (records) =>
            {
                if (records.Count == 0) return;
                MessageComm msgComm = new MessageComm();
                string etypeid;
                bool IsExits;
                for (int i = 0; i < records.Count; i++)
                {
                    etypeid = records[i].TypeId;
                    IsExits = false;
                    // Each selected employee is checked against the grid's rows, including rows
                    // added earlier in this loop, so a repeat within the selection is also caught;
                    // all duplicates are collected into one message shown after the loop.
                    for (int n = 0; n < Form.grid.DataSource.Count; n++)
                    {
                        HashObject rowdata = Form.grid.DataSource[n] as HashObject;
                        if (rowdata.GetValue<string>("etypeid").Equals(etypeid))
                        {
                            IsExits = true;
                            break;
                        }
                    }
                    if (IsExits)
                    {
                        msgComm.AddMsg(string.Format("职员【{0}】已存在，不能再添加该职员。", records[i].FullName));
                        continue;
                    }

                    string dtypeid = Service.GetDepartmentByEmployee(etypeid);
                    if (dtypeid == "") dtypeid = "99999";//部门选择时可以为空，这里默认99999
                    double ldetaintotal = Service.GetLastDetainTotalByEmployee(QueryPeriod, records[i].Rec);
                    HashObject rowData = new HashObject();
                    rowData["etypeid"] = etypeid;
                    rowData["etyperec"] = records[i].Rec;
                    rowData["eusercode"] = records[i].UserCode;
                    rowData["efullname"] = records[i].FullName;
                    rowData["dtypeid"] = dtypeid;
                    rowData["ldetaintotal"] = ldetaintotal;
                    // salaryitem3 is the read-only item set up in InitGrid; it is filled here and
                    // UpdateRow then folds it into the totals.
                    double pieceWorkTotal = Service.GetPieceWorkTotalByEmployee(etypeid, QueryPeriod);
                    rowData["salaryitem3"] = pieceWorkTotal;
                    Form.grid.DataSource.Add(rowData);
                    // Reassigning DataSource rebinds the grid so the new row appears at the last
                    // position, which UpdateRow uses to write the computed totals back.
                    Form.grid.DataSource = Form.grid.DataSource;
                    int index = Form.grid.DataSource.Count - 1;
                    UpdateRow(index, rowData);
                }
                if (msgComm.HasMsg())
                    msgComm.ShowMsg();
            });
        }
        /// <summary>
        /// 删除职员
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void btnDeleteEmployeeClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // Deletion only removes the grid row; the service sees the change only when the data
            // source is saved.
            if (Form.grid.SelectedRowData == null) return;
            MessageBox.ConfirmOk("确认需要删除该职员请按【确定】按钮，否则按【取消】按钮。", () =>
            {
                Form.grid.DeleteSelectedRow();
            });
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void btnQueryClick(object sender, EventArgs e)
        {
            TBasicParams bParam = new TBasicParams
            {
                SelectIndex = PageParams.GetValue<int>("SelectIndex")
            };
            ReportQueryCondition myCondition = new ReportQueryCondition(bParam);
            Condition condi = myCondition.PeriodQueryCondition();
            BaseQueryFormAction queryform = new BaseQueryFormAction(condi);
            queryform.Form.ShowModal();
            // The Ok handler resolves 0 to the current financial period and rejects periods before
            // the opening period or beyond the service's maximum, leaving the page unchanged in
            // those cases.
            queryform.Form.Ok += (sa, ea) =>
                {
                    int SelectPeriod = queryform.PageParams.GetValue<int>("SelectIndex") == 0 ? Service.GetCWPeriod() : queryform.PageParams.GetValue<int>("SelectIndex");
                    if (SelectPeriod < ServerContext["nOpenPeriod"].ToInt32())
                    {
                        MessageBox.Show("不能选择期初结账月份前的月份。");
                        return;
                    }
                    if (SelectPeriod > Service.GetMaxPeriod())
                    {
                        MessageBox.Show("选择的会计期间不能大于基础资料中设置的最大会计期间。");
                        return;
                    }
                    // PageParams keeps the raw index, which may be 0, while QueryPeriod receives
                    // the resolved period; nDetainType is re-read from the service and the
                    // Initialize sequence is repeated.
                    PageParams["SelectIndex"] = queryform.PageParams.GetValue<int>("SelectIndex");

                    QueryPeriod = SelectPeriod;
                    Form.txtPeriod.Text = CommonFunc.FormatSimplePeriod(this.QueryPeriod);
                    nDetainType = Service.GetDetainType();
                    InitGrid();
                    InitCustomControl();
                    ReadData();
                };
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void btnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Callback type that lets Form_Closing close the page once SaveData finishes.
        /// </summary>
        delegate void SavedHandler();
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="OnSaved">保存结束后的回调</param>
        private void SaveData(SavedHandler OnSaved)
        {
            // Query-only accounts cannot save, but OnSaved still runs after the message so a close
            // waiting on the save proceeds.
            if (!VersionSystem.AccountFormally)
            {
                MessageBox.Show("当前账套为查询账套，不能使用此功能。", () =>
                {
                    if (OnSaved != null)
                        OnSaved();
                });
                return;
            }
            // Once CheckData reports back, both outcomes end in OnSaved when one is given; after a
            // successful save the current period's rows are read again from the service without
            // waiting for the message.
            CheckData((isRight) =>
            {
                if (isRight)
                {
                    Service.SaveData(QueryPeriod, Form.grid.DataSource as IList);
                    MessageBox.Show("保存工资数据成功。", () =>
                    {
                        if (OnSaved != null)
                        {
                            OnSaved();
                        }
                    });                    
                    ReadCurrMonthSalary();          
                }
                else
                {
                    if (OnSaved != null)                    
                        OnSaved();                
                }
            });
        }

        internal void btnSaveClick(object sender, EventArgs e)
        {
            SaveData(null);
        }
        /// <summary>
        /// 检查数据
        /// </summary>
        private void CheckData(Action<bool> isRight)
        {
            // An already allotted period locks the page before the error is raised, matching the
            // state InitCustomControl produces for it.
            bool isCheck = Service.CheckAllot(QueryPeriod);
            if (isCheck)
            {
                Form.btnSave.IsEnabled = false;
                Form.btnAddEmployee.IsEnabled = false;
                Form.btnDeleteEmployee.IsEnabled = false;
                Form.grid.IsReadOnly = true;
            }
            UIUtils.CheckError(isCheck, "本月工资已经分配，请先到工资费用分配重新分配工资，再修改本月工资数据。");
            UIUtils.CheckError(QueryPeriod < Service.GetCWPeriod(), "当前期间财务已结账，不允许变动工资。");
            int result;
            // Each non-empty row's employee is checked with the service; the first negative result
            // stops the check and reports false after its message.
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                if (Form.grid.IsEmptyRow(i))
                    continue;
                IHashObject rowData = Form.grid.GetRowData(i);
                string etypeid = rowData.GetValue<string>("etypeid");
                string efullname = rowData.GetValue<string>("efullname");
                result = Service.CheckEmployee(etypeid);
                if (result < 0)
                {
                    string msgText = string.Format("职员【{0}】不符合要求，可能已经被删除或分类,请重新选择。",efullname);
                    MessageBox.Show(msgText, () => { isRight(false); });
                    return;
                }
            }
            // Every pubufts value now on the server must be among those captured when the columns
            // were built; otherwise the columns are stale and saving is refused.
            IList pubufts = Service.GetItemsPubufts();
            foreach (HashObject item in pubufts)
            {
                if (pubuftsList.IndexOf(item.GetValue<int>("pubufts")) < 0)
                {
                    string msgText = "工资项目有变动，无法保存。请重新进入工资发放明细表。";
                    MessageBox.Show(msgText, () => { isRight(false); });
                    return;
                }
            }
            // The footer sum of sftotal and each row's salary item values are capped at
            // 9,999,999,999.99; id 3 and items without a column in the grid are skipped.
            double sftotal = Convert.ToDouble(Form.grid.Columns["sftotal"].SummaryValue);
            if (sftotal > 9999999999.99)
            {
                string msgText = "工资总数数值过大，不能保存。";
                MessageBox.Show(msgText, () => { isRight(false); });
                return;
            }
            IList sfsalaryitem = Service.GetPaySalaryItem(QueryPeriod);
            for (int i = 0; i < Form.grid.DataSource.Count; i++)
            {
                HashObject rowData = Form.grid.DataSource[i] as HashObject;
                if (rowData == null) continue;
                for (int j = 0; j < sfsalaryitem.Count; j++)
                {
                    HashObject tempObj = sfsalaryitem[j] as HashObject;
                    int tempID = tempObj.GetValue<int>("id");
                    if (tempID == 3) continue;
                    string dataField = "salaryitem" + tempID;
                    double returnValue = 0;
                    if (Form.grid.FindColumn(dataField, false) == null)
                        continue;
                    else
                        returnValue = rowData.GetValue<double>(dataField);
                    if (returnValue > 9999999999.99)
                    {
                        string efullname = rowData.GetValue<string>("efullname");
                        string Caption = Form.grid.FindColumn(dataField, false).Caption;
                        string msgText = string.Format("职员【{0}】的“{1}”数值过大，不能保存。", efullname, Caption);
                        MessageBox.Show(msgText, () => { isRight(false); });
                        return;
                    }
                }
            }
            // Reached only when every check above has passed.
            isRight(true);
        }

        /// <summary>
        /// 计件工资明细表
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void btnSalaryDetailClick(object sender, EventArgs e)
        {
            // Needs a selected row with an employee id; its data goes to the detail page with the
            // period, employee id and title added.
            IHashObject data = Form.grid.SelectedRowData;
            if (data == null) return;
            if (data.GetValue<string>("etypeid") == null) return;
            data["SelectIndex"] = this.QueryPeriod;
            data["ETypeId"] = data.GetValue<string>("etypeid");
            data["Title"] = "计件工资明细表";
            PageManager.ShowPage(string.Format("{0}/WAManage/BusinessManage/Data/GZPieceWorkDetail.gaml", "IndustryTrade"), data);
        }
        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资录入/工资录入", false);
        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        internal void Form_Closing(object sender, CancelEventArgs e)
        {
            // Closing is always cancelled first and redone with Close(true) once decided: at once
            // when Save is disabled, after the save attempt when the user confirms, or directly
            // when they decline.
            e.Cancel = true;
            if (!Form.btnSave.IsEnabled)
            {
                Form.Close(true);
                return;
            }
            string msgText = "    退出时如果需要保存数据请按【确定】按钮，否则按【取消】按钮直接退出本模块。";
            MessageBox.Confirm(msgText, (res) =>
                {
                    if (res)
                    {
                        SavedHandler OnSaved = null;
                        OnSaved = () =>
                            {
                                Form.Close(true);
                            };
                        SaveData(OnSaved);
                    }
                    else
                        Form.Close(true);
                });
        }

        #endregion

        #region 属性
        /// <summary>
        /// 查询期间
        /// </summary>
        private int QueryPeriod
        {
            get
            {
                return _queryPeriod;
            }
            set
            {
                // A value of 0 is replaced by GetCWPeriod(); e.g. SelectIndex 0 with the financial
                // period at 7 stores 7.
                _queryPeriod = (value == 0) ? Service.GetCWPeriod() : value;
            }
        }

        private int _queryPeriod = 0;
        #endregion
    }
}
