/*
 * Lists the vouchers in a date range for auditing, one grid row per record returned, with
 * consecutive records of the same voucher grouped. From the grid the operator can audit or
 * un-audit one voucher, audit every listed voucher in one batch, or open a voucher. Initialize
 * reads the range and audit flag from PageParams, builds the columns and loads the data. The query
 * dialog, each audit action and the sort toggle all end by calling DisplayGridData, which fetches
 * again through LoadCheckData and rebuilds every row. Only the first line of each voucher carries
 * its date and number, and FormatXml relies on this to send each voucher once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using Galbenia.Windows.Gaml;

using CommonClient.Message;

using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// The current query (startDate, endDate, isCheck) is kept in fields, so every reload after an
    /// audit repeats it. Grid rows are HashObjects built in DisplayGridData and read back by the
    /// cell renderer, FormatXml, VchCheckOne and the voucher button.
    /// </summary>
    public class VchCheckAction : FAManageAction<VchCheckForm, VchCheckServiceProxy>
    {
        #region 常量

        /// <summary>
        /// Row background color strings: OCASHIER is used when the row's "checke" value is
        /// non-empty and UNCASHIER otherwise (see MainGrid_CellRendering).
        /// </summary>
        private const string OCASHIER = "#F5DEB3";//已被出纳系统引用的凭证
        private const string UNCASHIER = "#F1F7F8";

        #endregion                                      

        #region 字段

        /// <summary>
        /// 当前会计期间
        /// </summary>
        private int CurrentPeriod;
        /// <summary>
        /// 起始日期
        /// </summary>
        private string startDate;
        /// <summary>
        /// 终止日期
        /// </summary>
        private string endDate;
        /// <summary>
        /// 查询条件为是否已审核
        /// </summary>
        private bool isCheck;

        #endregion

        #region 事件处理

        public override void Initialize()
        {
            base.Initialize();
            // The current period comes from ServerContext as an object and is converted with
            // AppUtils.ToInt32 before MainRun loads anything.
            this.CurrentPeriod = AppUtils.ToInt32(ServerContext["CurrentPeriod"]);
            MainRun();
        }

        /// <summary>
        /// 主处理方法
        /// </summary>
        private void MainRun()
        {
            // InitGrid runs before the first load, so the data is bound to the final column set.
            InitGrid();//初始化数据网格
            // startDate and endDate are read twice from PageParams, once as strings for the
            // service query and once as DateTime for the label. The caller must therefore pass
            // values that convert both ways. The label shows both dates in yyyy.MM.dd form.
            this.startDate = this.PageParams.GetValue<string>("startDate");
            this.endDate = this.PageParams.GetValue<string>("endDate");
            this.isCheck = this.PageParams.GetValue<bool>("isCheck");
            this.Form.lblCondition.Text = string.Format("期间：{0}--{1}", this.PageParams.GetValue<DateTime>("startDate").ToString("yyyy.MM.dd"), this.PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
            DisplayGridData();//数据网格显示数据
        }

        /// <summary>
        /// 初始化表格
        /// </summary>
        private void InitGrid()
        {
            // Columns are cleared before adding, so a rebuild never doubles them. The first eight
            // columns are the same in both layouts. Each DataField names a key that
            // DisplayGridData puts into the row data.
            this.Form.MainGrid.Columns.Clear();
            this.Form.MainGrid.Columns.Add(new DateColumn() { Caption = "日期", ColumnName = "Date", DataField = "date" });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "凭证编号", ColumnName = "AccountNo", DataField = "accountno" });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "审核", ColumnName = "IsCheck", DataField = "ischeck", Width = DataGridLength.Auto });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "记账", ColumnName = "IsAccount", DataField = "isaccount", Width = DataGridLength.Auto });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "凭证摘要", ColumnName = "Comment", DataField = "comment" });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "科目代码", ColumnName = "UserCode", DataField = "usercode" });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "科目名称", ColumnName = "APathName", DataField = "apathname" });
            this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "辅助核算", ColumnName = "Comment1", DataField = "comment1" });
            //根据外币选项构建表格
            if (GlobalStaticParams.CheckSysCon(88))
            {
                // When CheckSysCon(88) is true, the grid adds currency name and rate columns. It
                // then groups original-currency and local-currency amounts under a debit header
                // and a credit header. Each child column is tied to its header through Parent, and
                // only the headers are added to the grid itself.
                this.Form.MainGrid.Columns.Add(new TextColumn() { Caption = "币种", ColumnName = "WBName", DataField = "wbname" });
                this.Form.MainGrid.Columns.Add(new XWNumberColumn() { Caption = "汇率", ColumnName = "WRate", DataField = "wrate", TypeName = "price6", TextAlign = System.Windows.HorizontalAlignment.Left, DisplayEmptyForZero = true });
                Column columnDebit = new Column() { Caption = "借方" };
                XWNumberColumn column4 = new XWNumberColumn() { Caption = "原币", ReportField = "借方原币", ColumnName = "WDebittotal", DataField = "wdebittotal", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                column4.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                column4.Parent = columnDebit;
                XWNumberColumn column5 = new XWNumberColumn() { Caption = "本币", ReportField = "借方本币", ColumnName = "DebitTotal", DataField = "debittotal", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                column5.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                column5.Parent = columnDebit;
                this.Form.MainGrid.Columns.Add(columnDebit);

                Column columnLend = new Column() { Caption = "贷方" };
                XWNumberColumn column6 = new XWNumberColumn() { Caption = "原币", ReportField = "贷方原币", ColumnName = "WLendTotal", DataField = "wlendtotal", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                column6.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                column6.Parent = columnLend;
                XWNumberColumn column7 = new XWNumberColumn() { Caption = "本币", ReportField = "贷方本币", ColumnName = "LendTotal", DataField = "lendtotal", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                column7.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                column7.Parent = columnLend;
                this.Form.MainGrid.Columns.Add(columnLend);
            }
            else
            {
                // Otherwise debit and credit are single amount columns. In both layouts every
                // amount column gets its display text from OnGetDisplayText.
                XWNumberColumn column4 = new XWNumberColumn() { Caption = "借方金额", ReportField = "借方", ColumnName = "DebitTotal", DataField = "debittotal", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                column4.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                this.Form.MainGrid.Columns.Add(column4);
                XWNumberColumn column5 = new XWNumberColumn() { Caption = "贷方金额", ReportField = "贷方", ColumnName = "LendTotal", DataField = "lendtotal", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                column5.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                this.Form.MainGrid.Columns.Add(column5);
            }
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        internal void btnQuery_Click(object sender, EventArgs e)
        {
            OpenCheckQuery();//打开凭证审核查询条件录入界面
        }

        /// <summary>
        /// 审核查询条件界面
        /// </summary>
        private void OpenCheckQuery()
        {
            // The Ok handler is attached before ExecuteModal, so it is in place when the modal
            // dialog confirms. If the dialog closes without Ok, the fields and the grid keep the
            // previous query.
            var page = new VchCheckQueryAction();
            page.Form.Ok += (s, c) =>
              {
                  // The new range and audit flag replace the fields, so later reloads after audits
                  // or sort changes use this query too.
                  this.startDate = page.PageParams.GetValue<string>("startDate");
                  this.endDate = page.PageParams.GetValue<string>("endDate");
                  this.isCheck = page.PageParams.GetValue<bool>("isCheck");
                  this.Form.lblCondition.Text = string.Format("期间：{0}--{1}", page.PageParams.GetValue<DateTime>("startDate").ToString("yyyy.MM.dd"), page.PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
                  DisplayGridData();
              };
            page.ExecuteModal();
        }

        /// <summary>
        /// 加载凭证审核所需的查询数据
        /// </summary>
        private IList LoadCheckData()
        {
            // Every load sends the stored range, the current operator id, the audit flag and the
            // current state of the sort checkbox. Toggling the checkbox therefore changes the
            // order on the next reload.
            return this.Service.GetCheck("R", 0, this.startDate, this.endDate, GlobalStaticParams.CurrOperatorId, this.isCheck, this.Form.chkSortVoucherType.IsChecked);
        }


        /// <summary>
        /// 将查询到的数据显示到屏幕上
        /// </summary>
        private void DisplayGridData()
        {
            // firstvoucherno holds the vchcode of the previous record and starts at 0. The first
            // record therefore always starts a new voucher unless its vchcode is 0.
            int vchcode;
            int counttype;
            int firstvoucherno = 0;
            int routcode = 0;
            HashObjectList HashList = new HashObjectList();
            // The data source is cleared before the fetch. When the query returns null or no
            // records, the method returns here and the grid stays empty.
            this.Form.MainGrid.DataSource = null;
            string disCounttype;
            string strdate;
            string voucherno;
            string strcomment;
            string strcomment1;
            string usrcode;
            IList InputList = LoadCheckData();
            if (InputList == null || InputList.Count == 0)
                return;
            foreach (HashObject recVchMain in InputList)
            {
                counttype = recVchMain.GetValue<int>("counttype");
                //(0自由/1记/2收/3付/4转/5现收/6现付/7银收/8银付/9转)
                IHashObject HashInfo = new HashObject();
                // A type code not listed in the switch gives an empty prefix.
                switch (counttype)
                {
                    case 1:
                        disCounttype = "记";
                        break;
                    case 2:
                        disCounttype = "收";
                        break;
                    case 3:
                        disCounttype = "付";
                        break;
                    case 4:
                        disCounttype = "转";
                        break;
                    case 5:
                        disCounttype = "现收";
                        break;
                    case 6:
                        disCounttype = "现付";
                        break;
                    case 7:
                        disCounttype = " 银收";
                        break;
                    case 8:
                        disCounttype = "银付";
                        break;
                    case 9:
                        disCounttype = "转";
                        break;
                    default:
                        disCounttype = "";
                        break;
                }
                vchcode = recVchMain.GetValue<int>("vchcode");
                strdate = recVchMain.GetValue<string>("date");
                voucherno = recVchMain.GetValue<string>("voucherno");
                strcomment = recVchMain.GetValue<string>("comment");
                strcomment1 = recVchMain.GetValue<string>("comment1");
                usrcode = recVchMain.GetValue<string>("USERCODE");
                // Consecutive records with the same vchcode belong to one voucher. Only the first
                // record gets the date, voucher number and audit and booking marks; the records
                // after it get blanks. Example: vchcodes 5, 5, 7 put header values on rows 1 and 3
                // and blanks on row 2.
                if (vchcode != firstvoucherno)
                {
                    HashInfo.Add("date", strdate);
                    // accountno is the type prefix, an underscore and the voucher number. Type 2
                    // with number "12" gives "收_12", and a type outside the switch gives "_12".
                    HashInfo.Add("accountno", string.Concat(disCounttype, "_", voucherno));
                    // A non-empty "checke" shows √ in the audit column. On a voucher's first row,
                    // "isaccount" is added only when "accounte" is non-empty, so otherwise that
                    // key is absent.
                    if (recVchMain.GetValue<string>("checke") != string.Empty)
                        HashInfo.Add("ischeck", "√");
                    else
                        HashInfo.Add("ischeck", "");
                    if (recVchMain.GetValue<string>("accounte") != string.Empty)
                        HashInfo.Add("isaccount", "√");
                    HashInfo.Add("einame",recVchMain.GetValue<string>("einame"));
                    HashInfo.Add("ecname", recVchMain.GetValue<string>("ecname"));
                }
                else
                {
                    HashInfo.Add("date", "");
                    HashInfo.Add("accountno", "");
                    HashInfo.Add("ischeck", "");
                    HashInfo.Add("isaccount", "");
                }

                // A leading underscore is stripped from the summary, so "_rent" becomes "rent". An
                // empty summary is kept as it is.
                if (strcomment != string.Empty &&strcomment.Substring(0, 1) == "_")
                    HashInfo.Add("comment", strcomment.Substring(1, strcomment.Length-1));
                else
                    HashInfo.Add("comment", strcomment);

                // The auxiliary-accounting text gets the same underscore stripping.
                if (strcomment1 != string.Empty && strcomment1.Substring(0, 1) == "_")
                    HashInfo.Add("comment1", strcomment1.Substring(1, strcomment1.Length-1));
                else
                    HashInfo.Add("comment1", strcomment1);
                // The remaining keys are copied onto every row, first line or not. Per-row actions
                // (renderer, single audit, voucher button) therefore work from any line of a
                // voucher.
                HashInfo.Add("usercode", recVchMain.GetValue<string>("usercode"));
                HashInfo.Add("apathname", recVchMain.GetValue<string>("fullname"));
                HashInfo.Add("debittotal", recVchMain.GetValue<double>("debittotal"));
                HashInfo.Add("wdebittotal", recVchMain.GetValue<double>("wdebittotal"));
                HashInfo.Add("lendtotal", recVchMain.GetValue<double>("lendtotal"));
                HashInfo.Add("wlendtotal", recVchMain.GetValue<double>("wlendtotal"));
                HashInfo.Add("wbname", recVchMain.GetValue<string>("wbname"));
                HashInfo.Add("wrate", recVchMain.GetValue<double>("wrate"));
                HashInfo.Add("checkdep", recVchMain.GetValue<int>("checkdep").ToString());
                HashInfo.Add("projectid", recVchMain.GetValue<string>("projectid"));
                HashInfo.Add("checketype", recVchMain.GetValue<int>("checketype").ToString());
                HashInfo.Add("etypeid", recVchMain.GetValue<string>("etypeid"));
                HashInfo.Add("checkclient", recVchMain.GetValue<int>("checkclient").ToString());
                HashInfo.Add("checkbtype", recVchMain.GetValue<int>("checkbtype").ToString());
                HashInfo.Add("btypeid", recVchMain.GetValue<string>("btypeid"));
                HashInfo.Add("checkmtype", recVchMain.GetValue<int>("checkmtype").ToString());
                HashInfo.Add("mtypeid", recVchMain.GetValue<string>("mtypeid"));
                HashInfo.Add("checkjtype", recVchMain.GetValue<int>("checkjtype").ToString());
                HashInfo.Add("jtypeid", recVchMain.GetValue<string>("jtypeid"));
                HashInfo.Add("jdate", recVchMain.GetValue<string>("jdate"));
                HashInfo.Add("jbillno", recVchMain.GetValue<string>("jbillno"));
                HashInfo.Add("customitemselect", recVchMain.GetValue<string>("customitemselect"));
                HashInfo.Add("customitem1", recVchMain.GetValue<string>("customitem1"));
                HashInfo.Add("customitem2", recVchMain.GetValue<string>("customitem2"));
                HashInfo.Add("customitem3", recVchMain.GetValue<string>("customitem3"));
                HashInfo.Add("customitem4", recVchMain.GetValue<string>("customitem4"));
                HashInfo.Add("customitem5", recVchMain.GetValue<string>("customitem5"));
                HashInfo.Add("customitem6", recVchMain.GetValue<string>("customitem6"));
                HashInfo.Add("customitem7", recVchMain.GetValue<string>("customitem7"));
                HashInfo.Add("customitem8", recVchMain.GetValue<string>("customitem8"));
                HashInfo.Add("customitem9", recVchMain.GetValue<string>("customitem9"));
                HashInfo.Add("customitem10", recVchMain.GetValue<string>("customitem10"));
                HashInfo.Add("customitem11", recVchMain.GetValue<string>("customitem11"));
                HashInfo.Add("customitem12", recVchMain.GetValue<string>("customitem12"));
                HashInfo.Add("customitem13", recVchMain.GetValue<string>("customitem13"));
                HashInfo.Add("customitem14", recVchMain.GetValue<string>("customitem14"));
                HashInfo.Add("customitem15", recVchMain.GetValue<string>("customitem15"));
                HashInfo.Add("customitem16", recVchMain.GetValue<string>("customitem16"));
                HashInfo.Add("cancelmanno", recVchMain.GetValue<string>("cancelmanno"));
                HashInfo.Add("checkerror", recVchMain.GetValue<string>("checkerror"));
                HashInfo.Add("inputno", recVchMain.GetValue<string>("inputno"));
                HashInfo.Add("casherid", recVchMain.GetValue<string>("casherid"));
                // vchcode is stored as a string. VchCheckOne parses it with int.Parse, while
                // FormatXml and btnVoucher_Click read it with GetValue<int>.
                HashInfo.Add("vchcode", recVchMain.GetValue<string>("vchcode"));
                HashInfo.Add("atypeid", recVchMain.GetValue<string>("atypeid"));
                HashInfo.Add("redold", recVchMain.GetValue<string>("redold"));
                HashInfo.Add("redword", recVchMain.GetValue<string>("redword"));
                HashInfo.Add("checke", recVchMain.GetValue<string>("checke"));//出纳复核标识
                HashInfo.Add("accounte", recVchMain.GetValue<string>("accounte"));//是否已记账
                HashList.Add(HashInfo);
                // Storing this vchcode makes the next record with the same vchcode count as a
                // continuation line.
                firstvoucherno = vchcode;
                routcode++;
            }
            // The grid is bound only after all rows are built.
            this.Form.MainGrid.DataSource = HashList;
            this.Form.MainGrid.Refresh(HashList);
        }

        /// <summary>
        /// 行颜色显示
        /// </summary>
        internal void MainGrid_CellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // "checke" is copied onto continuation lines too, so all lines of one voucher share a
            // background color.
            HashObject recVchMain = e.RowData as HashObject;
            if(recVchMain.GetValue<string>("checke") != string.Empty)
                e.BackColor = OCASHIER;
            else
                e.BackColor = UNCASHIER;
        }
        /// <summary>
        /// 获取金额显示和导出报表的值
        /// </summary>
        internal void OnGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Empty display text is left empty. Otherwise the text is rebuilt from the raw cell
            // value with NumberUtils.Format; this one handler serves every amount column in both
            // layouts.
            if (string.IsNullOrEmpty(e.Text))
                return;
            e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
        }

        /// <summary>
        /// 审核按钮事件
        /// </summary>
        internal void btnCheck_Click(object sender, EventArgs e)
        {
            // Auditing goes through UIUtils.CheckError with the year-close state from the service
            // before any audit call. The batch audit button uses the same guard.
            UIUtils.CheckError(this.Service.IsYearClose(), "当前账套已做年结存，不能审核凭证。");
            VchCheckOne("C");
        }

        /// <summary>
        /// 取消审核按钮事件
        /// </summary>
        internal void btnCancelCheck_Click(object sender, EventArgs e)
        {
            // Un-auditing needs the permission reported by Service.CheckFunction. Without it a
            // message is shown and nothing is sent to the service.
            if (!this.Service.CheckFunction())
            {
                UIUtils.ShowMessage("你没有取消审核的权限。");
                return;
            }
            VchCheckOne("U");
        }

        /// <summary>
        /// 批量审核
        /// </summary>
        internal void btnBatchCheck_Click(object sender, EventArgs e)
        {
            UIUtils.CheckError(this.Service.IsYearClose(), "当前账套已做年结存，不能审核凭证。");
            VchCheckALL();
        }

        /// <summary>
        /// 审核/取消审核
        /// </summary>
        /// <param name="mode"></param>
        private void VchCheckOne(string mode)
        {
            // Mode "C" audits and mode "U" cancels the audit, as passed by the two button
            // handlers. Nothing happens when no row is selected.
            int row = 0;
            string vchcode = "";  
            row = this.Form.MainGrid.SelectedRowIndex;
            if (row < 0) return;
            // Any line of a voucher works here, because vchcode is on every row.
            vchcode = this.Form.MainGrid.GetRowData(row).GetValue<string>("vchcode");
            if (mode == "C")
            {
                // Only auditing requires the voucher to pass Service.CheckWLAss; un-auditing skips
                // this check.
                if (!this.Service.CheckWLAss(int.Parse(vchcode)))
                {
                    UIUtils.ShowMessage("请选择正确的辅助核算信息。");
                    return;
                }
            }
            //调用审核
            IHashObject info = this.Service.AuditVoucher(mode, int.Parse(vchcode), GlobalStaticParams.CurrOperatorName, "") as HashObject;
            // A negative returnValue shows the service's szMessage. Otherwise the grid is reloaded
            // and the same row index is selected again, which is the same voucher when the row
            // order is unchanged.
            if (info.GetValue<int>("returnValue") < 0)
            {
                UIUtils.ShowMessage(info.GetValue<string>("szMessage"));
            }
            else
            {
                DisplayGridData();
                this.Form.MainGrid.SelectedRowIndex = row;
            }            
        }

        /// <summary>
        /// 批量审核
        /// </summary>
        private void VchCheckALL()
        {
            // A selected row is needed to start, but the XML covers every voucher in the grid, not
            // only the selected one.
            if (this.Form.MainGrid.SelectedRowIndex < 0) return;
            int allCount;//总数
            // allCount receives the number of vouchers written into the XML. An XML of just
            // "<Root></Root>" means there is nothing to audit, and no call is made.
            string xml = FormatXml(out allCount);

            if (xml.Equals("<Root></Root>")) return;
            //调用审核
            this.Service.AuditVchcheckAll(xml, GlobalStaticParams.CurrOperatorName, result =>
            {
                // The callback receives a success count (0 when absent) and an error table. With
                // no errors, a summary is shown, and closing it reloads the grid and selects the
                // first row. Example: 5 vouchers sent and 5 succeeded gives "当前选中5张凭证，有5张凭证审核成功。".
                var successCount = result.GetValue<int>("SuccessCount", 0); //成功记录数
                var errTable = result.GetValue<IList>("ErrTable"); //错误记录表

                if (errTable.Count == 0)
                {
                    //直到所有凭证审核完毕事件
                    String msg = String.Format("当前选中{0}张凭证，有{1}张凭证审核成功。", allCount, successCount);
                    MessageBox.Show(msg, () =>
                    {
                        DisplayGridData();
                        this.Form.MainGrid.SelectedRowIndex = 0;
                    });
                }
                else
                {
                    //直到所有凭证审核完毕事件处理
                    var tipLineList = new List<String>();
                    // When there are errors, the summary line is followed by one line per failed
                    // record's "errormsg". All lines are shown in one message, and the grid
                    // reloads once that message settles.
                    tipLineList.Add(String.Format("当前选中{0}张凭证，有{1}张凭证审核成功。", allCount, successCount));

                    foreach (IHashObject err in errTable)
                    {
                        tipLineList.Add(err.GetValue<String>("errormsg", String.Empty));
                    }

                    MessageComm msgBox = new MessageComm();
                    msgBox.AddMsg(tipLineList);
                    msgBox.ShowErrorMsg();

                    msgBox.OnSettled += delegate(TMessageResult batResult)
                    {
                        DisplayGridData();
                        this.Form.MainGrid.SelectedRowIndex = 0;
                    };
                }
            });
        }

        /// <summary>
        /// 根据选中的凭证构建用于审核的XML
        /// </summary>
        /// <returns></returns>
        private string FormatXml(out int xmlCount)
        {
            // Rows are walked in grid order, so RowNo (index + 1) follows the displayed order.
            xmlCount = 0;
            //按RowNo排序，与凭证顺序一律
            System.Text.StringBuilder xmlBuilder = new System.Text.StringBuilder();
            xmlBuilder.Append("<Root>");
            for (int i = 0; i <= this.Form.MainGrid.RowCount - 1; i++)
            {
                if (this.Form.MainGrid.IsEmptyRow(i)) continue;
                IHashObject msObj = this.Form.MainGrid.CMGetRowData(i);
                // Continuation lines have an empty accountno, so each voucher enters the XML once,
                // from its first line. Example: rows 0 to 2 with numbers on rows 0 and 2 and
                // vchcodes 5 and 7 give <Record RowNo="1" Vchcode="5"/><Record RowNo="3"
                // Vchcode="7"/> and a count of 2.
                if (msObj == null || string.IsNullOrEmpty(msObj.GetValue<string>("accountno"))) continue;
                xmlBuilder.Append(string.Format("<Record RowNo=\"{0}\" Vchcode=\"{1}\"/>", i + 1, msObj.GetValue<int>("vchcode", 0)));
                xmlCount++;
            }
            xmlBuilder.Append("</Root>");
            return xmlBuilder.ToString();
        }

        /// <summary>
        /// 帮助按钮事件
        /// </summary>
        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/凭证审核", false);
        }

        #region 其他事件

        /// <summary>
        /// 显示凭证按钮事件
        /// </summary>
        internal void btnVoucher_Click(object sender, EventArgs e)
        {
            // Returns without action when no row is selected, when the row's vchcode is 0 or
            // missing, or when the button is already disabled.
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null) return;
            int vchcode = rowData.GetValue<int>("vchcode", 0);
            if (vchcode == 0) return;
            if (!Form.btnVoucher.IsEnabled) return;
            // The button stays disabled while the voucher window is open, so further clicks return
            // early until the close callback re-enables it.
            Form.btnVoucher.IsEnabled = false;
            CommonFunc.LoadVoucher(vchcode, true, false, true, (voucherForm, closedArgs) => { Form.btnVoucher.IsEnabled = true; });
        }

        /// <summary>
        /// 网格双击事件
        /// </summary>
        internal void MainGrid_DoubleClick(object sender, EventArgs e)
        {
            // A double-click goes through the button, so the same guards apply.
            Form.btnVoucher.DoClick();

        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        #endregion

        /// <summary>
        /// 按凭证号排序切换事件
        /// </summary>
        internal void DoSetSortVoucherTypeClick(object sender, EventArgs e)
        {
            // The checkbox state is saved through the service and then applied by reloading,
            // because LoadCheckData also passes the checkbox state.
            this.Service.SetSortVoucherType(this.Form.chkSortVoucherType.IsChecked);
            DisplayGridData();
        }

        /// <summary>
        /// 初始化报表标题
        /// </summary>
        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            base.SetReportTitle(action);
            // The report name changes when the grid uses the currency layout built in InitGrid.
            if (GlobalStaticParams.CheckSysCon(88))
            {
                action.CMReportName = "凭证审核--外币";
            }
        }
        #endregion

        #region 构造函数

        public VchCheckAction(VchCheckForm form)
            : base(form)
        {
        }

        public VchCheckAction()
        {
        }

        #endregion

        #region 重载

        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns></returns>
        protected override VchCheckForm CreateForm()
        {
            return GamlReader.LoadForm<VchCheckForm>("FAManage/BusinessManage/VchCheck.gaml");
        }
        #endregion
    }
}
