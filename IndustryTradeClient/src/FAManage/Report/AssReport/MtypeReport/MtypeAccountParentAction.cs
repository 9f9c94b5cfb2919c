/*
 * Drives an auxiliary-ledger report screen that groups rows by project and by one basic type
 * (department, employee, customer or vendor) chosen through MtypeMode. Initialize looks up
 * controls, wires events and fills the drop-downs; every later refresh runs GetAccountTypeAndMode,
 * InitMainGrid, SetNumberColumnEvent and LoadData in that order, sharing strMode, is_Direction and
 * PageParams. In detail mode LoadData_MXM turns voucher lines into rows with running balances and
 * nested subtotals; in general mode LoadMX fetches each row's opening balance and derives its
 * closing balance. Number cells then show negatives as red absolute values.
 */
using Carpa.Common;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    // T为客户端用到的窗体类型，P为客户端直接使用的服务类型。
    public abstract class MtypeAccountParentAction<TForm, TService> : FAManageAction<TForm, TService>
        where TForm : Form
        where TService : MtypeAccountParentServiceProxy
    {
        #region Constants
        /// <summary>
        /// The texts 借, 贷 and 平 are what the direction columns display; every direction written by
        /// this class comes from these three constants.
        /// </summary>
        const string directionLend = "借";
        const string directionDebt = "贷";
        const string directionEqual = "平";
        /// <summary>
        /// Summary or name text placed on project subtotal rows; 合计 marks the single grand total
        /// row at the end.
        /// </summary>
        const string subtotalFlag = "项目小计";
        const string totalFlag = "合计";
        /// <summary>
        /// The balance-direction flag is compared case-sensitively against PageParams
        /// "is_Direction". "d" means a positive net balance is shown as 借; any other value flips
        /// the sign rule.
        /// </summary>
        const string directionFlag = "d";
        #endregion
        #region Fields/CMToolbar
        #region gbtnHelp
        /// <summary>
        /// InitComponent assigns only the buttons of the current QueryMode. In general mode
        /// gbtnViewVoucher and gbtnSummery stay null, and in detail mode gbtnAccountDetail and
        /// gbtnQuery stay null. Close and help are looked up and wired in both modes, so code that
        /// touches the other buttons has to check the mode first.
        /// </summary>
        protected CMToolButton gbtnHelp;
        protected CMToolButton gbtnClose;
        protected CMToolButton gbtnViewVoucher;
        protected CMToolButton gbtnQuery;
        protected CMToolButton gbtnAccountDetail;
        protected CMToolButton gbtnSummery;
        #endregion
        #region edtViewType/edtQueryType
        /// <summary>
        /// edtViewType holds a ViewType value and decides which number columns InitMainGrid builds.
        /// edtQueryType holds a QueryType value and decides the grouping order in both loaders. A
        /// Change on either one runs the full rebuild-and-reload sequence.
        /// </summary>
        protected DropDownEdit edtViewType;
        protected DropDownEdit edtQueryType;
        /// <summary>
        /// edtAtype is disabled in InitComponentValue and only displays PageParams "is_AtypeName".
        /// RefreshControlsValue also hands PageParams "atypeFilter" to its selector under the key
        /// "CheckAssis".
        /// </summary>
        protected XWSelectorEdit edtAtype;
        #endregion
        #region mainGrid
        /// <summary>
        /// Bound to cdsGetRecordSet. Its columns are cleared and rebuilt by InitMainGrid on every
        /// refresh and again after a grid reset, so columns added elsewhere do not survive a
        /// refresh.
        /// </summary>
        protected XWGrid mainGrid;
        #endregion

        #region lblCondition
        /// <summary>
        /// lblCondition shows the query period as 期间：start--end. RefreshControlsValue writes it
        /// from PageParams "is_STime" and "is_ETime".
        /// </summary>
        protected Label lblCondition;
        protected Label lblTitle;
        #endregion
        #endregion
        #region variable
        // 证明是从什么情况进来的：进来的时候传进来的参数
        protected enum AccountType
        {
            AtGeneral,                      // 全部的辅助
            AtDetail, // 科目明细
        }

        /// <summary>
        /// Set through QueryMode, and it must be set before Initialize. InitComponent,
        /// InitComponentEvent, InitComponentValue, InitMainGrid and LoadData all branch on it. If
        /// it is never set it stays AtGeneral, the enum's first value.
        /// </summary>
        AccountType queryMode;
        // 证明是从什么情况进来的：进来的时候传进来的参数
        protected enum MtypeBaiscType
        {
            BasicEmployee, //职员
            BasicDepartment, //部门
            BasicCustomer, //客户
            BasicVendor //供应商
        }

        /// <summary>
        /// Set through MtypeMode before Initialize. It picks the first two letters of strMode, the
        /// basic-item subtotal label, the caption of the second query-type item and the caption of
        /// the fullname column. If it is never set it stays BasicEmployee, the enum's first value.
        /// </summary>
        MtypeBaiscType mtypeMode;
        // 证明是从什么情况进来的：进来的时候传进来的参数
        protected enum ViewType
        {
            VtTotal,        //金额式的
            VtQtyTotal,     //数量金额式的
            VtForeignTotal  //外币金额式
        }

        // 按什么查询?
        protected enum QueryType
        {
            /// <summary>
            /// QtMtype puts the project first: its column is leftmost, and the project is the outer
            /// group in both LoadData_MXM and LoadMX. QtBasic reverses this and puts the basic item
            /// first.
            /// </summary>
            QtMtype, //按辅助项查询
            QtBasic //按部门/职员/客户/供应商
        }

        private string accountYear;
        /// <summary>
        /// Rows handed to the grid. Each is a HashObject whose keys match the column DataFields.
        /// Each row also carries the flag "issubtotal" in detail mode or "issum" in general mode,
        /// and OnGridRowRendering reads these flags for shading.
        /// </summary>
        IList<HashObject> cdsGetRecordSet = new List<HashObject>();
        /// <summary>
        /// Holds PageParams "is_Direction" as text for the current load. DisposeMXMTotalData,
        /// DisposeMXTotalData and LoadMX compare it with directionFlag to choose 借 or 贷, and LoadMX
        /// also uses it to pick the closing-balance formula.
        /// </summary>
        private string is_Direction;
        /// <summary>
        /// Sent to Service.GetBeginData as "is_Mode" for every row in LoadMX. GetAccountTypeAndMode
        /// must therefore have updated it before LoadMX runs, and every refresh path calls it
        /// first.
        /// </summary>
        private string strMode;
        /// <summary>
        /// Label written on subtotal rows of the basic-item group, such as 部门小计 for departments.
        /// Project groups use subtotalFlag instead.
        /// </summary>
        private string strSubTotalName;

        protected MtypeBaiscType MtypeMode
        {
            get { return mtypeMode; }
            set { mtypeMode = value; }
        }

        // mode = 0：全部辅助类型，mode = 1 详细辅助类型
        protected AccountType QueryMode
        {
            get { return queryMode; }
            set { queryMode = value; }
        }

        #endregion

        /// <summary>
        /// Data fields listed here show a formatted zero such as "0.00" instead of a blank. All
        /// other number columns show nothing when the value is zero.
        /// </summary>
        protected List<string> displayZeroClumn = new List<string>();

        /// <summary>
        /// This stays false while a voucher window opened from this screen is still open, so a
        /// second click or double-click cannot open another one.
        /// </summary>
        private bool canLoadVoucher = true;
        
        #region methods
        public MtypeAccountParentAction()
        { }

        public MtypeAccountParentAction(TForm form)
            : base(form)
        { }

        /// <summary>
        /// The order matters. InitComponent fills the control fields, and InitComponentEvent and
        /// InitComponentValue then use those fields. InitComponentValue ends with the first grid
        /// build. No rows are loaded here. Within this class, data is loaded only by the drop-down
        /// change handlers, RefreshData and the summary dialog's handler.
        /// </summary>
        public override void Initialize()
        {
            // The zero-display list is filled before the grid is built so that the first render
            // already uses it.
            AddDisplayZeroClumns();
            base.Initialize();

            InitComponent();
            InitComponentEvent();
            InitComponentValue();
            mainGrid.AllowRefreshGrid = true;
        }

        /// <summary>
        /// Adds the period start and end to the print header. Both values are read from PageParams
        /// as strings, while RefreshControlsValue reads the same keys as DateTime and formats them
        /// for the label.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            AddMasterField("开始日期", PageParams.GetValue<string>("is_STime"), ref e);
            AddMasterField("结束日期", PageParams.GetValue<string>("is_ETime"), ref e);
        }

        /// <summary>
        /// 加载组件
        /// </summary>
        private void InitComponent()
        {
            // Close and help are looked up in both modes and then wired in InitComponentEvent
            // without a null test, so every form used with this class must contain both buttons.
            gbtnClose = Form.FindControl<CMToolButton>("gbtnClose");
            gbtnHelp = Form.FindControl<CMToolButton>("gbtnHelp");
            // Only the buttons of the current mode are looked up. InitComponentEvent repeats the
            // same mode test, so a form without these buttons is fine as long as the modes stay in
            // step.
            if (QueryMode == AccountType.AtGeneral)
            {
                gbtnAccountDetail = Form.FindControl<CMToolButton>("gbtnAccountDetail");
                gbtnQuery = Form.FindControl<CMToolButton>("gbtnQuery");
            }
            else
            {
                gbtnViewVoucher = Form.FindControl<CMToolButton>("gbtnViewVoucher");
                gbtnSummery = Form.FindControl<CMToolButton>("gbtnSummery");
            }
            //查询方式
            edtQueryType = Form.FindControl<DropDownEdit>("edtQueryType");
            // Like edtQueryType, the controls edtViewType, edtAtype, mainGrid and lblCondition are
            // used later without a null test, so the form must provide each of them under these
            // exact names.
            edtViewType = Form.FindControl<DropDownEdit>("edtViewType");
            edtAtype = Form.FindControl<XWSelectorEdit>("edtAtype");

            mainGrid = Form.FindControl<XWGrid>("mainGrid");

            lblCondition = Form.FindControl<Label>("lblCondition");
            lblTitle = Form.FindControl<Label>("lblTitle");
            //
            if (edtQueryType != null)
            {
                edtQueryType.DropDownStyle = DropDownStyle.DropDownList;
            }
            if (edtViewType != null)
            {
                edtViewType.DropDownStyle = DropDownStyle.DropDownList;
            }
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        private void InitComponentEvent()
        {
            // Handlers are added with +=, so this method must run only once per instance. A second
            // call would make each click, change and rendering handler run twice.
            gbtnClose.Click += BtnClose_Click;
            gbtnHelp.Click += BtnHelp_Click;

            // The voucher and summary buttons get handlers only in detail mode, matching the
            // lookup in InitComponent. In general mode, this class attaches no handler to the
            // gbtnAccountDetail and gbtnQuery fields assigned there; they are protected, so a
            // derived class can wire them.
            if (QueryMode == AccountType.AtDetail)
            {
                gbtnViewVoucher.Click += BtnViewVoucher_Click;
                gbtnSummery.Click += BtnSummery_Click;
            }
            edtQueryType.Change += OnQueryType_Change;
            edtViewType.Change += OnViewType_Change;
            // The grid handlers shade subtotal rows, colour negative cells, rebuild columns after
            // a reset and open a voucher on double-click.
            mainGrid.RowRendering += OnGridRowRendering;
            mainGrid.CellRendering += OnCellRendering;
            mainGrid.AfterReset += GridAfterReset;
            mainGrid.RowDoubleClick += OnGridRowDoubleClick;
        }

        /// <summary>
        /// 加载控件数据内容
        /// </summary>
        private void InitComponentValue()
        {
            // The server context entry "accountYear" must exist, because calling ToString on it
            // would otherwise throw.
            accountYear = ((object)ServerContext["accountYear"]).ToString();
            // The list is cleared first, so a repeated call does not duplicate items. The
            // money-only and quantity-and-money views are always offered, and the foreign view is
            // added only when the system option check below passes.
            edtViewType.Items.Clear();
            edtViewType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "金额式", Value = ViewType.VtTotal });
            edtViewType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "数量金额式", Value = ViewType.VtQtyTotal });

            //如果打开了外币核算的系统选项，则显示外币类型数据
            if (GlobalStaticParams.CheckSysCon(88))
                edtViewType.Items.Add(new Galbenia.Windows.Controls.ListItem {Text = "外币金额式", Value = ViewType.VtForeignTotal});

            // A missing "DisplayMode" becomes an empty string, which falls through to the
            // money-only view.
            var displayMode = PageParams.GetValue<string>("DisplayMode","");
            // The match is exact and by text. 数量金额式 selects the quantity view, 外币金额式 the foreign
            // view, and any other text, including an empty string, selects money only.
            if (displayMode.Equals("数量金额式"))
                edtViewType.Value = ViewType.VtQtyTotal;
            else if (displayMode.Equals("外币金额式"))
                edtViewType.Value = ViewType.VtForeignTotal;
            else
                edtViewType.Value = ViewType.VtTotal;
            
            // The first query-type item is always 按项目查 (QtMtype). For each of the four
            // MtypeBaiscType values, the switch below adds a QtBasic item with its own caption, so
            // the list ends up with two entries.
            edtQueryType.Items.Clear();
            edtQueryType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "按项目查", Value = QueryType.QtMtype});

            // strMode receives a four-letter code here. Its first two letters are kept by
            // GetAccountTypeAndMode, and its last two are rewritten there on every refresh.
            switch (MtypeMode)
            {
                // Each case sets the same three things for one basic type: the two-letter strMode
                // prefix, the basic-item subtotal label and the caption of the QtBasic item.
                case MtypeBaiscType.BasicDepartment:
                    strMode = "MDMX";
                    strSubTotalName = "部门小计";
                    edtQueryType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "按部门查", Value = QueryType.QtBasic });
                    break;
                case MtypeBaiscType.BasicEmployee:
                    strMode = "MEMX";
                    strSubTotalName = "职员小计";
                    edtQueryType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "按职员查", Value = QueryType.QtBasic });
                    break;
                case MtypeBaiscType.BasicCustomer:
                    strMode = "MCMX";
                    strSubTotalName = "客户小计";
                    edtQueryType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "按客户查", Value = QueryType.QtBasic });
                    break;
                case MtypeBaiscType.BasicVendor:
                    strMode = "MSMX";
                    strSubTotalName = "供应商小计";
                    edtQueryType.Items.Add(new Galbenia.Windows.Controls.ListItem { Text = "按供应商查", Value = QueryType.QtBasic });
                    break;
            }

            // On this screen the account selector only displays a value; RefreshControlsValue sets
            // it from PageParams.
            edtAtype.IsEnabled = false;
            // In detail mode, PageParams "queryType" must hold a QueryType value, because the cast
            // here is unchecked. The general mode always starts grouped by project.
            edtQueryType.Value = QueryMode == AccountType.AtGeneral ? QueryType.QtMtype : (QueryType)PageParams["queryType"];

            // This is the first grid build. It needs strMode and the query-type items set above.
            RefreshControlsValue();
        }

        /// <summary>
        /// 刷新grid
        /// </summary>
        protected void InitMainGrid()
        {
            // Columns and bands are discarded and rebuilt on each call. Number-column display
            // handlers therefore have to be attached again afterwards, which is done by
            // SetNumberColumnEvent.
            var viewType = (ViewType)edtViewType.Value;
            // Bands from a previous quantity or foreign view are removed together with the plain
            // columns, so the new view starts from an empty grid.
            mainGrid.Columns.Clear();
            mainGrid.RemoveBands();

            // Caption for the fullname column. Each of the four basic types has its own caption,
            // so for any defined MtypeMode the caption is not left empty.
            var strMtypeName = string.Empty;
            switch (MtypeMode)
            {
                case MtypeBaiscType.BasicVendor:
                    strMtypeName = "供应商名称";
                    break;
                case MtypeBaiscType.BasicCustomer:
                    strMtypeName = "客户名称";
                    break;
                case MtypeBaiscType.BasicDepartment:
                    strMtypeName = "部门名称";
                    break;
                case MtypeBaiscType.BasicEmployee:
                    strMtypeName = "职员名称";
                    break;
            }

            // Date, voucher number and summary columns exist only in detail mode. The
            // opening-balance columns exist only in general mode.
            if (QueryMode == AccountType.AtDetail)
            {
                // 月 and 日 are hidden on screen but exported to the report. LoadData_MXM fills them
                // from the date text, and leaves them empty on rows without a date and on
                // subtotals.
                mainGrid.Columns.Add(new TextColumn { DataField = "date", Caption = "日期" });
                mainGrid.Columns.Add(new TextColumn { DataField = "month", Caption = "月", ReportField = "月", IsVisible = false, ReportVisible = true });
                mainGrid.Columns.Add(new TextColumn { DataField = "day", Caption = "日", ReportField = "日", IsVisible = false, ReportVisible = true });
                // accountno comes from the service field "number" and is left empty on subtotal
                // rows.
                mainGrid.Columns.Add(new TextColumn { DataField = "accountno", Caption = "凭证号数" });
            }

            // 按什么查询
            if ((QueryType)edtQueryType.Value == QueryType.QtBasic)
            {
                // The column of the outer grouping key comes first: the basic item for QtBasic,
                // the project for QtMtype. This matches how both loaders nest their subtotal rows.
                mainGrid.Columns.Add(new TextColumn { DataField = "fullname", Caption = strMtypeName });
                mainGrid.Columns.Add(new TextColumn { DataField = "mfullname", Caption = "项目名称" });
            }
            else
            {
                mainGrid.Columns.Add(new TextColumn { DataField = "mfullname", Caption = "项目名称" });
                mainGrid.Columns.Add(new TextColumn { DataField = "fullname", Caption = strMtypeName});
            }

           
            //要输出的字段名字参照列的caption, 但如果你的需要导出到报表的字段名字和界面显示不同，可以使用ReportField

            //设置输出的字段，
            //设置col对象的ReportField属性，就是说输出到报表列名，用这个如reportField属性代替显示的caption

            if (QueryMode == AccountType.AtDetail)
                mainGrid.Columns.Add(new TextColumn { DataField = "summary", Caption = "摘要" });
            else
                mainGrid.Columns.Add(new TextColumn { DataField = "qcdirection", Caption = "方向", ReportField = "期初方向" });

             // Money view: one amount per side. Detail mode builds no opening column, because its
             // rows carry a running balance and no qctotal.
             if (viewType == ViewType.VtTotal)
            {
                if (QueryMode != AccountType.AtDetail)
                    mainGrid.Columns.Add(new XWNumberColumn { DataField = "qctotal", Caption = "期初金额", DecimalDigits = 2 });
                // Debit and credit amounts show as blank when zero. DoGetDisplayText blanks them
                // as well, because they are not in displayZeroClumn.
                mainGrid.Columns.Add(new XWNumberColumn { DataField = "debittotal", Caption = "借方", DisplayEmptyForZero = true, DecimalDigits = 2 });
                mainGrid.Columns.Add(new XWNumberColumn { DataField = "lendtotal", Caption = "贷方", DisplayEmptyForZero = true, DecimalDigits = 2 });
                // The report field is 方向 in detail mode and 余额方向 in general mode, where the
                // opening direction is already exported as 期初方向.
                mainGrid.Columns.Add(new TextColumn
                                         {
                                             DataField = "direction",
                                             Caption = "方向",
                                             ReportField = QueryMode == AccountType.AtDetail ? "方向" :"余额方向"
                                         });
                // endtotal holds the absolute balance in both loaders, and the direction column
                // carries which side it is on.
                mainGrid.Columns.Add(new XWNumberColumn { DataField = "endtotal", Caption = "余额", DecimalDigits = 2 });
            }
            else if (viewType == ViewType.VtQtyTotal)
            {
                //用以控制数量金额式时的分隔符
                if (QueryMode!=AccountType.AtDetail)
                {
                    // Opening band for the quantity view, built only in general mode because only
                    // LoadMX fills qcqty and qcprice. Quantity and price use four decimals and the
                    // amount two, and DoGetDisplayText formats each value by its column's
                    // DecimalDigits.
                    var tmpC = new Column { Caption = "期初" };
                    // Setting Parent attaches the column to the band tmpC. The new object needs no
                    // other reference.
                    new XWNumberColumn
                        {
                            DataField = "qcqty",
                            Caption = "数量",
                            ReportField = "期初数量",
                            DisplayThousandSeperator = true,
                            DecimalDigits = 4,
                            Parent = tmpC
                        };
                    new XWNumberColumn
                        {
                            DataField = "qcprice",
                            Caption = "单价",
                            ReportField = "期初单价",
                            DisplayThousandSeperator = true,
                            DecimalDigits = 4,
                            Parent = tmpC
                        };
                    new XWNumberColumn
                        {
                            DataField = "qctotal",
                            Caption = "金额",
                            ReportField = "期初金额",
                            DecimalDigits = 2,
                            Parent = tmpC
                        };
                    mainGrid.Columns.Add(tmpC);
                }

                // Debit band with quantity and amount but no price. In detail mode it is the first
                // numeric band, because the opening band is skipped there.
                var tmpC1 = new Column { Caption = "借方" };
                new XWNumberColumn
                    {
                        DataField = "debitqty",
                        Caption = "数量",
                        ReportField = "借方数量",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 4,
                        Parent = tmpC1
                    };
                new XWNumberColumn
                    {
                        DataField = "debittotal",
                        Caption = "金额",
                        ReportField = "借方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = tmpC1
                    };
                mainGrid.Columns.Add(tmpC1);
                // Credit band, built the same way as the debit band, with zero values left blank.
                var tmpC2 = new Column { Caption = "贷方" };
                new XWNumberColumn
                    {
                        DataField = "lendqty",
                        Caption = "数量",
                        ReportField = "贷方数量",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 4,
                        Parent = tmpC2
                    };
                new XWNumberColumn
                    {
                        DataField = "lendtotal",
                        Caption = "金额",
                        ReportField = "贷方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = tmpC2
                    };
                mainGrid.Columns.Add(tmpC2);
                // As in the money view, the direction column sits between the movement bands and
                // the balance band.
                mainGrid.Columns.Add(new TextColumn
                                         {
                                             DataField = "direction",
                                             Caption = "方向",
                                             ReportField = QueryMode == AccountType.AtDetail ? "方向" : "余额方向"
                                         });
                // Balance band with quantity, price and amount. endprice comes from
                // AccountCommon.GetAtypeQtyPrice in DisposeMXMTotalData or DisposeMXTotalData, and
                // it is 0 when the balance amount is zero.
                var tmpC3 = new Column { Caption = "余额" };
                new XWNumberColumn
                    {
                        DataField = "endqty",
                        Caption = "数量",
                        ReportField = "余额数量",
                        DecimalDigits = 4,
                        Parent = tmpC3
                    };
                new XWNumberColumn
                    {
                        DataField = "endprice",
                        Caption = "单价",
                        ReportField = "余额单价",
                        DecimalDigits = 4,
                        Parent = tmpC3
                    };
                new XWNumberColumn
                    {
                        DataField = "endtotal",
                        Caption = "金额",
                        ReportField = "余额金额",
                        DecimalDigits = 2,
                        Parent = tmpC3
                    };
                mainGrid.Columns.Add(tmpC3);
            }
            else if (viewType == ViewType.VtForeignTotal)
            {
                if (QueryMode != AccountType.AtDetail)
                {
                    // The foreign view has no quantity or price. Each band pairs a foreign value
                    // (the …outmoney fields) with the local amount, and both use two decimals.
                    var tmpC = new Column {Caption = "期初"};
                    new XWNumberColumn
                        {
                            DataField = "qcoutmoney",
                            Caption = "外币",
                            ReportField = "期初外币",
                            DecimalDigits = 2,
                            Parent = tmpC
                        };
                    new XWNumberColumn
                        {
                            DataField = "qctotal",
                            Caption = "金额",
                            ReportField = "期初金额",
                            DecimalDigits = 2,
                            Parent = tmpC
                        };
                    mainGrid.Columns.Add(tmpC);
                }

                var tmpC1 = new Column { Caption = "借方" };
                new XWNumberColumn
                    {
                        DataField = "debitoutmoney",
                        Caption = "外币",
                        ReportField = "借方外币",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = tmpC1
                    };
                new XWNumberColumn
                    {
                        DataField = "debittotal",
                        Caption = "金额",
                        ReportField = "借方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = tmpC1
                    };
                mainGrid.Columns.Add(tmpC1);
                var tmpC2 = new Column { Caption = "贷方" };
                new XWNumberColumn
                    {
                        DataField = "lendoutmoney",
                        Caption = "外币",
                        ReportField = "贷方外币",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = tmpC2
                    };
                new XWNumberColumn
                    {
                        DataField = "lendtotal",
                        Caption = "金额",
                        ReportField = "贷方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = tmpC2
                    };
                mainGrid.Columns.Add(tmpC2);
                mainGrid.Columns.Add(new TextColumn
                                         {
                                             DataField = "direction",
                                             Caption = "方向",
                                             ReportField = QueryMode == AccountType.AtDetail ? "方向" : "余额方向"
                                         });
                // The foreign and local balances are both stored as absolute values. Their side is
                // given by the direction column, which is decided from the local amount only.
                var tmpC3 = new Column { Caption = "余额" };
                new XWNumberColumn
                    {
                        DataField = "endoutmoney",
                        Caption = "外币",
                        ReportField = "余额外币",
                        DecimalDigits = 2,
                        Parent = tmpC3
                    };
                new XWNumberColumn
                    {
                        DataField = "endtotal",
                        Caption = "金额",
                        ReportField = "余额金额",
                        DecimalDigits = 2,
                        Parent = tmpC3
                    };
                mainGrid.Columns.Add(tmpC3);
            }

        }

        /// <summary>
        /// 找出科目方向以及Mode
        /// </summary>
        private void GetAccountTypeAndMode()
        {
            // The code keeps the first two letters of strMode and sets the suffix "MX" for
            // grouping by project or "XM" otherwise. For example, "MDMX" becomes "MDXM" when
            // grouping by department. strMode must already hold at least two characters.
            strMode = ((int)((QueryType)edtQueryType.Value) == (int)QueryType.QtMtype) ? string.Format("{0}MX", strMode.Substring(0, 2)) : string.Format("{0}XM", strMode.Substring(0,2));
            //加载凭证明细账
            if (QueryMode == AccountType.AtDetail)
                PageParams["is_AccountType"] = (int)((QueryType)edtQueryType.Value) == (int)QueryType.QtMtype ? "MXM" : "XMM";
            else
                PageParams["is_AccountType"] = (int)((QueryType)edtQueryType.Value) == (int)QueryType.QtMtype ? "MX" : "XM";
        }

        /// <summary>
        /// 按科目查询 or 按项目查询 时响应的事件
        /// </summary>
        private void OnQueryType_Change(object sender, EventArgs e)
        {
            // The order is fixed: mode codes first, then columns, then display handlers for the
            // new columns, then data.
            GetAccountTypeAndMode();
            InitMainGrid();
            SetNumberColumnEvent();
            LoadData();
        }

        /// <summary>
        /// 刷新EDIT的值
        /// </summary>
        private void OnViewType_Change(object sender, EventArgs e)
        {
            // Runs the same sequence as OnQueryType_Change. GetAccountTypeAndMode re-reads the
            // query type, so strMode and "is_AccountType" come out the same as before when only
            // the view changes.
            GetAccountTypeAndMode();
            InitMainGrid();
            SetNumberColumnEvent();
            LoadData();
        }

        /// <summary>
        /// Virtual, so a derived screen can extend the refresh. It runs the same four steps as the
        /// drop-down handlers.
        /// </summary>
        protected virtual void RefreshData()
        {
            GetAccountTypeAndMode();
            InitMainGrid();
            SetNumberColumnEvent();
            LoadData();
        }

        /// <summary>
        /// 汇总设置
        /// </summary>
        private void BtnSummery_Click(object sender, EventArgs e)
        {
            // A new SummaryAction is created on each click and receives the current "is_SummFlat"
            // from this screen's PageParams before its form is shown.
            var summary = new SummaryAction();
            summary.PageParams["is_SummFlat"] = PageParams.GetValue<string>("is_SummFlat");
            // The dialog result is read back through PageParams "is_SummFlat". A refresh then
            // rebuilds the grid and reloads the data.
            summary.Form.ShowModal();
            summary.Form.Ok += (sender1, e1) =>
            {
                PageParams["is_SummFlat"] = summary.PageParams.GetValue<string>("is_SummFlat");
                RefreshControlsValue();
                LoadData();
            };
        }

        /// <summary>
        /// 阅览凭证
        /// </summary>
        private void BtnViewVoucher_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected.
            if (mainGrid.SelectedRowData == null) return;
            var lnVchcode = mainGrid.SelectedRowData.GetValue<int>("vchcode", 0);

            // Subtotal and total rows are built with vchcode 0, so they are refused here along
            // with rows that have no voucher.
            UIUtils.CheckError(lnVchcode == 0, "请将光标移动到有发生的数据行上，再调阅凭证。");

            // Only one voucher window at a time. The flag is cleared in the close callback.
            if (!canLoadVoucher) return;
            // The flag is set before LoadVoucher is called, so a second click during loading is
            // ignored.
            canLoadVoucher = false;
            ClientCommonLibrary.Common.CommonFunc.LoadVoucher(lnVchcode, false, false, true, (voucherForm, closedArgs) =>
            {
                canLoadVoucher = true;
            });
        }

        private void OnGridRowDoubleClick(object sender, EventArgs e)
        {
            // Double-click opens a voucher only in detail mode. Summary rows have no vchcode.
            if (QueryMode == AccountType.AtDetail)
                BtnViewVoucher_Click(sender, e);
        }

        /// <summary>
        /// 帮助按钮
        /// </summary>
        private void BtnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help page for this report by its topic path.
            AppUtils.ExecHelp("账务报表/辅助账查询", false);
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 用以修改行背景色
        /// </summary>
        private void OnGridRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            // Rows that are not HashObjects, including null rows, are drawn white.
            var RowData = e.RowData as HashObject;
            if (RowData == null)
            {
                e.BackColor = "white";
                return;
            }

            // Both subtotal rows ("issubtotal", detail mode) and total rows ("issum", summary
            // mode) get the shaded background.
            var isBold = RowData.GetValue<bool>("issum", false) || RowData.GetValue<bool>("issubtotal", false);
            // In the shown code issum is set only by DisposeMXTotalData and issubtotal only by
            // DisposeMXMTotalData, so each row carries one of the two keys. The default false
            // covers the key that is absent.
            e.BackColor = isBold ? "DBE8EE" : "white";
        }

        /// <summary>
        /// Only number columns are checked. Text columns, including the direction column, keep
        /// their default colour.
        /// </summary>
        private void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            if (e.RowData == null) return;
            if (e.Column is XWNumberColumn)
            {
                var rowDataHash = e.RowData as IHashObject;
                // Negative numbers are shown in red. DoGetDisplayText prints their absolute value,
                // so the colour is the only sign marker.
                if (rowDataHash.GetValue<decimal>(e.Column.DataField) < 0)
                    e.TextColor = "red";
            }
        }

        /// <summary>
        /// 刷新控件内容
        /// </summary>
        protected void RefreshControlsValue()
        {

            // Dates are shown as year.month.day with dots. PageParams must hold values that
            // convert to DateTime under these keys.
            var dtSTime = PageParams.GetValue<DateTime>("is_STime").ToString("yyyy.MM.dd");
            var dtEtime = PageParams.GetValue<DateTime>("is_ETime").ToString("yyyy.MM.dd");
            lblCondition.Text = string.Format("期间：{0}--{1}", dtSTime, dtEtime);
            //
            edtAtype.Value = PageParams["is_AtypeName"];
            // PageParams "atypeFilter" must be present, because ToString is called on it directly.
            edtAtype.SelectorPageParams["CheckAssis"] = PageParams["atypeFilter"].ToString();
            // The grid is rebuilt but not reloaded. Callers that need rows call LoadData
            // afterwards, as the summary handler does after calling this method.
            GetAccountTypeAndMode();
            InitMainGrid();
            SetNumberColumnEvent();
        }

        /// <summary>
        /// lMode 0 returns the direction text, lMode 1 returns the absolute amount, and lMode 2
        /// returns the absolute quantity. For example, dTotal -50 with lMode 1 gives "50" and with
        /// lMode 0 gives 借 when aDirect is not "D". A zero amount gives 平 only for lMode 0; any
        /// other lMode gives an empty string.
        /// </summary>
        private string GetAtypeDirect(string aDirect, int lMode, double dQty, double dTotal)
        {
            // aDirect must not be null, because ToUpper is called on it. The match with "D"
            // ignores case, unlike the directionFlag tests elsewhere, which compare against "d"
            // exactly.
            var bDirectLend = aDirect.ToUpper() == "D";
            //金额为零
            if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(dTotal))
            {
                if (lMode == 0)
                    return directionEqual;
                else
                    return string.Empty;
            }

            //正数
            if (dTotal > 0.0)
            {
                // For a positive amount, "D" gives 借 and any other value gives 贷. Modes 1 and 2
                // return the value in the default double format, so 12.5 gives "12.5".
                switch (lMode)
                {
                    case 0:
                        return bDirectLend ? directionLend : directionDebt;
                    case 1:
                        return dTotal.ToString();
                    case 2:
                        return dQty.ToString();
                }
            }
            else
            {
                switch (lMode)
                {
                    case 0:
                        return bDirectLend ? directionDebt : directionLend;
                    case 1:
                        return ((-dTotal)).ToString();
                    case 2:
                        return (-dQty).ToString();
                }
            }
            // Reached only for an lMode other than 0, 1 or 2 with a non-zero amount.
            return string.Empty;
        }

        /// <summary>
        /// 得到前一天的日期
        /// </summary>
        /// <param name="szDate"></param>
        /// <returns></returns>
        private string GetLastDateTime(string szDate)
        {
            // DateTime.Parse uses the current culture. Any text it rejects, including null or
            // empty, makes this method return an empty string, and LoadMX passes that on as
            // "as_EndDate". The result uses dashes, so for the first day of a month it gives the
            // last day of the previous month.
            try
            {
                var dtTemp = DateTime.Parse(szDate);
                dtTemp = dtTemp.AddDays(-1);
                return dtTemp.ToString("yyyy-MM-dd");
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 载入数据
        /// </summary>
        protected void LoadData()
        {
            // is_Direction is read again on every load, so changing PageParams "is_Direction"
            // between loads changes every direction and sign on the next load.
            is_Direction = PageParams["is_Direction"].ToString();
            // The list is cleared and refilled. Both loaders only append rows.
            cdsGetRecordSet.Clear();

            // Detail mode reads voucher lines. General mode reads summary rows and makes one
            // opening-balance call per row, so general loads cost one extra service call per row.
            if (QueryMode == AccountType.AtDetail)
                LoadData_MXM();
            else
                LoadMX();
            // The same list instance is handed back to the grid on each load.
            mainGrid.DataSource = cdsGetRecordSet as IList;
        }

        /// <summary>
        /// 加载凭证明细账数据
        /// </summary>
        private void DisposeMXMTotalData(IHashObject appendData, IHashObject data)
        {
            // Copies the display fields from a source row into a fresh row. It then turns the
            // signed balance in varTotal into a direction plus absolute values. Data rows,
            // subtotals and the 合计 row all pass through here.
            appendData["issubtotal"] = data.GetValue<bool>("issubtotal");
            appendData["date"] = data.GetValue<string>("date");
            appendData["month"] = data.GetValue<string>("month");
            appendData["day"] = data.GetValue<string>("day");
            appendData["accountno"] = data.GetValue<string>("accountno");
            appendData["mfullname"] = data.GetValue<string>("mfullname");
            appendData["fullname"] = data.GetValue<string>("fullname");

            // Rows without vchcode get "0". This covers every subtotal and the 合计 row built in
            // LoadData_MXM, so the voucher button and double-click refuse them.
            appendData["vchcode"] = data.GetValue<string>("vchcode", "0");
            appendData["summary"] = data.GetValue<string>("summary");
            appendData["debitqty"] = data.GetValue<double>("debitqty");
            appendData["lendqty"] = data.GetValue<double>("lendqty");
            appendData["debittotal"] = data.GetValue<double>("debittotal");
            appendData["debitoutmoney"] = data.GetValue<double>("debitoutmoney");
            appendData["lendtotal"] = data.GetValue<double>("lendtotal");
            appendData["lendoutmoney"] = data.GetValue<double>("lendoutmoney");
            
            // varQty, varTotal and varWTotal are signed debit-minus-credit balances supplied by
            // LoadData_MXM: running values for data rows and group sums for subtotals.
            var varQty = data.GetValue<double>("varQty");
            var varTotal = data.GetValue<double>("varTotal");
            var varWTotal = data.GetValue<double>("varWTotal");

            // Here the direction depends only on the sign of varTotal: positive gives 借 and
            // negative gives 贷, whatever is_Direction holds. For example, varTotal -70 gives 贷 and
            // endtotal 70. is_Direction matters only in this zero branch.
            if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(varTotal))
            {
                appendData["direction"] = directionEqual;
                // With a zero amount, quantity and foreign values keep their sign when
                // is_Direction is "d" and are negated otherwise. Price and amount are set to 0.
                appendData["endqty"] = is_Direction == directionFlag ? varQty : -varQty;
                appendData["endprice"] = 0;
                appendData["endtotal"] = 0;
                appendData["endoutmoney"] = is_Direction == directionFlag ? varWTotal : -varWTotal;
            }
            else if (varTotal > 0)
            {
                appendData["direction"] = directionLend;
                appendData["endqty"] = varQty;
                // The price uses the absolute quantity, so a negative quantity with a positive
                // amount still yields a positive price.
                appendData["endprice"] = AccountCommon.GetAtypeQtyPrice(Math.Abs(varQty), varTotal);
                appendData["endtotal"] = varTotal;
                appendData["endoutmoney"] = varWTotal;
            }
            else
            {
                appendData["direction"] = directionDebt;
                // All three balances are negated together, so the row shows positive figures on
                // the 贷 side.
                appendData["endqty"] = -varQty;
                appendData["endprice"] = AccountCommon.GetAtypeQtyPrice(Math.Abs(varQty), -varTotal);
                appendData["endtotal"] = -varTotal;
                appendData["endoutmoney"] = -varWTotal;
            }
        }

        /// <summary>
        /// Expects the service rows ordered by both grouping keys. A subtotal is emitted at each
        /// key change, then after the last row come the inner subtotal, the outer subtotal and one
        /// 合计 row. These three closing rows appear even when the service returns no rows.
        /// </summary>
        private void LoadData_MXM()
        {
            // strSubName and strSubCode hold the current row's "mname" and "xname". strMem and
            // strMemNo hold the current group's mtypeid and xtypeid. strMemName and strXName hold
            // the previous row's names for subtotal labels.
            var strSubCode = string.Empty;
            var strSubName = string.Empty;
            var strMem = string.Empty;
            var strMemNo = string.Empty;
            var strMemName = string.Empty;
            var strXName = string.Empty;
            var strMTypeId = string.Empty;
            var strXTypeId = string.Empty;
            var strVchCode = string.Empty;
            var strDate = string.Empty;
            var strSummary = string.Empty;
            var strNumber = string.Empty;
            double dTotal = 0,
                    dQty = 0,
                    dWTotal = 0;

            double dlTotal = 0,
                   dlQty = 0,
                   dlWTotal = 0;

            double dSubTotal_jifangtotal = 0, //小计借方
                  dSubTotal_jifangqty = 0,
                  dSubTotal_jifangWTotal = 0,
                  dSubTotal_daifangtotal = 0, //小计贷方
                  dSubTotal_daifangqty = 0,
                  dSubTotal_daifangWTotal = 0,

                  dSubTotal_varqty = 0,      // 小计余额
                  dSubTotal_vartotal = 0,
                  dSubTotal_varWTotal = 0;

            // dTotal_qc* is the running balance shown on each data row. dTotal_* sums one
            // basic-item group, dSubTotal_* sums one project group, and dSum_* sums everything for
            // the 合计 row. The same names apply whichever grouping order is chosen.
            var dTotal_qctotal = 0.0;      //当前余额
            var dTotal_qcqty = 0.0;
            var dTotal_qcWTotal = 0.0;
            var dTotal_jifangtotal = 0.0;      //基础资料小计
            var dTotal_jifangqty = 0.0;
            var dTotal_jifangWTotal = 0.0;
            var dTotal_daifangtotal = 0.0;
            var dTotal_daifangqty = 0.0;
            var dTotal_daifangWTotal = 0.0;

            var dTotal_varqty = 0.0;
            var dTotal_vartotal = 0.0;
            var dTotal_varWTotal = 0.0;

            var dSum_jifangtotal = 0.0;      //合计数据
            var dSum_jifangqty = 0.0;
            var dSum_jifangWTotal = 0.0;
            var dSum_daifangtotal = 0.0;
            var dSum_daifangqty = 0.0;
            var dSum_daifangWTotal = 0.0;

            var dSum_varqty = 0.0;
            var dSum_vartotal = 0.0;
            var dSum_varWTotal = 0.0;

            // jifangHashObject is replaced before each append, so each row added to the list is a
            // separate object.
            var jifangHashObject = new HashObject();
            var cbb = false;

            // cbb true means grouping by project, with the basic item inside it. cbb false means
            // the basic item is outer and the project is inner.
            cbb = (QueryType)edtQueryType.Value == QueryType.QtMtype;
            // Example with project grouping and rows in the order P1/A debit 100, P1/A credit 30,
            // P1/B debit 50, P2/A debit 20, all with vouchers. The output is 100, 70, an A
            // subtotal (借 70), 50, a B subtotal (借 50), a P1 subtotal (debit 150, credit 30, 借
            // 120), 20, then the closing A subtotal 20, the P2 subtotal 20 and 合计 (debit 170,
            // credit 30, 借 140).
            var recordSet = Service.GetAccountBook(PageParams);
            foreach (HashObject rsData in recordSet)
            {
                if (rsData == null) continue;

                // mname fills the 项目名称 column and xname fills the basic-type column.
                strSubName = rsData.GetValue<string>("mname");
                strSubCode = rsData.GetValue<string>("xname");
                strMTypeId = rsData.GetValue<string>("mtypeid");
                strXTypeId = rsData.GetValue<string>("xtypeid");
                strVchCode = rsData.GetValue<string>("vchcode");
                strDate = rsData.GetValue<string>("date");
                strSummary = rsData.GetValue<string>("summary");
                strNumber = rsData.GetValue<string>("number");
                // The debit fields are debittotal, debitqty and wdebittotal, and the credit fields
                // are lendtotal, lendqty and wlendtotal. The w… values feed the foreign columns.
                dTotal = rsData.GetValue<double>("debittotal");
                dQty = rsData.GetValue<double>("debitqty");
                dWTotal = rsData.GetValue<double>("wdebittotal");

                dlTotal = rsData.GetValue<double>("lendtotal");
                dlQty = rsData.GetValue<double>("lendqty");
                dlWTotal = rsData.GetValue<double>("wlendtotal");

                // The first row seeds the group keys, so no empty subtotal is emitted before it.
                if (recordSet.IndexOf(rsData) == 0)
                {
                    strMem = strMTypeId;
                    strMemNo = strXTypeId;
                    strMemName = strSubName;
                    strXName = strSubCode;
                }

                //小计
                if (strMemNo != strXTypeId || strMem != strMTypeId)
                {
                    // Only the inner key is advanced here. The outer key is compared and advanced
                    // in the block below, which therefore still sees the change and writes its own
                    // subtotal after this one.
                    if (cbb)
                        strMemNo = strXTypeId;
                    else
                        strMem = strMTypeId;

                    jifangHashObject = new HashObject();
                    var subtotalHashObject = new HashObject();
                    subtotalHashObject["issubtotal"] = true;
                    subtotalHashObject["date"] = string.Empty;
                    subtotalHashObject["month"] = string.Empty;
                    subtotalHashObject["day"] = string.Empty;
                    subtotalHashObject["accountno"] = string.Empty;
                    subtotalHashObject["mfullname"] = strMemName;
                    subtotalHashObject["fullname"] = strXName;
                    // With project grouping the inner group is the basic item, so its subtotal
                    // uses dTotal_* and strSubTotalName. Otherwise the inner group is the project,
                    // which uses dSubTotal_* and 项目小计.
                    if (cbb)
                    {
                        subtotalHashObject["summary"] = strSubTotalName;
                        subtotalHashObject["debitqty"] = dTotal_jifangqty;
                        subtotalHashObject["lendqty"] = dTotal_daifangqty;
                        subtotalHashObject["debittotal"] = dTotal_jifangtotal;
                        subtotalHashObject["debitoutmoney"] = dTotal_jifangWTotal;
                        subtotalHashObject["lendtotal"] = dTotal_daifangtotal;
                        subtotalHashObject["lendoutmoney"] = dTotal_daifangWTotal;
                        subtotalHashObject["varQty"] = dTotal_varqty;
                        subtotalHashObject["varTotal"] = dTotal_vartotal;
                        subtotalHashObject["varWTotal"] = dTotal_varWTotal;
                    }
                    else
                    {
                        subtotalHashObject["summary"] = subtotalFlag;
                        subtotalHashObject["debitqty"] = dSubTotal_jifangqty;
                        subtotalHashObject["lendqty"] = dSubTotal_daifangqty;
                        subtotalHashObject["debittotal"] = dSubTotal_jifangtotal;
                        subtotalHashObject["debitoutmoney"] = dSubTotal_jifangWTotal;
                        subtotalHashObject["lendtotal"] = dSubTotal_daifangtotal;
                        subtotalHashObject["lendoutmoney"] = dSubTotal_daifangWTotal;
                        subtotalHashObject["varQty"] = dSubTotal_varqty;
                        subtotalHashObject["varTotal"] = dSubTotal_vartotal;
                        subtotalHashObject["varWTotal"] = dSubTotal_varWTotal;
                    }
                    DisposeMXMTotalData(jifangHashObject, subtotalHashObject);
                    cdsGetRecordSet.Add(jifangHashObject);

                    // Only the inner accumulator set is reset. The outer set keeps growing until
                    // the outer subtotal is written.
                    if (cbb)
                    {
                        dTotal_jifangtotal = 0.0;
                        dTotal_jifangqty = 0.0;
                        dTotal_jifangWTotal = 0.0;
                        dTotal_daifangtotal = 0.0;
                        dTotal_daifangqty = 0.0;
                        dTotal_daifangWTotal = 0.0;

                        dTotal_varqty = 0.0;
                        dTotal_vartotal = 0.0;
                        dTotal_varWTotal = 0.0;
                    }
                    else
                    {
                        dSubTotal_jifangtotal = 0.0;
                        dSubTotal_jifangqty = 0.0;
                        dSubTotal_jifangWTotal = 0.0;
                        dSubTotal_daifangtotal = 0.0;
                        dSubTotal_daifangqty = 0.0;
                        dSubTotal_daifangWTotal = 0.0;

                        dSubTotal_varqty = 0.0;
                        dSubTotal_vartotal = 0.0;
                        dSubTotal_varWTotal = 0.0;
                    }

                    // The running balance restarts with each inner group, so each group's balance
                    // column starts from its own first row.
                    dTotal_qctotal = 0.0;
                    dTotal_qcqty = 0.0;
                    dTotal_qcWTotal = 0.0;
                }

                //按辅助项查询时
                if (cbb)
                {
                    // The outer group changed, so the project subtotal comes after the basic-item
                    // subtotal emitted above. strMemName still holds the previous row's project
                    // name, because it is updated only at the end of each loop pass.
                    if (strMem != strMTypeId)
                    {
                        strMem = strMTypeId;
                        jifangHashObject = new HashObject();

                        var dsDataHashObject = new HashObject();
                        dsDataHashObject["issubtotal"] = true;
                        dsDataHashObject["date"] = string.Empty;
                        dsDataHashObject["month"] = string.Empty;
                        dsDataHashObject["day"] = string.Empty;
                        dsDataHashObject["accountno"] = string.Empty;
                        dsDataHashObject["mfullname"] = strMemName;
                        // Project subtotals leave the basic-item name empty.
                        dsDataHashObject["fullname"] = string.Empty;
                        dsDataHashObject["summary"] = subtotalFlag;

                        dsDataHashObject["debitqty"] = dSubTotal_jifangqty;
                        dsDataHashObject["lendqty"] = dSubTotal_daifangqty;
                        dsDataHashObject["debittotal"] = dSubTotal_jifangtotal;
                        dsDataHashObject["debitoutmoney"] = dSubTotal_jifangWTotal;
                        dsDataHashObject["lendtotal"] = dSubTotal_daifangtotal;
                        dsDataHashObject["lendoutmoney"] = dSubTotal_daifangWTotal;
                        dsDataHashObject["varQty"] = dSubTotal_varqty;
                        dsDataHashObject["varTotal"] = dSubTotal_vartotal;
                        dsDataHashObject["varWTotal"] = dSubTotal_varWTotal;

                        DisposeMXMTotalData(jifangHashObject, dsDataHashObject);
                        cdsGetRecordSet.Add(jifangHashObject);

                        dSubTotal_jifangtotal = 0.0;
                        dSubTotal_jifangqty = 0.0;
                        dSubTotal_jifangWTotal = 0.0;
                        dSubTotal_daifangtotal = 0.0;
                        dSubTotal_daifangqty = 0.0;
                        dSubTotal_daifangWTotal = 0.0;

                        dSubTotal_varqty = 0.0;
                        dSubTotal_vartotal = 0.0;
                        dSubTotal_varWTotal = 0.0;

                        dTotal_qctotal = 0.0;
                        dTotal_qcqty = 0.0;
                        dTotal_qcWTotal = 0.0;
                    }
                }
                else
                {
                    // With basic-item grouping, a change of the basic item (the outer key here)
                    // writes its subtotal from dTotal_*. It follows the project subtotal written
                    // just above.
                    if (strMemNo != strXTypeId)
                    {
                        strMemNo = strXTypeId;
                        jifangHashObject = new HashObject();

                        var subtotalHashObject = new HashObject();
                        subtotalHashObject["issubtotal"] = true;
                        subtotalHashObject["date"] = string.Empty;
                        subtotalHashObject["month"] = string.Empty;
                        subtotalHashObject["day"] = string.Empty;
                        subtotalHashObject["accountno"] = string.Empty;
                        // strXName still holds the previous row's basic-item name at this point,
                        // so the label names the group being closed.
                        subtotalHashObject["fullname"] = strXName;
                        subtotalHashObject["mfullname"] = string.Empty;
                        subtotalHashObject["summary"] = strSubTotalName;

                        subtotalHashObject["debitqty"] = dTotal_jifangqty;
                        subtotalHashObject["lendqty"] = dTotal_daifangqty;
                        subtotalHashObject["debittotal"] = dTotal_jifangtotal;
                        subtotalHashObject["debitoutmoney"] = dTotal_jifangWTotal;
                        subtotalHashObject["lendtotal"] = dTotal_daifangtotal;
                        subtotalHashObject["lendoutmoney"] = dTotal_daifangWTotal;
                        subtotalHashObject["varQty"] = dTotal_varqty;
                        subtotalHashObject["varTotal"] = dTotal_vartotal;
                        subtotalHashObject["varWTotal"] = dTotal_varWTotal;

                        DisposeMXMTotalData(jifangHashObject, subtotalHashObject);
                        cdsGetRecordSet.Add(jifangHashObject);

                        dTotal_jifangtotal = 0.0;
                        dTotal_jifangqty = 0.0;
                        dTotal_jifangWTotal = 0.0;
                        dTotal_daifangtotal = 0.0;
                        dTotal_daifangqty = 0.0;
                        dTotal_daifangWTotal = 0.0;

                        dTotal_varqty = 0.0;
                        dTotal_vartotal = 0.0;
                        dTotal_varWTotal = 0.0;

                        dTotal_qctotal = 0.0;
                        dTotal_qcqty = 0.0;
                        dTotal_qcWTotal = 0.0;
                    }
                }

                // Each data row copies vchcode as text, and the voucher button later reads it as a
                // number.
                jifangHashObject = new HashObject();
                var dataHashObject = new HashObject();

                dataHashObject["issubtotal"] = false;
                dataHashObject["date"] = strDate;
                dataHashObject["accountno"] = strNumber;
                dataHashObject["mfullname"] = strSubName;
                dataHashObject["fullname"] = strSubCode;
                dataHashObject["summary"] = strSummary;
                dataHashObject["vchcode"] = strVchCode;
                // A row with no date is shown without month or day and with zero debit and credit.
                // Its amounts still enter the running balance below.
                if (string.IsNullOrEmpty(strDate.Trim()))
                {
                    dataHashObject["month"] = "";
                    dataHashObject["day"] = "";
                    dataHashObject["debitqty"] = 0;
                    dataHashObject["lendqty"] = 0;
                    dataHashObject["debittotal"] = 0;
                    dataHashObject["debitoutmoney"] = 0;
                    dataHashObject["lendtotal"] = 0;
                    dataHashObject["lendoutmoney"] = 0;
                }
                else
                {
                    // The date text must be at least ten characters, with the month at positions
                    // 5–6 and the day at 8–9; otherwise Substring throws.
                    dataHashObject["month"] = strDate.Substring(5, 2);
                    dataHashObject["day"] = strDate.Substring(8, 2);
                    dataHashObject["debitqty"] = dQty;
                    dataHashObject["lendqty"] = dlQty;
                    dataHashObject["debittotal"] = dTotal;
                    dataHashObject["debitoutmoney"] = dWTotal;
                    dataHashObject["lendtotal"] = dlTotal;
                    dataHashObject["lendoutmoney"] = dlWTotal;
                }

                // Running balance within the inner group is debit minus credit. For example, rows
                // of debit 100 and then credit 30 show 100 and then 70.
                dTotal_qctotal += dTotal - dlTotal;
                dTotal_qcqty += dQty - dlQty;
                dTotal_qcWTotal += dWTotal - dlWTotal;
                // The balance fields hold the running value, so DisposeMXMTotalData shows the
                // balance up to and including this row rather than the row's own movement.
                dataHashObject["varQty"] = dTotal_qcqty;
                dataHashObject["varTotal"] = dTotal_qctotal;
                dataHashObject["varWTotal"] = dTotal_qcWTotal;

                DisposeMXMTotalData(jifangHashObject, dataHashObject);
                cdsGetRecordSet.Add(jifangHashObject);

                // Debit and credit sums count only rows with a positive voucher code. Balances
                // below include every row, so opening or adjustment rows with code 0 move the
                // balance without showing up as movement.
                if (ClientCommonLibrary.Common.AppUtils.ToInt32(strVchCode) > 0)
                {
                    dTotal_jifangtotal += dTotal;
                    dTotal_jifangqty += dQty;
                    dTotal_jifangWTotal += dWTotal;
                    dTotal_daifangtotal += dlTotal;
                    dTotal_daifangqty += dlQty;
                    dTotal_daifangWTotal += dlWTotal;
                }

                dTotal_vartotal += dTotal - dlTotal;
                dTotal_varqty += dQty - dlQty;
                dTotal_varWTotal += dWTotal - dlWTotal;

                if (ClientCommonLibrary.Common.AppUtils.ToInt32(strVchCode) > 0)
                {
                    dSubTotal_jifangtotal += dTotal;
                    dSubTotal_jifangqty += dQty;
                    dSubTotal_jifangWTotal += dWTotal;
                    dSubTotal_daifangtotal += dlTotal;
                    dSubTotal_daifangqty += dlQty;
                    dSubTotal_daifangWTotal += dlWTotal;
                }

                dSubTotal_vartotal += dTotal - dlTotal;
                dSubTotal_varqty += dQty - dlQty;
                dSubTotal_varWTotal += dWTotal - dlWTotal;

                //合计中不累计(凭证编号为0的)调整凭证的数据
                if (ClientCommonLibrary.Common.AppUtils.ToInt32(strVchCode) > 0)
                {
                    dSum_jifangtotal += dTotal;
                    dSum_jifangqty += dQty;
                    dSum_jifangWTotal += dWTotal;
                    dSum_daifangtotal += dlTotal;
                    dSum_daifangqty += dlQty;
                    dSum_daifangWTotal += dlWTotal;
                }

                dSum_vartotal += dTotal - dlTotal;
                dSum_varqty += dQty - dlQty;
                dSum_varWTotal += dWTotal - dlWTotal;

                // These are remembered as the names of the group just processed, for use in the
                // next break's subtotal labels.
                strMemName = strSubName;
                // On the last row these names are not used; the closing rows read strSubName and
                // strSubCode directly.
                strXName = strSubCode;

            }
            // The closing rows use the last row's names. With no rows at all, the names are empty
            // and every amount is zero.
            jifangHashObject = new HashObject();
            var subtotalHashObject1 = new HashObject();
            var subtotalHashObject2 = new HashObject();
            subtotalHashObject1["issubtotal"] = true;
            subtotalHashObject1["date"] = string.Empty;
            subtotalHashObject1["month"] = string.Empty;
            subtotalHashObject1["day"] = string.Empty;
            subtotalHashObject1["accountno"] = string.Empty;
            subtotalHashObject1["mfullname"] = strSubName;
            subtotalHashObject1["fullname"] = strSubCode;
            // The first closing row is the last inner subtotal: the basic item with dTotal_* when
            // grouping by project, and the project with dSubTotal_* otherwise.
            if (cbb)
            {
                subtotalHashObject1["summary"] = strSubTotalName;
                subtotalHashObject1["debitqty"] = dTotal_jifangqty;
                subtotalHashObject1["lendqty"] = dTotal_daifangqty;
                subtotalHashObject1["debittotal"] = dTotal_jifangtotal;
                subtotalHashObject1["debitoutmoney"] = dTotal_jifangWTotal;
                subtotalHashObject1["lendtotal"] = dTotal_daifangtotal;
                subtotalHashObject1["lendoutmoney"] = dTotal_daifangWTotal;
                subtotalHashObject1["varQty"] = dTotal_varqty;
                subtotalHashObject1["varTotal"] = dTotal_vartotal;
                subtotalHashObject1["varWTotal"] = dTotal_varWTotal;
            }
            else
            {
                subtotalHashObject1["summary"] = subtotalFlag;
                subtotalHashObject1["debitqty"] = dSubTotal_jifangqty;
                subtotalHashObject1["lendqty"] = dSubTotal_daifangqty;
                subtotalHashObject1["debittotal"] = dSubTotal_jifangtotal;
                subtotalHashObject1["debitoutmoney"] = dSubTotal_jifangWTotal;
                subtotalHashObject1["lendtotal"] = dSubTotal_daifangtotal;
                subtotalHashObject1["lendoutmoney"] = dSubTotal_daifangWTotal;
                subtotalHashObject1["varQty"] = dSubTotal_varqty;
                subtotalHashObject1["varTotal"] = dSubTotal_vartotal;
                subtotalHashObject1["varWTotal"] = dSubTotal_varWTotal;
            }
            DisposeMXMTotalData(jifangHashObject, subtotalHashObject1);
            cdsGetRecordSet.Add(jifangHashObject);

            jifangHashObject = new HashObject();

            subtotalHashObject2["issubtotal"] = true;
            subtotalHashObject2["date"] = string.Empty;
            subtotalHashObject2["month"] = string.Empty;
            subtotalHashObject2["day"] = string.Empty;
            subtotalHashObject2["accountno"] = string.Empty;
            // The second closing row is the last outer subtotal, built the opposite way from the
            // first.
            if (cbb)
            {
                subtotalHashObject2["mfullname"] = strSubName;
                subtotalHashObject2["fullname"] = string.Empty;
                subtotalHashObject2["summary"] = subtotalFlag;
                subtotalHashObject2["debitqty"] = dSubTotal_jifangqty;
                subtotalHashObject2["lendqty"] = dSubTotal_daifangqty;
                subtotalHashObject2["debittotal"] = dSubTotal_jifangtotal;
                subtotalHashObject2["debitoutmoney"] = dSubTotal_jifangWTotal;
                subtotalHashObject2["lendtotal"] = dSubTotal_daifangtotal;
                subtotalHashObject2["lendoutmoney"] = dSubTotal_daifangWTotal;
                subtotalHashObject2["varQty"] = dSubTotal_varqty;
                subtotalHashObject2["varTotal"] = dSubTotal_vartotal;
                subtotalHashObject2["varWTotal"] = dSubTotal_varWTotal;
            }
            else
            {
                subtotalHashObject2["fullname"] = strSubCode;
                subtotalHashObject2["mfullname"] = string.Empty;
                subtotalHashObject2["summary"] = strSubTotalName;
                subtotalHashObject2["debitqty"] = dTotal_jifangqty;
                subtotalHashObject2["lendqty"] = dTotal_daifangqty;
                subtotalHashObject2["debittotal"] = dTotal_jifangtotal;
                subtotalHashObject2["debitoutmoney"] = dTotal_jifangWTotal;
                subtotalHashObject2["lendtotal"] = dTotal_daifangtotal;
                subtotalHashObject2["lendoutmoney"] = dTotal_daifangWTotal;
                subtotalHashObject2["varQty"] = dTotal_varqty;
                subtotalHashObject2["varTotal"] = dTotal_vartotal;
                subtotalHashObject2["varWTotal"] = dTotal_varWTotal;
            }
            DisposeMXMTotalData(jifangHashObject, subtotalHashObject2);
            cdsGetRecordSet.Add(jifangHashObject);

            jifangHashObject = new HashObject();
            var dataHashObject3 = new HashObject();

            // The 合计 row is also flagged issubtotal, so it is shaded and carries vchcode 0 like
            // the subtotals.
            dataHashObject3["issubtotal"] = true;
            dataHashObject3["date"] = string.Empty;
            dataHashObject3["month"] = string.Empty;
            dataHashObject3["day"] = string.Empty;
            dataHashObject3["accountno"] = string.Empty;
            dataHashObject3["mfullname"] = string.Empty;
            dataHashObject3["fullname"] = string.Empty;
            dataHashObject3["summary"] = totalFlag;
            dataHashObject3["debitqty"] = dSum_jifangqty;
            dataHashObject3["lendqty"] = dSum_daifangqty;
            dataHashObject3["debittotal"] = dSum_jifangtotal;
            dataHashObject3["debitoutmoney"] = dSum_jifangWTotal;
            dataHashObject3["lendtotal"] = dSum_daifangtotal;
            dataHashObject3["lendoutmoney"] = dSum_daifangWTotal;
            dataHashObject3["varQty"] = dSum_varqty;
            dataHashObject3["varTotal"] = dSum_vartotal;
            dataHashObject3["varWTotal"] = dSum_varWTotal;
            DisposeMXMTotalData(jifangHashObject, dataHashObject3);
            cdsGetRecordSet.Add(jifangHashObject);
        }

        /// <summary>
        /// 加载月底试算数据
        /// </summary>
        private void DisposeMXTotalData(IHashObject appendData, IHashObject data)
        {
            // Copies a general-mode row. The opening fields arrive from LoadMX with their
            // direction and absolute values already set, and the closing fields are derived here
            // from varTotal.
            appendData["issum"] = data.GetValue<bool>("issum");
            appendData["mtypeid"] = data.GetValue<string>("mtypeid");
            appendData["typeid"] = data.GetValue<string>("typeid");
            appendData["qcprice"] = data.GetValue<double>("qcprice");
            appendData["qcdirection"] = data.GetValue<string>("qcdirection");
            appendData["qctotal"] = data.GetValue<string>("qctotal");
            appendData["qcqty"] = data.GetValue<string>("qcqty");
            appendData["qcoutmoney"] = data.GetValue<double>("qcoutmoney");
            appendData["mfullname"] = data.GetValue<string>("mfullname");
            appendData["fullname"] = data.GetValue<string>("fullname");
            appendData["debitqty"] = data.GetValue<double>("debitqty");
            appendData["lendqty"] = data.GetValue<double>("lendqty");
            appendData["debittotal"] = data.GetValue<double>("debittotal");
            appendData["debitoutmoney"] = data.GetValue<double>("debitoutmoney");
            appendData["lendtotal"] = data.GetValue<double>("lendtotal");
            appendData["lendoutmoney"] = data.GetValue<double>("lendoutmoney");
            
            var varQty = data.GetValue<double>("varQty");
            var varTotal = data.GetValue<double>("varTotal");
            var varWTotal = data.GetValue<double>("varWTotal");
            // The closing direction uses is_Direction. With "d", a positive varTotal gives 借;
            // otherwise a positive varTotal gives 贷. For example, with "d", varTotal 130 gives 借
            // 130 and varTotal -20 gives 贷 20.
            var bDirectDebet = is_Direction == directionFlag;
            //期初 金额为0
            if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(varTotal))
            {
                appendData["direction"] = directionEqual;
                appendData["endprice"] = 0;
                // With a zero amount, quantity and foreign values keep their sign and the price is
                // 0. Unlike DisposeMXMTotalData, is_Direction is not applied in this branch.
                appendData["endqty"] = varQty;
                appendData["endtotal"] = 0;
                appendData["endoutmoney"] = varWTotal;
            }
            else if (varTotal > 0)
            {
                appendData["direction"] = bDirectDebet ? directionLend : directionDebt;
                // The price call gets a positive amount in both non-zero branches: the signed
                // values when varTotal is positive, and both values negated when it is negative.
                appendData["endprice"] = AccountCommon.GetAtypeQtyPrice(varQty, varTotal);
                appendData["endqty"] = varQty;
                appendData["endtotal"] = varTotal;
                appendData["endoutmoney"] = varWTotal;
            }
            else
            {
                appendData["direction"] = bDirectDebet ? directionDebt : directionLend;
                appendData["endprice"] = AccountCommon.GetAtypeQtyPrice(-varQty, -varTotal);
                appendData["endqty"] = -varQty;
                appendData["endtotal"] = -varTotal;
                appendData["endoutmoney"] = -varWTotal;
            }
        }

        /// <summary>
        /// Builds one row per service row, with opening balance, movement and closing balance. A
        /// subtotal is added whenever the outer key changes, then a last subtotal and a 合计 row
        /// follow. Those two closing rows are added even when the service returns nothing.
        /// </summary>
        private void LoadMX()
        {
            // strSubName and strSubCode hold the current row's project and basic-item names. mName
            // and xName hold the previous row's names, captured at the top of each pass for
            // subtotal labels.
            var strSubName = string.Empty;
            var strSubCode = string.Empty;
            var strMTypeId = string.Empty;
            var strXTypeId = string.Empty;

            double dbTotal = 0,
                    dbQty = 0,
                    dbWTotal = 0;

            double dlTotal = 0,
                   dlQty = 0,
                   dlWTotal = 0;

            // The touru_* values sum one outer group for its subtotal, and the hj_Total_* values
            // sum all rows for the 合计 row. Both sets include every row, with no voucher filter.
            double touru_qctotal = 0,
                  touru_qcqty = 0,
                  touru_qcWTotal = 0;

            double touru_jifangtotal = 0,
                  touru_jifangqty = 0,
                  touru_jifangWTotal = 0;

            double touru_daifangtotal = 0,
                  touru_daifangqty = 0,
                  touru_daifangWTotal = 0;

            double touru_varqty = 0,
                  touru_vartotal = 0,
                  touru_varWTotal = 0;

            //合计
            double hj_Total_qctotal = 0,
                  hj_Total_qcqty = 0,
                  hj_Total_qcWTotal = 0,

                  hj_Total_jifangtotal = 0,
                  hj_Total_jifangqty = 0,
                  hj_Total_jifangWTotal = 0,

                  hj_Total_daifangtotal = 0,
                  hj_Total_daifangqty = 0,
                  hj_Total_daifangWTotal = 0,

                  hj_Total_varqty = 0,
                  hj_Total_vartotal = 0,
                  hj_Total_varWTotal = 0;

            var xName = string.Empty;//
            var mName = string.Empty;
            var mnn = false;

            // Slots for the per-row GetBeginData parameters as_DtypeId, as_BtypeId and as_EtypeId.
            // The literal "00000" fills every slot that ic_XType does not choose.
            string aatypecode = "00000", batypecode = "00000", eatypecode = "00000";
            var cbb_ = false;
            var mainTypeId = string.Empty;
            var subTypeId = string.Empty;
            // This row's closing quantity, amount and foreign value, computed after its opening is
            // fetched.
            double varqty_, vartotal_, varwtotal_;

            // True groups by project, so subtotals break on mtypeid; false breaks on xtypeid. This
            // mode has only one subtotal level plus 合计.
            mnn = (QueryType)edtQueryType.Value == QueryType.QtMtype;
            // Rows are expected in order of the outer key. Rows with the same key that are not
            // next to each other produce separate subtotals.
            var ctl = Service.GetAccountBook(PageParams);
            foreach (HashObject dig in ctl)
            {
                if (dig == null) continue;
                // The previous row's name is captured before it is overwritten, so a subtotal
                // emitted below is labelled with the group it closes.
                if (mnn)
                    mName = strSubName;
                else
                    xName = strSubCode;

                strSubName = dig.GetValue<string>("mname", string.Empty);
                strSubCode = dig.GetValue<string>("xname", string.Empty);
                strMTypeId = dig.GetValue<string>("mtypeid", string.Empty);
                strXTypeId = dig.GetValue<string>("xtypeid", string.Empty);

                // Summary rows read the "n…" fields; the detail loader reads debittotal and
                // lendtotal instead.
                dbTotal = dig.GetValue<double>("ndebitttl", 0.0);
                dbQty = dig.GetValue<double>("ndebitqty", 0.0);
                dlTotal = dig.GetValue<double>("nlendttl", 0.0);
                dlQty = dig.GetValue<double>("nlendqty", 0.0);

                dbWTotal = dig.GetValue<double>("wndebitttl", 0.0);
                dlWTotal = dig.GetValue<double>("wnlendttl", 0.0);
                // Seeding from the first row means the first comparison below sees no change.
                if (ctl.IndexOf(dig) == 0)
                {
                    subTypeId = strXTypeId;
                    mainTypeId = strMTypeId;
                }

                if (mnn)
                {
                    //先合计
                    if (strMTypeId != mainTypeId)
                    {
                        // The group subtotal is written before the current row is added, so it
                        // covers only earlier rows.
                        mainTypeId = strMTypeId;

                        var subtotalHashObject = new HashObject();
                        var dsDataHashObject = new HashObject();

                        dsDataHashObject["issum"] = true;
                        dsDataHashObject["mtypeid"] = string.Empty;
                        dsDataHashObject["typeid"] = string.Empty;

                        // Same rule as data rows: the sign of the summed raw openings decides the
                        // side, and is_Direction decides which side a positive value means.
                        if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(touru_qctotal))
                        {
                            dsDataHashObject["qcdirection"] = directionEqual;
                            dsDataHashObject["qctotal"] = 0;
                            dsDataHashObject["qcqty"] = touru_qcqty;
                            dsDataHashObject["qcoutmoney"] = touru_qcWTotal;
                        }
                        else if (touru_qctotal > 0)
                        {
                            dsDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionLend : directionDebt;
                            dsDataHashObject["qctotal"] = touru_qctotal;
                            dsDataHashObject["qcqty"] = touru_qcqty;
                            dsDataHashObject["qcoutmoney"] = touru_qcWTotal;
                        }
                        else
                        {
                            dsDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionDebt : directionLend;
                            dsDataHashObject["qctotal"] = -touru_qctotal;
                            dsDataHashObject["qcqty"] = -touru_qcqty;
                            dsDataHashObject["qcoutmoney"] = -touru_qcWTotal;
                        }
                        // The price is computed from the signed accumulators, not from the
                        // sign-adjusted values stored above.
                        dsDataHashObject["qcprice"] = AccountCommon.GetAtypeQtyPrice(touru_qcqty, touru_qctotal);
                        dsDataHashObject["mfullname"] = mName;
                        // With project grouping, mfullname carries the previous project name and
                        // fullname carries the 项目小计 label.
                        dsDataHashObject["fullname"] = subtotalFlag;
                        dsDataHashObject["debitqty"] = touru_jifangqty;
                        dsDataHashObject["lendqty"] = touru_daifangqty;
                        dsDataHashObject["debittotal"] = touru_jifangtotal;
                        dsDataHashObject["debitoutmoney"] = touru_jifangWTotal;
                        dsDataHashObject["lendtotal"] = touru_daifangtotal;
                        dsDataHashObject["lendoutmoney"] = touru_daifangWTotal;
                        dsDataHashObject["varQty"] = touru_varqty;
                        dsDataHashObject["varTotal"] = touru_vartotal;
                        dsDataHashObject["varWTotal"] = touru_varWTotal;
                        DisposeMXTotalData(subtotalHashObject, dsDataHashObject);
                        cdsGetRecordSet.Add(subtotalHashObject);

                        // All twelve touru_ values are cleared, so the next group starts from
                        // zero.
                        touru_jifangtotal = 0.0;
                        touru_jifangqty = 0.0;
                        touru_daifangtotal = 0.0;
                        touru_daifangqty = 0.0;
                        touru_jifangWTotal = 0.0;
                        touru_daifangWTotal = 0.0;

                        touru_qcqty = 0.0;
                        touru_qctotal = 0.0;
                        touru_qcWTotal = 0.0;
                        touru_vartotal = 0.0;
                        touru_varqty = 0.0;
                        touru_varWTotal = 0.0;
                    }
                }
                else
                {
                    if (strXTypeId != subTypeId)
                    {
                        subTypeId = strXTypeId;

                        var subtotalHashObject = new HashObject();
                        var dsDataHashObject = new HashObject();
                        dsDataHashObject["issum"] = true;
                        dsDataHashObject["mtypeid"] = string.Empty;
                        dsDataHashObject["typeid"] = string.Empty;

                        if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(touru_qctotal))
                        {
                            dsDataHashObject["qcdirection"] = directionEqual;
                            dsDataHashObject["qctotal"] = 0;
                            dsDataHashObject["qcqty"] = touru_qcqty;
                            dsDataHashObject["qcoutmoney"] = touru_qcWTotal;
                        }
                        else if (touru_qctotal > 0)
                        {
                            dsDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionLend : directionDebt;
                            dsDataHashObject["qctotal"] = touru_qctotal;
                            dsDataHashObject["qcqty"] = touru_qcqty;
                            dsDataHashObject["qcoutmoney"] = touru_qcWTotal;
                        }
                        else
                        {
                            dsDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionDebt : directionLend;
                            dsDataHashObject["qctotal"] = -touru_qctotal;
                            dsDataHashObject["qcqty"] = -touru_qcqty;
                            dsDataHashObject["qcoutmoney"] = -touru_qcWTotal;
                        }
                        dsDataHashObject["qcprice"] = AccountCommon.GetAtypeQtyPrice(touru_qcqty, touru_qctotal);

                        // With basic-item grouping, fullname carries the previous basic-item name
                        // and mfullname carries the subtotal label, such as 部门小计.
                        dsDataHashObject["fullname"] = xName;
                        dsDataHashObject["mfullname"] = strSubTotalName;

                        dsDataHashObject["debitqty"] = touru_jifangqty;
                        dsDataHashObject["lendqty"] = touru_daifangqty;
                        dsDataHashObject["debittotal"] = touru_jifangtotal;
                        dsDataHashObject["debitoutmoney"] = touru_jifangWTotal;
                        dsDataHashObject["lendtotal"] = touru_daifangtotal;
                        dsDataHashObject["lendoutmoney"] = touru_daifangWTotal;
                        dsDataHashObject["varQty"] = touru_varqty;
                        dsDataHashObject["varTotal"] = touru_vartotal;
                        dsDataHashObject["varWTotal"] = touru_varWTotal;

                        DisposeMXTotalData(subtotalHashObject, dsDataHashObject);
                        cdsGetRecordSet.Add(subtotalHashObject);

                        touru_jifangtotal = 0.0;
                        touru_jifangqty = 0.0;
                        touru_daifangtotal = 0.0;
                        touru_daifangqty = 0.0;
                        touru_jifangWTotal = 0.0;
                        touru_daifangWTotal = 0.0;

                        touru_qcqty = 0.0;
                        touru_qctotal = 0.0;
                        touru_qcWTotal = 0.0;
                        touru_vartotal = 0.0;
                        touru_varqty = 0.0;
                        touru_varWTotal = 0.0;
                    }
                }

                // The codes are reset for each row so that only the slot chosen by "ic_XType"
                // carries this row's id. "C" and "S" both use the B slot, and any other value
                // leaves all three as "00000".
                aatypecode = "00000";
                batypecode = "00000";
                eatypecode = "00000";
                // ic_XType is read from PageParams for every row and decides which parameter
                // receives this row's xtypeid.
                var fzv = PageParams.GetValue<string>("ic_XType");
                switch (fzv)
                {
                    case "D": aatypecode = strXTypeId;
                        break;
                    case "E": eatypecode = strXTypeId;
                        break;
                    case "C": batypecode = strXTypeId;
                        break;
                    case "S": batypecode = strXTypeId;
                        break;
                }
                //根据时间合计期初的值
                var dBegin = GetLastDateTime(PageParams.GetValue<string>("is_STime"));
                var tablename = string.Empty;
                // Only 0 and 1 select a table. Any other "ii_Account" value sends an empty table
                // name.
                switch (PageParams.GetValue<int>("ii_Account"))
                {
                    case 0: tablename = "ATYPECW_DA";
                        break;
                    case 1: tablename = "ATYPECW_D";
                        break;
                }

                // Besides the row's ids, the query sends strMode, the chosen table name and
                // PageParams "is_Atypeid". as_MtypeId always carries the row's mtypeid.
                var idParams = new HashObject();
                idParams["is_Mode"] = strMode;
                idParams["as_Tablename"] = tablename;
                idParams["as_AtypeId"] = PageParams["is_Atypeid"];
                idParams["as_BtypeId"] = batypecode;
                idParams["as_EtypeId"] = eatypecode;
                idParams["as_DtypeId"] = aatypecode;
                idParams["as_MtypeId"] = strMTypeId;
                idParams["as_EndDate"] = dBegin;

                // One service call per row, to fetch that row's opening balance and accumulated
                // movement.
                var specialParams = Service.GetBeginData(idParams);

                // The row's opening comes from @prm_qicqty, @prm_qicyue and @prm_wqicyue. Its
                // period movement comes from the service row's n… fields read above.
                var sBegin_qcqty = specialParams.GetValue<double>("@prm_qicqty");
                var sBegin_qctotal = specialParams.GetValue<double>("@prm_qicyue");
                var sBegin_jifangqty = specialParams.GetValue<double>("@prm_ljdebitqty");
                var sBegin_jifangtotal = specialParams.GetValue<double>("@prm_ljdebit");
                var sBegin_daifangqty = specialParams.GetValue<double>("@prm_ljlendqty");
                var sBegin_daifangtotal = specialParams.GetValue<double>("@prm_ljlend");
                var sBegin_qcWTotal = specialParams.GetValue<double>("@prm_wqicyue");
                var sBegin_jifangWTotal = specialParams.GetValue<double>("@prm_wljdebit");
                var sBegin_daifangWTotal = specialParams.GetValue<double>("@prm_wljlend");

                var sHashObject = new HashObject();
                var dataBegin = new HashObject();

                dataBegin["issum"] = false;
                dataBegin["mtypeid"] = strMTypeId;
                dataBegin["typeid"] = strXTypeId;
                // Example: with is_Direction "d", an opening of -40 gives direction 贷 and qctotal
                // 40; with any other value it gives 借 40.
                if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(sBegin_qctotal))
                {
                    dataBegin["qcdirection"] = directionEqual;
                    dataBegin["qctotal"] = 0;
                    dataBegin["qcqty"] = sBegin_qcqty;
                    dataBegin["qcoutmoney"] = sBegin_qcWTotal;
                }
                else if (sBegin_qctotal > 0)
                {
                    dataBegin["qcdirection"] = is_Direction == directionFlag ? directionLend : directionDebt;
                    dataBegin["qctotal"] = sBegin_qctotal;
                    dataBegin["qcqty"] = sBegin_qcqty;
                    dataBegin["qcoutmoney"] = sBegin_qcWTotal;
                }
                else
                {
                    dataBegin["qcdirection"] = is_Direction == directionFlag ? directionDebt : directionLend;
                    dataBegin["qctotal"] = -sBegin_qctotal;
                    dataBegin["qcqty"] = -sBegin_qcqty;
                    dataBegin["qcoutmoney"] = -sBegin_qcWTotal;
                }
                // As in the subtotal rows, the price uses the signed opening values.
                dataBegin["qcprice"] = AccountCommon.GetAtypeQtyPrice(sBegin_qcqty, sBegin_qctotal);

                // Closing balance is opening plus debit minus credit when is_Direction is "d", and
                // opening plus credit minus debit otherwise. For example, opening 100, debit 40
                // and credit 10 gives 130 in the first case and 70 in the second.
                cbb_ = is_Direction == directionFlag;
                varqty_ = cbb_ ? sBegin_qcqty + dbQty - dlQty : sBegin_qcqty + dlQty - dbQty;
                vartotal_ = cbb_ ? sBegin_qctotal + dbTotal - dlTotal : sBegin_qctotal + dlTotal - dbTotal;
                varwtotal_ = cbb_ ? sBegin_qcWTotal + dbWTotal - dlWTotal : sBegin_qcWTotal + dlWTotal - dbWTotal;

                // Group and grand totals add the raw signed openings. The direction is applied
                // only when a total row is built.
                touru_qcqty += sBegin_qcqty;
                touru_qctotal += sBegin_qctotal;
                touru_qcWTotal += sBegin_qcWTotal;
                touru_jifangqty += dbQty;
                touru_jifangtotal += dbTotal;
                touru_jifangWTotal += dbWTotal;
                touru_daifangqty += dlQty;
                touru_daifangtotal += dlTotal;
                touru_daifangWTotal += dlWTotal;

                // The formula is linear, so a subtotal's varTotal equals its summed openings plus
                // summed debits minus summed credits, or the reverse when is_Direction is not "d".
                // It therefore agrees with the subtotal's own opening and movement columns.
                touru_varqty += varqty_;
                touru_vartotal += vartotal_;
                touru_varWTotal += varwtotal_;

                hj_Total_qctotal += sBegin_qctotal;
                hj_Total_qcqty += sBegin_qcqty;
                hj_Total_qcWTotal += sBegin_qcWTotal;
                hj_Total_jifangtotal += dbTotal;
                hj_Total_jifangqty += dbQty;
                hj_Total_jifangWTotal += dbWTotal;
                hj_Total_daifangtotal += dlTotal;
                hj_Total_daifangqty += dlQty;
                hj_Total_daifangWTotal += dlWTotal;

                hj_Total_varqty += varqty_;
                hj_Total_vartotal += vartotal_;
                hj_Total_varWTotal += varwtotal_;

                dataBegin["mfullname"] = strSubName;
                dataBegin["fullname"] = strSubCode;
                dataBegin["debitqty"] = dbQty;
                dataBegin["lendqty"] = dlQty;
                dataBegin["debittotal"] = dbTotal;
                dataBegin["debitoutmoney"] = dbWTotal;
                dataBegin["lendtotal"] = dlTotal;
                dataBegin["lendoutmoney"] = dlWTotal;
                dataBegin["varQty"] = varqty_;
                dataBegin["varTotal"] = vartotal_;
                dataBegin["varWTotal"] = varwtotal_;
                // Each service row becomes exactly one grid row, with issum false.
                DisposeMXTotalData(sHashObject, dataBegin);
                cdsGetRecordSet.Add(sHashObject);
            }

            // This is the subtotal of the last group, because no key change follows the final row.
            var jfHashObject = new HashObject();
            var jfDataHashObject = new HashObject();
            jfDataHashObject["issum"] = true;
            jfDataHashObject["mtypeid"] = string.Empty;
            jfDataHashObject["typeid"] = string.Empty;

            if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(touru_qctotal))
            {
                jfDataHashObject["qcdirection"] = directionEqual;
                jfDataHashObject["qctotal"] = 0;
                jfDataHashObject["qcqty"] = touru_qcqty;
                jfDataHashObject["qcoutmoney"] = touru_qcWTotal;
            }
            else if (touru_qctotal > 0)
            {
                jfDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionLend : directionDebt;
                jfDataHashObject["qctotal"] = touru_qctotal;
                jfDataHashObject["qcqty"] = touru_qcqty;
                jfDataHashObject["qcoutmoney"] = touru_qcWTotal;
            }
            else
            {
                jfDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionDebt : directionLend;
                jfDataHashObject["qctotal"] = -touru_qctotal;
                jfDataHashObject["qcqty"] = -touru_qcqty;
                jfDataHashObject["qcoutmoney"] = -touru_qcWTotal;
            }
            jfDataHashObject["qcprice"] = AccountCommon.GetAtypeQtyPrice(touru_qcqty, touru_qctotal);

            // The last subtotal uses the final row's names, because no later pass copied them into
            // mName or xName.
            if (mnn)
            {
                jfDataHashObject["mfullname"] = strSubName;
                jfDataHashObject["fullname"] = subtotalFlag;
            }
            else
            {
                jfDataHashObject["fullname"] = strSubCode;
                jfDataHashObject["mfullname"] = strSubTotalName;
            }

            jfDataHashObject["debitqty"] = touru_jifangqty;
            jfDataHashObject["lendqty"] = touru_daifangqty;
            jfDataHashObject["debittotal"] = touru_jifangtotal;
            jfDataHashObject["debitoutmoney"] = touru_jifangWTotal;
            jfDataHashObject["lendtotal"] = touru_daifangtotal;
            jfDataHashObject["lendoutmoney"] = touru_daifangWTotal;
            jfDataHashObject["varQty"] = touru_varqty;
            jfDataHashObject["varTotal"] = touru_vartotal;
            jfDataHashObject["varWTotal"] = touru_varWTotal;
            DisposeMXTotalData(jfHashObject, jfDataHashObject);
            cdsGetRecordSet.Add(jfHashObject);

            // The grand total row. Its label goes in the column that holds the outer grouping key.
            jfHashObject = new HashObject();
            jfDataHashObject = new HashObject();

            jfDataHashObject["issum"] = true;
            jfDataHashObject["mtypeid"] = string.Empty;
            jfDataHashObject["typeid"] = string.Empty;

            if (ClientCommonLibrary.Common.BasicFun.TotalIsZero(hj_Total_qctotal))
            {
                jfDataHashObject["qcdirection"] = directionEqual;
                jfDataHashObject["qctotal"] = 0;
                jfDataHashObject["qcqty"] = hj_Total_qcqty;
                jfDataHashObject["qcoutmoney"] = hj_Total_qcWTotal;
            }
            else if (hj_Total_qctotal > 0)
            {
                jfDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionLend : directionDebt;
                jfDataHashObject["qctotal"] = hj_Total_qctotal;
                jfDataHashObject["qcqty"] = hj_Total_qcqty;
                jfDataHashObject["qcoutmoney"] = hj_Total_qcWTotal;
            }
            else
            {
                jfDataHashObject["qcdirection"] = is_Direction == directionFlag ? directionDebt : directionLend;
                jfDataHashObject["qctotal"] = -hj_Total_qctotal;
                jfDataHashObject["qcqty"] = -hj_Total_qcqty;
                jfDataHashObject["qcoutmoney"] = -hj_Total_qcWTotal;
            }
            jfDataHashObject["qcprice"] = AccountCommon.GetAtypeQtyPrice(hj_Total_qcqty, hj_Total_qctotal);

            if (mnn)
            {
                jfDataHashObject["mfullname"] = string.Empty;
                jfDataHashObject["fullname"] = totalFlag;
            }
            else
            {
                jfDataHashObject["fullname"] = string.Empty;
                jfDataHashObject["mfullname"] = totalFlag;
            }
            jfDataHashObject["debitqty"] = hj_Total_jifangqty;
            jfDataHashObject["lendqty"] = hj_Total_daifangqty;
            jfDataHashObject["debittotal"] = hj_Total_jifangtotal;
            jfDataHashObject["debitoutmoney"] = hj_Total_jifangWTotal;
            jfDataHashObject["lendtotal"] = hj_Total_daifangtotal;
            jfDataHashObject["lendoutmoney"] = hj_Total_daifangWTotal;
            jfDataHashObject["varQty"] = hj_Total_varqty;
            jfDataHashObject["varTotal"] = hj_Total_vartotal;
            jfDataHashObject["varWTotal"] = hj_Total_varWTotal;
            DisposeMXTotalData(jfHashObject, jfDataHashObject);
            cdsGetRecordSet.Add(jfHashObject);
        }

        /// <summary>
        /// 重置金额的列属性
        /// </summary>
        protected void SetNumberColumnEvent()
        {
            // Handlers are attached to newly built columns. Call this after every InitMainGrid,
            // because the old columns and their handlers are discarded there.
            foreach (Column col in mainGrid.Columns)
            {
                var numCol = col as XWNumberColumn;
                if (numCol != null)
                    numCol.GetDisplayText += DoGetDisplayText;
            }
        }

        /// <summary>
        /// SetNumberColumnEvent attaches this to every XWNumberColumn of the rebuilt grid. There
        /// are three cases: a negative value shows its absolute value, a zero shows blank or a
        /// formatted zero, and a positive value formats e.Value. For example, -1234.5 in a
        /// two-digit column shows as a positive amount, coloured red by OnCellRendering.
        /// </summary>
        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (e.RowData == null) return;
            if (e.Column is XWNumberColumn)
            {
                var rowDataHash = e.RowData as IHashObject;
                // Negative values are printed without their sign. OnCellRendering shows them in
                // red instead.
                if (rowDataHash.GetValue<decimal>(e.Column.DataField) < 0)
                    e.Text =
                       NumberUtils.Format(Math.Abs(rowDataHash.GetValue<decimal>(e.Column.DataField)).ToString(), (e.Column as XWNumberColumn).DecimalDigits,
                          (e.Column as XWNumberColumn).DecimalDigits, (e.Column as XWNumberColumn).DecimalDigits == 2, true);
                else if (rowDataHash.GetValue<decimal>(e.Column.DataField) == 0)
                {
                    // Zero stays blank except in the opening, balance and price columns listed in
                    // AddDisplayZeroClumns.
                    if (displayZeroClumn.IndexOf(e.Column.DataField) >= 0)
                    {
                        // Example: a zero qctotal with two digits shows 0.00, and a zero qcqty
                        // with four digits shows 0.0000.
                        e.Text = ReturnZeroString((e.Column as XWNumberColumn).DecimalDigits);
                    }
                    else
                    {
                        e.Text = string.Empty;
                    }
                }
                else
                {
                    // The fourth argument to NumberUtils.Format is true only for two-digit amount
                    // columns and false for the four-digit quantity and price columns.
                    e.Text = NumberUtils.Format(e.Value, (e.Column as XWNumberColumn).DecimalDigits,
                          (e.Column as XWNumberColumn).DecimalDigits, (e.Column as XWNumberColumn).DecimalDigits == 2,
                          true);
                }

            }
        }

        /// <summary>
        /// 返回指定格式小数值的0
        /// </summary>
        private string ReturnZeroString(int count)
        {
            // A count of 2 gives "0.00", and a count of 0 or less gives "0".
            return count <= 0 ? "0" : string.Format("0.{0}", new string('0', count));
        }

        /// <summary>
        /// 增加需要显示为0的字段
        /// </summary>
        private void AddDisplayZeroClumns()
        {
            // Only opening and closing fields are listed, so debit and credit fields stay blank at
            // zero. Initialize calls this once; a repeated call would only add duplicate names,
            // which do not change the IndexOf test.
            displayZeroClumn.Add("qctotal");
            displayZeroClumn.Add("endtotal");
            displayZeroClumn.Add("qcqty");
            displayZeroClumn.Add("qcprice");
            displayZeroClumn.Add("endqty");
            displayZeroClumn.Add("endprice");
            displayZeroClumn.Add("qcoutmoney");
            displayZeroClumn.Add("endoutmoney");
        }

        /// <summary>
        /// reset后需要设置主控件
        /// </summary>
        private void GridAfterReset(object sender, EventArgs e)
        {
            // A reset rebuilds the columns, so display handlers are reattached and the current
            // data is shown again.
            InitMainGrid();
            SetNumberColumnEvent();
            // The existing DataSource is passed back, so the reset shows the same rows without
            // calling the service again.
            mainGrid.Refresh(mainGrid.DataSource);
        }
        #endregion
    }
}
