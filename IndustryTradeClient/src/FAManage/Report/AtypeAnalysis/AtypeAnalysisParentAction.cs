/*
 * Builds an account analysis report: accounts are the rows, and each auxiliary item becomes one
 * numeric column, with query settings read from PageParams. Initialize wires up the grid and the
 * events. FormLoaded copies PageParams into fields and calls MainRun(false), while a grid reset
 * calls MainRun(true) to rebuild only the columns. MainRun loads opening balances, movements from
 * GetAccrualSQL and the account list. It registers the selected items under a GUID for
 * P_CW_XAtypeFXParted, builds columns with IniMainGrid and rows with NewHashObject, then refreshes
 * the grid. The rendering handlers colour negative amounts red and shade the first row of a
 * multi-row account group.
 */
namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    using System;

    using Carpa.Collections;
    using Carpa.Common;
    using Galbenia.Windows;
    using Galbenia.Windows.Controls;
    using IndustryTradeClient.FAManage.Common;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;
    using System.Collections;

    using Galbenia.Windows.Controls.Extensions;

    using ClientCommonLibrary.Common;

    using System.Collections.Generic;


    /// <summary>
    ///  科目分析 帐表抽象类
    /// </summary>
    public abstract class AtypeAnalysisParentAction<TForm, TService> : FAManageAction<TForm, TService>
        where TForm : Form
        where TService : AtypeAnalysisParentServiceProxy
    {
        /// <summary>借方-全称</summary>
        protected const string DEBIT_ALL = "借方";
        /// <summary>借方-简称</summary>
        protected const string DEBIT_SIMBLE = "借";
        /// <summary>借方-简称</summary>
        protected const string DEBIT_EN = "d";
        /// <summary>贷方-全称</summary>
        protected const string LEND_ALL = "贷方";
        /// <summary>贷方-简称</summary>
        protected const string LEND_SIMBLE = "贷";
        /// <summary>贷方-简称</summary>
        protected const string LEND_EN = "l";
        /// <summary>合计</summary>
        protected const string AMOUNT = "合  计";
        /// <summary>余额</summary>
        protected const string BALANCE = "余额";
        /// <summary>期初</summary>
        protected const string PERIOD_BEGIN = "期初";

        /// <summary>数据表格控件</summary>
        protected CMXWGrid gridMain;

        /// <summary>模块名称</summary>
        protected string ModuleName { get; set; }

        /// <summary>操作员</summary>
        protected string is_Operator;

        /// <summary>时间类型</summary>
        protected int ii_TimeType;

        /// <summary>数据类型字符串：四位依次为 期初-借方-贷方-余额</summary>
        protected string is_DataType;

        /// <summary>期间开始日期字符串</summary>
        protected string is_STime;

        /// <summary>期间结束日期字符串</summary>
        protected string is_ETime;

        /// <summary>科目类型</summary>
        protected int ii_Account;

        /// <summary>科目级数：-1 = 末级</summary>
        protected int ii_level;

        /// <summary>SQL条件字符串</summary>
        protected string is_XtypeIDSQL;

        /// <summary>负数需红字显示的字段</summary>
        private string changeColorField;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public AtypeAnalysisParentAction() { }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        public AtypeAnalysisParentAction(TForm form)
            : base(form) { }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The base class runs first so that Form and the services are ready before this class
            // looks up controls and hooks events.
            base.Initialize();

            // InitTitle takes the first character of ModuleName, so ModuleName must be set and
            // non-empty before Initialize runs, or Substring throws.
            this.InitTitle();

            // The form must contain a CMXWGrid named "grid". AfterReset is hooked so that a reset
            // of the grid layout rebuilds the dynamic item columns through MainRun(true).
            this.gridMain = this.Form.FindControl<CMXWGrid>("grid");
            this.gridMain.AfterReset += this.gridAfterReset;

            // Data loading waits for the Loaded event, so the report is built only after the form
            // is shown and PageParams are available.
            this.Form.Loaded += this.FormLoaded;

            this.gridMain.AllowRefreshGrid = true;
        }

        /// <summary>
        /// 打印准备
        /// </summary>
        /// <param name="e">打印准备参数</param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The base fields are added first, then the period bounds. Here is_STime and is_ETime
            // are read from PageParams as DateTime, while FormLoaded reads the same keys as
            // strings for the SQL text.
            base.LoadPrintMasterData(ref e);

            this.AddMasterField("开始日期", DateUtils.DateToStr(this.PageParams.GetValue<System.DateTime>("is_STime")), ref e);
            this.AddMasterField("结束日期", DateUtils.DateToStr(this.PageParams.GetValue<System.DateTime>("is_ETime")), ref e);
        }

        /// <summary>
        /// 初始化标题
        /// </summary>
        private void InitTitle()
        {
            // The title label is chosen by the first letter of ModuleName. Letters other than D,
            // E, C, S and M match no case and leave the label text unchanged.
            switch (this.ModuleName.Substring(0, 1))
            {
                case "D":
                    this.Form.FindControl<Label>("lblTitle").Text = "部门科目分析";
                    break;
                case "E":
                    this.Form.FindControl<Label>("lblTitle").Text = "职员科目分析";
                    break;
                case "C":
                    this.Form.FindControl<Label>("lblTitle").Text = "客户科目分析";
                    break;
                case "S":
                    this.Form.FindControl<Label>("lblTitle").Text = "供应商科目分析";
                    break;
                case "M":
                    this.Form.FindControl<Label>("lblTitle").Text = "项目科目分析";
                    break;
            }
        }

        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/辅助账查询", false);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void btnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// Shows the query period in lblCondition, with both bounds formatted as yyyy.MM.dd and
        /// joined by "--". Values are read from PageParams as DateTime, not from the string fields.
        /// </summary>
        protected void SetConditionInfo()
        {
            string as_STime, as_ETime;

            as_STime = this.PageParams.GetValue<System.DateTime>("is_STime").ToString("yyyy.MM.dd");

            as_ETime = this.PageParams.GetValue<System.DateTime>("is_ETime").ToString("yyyy.MM.dd");

            this.Form.FindControl<Label>("lblCondition").Text = string.Format("期间：{0}--{1}", as_STime, as_ETime);
        }

        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void FormLoaded(object sender, EventArgs e)
        {
            // The parameters are copied into fields before MainRun because MainRun and
            // GetAccrualSQL read these fields, not PageParams. Calling MainRun earlier would build
            // SQL from empty values.
            this.ii_level = this.PageParams.GetValue<int>("ii_level");
            this.is_XtypeIDSQL = this.PageParams.GetValue<string>("is_XtypeIDSQL");
            this.is_DataType = this.PageParams.GetValue<string>("is_DataType");
            this.ii_Account = this.PageParams.GetValue<int>("ii_Account");
            this.is_STime = this.PageParams.GetValue<string>("is_STime");
            this.is_ETime = this.PageParams.GetValue<string>("is_ETime");
            // The condition label is set before the report data is built, so it shows the period
            // even if MainRun returns early with no items.
            this.SetConditionInfo();
            this.MainRun(false);
        }

        /// <summary>
        /// Handles a grid reset: MainRun(true) rebuilds only the columns and returns before
        /// computing rows. The refresh then rebinds the existing DataSource, so current rows show
        /// under the new columns without requerying balances.
        /// </summary>
        internal void gridAfterReset(object sender, EventArgs e)
        {
            this.MainRun(true);
            this.gridMain.Refresh(this.gridMain.DataSource);
        }

        /// <summary>
        /// 主程序
        /// </summary>
        /// <param name="initGrid">是否只初始化Grid</param>
        protected void MainRun(bool initGrid)
        {
            // MainRun walks through opening rows (user), movement rows (bud), accounts (listAtype,
            // later reused for the item table), item columns (lst), per-account accumulators
            // (userSort) and output rows (result). When initGrid is true it stops after rebuilding
            // the columns.
            string s = string.Empty, fs, fl;
            IList user, bud, listAtype;
            int ii_found, j, i, ii_count;
            IHashObjectList result = new HashObjectList();
            IHashObjectList userSort = new HashObjectList();
            IList<AssistantCountDataSet.DLField> lst = new List<AssistantCountDataSet.DLField>();

            //检查是否可以显示该科目报表
            string checkBRightAtype = string.Empty;
            // Only S and C modules restrict opening rows by GetUserBrights for the current user. A
            // row passes when its btypeid or clientid is non-empty and appears in that set.
            if ((this.ModuleName.Substring(0, 1) == "S") || (this.ModuleName.Substring(0, 1) == "C"))
            {
                checkBRightAtype = string.Format(" WHERE EXISTS (SELECT 1 "
                                                                + "   FROM dbo.GetUserBrights('{0}')t "
                                                                + "    WHERE ((t.BTypeID = da.btypeid AND ISNULL(da.btypeid, '') <> '') "
                                                                + "      OR (t.BTypeID = da.clientid AND ISNULL(da.clientid, '') <> ''))) ",
                                                 EscapeSqlValue(this.ServerContext["CurrentUserId"]));
            }
            // The opening query returns per-account, per-item opening debit and credit amounts
            // (debitttl00, lendttl00). For DAFX it adds a GetUserDrights filter on dtypeid, joined
            // with AND when a WHERE already exists and opening its own WHERE otherwise.
            string sql;

            //检查部门或人员是否被授权
            sql = "SELECT da.atypeid, da.dtypeid, da.btypeid, da.etypeid, da.clientid, da.mtypeid,"
                + "       da.debitttl00, da.lendttl00 FROM T_CW_Atodini da" + checkBRightAtype + ((this.ModuleName == "DAFX" && checkBRightAtype != string.Empty) ? string.Format(" and EXISTS (SELECT 1"
                                                                            + "   FROM dbo.GetUserDrights('{0}')t"
                                                                            + "    WHERE (t.DTypeID = da.dtypeid)) ",
                                                             EscapeSqlValue(this.ServerContext["CurrentUserId"])) : (this.ModuleName == "DAFX" && checkBRightAtype == string.Empty) ? string.Format(" where EXISTS (SELECT 1"
                                                                            + "   FROM dbo.GetUserDrights('{0}')t"
                                                                            + "    WHERE (t.DTypeID = da.dtypeid)) ",
                                                                EscapeSqlValue(this.ServerContext["CurrentUserId"])) : string.Empty) + " ORDER BY da.Atypeid";

            user = this.Service.SqlOpen(sql);

            // bud holds movements summed per account and item. iType 0 rows fall before the period
            // start and iType 1 rows fall inside the period, as built in GetAccrualSQL.
            sql = this.GetAccrualSQL();
            bud = this.Service.SqlOpen(sql);

            //生成结果
            sql = "SELECT typeid,usercode,fullname,Direction FROM atypecw WHERE deleted <> 1 ";
            switch (this.ModuleName.Substring(0, 1))
            {
                case "D":
                    sql = sql + @"   AND checkdep    =  1";
                    break;
                case "E":
                    sql = sql + @"   AND CheckEtype    =  1";
                    break;
                case "C":
                    sql = sql + @"   AND CheckClient    =  1";
                    break;
                case "S":
                    sql = sql + @"   AND CheckBtype    =  1";
                    break;
                case "M":
                    sql = sql + @"   AND CheckMtype    =  1  AND (CheckMtypeID = '' or CheckMtypeID IN (SELECT DISTINCT LEFT(TYPEID,5) "
                        + "  FROM Mtype WHERE typeid IN (" + this.is_XtypeIDSQL + ")))";
                    break;
            }

            // A level of -1 selects leaf accounts (Sonnum = 0). Any other value selects accounts
            // whose leveal equals that level. Rows come out ordered by usercode, which sets the
            // row order of the report.
            if (this.ii_level == -1)
                sql = sql + string.Format(@"   AND Sonnum = 0  order by usercode", this.ii_level);
            else
                sql = sql + string.Format(@"   AND leveal = {0}  order by usercode", this.ii_level);

            listAtype = this.Service.SqlOpen(sql);

            // A null account list ends the run before any grid change, so the grid keeps whatever
            // it showed before.
            if (listAtype == null) return;

            // Each account gets one userSort entry that carries its six accumulators. These
            // entries are reused and zeroed again for every item column.
            for (i = 0; i < listAtype.Count; i++)
            {
                IHashObject obj = new HashObject();
                IHashObject temp = listAtype[i] as IHashObject;

                obj.Add("typeid", temp.GetValue<string>("typeid"));
                obj.Add("usercode", temp.GetValue<string>("usercode"));
                obj.Add("fullname", temp.GetValue<string>("fullname"));
                obj.Add("direction", temp.GetValue<string>("direction"));
                obj.Add("qcdebittotal", 0);
                obj.Add("qclendtotal", 0);
                obj.Add("qcdebitfstotal", 0);
                obj.Add("qclendfstotal", 0);
                obj.Add("debitfstotal", 0);
                obj.Add("lendfstotal", 0);
                userSort.Add(obj);
            }

            QueryClass qry = null;
            try
            {
                // The selected items are stored as rows in T_CW_AssQueryCond under a new GUID. The
                // stored procedure receives only that GUID, so the rows must exist before the call
                // and are removed after it.
                qry = new QueryClass();

                qry.ItemValues = this.is_XtypeIDSQL;

                string[] lstOfAItem = qry.ItemValuesList;
                foreach (string strItem in lstOfAItem)
                {
                    // Items are trimmed and blank ones are skipped, so separators with spaces or
                    // doubled separators produce no rows.
                    s = strItem.Trim();

                    if (s == string.Empty)
                    {
                        continue;
                    }
                    // A value that opens with a quote but does not close it gets a closing quote:
                    // "'X1" becomes "'X1'", and a lone "'" becomes "''". Values without a leading
                    // quote are inserted unchanged as the SQL value expression.
                    if (s.Substring(0, 1) == "'")
                    {
                        if (s.Length == 1)
                        {
                            s = s + "'";
                        }
                        else if (s.Substring(s.Length - 1, 1) != "'")
                        {
                            s = s + "'";
                        }
                    }

                    fs = string.Format("Insert into T_CW_AssQueryCond (QGUID, QValue) Values ('{0}',{1})", qry.GUID, s);
                    this.Service.SqlExec(fs);
                }

                IHashObject para;
                IHashObject procResult;

                para = new HashObject();
                // The procedure gets the module letter and the GUID. It returns a status in
                // "value" and the item rows in "table"; those items become the report columns.
                para.Add("prm_AccountType", this.ModuleName.Substring(0, 1));
                para.Add("Prm_AtypeSQL", qry.GUID);
                procResult = this.Service.P_CW_XAtypeFXParted(para);

                ii_found = procResult.GetValue<int>("value");
                listAtype = procResult.GetValue<IList>("table");

                // The condition rows are deleted right after the call and before the early return
                // below, so the normal path leaves none behind. The catch block covers exceptions.
                fl = string.Format("Delete from T_CW_AssQueryCond where QGUID ='{0}'", qry.GUID);
                this.Service.SqlExec(fl);

                ii_count = listAtype.Count;

                // A status of -2 or an empty item table ends the run without refreshing, so the
                // grid keeps its previous columns and rows.
                if (ii_found == -2 || ii_count == 0) return;

                // The position of each item in lst is its column index i. The data key Field_i in
                // NewHashObject and IniMainGrid depends on this same order.
                for (i = 0; i < ii_count; i++)
                {
                    IHashObject item = listAtype[i] as IHashObject;
                    AssistantCountDataSet.DLField field = new AssistantCountDataSet.DLField()
                                                         {
                                                             ATypeId = item.GetValue<string>("typeid"),
                                                             UserCode = item.GetValue<string>("usercode"),
                                                             FullName = item.GetValue<string>("fullname"),
                                                         };
                    lst.Add(field);
                }

                // Columns are rebuilt on every run. With initGrid set, the method stops here and
                // leaves the rows to the caller.
                IniMainGrid(lst);
                if (initGrid)
                {
                    return;
                }

                // The ld_QMTOTAL_* grand totals start at zero once, outside the column loop. After
                // column i they therefore cover columns 0..i for all accounts, which matches the
                // cumulative "total" stored in the summary rows.
                double ld_DSTOTAL, ld_CSTOTAL, ld_QCTOTAL, ld_QMTOTAL_0, ld_QMTOTAL_1, ld_QMTOTAL_2, ld_QMTOTAL_3;
                double ld_M, ld_TOTAL;
                string as_DirectionFlag, usercode, fullName;
                IHashObject as_userObj;

                ld_DSTOTAL = ld_CSTOTAL = ld_QCTOTAL = ld_QMTOTAL_0 = ld_QMTOTAL_1 = ld_QMTOTAL_2 = ld_QMTOTAL_3 = 0;

                // One pass per item column. The pass first fills each account's accumulators for
                // this item, then writes or updates the output rows for this column.
                for (i = 0; i < lst.Count; i++)
                {
                    string sTypeid;
                    double ld_M0, ld_M1, ld_M2, ld_M3;

                    ld_M0 = ld_M1 = ld_M2 = ld_M3 = 0;

                    sTypeid = lst[i].ATypeId;

                    // The accumulators are cleared so that amounts from the previous column do not
                    // carry into this one.
                    for (j = 0; j < userSort.Count; j++)
                    {
                        userSort[j]["qcdebittotal"] = 0;
                        userSort[j]["qclendtotal"] = 0;
                        userSort[j]["qcdebitfstotal"] = 0;
                        userSort[j]["qclendfstotal"] = 0;
                        userSort[j]["debitfstotal"] = 0;
                        userSort[j]["lendfstotal"] = 0;
                    }

                    for (j = 0; j < userSort.Count; j++)
                    {
                        IHashObject obj = userSort[j] as IHashObject;

                        string sTypeid0 = obj.GetValue<string>("typeid");

                        // The scan stops at the first account with an empty typeid. Later accounts
                        // get no amounts for this column.
                        if (sTypeid0 == string.Empty) break;

                        for (int k = 0; k < user.Count; k++)
                        {
                            IHashObject dataObj = user[k] as IHashObject;

                            // The item id on an opening row is read from the column that matches
                            // the module letter, for example dtypeid for D and clientid for C.
                            switch (this.ModuleName.Substring(0, 1))
                            {
                                case "D":
                                    s = dataObj.GetValue<string>("dtypeid");
                                    break;
                                case "E":
                                    s = dataObj.GetValue<string>("etypeid");
                                    break;
                                case "C":
                                    s = dataObj.GetValue<string>("clientid");
                                    break;
                                case "S":
                                    s = dataObj.GetValue<string>("btypeid");
                                    break;
                                case "M":
                                    s = dataObj.GetValue<string>("mtypeid");
                                    break;
                                default:
                                    break;
                            }

                            // Matching is by prefix. A row counts when its atypeid starts with the
                            // account typeid and its item id starts with the column's item id, so
                            // parent codes collect their descendants; account "0102" takes atypeid
                            // "010201". The length checks keep Substring from throwing on shorter
                            // ids.
                            if (dataObj.GetValue<string>("atypeid").Length >= sTypeid0.Length && s.Length >= sTypeid.Length)
                            {
                                if (dataObj.GetValue<string>("atypeid").Substring(0, sTypeid0.Length) == sTypeid0 && s.Substring(0, sTypeid.Length) == sTypeid)
                                {
                                    // Opening debits and credits are kept apart here and netted
                                    // later when ld_QCTOTAL is computed.
                                    obj["qcdebittotal"] = obj.GetValue<Double>("qcdebittotal") + dataObj.GetValue<Double>("debitttl00");
                                    obj["qclendtotal"] = obj.GetValue<Double>("qclendtotal") + dataObj.GetValue<Double>("lendttl00");
                                }
                            }
                        }

                        userSort[j] = obj;

                        for (int k = 0; k < bud.Count; k++)
                        {
                            IHashObject dataObj = bud[k] as IHashObject;

                            // Movement rows use the column chosen in GetAccrualSQL. D reads
                            // projectid and C reads btypeid, unlike the opening rows, which use
                            // dtypeid and clientid.
                            switch (this.ModuleName.Substring(0, 1))
                            {
                                case "D":
                                    s = dataObj.GetValue<string>("projectid");
                                    break;
                                case "E":
                                    s = dataObj.GetValue<string>("etypeid");
                                    break;
                                case "C":
                                    s = dataObj.GetValue<string>("btypeid");
                                    break;
                                case "S":
                                    s = dataObj.GetValue<string>("btypeid");
                                    break;
                                case "M":
                                    s = dataObj.GetValue<string>("mtypeid");
                                    break;
                                default:
                                    break;
                            }

                            if (dataObj.GetValue<string>("atypeid").Length >= sTypeid0.Length && s.Length >= sTypeid.Length)
                            {
                                if (dataObj.GetValue<string>("atypeid").Substring(0, sTypeid0.Length) == sTypeid0 && s.Substring(0, sTypeid.Length) == sTypeid)
                                {
                                    // iType 0 movements, dated before the period start, add to the
                                    // opening totals. iType 1 movements, dated within the period,
                                    // become the period debit and credit.
                                    if (dataObj.GetValue<int>("itype") == 0)
                                    {
                                        obj["qcdebitfstotal"] = obj.GetValue<Double>("qcdebitfstotal") + dataObj.GetValue<Double>("debittotal");
                                        obj["qclendfstotal"] = obj.GetValue<Double>("qclendfstotal") + dataObj.GetValue<Double>("lendtotal");
                                    }
                                    else
                                    {
                                        obj["debitfstotal"] = obj.GetValue<Double>("debitfstotal") + dataObj.GetValue<Double>("debittotal");
                                        obj["lendfstotal"] = obj.GetValue<Double>("lendfstotal") + dataObj.GetValue<Double>("lendtotal");
                                    }
                                }
                            }
                        }

                        userSort[j] = obj;
                    }

                    // l walks result rows in a fixed order. On column 0 the rows are appended; on
                    // later columns the same l sequence revisits and updates them. This depends on
                    // every column producing the same rows in the same order, which follows from
                    // userSort order and is_DataType.
                    int l = 0;
                    for (j = 0; j < userSort.Count; j++)
                    {
                        IHashObject obj = userSort[j] as IHashObject;
                        if (obj.GetValue<string>("atypeid") == string.Empty) break;

                        // The opening balance is net and debit-positive. For example, opening
                        // debit 500 and credit 200 with earlier debit 100 and credit 50 gives 350.
                        // With period debit 80 and credit 30, ld_TOTAL = 350 + 80 − 30 = 400.
                        ld_QCTOTAL = obj.GetValue<Double>("qcdebittotal") - obj.GetValue<Double>("qclendtotal") + obj.GetValue<Double>("qcdebitfstotal") - obj.GetValue<Double>("qclendfstotal");

                        ld_DSTOTAL = obj.GetValue<Double>("debitfstotal");
                        ld_CSTOTAL = obj.GetValue<Double>("lendfstotal");
                        fullName = obj.GetValue<string>("fullname");
                        usercode = obj.GetValue<string>("usercode");

                        ld_TOTAL = ld_QCTOTAL + ld_DSTOTAL - ld_CSTOTAL;

                        // ld_QMTOTAL_* add over all accounts and columns, while ld_M0..ld_M3 reset
                        // per column and give the summary rows their Field_i values.
                        ld_QMTOTAL_0 = ld_QMTOTAL_0 + ld_QCTOTAL;
                        ld_QMTOTAL_1 = ld_QMTOTAL_1 + ld_DSTOTAL;
                        ld_QMTOTAL_2 = ld_QMTOTAL_2 + ld_CSTOTAL;
                        ld_QMTOTAL_3 = ld_QMTOTAL_3 + ld_TOTAL;

                        ld_M0 = ld_M0 + ld_QCTOTAL;
                        ld_M1 = ld_M1 + ld_DSTOTAL;
                        ld_M2 = ld_M2 + ld_CSTOTAL;
                        ld_M3 = ld_M3 + ld_TOTAL;

                        // The first is_DataType digit turns on the opening row. On column 0 the
                        // row is created with the account code and name, and it is shaded when a
                        // debit, credit or balance row follows in the same group.
                        if (this.is_DataType.Substring(0, 1) == "1")
                        {
                            if (i == 0)
                            {
                                as_userObj = this.NewHashObject(result, lst);
                                as_userObj["usercode"] = usercode;
                                as_userObj["fullname"] = fullName;
                                as_userObj["stattype"] = PERIOD_BEGIN;
                                if (this.is_DataType.Substring(1, 1) == "1" || this.is_DataType.Substring(2, 1) == "1" || this.is_DataType.Substring(3, 1) == "1") as_userObj["viewcolor"] = "viewcolor";
                                as_DirectionFlag = DEBIT_EN;
                                ld_M = ld_QCTOTAL;
                            }
                            else
                            {
                                // "total" holds a positive magnitude beside a direction. A 借 row
                                // is restored by adding this column's opening balance; a 贷 row is
                                // treated as credit-positive, so the balance is subtracted.
                                as_userObj = result[l];
                                ld_M = as_userObj.GetValue<Double>("total");
                                if (as_userObj.GetValue<string>("direction") == DEBIT_SIMBLE)
                                {
                                    as_DirectionFlag = DEBIT_EN;
                                    ld_M = ld_M + ld_QCTOTAL;
                                }
                                else
                                {
                                    as_DirectionFlag = LEND_EN;
                                    ld_M = ld_M - ld_QCTOTAL;
                                }
                            }
                            // A row's values follow its direction. Column 0 with 100 gives 借,
                            // total 100, Field_0 100. If column 1 is −150, M = −50, so the row
                            // becomes 贷, total 50, Field_1 150, and Field_0 is negated to −100 to
                            // fit the credit-positive view.
                            if (as_DirectionFlag == DEBIT_EN)
                            {
                                if (ld_M >= 0)
                                {
                                    as_userObj["direction"] = DEBIT_SIMBLE;
                                    as_userObj["total"] = ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_QCTOTAL;
                                }
                                else
                                {
                                    as_userObj["direction"] = LEND_SIMBLE;
                                    as_userObj["total"] = -ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = -ld_QCTOTAL;
                                    as_DirectionFlag = LEND_EN;
                                    for (int k = 0; k < i; k++)
                                    {
                                        as_userObj[string.Format("{0}{1}", "Field_", k)] = -as_userObj.GetValue<Double>(string.Format("{0}{1}", "Field_", k), 0);
                                    }
                                }
                            }
                            else
                            {
                                if (ld_M >= 0)
                                {
                                    as_userObj["direction"] = LEND_SIMBLE;
                                    as_userObj["total"] = ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = -ld_QCTOTAL;
                                }
                                else
                                {
                                    as_userObj["direction"] = DEBIT_SIMBLE;
                                    as_userObj["total"] = -ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_QCTOTAL;
                                    as_DirectionFlag = DEBIT_EN;
                                    for (int k = 0; k < i; k++)
                                    {
                                        as_userObj[string.Format("{0}{1}", "Field_", k)] = -as_userObj.GetValue<Double>(string.Format("{0}{1}", "Field_", k), 0);
                                    }
                                }
                            }
                            if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;
                            l = l + 1;
                        }
                        // The second digit turns on the period debit row. Its total is the plain
                        // sum of period debits over the columns so far, and it has no direction.
                        // It carries the account code and name only when it is the group's first
                        // row.
                        if (this.is_DataType.Substring(1, 1) == "1")
                        {
                            if (i == 0) as_userObj = this.NewHashObject(result, lst); else as_userObj = result[l];

                            if (this.is_DataType.Substring(0, 1) != "1" && i == 0)
                            {
                                as_userObj["usercode"] = usercode;
                                as_userObj["fullname"] = fullName;
                            }

                            // Only the first row of a group gets "viewcolor", and only if a credit
                            // or balance row follows it.
                            if (this.is_DataType.Substring(0, 1) != "1" && (this.is_DataType.Substring(2, 1) == "1" || this.is_DataType.Substring(3, 1) == "1") && i == 0) as_userObj["viewcolor"] = "viewcolor";

                            if (i == 0)
                            {
                                as_userObj["stattype"] = DEBIT_ALL;
                                as_userObj["direction"] = string.Empty;
                                ld_M = 0;
                            }
                            else
                            {
                                ld_M = as_userObj.GetValue<Double>("total");
                            }

                            ld_M = ld_M + ld_DSTOTAL;
                            as_userObj["total"] = ld_M;
                            as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_DSTOTAL;
                            if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;

                            l = l + 1;
                        }
                        // The third digit turns on the period credit row. It works like the debit
                        // row and sums ld_CSTOTAL instead, taking the account code and name only
                        // when neither earlier row is shown.
                        if (this.is_DataType.Substring(2, 1) == "1")
                        {
                            if (i == 0) as_userObj = this.NewHashObject(result, lst); else as_userObj = result[l];

                            if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(1, 1) != "1") && i == 0)
                            {
                                as_userObj["usercode"] = usercode;
                                as_userObj["fullname"] = fullName;
                            }

                            if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(1, 1) != "1") && (this.is_DataType.Substring(3, 1) == "1") && i == 0) as_userObj["viewcolor"] = "viewcolor";

                            if (i == 0)
                            {
                                as_userObj["stattype"] = LEND_ALL;
                                as_userObj["direction"] = string.Empty;
                                ld_M = 0;
                            }
                            else
                            {
                                ld_M = as_userObj.GetValue<Double>("total");
                            }

                            ld_M = ld_M + ld_CSTOTAL;

                            as_userObj["total"] = ld_M;
                            as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_CSTOTAL;

                            if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;

                            l = l + 1;
                        }
                        // The fourth digit turns on the closing balance row. It follows the same
                        // direction and sign-flip rules as the opening row, applied to ld_TOTAL,
                        // the opening balance plus period debit minus period credit.
                        if (this.is_DataType.Substring(3, 1) == "1")
                        {
                            if (i == 0) as_userObj = this.NewHashObject(result, lst); else as_userObj = result[l];

                            if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(1, 1) != "1") && (this.is_DataType.Substring(2, 1) != "1") && i == 0)
                            {
                                as_userObj["usercode"] = usercode;
                                as_userObj["fullname"] = fullName;
                            }

                            if (i == 0)
                            {
                                as_userObj["stattype"] = BALANCE;
                                as_DirectionFlag = DEBIT_EN;
                                ld_M = ld_TOTAL;
                            }
                            else
                            {
                                if (as_userObj.GetValue<string>("direction") == DEBIT_SIMBLE)
                                {
                                    as_DirectionFlag = DEBIT_EN;
                                    ld_M = as_userObj.GetValue<Double>("total");
                                    ld_M = ld_M + ld_TOTAL;
                                }
                                else
                                {
                                    as_DirectionFlag = LEND_EN;
                                    ld_M = as_userObj.GetValue<Double>("total");
                                    ld_M = ld_M - ld_TOTAL;
                                }
                            }

                            if (as_DirectionFlag == DEBIT_EN)
                            {
                                if (ld_M >= 0)
                                {
                                    as_userObj["direction"] = DEBIT_SIMBLE;
                                    as_userObj["total"] = ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_TOTAL;
                                }
                                else
                                {
                                    as_userObj["direction"] = LEND_SIMBLE;
                                    as_userObj["total"] = -ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = -ld_TOTAL;
                                    as_DirectionFlag = LEND_EN;
                                    for (int k = 0; k < i; k++)
                                    {
                                        as_userObj[string.Format("{0}{1}", "Field_", k)] = -as_userObj.GetValue<Double>(string.Format("{0}{1}", "Field_", k), 0);
                                    }
                                }
                            }
                            else
                            {
                                if (ld_M >= 0)
                                {
                                    as_userObj["direction"] = LEND_SIMBLE;
                                    as_userObj["total"] = ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = -ld_TOTAL;
                                }
                                else
                                {
                                    as_userObj["direction"] = DEBIT_SIMBLE;
                                    as_userObj["total"] = -ld_M;
                                    as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_TOTAL;
                                    as_DirectionFlag = DEBIT_EN;
                                    for (int k = 0; k < i; k++)
                                    {
                                        as_userObj[string.Format("{0}{1}", "Field_", k)] = -as_userObj.GetValue<Double>(string.Format("{0}{1}", "Field_", k), 0);
                                    }
                                }
                            }
                            if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;
                            l = l + 1;
                        }
                    }
                    // After the accounts come summary rows labelled AMOUNT, one for each enabled
                    // digit, in the same order as an account group. Their l positions also stay
                    // fixed across columns.
                    if (this.is_DataType.Substring(0, 1) == "1")
                    {
                        if (i == 0)
                        {
                            as_userObj = this.NewHashObject(result, lst);
                            if (this.is_DataType.Substring(1, 1) == "1" || this.is_DataType.Substring(2, 1) == "1" || this.is_DataType.Substring(3, 1) == "1") as_userObj["viewcolor"] = "viewcolor";

                            as_userObj["usercode"] = string.Empty;
                            as_userObj["fullname"] = AMOUNT;
                            as_userObj["stattype"] = PERIOD_BEGIN;
                            as_userObj["direction"] = DEBIT_SIMBLE;
                            as_DirectionFlag = DEBIT_SIMBLE;
                        }
                        else
                        {
                            as_userObj = result[l];
                            as_DirectionFlag = as_userObj.GetValue<string>("direction");
                        }

                        // The direction and total come from the cumulative grand opening total,
                        // and Field_i takes this column's sum with the matching sign. Example: a
                        // grand total of −40 gives 贷 and 40, with Field_i = −ld_M0.
                        if (ld_QMTOTAL_0 >= 0)
                        {
                            as_userObj["direction"] = DEBIT_SIMBLE;
                            as_userObj["total"] = ld_QMTOTAL_0;
                            as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_M0;
                        }
                        else
                        {
                            as_userObj["direction"] = LEND_SIMBLE;
                            as_userObj["total"] = -ld_QMTOTAL_0;
                            as_userObj[string.Format("{0}{1}", "Field_", i)] = -ld_M0;
                        }

                        // When the direction differs from the one stored before this column, every
                        // earlier Field_k is negated so that all columns keep the row's new sign
                        // convention.
                        if (as_DirectionFlag != as_userObj.GetValue<string>("direction"))
                        {
                            for (int k = 0; k < i; k++)
                            {
                                as_userObj[string.Format("{0}{1}", "Field_", k)] = -as_userObj.GetValue<Double>(string.Format("{0}{1}", "Field_", k), 0);
                            }
                        }

                        if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;
                        l = l + 1;
                    }

                    // The debit summary takes ld_QMTOTAL_1 as its total and ld_M1 as this column's
                    // value. It never changes direction.
                    if (this.is_DataType.Substring(1, 1) == "1")
                    {
                        if (i == 0) as_userObj = this.NewHashObject(result, lst); else as_userObj = result[l];

                        if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(2, 1) == "1" || this.is_DataType.Substring(3, 1) == "1") && i == 0) as_userObj["viewcolor"] = "viewcolor";

                        if ((this.is_DataType.Substring(0, 1) != "1") && i == 0)
                        {
                            as_userObj["usercode"] = string.Empty;
                            as_userObj["fullname"] = AMOUNT;
                        }

                        if (i == 0)
                        {
                            as_userObj["stattype"] = DEBIT_ALL;
                            as_userObj["direction"] = string.Empty;
                        }
                        as_userObj["total"] = ld_QMTOTAL_1;
                        as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_M1;
                        if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;
                        l = l + 1;
                    }

                    // The credit summary takes ld_QMTOTAL_2 and ld_M2, with the same layout as the
                    // debit summary.
                    if (this.is_DataType.Substring(2, 1) == "1")
                    {
                        if (i == 0) as_userObj = this.NewHashObject(result, lst); else as_userObj = result[l];

                        if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(1, 1) != "1") && (this.is_DataType.Substring(3, 1) == "1") && i == 0) as_userObj["viewcolor"] = "viewcolor";

                        if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(1, 1) != "1") && i == 0)
                        {
                            as_userObj["usercode"] = string.Empty;
                            as_userObj["fullname"] = AMOUNT;
                        }

                        if (i == 0)
                        {
                            as_userObj["stattype"] = LEND_ALL;
                            as_userObj["direction"] = string.Empty;
                        }

                        as_userObj["total"] = ld_QMTOTAL_2;
                        as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_M2;

                        if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;
                        l = l + 1;
                    }

                    // The balance summary works like the opening summary with ld_QMTOTAL_3 and
                    // ld_M3. It starts as 借 on column 0 and flips earlier columns when the
                    // cumulative sign changes.
                    if (this.is_DataType.Substring(3, 1) == "1")
                    {
                        if (i == 0) as_userObj = this.NewHashObject(result, lst); else as_userObj = result[l];

                        if ((this.is_DataType.Substring(0, 1) != "1") && (this.is_DataType.Substring(1, 1) != "1") && (this.is_DataType.Substring(2, 1) != "1") && i == 0)
                        {
                            as_userObj["usercode"] = string.Empty;
                            as_userObj["fullname"] = AMOUNT;
                        }

                        if (i == 0)
                        {
                            as_userObj["stattype"] = BALANCE;
                            as_userObj["direction"] = DEBIT_SIMBLE;
                            as_DirectionFlag = DEBIT_SIMBLE;
                        }
                        else
                        {
                            as_DirectionFlag = as_userObj.GetValue<string>("direction");
                        }

                        if (ld_QMTOTAL_3 >= 0)
                        {
                            as_userObj["direction"] = DEBIT_SIMBLE;
                            as_userObj["total"] = ld_QMTOTAL_3;
                            as_userObj[string.Format("{0}{1}", "Field_", i)] = ld_M3;
                        }
                        else
                        {
                            as_userObj["direction"] = LEND_SIMBLE;
                            as_userObj["total"] = -ld_QMTOTAL_3;
                            as_userObj[string.Format("{0}{1}", "Field_", i)] = -ld_M3;
                        }

                        if (as_DirectionFlag != as_userObj.GetValue<string>("direction"))
                        {
                            for (int k = 0; k < i; k++)
                            {
                                as_userObj[string.Format("{0}{1}", "Field_", k)] = -as_userObj.GetValue<Double>(string.Format("{0}{1}", "Field_", k), 0);
                            }
                        }

                        if (i == 0) result.Add(as_userObj); else result[l] = as_userObj;
                        l = l + 1;
                    }
                }
            }
            catch
            {
                // On any exception the condition rows for this GUID are deleted, if a GUID was
                // created, and the exception is rethrown unchanged.
                if (qry != null)
                {
                    this.Service.SqlExec(string.Format("Delete from T_CW_AssQueryCond where QGUID ='{0}'", qry.GUID));
                }
                throw;
            }
            // This line is reached only when initGrid is false and no early return happened. It
            // binds the finished rows to the rebuilt columns.
            this.gridMain.Refresh(result);
        }

        /// <summary>
        /// 获取辅助账发生额数据
        /// </summary>
        /// <returns>SQL语句</returns>
        private string GetAccrualSQL()
        {
            // Template placeholders: {0} is the period start, {1} the period end, {2} the row
            // filter and {3} the item column. Only vouchers joined to T_CW_dlyndx with an empty
            // CancelManNo are summed; iType 0 covers dates before {0}, and iType 1 covers dates
            // from {0} through {1} inclusive.
            string sql = @"SELECT  0 AS iType, da.Atypeid, {3}, SUM(da.debittotal) AS debittotal, SUM(da.lendtotal) AS lendtotal 
                                    FROM  T_CW_dly da,T_CW_dlyndx dn
                                    WHERE  da.vchcode = dn.vchcode AND da.date < '{0}' AND dn.CancelManNo = '' AND {2}
                                    GROUP BY da.Atypeid, {3}
                                    UNION ALL
                                    SELECT  1 AS iType, da.Atypeid, {3},SUM(da.debittotal) AS debittotal, SUM(da.lendtotal) AS lendtotal
                                    FROM  T_CW_dly da,T_CW_dlyndx dn
                                    WHERE  da.vchcode = dn.vchcode AND da.date >= '{0}' AND da.date <= '{1}' AND dn.CancelManNo = '' AND {2}
                                    GROUP BY da.Atypeid, {3}";
            string s = string.Empty;
            string where = string.Empty;
            // The item column and filter follow the module letter. D uses projectid and adds a
            // GetUserDrights check for DAFX; C and S both use btypeid with a GetUserBrights check;
            // an unknown letter groups by Atypeid with a filter that is always true.
            switch (this.ModuleName.Substring(0, 1))
            {
                case "D":
                    s = "da.projectid";
                    where = this.ModuleName == "DAFX" ? string.Format(" da.projectid <> '' AND EXISTS (SELECT 1 FROM dbo.GetUserDrights('{0}')t WHERE t.DTypeID = da.projectid) ", EscapeSqlValue(this.ServerContext["CurrentUserId"])) : "da.projectid <> ''";
                    break;
                case "E":
                    s = "da.etypeid";
                    where = "da.etypeid <> ''";
                    break;
                case "C":
                case "S":
                    s = "da.btypeid";
                    where = string.Format("da.btypeid <> '' AND EXISTS (SELECT 1 FROM dbo.GetUserBrights('{0}')t WHERE t.BTypeID = da.btypeid) ", EscapeSqlValue(this.ServerContext["CurrentUserId"]));
                    break;
                case "M":
                    s = "da.Mtypeid";
                    where = "da.Mtypeid <> ''";
                    break;
                default:
                    s = "da.Atypeid";
                    where = "1 = 1";
                    break;
            }

            // When ii_Account is not 1, only vouchers with a non-empty dn.accounte are included.
            if (this.ii_Account != 1)
                where = string.Format("{0} AND dn.accounte <> ''", where);

            // The date strings are escaped. The filter and column are built inside this method and
            // inserted as they are.
            return string.Format(sql, EscapeSqlValue(this.is_STime), EscapeSqlValue(this.is_ETime), where, s);
        }

        /// <summary>
        /// 转义SQL字符串字面量中的单引号
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>转义后的字符串</returns>
        private static string EscapeSqlValue(object value)
        {
            // Null becomes an empty string. Otherwise each single quote is doubled for use inside
            // a quoted SQL literal, for example a'b becomes a''b.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 创建HashObject
        /// </summary>
        /// <param name="objlst">HashObject集合</param>
        /// <param name="lst">条件List</param>
        /// <returns>HashObject</returns>
        private IHashObject NewHashObject(IHashObjectList objlst, IList<AssistantCountDataSet.DLField> lst)
        {
            // Every output row starts with empty text keys and a zero total. A Field_i key is
            // added for each lst entry with a non-empty ATypeId, using the same index i that
            // IniMainGrid uses for DataField.
            IHashObject obj = new HashObject();

            obj.Add("viewcolor", string.Empty);
            obj.Add("usercode", string.Empty);
            obj.Add("fullname", string.Empty);
            obj.Add("stattype", string.Empty);
            obj.Add("direction", string.Empty);
            obj.Add("total", 0);

            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].ATypeId == string.Empty) continue;

                obj.Add(string.Format("{0}{1}", "Field_", i), 0);
            }
            return obj;
        }

        /// <summary>
        /// 初始化报表表头
        /// </summary>
        /// <param name="lst">条件List</param>
        private void IniMainGrid(IList<AssistantCountDataSet.DLField> lst)
        {
            // Columns and bands are cleared first, because this runs on every MainRun and the item
            // columns change with the selection.
            this.gridMain.Columns.Clear();
            this.gridMain.RemoveBands();
            this.gridMain.Columns.Add(
                new TextColumn()
                {
                    DataField = "usercode",
                    Caption = "科目编码",
                    Width = new DataGridLength(100),
                });
            this.gridMain.Columns.Add(
                new TextColumn()
                {
                    DataField = "fullname",
                    Caption = "科目名称",
                    Width = new DataGridLength(200),
                });
            this.gridMain.Columns.Add(
                new TextColumn()
                {
                    DataField = "stattype",
                    Caption = "统计方式",
                    Width = new DataGridLength(80),
                });
            this.gridMain.Columns.Add(
                new TextColumn()
                {
                    DataField = "direction",
                    Caption = "方向",
                    Width = new DataGridLength(60),
                });
            var totalColumn = new XWNumberColumn()
            {
                DataField = "total",
                Caption = "合计",
                DecimalPrecision = 2,
                DecimalDigits = 2,
                DisplayThousandSeperator = true,
                DisplayEmptyForZero = true,
            };

            // The total column uses the same display hook as the item columns, so its text shows
            // magnitudes without a sign.
            totalColumn.GetDisplayText += this.GetDisplayText1;
            this.gridMain.Columns.Add(totalColumn);

            // changeColorField is rebuilt as a comma-joined list of columns for gridCellRendering,
            // for example "total,Field_0,Field_1,".
            this.changeColorField = "total,";
            this.gridMain.Columns.Add(
            new TextColumn()
            {
                DataField = "viewcolor",
                Caption = "ViewColor",
                IsVisible = false,
            });

            AssistantCountDataSet.DLField field;
            // captionList starts with the fixed captions, so item names that clash with them also
            // get unique ReportField names.
            List<string> captionList = new List<string> { "科目编码", "科目名称", "统计方式", "方向", "合计" };
            for (int i = 0; i < lst.Count; i++)
            {
                field = lst[i];

                // ReportField is made unique by appending the next index. "合计" becomes "合计2", and
                // if that is also taken, "合计23", because digits are added to the already-extended
                // string.
                var strRptField = ClientCommonLibrary.Common.CommonFunc.ReplacePrintSpecialChar(field.FullName);
                if (captionList.Contains(strRptField))
                {
                    var index = 1;
                    while (captionList.Contains(strRptField))
                    {
                        ++index;
                        strRptField += index.ToString();
                    }
                }

                captionList.Add(strRptField);

                // The caption shows the item's full name unchanged, while DataField Field_i binds
                // to the values written by MainRun.
                var column = new XWNumberColumn()
                {
                    DataField = string.Format("{0}{1}", "Field_", i),
                    Caption = field.FullName,
                    ReportField = strRptField,
                    DecimalPrecision = 2,
                    DecimalDigits = 2,
                    DisplayThousandSeperator = true,
                    DisplayEmptyForZero = true,
                };
                this.changeColorField += column.DataField + ",";
                column.GetDisplayText += this.GetDisplayText1;
                this.gridMain.Columns.Add(column);
            }
        }

        /// <summary>
        /// 格式化显示1
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void GetDisplayText1(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Text that is already empty stays empty. Otherwise the absolute value is formatted
            // with the same 2/2 settings as the columns, so the sign is shown only through the red
            // colour from gridCellRendering.
            if (e.Text == string.Empty) return;
            if (Convert.ToDouble(e.Value) < 0)
                e.Text = NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
            else
                e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
        }

        /// <summary>
        /// 格式化显示2
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void GetDisplayText2(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Unlike GetDisplayText1, a zero value is shown as "0.00" instead of being left as it
            // is. Other values are shown as their absolute value.
            if (Convert.ToDouble(e.Value) == 0)
                e.Text = "0.00";
            else
            {
                if (Convert.ToDouble(e.Value) < 0)
                    e.Text = NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
                else
                    e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
            }
        }

        /// <summary>
        /// Text turns red when the cell's column is in changeColorField and the row value is
        /// negative. A missing value counts as 0 and is not coloured.
        /// </summary>
        internal void gridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            IHashObject obj = e.RowData as HashObject;

            if (obj == null) return;
            string field = e.Column.DataField;
            if (this.changeColorField.IndexOf(field) >= 0 && obj.GetValue<Double>(field, 0) < 0)
                e.TextColor = "Red";
        }

        /// <summary>
        /// Rows marked with "viewcolor", which are the first row of a multi-row account group, get
        /// the DBE8EE background. Rows without that mark, or rows that are not an IHashObject, get
        /// white.
        /// </summary>
        internal void gridRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject obj = e.RowData as IHashObject;

            if (obj == null) e.BackColor = "white";
            else if (obj.GetValue<string>("viewcolor") == string.Empty) e.BackColor = "white";
            else e.BackColor = "DBE8EE";
        }
    }
}
