/*
 * Shows a ledger report for one account at a time from a list of accounts fetched for the current
 * query, and lets the user step through that list, change how amounts are shown, open vouchers and
 * print. PageParams is the shared state: handlers write the current account ("atypeBegin"),
 * "ShowType", "DisplayMode" and "is_SummFlat" into it before the grid is reloaded from the service
 * with those parameters. The display mode lives in three places that the handlers keep in step:
 * the edtDisplayMode combo, the gridType field and the visibility of the grid's columns. Printing
 * has two paths: "printAction" prints the grid on screen through the base class. Every other print
 * sender loads each account in turn into the hidden print grid, copies its rows into records with
 * Chinese keys and hands them to the report as one detail group. Cell handlers show negative
 * amounts as absolute values and colour the listed fields red.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using IndustryTradeServer.FAManage.Common.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Carpa.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa;

namespace IndustryTradeClient.FAManage.Report
{
	/**
	 * <summary>
	 * 明细账 主 客户端 控件 Action
	 * </summary>
	 */
    public class DetailCountAction : FAManageAction<DetailCountForm, DetailCountServiceProxy>
	{
        #region Controller

        /// <summary>
        /// Index into subjectDiary of the account on screen. It is 0 at start and after a new
        /// query; Next and Prior move it, the account selector sets it, and refresh limits it to
        /// the new list's length.
        /// </summary>
        int number = 0;
        /// <summary>
        /// Account records from Service.GetSubjectDiary. The code reads typeid, usercode, fullname,
        /// afullname, qtyunit, checkqty and checkwaibi from them. Any handler that indexes it with
        /// number needs it to be non-empty.
        /// </summary>
        IList subjectDiary;
        /// <summary>
        /// Starting account id recorded by Initialize and by each query. Refresh puts it back into
        /// "atypeBegin" for a moment, so the account list is fetched again for the original query
        /// and not from the account now shown.
        /// </summary>
        string beginAtypeid;
        /// <summary>
        /// Holds the shown account id while refresh swaps "atypeBegin", so the id can be put back
        /// afterwards.
        /// </summary>
        string nowAtypeid;
        bool bHasLoadYearOccur = false;
        /// <summary>
        /// 2 means the query is by accounting period and reads the "beginPeriod"/"endPeriod"
        /// strings; any other value reads the "beginDate"/"endDate" DateTime values.
        /// </summary>
        int DateType = 0;
        string AtypeName = "";
        /// <summary>
        /// Data fields whose negative values OnCellRenderingAccount draws in red. balancetotal and
        /// the debit and lend prices are not in the list.
        /// </summary>
        protected List<string> needRedCol = new List<string>();
        /// <summary>
        /// 0 = amount mode, 1 = foreign-currency mode, 2 = quantity mode. SetTitleInfo maps these
        /// to combo values 1, 3 and 2, so the numbers do not match the combo's own order.
        /// </summary>
        int gridType = 0;
        //当期金额式、数据金额式、外币金额式科目的信息
        private Carpa.Collections.IHashObject CurAtypeInfo = new Carpa.Collections.HashObject();
        /// <summary>
        /// Allows only one voucher window from this screen at a time. DobtnViewVoucherClick clears
        /// it when it opens a voucher, and the close callback sets it back to true.
        /// </summary>
        private bool canLoadVoucher = true;

        public DetailCountAction(DetailCountForm form)
            : base(form)
        {
        }

        public DetailCountAction()
        {
        }

        /// <summary>
        /// Builds the form from the gaml layout at the given path.
        /// </summary>
        protected override DetailCountForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<DetailCountForm>("FAManage/Report/DetailCount.gaml");
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            // The base setup runs first; everything below reads the form controls, PageParams and
            // Service.
            base.Initialize();

            //本币未记账底色
            ((Galbenia.Windows.Controls.Control)(((DetailCountForm)(this.Form)).unaccount)).BackColor = "CFFAD8";
            ((Galbenia.Windows.Controls.Control)(((DetailCountForm)(this.Form)).accounted)).BackColor = "#F1F7F8";

            // A modal report window gets a fixed size of 900 by 500.
            if (this.Form.IsModal)
            {
                ((System.Windows.FrameworkElement)(((DetailCountForm)(this.Form)))).Height = 500;
                ((System.Windows.FrameworkElement)(((DetailCountForm)(this.Form)))).Width = 900;
            }
            // A string of thirty '1' characters. It is handed to the query and summary dialogs,
            // and the summary dialog's result replaces it.
            PageParams["is_SummFlat"] = new string('1', 30);

            //控制是否能调阅凭证
            ((Galbenia.Windows.Controls.Control)(this.Form.btnViewVoucher)).IsEnabled = PageParams.GetValue<bool>("CanLoadVoucher", true);
            // Clearing first means a second call to Initialize refills the list instead of adding
            // duplicate field names.
            needRedCol.Clear();
            needRedCol.Add("wdebittotal");
            needRedCol.Add("debitqty");
            needRedCol.Add("debittotal");
            needRedCol.Add("wlendtotal");
            needRedCol.Add("lendqty");
            needRedCol.Add("lendtotal");
            needRedCol.Add("wendtotal");
            needRedCol.Add("balanceqty");
            needRedCol.Add("balanceprice");
            needRedCol.Add("wbalancetotal");
            // The account list for the incoming parameters; the first record becomes the account
            // shown.
            subjectDiary = Service.GetSubjectDiary(PageParams);
            DateType = PageParams.GetValue<int>("DateType");

            // Insert(4, ".") turns a six-character string of the form YYYYMM into "YYYY.MM". It
            // throws when the string is null or shorter than four characters.
            if (DateType == 2)       //期间查询
            {
                ((Galbenia.Windows.Controls.LabelBase)(this.Form.lblCondition)).Text = string.Format("期间：{0}--{1}", PageParams.GetValue<string>("beginPeriod").Insert(4, "."),
                    PageParams.GetValue<string>("endPeriod").Insert(4, "."));
            }
            else
            {
                ((Galbenia.Windows.Controls.LabelBase)(this.Form.lblCondition)).Text = string.Format("期间：{0}--{1}", PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
                    PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));

            }

            // With no accounts, a placeholder record that holds only the incoming "atypeBegin" id
            // stands in, so SetAccountMode can still fill the title and the display-mode combo.
            Carpa.Collections.HashObject atypeInfo;
            if (subjectDiary.Count > 0)
                atypeInfo = subjectDiary[number] as Carpa.Collections.HashObject;
            else
            {
                atypeInfo = new Carpa.Collections.HashObject();
                atypeInfo["typeid"] = PageParams["atypeBegin"];
            }
            SetAccountMode(atypeInfo);
            // The grid query reads "atypeBegin", so it is pointed at the account chosen above.
            // beginAtypeid keeps this id for refresh.
            PageParams["atypeBegin"] = atypeInfo.GetValue<string>("typeid");
            beginAtypeid = PageParams["atypeBegin"].ToString();

            // IShowType 0 gives amount mode and 1 gives quantity mode; any other value gives
            // foreign-currency mode. ShowType is 1 only in foreign-currency mode, so amount and
            // quantity both send 0 to the service and are told apart only by the visible columns.
            if (PageParams.GetValue<int>("IShowType") == 0)
            {
                // SelectedIndex picks an item by position, in the order SetAccountMode adds them:
                // amount, quantity, then foreign currency.
                Form.edtDisplayMode.SelectedIndex = 0;
                SetColumnIsVisible("金额式");
                PageParams["ShowType"] = 0;
                gridType = 0;
            }
            else if (PageParams.GetValue<int>("IShowType") == 1)
            {
                Form.edtDisplayMode.SelectedIndex = 1;
                SetColumnIsVisible("数量金额式");
                PageParams["ShowType"] = 0;
                gridType = 2;
            }
            else
            {
                Form.edtDisplayMode.SelectedIndex = 2;
                SetColumnIsVisible("外币金额式");
                PageParams["ShowType"] = 1;
                gridType = 1;
            }

            // The grid is loaded only after "atypeBegin" and "ShowType" are set, because the
            // service query reads both.
            LoadGridData(PageParams);
            SetATypeButtonEnabled(subjectDiary.Count);
            

            // The grid's own refresh menu entry goes through the same handler as the refresh
            // button.
            this.Form.grid.RefreshMenuClick += new EventHandler(DoBtnRefreshClick);
        }

        /// <summary>
        /// 装载主数据
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // For "printAction" the query period, display mode, year and quantity unit are added.
            // The report title and the account field are set for every sender.
            base.LoadPrintMasterData(ref e);
            string period;
            // The period text is built the same way as lblCondition, but without the leading
            // label.
            if (e.Sender.Name == "printAction")
            {
                if (this.DateType == 2)       //期间查询
                {
                    period = string.Format("{0}--{1}", PageParams.GetValue<string>("beginPeriod").Insert(4, "."),
                        PageParams.GetValue<string>("endPeriod").Insert(4, "."));
                }
                else
                {
                    period = string.Format("{0}--{1}", PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
                        PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
                }
                AddMasterField("期间", period, ref e);
                AddMasterField("显示方式", this.Form.edtDisplayMode.Text, ref e);
                // The year is computed by the service from the begin and end dates, turned into
                // strings by DateUtils.
                AddMasterField("查询条件所在年份", Service.GetDatesYear(Carpa.Common.DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")),
                    Carpa.Common.DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate"))), ref e);
                // The quantity unit is printed only when its label is visible on screen, which
                // happens in quantity mode.
                if (Form.lblQtyUnit.IsVisible)
                    AddMasterField("数量单位", Form.lblQtyUnit.Text, ref e);
            }

            // The title uses the account found from the first ten characters of the selected id,
            // while the account field further down uses the full id. Substring throws when the id
            // is shorter than ten characters.
            string typeid = Form.sedtAtype.Value.ToString().Substring(0, 10);

            //报表名称
            AddMasterField("打印表名", Service.GetAtypeFullPath(typeid, "") + "明细分类账簿", ref e);

            //科目             
            string key = CommonFunc.ReplaceSpecialChar(Form.sedtAtype.Label);
            // Any entry the base class added under the account label is removed from MasterData
            // and MasterFields, so the field added below is not duplicated.
            e.MasterData.Remove(key);

            foreach (MasterFieldData item in e.MasterFields)
            {
                if (item.name.Equals(key))
                {
                    // The loop breaks right after Remove, so enumeration does not go on over the
                    // changed collection.
                    e.MasterFields.Remove(item);
                    break;
                }
            }

            typeid = Form.sedtAtype.Value.ToString();
            // The account field gets the account's full path, built with a space as separator.
            AddMasterField(key, Service.GetAtypeFullPath(typeid, " "), ref e);
        }

        /// <summary>
        /// 设置Report的标题
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            // Only "printAction" follows the current display mode. The other print path is always
            // titled as the amount-mode, one-account-per-section ledger.
            base.SetReportTitle(action);
            if (action.Name == "printAction")
                action.CMReportName = string.Format("明细分类账--{0}", Form.edtDisplayMode.Text);
            else
                action.CMReportName = "明细分类账--金额式(分单)";
        }

        /// <summary>
        /// 装载打印的详细数据
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintDetailData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // "printAction" prints the screen grid through the base class. Any other sender
            // rebuilds the detail from every account in subjectDiary.
            if (e.Sender.Name == "printAction")
            {
                base.LoadPrintDetailData(ref e);
            }
            else
            {
                PrintAllDataLoad(ref e);
            }
        }

        /// <summary>
        /// 判断打印钱的连续性
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected override bool CanContinuePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The all-accounts path needs the newer report manager and shows a message otherwise.
            // For direct printing it asks for confirmation only after the base check passes,
            // because && stops at a false base result.
            if (e.Sender.Name == "printAction") return base.CanContinuePrint(e);
            if (!e.Sender.IsUsingCarpaReport)
            {
                Galbenia.Windows.Common.MessageBox.Show("勾选“使用新打印管理器”后才能使用“打印全部”功能。");
                return false;
            }
            else if (e.ExecuteAction == ReportExecuteAction.PrintDirectly)
                return base.CanContinuePrint(e) && Galbenia.Windows.Common.UIUtils.Confirm("是否要将查询的明细分类账连续打印？");
            else 
                return base.CanContinuePrint(e);
        }

        /// <summary>
        /// 打印数据加载
        /// </summary>
        /// <param name="e"></param>
        private void PrintAllDataLoad(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            Carpa.Collections.IHashObject atype;
            // Param is the same object as PageParams, not a copy, so writes to it change the page
            // state.
            Carpa.Collections.IHashObject Param = this.PageParams;
            //创建详细数据结构
            Carpa.Collections.IHashObjectList dsDetail = new HashObjectList();

            //创建主数据
            Carpa.Collections.IHashObjectList adsDetail = new HashObjectList();
            // Direct printing with no accounts is reported as an error through CheckError. A
            // preview with no accounts goes on and produces no detail group.
            Galbenia.Windows.Common.UIUtils.CheckError(e.ExecuteAction == ReportExecuteAction.PrintDirectly && subjectDiary.Count == 0, "可打印的明细分类账科目数为0。");
            // Each account is loaded into the hidden print grid in turn and then copied out. The
            // loop writes "atypeBegin" into PageParams itself, because Param refers to the same
            // object, so the shown account is put back afterwards.
            string shownAtypeid = Param.GetValue<string>("atypeBegin");
            for (int i = 0; i < subjectDiary.Count; i++)
            {
                atype = subjectDiary[i] as Carpa.Collections.IHashObject;
                Param["atypeBegin"] = atype.GetValue<string>("typeid");
                // LoadVchDetailData reads whatever gridPrint holds, so the print grid must be
                // filled for this account first.
                LoadGridDataPrintAll(Param);
                LoadVchDetailData(atype, adsDetail);
            }
            Param["atypeBegin"] = shownAtypeid;
            //构建打印结果
            PrintAllDataMake(ref e, adsDetail);
        }

        /// <summary>
        /// 加载明细分类账数据
        /// </summary>
        private void LoadGridDataPrintAll(Carpa.Collections.IHashObject param)
        {
            // The data source is fetched with the parameters passed in, whose "atypeBegin" the
            // caller has just set to the account being printed.
            IList datasource = Service.GetDataSource(param);
            IHashObject athpe = Service.GetAtypeInfoByID(param.GetValue<string>("atypeBegin"));

            // ltype 1 sends the rows to the hidden print grid and leaves the screen grid alone.
            Display(athpe, datasource, 1);
        }

        /// <summary>
        /// 加载明细分类账详细数据
        /// </summary>
        private void LoadVchDetailData(Carpa.Collections.IHashObject atype, Carpa.Collections.IHashObjectList adsDetail)
        {
            IHashObject ItemData,TempRecord;
            // Copies every row of the print grid into a printable record and appends it to
            // adsDetail, so records from all accounts collect in one list.
            for (int i = 0; i < Form.gridPrint.RecordCount; i++)
            {
                TempRecord = Form.gridPrint.CMGetRowData(i);
                ItemData = new HashObject();

                // The account name takes the form "(usercode)fullname" when a user code exists,
                // otherwise just the full name.
                if (!string.IsNullOrEmpty(atype.GetValue<string>("usercode")))
                    ItemData["科目名称"] = string.Format("({0}){1}", atype.GetValue<string>("usercode"), atype.GetValue<string>("fullname"));
                else
                    ItemData["科目名称"] = atype.GetValue<string>("fullname");

                // The year comes from the server context and is the same for every row.
                ItemData["年"] = ((Galbenia.Windows.GamlContext)ServerContext)["year"];
                ItemData["月"] = TempRecord.GetValue<string>("month");
                ItemData["日"] = TempRecord.GetValue<string>("day");
                ItemData["日期"] = TempRecord.GetValue<string>("date");
                ItemData["凭证号数"] = TempRecord.GetValue<string>("number");
                ItemData["摘要"] = TempRecord.GetValue<string>("summary");
                ItemData["借方数量"] = TempRecord.GetValue<string>("debitqty");
                // Only the home-currency amounts go through FormatTotalPrintAll. Quantities,
                // prices and foreign-currency amounts are copied as the grid's strings.
                ItemData["借方本币"] = FormatTotalPrintAll(TempRecord.GetValue<string>("debittotal"));
                ItemData["借方单价"] = TempRecord.GetValue<string>("debitprice");
                ItemData["借方原币"] = TempRecord.GetValue<string>("wdebittotal");

                ItemData["贷方数量"] = TempRecord.GetValue<string>("lendqty");
                ItemData["贷方本币"] = FormatTotalPrintAll(TempRecord.GetValue<string>("lendtotal"));
                ItemData["贷方单价"] = TempRecord.GetValue<string>("lendprice");
                ItemData["贷方原币"] = TempRecord.GetValue<string>("wlendtotal");

                ItemData["余额方向"] = TempRecord.GetValue<string>("direction");
                ItemData["余额数量"] = TempRecord.GetValue<string>("balanceqty");
                ItemData["余额单价"] = TempRecord.GetValue<string>("balanceprice");
                ItemData["余额本币"] = FormatTotalPrintAll(TempRecord.GetValue<string>("balancetotal"));
                ItemData["余额原币"] = TempRecord.GetValue<string>("wbalancetotal");
                // The row number restarts at 1 for each account because i restarts.
                // PrintAllDataMake leaves it out of the printed fields.
                ItemData["行号"] = i + 1;

                adsDetail.Add(ItemData);
            }
        }

        private string FormatTotalPrintAll(string avalue)
        {
            if (string.IsNullOrEmpty(avalue))
                return "0";
            avalue = avalue.Replace(",", "");
            return Math.Round(Convert.ToDouble(avalue), 2).ToString();
        }

        /// <summary>
        /// 构建打印数据
        /// </summary>
        /// <param name="e"></param>
        /// <param name="adsDetail"></param>
        private void PrintAllDataMake(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e, Carpa.Collections.IHashObjectList adsDetail)
        {
            // All records go into one detail group named "MainGrid". With no records, e is left
            // unchanged.
            string groupName = "MainGrid";
            IList list = adsDetail;
            if (list != null && list.Count > 0)
            {
                Carpa.Collections.IHashObject ids = list[0] as Carpa.Collections.IHashObject;
                Galbenia.Windows.Common.DetailFieldData dfd = null;
                Galbenia.Windows.Common.DetailFieldDataCollection fieldCollection = new Galbenia.Windows.Common.DetailFieldDataCollection();

                // The printed fields are taken from the first record's keys. This holds for the
                // whole list because LoadVchDetailData gives every record the same keys.
                foreach (string key in ids.Keys)
                {
                    if (key.Equals("行号"))
                    {
                        //隐藏“行号”字段
                        continue;
                    }
                    else
                    {
                        dfd = new Galbenia.Windows.Common.DetailFieldData();
                        dfd.groupName = groupName;
                        dfd.dataField = key;
                        dfd.name = key;
                        dfd.hidden = false;
                        fieldCollection.Add(dfd);
                    }
                }

                // The detail collections are created only when they are missing, so groups the
                // base class set up are kept.
                if (e.DetailFields == null)
                    e.DetailFields = new Carpa.Collections.HashObject();
                if (e.DetailDataList == null)
                    e.DetailDataList = new Carpa.Collections.HashObject();

                e.DetailFields.Add(groupName, fieldCollection);
                e.DetailDataList.Add(groupName, list);
            }
        }

        /// <summary>
        /// 创建明细分类账新详细记录
        /// </summary>
        /// <returns></returns>
        private Carpa.Collections.HashObject PrintAllGetNewDetail()
        {
            Carpa.Collections.HashObject ids = new HashObject();
            ids["科目名称"] = "";
            ids["年"] = "";
            ids["月"] = "";
            ids["日"] = "";
            ids["凭证号数"] = "";
            ids["摘要"] = "";
            ids["单价"] = "";
            ids["借方数量"] = "";
            ids["借方本币"] = "";
            ids["借方原币"] = "";
            ids["贷方数量"] = "";
            ids["贷方本币"] = "";
            ids["贷方原币"] = "";
            ids["余额方向"] = "";
            ids["余额数量"] = "";
            ids["余额单价"] = "";
            ids["余额本币"] = "";
            ids["余额原币"] = "";
            ids["行号"] = "";
            return ids;
        }

        /// <summary>
        /// Prior is enabled when number &gt; 0 and Next when number &lt; dataCount - 1. For
        /// example, with 3 accounts and number 2, Prior is on and Next is off. With no accounts,
        /// navigation, print-all, summary and the account selector are all disabled.
        /// </summary>
        private void SetATypeButtonEnabled(int dataCount)
        {
            if (dataCount > 0)
            {
                this.Form.btnPrior.IsEnabled = number > 0;
                this.Form.btnNext.IsEnabled = number < dataCount - 1;
            }
            else
            {
                this.Form.btnPrior.IsEnabled = false;
                this.Form.btnNext.IsEnabled = false;
            }
            this.Form.btnPrintAll.IsEnabled = dataCount > 0;
            // Keeping the summary and the account selector off for an empty list protects their
            // handlers, which index subjectDiary with number.
            this.Form.btnSummart.IsEnabled = dataCount > 0;
            this.Form.sedtAtype.IsEnabled = dataCount > 0;
        }

        private Carpa.Collections.HashObject GetNewRowData(string summary)
        {
            Carpa.Collections.HashObject row = new Carpa.Collections.HashObject();
            row["date"] = "";
            row["month"] = "";
            row["day"] = "";
            row["number"] = "";
            row["summary"] = summary;
            row["vchcode"] = "";
            row["debittotal"] = 0;
            row["debitqty"] = 0;
            row["wdebittotal"] = 0;
            row["lendtotal"] = 0;
            row["lendqty"] = 0;
            row["wlendtotal"] = 0;
            row["direction"] = "";
            row["balancetotal"] = 0;
            row["balanceqty"] = 0;
            row["wbalancetotal"] = 0;
            row["balanceprice"] = 0;
            row["debitprice"] = 0;
            row["lendprice"] = 0;
            return row;
        }

        /// <summary>
        /// Rebuilds the display-mode combo for the given account and then refreshes the title and
        /// columns through SetTitleInfo.
        /// </summary>
        private void SetAccountMode(Carpa.Collections.IHashObject atypeInfo)
        {
            string currDisplayMode;
            // A non-empty "DisplayMode" parameter wins over the combo's text and is then cleared,
            // so it is used only once. If neither is set, the mode is "" (combo empty).
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("DisplayMode", "")))
                currDisplayMode = Form.edtDisplayMode.ItemCount == 0 ? "" : Form.edtDisplayMode.Text;
            else
            {
                currDisplayMode = PageParams.GetValue<string>("DisplayMode");
                PageParams["DisplayMode"] = "";
            }
            // displayModeValue becomes 1, 2 or 3 when the chosen mode matches an added item, and
            // stays -1 otherwise.
            int displayModeValue = -1;
            Form.edtDisplayMode.Items.Clear();
            //金额式
            ListItem item = new ListItem();
            item.Value = 1;
            item.Text = "金额式";
            Form.edtDisplayMode.Items.Add(item);
            displayModeValue = currDisplayMode.Equals("金额式") ? 1 : -1;
            //数量金额式
            item = new ListItem();
            item.Value = 2;
            item.Text = "数量金额式";
            Form.edtDisplayMode.Items.Add(item);
            if (displayModeValue == -1)
                displayModeValue = currDisplayMode.Equals("数量金额式") ? 2 : -1;
            //外币金额式
            if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(88))
            {
                item = new ListItem();
                item.Value = 3;
                item.Text = "外币金额式";
                Form.edtDisplayMode.Items.Add(item);
                if (displayModeValue == -1 && atypeInfo.GetValue<bool>("checkwaibi", false))
                    displayModeValue = currDisplayMode.Equals("外币金额式") ? 3 : -1;
            }
            SetTitleInfo(atypeInfo, displayModeValue, true);
        }

        /// <summary>
        /// The combo's value is set from gridType, not from displayModeValue, so the mode stays
        /// whatever the last handler stored in gridType.
        /// </summary>
        private void SetTitleInfo(Carpa.Collections.IHashObject atypeInfo, int displayModeValue, bool forceRefreshGrid)
        {
            // The selector shows "usercode afullname" for the account.
            Form.sedtAtype.Value = atypeInfo.GetValue<string>("typeid");
            Form.sedtAtype.Text = string.Format("{0} {1}", atypeInfo.GetValue<string>("usercode"), atypeInfo.GetValue<string>("afullname"));
            Form.lblQtyUnit.IsVisible = false;
            Form.lblQtyUnit.Text = atypeInfo.GetValue<string>("qtyunit");
            bool refreshGrid = forceRefreshGrid;
            // gridType 0 maps to combo value 1, 1 maps to 3, and any other value maps to 2.
            if (gridType == 0)
                Form.edtDisplayMode.Value = 1;
            else if (gridType == 1)
                Form.edtDisplayMode.Value = 3;
            else
                Form.edtDisplayMode.Value = 2;

            // The combo's text is copied from the item with that value. If no item matches, for
            // example when the foreign-currency item was not added, the text keeps its old value.
            foreach (ListItem item in Form.edtDisplayMode.Items)
            {
                if (item.Value == Form.edtDisplayMode.Value)
                {
                    Form.edtDisplayMode.Text = item.Text;
                    break;
                }
            }

            // The quantity unit label is visible only in quantity mode.
            Form.lblQtyUnit.IsVisible = (Form.edtDisplayMode.Text == "数量金额式");

            // Column visibility follows the combo text chosen above.
            if (refreshGrid)
                SetColumnIsVisible(Form.edtDisplayMode.Text);
        }

        /// <summary>
        /// Opens the query dialog in mode "E" with the current "is_SummFlat". On OK, the page
        /// parameters, account list, display mode and grid are all rebuilt from the dialog's
        /// result.
        /// </summary>
        internal void DoBtnQuery(object sender, EventArgs e)
        {
            DetailCountQueryAction detailCountQuery = new DetailCountQueryAction();
            detailCountQuery.Form.PageParams["is_Mode"] = "E";                              
            detailCountQuery.Form.PageParams["is_SummFlat"] = PageParams["is_SummFlat"];
            detailCountQuery.Form.ShowModal();
            detailCountQuery.Form.Ok += (sender1, e1) =>
            {
                // The dialog's parameters are cloned, so later changes to the dialog do not flow
                // into this page. The four ids are cleared in the new parameters.
                PageParams = detailCountQuery.Form.PageParams.Clone();
                PageParams["BtypeId"] = "";
                PageParams["EtypeId"] = "";
                PageParams["DtypeId"] = "";
                PageParams["MtypeId"] = "";
                DateType = PageParams.GetValue<int>("DateType");
                if (DateType == 2)       //期间查询
                {
                    ((Galbenia.Windows.Controls.LabelBase)(this.Form.lblCondition)).Text = string.Format("期间：{0}--{1}",
                        PageParams.GetValue<string>("beginPeriod").Insert(4, "."), PageParams.GetValue<string>("endPeriod").Insert(4, "."));
                }
                else
                {
                    ((Galbenia.Windows.Controls.LabelBase)(this.Form.lblCondition)).Text = string.Format("期间：{0}--{1}",
                        PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
                        PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
                }
                //查询按查询对话框条件显示
                IList AtypeDiary = Service.GetSubjectDiary(PageParams);
                // A new query always starts again at the first account.
                number = 0;
                Carpa.Collections.HashObject atypeInfo;
                if (AtypeDiary.Count > 0)
                {
                    atypeInfo = AtypeDiary[number] as Carpa.Collections.HashObject;
                    // The list is replaced by the new query's result.
                    subjectDiary = AtypeDiary;
                }
                else
                {
                    subjectDiary = AtypeDiary;
                    atypeInfo = new Carpa.Collections.HashObject();
                    atypeInfo["typeid"] = PageParams["atypeBegin"];
                }
                // The mode is first derived from the account's flags and the combo is rebuilt.
                // ForeignId below then decides the final mode: 0 gives amount mode, anything else
                // gives foreign-currency mode.
                ResetDisplayMode(atypeInfo);
                SetAccountMode(atypeInfo);
                PageParams["atypeBegin"] = atypeInfo.GetValue<string>("typeid");
                // beginAtypeid becomes the new starting account, so a later refresh re-fetches
                // this query's list.
                beginAtypeid = PageParams["atypeBegin"].ToString();

                if (PageParams.GetValue<int>("ForeignId") == 0)
                {
                
                    Form.edtDisplayMode.SelectedIndex = 0;
                    SetColumnIsVisible("金额式");
                    PageParams["ShowType"] = 0;
                    gridType = 0;
                }
                else
                {
                    ((Galbenia.Windows.Controls.EditBase)(Form.edtDisplayMode)).Text = "外币金额式";
                    SetColumnIsVisible("外币金额式");
                    PageParams["ShowType"] = 1;
                    gridType = 1;
                }

                //装载Grid
                this.Form.lblQtyUnit.IsVisible = Form.edtDisplayMode.Text == "数量金额式";
                // The grid is loaded after "atypeBegin" and "ShowType" are set for the new query.
                LoadGridData(PageParams);
                SetATypeButtonEnabled(AtypeDiary.Count);
            };
        }

        /// <summary>
        /// Opens the voucher behind the selected row. It stops when the button is disabled, when
        /// the grid is empty, when nothing is selected, or while another voucher window from here
        /// is open.
        /// </summary>
        internal void DobtnViewVoucherClick(object sender, EventArgs e)
        {
            if (!this.Form.btnViewVoucher.IsEnabled) return;

            if ((this.Form.grid).RecordCount == 0)
                return;
            Carpa.Collections.IHashObject currRow = this.Form.grid.SelectedRowData;
            int voucherid = -1;
            if (currRow == null) return;
            // A missing vchcode reads as 0. Rows such as totals and opening balances carry 0 and
            // are rejected by CheckError below.
            voucherid = this.Form.grid.SelectedRowData.GetValue<int>("vchcode", 0);
            //判断是否是有效的调阅记录
            Galbenia.Windows.Common.UIUtils.CheckError(voucherid == 0, "请将光标移动到有发生的数据行上，再调阅凭证。");

            if (!this.canLoadVoucher) return;
            this.canLoadVoucher = false;
            // The close callback sets canLoadVoucher back, so another voucher can be opened only
            // after this one closes.
            CommonFunc.LoadVoucher(voucherid, false, false, true, (object voucherForm, EventArgs closedArgs) => { this.canLoadVoucher = true; });
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // A double click takes the same path as the view button, including its checks.
            DobtnViewVoucherClick(sender, e);
        }

        /// <summary>
        /// First makes ShowType, gridType and the columns match the combo text, then opens the
        /// summary dialog with the current "is_SummFlat".
        /// </summary>
        internal void DoBtnSummart(object sender, EventArgs e)
        {
            if (Form.edtDisplayMode.Text == "外币金额式")
            {
                SetColumnIsVisible("外币金额式");
                PageParams["ShowType"] = 1;
                gridType = 1;
            }
            else if (Form.edtDisplayMode.Text == "数量金额式")
            {
                SetColumnIsVisible("数量金额式");
                PageParams["ShowType"] = 0;
                gridType = 2;
            }
            else
            {
                SetColumnIsVisible("金额式");
                PageParams["ShowType"] = 0;
                gridType = 0;
            }
            SummaryAction summary = new SummaryAction();
            summary.PageParams["is_SummFlat"] = PageParams.GetValue<string>("is_SummFlat");
            summary.Form.ShowModal();
            summary.Form.Ok += (sender1, e1) =>
                {
                    // Needs a non-empty subjectDiary; the summary button is disabled when it is
                    // empty.
                    Carpa.Collections.IHashObject atypeInfo = subjectDiary[number] as Carpa.Collections.IHashObject;
                    ResetDisplayMode(atypeInfo);
                    SetAccountMode(atypeInfo);
                    // The dialog's "is_SummFlat" replaces the page's value before the grid is
                    // reloaded with it.
                    PageParams["is_SummFlat"] = summary.PageParams.GetValue<string>("is_SummFlat");
                    LoadGridData(PageParams);
                };
        }

        /// <summary>
        /// Refills the screen grid from the service for the given parameters. The quantity unit
        /// label is shown in every mode except amount and foreign currency.
        /// </summary>
        private void LoadGridData(Carpa.Collections.IHashObject param)
        {
            this.Form.grid.Refresh(Service.GetDataSource(param));
            if (this.Form.edtDisplayMode.Text.ToString() == "外币金额式" || this.Form.edtDisplayMode.Text.ToString() == "金额式")
            {
                this.Form.lblQtyUnit.IsVisible = false;
            }
            else
            {
                this.Form.lblQtyUnit.IsVisible = true;
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/账簿查询",false);
        }

        /// <summary>
        /// Runs when the display mode changes. It updates ShowType, gridType and the columns, then
        /// reloads the grid directly.
        /// </summary>
        internal void DoChangeCrash(object sender, EventArgs e)
        {
            this.Form.lblQtyUnit.IsVisible = Form.edtDisplayMode.Text == "数量金额式";
            if (Form.edtDisplayMode.Text.ToString() == "外币金额式")
            {
                PageParams["ShowType"] = 1;
                gridType = 1;
            }
            else if (Form.edtDisplayMode.Text.ToString() == "金额式")
            {
                PageParams["ShowType"] = 0;
                gridType = 0;
            }
            else
            {
                PageParams["ShowType"] = 0;
                gridType = 2;
            }
            SetColumnIsVisible(Form.edtDisplayMode.Text);
            // With no accounts, the starting account already in the parameters is used.
            if (subjectDiary.Count > 0)
                PageParams["atypeBegin"] = (subjectDiary[number] as Carpa.Collections.IHashObject).GetValue<string>("typeid");
            //根据不同的显示式查询数据后再显示数据
            this.Form.grid.Refresh(Service.GetDataSource(PageParams));
        }

        #region 设置Grid可视性

        /// <summary>
        /// An empty mode counts as amount mode. Each listed column is visible in exactly one of the
        /// three modes, so any other text hides them all. Foreign-currency mode shows both the
        /// plain and the _f totals plus currency name and rate; quantity mode shows quantities, the
        /// _s totals and the balance price.
        /// </summary>
        private void SetColumnVisible(string displayMode)
        {
            displayMode = displayMode == "" ? "金额式" : displayMode;
            Form.grid.FindColumn("columnDebit").IsVisible = displayMode == "金额式";
            Form.grid.FindColumn("columnLend").IsVisible = displayMode == "金额式";
            Form.grid.FindColumn("columntotal").IsVisible = displayMode == "金额式";
            Form.grid.FindColumn("columnDebitTotal_f").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnDebitQty").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnDebitTotal").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnDebitTotal_s").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnLendTotal_f").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnLendQty").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnLendTotal").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnLendTotal_s").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnwbalancetotal").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnbalanceqty").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnbalanceprice").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnBalanceTotal").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnBalanceTotal_s").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("foreignname").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("foreignrate").IsVisible = displayMode == "外币金额式";
        }

        /// <summary>
        /// Applies the same mode rules to DesignVisible. The column list here must stay in step
        /// with SetColumnVisible.
        /// </summary>
        private void SetColumnDesignVisible(string displayMode)
        {
            displayMode = displayMode == "" ? "金额式" : displayMode;
            Form.grid.FindColumn("columnDebit").DesignVisible = displayMode == "金额式";
            Form.grid.FindColumn("columnLend").DesignVisible = displayMode == "金额式";
            Form.grid.FindColumn("columntotal").DesignVisible = displayMode == "金额式";
            Form.grid.FindColumn("columnDebitTotal_f").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnDebitQty").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnDebitTotal").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnDebitTotal_s").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnLendTotal_f").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnLendQty").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnLendTotal").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnLendTotal_s").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnwbalancetotal").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnbalanceqty").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnbalanceprice").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("columnBalanceTotal").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("columnBalanceTotal_s").DesignVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("foreignname").DesignVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("foreignrate").DesignVisible = displayMode == "外币金额式";
        }

        private void SetColumnIsVisible(string displayMode)
        {
            SetColumnVisible(displayMode);
            SetColumnDesignVisible(displayMode);
        }
        #endregion
        /// <summary>
        /// Moves to the next account unless the last one is shown. The grid is reloaded for that
        /// account before the combo is rebuilt.
        /// </summary>
        internal void DoBtnNext(object sender, EventArgs e)
        {
            if (!(number < subjectDiary.Count - 1))
                return;
            ++number;
            PageParams["atypeBegin"] = (subjectDiary[number] as Carpa.Collections.IHashObject).GetValue<string>("typeid");
            LoadGridData(PageParams);
            Carpa.Collections.IHashObject atypeInfo = subjectDiary[number] as Carpa.Collections.IHashObject;
            // The current combo text is passed as DisplayMode, so SetAccountMode keeps the mode
            // the user is viewing.
            PageParams["DisplayMode"] = Form.edtDisplayMode.Text;
            SetAccountMode(atypeInfo);
            SetATypeButtonEnabled(subjectDiary.Count);
        }

        /// <summary>
        /// Moves to the previous account unless the first one is shown, in the same order of steps
        /// as DoBtnNext.
        /// </summary>
        internal void DoBtnPrior(object sender, EventArgs e)
        {
            if (!(number > 0))
                return;
            number--;
            PageParams["atypeBegin"] = (subjectDiary[number] as Carpa.Collections.IHashObject).GetValue<string>("typeid");
            LoadGridData(PageParams);
            Carpa.Collections.IHashObject atypeInfo = subjectDiary[number] as Carpa.Collections.IHashObject;
            ResetDisplayMode(atypeInfo);
            // This overwrites the value ResetDisplayMode just stored, so, as in DoBtnNext,
            // SetAccountMode reads the current combo text.
            PageParams["DisplayMode"] = Form.edtDisplayMode.Text;
            SetAccountMode(atypeInfo);
            SetATypeButtonEnabled(subjectDiary.Count);
        }

        /// <summary>
        /// Quantity takes priority over foreign currency: an account with both checkqty and
        /// checkwaibi gets "数量金额式". Missing flags count as false and give "金额式".
        /// </summary>
        private void ResetDisplayMode(Carpa.Collections.IHashObject atypeInfo)
        {
            if (atypeInfo.GetValue<bool>("checkqty", false))
                PageParams["DisplayMode"] = "数量金额式";
            else if (atypeInfo.GetValue<bool>("checkwaibi", false))
                PageParams["DisplayMode"] = "外币金额式";
            else
                PageParams["DisplayMode"] = "金额式";
        }

        /// <summary>
        /// Rows without a voucher (vchcode 0) get the total-row shade when they have a summary and
        /// white when they do not. Voucher rows use the two legend colours set in Initialize: an
        /// empty "accounte" gets the unposted colour, anything else the posted one.
        /// </summary>
        internal void OnRowRendering(object sender, Galbenia.Windows.Controls.DataGridRowRenderingEventArgs e)
        {
            Carpa.Collections.IHashObject r = e.RowData as Carpa.Collections.IHashObject;
            if (r == null)
            {
                e.BackColor = "white";
                return;
            }
            //合计行底纹颜色
            if (r.GetValue<int>("vchcode") == 0)
                e.BackColor = string.IsNullOrEmpty(r.GetValue<string>("summary", string.Empty)) ? "white" : "DBE8EE";
            else
            {
                //未记账底纹颜色
                e.BackColor = string.IsNullOrEmpty(r.GetValue<string>("accounte", string.Empty)) ? "CFFAD8" : "#F1F7F8";
            }
        }

        /// <summary>
        /// Opens the account picker with the whole list and the current id. This needs a non-empty
        /// subjectDiary; the selector is disabled when it is empty.
        /// </summary>
        internal void sedtAtypeClick(object sender, EventArgs e)
        {
            SelectAtypeAccountAction selectAtype = new SelectAtypeAccountAction();
            selectAtype.Form.PageParams["atypelist"] = subjectDiary;
            selectAtype.Form.PageParams["atypeid"] = (subjectDiary[number] as Carpa.Collections.IHashObject).GetValue<string>("typeid");
            selectAtype.Form.ShowModal();
            selectAtype.Form.Ok += (sender1, e1) =>
                {
                    this.Form.sedtAtype.Value = selectAtype.PageParams["value"];
                    this.Form.sedtAtype.Text = selectAtype.PageParams.GetValue<string>("text");

                    // The index is found by comparing typeid strings. If the chosen id is not in
                    // the list, number keeps its old value while the selector shows the new
                    // account.
                    for (int i = 0; i < subjectDiary.Count; i++)
                    {
                        if ((subjectDiary[i] as Carpa.Collections.IHashObject).GetValue<string>("typeid")
                            == ((Galbenia.Windows.Controls.EditControl)(this.Form.sedtAtype)).Value.ToString())
                        {
                            number = i;
                            break;
                        }
                    }
                    ResetDisplayMode(subjectDiary[number] as Carpa.Collections.IHashObject);
                    SetAccountMode(subjectDiary[number] as Carpa.Collections.IHashObject);
                    // The grid query then uses the id that was picked, not the one at number.
                    PageParams["atypeBegin"] = ((Galbenia.Windows.Controls.EditControl)(this.Form.sedtAtype)).Value.ToString();
                    SetColumnIsVisible(((Galbenia.Windows.Controls.EditBase)(Form.edtDisplayMode)).Text);
                    LoadGridData(this.PageParams);
                    SetATypeButtonEnabled(subjectDiary.Count);
                };
        }

        /// <summary>
        /// Applies only to number columns. Negative values are shown as their absolute value; for
        /// fields in needRedCol the sign is shown by red text instead. A column of type
        /// "accounttotal" turns on the fourth formatting flag. Zero shows as "" when
        /// DisplayEmptyForZero is set, otherwise as "0." followed by DecimalDigits zeros, e.g. 2
        /// digits -&gt; "0.00".
        /// </summary>
        internal void OnGetDisplayText(object sender, Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs e)
        {
            if (e.RowData == null)
                return;
            if (!(e.Column is Galbenia.Windows.Controls.XWNumberColumn))
                return;

            Galbenia.Windows.Controls.XWNumberColumn uncAccountPrice = e.Column as Galbenia.Windows.Controls.XWNumberColumn;

            bool formatPrice = uncAccountPrice.TypeName == "accounttotal";

            // A null value counts as zero.
            double balanceTotal = e.Value == null ? 0 : Convert.ToDouble(e.Value);

            if (balanceTotal < 0)
                e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(balanceTotal), uncAccountPrice.DecimalDigits, uncAccountPrice.DecimalDigits, formatPrice, uncAccountPrice.DisplayEmptyForZero);
            else if (balanceTotal > 0)
                e.Text = Carpa.Common.NumberUtils.Format(balanceTotal, uncAccountPrice.DecimalDigits, uncAccountPrice.DecimalDigits, formatPrice, uncAccountPrice.DisplayEmptyForZero);
            else
                e.Text = uncAccountPrice.DisplayEmptyForZero ? "" : string.Format("0.{0}", new string('0', uncAccountPrice.DecimalDigits));
        }

        /// <summary>
        /// Two-decimal form for amount columns. It does nothing when the column has replacement
        /// text, when the text is empty or when there is no row. The sign test reads the row's
        /// field, while the text is formatted from e.Value.
        /// </summary>
        internal void DoGetDisplayTextTotal(object sender, Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs e)
        {
            //自定义替换文字后，不处理
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
                return;
            string dataField = e.Column.DataField;
            if (e.Text == "")
                return;
            Carpa.Collections.HashObject row = e.RowData as Carpa.Collections.HashObject;
            if (row == null)
                return;
            // A "0" shown for zero becomes "0.00".
            if (!(e.Column as Galbenia.Windows.Controls.XWNumberColumn).DisplayEmptyForZero && e.Text == "0")
            {
                //为零时显示为空，则不需要加0，因为他显示的是空
                e.Text = e.Text + "." + string.Empty.PadRight(2, '0');
            }
            else if (row.GetValue<double>(dataField) < 0)
                e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2,true,true);
            else
                e.Text = Carpa.Common.NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2,true,true);
        }

        /// <summary>
        /// 明细账批量打印时使用.
        /// 小于0的数据格式化之后不用加括号而是用负号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoGetDisplayTextTotalPrintAll(object sender, Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs e)
        {
            //自定义替换文字后，不处理
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
                return;
            string dataField = e.Column.DataField;
            if (e.Text == "")
                return;
            Carpa.Collections.HashObject row = e.RowData as Carpa.Collections.HashObject;
            if (row == null)
                return;
            if (!(e.Column as Galbenia.Windows.Controls.XWNumberColumn).DisplayEmptyForZero && e.Text == "0")
            {
                //为零时显示为空，则不需要加0，因为他显示的是空
                e.Text = e.Text + "." + string.Empty.PadRight(2, '0');
            }
            else
                e.Text = Carpa.Common.NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
        }

        /// <summary>
        /// Same rules as DoGetDisplayTextTotal but with four decimals, so zero becomes "0.0000".
        /// </summary>
        internal void DoGetDisplayTextQty(object sender, Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs e)
        {
            //自定义替换文字后，不处理
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
                return;
            string dataField = e.Column.DataField;
            if (e.Text == "")
                return;
            Carpa.Collections.HashObject row = e.RowData as Carpa.Collections.HashObject;
            if (row == null)
                return;
            if (!(e.Column as Galbenia.Windows.Controls.XWNumberColumn).DisplayEmptyForZero && e.Text == "0")
            {
                //为零时显示为空，则不需要加0，因为他显示的是空
                e.Text = e.Text + "." + string.Empty.PadRight(4, '0');
            }
            else if (row.GetValue<double>(dataField) < 0)
                e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 4, 4, true, true);
            else
                e.Text = Carpa.Common.NumberUtils.Format(Convert.ToDouble(e.Value), 4, 4, true, true);
        }

        /// <summary>
        /// Colours the text red for negative values in the fields listed in needRedCol; other
        /// columns and rows without data are left as they are.
        /// </summary>
        internal void OnCellRenderingAccount(object sender, Galbenia.Windows.Controls.DataGridCellRenderingEventArgs e)
        {
            string dataField = e.Column.DataField;
            if (!needRedCol.Contains(dataField))
                return;
            Carpa.Collections.HashObject row = e.RowData as Carpa.Collections.HashObject;
            if (row == null)
                return;
            if (row.GetValue<double>(dataField) < 0)
                e.TextColor = "red";
        }

        /// <summary>
        /// 保留4位小数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoGetDisplayTextPrice(object sender, Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs e)
        {
            //自定义替换文字后，不处理
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
                return;
            string dataField = e.Column.DataField;
            if (e.Text == "")
                return;

            if (!(e.Column as Galbenia.Windows.Controls.XWNumberColumn).DisplayEmptyForZero && e.Text == "0")
            {
                //为零时显示为空，则不需要加0，因为他显示的是空
                e.Text = e.Text + "." + string.Empty.PadRight(4, '0');
            }
            else
            {
                Carpa.Collections.HashObject row = e.RowData as Carpa.Collections.HashObject;
                if (row == null)
                    return;
                if (row.GetValue<double>(dataField) < 0)
                    e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 4, 4, true, true);
                else
                    e.Text = Carpa.Common.NumberUtils.Format(Convert.ToDouble(e.Value), 4, 4, true, true);
            }
        }
        #endregion
        #region 在gid.ItemsSource中显示
        /// <summary>
        /// ltype 0 fills the screen grid; any other value fills the hidden print grid. Only the
        /// listed fields are copied, so vchcode is not carried into these rows.
        /// </summary>
        private void Display(Carpa.Collections.IHashObject TempRecord, IList lstQuery, int ltype)
        {
            // Each source record becomes a new row with the fields below; the finished list
            // replaces the chosen grid's data in one call.
            string date = "";
            string accounte = "";
            string direction = "";
            string number = "";
            string summary = "";
            double debittotal = 0;
            double debitqty = 0;
            double wdebittotal = 0;
            double lendtotal = 0;
            double lendqty = 0;
            double wlendtotal = 0;
            double balancetotal = 0;
            double wbalancetotal = 0; //余额原币
            IHashObjectList dscount = new HashObjectList();
            for (int i = 0; i < lstQuery.Count; i++)
            {
                Carpa.Collections.IHashObject imStation = lstQuery[i] as Carpa.Collections.IHashObject;
                //获取列值
                date = imStation.GetValue<string>("date");
                number = imStation.GetValue<string>("number");
                summary = imStation.GetValue<string>("summary");
                accounte = imStation.GetValue<string>("accounte");
                debittotal = imStation.GetValue<double>("debittotal");
                debitqty = imStation.GetValue<double>("debitqty");
                wdebittotal = imStation.GetValue<double>("wdebittotal");
                lendtotal = imStation.GetValue<double>("lendtotal");
                lendqty = imStation.GetValue<double>("lendqty");
                wlendtotal = imStation.GetValue<double>("wlendtotal");
                balancetotal = imStation.GetValue<double>("balancetotal");
                wbalancetotal = imStation.GetValue<double>("wbalancetotal");
                direction = imStation.GetValue<string>("direction");
                //赋值一行
                Carpa.Collections.IHashObject row = new Carpa.Collections.HashObject();
                row["date"] = date;
                row["month"] = imStation.GetValue<string>("month");
                row["day"] = imStation.GetValue<string>("day");
                row["number"] = number;
                row["summary"] = summary;
                row["accounte"] = accounte;
                row["debitqty"] = debitqty;
                row["lendqty"] = lendqty;
                row["debittotal"] = debittotal;
                row["wdebittotal"] = wdebittotal;
                row["lendtotal"] = lendtotal;
                row["wlendtotal"] = wlendtotal;
                row["balancetotal"] = balancetotal;
                row["wbalancetotal"] = wbalancetotal;
                row["balanceqty"] = imStation.GetValue<double>("balanceqty");
                row["balanceprice"] = imStation.GetValue<double>("balanceprice");
                row["debitprice"] = imStation.GetValue<double>("debitprice");
                row["lendprice"] = imStation.GetValue<double>("lendprice");
                row["direction"] = direction;

                // A clone of the row is what goes into the list.
                dscount.Add((Carpa.Collections.IHashObject)row.Clone());
                row.Clear();

            }
            if (ltype == 0)
                this.Form.grid.Refresh(dscount);
            else
                this.Form.gridPrint.Refresh(dscount);
        }
        #endregion

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// Reloads the account list and the grid while keeping the account on screen.
        /// </summary>
        internal void DoBtnRefreshClick(object sender, EventArgs e)
        {
            nowAtypeid = PageParams["atypeBegin"].ToString();
            // The list is re-fetched with the original starting account, then "atypeBegin" is set
            // back to the shown account.
            PageParams["atypeBegin"] = beginAtypeid;
            subjectDiary = Service.GetSubjectDiary(PageParams);
            PageParams["atypeBegin"] = nowAtypeid;
            if (subjectDiary.Count > 0)
            {
                // The position is kept from before the reload, limited to the new list's length.
                if (number >= subjectDiary.Count)
                    number = subjectDiary.Count - 1;
                Carpa.Collections.HashObject atypeInfo = subjectDiary[number] as Carpa.Collections.HashObject;
                // Only the quantity unit text is refreshed from the new list; the title and combo
                // are not rebuilt.
                Form.lblQtyUnit.Text = atypeInfo.GetValue<string>("qtyunit");
            }

            // The grid is reloaded for the account still in "atypeBegin", even when the new list
            // is empty.
            LoadGridData(PageParams);
            SetATypeButtonEnabled(subjectDiary.Count);
        }
    }
}
