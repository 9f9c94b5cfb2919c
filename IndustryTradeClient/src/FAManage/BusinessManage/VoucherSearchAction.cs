/*
 * Runs the voucher search screen: it loads vouchers from the service into a grid, filters and
 * reformats them on the client, and lets the user open, red-offset, delete or continuously print
 * the selected vouchers. The query and refresh handlers send PageParams to
 * Service.VoucherSearchData and refresh the grid. DoBeforeDataBind then splits the rows into
 * blocks of the same vchcode. Startcheck decides whether each block is shown, DoAddData rewrites
 * the rows of each shown block, and DoDelete removes the hidden rows. Red-offset and delete follow
 * the same sequence: ask, check each distinct voucher, confirm any warnings, call the service once
 * per voucher, show a summary, then reload through ReadyVchData. Continuous printing fills
 * PrintVchcodeList in CanContinuePrint before PrintAllDataLoad reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Carpa.Net;
using CommonClient.Message;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeClient.FAManage.Report;
using IndustryTradeServer.FAManage.Common.Proxy;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证查找Action
    /// </summary>
    public class VoucherSearchAction : FAManageAction<VoucherSearchForm, IndustryTradeServer.FAManage.BusinessManage.Proxy.VoucherSearchServiceProxy>
    {
        /// <summary>
        /// Group key for the continuous-print detail fields and rows, registered beside the header
        /// group that is keyed by grid.Name; the two keys let the report tell detail rows from
        /// header rows.
        /// </summary>
        const string GridName1 = "MainGrid";
        /// <summary>
        /// Tolerance used when formatting print amounts and rates. A value whose absolute size is
        /// below it prints blank, so 0.000004 prints nothing while 0.01 prints as a two-decimal
        /// amount.
        /// </summary>
        const double DOUBLE_ZERO = 0.00001;
        // 储存红冲项目
        private List<string> RedWordCol = new List<string>();

        // 存储隐藏行
        private IList noShowRow = new ArrayList();
        /// <summary>
        /// Company full name, read once by LoadInitInfo during Initialize and written into each
        /// continuous-print header. Printing before Initialize would leave it null.
        /// </summary>
        private string szComName;
        /// <summary>
        /// Set from the LoadFromVoucher page parameter in Initialize. When true, btnVoucherClick
        /// returns the chosen vchcode to the caller instead of opening the voucher.
        /// </summary>
        private bool loadFromVoucher = false;
        /// <summary>
        /// Filled by bool.TryParse in Initialize, which leaves it false when the server value
        /// cannot be parsed. It decides the grid layout, the report names and which amount columns
        /// the detail rows carry.
        /// </summary>
        private bool foreignInUse = false;

        /// <summary>
        /// Distinct codes of the vouchers to print continuously. MultiVoucherPrint rebuilds the
        /// list during CanContinuePrint and PrintAllDataLoad reads it afterwards, so the check has
        /// to run before the data load.
        /// </summary>
        private List<int> PrintVchcodeList = new List<int>();
        
        public VoucherSearchAction(VoucherSearchForm form)
            : base(form)
        { }

        public VoucherSearchAction()
        { }

        /// <summary>
        /// Builds the form from its GAML layout file; the path is relative to the client's form
        /// resources.
        /// </summary>
        protected override VoucherSearchForm CreateForm()
        {
            return GamlReader.LoadForm<VoucherSearchForm>("FAManage/BusinessManage/VoucherSearch.gaml");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The base initialization runs first, and the grid and button settings below are
            // applied on top of it.
            base.Initialize();

            // Export is turned off for this grid and the refresh command is kept available.
            Form.grid.AllowExport = false;
            Form.grid.AllowRefreshGrid = true;
            
            // Loads the company name that the print headers need later.
            LoadInitInfo();

            //从凭证单过来的，只有在设置联查时升序排序
            loadFromVoucher = PageParams.GetValue<bool>("LoadFromVoucher", false);
            // A caller can hide the red-offset button by passing CanChargeOff as false; when the
            // parameter is absent the button is shown.
            Form.btnRed.IsVisible = PageParams.GetValue<bool>("CanChargeOff", true);
            
            // In a modal dialog the grid stops sizing itself and gets a fixed height of 500, so
            // the dialog keeps a bounded size.
            if (Form.IsModal)
            {
                Form.grid.AutoHeight = false;
                Form.grid.Height = 500;
            }

            // Shows the period or date range from the initial PageParams before any query has been
            // run.
            SetLabelCondition();
            
            // Foreign-currency mode selects grid layout 121602; a value that cannot be parsed
            // falls back to 121601.
            if (bool.TryParse(this.ServerContext["ForeignInUse"].ToString(), out foreignInUse))
                this.Form.grid.ConfigID = foreignInUse ? 121602 : 121601;
            else
                this.Form.grid.ConfigID = 121601;
        }

        #region 本地化
        /// <summary>
        /// Reads the company's full name from the system values through the service; it is used
        /// only for printing.
        /// </summary>
        private void LoadInitInfo()
        {
            szComName = Service.GetSysValue("companyfullname");
        }
        #endregion

        /// <summary>
        /// Chooses the report name by action. Continuous printing always gets its own name, with a
        /// foreign-currency variant. Any other action keeps the base title unless foreign mode is
        /// on.
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            
            // printActionAll is the continuous-print action; the same name is tested in
            // LoadPrintMasterData, LoadPrintDetailData and CanContinuePrint through printAction.
            if (action.Name == "printActionAll")
                action.CMReportName = foreignInUse ? "凭证连续打印--外币" : "凭证连续打印";
            else
            {
                // This branch covers every action other than printActionAll; only foreign mode
                // changes the report name here.
                if (action.Name != "printActionAll" && foreignInUse)
                    action.CMReportName = "凭证查找--外币";
            }
        }

        #region 打印
        /// <summary>
        /// Adds the master fields for the report. A single print shows the query date range.
        /// Continuous printing declares the per-voucher header fields so the report layout can bind
        /// them before GetPrintAllHeader fills them.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            if (e.Sender.Name == "printAction")
            {
                // The dates come from PageParams, so they reflect the last query conditions rather
                // than the rows shown.
                AddMasterField("开始日期", Carpa.Common.DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")), ref e);
                AddMasterField("结束日期", Carpa.Common.DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate")), ref e);
            }
            else
            {
                // Continuous printing registers these master fields empty; each voucher header
                // fills them later.
                AddMasterField("产品信息", "", ref e);
                AddMasterField("录单日期", "", ref e);
                AddMasterField("单据编号", "", ref e);
                AddMasterField("附件", "", ref e);
                AddMasterField("制作单位", "", ref e);
                AddMasterField("会计主管", "", ref e);
                AddMasterField("记账", "", ref e);
                AddMasterField("审核", "", ref e);
                AddMasterField("制单", "", ref e);
                AddMasterField("出纳", "", ref e);
                AddMasterField("经办人", "", ref e);
                AddMasterField("凭证类型", "", ref e);
                AddMasterField("凭证标题", "", ref e);
                AddMasterField("备注", "", ref e);
                AddMasterField("凭证号", "", ref e);
                // The home-currency name gets the same fixed value as PrintAllGetNewHeader, so
                // headers and master data agree.
                AddMasterField("本币名称", "人民币", ref e);
            }
        }

        /// <summary>
        /// Routes detail loading by action: printAction uses the base grid data, and every other
        /// action builds the multi-voucher data through PrintAllDataLoad.
        /// </summary>
        protected override void LoadPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            if (e.Sender.Name == "printAction")
                base.LoadPrintDetailData(ref e);
            else
                PrintAllDataLoad(ref e);
        }

        /// <summary>
        /// Gatekeeper called before printing. Single print defers to the base. Continuous print
        /// needs the new print manager and then a valid selection.
        /// </summary>
        protected override bool CanContinuePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            if (e.Sender.Name == "printAction")
                return base.CanContinuePrint(e);

            // Continuous printing needs the new print manager, so it is refused with a message
            // otherwise.
            if (!e.Sender.IsUsingCarpaReport)
            {
                MessageBox.Show("勾选“使用新打印管理器”后才能使用“连续打印”功能。");
                return false;
            }

            // Also rebuilds PrintVchcodeList as a side effect, which the later detail load depends
            // on.
            return MultiVoucherPrint(e);
        }

        /// <summary>
        /// 收集连续打印的凭证
        /// </summary>
        private bool MultiVoucherPrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // selectedList counts every distinct selected voucher, while PrintVchcodeList holds
            // only the printable ones, so the two empty checks give different messages.
            List<int> selectedList = new List<int>();
            // Cleared on every check, so codes from an earlier print attempt never leak into this
            // one.
            PrintVchcodeList.Clear();

            IHashObject rowData;
            int vchcode;
            // A voucher spans several grid rows, so the loop sees the same vchcode repeatedly and
            // relies on selectedList to keep one entry per voucher.
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                rowData = Form.grid.CMGetRowData(i);
                if (rowData == null)
                    continue;

                if (!rowData.GetValue<bool>("selected", false))
                    continue;

                vchcode = rowData.GetValue<Int32>("vchcode", 0);
                // Rows with no positive voucher code are ignored, and so are repeat rows of a
                // voucher that is already counted.
                if (vchcode <= 0 || selectedList.Contains(vchcode))
                    continue;

                selectedList.Add(vchcode);

                // When system option 16 is on, unaudited vouchers (blank ischeck) are counted as
                // selected but are not printed.
                if (string.IsNullOrEmpty(rowData.GetValue<string>("ischeck")) && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(16))
                    continue;

                PrintVchcodeList.Add(vchcode);
            }

            // For actions other than Print, such as preview, the list is still refreshed but no
            // selection checks or confirmation are applied.
            if (e.ExecuteAction != ReportExecuteAction.Print)
                return base.CanContinuePrint(e);

            // No distinct selected voucher at all gives the first message; a selection made up
            // only of skipped unaudited vouchers reaches the second.
            if (selectedList.Count == 0)
            {
                MessageBox.Show("请至少选择一条有效数据。");
                return false;
            }

            if (PrintVchcodeList.Count == 0)
            {
                MessageBox.Show("没有可以打印的凭证。");
                return false;
            }

            // The result of the user's confirmation becomes the answer to CanContinuePrint, so
            // cancelling here stops the print.
            return UIUtils.Confirm("是否连续打印选择的凭证？");
        }

        /// <summary>
        /// Formats AText with value as {0} and spaceStr as {1}, then escapes the markup characters
        /// in the result.
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The format runs before escaping, so markup characters in the inserted value are
            // escaped too.
            AText = string.Format(AText, value, spaceStr);
            // The ampersand is replaced first; otherwise the entities that the later replacements
            // insert, such as &lt;, would be escaped again into &amp;lt;.
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        /// <summary>
        /// 读取连续打印的凭证数据
        /// </summary>
        private void PrintAllDataLoad(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Holding lists for the server rows, which are later converted into report rows by
            // GetPrintAllHeader and GetPrintAllDetail.
            IHashObjectList headerList = new HashObjectList();
            IHashObjectList detailList = new HashObjectList();

            StringBuilder vchcodeXml = new StringBuilder();
            // The server procedures take the voucher codes as one XML document with a Record
            // element per code.
            vchcodeXml.Append("<Root>");
            // One Record element per code in list order. Example: codes 5 and 9 give <Root><Record
            // Vchcode="5"/><Record Vchcode="9"/></Root>.
            foreach (int vchcode in PrintVchcodeList)
                vchcodeXml.Append(string.Format("<Record Vchcode=\"{0}\"/>", vchcode));
            vchcodeXml.Append("</Root>");

            string vchcodes = vchcodeXml.ToString();
            // The same XML string goes to both server calls; the header result and the line result
            // are converted separately below.
            IList headers = Service.P_CW_LoadAllDlyndx(vchcodes);
            IList details = Service.P_CW_LoadAllDly(vchcodes);

            // A null or empty result leaves the list empty, and the builders then fall back to
            // their placeholder rows.
            if (headers != null && headers.Count > 0)
            {
                for (int i = 0; i < headers.Count; i++)
                    headerList.Add(headers[i] as HashObject);
            }

            if (details != null && details.Count > 0)
            {
                for (int i = 0; i < details.Count; i++)
                    detailList.Add(details[i] as HashObject);
            }

            // Hands both lists to the builder, which writes field definitions and data into e for
            // the report.
            PrintAllDataMake(ref e, headerList, detailList);
        }

        /// <summary>
        /// 组织连续打印的表头和明细
        /// </summary>
        private void PrintAllDataMake(ref BusinessReportInterceptorCheckReportEventArgs e, IHashObjectList adsHeader, IHashObjectList adsDetail)
        {
            // The continuous-print action is configured only when it exists on the form; the data
            // below is built either way.
            if (Form.printActionAll != null)
            {
                // Master and detail rows are joined on vchcode on both sides; this is why header
                // and detail rows both carry vchcode.
                Form.printActionAll.MasterDetailKeyFields = "vchcode,vchcode";
                Form.printActionAll.MasterDetailKeyFieldVisible = false;
                // Forces the new report engine for this action, matching the IsUsingCarpaReport
                // requirement in CanContinuePrint.
                Form.printActionAll.UseCarpaReport = true;
            }

            // The header group is built from the grid's master fields and report columns; without
            // a grid no header group is registered.
            XWGrid grid = Form.grid;
            DetailFieldData field;
            DetailFieldDataCollection fields;
            if (grid != null)
            {
                fields = new DetailFieldDataCollection();
                // Every master field becomes a visible header field in the grid's group, so each
                // value GetPrintAllHeader copies in has a matching field definition.
                foreach (MasterFieldData masterField in e.MasterFields)
                {
                    field = new DetailFieldData();
                    field.groupName = grid.Name;
                    field.dataField = masterField.name;
                    field.name = masterField.name;
                    field.hidden = false;
                    fields.Add(field);
                }

                // The master data is stored on the grid's Tag for the report to read later.
                grid.Tag = e.MasterData;

                // vchcode is added as a header field on its own because it is the join key and
                // need not be a report column of the grid.
                field = new DetailFieldData();
                field.groupName = grid.Name;
                field.dataField = "vchcode";
                field.name = "vchcode";
                field.hidden = false;
                fields.Add(field);

                // The checkbox column and any column hidden from reports are skipped; each
                // remaining column maps its data field to its report field name.
                foreach (Column column in grid.Columns)
                {
                    if (column is MultiSelectColumn)
                        continue;

                    if (!column.ReportVisible)
                        continue;

                    field = new DetailFieldData();
                    field.groupName = grid.Name;
                    field.dataField = column.DataField;
                    field.name = column.ReportField;
                    field.hidden = false;
                    fields.Add(field);
                }

                // Both containers are created on demand so that an existing set of groups in e is
                // added to rather than replaced.
                if (e.DetailFields == null)
                    e.DetailFields = new HashObject();
                if (e.DetailDataList == null)
                    e.DetailDataList = new HashObject();

                // Registers the header field list and then the header rows under the same
                // grid.Name key, so fields and rows line up.
                e.DetailFields.Add(grid.Name, fields);
                e.DetailDataList.Add(grid.Name, GetPrintAllHeader(adsHeader, e));
            }

            // From PrintAllDataLoad the list is never empty, because GetPrintAllDetail adds a
            // placeholder row when there are no lines.
            IList detailRows = GetPrintAllDetail(adsDetail);
            if (detailRows != null && detailRows.Count > 0)
            {
                // Detail field names are taken from the first row's keys; every row is built by
                // PrintAllGetNewDetail, so the keys match per currency mode, but the non-foreign
                // branch also adds 外币编码 to each row.
                IHashObject firstRow = detailRows[0] as IHashObject;
                // A new collection is used for the detail group so the header field list above
                // stays unchanged.
                fields = new DetailFieldDataCollection();
                foreach (string key in firstRow.Keys)
                {
                    field = new DetailFieldData();
                    field.groupName = GridName1;
                    field.dataField = key;
                    field.name = key;
                    field.hidden = false;
                    fields.Add(field);
                }

                // e.DetailFields and e.DetailDataList are created above only when the grid exists;
                // with no grid and a non-null argument these calls depend on them already being
                // set.
                e.DetailFields.Add(GridName1, fields);
                e.DetailDataList.Add(GridName1, detailRows);
            }
        }

        /// <summary>
        /// Template for one continuous-print header. It holds every key that LoadPrintMasterData
        /// declares plus vchcode, with the company, manager, title and currency defaults already
        /// set.
        /// </summary>
        private HashObject PrintAllGetNewHeader()
        {
            HashObject header = new HashObject();
            header["vchcode"] = "";
            header["产品信息"] = "";
            header["录单日期"] = "";
            header["单据编号"] = "";
            header["附件"] = "";
            header["制作单位"] = szComName;
            header["会计主管"] = ServerContext["Manager"].ToString();
            header["记账"] = "";
            header["审核"] = "";
            header["制单"] = "";
            header["出纳"] = "";
            header["经办人"] = "";
            header["凭证类型"] = "";
            header["凭证标题"] = "记账凭证";
            header["备注"] = "";
            header["凭证号"] = "";
            header["本币名称"] = "人民币";
            return header;
        }

        /// <summary>
        /// Template for one detail row. The key set depends on foreignInUse: foreign mode has local
        /// and original amount columns, while the plain layout has single debit, credit and
        /// foreign-amount columns.
        /// </summary>
        private HashObject PrintAllGetNewDetail()
        {
            HashObject detail = new HashObject();
            if (foreignInUse)
            {
                detail["凭证摘要"] = "";
                detail["科目全名"] = "";
                detail["借方本币"] = "";
                detail["贷方本币"] = "";
                detail["科目编号"] = "";
                detail["科目编号全名"] = "";
                detail["借方原币"] = "";
                detail["贷方原币"] = "";
                detail["外币名称"] = "";
                detail["外币汇率"] = "";
                detail["科目名称"] = "";
                detail["vchcode"] = "";
            }
            else
            {
                detail["凭证摘要"] = "";
                detail["科目全名"] = "";
                detail["借方金额"] = "";
                detail["贷方金额"] = "";
                detail["科目编号"] = "";
                detail["科目编号全名"] = "";
                detail["外币名称"] = "";
                detail["外币金额"] = "";
                detail["外币汇率"] = "";
                detail["科目名称"] = "";
                detail["vchcode"] = "";
            }
            return detail;
        }

        /// <summary>
        /// 连续打印的明细数据
        /// </summary>
        private IList GetPrintAllDetail(IHashObjectList adsDetail)
        {
            // Turns each server line into a print row: it builds account names with auxiliary
            // suffixes, extends the summary, nets foreign amounts and formats numbers as text.
            IHashObjectList detailList = new HashObjectList();
            IHashObject detail, row;
            string atypeName, atypeCode, atypeCodeName, auxName, summaryExt, foreignCode, itemKey;
            double qty, wDebit, wLend, foreignTotal, foreignRate;
            // Auxiliary names appended after the department, in this order, each joined with a
            // plain dash.
            string[] auxFields = new string[] { "bfullname", "efullname", "mfullname" };

            for (int i = 0; i < adsDetail.Count; i++)
            {
                // Each server row gets a fresh template, so keys that the branches below do not
                // set stay empty strings.
                row = adsDetail[i] as HashObject;
                detail = PrintAllGetNewDetail();
                detail["vchcode"] = row.GetValue<string>("vchcode");

                atypeName = row.GetValue<string>("atypename");
                atypeCode = row.GetValue<string>("ausercode");
                // Example: code 1002 and name Bank give "1002 Bank".
                atypeCodeName = string.Format("{0} {1}", atypeCode, atypeName);
                // Set before the auxiliary suffixes are added, so this field keeps only the code
                // and name, while the three full-name fields below carry the suffixes.
                detail["科目名称"] = atypeCodeName;

                // 部门
                auxName = row.GetValue<string>("dfullname");
                // The department suffix uses " -" with a space, while the other auxiliaries use
                // "-". Example: Bank with department Sales and unit Acme becomes "Bank
                // -Sales-Acme".
                if (!string.IsNullOrEmpty(auxName))
                {
                    atypeName = string.Format("{0} -{1}", atypeName, auxName);
                    atypeCode = string.Format("{0} -{1}", atypeCode, auxName);
                    atypeCodeName = string.Format("{0} -{1}", atypeCodeName, auxName);
                }

                // 往来单位、个人、项目
                foreach (string auxField in auxFields)
                {
                    auxName = row.GetValue<string>(auxField);
                    if (string.IsNullOrEmpty(auxName))
                        continue;

                    atypeName = string.Format("{0}-{1}", atypeName, auxName);
                    atypeCode = string.Format("{0}-{1}", atypeCode, auxName);
                    atypeCodeName = string.Format("{0}-{1}", atypeCodeName, auxName);
                }

                // 摘要附加信息：数量单价、结算方式、自定义项
                summaryExt = string.Empty;
                // Debit quantity is used when non-zero; otherwise the credit quantity is used.
                qty = Math.Abs(row.GetValue<double>("debitqty")) > 0 ? row.GetValue<double>("debitqty") : row.GetValue<double>("lendqty");
                // A zero quantity on both sides adds no quantity-price text; prices are shown only
                // next to a quantity.
                if (qty != 0)
                    summaryExt = string.Format("{0} 数量：{1} 单价：{2}", summaryExt, ClientCommonLibrary.Common.Func.FormatFloat(qty, 4), ClientCommonLibrary.Common.Func.FormatFloat(row.GetValue<double>("price"), 4));

                // When a settlement type id is present, its name, bill number and date are
                // appended as " name:billno date".
                if (!string.IsNullOrEmpty(row.GetValue<string>("jtypeid")))
                    summaryExt = string.Format("{0} {1}:{2} {3}", summaryExt, row.GetValue<string>("jfullname"), row.GetValue<string>("jbillno"), row.GetValue<string>("jdate"));

                // Custom items 1 through 16 are appended in order, each preceded by a space.
                for (int item = 1; item <= 16; item++)
                {
                    itemKey = "customitem" + item;
                    // Custom items 11 to 14 are numeric and are appended only when non-zero; 11
                    // and 12 print as doubles and 13 and 14 as integers. The other items are
                    // strings appended when not empty.
                    if (item >= 11 && item <= 14)
                    {
                        // Only non-zero numbers are appended, so a zero custom amount leaves no
                        // trace in the summary.
                        if (row.GetValue<double>(itemKey, 0.0) != 0)
                            summaryExt = string.Format("{0} {1}", summaryExt, item <= 12 ? row.GetValue<double>(itemKey).ToString() : row.GetValue<Int32>(itemKey).ToString());
                    }
                    else if (!string.IsNullOrEmpty(row.GetValue<string>(itemKey)))
                        summaryExt = string.Format("{0} {1}", summaryExt, row.GetValue<string>(itemKey));
                }

                // summaryExt always starts with a space when it is non-empty, which separates the
                // added details from the original comment.
                detail["凭证摘要"] = row.GetValue<string>("comment") + summaryExt;
                detail["科目全名"] = atypeName;
                detail["科目编号"] = atypeCode;
                detail["科目编号全名"] = atypeCodeName;

                // 外币
                wDebit = row.GetValue<double>("wdebittotal", 0.0);
                wLend = row.GetValue<double>("wlendtotal", 0.0);
                // A comment of "3" clears the foreign amount, rate and code for that line.
                if (row.GetValue<string>("comment", string.Empty) == "3")
                {
                    foreignTotal = 0;
                    foreignRate = 0;
                    foreignCode = string.Empty;
                }
                else
                {
                    // A negative value on either side makes the net foreign amount negative, which
                    // keeps red-offset lines negative. Example: debit -50 and credit 0 give -50;
                    // debit 80 and credit 30 give 50.
                    if (wDebit < 0 || wLend < 0)
                        foreignTotal = -Math.Abs(wDebit - wLend);
                    else
                        foreignTotal = Math.Abs(wDebit - wLend);
                    // The rate and currency code are taken from the row only outside the "3" case;
                    // there they stay cleared.
                    foreignRate = row.GetValue<double>("wrate", 0.0);
                    foreignCode = row.GetValue<string>("flat", string.Empty);
                }

                // Foreign mode prints the debit and credit sides in both local and original
                // currency; the netted foreignTotal is used only by the plain layout.
                if (foreignInUse)
                {
                    // Amounts with an absolute value below DOUBLE_ZERO (0.00001) print blank
                    // instead of 0.00.
                    detail["借方本币"] = Math.Abs(row.GetValue<double>("debittotal", 0.0)) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(row.GetValue<double>("debittotal", 0.0), 2).ToString();
                    detail["贷方本币"] = Math.Abs(row.GetValue<double>("lendtotal", 0.0)) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(row.GetValue<double>("lendtotal", 0.0), 2).ToString();
                    detail["借方原币"] = Math.Abs(wDebit) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(wDebit, 2).ToString();
                    detail["贷方原币"] = Math.Abs(wLend) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(wLend, 2).ToString();
                    // The currency name defaults to empty when the row has none.
                    detail["外币名称"] = row.GetValue<string>("foreignname", string.Empty);
                }
                else
                {
                    // Same blank-below-threshold rule as the foreign branch, for the single debit
                    // and credit columns.
                    detail["借方金额"] = Math.Abs(row.GetValue<double>("debittotal", 0.0)) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(row.GetValue<double>("debittotal", 0.0), 2).ToString();
                    detail["贷方金额"] = Math.Abs(row.GetValue<double>("lendtotal", 0.0)) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(row.GetValue<double>("lendtotal", 0.0), 2).ToString();
                    detail["外币金额"] = Math.Abs(foreignTotal) < DOUBLE_ZERO ? string.Empty : ClientCommonLibrary.Common.Func.FormatFloat(foreignTotal, 2).ToString();
                    // This key is absent from the plain template, so only plain-mode rows carry
                    // it; the detail field list built from the first row includes it in that mode.
                    detail["外币编码"] = foreignCode;
                }

                // The rate is formatted by NumberUtils with 6 decimals in both modes, and is blank
                // when below the tolerance.
                detail["外币汇率"] = Math.Abs(foreignRate) < DOUBLE_ZERO ? string.Empty : Carpa.Common.NumberUtils.Format(foreignRate, 6, 6, true, true);

                detailList.Add(detail);
            }

            // An empty result still gets one placeholder row with vchcode "1", so the report has a
            // row and its fields to bind.
            if (adsDetail.Count == 0)
            {
                // The placeholder's vchcode "1" matches the placeholder header from
                // GetPrintAllHeader, keeping the join consistent when nothing was found.
                detail = PrintAllGetNewDetail();
                detail["vchcode"] = "1";
                detailList.Add(detail);
            }

            return detailList;
        }

        /// <summary>
        /// 连续打印的表头数据
        /// </summary>
        private object GetPrintAllHeader(IHashObjectList adsHeader, BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Builds one header per server row by overlaying master values and then voucher values
            // on the template.
            IHashObjectList headerList = new HashObjectList();
            IHashObject header, row;

            for (int i = 0; i < adsHeader.Count; i++)
            {
                row = adsHeader[i] as HashObject;
                // Starts from the template, so keys that are not overwritten keep their defaults.
                header = PrintAllGetNewHeader();
                // The master field values are copied in first, then the per-voucher fields below
                // overwrite them.
                foreach (MasterFieldData masterField in e.MasterFields)
                    header[masterField.name] = masterField.value;

                // The master-field copy can replace the template's company and manager with the
                // empty values registered in LoadPrintMasterData, so both are set again here.
                header["制作单位"] = szComName;
                header["会计主管"] = ServerContext["Manager"].ToString();
                header["vchcode"] = row.GetValue<string>("vchcode");
                header["录单日期"] = row.GetValue<string>("date");
                header["单据编号"] = row.GetValue<string>("voucherno");
                header["附件"] = row.GetValue<string>("attach");
                // Employee ids for poster, checker, maker and cashier are turned into full names
                // through the local employee cache; a missing id is passed as an empty string.
                header["记账"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", row.GetValue<string>("accounte", string.Empty));
                header["审核"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", row.GetValue<string>("checke", string.Empty));
                header["制单"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", row.GetValue<string>("inputno", string.Empty));
                header["出纳"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", row.GetValue<string>("casherid", string.Empty));
                // The handler field is always printed blank in continuous printing.
                header["经办人"] = string.Empty;
                // Voucher type takes the short type name, while the title below takes the full
                // type name, replacing the template title.
                header["凭证类型"] = row.GetValue<string>("vtshortname");
                header["凭证标题"] = row.GetValue<string>("vtname");
                header["备注"] = row.GetValue<string>("summary");
                // The voucher number is wrapped as 第{0}号. Example: 12 becomes 第12号.
                header["凭证号"] = string.Format("第{0}号", row.GetValue<string>("voucherno"));
                headerList.Add(header);
            }

            // A placeholder header with vchcode "1" pairs with the placeholder detail row so the
            // master-detail join still finds a match.
            if (adsHeader.Count == 0)
            {
                header = PrintAllGetNewHeader();
                header["vchcode"] = "1";
                headerList.Add(header);
            }

            return headerList;
        }
        #endregion

        #region 事件
        /// <summary>
        /// 查询
        /// </summary>
        internal void btnQueryClick(object sender, EventArgs e)
        {
            // Opens the condition dialog; its PageParams carry the new query conditions back when
            // the user confirms.
            VoucherCondAction voucher = new VoucherCondAction();
            voucher.Form.ShowModal();
            // Ok is subscribed only after ShowModal returns; this relies on ShowModal not
            // blocking, so the handler is attached before the user confirms.
            voucher.Form.Ok += delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
                {
                    // Every condition key from the dialog replaces the same key here, so settings
                    // from earlier queries with no matching key remain.
                    foreach (string ask1 in voucher.Form.PageParams.Keys)
                    {
                        // Copies the dialog's values key by key into this action's PageParams,
                        // which the refresh, the label and Startcheck all read.
                        PageParams[ask1] = voucher.Form.PageParams[ask1];
                    }
                    // The sort flag is stored as 1 or 0 so the server query can order by voucher
                    // type.
                    if (Form.chkSortVoucherType.IsChecked)
                        PageParams["SortVoucherType"] = 1;
                    else
                        PageParams["SortVoucherType"] = 0;

                    // Reloading the grid triggers the bind-time filtering in DoBeforeDataBind with
                    // the new conditions.
                    Form.grid.Refresh(Service.VoucherSearchData(PageParams));
                    // The server's lReturn code from PageParams is passed to the shared message
                    // helper; the callback ignores the result.
                    AccountCommon.GetReturnMessageBox(PageParams.GetValue<Int32>("lReturn"), delegate(bool isSuccess) { });
                    // The label is refreshed last so it shows the conditions that were just
                    // applied.
                    SetLabelCondition();
                };
        }

        /// <summary>
        /// Writes the query range into the condition label, either as year.month periods or as
        /// dates.
        /// </summary>
        private void SetLabelCondition()
        {
            string startTime;
            string endTime;
            // Any date type other than Period, including a missing one, falls back to the begin
            // and end dates.
            if (PageParams.GetValue<DateType>("DateType", DateType.None) == DateType.Period)
            { // 期间
                // A period is stored as yyyymm. Example: 202403 gives year 2024 and month 3, shown
                // as "2024.03".
                int year = PageParams.GetValue<Int32>("BeginPeriod", 0) / 100;
                // The year is the integer quotient by 100 and the month is the remainder, padded
                // to two digits by D2.
                startTime = year.ToString() + "." + (PageParams.GetValue<Int32>("BeginPeriod", 0) - year * 100).ToString("D2");
                year = PageParams.GetValue<Int32>("EndPeriod", 0) / 100;
                endTime = year.ToString() + "." + (PageParams.GetValue<Int32>("EndPeriod", 0) - year * 100).ToString("D2");
            }
            else
            {
                // Dates use the yyyy.MM.dd pattern, so 5 March 2024 shows as 2024.03.05.
                startTime = PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd");
                endTime = PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd");
            }

            Form.lblCondition.Text = string.Format("期间：{0}--{1}", startTime, endTime);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // The checkbox is read again on every refresh so a changed sort choice applies without
            // a new query.
            if (Form.chkSortVoucherType.IsChecked)
                PageParams["SortVoucherType"] = 1;
            else
                PageParams["SortVoucherType"] = 0;

            // Reuses the stored PageParams, so a refresh repeats the last query conditions.
            Form.grid.Refresh(Service.VoucherSearchData(PageParams));
        }
        #endregion

        /// <summary>
        /// Opens the voucher of the selected row, or returns its code when the screen was opened
        /// from a voucher.
        /// </summary>
        internal void btnVoucherClick(object sender, EventArgs e)
        {
            IHashObject v;
            Int32 vchcode;
            // Any row of a voucher carries its vchcode, so clicking a continuation row opens the
            // same voucher.
            v = Form.grid.SelectedRowData;
            if (v == null)
                return;

            vchcode = v.GetValue<Int32>("vchcode", 0);
            // Rows without a voucher code do nothing.
            if (vchcode == 0)
                return;

            // When opened from a voucher, the chosen code is handed back through PageParams and
            // the dialog closes instead of opening the voucher.
            if (loadFromVoucher)
            {
                // The caller reads vchcode from PageParams after DoOk closes the form.
                PageParams["vchcode"] = vchcode;
                Form.DoOk();
            }
            else
            {
                // A disabled button means a load is still running, so a second click, or a double
                // click routed through DoClick, is ignored.
                if (!Form.btnVoucher.IsEnabled)
                    return;

                // The button stays disabled until the load callback runs, which stops the voucher
                // from opening twice.
                Form.btnVoucher.IsEnabled = false;
                // The callback re-enables the button when loading finishes; the boolean options
                // are passed to the shared loader as they stand.
                CommonFunc.LoadVoucher(vchcode, true, false, true, delegate { Form.btnVoucher.IsEnabled = true; });
            }
        }

        /// <summary>
        /// Entry point for red-offset. An empty grid returns silently, and the account-set and
        /// permission checks run before any selection check.
        /// </summary>
        internal void btnRedClick(object sender, EventArgs e)
        {
            if (Form.grid.DataSource == null || Form.grid.DataSource.Count == 0)
                return;
            //检查权限和账套类型
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The detail permissions are fetched for function id 1213, and the red-offset
            // permission flag is tested.
            PowerDetailRelations showPower = CommonFunc.GetDetailLimit(Service.GetDetailLimitString(1213));
            UIUtils.CheckError(!showPower.Detail[FuncDetailPowers.红冲凭证], "你没有红冲凭证的权限。");

            //开始红冲
            this.RedSelectedVouchers(() =>
            {
                // Runs only after at least one voucher was offset, and reloads the grid so the new
                // states show.
                this.ReadyVchData();
            });
        }

        /// <summary>
        /// Collects, checks and offsets the selected vouchers, calling afterSuccess once the
        /// summary is closed and at least one voucher succeeded.
        /// </summary>
        private void RedSelectedVouchers(Action afterSuccess)
        {
            int rowIndex = -1;
            IHashObject rowData;
            // The first selected row only proves that something is selected; the full scan happens
            // after confirmation.
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                rowData = Form.grid.CMGetRowData(i);
                if (rowData == null || rowData.Count <= 0)
                    continue;

                if (!rowData.GetValue<bool>("selected", false))
                    continue;

                rowIndex = i;
                break;
            }

            UIUtils.CheckError(rowIndex == -1, "请至少选择一条有效数据。");

            // Answer index 0 is the first button, yes; any other answer ends the operation without
            // changes.
            MessageBox.Ask("是否对所选凭证进行红字反冲操作？", new string[] { " 是 ", " 否 "},
                (int confirmResult) =>
                {
                    if (confirmResult != 0) return;

                    // Per-run state: the distinct selected count, codes needing confirmation,
                    // codes to offset, code-to-row map and message lists.
                    int nSelectdCount = 0, vchcode = 0;
                    //接受用户需要确认的消息
                    List<int> confirmList = new List<int>();
                    //红冲的凭证列表
                    List<int> redVoucherList = new List<int>();
                    //已经选中行索引 vchcode=> 行索引
                    Dictionary<int, int> voucherDic = new Dictionary<int, int>();
                    //错误消息内容
                    List<string> errList = new List<string>();
                    List<string> hintList = new List<string>();

                    IHashObject row;
                    // Each voucher is counted once even if it spans several grid rows, so only its
                    // first selected row gives the index used in messages.
                    for (int i = 0; i < Form.grid.RecordCount; i++)
                    {
                        row = Form.grid.GetRowData(i);
                        if (row == null || row.Count <= 0)
                            continue;

                        if (!row.GetValue<bool>("selected", false))
                            continue;

                        // Unlike the print scan, the value is converted with ToInt32 from the raw
                        // cell.
                        vchcode = row["vchcode"].ToInt32();
                        if (vchcode <= 0)
                            continue;

                        if (voucherDic.ContainsKey(vchcode))
                            continue;

                        nSelectdCount++;
                        // Records the first selected row of each voucher; message row numbers and
                        // the comment lookup in RedVoucher use it.
                        voucherDic.Add(vchcode, i);

                        // A voucher that fails the checks still counts toward nSelectdCount, so
                        // the summary shows how many were selected against how many succeeded.
                        if (!CheckVoucherCanRed(i, ref errList, ref hintList, ref confirmList))
                            continue;

                        // Only vouchers with no new error reach the offset list; warned vouchers
                        // are included here and dropped later only if the user cancels.
                        redVoucherList.Add(vchcode);
                    }

                    // Warnings exist only for module-generated vouchers that passed the hard
                    // checks; without them the offset proceeds directly.
                    if (hintList.Count > 0)
                    {
                        // The closing question is appended to the warnings so the user answers
                        // once for all of them.
                        hintList.Add("是否确认红冲这些凭证？");
                        var msgHandler = new MessageComm();
                        msgHandler.AddMsg(hintList);
                        msgHandler.ConfirmOkCancel();
                        // If confirmation is cancelled, only the vouchers that needed confirmation
                        // are dropped and reported; vouchers with no warning are still offset.
                        msgHandler.OnSettled += delegate(TMessageResult result)
                            {
                                if (result != TMessageResult.Ok)
                                {
                                    int index;
                                    IHashObject hashRow;
                                    foreach (int id in confirmList)
                                    {
                                        if (voucherDic.TryGetValue(id, out index))
                                        {
                                            hashRow = Form.grid.GetRowData(index);
                                            errList.Add(string.Format("第{0}行凭证[{1}]红冲失败：用户取消操作。", index + 1, hashRow.GetValue<String>("comment", string.Empty)));
                                        }
                                        // Removal by value drops the voucher from the offset list
                                        // whether or not its row was found in the map.
                                        redVoucherList.Remove(id);
                                    }
                                }

                                // Runs after the user answers, with a possibly shortened list;
                                // errors collected so far go into the same summary.
                                RedVoucher(redVoucherList, voucherDic, errList, nSelectdCount, afterSuccess);
                            };
                    }
                    else
                        RedVoucher(redVoucherList, voucherDic, errList, nSelectdCount, afterSuccess);
                });
            return;
        }

        /// <summary>
        /// Offsets each listed voucher through the service, turning error codes into row messages,
        /// then shows one summary and runs afterReded when anything succeeded.
        /// </summary>
        private void RedVoucher(List<int> redVoucherList, Dictionary<int, int> voucherDic, List<string> errList, int nSelectedCount, Action afterReded)
        {
            int voucherIndex;

            IHashObject VchInfo;
            int chargeoffError;
            string vchcomment;

            int nSuccessCount = 0;
            foreach (int vchcode in redVoucherList)
            {
                // Codes missing from the map are skipped silently and do not count as success or
                // failure.
                if (voucherDic.TryGetValue(vchcode, out voucherIndex))
                {
                    // The row is read only for its comment, which DoAddData set to the prefixed
                    // voucher number on the first row of each voucher.
                    VchInfo = Form.grid.CMGetRowData(voucherIndex);
                    if (VchInfo == null || VchInfo.Count <= 0)
                        continue;

                    vchcomment = VchInfo.GetValue<String>("comment", string.Empty);
                    // Vouchers are reversed one server call at a time, so a failure part way
                    // through leaves the earlier ones already reversed.
                    IHashObject retHash = Service.RedVoucher(vchcode);

                    // A reply without @ErrorCode reads as 0 and counts as a success.
                    chargeoffError = retHash.GetValue<int>("@ErrorCode", 0);

                    // Each known negative code maps to its own message; -9 and -109 share one, and
                    // the default includes the numeric code in the text.
                    switch (chargeoffError)
                    {
                        case 0:
                            break;
                        case -1:
                            errList.Add(string.Format("第{0}行凭证[{1}]红冲失败：库存数量不够。", voucherIndex + 1, vchcomment));
                            break;
                        case -9:
                        case -109:
                            errList.Add(string.Format("第{0}行凭证[{1}]红冲失败：数据库操作错误。", voucherIndex + 1, vchcomment));
                            break;
                        case -114:
                            errList.Add(string.Format("第{0}行凭证[{1}]红冲失败：登录日期所在期间已经结账。", voucherIndex + 1, vchcomment));
                            break;
                        case -116:
                            errList.Add(string.Format("第{0}行凭证[{1}]已经是红冲凭证，不能再红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -110:
                            errList.Add(string.Format("第{0}行凭证[{1}]存货已经分类或删除，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -117:
                            errList.Add(string.Format("第{0}行凭证[{1}]关联单据的凭证已经合并，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -127:
                            errList.Add(string.Format("第{0}行凭证[{1}]已经分配现金流量，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -129:
                            errList.Add(string.Format("第{0}行凭证[{1}]期号不在当前账套所设置会计期间内，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -130:
                            errList.Add(string.Format("第{0}行凭证[{1}]由固定资产增加生成，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -131:
                            errList.Add(string.Format("第{0}行凭证[{1}]由固定资产折旧生成，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -132:
                            errList.Add(string.Format("第{0}行凭证[{1}]由固定资产减值或变更生成，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        case -173:
                            errList.Add(string.Format("第{0}行凭证[{1}]红冲失败：当前账套已做年结存。", voucherIndex + 1, vchcomment));
                            break;
                        case -100:
                            errList.Add(string.Format("第{0}行凭证[{1}]由业务单据产生，不能红冲。", voucherIndex + 1, vchcomment));
                            break;
                        default:
                            errList.Add(string.Format("第{0}行凭证[{1}]红冲失败：红冲凭证发生错误，请稍候重试。({2})", voucherIndex + 1, vchcomment, chargeoffError));
                            break;
                    }

                    // Any non-negative error code counts as success; the switch gives messages
                    // only for the listed negative codes and the default.
                    if (chargeoffError >= 0)
                        nSuccessCount++;
                }
            }

            // Any message, including check errors from before the service calls, turns the summary
            // into a list ending with the totals; otherwise a plain message box shows the totals.
            if (errList.Count > 0)
            {
                // Example: 5 vouchers selected and 3 offset gives "总共选择5张凭证，成功红冲3张凭证。".
                errList.Add(string.Format("总共选择{0}张凭证，成功红冲{1}张凭证。", nSelectedCount, nSuccessCount));
                var msgHandler = new MessageComm();
                msgHandler.AddMsg(errList);
                msgHandler.ShowMsg();
                msgHandler.OnSettled += delegate
                    {
                        // The grid is reloaded only after the message closes and only when at
                        // least one voucher changed.
                        if (nSuccessCount > 0 && afterReded != null)
                            afterReded();
                    };
            }
            else
            {
                // The reload callback runs after the user closes the box, the same as in the list
                // case.
                MessageBox.Show(string.Format("总共选择{0}张凭证，成功红冲{1}张凭证。", nSelectedCount, nSuccessCount),
                    delegate
                    {
                        if (nSuccessCount > 0 && afterReded != null)
                            afterReded();
                    });
            }

        }

        /// <summary>
        /// 检查是否可以红冲凭证
        /// 可以红冲的凭证：
        /// 	１　从外部模块产生的凭证不能进行红冲；外部模块是指固定资产、工资、业务
        /// 			２　审核和记账后的凭证不能进行红冲
        ///				３　作废凭证不能进行红冲
        ///				４　红冲过的凭证不能再红冲
        ///				５　红冲凭证不能被进行红冲
        ///				６　汇兑损益产生的凭证不能进行红冲
        /// 检查通过返回 true,不通过返回 false
        /// </summary>
        /// <param name="rowIndex">待红冲的行</param>
        /// <param name="errList">错误信息列表</param>
        private bool CheckVoucherCanRed(int rowIndex, ref List<string> errList, 
            ref List<string> hintList, ref List<int> confirmList)
        {
            // Set when the voucher comes from module 1, 2 or 3 and the matching system option does
            // not forbid changes.
            bool needConfirm = false;
            // Errors are appended to a list shared across rows, so success is measured by growth
            // from this count.
            int nOldCount = errList.Count;

            // A missing row returns false without a message; the voucher is still counted as
            // selected.
            IHashObject row = this.Form.grid.CMGetRowData(rowIndex);
            if (row == null)
                return false;

            String comment = row.GetValue<String>("comment", string.Empty);
            // modeno is the source module of the voucher; 1, 2 and 3 get the module rules below.
            int billType = row.GetValue<Int32>("modeno", 0);
            int vchType = row.GetValue<Int32>("type", 0);
            int vchCode = row["vchcode"].ToInt32();

            // Module 1 with a negative type marks month-end cost carry-forward vouchers; these are
            // refused in addition to the module-1 rule below.
            if (billType == 1 && vchType < 0)
                errList.Add(string.Format("第{0}行凭证[{1}]是进销存月末结转成本时产生的，不能红冲。", rowIndex + 1, comment));

            // System options 105, 124 and 125 turn the module warnings for modules 1, 2 and 3 into
            // hard refusals; when an option is off, the voucher only needs confirmation.
            if (billType == 1)
            {
                if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(105))
                    errList.Add(string.Format("第{0}行凭证[{1}]由业务单据生成，根据您的配置\"进销存模块生成的凭证不能修改\"，不能红冲。", rowIndex + 1, comment));
                else
                {
                    needConfirm = true;
                    hintList.Add(string.Format("第{0}行凭证[{1}]由业务单据生成，红冲后可能导致业务数据与账务数据不等。", rowIndex + 1, comment));
                }
            }

            if (billType == 2)
            {
                if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(124))
                    errList.Add(string.Format("第{0}行凭证[{1}]由固定资产模块生成，根据您的配置\"固定资产模块生成的凭证不能修改\"，不能红冲。", rowIndex + 1, comment));
                else
                {
                    needConfirm = true;
                    hintList.Add(string.Format("第{0}行凭证[{1}]由固定资产模块生成，红冲后可能导致固定资产数据与账务数据不等。", rowIndex + 1, comment));
                }
            }

            if (billType == 3)
            {
                if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(125))
                    errList.Add(string.Format("第{0}行凭证[{1}]由工资模块生成，根据您的配置\"工资模块生成的凭证不能修改\"，不能红冲。", rowIndex + 1, comment));
                else
                {
                    needConfirm = true;
                    hintList.Add(string.Format("第{0}行凭证[{1}]由工资模块生成，红冲后可能导致工资数据与账务数据不等。", rowIndex + 1, comment));
                }
            }

            // Any non-empty cancel operator marks the voucher as voided.
            if (!string.IsNullOrEmpty(row.GetValue<String>("cancelmanno", string.Empty)))
                errList.Add(string.Format("第{0}行凭证[{1}]已经作废，不能红冲。", rowIndex + 1, comment));

            // Only posted vouchers (accounte set) can be reversed.
            if (string.IsNullOrEmpty(row.GetValue<String>("accounte", string.Empty)))
                errList.Add(string.Format("第{0}行凭证[{1}]还未记账，不能红冲。", rowIndex + 1, comment));

            // Type 3 vouchers are refused outright, with no option to override.
            if (vchType == 3)
                errList.Add(string.Format("第{0}行凭证[{1}]由汇兑损益产生，不能红冲。", rowIndex + 1, comment));

            // redold "T" with redword "T" is itself an offset voucher; redold "T" alone means it
            // has already been offset.
            if (row.GetValue<String>("redold", string.Empty).Equals("T"))
            {
                if (row.GetValue<String>("redword", string.Empty).Equals("T"))
                    errList.Add(string.Format("第{0}行凭证[{1}]是红冲凭证，不能被红冲。", rowIndex + 1, comment));
                else
                    errList.Add(string.Format("第{0}行凭证[{1}]已被红冲，不能再次被红冲。", rowIndex + 1, comment));
            }

            // The check passes only if no error was added for this row; errors from earlier rows
            // in the shared list do not count.
            bool isCheckSuccess = nOldCount == errList.Count;
            // Module vouchers that passed every other check are listed once for the shared
            // confirmation prompt.
            if (isCheckSuccess && needConfirm)
            {
                // A voucher joins the confirmation list only when it passes every hard check but
                // carries a module warning.
                if (!confirmList.Contains(vchCode))
                    confirmList.Add(vchCode);
            }
            return isCheckSuccess;
        }
        #region 读取凭证数据
        /// <summary>
        /// Three outcome states for the AfterOperation delegate declared below.
        /// </summary>
        private enum AfterOperationHandler
        {
            None,
            Success,
            Fail
        }
        private delegate void AfterOperation(AfterOperationHandler handler);
        
        /// <summary>
        /// 重新读取表格数据
        /// </summary>
        /// <returns>读取结果</returns>
        private bool ReadyVchData()
        {
            // ret is changed only by the callback given to GetReturnMessageBox; otherwise the
            // method returns false.
            bool ret = false;

            // Same sort-flag, reload and lReturn sequence as btnQueryClick, used after red-offset
            // or delete so the grid reflects the server state.
            if (Form.chkSortVoucherType.IsChecked)
                PageParams["SortVoucherType"] = 1;
            else
                PageParams["SortVoucherType"] = 0;

            Form.grid.Refresh(Service.VoucherSearchData(PageParams));
            AccountCommon.GetReturnMessageBox(PageParams.GetValue<Int32>("lReturn"),
                delegate(bool isSuccess) { ret = isSuccess; });
            
            return ret;
        }

        #endregion

        /// <summary>
        /// Opens the help topic for voucher search.
        /// </summary>
        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/凭证查找", false);
        }

        internal void btnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Reuses the voucher button's click logic, including its disabled-while-loading guard.
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // A double click on the selection checkbox column only toggles the row and does not
            // open the voucher.
            if (Form.grid.SelectedColumn.DataField == "selected")
                return;

            Form.btnVoucher.DoClick();
        }

        #region BeforeDataBind
        /// <summary>
        /// 数据绑定前将所选行的红字数据存储进集合,重绑数据库
        /// </summary>
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            // DataSource[0] is read below, so an empty source must return first; noShowRow is
            // cleared only after this point, so on an empty source it keeps the previous contents.
            if (Form.grid.DataSource.Count <= 0)
                return;
            
            // Row indexes from a previous bind would otherwise be removed again by DoDelete
            // against the new data.
            noShowRow.Clear();

            // The totals object starts with all six counters at 0 and is passed through DoAddData
            // unchanged.
            IHashObject ta = new HashObject();       // 金额和数量统计存储记录vch
            ta["dQty"] = 0;             // 借方数量统计
            ta["dTotal"] = 0;           // 借方金额统计
            ta["dWaibi"] = 0;           // 借方外币统计
            ta["lQty"] = 0;             // 贷方数量统计
            ta["lTotal"] = 0;           // 贷方金额统计
            ta["lWaibi"] = 0;           // 贷方外币统计
            // The first row's code seeds the block scan; this is why an empty data source must
            // return before this point.
            int oc = (Form.grid.DataSource[0] as HashObject).GetValue<Int32>("vchcode");
            int tvchcode = 0;
            // startRow marks where the current voucher block begins; it moves to the first row of
            // each new vchcode.
            int startRow = 0;
            int endRow = 0;

            for (int row = 0; row < Form.grid.DataSource.Count; row++)       // 筛选行数
            {
                IHashObject o = Form.grid.DataSource[row] as HashObject;
                if (oc != o.GetValue<Int32>("vchcode"))
                {
                    // The data source is grouped by vchcode in contiguous rows; a change of
                    // vchcode closes the previous voucher's block, which spans startRow to row-1.
                    tvchcode = row - 1;
                    // Example: codes 7,7,9,9,9 give block 0..1 when row 2 changes the code; the
                    // block 2..4 is checked after the loop.
                    bool isCheck = Startcheck(startRow, tvchcode); // 满足筛选条件
                    if (isCheck)
                        ta = DoAddData(startRow, tvchcode, ta).Clone();
                    // The next block starts at the row whose code differs.
                    startRow = row;
                    oc = o.GetValue<Int32>("vchcode");
                }
            }
            // The last voucher block is never closed inside the loop because no following row
            // changes vchcode, so it is checked here against the final row index.
            bool isCheckEnd = Startcheck(startRow, Form.grid.DataSource.Count - 1); // 满足筛选条件
            if (isCheckEnd)
                ta = DoAddData(startRow, Form.grid.DataSource.Count - 1, ta).Clone();
            
            // Removal must wait until every block is evaluated, because Startcheck and DoAddData
            // address rows by their original indexes.
            DoDelete();
        }

        /// <summary>
        /// 筛选该行是否满足筛选条件
        /// </summary>
        /// <param name="li_SRow">起始行</param>
        /// <param name="li_ERow">结束行</param>
        /// <returns>满足筛选则为True</returns>
        private bool Startcheck(int li_SRow, int li_ERow)
        {
            // showData starts true and is cleared by any failing row. The other flags start false
            // and become true when any row in the block matches, which is how the whole-voucher
            // decision combines row results.
            bool showData = true;
            bool summaryControl = false;
            bool selectControl = false;
            bool letterControl = false;
            bool debitControl = false;
            bool lendControl = false;

            // A voucher block is shown or hidden as a whole: any failing row in the block hides
            // every row of that voucher.
            for (int i = li_SRow; i <= li_ERow; i++)
            {
                IHashObject o = Form.grid.DataSource[i] as HashObject;
                // 凭证状态是否满足
                if (PageParams.GetValue<Int32>("isAuditing") != 0)
                {
                    if (PageParams.GetValue<Int32>("isAuditing") == 1 && o.GetValue<string>("checke") == "")
                    {
                        showData = false;
                        break;
                    }
                    if (PageParams.GetValue<Int32>("isAuditing") == 2 && o.GetValue<string>("checke") != "")
                    {
                        showData = false;
                        break;
                    }
                }

                // 凭证状态是否满足
                if (PageParams.GetValue<Int32>("isTally") != 0)
                {
                    if (PageParams.GetValue<Int32>("isTally") == 1 && o.GetValue<string>("accounte") == "")
                    {
                        showData = false;
                        break;
                    }
                    if (PageParams.GetValue<Int32>("isTally") == 2 && o.GetValue<string>("accounte") != "")
                    {
                        showData = false;
                        break;
                    }
                }

                // 查询条件是否满足
                if (!PageParams.GetValue<bool>("isDetailIsVisible"))// 用于显示凭证,每行都满足
                    continue;
                else
                {
                    // A voucher-display filter that does not match the row's summary hides the
                    // voucher, but the scan continues without break.
                    if (PageParams.GetValue<string>("voucherShow") != null && PageParams.GetValue<string>("voucherShow") != "")
                    {
                        if (!AppUtils.CheckExists3(o.GetValue<string>("summary", string.Empty), PageParams.GetValue<string>("voucherShow", string.Empty)))
                        {
                            showData = false;
                        }
                    }
                    // summaryControl, selectControl, letterControl and the amount flags are set if
                    // any single row of the block matches, while the status checks hide the block
                    // if any single row fails.
                    if (PageParams.GetValue<string>("voucherSummary") == null || PageParams.GetValue<string>("voucherSummary") == string.Empty || AppUtils.CheckExists3(o.GetValue<string>("comment", string.Empty), PageParams.GetValue<string>("voucherSummary", string.Empty)))
                        // 凭证摘要包含筛选条件
                        summaryControl = true;

                    // isRedShow 1 hides vouchers with a row whose redold is "T", 2 hides vouchers
                    // without one, and 0 disables the filter.
                    if (PageParams.GetValue<Int32>("isRedShow") != 0) // 禁止红冲凭证是否满足
                    {
                        if (PageParams.GetValue<Int32>("isRedShow") == 1 && o.GetValue<string>("redold") == "T")
                        {
                            showData = false;
                            break;
                        }
                        if (PageParams.GetValue<Int32>("isRedShow") == 2 && o.GetValue<string>("redold") != "T")
                        {
                            showData = false;
                            break;
                        }

                    }

                    // voucherSource 1 keeps only rows with modeno 0 or 5, and 2 keeps only rows
                    // with any other modeno.
                    if (PageParams.GetValue<Int32>("voucherSource") != 0) // 禁止限定凭证来源
                    {
                        if (PageParams.GetValue<Int32>("voucherSource") == 1 && (o.GetValue<Int32>("modeno") != 0 && o.GetValue<Int32>("modeno") != 5))
                        {
                            showData = false;
                            break;
                        }
                        if (PageParams.GetValue<Int32>("voucherSource") == 2 && (o.GetValue<Int32>("modeno") == 0 || o.GetValue<Int32>("modeno") == 5))
                        {
                            showData = false;
                            break;
                        }
                    }

                    // 辅助核算包含筛选条件

                    if (PageParams.GetValue<bool>("isVisibleAllAccount")) // 复合查询
                    {
                        // For each auxiliary check flag equal to 1, the row must carry the
                        // matching id. checkdep is paired with projectid, both the client and unit
                        // flags use btypeid, and checkjtype also needs jdate and jbillno.
                        if (!((o.GetValue<Int32>("checkdep") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("projectid")))
                            && (o.GetValue<Int32>("checketype") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("etypeid")))
                            && (o.GetValue<Int32>("checkclient") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("btypeid")))
                            && (o.GetValue<Int32>("checkbtype") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("btypeid")))
                            && (o.GetValue<Int32>("checkmtype") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("mtypeid")))
                            && (o.GetValue<Int32>("checkjtype") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("jtypeid")))
                            && (o.GetValue<Int32>("checkjtype") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("jdate")))
                            && (o.GetValue<Int32>("checkjtype") != 1 || !string.IsNullOrEmpty(o.GetValue<string>("jbillno")))))
                        {
                            selectControl = true;
                        }
                    }

                    else
                    {
                        // Each id filter passes when empty or equal to the row's value. The
                        // department filter dtypeid is compared with the row's projectid field.
                        if ((PageParams.GetValue<string>("btypeid") == null || PageParams.GetValue<string>("btypeid") == string.Empty || o.GetValue<string>("btypeid", string.Empty) == PageParams.GetValue<string>("btypeid", string.Empty)) // 供应商是否满足
                            && (PageParams.GetValue<string>("etypeid") == null || PageParams.GetValue<string>("etypeid") == string.Empty || o.GetValue<string>("etypeid", string.Empty) == PageParams.GetValue<string>("etypeid", string.Empty)) // 个人是否满足 
                            && (PageParams.GetValue<string>("dtypeid") == null || PageParams.GetValue<string>("dtypeid") == string.Empty || o.GetValue<string>("projectid", string.Empty) == PageParams.GetValue<string>("dtypeid", string.Empty)) // 部门是否满足
                            && (PageParams.GetValue<string>("mtypeid") == null || PageParams.GetValue<string>("mtypeid") == string.Empty || o.GetValue<string>("mtypeid", string.Empty) == PageParams.GetValue<string>("mtypeid", string.Empty)))// 项目是否满足
                            selectControl = true;
                    }
                    // 操作员是否满足
                    if (!((PageParams.GetValue<string>("make_etype") == null || PageParams.GetValue<string>("make_etype") == string.Empty || (PageParams.GetValue<string>("make_etype", string.Empty) == o.GetValue<string>("inputno", string.Empty))) &&
                        (PageParams.GetValue<string>("check_etype") == null || PageParams.GetValue<string>("check_etype") == string.Empty || (PageParams.GetValue<string>("check_etype", string.Empty) == o.GetValue<string>("checke", string.Empty))) &&
                        (PageParams.GetValue<string>("account_etype") == null || PageParams.GetValue<string>("account_etype") == string.Empty || (PageParams.GetValue<string>("account_etype", string.Empty) == o.GetValue<string>("accounte", string.Empty)))))
                    {
                        showData = false;
                        break;
                    }

                    // 会计科目是否满足
                    string languageL = PageParams.GetValue<string>("atypeid", string.Empty);
                    string languageR = o.GetValue<string>("atypeid", string.Empty);
                    // The account filter is a prefix match, so a parent account id also matches
                    // all of its child accounts. Example: filter "0001" matches "000102" but not
                    // "0002".
                    if (PageParams.GetValue<string>("atypeid") == null || PageParams.GetValue<string>("atypeid") == string.Empty || (languageR.Length >= languageL.Length && languageL == languageR.Substring(0, languageL.Length)))
                    {
                        letterControl = true;
                    }
                    // 借方金额是否满足
                    Int32 xy = PageParams.GetValue<Int32>("debit", 0);
                    if (xy != 0)
                    {
                        // A row with a zero debit never satisfies an active debit filter, but
                        // another row in the same voucher can still set the flag for the whole
                        // block.
                        if (o.GetValue<double>("debittotal") != 0 && ((xy == 1 && o.GetValue<double>("debittotal", 0.0) < PageParams.GetValue<double>("debitTotal", 0.0)) ||
                            (xy == 2 && o.GetValue<double>("debittotal", 0.0) > PageParams.GetValue<double>("debitTotal", 0.0)) ||
                            (xy == 3 && o.GetValue<double>("debittotal", 0.0) == PageParams.GetValue<double>("debitTotal", 0.0)) ||
                            (xy == 4 && o.GetValue<double>("debittotal", 0.0) >= PageParams.GetValue<double>("debitTotal", 0.0)) ||
                            (xy == 5 && o.GetValue<double>("debittotal", 0.0) <= PageParams.GetValue<double>("debitTotal", 0.0))))
                        {
                            debitControl = true;
                        }
                    }
                    else
                        debitControl = true;

                    // 贷方金额是否满足
                    Int32 xs = PageParams.GetValue<Int32>("lend", 0);
                    if (xs != 0)
                    {
                        if (o.GetValue<Double>("lendtotal") != 0 && ((xs == 1 && o.GetValue<double>("lendtotal", 0) < PageParams.GetValue<double>("lendTotal", 0)) ||
                            (xs == 2 && o.GetValue<double>("lendtotal", 0.0) > PageParams.GetValue<double>("lendTotal", 0.0)) ||
                            (xs == 3 && o.GetValue<double>("lendtotal", 0.0) == PageParams.GetValue<double>("lendTotal", 0.0)) ||
                            (xs == 4 && o.GetValue<double>("lendtotal", 0.0) >= PageParams.GetValue<double>("lendTotal", 0.0)) ||
                            (xs == 5 && o.GetValue<double>("lendtotal", 0.0) <= PageParams.GetValue<double>("lendTotal", 0.0))))
                        {
                            lendControl = true;
                        }
                    }
                    else
                        lendControl = true;
                }
            }
            // 用于显示凭证行的筛选
            if (PageParams.GetValue<bool>("isDetailIsVisible", false))
            {
                // The match flags are applied only in detail mode; each missing match hides the
                // whole block by recording all its rows.
                if (!summaryControl)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }

                if (!selectControl)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }

                if (!letterControl)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }

                if (!debitControl || !lendControl)
                {
                    DoAddnoShowRow(li_SRow, li_ERow);
                    return false;
                }

            }

            // The status checks apply in both modes.
            if (!showData)
            {
                DoAddnoShowRow(li_SRow, li_ERow);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="li_SRow">起始行</param>
        /// <param name="li_ERow">结束行</param>
        /// <param name="hs">待插入数据的vch</param>
        /// <returns>合计vch</returns>
        private IHashObject DoAddData(int li_SRow, int li_ERow, IHashObject hs)
        {
            // Rewrites the rows of one shown voucher in place. The first row gets the date and the
            // prefixed number in comment, and later rows are blanked. dacomment and dacomment2
            // take the comment text after a leading underscore, so "_abc" becomes "abc" and
            // anything else becomes blank. ischeck, isaccount and iscancel get a check mark when
            // the checker, poster or cancel operator is set.
            string sl_Mark = "";
            string sl_Comment = "";
            string sl_Comment2 = "";
            bool flag = true;

            for (int i = li_SRow; i <= li_ERow; i++)
            {
                IHashObject o = Form.grid.DataSource[i] as HashObject;

                // Read before the branch below overwrites comment, so dacomment is taken from the
                // original comment text.
                sl_Comment = o.GetValue<string>("comment");
                sl_Comment2 = o.GetValue<string>("comment1");
                // counttype selects the number prefix; 4 and 9 share one, and unknown values give
                // none. Example: counttype 2 and number 15 give "收_15".
                switch (o.GetValue<Int32>("counttype"))
                {
                    case 1:
                        sl_Mark = "记_";
                        break;
                    case 2:
                        sl_Mark = "收_";
                        break;
                    case 3:
                        sl_Mark = "付_";
                        break;
                    case 4:
                        sl_Mark = "转_";
                        break;
                    case 5:
                        sl_Mark = "现收_";
                        break;
                    case 6:
                        sl_Mark = "现付_";
                        break;
                    case 7:
                        sl_Mark = "银收_";
                        break;
                    case 8:
                        sl_Mark = "银付_";
                        break;
                    case 9:
                        sl_Mark = "转_";
                        break;
                    default:
                        sl_Mark = "";
                        break;
                }
                // Only the first row of each voucher keeps the date and the prefixed number; later
                // rows are blanked so the voucher appears once in the grid.
                if (flag)
                {
                    (Form.grid.DataSource[i] as HashObject)["date"] = o.GetValue<DateTime>("date").Date;                                // 日期
                    (Form.grid.DataSource[i] as HashObject)["comment"] = sl_Mark + o.GetValue<string>("number");    //单号
                    // From here on, the comment of the first row is the voucher label that the
                    // red-offset and delete messages read.
                    flag = false;
                }
                else
                {
                    (Form.grid.DataSource[i] as HashObject)["date"] = string.Empty;                                        // 日期
                    (Form.grid.DataSource[i] as HashObject)["comment"] = string.Empty;        // 单号
                }
                (Form.grid.DataSource[i] as HashObject)["dacomment"] = (sl_Comment.Length > 1 && sl_Comment.Substring(0, 1) == "_") ? sl_Comment.Substring(1, sl_Comment.Length - 1) : "";
                (Form.grid.DataSource[i] as HashObject)["dacomment2"] = (sl_Comment2.Length > 1 && sl_Comment2.Substring(0, 1) == "_") ? sl_Comment2.Substring(1, sl_Comment2.Length - 1) : "";
                (Form.grid.DataSource[i] as HashObject)["summary"] = o.GetValue<string>("summary");                          // 摘要
                (Form.grid.DataSource[i] as HashObject)["ischeck"] = !string.IsNullOrEmpty(o.GetValue<string>("checke")) ? "√" : "";    // 审核

                (Form.grid.DataSource[i] as HashObject)["isaccount"] = !string.IsNullOrEmpty(o.GetValue<string>("accounte")) ? "√" : "";  // 记账
                (Form.grid.DataSource[i] as HashObject)["iscancel"] = !string.IsNullOrEmpty(o.GetValue<string>("cancelmanno")) ? "√" : ""; // 作废

                (Form.grid.DataSource[i] as HashObject)["checke"] = o.GetValue<string>("checke");        // 审核人
                (Form.grid.DataSource[i] as HashObject)["accounte"] = o.GetValue<string>("accounte");        // 记账人

                (Form.grid.DataSource[i] as HashObject)["attach"] = o.GetValue<String>("attach");        // 附件
                (Form.grid.DataSource[i] as HashObject)["usercode"] = o.GetValue<string>("usercode");      // 制单人
                (Form.grid.DataSource[i] as HashObject)["afullname"] = o.GetValue<string>("fullname"); // 经办人
                (Form.grid.DataSource[i] as HashObject)["redword"] = o.GetValue<string>("redword"); // 红冲
                (Form.grid.DataSource[i] as HashObject)["vchcode"] = o.GetValue<string>("vchcode");	// 凭证代码


                (Form.grid.DataSource[i] as HashObject)["debittotal"] = o.GetValue<Decimal>("debittotal"); // 借方金额
                (Form.grid.DataSource[i] as HashObject)["lendtotal"] = o.GetValue<Decimal>("lendtotal");// 贷方金额
                (Form.grid.DataSource[i] as HashObject)["vchtype"] = o.GetValue<string>("vchtype"); // 凭证类型代码
                (Form.grid.DataSource[i] as HashObject)["redold"] = o.GetValue<String>("redold");		// 被红冲
                (Form.grid.DataSource[i] as HashObject)["modeno"] = o.GetValue<string>("modeno"); // 业务模块代码
                (Form.grid.DataSource[i] as HashObject)["type"] = o.GetValue<string>("type"); // 凭证类型

            }
            // The totals object passes through unchanged, so the caller's Clone only copies it.
            return hs;
        }

        /// <summary>
        /// 对非执行行代码进行存储
        /// </summary>
        /// <param name="li_SRow">起始行</param>
        /// <param name="li_ERow">结束行</param>
        private void DoAddnoShowRow(int li_SRow, int li_ERow)
        {
            // Blocks arrive in ascending order from DoBeforeDataBind, so the recorded indexes stay
            // ascending as DoDelete requires.
            for (int i = li_SRow; i <= li_ERow; i++)
            {
                noShowRow.Add(i);
            }
        }

        /// <summary>
        /// 删除非执行行
        /// </summary>
        public void DoDelete()
        {
            for (int i = 0; i < noShowRow.Count; i++)
            {
                // Indexes in noShowRow were recorded against the unshrunk list in ascending order,
                // so each earlier removal shifts later rows up by one; subtracting i compensates.
                // Example: hidden rows 2,3,7 remove at 2, then 3-1=2, then 7-2=5. This only holds
                // while noShowRow stays ascending and free of duplicates.
                Form.grid.DataSource.RemoveAt(noShowRow[i].ToInt32() - i);
            }
        }
        #endregion
        /// <summary>
        /// 渲染红字列中负数的文本颜色
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">绑定的事件对象</param>
        internal void OnCellRenderingAccount(object sender, DataGridCellRenderingEventArgs e)
        {
            // Colours cells red only in the columns listed in RedWordCol; other columns render
            // unchanged.
            string dataField = e.Column.DataField;
            if (!RedWordCol.Contains(dataField)) return;
            // Row data that is not a HashObject gives null and is left uncoloured.
            var row = e.RowData as HashObject;
            if (row == null) 
                return;

            // The red colouring applies only to columns listed in RedWordCol with a negative
            // value.
            if (row.GetValue<Double>(dataField) < 0)
                e.TextColor = "red";
        }

  
        /// <summary>
        /// Stores the sort choice through the service before reloading, so it is kept beyond this
        /// screen's PageParams.
        /// </summary>
        internal void DoDataChange(object sender, EventArgs e)
        {
            Service.SetSortVoucherType(Form.chkSortVoucherType.IsChecked);
            if (Form.chkSortVoucherType.IsChecked)
                PageParams["SortVoucherType"] = 1;
            else
                PageParams["SortVoucherType"] = 0;

            Form.grid.Refresh(Service.VoucherSearchData(PageParams));
        }

        /// <summary>
        /// Copies one row's selected state to the neighbouring rows of the same voucher, so a
        /// voucher is always selected as a whole. It relies on rows of a voucher being adjacent.
        /// </summary>
        internal void DoSelectedChange(object sender, ColumnChangeEventArgs e)
        {
            // A null event means the call came from code rather than a column edit, so the grid's
            // selected row is used as the anchor.
            int currentRowIndex = e != null ? e.RowIndex : Form.grid.SelectedRowIndex;

            // The state and code are read from the grid's selected row, while the walk starts from
            // currentRowIndex.
            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null)
                return;

            int vchCode = rowData.GetValue<Int32>("vchcode", 0);
            if (vchCode == 0)
                return;

            // A missing value reads as false, which clears the neighbours.
            bool selected = rowData.GetValue<bool>("selected", false);
            
            //往上同步
            int rowIndex = currentRowIndex - 1;
            int tempVchCode;
            // Walks upward until the first row with a different code or the top of the grid.
            while (rowIndex >= 0)
            {
                tempVchCode = Form.grid.CMGetRowData(rowIndex).GetValue<Int32>("vchcode", 0);
                if (vchCode != tempVchCode)
                    break;

                Form.grid.SetRowSelected(rowIndex, selected);
                rowIndex--;
            }

            //往下同步
            rowIndex = currentRowIndex + 1;
            // Walks downward until the first row with a different code or the last row.
            while (rowIndex <= Form.grid.RowCount - 1)
            {
                tempVchCode = Form.grid.CMGetRowData(rowIndex).GetValue<Int32>("vchcode", 0);
                if (vchCode != tempVchCode)
                    break;

                Form.grid.SetRowSelected(rowIndex, selected);
                rowIndex++;
            }
        }

        /// <summary>
        /// Entry point for deletion; it mirrors btnRedClick but tests the delete permission.
        /// </summary>
        internal void btnDeleteClick(object sender, EventArgs e)
        {
            if (Form.grid.DataSource == null || Form.grid.DataSource.Count == 0)
                return;

            //检查权限和账套类型
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            PowerDetailRelations showPower = CommonFunc.GetDetailLimit(Service.GetDetailLimitString(1213));
            UIUtils.CheckError(!showPower.Detail[FuncDetailPowers.删除凭证], "你没有删除凭证的权限。");

            //开始删除
            this.DeleteSelectedVouchers(() =>
                {
                    this.ReadyVchData();
                });
        }

        /// <summary>
        /// Same selection, confirmation and checking sequence as RedSelectedVouchers, using the
        /// delete checks and DeleteVoucher.
        /// </summary>
        private void DeleteSelectedVouchers(Action afterSuccess)
        {
            int rowIndex = -1;
            IHashObject rowData;
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                rowData = Form.grid.CMGetRowData(i);
                if (rowData == null || rowData.Count <= 0)
                    continue;

                if (!rowData.GetValue<bool>("selected", false))
                    continue;

                rowIndex = i;
                break;
            }

            UIUtils.CheckError(rowIndex == -1, "请至少选择一条有效数据。");

            MessageBox.Ask("是否删除所选的凭证？", new string[] { " 是 ", " 否 "},
                (int confirmResult) =>
                {
                    if (confirmResult != 0) return;

                    int nSelectdCount = 0, vchcode = 0;
                    //接受用户需要确认的消息
                    List<int> confirmList = new List<int>();
                    //删除的凭证列表
                    List<int> deleteVoucherList = new List<int>();
                    //已经选中行索引 vchcode=> 行索引
                    Dictionary<int, int> voucherDic = new Dictionary<int, int>();
                    //错误消息内容
                    List<string> errList = new List<string>();
                    List<string> hintList = new List<string>();

                    IHashObject row;
                    for (int i = 0; i < Form.grid.RecordCount; i++)
                    {
                        row = Form.grid.GetRowData(i);
                        if (row == null || row.Count <= 0)
                            continue;

                        if (!row.GetValue<bool>("selected", false))
                            continue;

                        vchcode = row["vchcode"].ToInt32();
                        if (vchcode <= 0)
                            continue;

                        if (voucherDic.ContainsKey(vchcode))
                            continue;

                        nSelectdCount++;
                        voucherDic.Add(vchcode, i);

                        // A voucher that fails a check still counts toward the selected total in
                        // the summary.
                        if (!CheckVoucherCanDelete(i, ref errList, ref hintList, ref confirmList))
                            continue;

                        deleteVoucherList.Add(vchcode);
                    }

                    if (hintList.Count > 0)
                    {
                        hintList.Add("是否确认删除这些凭证？");
                        var msgHandler = new MessageComm();
                        msgHandler.AddMsg(hintList);
                        msgHandler.ConfirmOkCancel();
                        msgHandler.OnSettled += delegate(TMessageResult result)
                            {
                                if (result != TMessageResult.Ok)
                                {
                                    int index;
                                    IHashObject hashRow;
                                    foreach (int id in confirmList)
                                    {
                                        if (voucherDic.TryGetValue(id, out index))
                                        {
                                            hashRow = Form.grid.GetRowData(index);
                                            errList.Add(string.Format("第{0}行凭证[{1}]删除失败：用户取消操作。", index + 1, hashRow.GetValue<String>("comment", string.Empty)));
                                        }
                                        deleteVoucherList.Remove(id);
                                    }
                                }

                                DeleteVoucher(deleteVoucherList, voucherDic, errList, nSelectdCount, afterSuccess);
                            };
                    }
                    else
                        DeleteVoucher(deleteVoucherList, voucherDic, errList, nSelectdCount, afterSuccess);
                });
            return;
        }

        /// <summary>
        /// Deletes each listed voucher through the service; unlike the red-offset path it also
        /// reads a trimmed database message for some codes.
        /// </summary>
        private void DeleteVoucher(List<int> deleteVoucherList, Dictionary<int, int> voucherDic, List<string> errList, int nSelectedCount, Action afterDeleted)
        {
            int voucherIndex;

            IHashObject VchInfo;
            int deleteError;
            string sqlError, vchcomment;
            int nSuccessCount = 0;
            foreach (int vchcode in deleteVoucherList)
            {
                if (voucherDic.TryGetValue(vchcode, out voucherIndex))
                {
                    VchInfo = Form.grid.CMGetRowData(voucherIndex);
                    if (VchInfo == null || VchInfo.Count <= 0)
                        continue;

                    vchcomment = VchInfo.GetValue<String>("comment", string.Empty);
                    IHashObject retHash = Service.DeleteVoucher(vchcode);

                    deleteError = retHash.GetValue<int>("@ErrorCode", 0);
                    // The database message defaults to empty and is trimmed, so a whitespace-only
                    // message counts as none.
                    sqlError = retHash.GetValue<string>("@ErrorMessageDB", string.Empty).Trim();

                    switch (deleteError)
                    {
                        case 0:
                            break;
                        case -101:
                            errList.Add(string.Format("第{0}行凭证[{1}]已经审核，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -2:
                            // Code -2 shows the database message as it is, even when it is empty.
                            errList.Add(string.Format("第{0}行凭证[{1}]：{2}", voucherIndex + 1, vchcomment, sqlError));
                            break;
                        case -112:
                            errList.Add(string.Format("第{0}行凭证[{1}]对应有单据，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -113:
                            errList.Add(string.Format("第{0}行凭证[{1}]对应有固定资产，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -123:
                            errList.Add(string.Format("第{0}行凭证[{1}]由业务单据合并生成，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -181:
                            // For -181 and -182 the database message is preferred, with a fixed
                            // text as the fallback.
                            if (!string.IsNullOrEmpty(sqlError))
                                errList.Add(string.Format("第{0}行凭证[{1}]：{2}", voucherIndex + 1, vchcomment, sqlError));
                            else
                                errList.Add(string.Format("第{0}行凭证[{1}]由固定资产增加生成，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -182:
                            if (!string.IsNullOrEmpty(sqlError))
                                errList.Add(string.Format("第{0}行凭证[{1}]：{2}", voucherIndex + 1, vchcomment, sqlError));
                            else
                                errList.Add(string.Format("第{0}行凭证[{1}]由固定资产减少生成，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -125:
                            errList.Add(string.Format("第{0}行凭证[{1}]由固定资产计提折旧生成，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -126:
                            errList.Add(string.Format("第{0}行凭证[{1}]由固定资产变更生成，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        case -127:
                            errList.Add(string.Format("第{0}行凭证[{1}]已经分配现金流量，不能删除。", voucherIndex + 1, vchcomment));
                            break;
                        default:
                            // For unlisted codes with a database message, no line is added, so the
                            // failure shows only in the success count.
                            if (string.IsNullOrEmpty(sqlError))
                                errList.Add(string.Format("第{0}行凭证[{1}]：数据库操作失败，不能删除。({2})", voucherIndex + 1, vchcomment, deleteError));
                            break;
                    }

                    // Only non-negative codes count as deleted, matching the reversal rule.
                    if (deleteError >= 0)
                        nSuccessCount++;
                }
            }

            // The summary works as in RedVoucher: errors produce a list ending with the totals,
            // otherwise a single message box.
            if (errList.Count > 0)
            {
                errList.Add(string.Format("总共选择{0}张凭证，成功删除{1}张凭证。", nSelectedCount, nSuccessCount));
                var msgHandler = new MessageComm();
                msgHandler.AddMsg(errList);
                msgHandler.ShowMsg();
                msgHandler.OnSettled += delegate
                    {
                        if (nSuccessCount > 0 && afterDeleted != null)
                            afterDeleted();
                    };
            }
            else
            {
                MessageBox.Show(string.Format("总共选择{0}张凭证，成功删除{1}张凭证。", nSelectedCount, nSuccessCount),
                    delegate
                    {
                        if (nSuccessCount > 0 && afterDeleted != null)
                            afterDeleted();
                    });
            }
        }

        /// <summary>
        /// 检查是否可以删除凭证
        /// 可以删除的凭证：
        /// １　本人录入的凭证都可以删
        ///	２　固定资产当月增加或减少生成的凭证不能删除
        ///	３　汇兑损益产生的凭证不能删除
        ///	４　固定资产月计提折旧生成的凭证不能删除（要删除需要先删除折旧）
        ///	５　工资生成的凭证不能删除
        ///	６　固定资产变动生成的凭证不能删除
        ///	７　和固定资产、工资、业务相关的凭证不能删除
        /// 检查通过返回 true,不通过返回 false
        /// </summary>
        /// <param name="rowIndex">待删除的行</param>
        /// <param name="errList">错误消息列表</param>
        private bool CheckVoucherCanDelete(int rowIndex, ref List<string> errList,
            ref List<string> hintList, ref List<int> confirmList)
        {
            // Flags and counters as in CheckVoucherCanRed; audit state is not checked here, and
            // the server reports it through code -101.
            bool needConfirm = false;
            int nOldCount = errList.Count;

            IHashObject row = this.Form.grid.CMGetRowData(rowIndex);
            if (row == null)
                return false;
            
            // The input operator is compared with the current operator name in the ownership and
            // error-mark checks.
            String inputno = row.GetValue<String>("inputno", string.Empty);
            String comment = row.GetValue<String>("comment", string.Empty);
            int billType = row.GetValue<Int32>("modeno", 0);
            int vchType = row.GetValue<Int32>("type", 0);
            int vchCode = row["vchcode"].ToInt32();

            // Other operators' vouchers can be deleted only when system option 95 is on; an empty
            // operator id is always refused.
            if (!CanModifyOtherInputDly(inputno))
                errList.Add(string.Format("第{0}行凭证[{1}]由其他操作员录入，不能删除。", rowIndex + 1, comment));
            // Month-end cost carry-forward vouchers from module 1 are refused here before the
            // module-option checks.
            if (billType == 1 && vchType < 0)
                errList.Add(string.Format("第{0}行凭证[{1}]是进销存月末结转成本时产生的，只能在进销存期间反结账时删除。", rowIndex + 1, comment));

            // Only an offset original is refused: redold "T" without redword "T". An offset
            // voucher itself, with both "T", passes this check.
            if (row.GetValue<String>("redold", string.Empty).Equals("T") && !row.GetValue<String>("redword", string.Empty).Equals("T"))
                errList.Add(string.Format("第{0}行凭证[{1}]已被红冲，不能删除。", rowIndex + 1, comment));

            // A voucher marked with an error blocks deletion by anyone but the operator who
            // entered it.
            if (!string.IsNullOrEmpty(row.GetValue<string>("checkerror", string.Empty)) && !inputno.Equals(ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName))
                errList.Add(string.Format("第{0}行凭证[{1}]已标错且由其他操作员录入，不能删除。", rowIndex + 1, comment));

            // A cashier signature blocks deletion.
            if (!string.IsNullOrEmpty(row.GetValue<String>("casherid", string.Empty)))
                errList.Add(string.Format("第{0}行凭证[{1}]已经被出纳签字，不能删除。", rowIndex + 1, comment));
            // The module rules repeat those in CheckVoucherCanRed with the same options 105, 124
            // and 125, and with delete wording.
            if (billType == 1)
            {
                if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(105))
                    errList.Add(string.Format("第{0}行凭证[{1}]由业务单据生成，根据您的配置\"进销存模块生成的凭证不能修改\"，不能删除。", rowIndex + 1, comment));
                else
                {
                    needConfirm = true;
                    hintList.Add(string.Format("第{0}行凭证[{1}]由业务单据生成，删除后可能导致业务数据与账务数据不等。", rowIndex + 1, comment));
                }
            }

            if (billType == 2)
            {
                if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(124))
                    errList.Add(string.Format("第{0}行凭证[{1}]由固定资产模块生成，根据您的配置\"固定资产模块生成的凭证不能修改\"，不能删除。", rowIndex + 1, comment));
                else
                {
                    needConfirm = true;
                    hintList.Add(string.Format("第{0}行凭证[{1}]由固定资产模块生成，删除后可能导致固定资产数据与账务数据不等。", rowIndex + 1, comment));
                }
            }
            
            if (billType == 3)
            {
                if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(125))
                    errList.Add(string.Format("第{0}行凭证[{1}]由工资模块生成，根据您的配置\"工资模块生成的凭证不能修改\"，不能删除。", rowIndex + 1, comment));
                else
                {
                    needConfirm = true;
                    hintList.Add(string.Format("第{0}行凭证[{1}]由工资模块生成，删除后可能导致工资数据与账务数据不等。", rowIndex + 1, comment));
                }
            }

            // Success means no error was added for this row; warned vouchers go to confirmList
            // once.
            bool isCheckSuccess = nOldCount == errList.Count;
            if (isCheckSuccess && needConfirm)
            {
                if (!confirmList.Contains(vchCode))
                    confirmList.Add(vchCode);
            }
            return isCheckSuccess;
        }

        /// <summary>
        /// Returns false for an empty operator id and true for the current operator's own vouchers.
        /// </summary>
        private bool CanModifyOtherInputDly(string operatorId)
        {
            if (string.IsNullOrEmpty(operatorId))
                return false;

            // Deletion is allowed for the operator's own vouchers, or for anyone's when option 95
            // is on.
            return operatorId.Equals(ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName) || ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(95) ;
        }
    }
}
