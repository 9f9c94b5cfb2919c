/*
 * Builds a pivoted account-analysis grid. Each row item becomes a group of four statistic rows
 * (opening, debit, credit, balance), and the columns are a fixed set plus one numeric column per
 * selected item in PageParams. Initialize wires the controls and events, writes the period and
 * account-path labels, and builds the columns. It then calls the subclass's SetGridDataSource,
 * which hands the fetched records to DealWithDataSource. That method folds the records into
 * per-item groups keyed by a level-truncated id, derives balances and a summary group under key
 * 00000, and binds only the switched-on rows. Every step reads PageParams, so the query button and
 * RefreshGridData repeat the label, column and data steps in the same order.
 */
using System;
using System.Windows.Media;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    /// <summary>
    /// Subclasses must override SetGridDataSource, since the base version throws, and must set
    /// CaptionPrefix, RowFieldName, ColumnFieldName and ConditionPluginName.
    /// </summary>
    public abstract class MtypeAnalysisReportParent<TForm, TService> : FAManageAction<TForm, TService> where TForm : Form where TService : IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy.MtypeAnalysisReportParentServiceProxy
    {
        protected CMXWGrid grdMain;
        protected Label lblAtypePath;
        protected Label lblQueryDate;

        /// <summary>
        /// Each value is used as an index both into StatTypeList and into every four-row group, so
        /// the order here must match the list's order.
        /// </summary>
        protected enum StatType
        {
            Init = 0,
            Debit = 1,
            Lend = 2,
            Balance = 3
        }

        /// <summary>
        /// A selected item with value v is stored under key total_v in every row and bound to a
        /// column of that name; the sign flip in DealWithDataSource finds these keys by this
        /// prefix.
        /// </summary>
        private const string FieldPrefix = "total_";
        private string _columnFieldName;
        private string _rowFieldName;
        private string _captionPrefix;
        private string _conditionPluginName;
        /// <summary>
        /// Number of five-character id levels kept when truncating column ids in the Calc methods.
        /// AddDynamicColumns raises it from ColumnLevel to the deepest selected item.
        /// </summary>
        private int actualIdLength = 1;
        /// <summary>
        /// Captions in StatType order; the text is written into each row's stattype cell and
        /// compared to pick the title row.
        /// </summary>
        private readonly System.Collections.IList StatTypeList = new System.Collections.Generic.List<string>() { "期初", "借方", "贷方", "余额" };

        public MtypeAnalysisReportParent()
        {
        }

        public MtypeAnalysisReportParent(TForm form)
            : base(form)
        {
        }

        /// <summary>
        /// InitGrid reads PageParams and CaptionPrefix, and SetGridDataSource binds rows shaped for
        /// those columns, so they run in this order; AllowRefreshGrid is switched on only after the
        /// first load.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.FindCustomControls();
            this.InitCustomControls();
            this.InitQueryCondtionLabel();
            this.InitGrid();
            SetGridDataSource();
            grdMain.AllowRefreshGrid = true;
        }

        private void FindCustomControls()
        {
            this.grdMain = this.Form.FindControl<CMXWGrid>("grdMain");
            this.lblAtypePath = this.Form.FindControl<Label>("lblAtypePath");
            this.lblQueryDate = this.Form.FindControl<Label>("lblQueryDate");
            if (lblAtypePath != null)
            {
                lblAtypePath.Width = 800;
            }
        }

        /// <summary>
        /// Each button is optional and may be a CMToolButton or a plain Button, and both kinds get
        /// the same handler; the grid handlers are attached unconditionally, so the form must
        /// contain grdMain.
        /// </summary>
        private void InitCustomControls()
        {
            if (this.Form.FindControl("btnQuery") != null)
            {
                if (this.Form.FindControl("btnQuery") is CMToolButton)
                {
                    (this.Form.FindControl("btnQuery") as CMToolButton).Click += new EventHandler(this.btnQuery_Click);
                }
                else
                {
                    (this.Form.FindControl("btnQuery") as Button).Click += new EventHandler(this.btnQuery_Click);
                }
            }
            if (this.Form.FindControl("btnHelp") != null)
            {
                if (this.Form.FindControl("btnHelp") is CMToolButton)
                {
                    (this.Form.FindControl("btnHelp") as CMToolButton).Click += new EventHandler(this.btnHelp_Click);
                }
                else
                {
                    (this.Form.FindControl("btnHelp") as Button).Click += new EventHandler(this.btnHelp_Click);
                }
            }
            this.grdMain.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(this.grdMain_CellRendering);
            this.grdMain.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(this.grdMain_RowRendering);
            this.grdMain.AfterReset += new EventHandler(this.grdMain_AfterReset);
        }

        /// <summary>
        /// The first ten characters of the BeginDate and EndDate strings are used, so a shorter
        /// string makes Substring throw.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            this.AddMasterField("开始日期", this.PageParams.GetValue<string>("BeginDate").Substring(0, 10), ref e);
            this.AddMasterField("结束日期", this.PageParams.GetValue<string>("EndDate").Substring(0, 10), ref e);
            this.AddMasterField("科目", this.lblAtypePath.Text, ref e);
        }

        /// <summary>
        /// The report adopts the condition page's PageParams only when that page raises Ok.
        /// DataSource is cleared before reloading, so a subclass that returns without binding
        /// leaves an empty grid instead of stale rows.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            Form form = PageManager.ShowModal(this.ConditionPluginName);
            form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                this.PageParams = form.PageParams;
                this.InitQueryCondtionLabel();
                this.InitGrid();
                this.grdMain.DataSource = null;
            SetGridDataSource();
            };
        }

         /// <summary>
         /// Same rebuild as the query button, but it keeps the current PageParams.
         /// </summary>
         protected virtual void RefreshGridData()
        {
            this.InitQueryCondtionLabel();
            this.InitGrid();
            this.grdMain.DataSource = null;
            
            SetGridDataSource();

        }

        private void SetDefaultDataSource()
        {
            if (this.grdMain.DataSource == null) this.grdMain.DataSource = this.GetColumnPairsFormat(new HashObjectList())["00000"];
        }

        protected virtual void SetGridDataSource()
        {
            throw new Exception("子类未实现SetGridDataSource方法。");
        }

        /// <summary>
        /// The account path arrives through a callback and is joined as /name segments, with the
        /// last entry's usercode appended. For entries A and B with code 1001, the label reads
        /// A/B(1001) once the leading slash is cut.
        /// </summary>
        private void InitQueryCondtionLabel()
        {
            string begindate = this.PageParams.GetValue<DateTime>("BeginDate").ToString("yyyy.MM.dd");
            string enddate = this.PageParams.GetValue<DateTime>("EndDate").ToString("yyyy.MM.dd");
            this.lblQueryDate.Text = string.Format("期间：{0}--{1}", begindate, enddate);
            Service.GetAtypePath(this.PageParams.GetValue<string>("atypeid"), delegate(System.Collections.IList pathData)
            {
                string pathString = string.Empty;
                foreach (HashObject atypePathData in pathData)
                {
                    pathString += string.Format("/{0}", atypePathData.GetValue<string>("fullname"));
                }
                pathString += string.Format("({0})", (pathData[pathData.Count - 1] as HashObject).GetValue<string>("usercode"));
                this.lblAtypePath.Text = "科目：" + pathString.Substring(1);
            });
        }

        protected virtual void btnHelp_Click(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/辅助账查询", false);
        }

        /// <summary>
        /// Only cells whose column is exactly XWNumberColumn are checked, not subclasses. Negative
        /// values turn red, which is how the sign shows, since the display text drops it.
        /// </summary>
        private void grdMain_CellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            if (!e.Column.GetType().Equals(typeof(XWNumberColumn))) return;
            if ((e.RowData as HashObject).GetValue<double>(e.Column.DataField) < 0)
                e.TextColor = Colors.Red.ToString();
        }

        /// <summary>
        /// Only the title row of each group carries a fullname, so the shaded background marks
        /// where each row item starts.
        /// </summary>
        private void grdMain_RowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            if ((e.RowData as IHashObject) == null)
            {
                e.BackColor = "white";
            }
            else
                if (!string.IsNullOrEmpty((e.RowData as HashObject).GetValue<string>("fullname")))
                    e.BackColor = "DBE8EE";
                else
                    e.BackColor = "white";
        }

        /// <summary>
        /// Rebuilds the columns from PageParams and re-renders the current data without a new
        /// query.
        /// </summary>
        private void grdMain_AfterReset(object sender, EventArgs e)
        {
           InitGrid();
            this.grdMain.Refresh(this.grdMain.DataSource);
        }

        /// <summary>
        /// Shows the absolute value with two decimals, leaving CellRendering's red text as the only
        /// sign marker; empty text is left as it is.
        /// </summary>
        private void XWNumberColumn_GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text)) return;
            if (Convert.ToDouble(e.Value) < 0)
                e.Text = NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
            else
                e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
        }

        /// <summary>
        /// Columns are cleared first because the dynamic set depends on SelectedList, which can
        /// change with each query.
        /// </summary>
        private void InitGrid()
        {
            this.grdMain.Columns.Clear();
            this.AddFixedColumns(this.CaptionPrefix);
            this.AddDynamicColumns();
        }

        private void AddFixedColumns(string typeName)
        {
            this.grdMain.Columns.Add(new TextColumn() { DataField = "usercode", Caption = string.Format("{0}{1}", typeName, "编号") });
            this.grdMain.Columns.Add(new TextColumn() { DataField = "fullname", Caption = string.Format("{0}{1}", typeName, "名称") });
            this.grdMain.Columns.Add(new TextColumn() { DataField = "stattype", Caption = "统计方式" });
            this.grdMain.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向" });
            XWNumberColumn totalColumn = new XWNumberColumn() { DataField = "total", Caption = "合计", TypeName = "accounttotal", DisplayEmptyForZero = true };
            this.grdMain.Columns.Add(totalColumn);
            totalColumn.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.XWNumberColumn_GetDisplayText);
        }

        /// <summary>
        /// Adds one numeric column per selected item. The seed list holds the fixed captions'
        /// suffixes, so report field names stay distinct from those and from each other.
        /// </summary>
        private void AddDynamicColumns()
        {
            System.Collections.Generic.List<string> columnHeaderuniquer = new System.Collections.Generic.List<string>();
            columnHeaderuniquer.Add("编号");
            columnHeaderuniquer.Add("名称");
            columnHeaderuniquer.Add("统计方式");
            columnHeaderuniquer.Add("方向");
            columnHeaderuniquer.Add("合计");
            XWNumberColumn dynamicColumn;
            int columnIndex = 0;
            this.actualIdLength = this.PageParams.GetValue<int>("ColumnLevel");
            foreach (ListItem listItem in this.PageParams.GetValue<System.Collections.IList>("SelectedList"))
            {
                // Item values are read as chains of five-character levels: with ColumnLevel 1 and
                // a ten-character selected value, actualIdLength becomes 2.
                int realItemLength = listItem.Value.ToString().Length / 5;
                this.actualIdLength = this.actualIdLength < realItemLength ? realItemLength : this.actualIdLength;
                string dynamicColumnHeader = CommonFunc.ReplacePrintSpecialChar(listItem.Text);
                // The rising counter is appended to the already extended text: a clashing header X
                // becomes X2, and if X2 is also taken, X23.
                if (columnHeaderuniquer.Contains(dynamicColumnHeader))
                {
                    int headerClash = 1;

                    while (columnHeaderuniquer.Contains(dynamicColumnHeader))
                    {
                        headerClash++;
                        dynamicColumnHeader += headerClash.ToString();
                    }
                }
                columnHeaderuniquer.Add(dynamicColumnHeader);
                // ReportField gets the de-duplicated header, while Caption keeps the item's
                // original text.
                dynamicColumn = new XWNumberColumn() { DataField = string.Format("{0}{1}", FieldPrefix, listItem.Value.ToString()), ReportField = dynamicColumnHeader, Caption = listItem.Text, TypeName = "accounttotal", DisplayEmptyForZero = true };
                this.grdMain.Columns.Add(dynamicColumn);
                columnIndex++;
                dynamicColumn.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.XWNumberColumn_GetDisplayText);
            }
        }

        /// <summary>
        /// Maps each row item's typeid to a fresh four-row group and adds the summary group under
        /// 00000. Dictionary.Add throws on a duplicate typeid, including one equal to 00000.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, HashObjectList> GetColumnPairsFormat(System.Collections.IList colList)
        {
            System.Collections.Generic.Dictionary<string, HashObjectList> columnPairsFormat = new System.Collections.Generic.Dictionary<string, HashObjectList>();

            foreach (HashObject colItem in colList)
            {
                columnPairsFormat.Add(colItem.GetValue<string>("typeid"), this.GetSingleColumnPairFormat(colItem.GetValue<string>("usercode"), colItem.GetValue<string>("fullname")));
            }
            columnPairsFormat.Add("00000", this.GetSingleColumnPairFormat("", "合计"));
            return columnPairsFormat;
        }

        /// <summary>
        /// Builds four rows in StatType order with every total zeroed. Only the title row chosen by
        /// GetTitleRowType gets the code and name, and the opening and balance rows start with
        /// direction 借.
        /// </summary>
        private HashObjectList GetSingleColumnPairFormat(string userCode, string fullName)
        {
            HashObjectList singleColumnPair = new HashObjectList();
            HashObject singleItemRow;
            string titleRowType = this.GetTitleRowType();

            foreach (string item in this.StatTypeList)
            {
                singleItemRow = new HashObject();
                singleItemRow["usercode"] = item.Equals(titleRowType) ? userCode : "";
                singleItemRow["fullname"] = item.Equals(titleRowType) ? fullName : "";
                singleItemRow["stattype"] = item;
                singleItemRow["direction"] = item.Equals(this.StatTypeList[0]) || item.Equals(this.StatTypeList[3]) ? "借" : "";
                singleItemRow["total"] = 0;
                foreach (ListItem selectedItem in this.PageParams.GetValue<System.Collections.IList>("SelectedList"))
                {
                    singleItemRow[string.Format("{0}{1}", FieldPrefix, selectedItem.Value.ToString())] = 0;
                }
                singleColumnPair.Add(singleItemRow);
            }
            return singleColumnPair;
        }

        /// <summary>
        /// Picks the first stat type switched on, checking opening, then debit, then credit, and
        /// falls back to balance, so the code and name sit on the first shown row of each group.
        /// </summary>
        private string GetTitleRowType()
        {
            if (this.PageParams.GetValue<bool>("InitCol")) return this.StatTypeList[(int)StatType.Init].ToString();
            if (!this.PageParams.GetValue<bool>("InitCol") && this.PageParams.GetValue<bool>("DebitCol")) return this.StatTypeList[(int)StatType.Debit].ToString();
            if (!this.PageParams.GetValue<bool>("InitCol") && !this.PageParams.GetValue<bool>("DebitCol") && this.PageParams.GetValue<bool>("LendCol")) return this.StatTypeList[(int)StatType.Lend].ToString();
            return this.StatTypeList[(int)StatType.Balance].ToString();
        }

        /// <summary>
        /// queryResult holds the ledger records and rowInfoList the row items; a record whose
        /// truncated id matches no item is dropped.
        /// </summary>
        protected void DealWithDataSource(System.Collections.IList queryResult, System.Collections.IList rowInfoList)
        {
            System.Collections.Generic.Dictionary<string, HashObjectList> columnPairsFormat = this.GetColumnPairsFormat(rowInfoList);
            HashObjectList targetColumnInfo;
            System.Collections.IList dynamicDataSource = new HashObjectList();
            foreach (HashObject queryResultItem in queryResult)
            {
                // Row ids are cut to RowLevel five-character levels, so deeper records roll up
                // into their ancestor: with RowLevel 1, id 0000100002 goes to group 00001.
                string keyOfPairItem = this.InterceptTypeIdByLevel(queryResultItem.GetValue<string>(this.RowFieldName), this.PageParams.GetValue<int>("RowLevel"));
 
                if (!columnPairsFormat.ContainsKey(keyOfPairItem)) continue;

                targetColumnInfo = columnPairsFormat[keyOfPairItem];

                // Opening records add debit minus credit to the opening row; other records add to
                // the debit and credit rows, skipping zero amounts.
                if (queryResultItem.GetValue<int>("binit") == 1)
                {
                    this.CalcInitColumnData(targetColumnInfo, queryResultItem);
                }
                else
                {
                    if (!(queryResultItem.GetValue<double>("debit") == 0))
                    {
                        this.CalcDebitColumnData(targetColumnInfo, queryResultItem);
                    }
                    if (!(queryResultItem.GetValue<double>("lend") == 0))
                    {
                        this.CalcLendColumnData(targetColumnInfo, queryResultItem);
                    }
                }
            }

            // Balances are derived only after every record is folded in, and each group is added
            // to the summary after its balance exists, so the summary's balance row sums the group
            // balances.
            string keyOfColumn;
            foreach (string item in columnPairsFormat.Keys)
            {
                keyOfColumn = item;
                if (keyOfColumn.Equals("00000")) continue;

                this.CalcBalanceColumnData(columnPairsFormat[keyOfColumn]);

                this.CalcSummaryPairData(columnPairsFormat["00000"], columnPairsFormat[keyOfColumn]);

                // Only the switched-on stat rows are emitted, in StatType order within each group.
                if (this.PageParams.GetValue<bool>("InitCol")) dynamicDataSource.Add(columnPairsFormat[keyOfColumn][(int)StatType.Init]);
                if (this.PageParams.GetValue<bool>("DebitCol")) dynamicDataSource.Add(columnPairsFormat[keyOfColumn][(int)StatType.Debit]);
                if (this.PageParams.GetValue<bool>("LendCol")) dynamicDataSource.Add(columnPairsFormat[keyOfColumn][(int)StatType.Lend]);
                if (this.PageParams.GetValue<bool>("BalanceCol")) dynamicDataSource.Add(columnPairsFormat[keyOfColumn][(int)StatType.Balance]);
            }

            // The summary never goes through CalcInitColumnData or CalcBalanceColumnData, so its
            // opening and balance directions are set here from the summed totals.
            columnPairsFormat["00000"][(int)StatType.Init]["direction"] = columnPairsFormat["00000"][(int)StatType.Init].GetValue<double>("total") >= 0 ? "借" : "贷";
            columnPairsFormat["00000"][(int)StatType.Balance]["direction"] = columnPairsFormat["00000"][(int)StatType.Balance].GetValue<double>("total") >= 0 ? "借" : "贷";

            // Summary rows are appended after the loop, so they end the list.
            if (this.PageParams.GetValue<bool>("InitCol")) dynamicDataSource.Add(columnPairsFormat["00000"][(int)StatType.Init]);
            if (this.PageParams.GetValue<bool>("DebitCol")) dynamicDataSource.Add(columnPairsFormat["00000"][(int)StatType.Debit]);
            if (this.PageParams.GetValue<bool>("LendCol")) dynamicDataSource.Add(columnPairsFormat["00000"][(int)StatType.Lend]);
            if (this.PageParams.GetValue<bool>("BalanceCol")) dynamicDataSource.Add(columnPairsFormat["00000"][(int)StatType.Balance]);

            // Rows with direction 贷 are replaced by clones with total and every total_ field
            // negated, so a credit balance of -50 is bound as 50 and is not painted red. The
            // groups themselves stay unchanged.
            for (int index = 0; index < dynamicDataSource.Count; index++)
            {
                if ((dynamicDataSource[index] as HashObject).GetValue<string>("direction", "").Equals("贷"))
                {
                    IHashObject temp = (dynamicDataSource[index] as HashObject).Clone();
                    foreach (string key in (dynamicDataSource[index] as HashObject).Keys)
                    {
                        keyOfColumn = key;
                        if (keyOfColumn == "total" || keyOfColumn.IndexOf(FieldPrefix) >= 0)
                            temp[keyOfColumn] = (dynamicDataSource[index] as HashObject).GetValue<double>(keyOfColumn) * -1;
                    }
                    dynamicDataSource[index] = temp;
                }
            }
            this.grdMain.DataSource = dynamicDataSource;
        }

        /// <summary>
        /// Adds debit minus credit to the opening row, both for the record's column (id cut to
        /// actualIdLength levels) and for the total, then sets the direction from the running
        /// total. For example, debit 100 and credit 30 add 70 and give 借.
        /// </summary>
        private void CalcInitColumnData(HashObjectList columnList, HashObject dataSource)
        {
            var key = string.Format("{0}{1}", FieldPrefix, this.InterceptTypeIdByLevel(dataSource.GetValue<string>(this.ColumnFieldName), this.actualIdLength));
            columnList[0][key] = columnList[0].GetValue<double>(key) + dataSource.GetValue<double>("debit") - dataSource.GetValue<double>("lend");
            columnList[0]["total"] = columnList[0].GetValue<double>("total") + dataSource.GetValue<double>("debit") - dataSource.GetValue<double>("lend");
            columnList[0]["direction"] = columnList[0].GetValue<double>("total") >= 0 ? "借" : "贷";
        }

        private void CalcDebitColumnData(HashObjectList columnList, HashObject dataSource)
        {
            var key = string.Format("{0}{1}", FieldPrefix, this.InterceptTypeIdByLevel(dataSource.GetValue<string>(this.ColumnFieldName), this.actualIdLength));
            columnList[1][key] = columnList[1].GetValue<double>(key) + dataSource.GetValue<double>("debit");
            columnList[1]["total"] = columnList[1].GetValue<double>("total") + dataSource.GetValue<double>("debit");
        }

        private void CalcLendColumnData(HashObjectList columnList, HashObject dataSource)
        {
            var key = string.Format("{0}{1}", FieldPrefix, this.InterceptTypeIdByLevel(dataSource.GetValue<string>(this.ColumnFieldName), this.actualIdLength));
            columnList[2][key] = columnList[2].GetValue<double>(key) + dataSource.GetValue<double>("lend");
            columnList[2]["total"] = columnList[2].GetValue<double>("total") + dataSource.GetValue<double>("lend");
        }

        /// <summary>
        /// Balance is opening plus debit minus credit, for each selected column and for the total.
        /// For example, opening 70, debit 20 and credit 120 give -30 and direction 贷.
        /// </summary>
        private void CalcBalanceColumnData(HashObjectList columnList)
        {
            string key;
            foreach (ListItem listItem in this.PageParams.GetValue<System.Collections.IList>("SelectedList"))
            {
                key = string.Format("{0}{1}", FieldPrefix, listItem.Value.ToString());
                columnList[3][key] = columnList[0].GetValue<double>(key) + columnList[1].GetValue<double>(key) - columnList[2].GetValue<double>(key);
            }
            columnList[3]["total"] = columnList[0].GetValue<double>("total") + columnList[1].GetValue<double>("total") - columnList[2].GetValue<double>("total");
            columnList[3]["direction"] = columnList[3].GetValue<double>("total") >= 0 ? "借" : "贷";
        }

        /// <summary>
        /// Adds a group's four rows field by field into the summary group; it must run after
        /// CalcBalanceColumnData so the balance row is counted.
        /// </summary>
        private void CalcSummaryPairData(HashObjectList summaryList, HashObjectList keyList)
        {
            string key;
            foreach (ListItem listItem in this.PageParams.GetValue<System.Collections.IList>("SelectedList"))
            {
                key = string.Format("{0}{1}", FieldPrefix, listItem.Value.ToString());
                summaryList[0][key] = summaryList[0].GetValue<double>(key) + keyList[0].GetValue<double>(key);
                summaryList[1][key] = summaryList[1].GetValue<double>(key) + keyList[1].GetValue<double>(key);
                summaryList[2][key] = summaryList[2].GetValue<double>(key) + keyList[2].GetValue<double>(key);
                summaryList[3][key] = summaryList[3].GetValue<double>(key) + keyList[3].GetValue<double>(key);
            }
            summaryList[0]["total"] = summaryList[0].GetValue<double>("total") + keyList[0].GetValue<double>("total");
            summaryList[1]["total"] = summaryList[1].GetValue<double>("total") + keyList[1].GetValue<double>("total");
            summaryList[2]["total"] = summaryList[2].GetValue<double>("total") + keyList[2].GetValue<double>("total");
            summaryList[3]["total"] = summaryList[3].GetValue<double>("total") + keyList[3].GetValue<double>("total");
        }

        /// <summary>
        /// Keeps the first level×5 characters; a shorter id is returned whole, and level 0 yields
        /// an empty string.
        /// </summary>
        private string InterceptTypeIdByLevel(string typeId, int level)
        {
            int idLength = level * 5;
            return typeId.Length <= idLength ? typeId : typeId.Substring(0, idLength);
        }

        /// <summary>
        /// Reading any of these names before a subclass sets it raises an error through
        /// UIUtils.CheckError.
        /// </summary>
        protected string ColumnFieldName
        {
            get
            {
                UIUtils.CheckError(string.IsNullOrEmpty(this._columnFieldName), "未设置ColumnTypeName");
                return this._columnFieldName;
            }

            set
            {
                this._columnFieldName = value;
            }
        }

        protected string RowFieldName
        {
            get
            {
                UIUtils.CheckError(string.IsNullOrEmpty(this._rowFieldName), "未设置RowTypeName");
                return this._rowFieldName;
            }

            set
            {
                this._rowFieldName = value;
            }
        }

        /// <summary>
        /// InitGrid reads this during Initialize, so subclasses must set it before calling
        /// base.Initialize.
        /// </summary>
        protected string CaptionPrefix
        {
            get
            {
                UIUtils.CheckError(string.IsNullOrEmpty(this._captionPrefix), "未设置CaptionPrefix");
                return this._captionPrefix;
            }

            set
            {
                this._captionPrefix = value;
            }
        }

        /// <summary>
        /// Read when the query button opens the condition page.
        /// </summary>
        protected string ConditionPluginName
        {
            get
            {
                UIUtils.CheckError(string.IsNullOrEmpty(this._conditionPluginName), "未设置ConditionPluginName");
                return this._conditionPluginName;
            }
            set
            {
                this._conditionPluginName = value;
            }
        }
    }
}
