/*
 * Drives a multi-column ledger report that shows one account's entries with a debit and a credit
 * column for each child account the server returns. Setup, the mode drop-down, the query dialog,
 * the grid reset and the refresh menu all go through IniMainGrid. IniMainGrid rebuilds the fixed
 * columns for the chosen display mode, fetches or reuses the child-account list, and adds the
 * dynamic columns. Its callback then runs LoadData_DL, which reads rows from the server and hides
 * all-zero dynamic columns. The fields shared between these steps are the child-account list, the
 * dynamic column names and the comma-joined list of fields to colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Common.Proxy;
using Carpa.Net;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Common;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// Binds the form to the report service proxy through FAManageAction; Form, PageParams, Service
    /// and ServerContext come from that base.
    /// </summary>
    public class  DlaSonColAction : FAManageAction<DlaSonColForm , DlaSonColServiceProxy >
    {
        /// <summary>
        /// DataField names of the per-child-account columns added by AddDynamicColumns. IniMainGrid
        /// clears it on each rebuild, and LoadData_DL walks it to hide or show those columns; fixed
        /// columns never appear in it.
        /// </summary>
        private List<string> FAllOccurColumnList = new List<string>();
        /// <summary>
        /// True when query option condition06 equals 1; LoadData_DL then hides dynamic columns
        /// whose values are zero in every row.
        /// </summary>
        private bool FHideZeroColuimn = true;

        /// <summary>
        /// Parameterless constructor; the base class presumably creates the form through
        /// CreateForm.
        /// </summary>
        public DlaSonColAction() { }

        public DlaSonColAction(DlaSonColForm form) 
            : base(form) { }

        /// <summary>
        /// Loads the form layout from its GAML resource path.
        /// </summary>
        protected override DlaSonColForm CreateForm()
        {
            return GamlReader.LoadForm<DlaSonColForm>("FAManage/Report/DlaSonCol.gaml");
        }

        /// <summary>
        /// Comma-joined DataField names whose negative values gridCellRendering paints red.
        /// IniMainGrid resets it to the fixed amount and quantity fields, and AddDynamicColumns
        /// appends each dynamic column.
        /// </summary>
        private string changeColorField;
        private string curYear;
        /// <summary>
        /// Rows from the last ReadData call; it is the list handed to the grid's Refresh.
        /// </summary>
        private IList lstGridData;
        /// <summary>
        /// Child-account rows ("typeid", "fullname", "direction") from GetSonColAtype. It is kept
        /// between rebuilds so gridAfterReset can rebuild columns without a server call.
        /// </summary>
        private IList atypeSonList;

        /// <summary>
        /// Runs base.Initialize first so that Form and PageParams exist before the legend colours,
        /// parameters and handlers are set here.
        /// </summary>
        public override void Initialize()
        {            
            base.Initialize();
            // These two legend colours are the same values gridRowRendering gives rows with an
            // empty and a non-empty "accounte".
            this.Form.unaccount.BackColor = "CFFAD8";
            this.Form.accounted.BackColor = "#F1F7F8";
            // Seeds the summary-flag string with thirty '1' characters. btnSummaryClick lets the
            // user change it, and both server calls send it as prm_SummFlat.
            PageParams["is_SummFlat"] = new string('1', 30);
            curYear = (string)ServerContext["Year"];
            FHideZeroColuimn = AppUtils.ToInt32(PageParams["condition06"]) == 1;
            // The grid is built only once the form has loaded, because FormLoaded fills the mode
            // drop-down that the mode text is read from.
            Form.Loaded += new EventHandler(FormLoaded);
            Form.grid.RefreshMenuClick += new EventHandler(DoBtnRefreshClick);
        }

        /// <summary>
        /// Fills the mode list, picks a starting mode from the currency condition, builds the grid
        /// and loads data, then shows the condition label.
        /// </summary>
        internal void FormLoaded(object sender, EventArgs e)
        {
            InitialAccountMode(Form.ddeMode);            
            // A condition08 of -1 selects the plain amount mode. Any other value selects index 2,
            // the third item, which InitialAccountMode adds only when CheckSysCon(88) holds.
            if (Form.PageParams.GetValue<int>("condition08") == -1)
            {
                Form.ddeMode.SelectedIndex = 0;
                this.IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), "金额式",true, () =>
                {
                    LoadData_DL();
                });
            }
            else
            {
                Form.ddeMode.SelectedIndex = 2;
                this.IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), "外币金额式", true, () =>
                {
                    LoadData_DL();
                }); 
            }
            Form.lblCondition.Text = GetCondition();
           
        }

        /// <summary>
        /// Rebuilds the mode list. Item Text, not Value, is what IniMainGrid and ReadData compare
        /// against, so these strings must match the literals in those methods exactly.
        /// </summary>
        private void InitialAccountMode(DropDownEdit accountMode)
        {
            accountMode.Items.Clear();

            ListItem item = new ListItem();
            item.Value = 1;
            item.Text = "金额式";
            accountMode.Items.Add(item);

            item = new ListItem();
            item.Value = 2;
            item.Text = "数量金额式";
            accountMode.Items.Add(item);

            // The foreign-currency amount mode is offered only when system condition 88 is set, so
            // the list holds either two or three items.
            if (GlobalStaticParams.CheckSysCon(88))
            {
                item = new ListItem();
                item.Value = 3;
                item.Text = "外币金额式";
                accountMode.Items.Add(item);
            }

            accountMode.SelectedIndex = 0;
        }

        /// <summary>
        /// A mode change rebuilds every column and reloads the child-account list and the data,
        /// because each mode uses different fixed and dynamic columns.
        /// </summary>
        internal void ddeMode_Change(object sender, EventArgs e)
        {
            IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), this.Form.ddeMode.Text,true,
            () =>
            {
                LoadData_DL();
            });            
        }

        /// <summary>
        /// Adds the period, display mode, account and query year to the printed header after the
        /// base fields.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // 加上标题信息，多栏账信息需要特殊处理
            // 先调用基类的方法
            base.LoadPrintMasterData(ref e);
            string period;
            // A timetype of 1 means accounting periods stored as numbers whose first four digits
            // are the year and next two the month. Each one is split by Substring, so a value
            // shorter than six digits would throw; any other timetype prints the begin and end
            // dates.
            if (Form.PageParams.GetValue<int>("timetype") == 1)
            {
                int tBeginPeriod, tEndPeriod;
                tBeginPeriod = Form.PageParams.GetValue<int>("beginPeriod", 0);
                tEndPeriod = Form.PageParams.GetValue<int>("endPeriod", 0);
                period = string.Format("{0}.{1}--{2}.{3}", tBeginPeriod.ToString().Substring(0, 4), tBeginPeriod.ToString().Substring(4, 2),
                    tEndPeriod.ToString().Substring(0, 4), tEndPeriod.ToString().Substring(4, 2));
            }
            else
            {
                period = string.Format("{0}--{1}", Form.PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
                    Form.PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
            }
            AddMasterField("期间", period, ref e);
            AddMasterField("显示方式", this.Form.ddeMode.Text, ref e);
            AddMasterField("会计科目", string.Format("{0} {1}", Form.PageParams.GetValue<string>("usercode"), Form.PageParams.GetValue<string>("fullname")), ref e);
            
            // The year field is fetched from the server with a synchronous call, using the begin
            // and end dates formatted by DateUtils.
            AddMasterField("查询条件所在年份", Service.GetDatesYear(

                DateUtils.DateToStr(PageParams.GetValue<DateTime>("beginDate")),
                DateUtils.DateToStr(PageParams.GetValue<DateTime>("endDate"))), ref e);

        }

        /// <summary>
        /// Builds the text of the condition label with the same period rules as
        /// LoadPrintMasterData, followed by the account code and full name.
        /// </summary>
        private string GetCondition()
        {
            string period;
            if (Form.PageParams.GetValue<int>("timetype") == 1)
            {
                int tBeginPeriod, tEndPeriod;
                tBeginPeriod = Form.PageParams.GetValue<int>("beginPeriod", 0);
                tEndPeriod = Form.PageParams.GetValue<int>("endPeriod", 0);
                period = string.Format("期间：{0}.{1}--{2}.{3}", tBeginPeriod.ToString().Substring(0, 4), tBeginPeriod.ToString().Substring(4, 2),
                    tEndPeriod.ToString().Substring(0, 4), tEndPeriod.ToString().Substring(4, 2));
            }
            else
            {
                period = string.Format("期间：{0}--{1}", Form.PageParams.GetValue<DateTime>("beginDate").ToString("yyyy.MM.dd"),
                    Form.PageParams.GetValue<DateTime>("endDate").ToString("yyyy.MM.dd"));
            }

            return period + "      " + string.Format("会计科目：{0} {1}", Form.PageParams.GetValue<string>("usercode"), Form.PageParams.GetValue<string>("fullname"));
        }

        /// <summary>
        /// Opens the query dialog on a clone of the current parameters, so that edits made in the
        /// dialog touch this form only when Ok fires.
        /// </summary>
        internal void btnQueryClick(object sender, EventArgs e)
        {
            DlaSonColQueryAction query = new DlaSonColQueryAction();
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
                {
                    // The parameters are cloned back, and the hide-zero flag and starting mode are
                    // re-derived from them, as FormLoaded does.
                    Form.PageParams = query.Form.PageParams.Clone();
                    Form.lblCondition.Text = GetCondition();
                    FHideZeroColuimn = AppUtils.ToInt32(PageParams["condition06"]) == 1;
                    if (Form.PageParams.GetValue<int>("condition08") == -1)
                    {
                        Form.ddeMode.SelectedIndex = 0;
                        this.IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), "金额式", true, () =>
                        {
                            LoadData_DL();
                        });
                    }
                    else
                    {
                        Form.ddeMode.SelectedIndex = 2;
                        this.IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), "外币金额式", true, () =>
                        {
                            LoadData_DL();
                        }); 
                    }
                    
                };
            
        }

        /// <summary>
        /// Opens the voucher behind the selected row. Rows without a vchcode, such as total rows,
        /// are refused with a message.
        /// </summary>
        internal void btnVoucherClick(object sender, EventArgs e)
        {
            IHashObject record = Form.grid.SelectedRowData;
            int vchcode = record == null ? 0 : record.GetValue<int>("vchcode", 0);
            UIUtils.CheckError(vchcode == 0, "请将光标移动到有发生的数据行上，再调阅凭证。");
            // The button is disabled while the voucher form is open and re-enabled in its closed
            // callback. A double-click that arrives during that time returns here without opening
            // a second voucher.
            if (!Form.btnVoucher.IsEnabled) return;
            Form.btnVoucher.IsEnabled = false;
            CommonFunc.LoadVoucher(vchcode, false, false, true, (voucherForm, closedArgs) =>
            {
                Form.btnVoucher.IsEnabled = true;
            });            
         }

        /// <summary>
        /// Lets the user edit the summary flag string. On Ok only the data is reloaded, because
        /// columns do not depend on the flag until the next rebuild.
        /// </summary>
        internal void btnSummaryClick(object sender, EventArgs e)
        {
            SummaryAction summary = new SummaryAction();
            summary.PageParams["is_SummFlat"] = this.PageParams.GetValue<string>("is_SummFlat");
            summary.Form.ShowModal();
            summary.Form.Ok += (sender1, e1) =>
            {
                this.PageParams["is_SummFlat"] = summary.PageParams.GetValue<string>("is_SummFlat");
                LoadData_DL();
            };
        }

        internal void btnHelpClick(object sender, EventArgs e)
        {
        }

        internal void btnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();            
        }

        /// <summary>
        /// Rebuilds the grid for mode sMode in this order: fixed date, number and summary columns,
        /// mode-specific debit and credit columns, direction, balance columns, then the
        /// per-child-account columns. afterInit runs only after the dynamic columns exist, which is
        /// asynchronous when reloadAType is true.
        /// </summary>
        private void IniMainGrid(string szAtypeid,string sMode, bool reloadAType,Action afterInit)
        {
            // Without an account id nothing is rebuilt and afterInit never runs, so the grid keeps
            // its old columns and data.
            if (string.IsNullOrEmpty(szAtypeid)) return;
            // Dynamic column names, columns and header bands are all cleared first. Otherwise
            // every rebuild would add a second set of columns.
            FAllOccurColumnList.Clear();
            
            Form.grid.Columns.Clear();
            Form.grid.RemoveBands();

            Form.grid.Columns.Add(new TextColumn
            {
                DataField = "date",
                ReportField = "日期",
                Caption = "日期",
                Width = 80
            });
            Form.grid.Columns.Add(new TextColumn
            {
                DataField = "number",
                ReportField = "凭证号数",
                Caption = "凭证号数",
                Width = 100
            });
            Form.grid.Columns.Add(new TextColumn
            {
                DataField = "summary",
                ReportField = "摘要",
                Caption = "摘要",
                Width = 130
            });

            // 特殊情况需要加入币种栏与汇率栏
            if (sMode == "外币金额式")
            {
                // The foreign-currency mode inserts currency name and exchange-rate columns before
                // the debit and credit columns.
                Form.grid.Columns.Add(
               new TextColumn
               {
                   ReportField = "币种",
                   DataField = "foreignname",
                   Caption = "币种"
               });
                XWNumberColumn rateCol = new XWNumberColumn()
                {
                    DataField = "foreignrate",
                    Caption = "汇率",
                    TypeName = "price6",
                    TextAlign = System.Windows.HorizontalAlignment.Left,
                    DisplayEmptyForZero = true
                };
                rateCol.GetDisplayText += GetDisplayText;
                Form.grid.Columns.Add(rateCol);
            }
            XWNumberColumn col = null;
            
            // The plain amount mode uses flat debit and credit columns. The other two modes group
            // a pair of columns under a debit band and a credit band: original and local currency,
            // or quantity and amount. A mode text that matches none of the three adds no debit or
            // credit columns here.
            if (sMode == "金额式")
            {
                col = new XWNumberColumn
                {
                    DataField = "debittotal",
                    Caption = "借方",
                    DecimalPrecision = 2,
                    DecimalDigits = 2,
                    DisplayThousandSeperator = true,
                    DisplayEmptyForZero = true, 
                };
                col.GetDisplayText += GetDisplayText;
                Form.grid.Columns.Add(col);
                col = new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "贷方",
                    DecimalPrecision = 2,
                    DecimalDigits = 2,
                    DisplayThousandSeperator = true,
                    DisplayEmptyForZero = true
                };
                col.GetDisplayText += GetDisplayText;
                Form.grid.Columns.Add(col);
            }
            else if (sMode == "外币金额式")
            {
                // 借方合并列
                Column bandColumn = new Column
                {
                    Caption = "借方"
                };
                
                    col = new XWNumberColumn()
                    {
                        Caption = "原币",
                        ReportField = "借方原币",
                        TypeName = "accounttotal",
                        DataField = "wdebittotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    bandColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;

                    col = new XWNumberColumn()
                    {
                        Caption = "本币",
                        ReportField = "借方本币",
                        TypeName = "accounttotal",
                        DataField = "debittotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    bandColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;

                    Form.grid.Columns.Add(bandColumn);
                
                // 贷方合并列
                bandColumn = new Column
                {
                    Caption = "贷方"
                };
                
                    // 外币
                    col = new XWNumberColumn()
                    {
                        Caption = "原币",
                        ReportField = "贷方原币",
                        TypeName = "accounttotal",
                        DataField = "wlendtotal",                       
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true                        
                    };
                    col.GetDisplayText += GetDisplayText;
                    bandColumn.Children.Add(col);
                    // 本币
                    col = new XWNumberColumn()
                    {
                        Caption = "本币",
                        ReportField = "贷方本币",
                        TypeName = "accounttotal",
                        DataField = "lendtotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    col.GetDisplayText += GetDisplayText;
                    bandColumn.Children.Add(col);
                    
                    Form.grid.Columns.Add(bandColumn);
            }
            else if (sMode == "数量金额式")
            {

                Column bandColumn = new Column
                {
                    Caption = "借方"
                };
                                
                    //借方数量
                    col = new XWNumberColumn
                    {
                        Caption = "数量",
                        ReportField = "借方数量",
                        TypeName = "qty",
                        DataField = "debitqty",
                        DisplayEmptyForZero = true
                    };
                    bandColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;
                    //借方金额
                    col = new XWNumberColumn
                    {
                        Caption = "金额",
                        ReportField = "借方金额",
                        TypeName = "accounttotal",
                        DataField = "debittotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    bandColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;
                    Form.grid.Columns.Add(bandColumn);
                
                // 贷方合并列
                bandColumn = new Column
                {
                    Caption = "贷方"
                };
               
                    //贷方数量
                    col = new XWNumberColumn
                    {
                        Caption = "数量",
                        ReportField = "贷方数量",
                        TypeName = "qty",
                        DataField = "lendqty",
                        DisplayEmptyForZero = true
                    };
                    col.GetDisplayText += GetDisplayText;
                    bandColumn.Children.Add(col);
                    //贷方金额
                    col = new XWNumberColumn
                    {
                        Caption = "金额",
                        ReportField = "贷方金额",
                        TypeName = "accounttotal",
                        DataField = "lendtotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    col.GetDisplayText += GetDisplayText;
                    bandColumn.Children.Add(col);
                    
                    Form.grid.Columns.Add(bandColumn);
                
            }

            // The direction column sits between the amounts and the balance in every mode.
            Form.grid.Columns.Add(
                new TextColumn
                {
                    DataField = "direction",
                    Caption = "方向",
                    Width = 40
                });
            // Balance columns follow the same mode split. The quantity-amount mode adds a third
            // unit-price column between quantity and amount.
            if (sMode == "金额式")
            {
                col = new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "余额",
                    DecimalPrecision = 2,
                    DecimalDigits = 2,
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true
                };
                col.GetDisplayText += GetDisplayText;
                Form.grid.Columns.Add(col);
            }
            else if (sMode == "外币金额式")
            {
                // 余额
                Column balanceColumn = new Column
                {
                    Caption = "余额"
                };
                
                    // 外币
                    col = new XWNumberColumn()
                    {
                        Caption = "原币",
                        ReportField = "余额原币",
                        TypeName = "accounttotal",
                        DataField = "wbalancetotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true                      
                    };
                    balanceColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;

                    // 本币
                    col = new XWNumberColumn()
                    {
                        Caption = "本币",
                        ReportField = "余额本币",
                        TypeName = "accounttotal",
                        DataField = "balancetotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    balanceColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;
                    Form.grid.Columns.Add(balanceColumn);
                
            }
            else if (sMode =="数量金额式")
            {
                // 余额
                Column balanceColumn = new Column
                {
                    Caption = "余额"
                };
                
                    // 数量
                    col = new XWNumberColumn()
                    {
                        Caption = "数量",
                        ReportField = "余额数量",
                        TypeName = "qty",
                        DataField = "balanceqty",
                        DisplayEmptyForZero = true
                    };
                    col.GetDisplayText += GetDisplayText;
                    balanceColumn.Children.Add(col);
                    // 单价
                    col = new XWNumberColumn()
                    {
                        Caption = "单价",
                        ReportField = "余额单价",
                        TypeName = "price",
                        DataField = "balanceprice",
                        DisplayEmptyForZero = true
                    };
                    col.GetDisplayText += GetDisplayText;
                    balanceColumn.Children.Add(col);
                    // 金额
                    col = new XWNumberColumn()
                    {
                        Caption = "金额",
                        ReportField = "余额金额",
                        TypeName = "accounttotal",
                        DataField = "balancetotal",
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    balanceColumn.Children.Add(col);
                    col.GetDisplayText += GetDisplayText;
                    Form.grid.Columns.Add(balanceColumn);
                
            }

            // Resets the red-on-negative list to the fixed numeric fields; AddDynamicColumns then
            // appends its own fields after a comma.
            changeColorField = "debittotal,lendtotal,balancetotal,"
                + "wdebittotal,wlendtotal,wbalancetotal,"
                + "debitqty,lendqty,balanceqty";

            // True asks the server for the current child-account list. False reuses atypeSonList
            // from the previous load, which is what gridAfterReset does.
            if (reloadAType)
            {
                IHashObject iHashObject = new HashObject();
                iHashObject.Add("cMode", "R");
                iHashObject.Add("IsCheckBase", 0);
                iHashObject.Add("IsCheckAType", true);
                iHashObject.Add("DbName", "ASONCOL");
                iHashObject.Add("STime", Form.PageParams.GetValue<string>("beginDate"));
                iHashObject.Add("ETime", Form.PageParams.GetValue<string>("endDate"));
                // The begin and end dates, check flag and order index come from the query
                // parameters. The other type ids and the full name are sent empty.
                iHashObject.Add("lCheck", Form.PageParams.GetValue<int>("condition03"));
                iHashObject.Add("Atypeid", "");
                iHashObject.Add("Dtypeid", "");
                iHashObject.Add("Btypeid", "");
                iHashObject.Add("Etypeid", "");
                iHashObject.Add("Mtypeid", "");
                iHashObject.Add("Fullname", "");

                iHashObject.Add("lOrderIdNdx", Form.PageParams.GetValue<int>("ii_Orderidndx"));
                iHashObject.Add("lOrderId", Form.PageParams.GetValue<int>("ii_Orderidndx"));
                iHashObject.Add("DidTimes", 0);

                iHashObject.Add("prm_SummFlat", Form.PageParams.GetValue<string>("is_SummFlat"));
                // The child-account list arrives in this callback. Dynamic columns, and through
                // afterInit the data load, happen only after the reply.
                Service.GetSonColAtype(iHashObject, retValue =>
                {
                    // The return code is passed to the shared message helper before the table is
                    // read.
                    AccountCommon.GetReturnMessageBox(retValue.GetValue<int>("value"), null);
                    atypeSonList = retValue.GetValue<IList>("table");
                    AddDynamicColumns(sMode,afterInit);
                }
                );
            }
            else
            {
                AddDynamicColumns(sMode,afterInit);
            }
        }
        
        /// <summary>
        /// Adds one set of columns per child account and files each set under a debit or credit
        /// header band by its "direction". It then calls afterAddCols, which normally loads the
        /// data.
        /// </summary>
        private void AddDynamicColumns(string displayMode,Action afterAddCols)
        {
            // With no list loaded nothing is added and afterAddCols is not called, so no data is
            // read.
            if (atypeSonList == null) return;
            // More than 100 child accounts is rejected through UIUtils.CheckError with a message.
            UIUtils.CheckError((atypeSonList.Count > 100), "您选择查询的多栏账簿的栏目不能超过100个。");
            XWNumberColumn accTableBal;
            Column bandColumns;
            // d and c are the top-level debit and credit bands. Each loop pass adds to one of
            // them, and they reach the grid only after the loop.
            Column d = new Column();
            d.Caption = "借方";
            Column c = new Column();
            c.Caption = "贷方";
            for (int i = 0; i < atypeSonList.Count; i++)
            {
                HashObject item = atypeSonList[i] as HashObject;
                string typeID = item.GetValue<string>("typeid");

                // Field names are built from the child's typeid. For a typeid "05", the foreign
                // mode binds "wtotal05" and "total05", the quantity mode binds "qty05" and
                // "total05", and the plain mode binds "total05" alone. These names must match the
                // columns in the table that ReadData returns.
                if (displayMode == "外币金额式")
                {
                    bandColumns = new Column
                    {
                        Caption = item.GetValue<string>("fullname")
                    };                    
                   
                        accTableBal = new XWNumberColumn
                        {
                            DataField = "wtotal" + typeID,
                            Caption = "原币",
                            TypeName = "accounttotal",
                            ReportField = (item.GetValue<string>("direction", "").Equals("d") ? "借方" : "贷方") + item.GetValue<string>("fullname") + "原币",
                            DecimalDigits = 2,
                            DisplayEmptyForZero = true
                        };
                        // Each dynamic field is recorded so LoadData_DL can hide it, and appended
                        // to changeColorField so negatives show in red.
                        FAllOccurColumnList.Add(accTableBal.DataField);
                        accTableBal.GetDisplayText += GetDisplayText;
                        bandColumns.Children.Add(accTableBal);
                        changeColorField = changeColorField + "," + accTableBal.DataField;
                        accTableBal = new XWNumberColumn
                        {
                            DataField = "total" + typeID,
                            Caption = "本币",
                            TypeName = "accounttotal",
                            ReportField = (item.GetValue<string>("direction", "").Equals("d") ? "借方" : "贷方") + item.GetValue<string>("fullname") + "本币",
                            DecimalDigits = 2,
                            DisplayEmptyForZero = true
                        };
                        FAllOccurColumnList.Add(accTableBal.DataField);
                        accTableBal.GetDisplayText += GetDisplayText;
                        bandColumns.Children.Add(accTableBal);
                        changeColorField = changeColorField + "," + accTableBal.DataField;
                        // Only a direction of exactly "d" goes under debit. Any other value,
                        // including a missing one that defaults to "", goes under credit.
                        if (item.GetValue<string>("direction", "").Equals("d"))
                        {
                            d.Children.Add(bandColumns);
                        }
                        else
                        {
                            c.Children.Add(bandColumns);
                        }                    
                }
                else if (displayMode == "数量金额式")
                {
                    bandColumns = new Column
                    {
                        Caption = item.GetValue<string>("fullname")
                    };                   
                    
                        accTableBal = new XWNumberColumn
                        {
                            DataField = "qty" + typeID,
                            TypeName = "qty",
                            Caption = "数量",
                            ReportField = (item.GetValue<string>("direction", "").Equals("d") ? "借方" : "贷方") + item.GetValue<string>("fullname") + "数量",
                            DisplayEmptyForZero = true
                        };
                        FAllOccurColumnList.Add(accTableBal.DataField);
                        accTableBal.GetDisplayText += GetDisplayText;
                        bandColumns.Children.Add(accTableBal);
                        changeColorField = changeColorField + "," + accTableBal.DataField;
                        accTableBal = new XWNumberColumn
                        {
                            DataField = "total" + typeID,
                            TypeName = "accounttotal",
                            Caption = "金额",
                            ReportField = (item.GetValue<string>("direction", "").Equals("d") ? "借方" : "贷方") + item.GetValue<string>("fullname") + "金额",
                            DecimalDigits = 2,
                            DisplayEmptyForZero = true
                        };
                        FAllOccurColumnList.Add(accTableBal.DataField);
                        accTableBal.GetDisplayText += GetDisplayText;
                        bandColumns.Children.Add(accTableBal);
                        changeColorField = changeColorField + "," + accTableBal.DataField;
                        if (item.GetValue<string>("direction", "").Equals("d"))
                        {
                            d.Children.Add(bandColumns);
                        }
                        else
                        {
                            c.Children.Add(bandColumns);
                        }
                    
                }
                else
                {
                    // In the plain amount mode each child account is a single column captioned
                    // with its full name and placed directly in the debit or credit band, without
                    // a per-account band.
                    accTableBal = new XWNumberColumn
                    {
                        DataField = "total" + typeID,
                        TypeName = "accounttotal",
                        Caption = item.GetValue<string>("fullname"),
                        ReportField = (item.GetValue<string>("direction", "").Equals("d") ? "借方" : "贷方") + item.GetValue<string>("fullname"),
                        DecimalDigits = 2,
                        DisplayEmptyForZero = true
                    };
                    FAllOccurColumnList.Add(accTableBal.DataField);
                    accTableBal.GetDisplayText += GetDisplayText;
                    changeColorField = changeColorField + "," + accTableBal.DataField;
                    if (item.GetValue<string>("direction", "").Equals("d"))
                    {
                        d.Children.Add(accTableBal);
                    }
                    else
                    {
                        c.Children.Add(accTableBal);
                    }
                }
            }
            // Empty bands are left out, so a report whose children are all credit shows no debit
            // header.
            if (atypeSonList.Count > 0)
            {
                if (d.Children.Count > 0) Form.grid.Columns.Add(d);
                if (c.Children.Count > 0) Form.grid.Columns.Add(c);
            }
            // Runs after the columns are in place, so LoadData_DL finds the dynamic columns when
            // it checks their visibility.
            if (afterAddCols != null) afterAddCols();
        }

        /// <summary>
        /// Refreshes the grid from ReadData and then sets visibility on each dynamic column only.
        /// With the hide flag on, a column stays visible only if at least one row holds a non-zero
        /// value; with it off, all are shown again.
        /// </summary>
        private void LoadData_DL()
        {
            // ReadData returns false only for return code -180, in which case the list is emptied
            // and the grid shows no rows.
            if (ReadData())
            {
                this.Form.grid.Refresh(lstGridData);
            }
            else
            {
                lstGridData.Clear();
                this.Form.grid.Refresh(lstGridData);
            }
            // 将金额列是零得情况全都给删除掉
            if (FHideZeroColuimn)
            {
                // 需要删除掉金额列为零情况，设置可见性。
                for (int i = 0; i < FAllOccurColumnList.Count; i++)
                {
                    // A recorded field with no matching grid column is skipped.
                    Column column = this.Form.grid.FindColumn(FAllOccurColumnList[i]);
                    if (column == null) continue;
                    bool AIsVisible = true;
                    // The scan stops at the first non-zero row. For example, values 0, 0, 12.5
                    // keep the column visible, while all-zero rows hide it in the grid, the
                    // printed report and the designer.
                    for (int j = 0; j < this.Form.grid.RecordCount; j++)
                    {
                        IHashObject row = this.Form.grid.CMGetRowData(j);                        
                        double dValue = 0.00;
                        
                        // A value that cannot be read as a number counts as zero, so it never
                        // keeps a column visible.
                        try
                        {
                            dValue = AppUtils.ToDouble(row.GetValue<double>(column.DataField));
                        }
                        catch
                        {
                            dValue = 0.00;
                        }                        
                        
                        if (dValue != 0.00)
                        {
                            AIsVisible = false;
                            break;
                        }
                    }

                    if (AIsVisible)
                    {
                        column.IsVisible = false;
                        column.ReportVisible = false;
                        column.DesignVisible = false;
                    }
                }
            }
            else
            {
                // 恢复正常显示
                for (int i = 0; i < FAllOccurColumnList.Count; i++)
                {
                    // Restores visibility in all three places that the hiding branch turned off.
                    Column column = this.Form.grid.FindColumn(FAllOccurColumnList[i]);
                    if (column == null) continue;

                    column.IsVisible = true;
                    column.ReportVisible = true;
                    column.DesignVisible = true;
                }
            }
        }

        /// <summary>
        /// Sends the query parameters, the summary flags, the currency condition and the current
        /// mode text to the server with a synchronous call, and keeps the returned table in
        /// lstGridData.
        /// </summary>
        private bool ReadData()
        {
            HashObject paramObj = new HashObject();
            paramObj.Add("lCheck", this.Form.PageParams.GetValue<int>("condition03"));
            paramObj.Add("lSonBalance", this.Form.PageParams.GetValue<int>("condition07"));
            paramObj.Add("iIncludeOpposite", this.Form.PageParams.GetValue<int>("condition21"));
            paramObj.Add("startDate", this.Form.PageParams.GetValue<string>("beginDate"));
            paramObj.Add("endDate", this.Form.PageParams.GetValue<string>("endDate"));
            paramObj.Add("lorderidndx", this.Form.PageParams.GetValue<int>("ii_Orderidndx"));
            paramObj.Add("prm_SummFlat", this.Form.PageParams.GetValue<string>("is_SummFlat"));
            paramObj.Add("Currency", this.Form.PageParams.GetValue<int>("condition08"));
            paramObj.Add("sMode", this.Form.ddeMode.Text);
            // The returned "value" is a status code: -100 and -180 are the two codes handled here.
            IHashObject result = Service.P_XIWA_GetSonColAtype(paramObj);
            lstGridData = result.GetValue<IList>("table");
            // 当彻底删除科目组后、账簿是空值，允许为空
            if (result.GetValue<int>("value") == -100)
                Form.grid.Refresh(null);
            // On -100 the grid has already been emptied, and the error message then tells the user
            // the detail account was deleted or is not accessible.
            UIUtils.CheckError(result.GetValue<int>("value") == -100, "明细分类科目已被删除(或者没有权限)，请修改条件重新查询。");
            // Every other code, -100 included if CheckError does not stop the call, counts as
            // success and the table is shown.
            return result.GetValue<int>("value") != -180;
        }

        /// <summary>
        /// After a grid reset the columns are rebuilt from the cached child-account list without
        /// calling the server, and the data is then reloaded.
        /// </summary>
        internal void gridAfterReset(object sender, EventArgs e)
        {
            this.IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), Form.ddeMode.Text,false,
            () =>
            {
                LoadData_DL();
            });
        }

        /// <summary>
        /// Formats every numeric column added here. A zero shows as empty text, and other values
        /// show without their sign. For example, -1234.5 in a two-decimal column is formatted from
        /// 1234.5, and its negative sign is shown only by gridCellRendering's red text.
        /// </summary>
        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            HashObject dataRow = e.RowData as HashObject;
            if (dataRow == null) return;
            // Rows that are not HashObject are left to the grid's default text.
            if (Convert.ToDouble(e.Value) == 0) e.Text = "";
            else
            {
                // The column's DecimalDigits is passed for both precision arguments, and the flag
                // argument is true only when it equals 2. Quantity, price and rate columns, which
                // never set DecimalDigits here, pass their default value.
                e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), ((XWNumberColumn)(e.Column as XWNumberColumn)).DecimalDigits,
                    ((XWNumberColumn)(e.Column as XWNumberColumn)).DecimalDigits, ((XWNumberColumn)(e.Column as XWNumberColumn)).DecimalDigits == 2, true);
            }
        }

        /// <summary>
        /// Paints a cell red when its field appears in changeColorField and its value is below
        /// zero. The check is a substring search on the comma-joined list.
        /// </summary>
        internal void gridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            HashObject row = e.RowData as HashObject;
            if (row == null) return;
            string columnName = e.Column.DataField;
            if (changeColorField.IndexOf(columnName) >= 0)
                if (row.GetValue<double>(columnName, 0) < 0) e.TextColor = "Red";
        }

        /// <summary>
        /// A double-click acts as the voucher button, so the same checks and the same re-entry
        /// guard apply.
        /// </summary>
        internal void gridRowDoubleClick(object sender, EventArgs e)
        {
            this.Form.btnVoucher.DoClick();
        }

        /// <summary>
        /// Row background: white when there is no row data or "rec" is 0, and DBE8EE when there is
        /// no voucher code. Voucher rows use the legend colours: CFFAD8 when "accounte" is empty
        /// and #F1F7F8 when it is set.
        /// </summary>
        internal void gridRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject row = e.RowData as IHashObject;
            if (row == null || row.GetValue<int>("rec", 0) == 0) e.BackColor = "white";
            else if (!(row.GetValue<int>("vchcode", 0) > 0)) e.BackColor = "DBE8EE";
            else if (string.IsNullOrEmpty(row.GetValue<string>("accounte", string.Empty))) e.BackColor = "CFFAD8";
            else e.BackColor = "#F1F7F8";
        }
        

        /// <summary>
        /// Opens the help topic for ledger queries.
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/账簿查询", false);
        }

        /// <summary>
        /// The grid's refresh menu rebuilds columns and reloads the child-account list from the
        /// server, in the same way as a mode change.
        /// </summary>
        internal void DoBtnRefreshClick(object sender, EventArgs e)
        {
            this.IniMainGrid(Form.PageParams.GetValue<string>("is_AtypeID"), Form.ddeMode.Text,true,
            () =>
            {
                LoadData_DL();
            });
        }
        /// <summary>
        /// The report name carries the current mode text, so each mode prints under a distinct
        /// title.
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            action.CMReportName = string.Format("多栏账--{0}", Form.ddeMode.Text);
        }
    }
}
