/*
 * Abstract base for the client-side report pages that show ledger-style reports: general and
 * auxiliary balance grids, detail ledgers, a fixed-asset depreciation ledger and multi-column
 * ledgers. Initialize reads the form's controls and its query parameters into PageParams, then has
 * InitGrid build the columns. RefreshGridData copies the zero-filter checkbox into PageParams,
 * asks the service for rows and re-renders. Column layouts are rebuilt from the selected display
 * mode, and each rebuild must be followed by SetNumberColumnsEvent so the number columns get the
 * shared text formatter. Row and cell handlers color rows, turn negative numbers red, and open the
 * voucher behind the selected row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport
{
    /// <summary>
    /// Generic base: TForm is the page's form and TService the proxy supplying report rows and
    /// child accounts; subclasses override InitGrid to pick one of the column layouts below.
    /// </summary>
    public abstract class AssReportParenAction<TForm, TService> : FAManageAction<TForm, TService>
        where TForm : Form
        where TService :AssReportParentServiceProxy
    {
        /// <summary>
        /// Optional: RefreshGridData checks it for null, so pages without the checkbox still work.
        /// </summary>
        private CheckBox chkFilterZero;
        /// <summary>
        /// Read once in Initialize from the server context.
        /// </summary>
        private string accountYear;
        protected XWGrid grid;
        protected Label lblCondition;
        /// <summary>
        /// Cached child-account list for the multi-column layout; kept between rebuilds so
        /// InitGrid(false) can reuse it without another service call.
        /// </summary>
        private IList atypeSonList;
        /// <summary>
        /// Fields whose zero values are shown as a zero string instead of blank; empty by default,
        /// so every zero shows blank until AddDisplayZeroClumns is called.
        /// </summary>
        protected List<string> displayZeroClumn = new List<string>();
        /// <summary>
        /// Set by subclasses; when true, DoGetDisplayText blanks opening and closing quantity,
        /// price and foreign-currency values on rows flagged isHeji.
        /// </summary>
        protected bool isXXKM=false;
        /// <summary>
        /// Looked up with a substring search (IndexOf &gt;= 0), so a field matches when its name
        /// appears anywhere in this comma-joined text.
        /// </summary>
        private string displayEmptyInXXKM = "qcqty,qcprice,endqty,endprice,qcoutmoney,endoutmoney";
        /// <summary>
        /// Blocks a second voucher window: cleared when one is opened and set again only in the
        /// callback given to LoadVoucher.
        /// </summary>
        private bool canLoadVoucher = true;

        /// <summary>
        /// Runs after the grid is reset: rebuilds columns with isLoadAType false, so the cached
        /// child-account list is reused, then re-renders the rows already loaded, with no new
        /// fetch.
        /// </summary>
        private void GridAfterReset(object sender, EventArgs e)
        {
            InitGrid(false);
            grid.Refresh(grid.DataSource);
        }

        public override void Initialize()
        {
            // Order matters: InitControls must set grid, lblCondition and PageParams before
            // InitGrid and ShowQueryParamStr read them.
            base.Initialize();
            this.InitControls();
            
            // Cast to GamlContext and read the "accountYear" entry as text.
            accountYear = ((GamlContext)this.ServerContext)["accountYear"].ToString();
            
            InitGrid();
            

            // Attached only after the first InitGrid, so building the first layout does not
            // trigger GridAfterReset.
            this.grid.AfterReset += new EventHandler(GridAfterReset);
            this.grid.AllowRefreshGrid = true;

            AccountCommon.SetGridPopMenu(grid);
            this.ShowQueryParamStr();
        }


        public AssReportParenAction(TForm form) : base(form) { }

        public AssReportParenAction() { }

        protected virtual void InitControls()
        {
            this.grid = Form.FindControl("grid") as XWGrid;
            this.lblCondition = Form.FindControl("lblCondition") as Label;
            this.chkFilterZero = Form.FindControl<CheckBox>("chkFilterZero");
            if (Form.FindControl<HiddenField>("queryParams") != null)
            {
                // The hidden field's value replaces PageParams as a whole, so all later reads use
                // the query parameters the page was opened with.
                this.PageParams = ((Form.FindControl<HiddenField>("queryParams") as EditControl).Value as HashObject);
            }

        }

        /// <summary>
        /// Fills the display-mode drop-down with amount (1) and quantity-amount (2), and adds
        /// foreign-currency amount (3) only when GlobalStaticParams.CheckSysCon(88) is true.
        /// </summary>
        protected virtual void InitialAccountMode(DropDownEdit accountMode)
        {
            // The display mode is passed as its Chinese caption; a missing entry gives "" and so
            // falls through to the amount mode.
            string mode = this.PageParams.GetValue<string>("DisplayMode", "");
            accountMode.Items.Clear();
            ListItem item = new ListItem();
            item.Value = 1;
            item.Text = "金额式";
            accountMode.Items.Add(item);
            item = new ListItem();
            item.Value = 2;
            item.Text = "数量金额式";
            accountMode.Items.Add(item);

            if (GlobalStaticParams.CheckSysCon(88))
            {
                item = new ListItem();
                item.Value = 3;
                item.Text = "外币金额式";
                accountMode.Items.Add(item);
            }
            
            // Selects by caption: "数量金额式" gives 2, "外币金额式" gives 3, anything else gives 1.
            if (mode.Equals("数量金额式"))
            {
                accountMode.Value = 2;
                accountMode.Text = "数量金额式";
            }
            else if (mode.Equals("外币金额式"))
            {
                accountMode.Value = 3;
                accountMode.Text = "外币金额式";
            }
            else
            {
                accountMode.Value = 1;
                accountMode.Text = "金额式";
            }
        }

        /// <summary>
        /// A selector change rebuilds the columns and fetches data again from the service.
        /// </summary>
        internal virtual void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }

        /// <summary>
        /// Also fetches again, since RefreshGridData copies the new checkbox state into PageParams
        /// before the service call.
        /// </summary>
        internal virtual void DoCheckBoxClick(object sender, EventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }
        /// <summary>
        /// A display-mode change only needs new columns, so the current DataSource is re-rendered
        /// and the service is not called.
        /// </summary>
        internal virtual void DoDropDownEditChange(object sender, EventArgs e)
        {
            InitGrid();
            this.grid.Refresh(this.grid.DataSource);
        }

        /// <summary>
        /// Base version only wires the number-column formatter; overrides build a layout first and
        /// then call this, because SetNumberColumnsEvent only reaches columns that already exist.
        /// </summary>
        protected virtual void InitGrid(bool isLoadAType = true)
        {
            SetNumberColumnsEvent();
        }

        //总账和辅助总账
        protected void InitGeneralBalanceGrid(string mode, string userCodeCaption, string fullNameCaption)
        {

                // Bands and columns are cleared first, so calling this again gives one fresh
                // layout instead of adding to the old one.
                this.grid.RemoveBands();
                this.grid.Columns.Clear();

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "usercode",
                    Caption = userCodeCaption
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "fullname",
                    Caption = fullNameCaption
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "qcdirection",
                    Caption = "方向",
                    ReportField = "期初方向"
                });
                // An unknown mode adds nothing after the opening-direction column.
                if (mode == "金额式")
                {
                    // Flat amount layout: opening and closing amounts always show a number, while
                    // debit and credit movement columns show blank for zero (DisplayEmptyForZero).
                    this.grid.Columns.Add(new XWNumberColumn()
                    {
                        DataField = "qctotal",
                        Caption = "期初金额",
                        DecimalDigits = 2
                    });
                    this.grid.Columns.Add(new XWNumberColumn()
                    {
                        DataField = "ndebitttl",
                        Caption = "借方",
                        DisplayEmptyForZero=true,
                        DecimalDigits = 2
                    });
                    this.grid.Columns.Add(new XWNumberColumn()
                    {
                        DataField = "nlendttl",
                        Caption = "贷方",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2
                    });
                    //余额
                    this.grid.Columns.Add(new TextColumn()
                    {
                        DataField = "direction",
                        Caption = "方向",
                        ReportField = "余额方向"
                    });
                    this.grid.Columns.Add(new XWNumberColumn()
                    {
                        DataField = "endtotal",
                        Caption = "余额",
                        DecimalDigits = 2
                    });
                }
                else if (mode == "数量金额式")
                {
                    //期初
                    var group1 = new Column() { Caption = "期初" };
                    var col1 = new XWNumberColumn()
                    {
                        DataField = "qcqty",
                        Caption = "数量",
                        ReportField = "期初数量",
                        DisplayThousandSeperator = true,
                        DecimalDigits = 4,
                        Parent = group1
                    };

                    var col2 = new XWNumberColumn()
                    {
                        DataField = "qcprice",
                        Caption = "单价",
                        ReportField = "期初单价",
                        DisplayThousandSeperator = true,
                        DecimalDigits = 4,
                        Parent = group1
                    };
                    var col3 = new XWNumberColumn()
                    {
                        DataField = "qctotal",
                        Caption = "金额",
                        ReportField = "期初金额",
                        DecimalDigits = 2,
                        Parent = group1
                    };
                    grid.Columns.Add(group1);

                    //借方
                    var group2 = new Column() { Caption = "借方" };
                    var col4 = new XWNumberColumn()
                    {
                        DataField = "ndebitqty",
                        Caption = "数量",
                        ReportField = "借方数量",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 4,
                        Parent = group2
                    };
                    var col5 = new XWNumberColumn()
                    {
                        DataField = "ndebitttl",
                        Caption = "金额",
                        ReportField = "借方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = group2
                    };
                    grid.Columns.Add(group2);
                    //贷方
                    var group3 = new Column() { Caption = "贷方" };
                    var col6 = new XWNumberColumn()
                    {
                        DataField = "nlendqty",
                        Caption = "数量",
                        ReportField = "贷方数量",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 4,
                        Parent = group3
                    };
                    var col7 = new XWNumberColumn()
                    {
                        DataField = "nlendttl",
                        Caption = "金额",
                        ReportField = "贷方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = group3
                    };
                    grid.Columns.Add(group3);

                    //余额
                    grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向" ,ReportField="余额方向"});
                    var group4 = new Column() { Caption = "余额" };
                    var col8 = new XWNumberColumn()
                    {
                        DataField = "endqty",
                        Caption = "数量",
                        ReportField = "余额数量",
                        DecimalDigits = 4,
                        Parent = group4
                    };
                    var col9 = new XWNumberColumn()
                    {
                        DataField = "endprice",
                        Caption = "单价",
                        ReportField = "余额单价",
                        DecimalDigits = 4,
                        Parent = group4
                    };
                    var col10 = new XWNumberColumn()
                    {
                        DataField = "endtotal",
                        Caption = "金额",
                        ReportField = "余额金额",
                        DecimalDigits = 2,
                        Parent = group4
                    };
                    grid.Columns.Add(group4);
                }
                else if (mode == "外币金额式")
                {
                    //期初
                    var group1 = new Column(){Caption = "期初"};
                    var col1 = new XWNumberColumn()
                    {
                        DataField = "qcoutmoney",
                        Caption = "外币",
                        ReportField = "期初外币",
                        DecimalDigits = 2,
                        Parent = group1
                    };

                    var col3 = new XWNumberColumn()
                    {
                        DataField = "qctotal",
                        Caption = "金额",
                        ReportField = "期初金额",
                        DecimalDigits = 2,
                        Parent = group1
                    };
                    grid.Columns.Add(group1);

                    //借方
                    var group2 = new Column() { Caption = "借方" };
                    var col4 = new XWNumberColumn()
                    {
                        DataField = "wndebitttl",
                        Caption = "外币",
                        ReportField = "借方外币",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = group2
                    };
                    var col5 = new XWNumberColumn()
                    {
                        DataField = "ndebitttl",
                        Caption = "金额",
                        ReportField = "借方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = group2
                    };
                    grid.Columns.Add(group2);

                    //贷方
                    var group3 = new Column() { Caption = "贷方" };
                    var col6 = new XWNumberColumn()
                    {
                        DataField = "wnlendttl",
                        Caption = "外币",
                        ReportField = "贷方外币",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = group3
                    };
                    var col7 = new XWNumberColumn()
                    {
                        DataField = "nlendttl",
                        Caption = "金额",
                        ReportField = "贷方金额",
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = group3
                    };
                    grid.Columns.Add(group3);


                    //余额
                    grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "余额方向" });
                    var group4 = new Column() { Caption = "余额" };
                    var col8 = new XWNumberColumn()
                    {
                        DataField = "endoutmoney",
                        Caption = "外币",
                        ReportField = "余额外币",
                        DecimalDigits = 2,
                        Parent = group4
                    };

                    var col10 = new XWNumberColumn()
                    {
                        DataField = "endtotal",
                        Caption = "金额",
                        ReportField = "余额金额",
                        DecimalDigits = 2,
                        Parent = group4
                    };
                    grid.Columns.Add(group4);
                }
            
        }

        //总账详细账和辅助总账详细账
        protected void InitGeneralDetailGrid(string mode)
        {

                this.grid.Columns.Clear();
                this.grid.RemoveBands();

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "date",
                    Caption = "日期"
                });
                

                // Hidden on screen (IsVisible false) but kept in printed output (ReportVisible
                // true), so the printout can show month and day as separate fields.
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "month",
                    Caption = "月",
                    ReportField = "月",
                    IsVisible = false,
                    ReportVisible = true
                });
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "day",
                    Caption = "日",
                    ReportField = "日",
                    IsVisible = false,
                    ReportVisible = true
                });
               
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "comment",
                    Caption = "凭证号数"
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "usercode",
                    Caption = "科目编号"
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "fullname",
                    Caption = "科目全名"
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "summary",
                    Caption = "摘要"
                });
                InternalInitGrid(mode);

            
        }

        /// <summary>
        /// Shared tail of the three detail layouts: debit, credit, direction and balance per mode,
        /// using debittotal/lendtotal rather than the balance layout's ndebitttl/nlendttl. An
        /// unknown mode adds no columns, and the grid keeps only the leading text columns.
        /// </summary>
        private void InternalInitGrid(string mode)
        {
            if (mode == "金额式")
            {
                this.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "借方",
                    DisplayEmptyForZero=true,
                    DecimalDigits = 2
                });

                this.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "贷方",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });

                // In amount mode the direction column has no ReportField, unlike the balance
                // layout's direction columns.
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "direction",
                    Caption = "方向"
                });
                this.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "endtotal",
                    Caption = "余额",
                    DecimalDigits = 2
                });
            }
            else if (mode == "数量金额式")
            {
                //借方
                var group3 = new Column() { Caption = "借方" };
                var col6 = new XWNumberColumn()
                {
                    DataField = "debitqty",
                    Caption = "数量",
                    ReportField = "借方数量",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 4,
                    Parent = group3
                };
                var col7 = new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "金额",
                    ReportField = "借方金额",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = group3
                };
                this.grid.Columns.Add(group3);

                //贷方
                var group4 = new Column() { Caption = "贷方" };
                var col8 = new XWNumberColumn()
                {
                    DataField = "lendqty",
                    Caption = "数量",
                    ReportField = "贷方数量",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 4,
                    Parent = group4
                };

                var col9 = new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "金额",
                    ReportField = "贷方金额",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = group4
                };
                this.grid.Columns.Add(group4);
                //余额
                this.grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向" });
                var group5 = new Column() { Caption = "余额" };
                var col10 = new XWNumberColumn()
                {
                    DataField = "endqty",
                    Caption = "数量",
                    ReportField = "余额数量",
                    DecimalDigits = 4,
                    Parent = group5
                };
                var col11 = new XWNumberColumn()
                {
                    DataField = "endprice",
                    Caption = "单价",
                    ReportField = "余额单价",
                    DecimalDigits = 4,
                    Parent = group5
                };
                var col12 = new XWNumberColumn()
                {
                    DataField = "endtotal",
                    Caption = "金额",
                    ReportField = "余额金额",
                    DecimalDigits = 2,
                    Parent = group5
                };
                this.grid.Columns.Add(group5);
            }
            else if (mode == "外币金额式")
            {
                //借方
                var group3 = new Column() { Caption = "借方" };
                var col6 = new XWNumberColumn()
                {
                    DataField = "wdebittotal",
                    Caption = "外币",
                    ReportField = "借方外币",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = group3
                };
                var col7 = new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "金额",
                    ReportField = "借方金额",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = group3
                };
                this.grid.Columns.Add(group3);

                //贷方
                var group4 = new Column() { Caption = "贷方" };
                var col8 = new XWNumberColumn()
                {
                    DataField = "wlendtotal",
                    Caption = "外币",
                    ReportField = "贷方外币",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = group4
                };

                var col9 = new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "金额",
                    ReportField = "贷方金额",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = group4
                };
                this.grid.Columns.Add(group4);
                //余额
                this.grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向" });
                var group5 = new Column() { Caption = "余额" };
                var col10 = new XWNumberColumn()
                {
                    DataField = "endoutmoney",
                    Caption = "外币",
                    ReportField = "余额外币",
                    DecimalDigits = 2,
                    Parent = group5
                };

                var col12 = new XWNumberColumn()
                {
                    DataField = "endtotal",
                    Caption = "金额",
                    ReportField = "余额金额",
                    DecimalDigits = 2,
                    Parent = group5
                };
                this.grid.Columns.Add(group5);
            }
        }

        //总账明细账和辅助总账明细账
        protected void InitGeneralDetailGrid2(string mode)
        {

                this.grid.Columns.Clear();
                this.grid.RemoveBands();

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "date",
                    Caption = "日期"
                });


                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "month",
                    Caption = "月",
                    ReportField = "月",
                    IsVisible = false,
                    ReportVisible = true
                });
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "day",
                    Caption = "日",
                    ReportField = "日",
                    IsVisible = false,
                    ReportVisible = true
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "comment",
                    Caption = "凭证号数"
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "summary",
                    Caption = "摘要"
                });
                InternalInitGrid(mode);
        }

        //固定资产折旧明细账
        protected void InitGeneralDetailGrid3(string mode)
        {
            this.grid.Columns.Clear();
            this.grid.RemoveBands();

            var col1 = new Column() { Caption = "日期" };
            var col2 = new TextColumn()
            {
                DataField = "year",
                Caption = "年",
                ReportField = "年",
                Width = DataGridLength.SizeToCells,
                Parent = col1
            };
            var col3 = new TextColumn()
            {
                DataField = "cmonth",
                Caption = "月",
                ReportField = "月",
                Width = DataGridLength.SizeToCells,
                Parent = col1
            };
            this.grid.Columns.Add(col1);

            this.grid.Columns.Add(new TextColumn()
            {
                DataField = "summary",
                Caption = "摘要"
            });
            InternalInitGrid(mode);
        }

        //所有账簿的多栏账
        protected void InitMutilColGrid(bool isLoadAType = true)
        {
           
                this.grid.Columns.Clear();
                this.grid.RemoveBands();

                Column col1 = new Column() { Caption = this.accountYear };
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "date",
                    Caption = "日期"
                });


                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "month",
                    Caption = "月",
                    ReportField = "月",
                    IsVisible = false,
                    ReportVisible = true
                });
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "day",
                    Caption = "日",
                    ReportField = "日",
                    IsVisible = false,
                    ReportVisible = true
                });
                // Here the voucher number comes from "number" and the summary from "comment",
                // unlike the detail layouts.
                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "number",
                    Caption = "凭证号数"
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "comment",
                    Caption = "摘要"
                });

                this.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "借方",
                    ReportField = "借方金额",
                    DisplayEmptyForZero=true,
                    DecimalDigits = 2
                });

                this.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "贷方",
                    ReportField = "贷方金额",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });

                this.grid.Columns.Add(new TextColumn()
                {
                    DataField = "direction",
                    Caption = "方向"
                });
                this.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "endtotal",
                    Caption = "余额",
                    ReportField = "余额金额",
                    DecimalDigits = 2
                });
                // Child accounts are looked up by the order index passed in
                // PageParams["ii_Orderidndx"].
                if (isLoadAType)
                    atypeSonList = this.Service.GetSonAtype(this.PageParams.GetValue<int>("ii_Orderidndx"));
                // With no child list the fixed columns are the whole layout, and
                // SetNumberColumnsEvent still has to run afterwards in InitGrid.
                if (atypeSonList == null)
                    return;
                var col2 = new Column()
                {
                    Caption = this.PageParams["is_Direction"].ToString().ToLower() == "d" ? "借方" : "贷方",
                };
                 foreach (IHashObject item in atypeSonList)
                {
                    // Each child gets its own column with DataField "field_" + usercode and
                    // ReportField "usercode fullname"; for example usercode "1001" and fullname
                    // "Cash" give field_1001 and "1001 Cash". Rows must carry those keys for
                    // values to show.
                    var col3 = new XWNumberColumn()
                    {
                        TypeName="accounttotal",
                        DataField = string.Format("field_{0}", item["usercode"].ToString()),
                        Caption = item["fullname"].ToString(),
                        ReportField=string.Format("{0} {1}",item["usercode"].ToString(),item["fullname"].ToString()),
                        DisplayEmptyForZero = true,
                        DecimalDigits = 2,
                        Parent = col2
                    };
                     
                }
                 // The band is added only when at least one child column attached itself through
                 // Parent, so an empty list leaves no empty header.
                 if (col2.Children.Count > 0)
                     grid.Columns.Add(col2);

           
        }


        /// <summary>
        /// Writes the period into lblCondition. With DateType 1 the period ints are split into year
        /// and two-digit month, e.g. BeginPeriod 202403 gives 2024 and 202403 - 202400 = 3, shown
        /// as "2024.03". Otherwise the is_STime and is_ETime dates are shown as yyyy.MM.dd.
        /// </summary>
        protected virtual void ShowQueryParamStr()
        {
            string startDate, endDate;

            if (this.PageParams.GetValue<int>("DateType", 0) == 1)
            {
                startDate = (this.PageParams.GetValue<int>("BeginPeriod", 0) / 100).ToString() + "."
                            + (this.PageParams.GetValue<int>("BeginPeriod", 0) - (this.PageParams.GetValue<int>("BeginPeriod", 0) / 100) * 100).ToString("D2");
                endDate = (this.PageParams.GetValue<int>("EndPeriod", 0) / 100).ToString() + "."
                            + (this.PageParams.GetValue<int>("EndPeriod", 0) - (this.PageParams.GetValue<int>("EndPeriod", 0) / 100) * 100).ToString("D2");
            }
            else
            {
                startDate = this.PageParams.GetValue<DateTime>("is_STime").ToString("yyyy.MM.dd");
                endDate = this.PageParams.GetValue<DateTime>("is_ETime").ToString("yyyy.MM.dd");
            }
           this. lblCondition.Text = string.Format("期间：{0}--{1}", startDate, endDate);
        }

        /// <summary>
        /// Fetch path used by the selector, checkbox and summary-filter handlers; the label is
        /// rewritten after each fetch in case PageParams changed.
        /// </summary>
        protected virtual void RefreshGridData()
        {
            if (this.chkFilterZero != null)
            {
                // Two keys carry the same choice in opposite sense: checked gives isFilterZero
                // true and HaveZero 0, unchecked gives false and 1.
                this.PageParams["isFilterZero"] = this.chkFilterZero.IsChecked;
                this.PageParams["HaveZero"] = this.chkFilterZero.IsChecked ? 0 : 1;
            }
            this.grid.Refresh(this.Service.GetDataSource(this.PageParams));

            ShowQueryParamStr();
        }

        /// <summary>
        /// Row background: no data gives white; vchcode 0 gives white when summary is empty and
        /// DBE8EE otherwise; a nonzero vchcode gives CFFAD8 when "accounte" is empty and #F1F7F8
        /// otherwise.
        /// </summary>
        internal virtual void OnRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject data = e.RowData as IHashObject;
            if (data == null)
                e.BackColor = "white";
            else if (data.GetValue<int>("vchcode") == 0)
                e.BackColor = string.IsNullOrEmpty(data.GetValue<string>("summary",string.Empty)) ? "white" : "DBE8EE";
            else
                e.BackColor = string.IsNullOrEmpty(data.GetValue<string>("accounte", string.Empty)) ? "CFFAD8" : "#F1F7F8";
        }

        /// <summary>
        /// Opens the voucher of the selected row. A row without a vchcode goes to
        /// UIUtils.CheckError with a message asking the user to move to a row with activity.
        /// </summary>
        internal void btnVoucher_Click(object sender, EventArgs e)
        {
            if (this.grid.SelectedRowData == null)
                return;
            int voucherCode = this.grid.SelectedRowData.GetValue<int>("vchcode", 0);
            UIUtils.CheckError(voucherCode == 0, "请将光标移动到有发生的数据行上，再调阅凭证。");
            // Checked after the vchcode test, so a click is ignored while a voucher opened from
            // here is still open; the flag comes back in the callback.
            if (!this.canLoadVoucher) return;
            this.canLoadVoucher = false;
            CommonFunc.LoadVoucher(voucherCode, false, false, true, (voucherForm, closedArgs) =>
                                                                     {
                                                                         this.canLoadVoucher = true;
                                                                     });
        }

        /// <summary>
        /// Opens the summary-filter dialog seeded with the current is_SummFlat value; on Ok the
        /// chosen value is copied back into PageParams and the report is fetched again.
        /// </summary>
        internal void btnSummary_Click(object sender, EventArgs e)
        {
            var summary = new SummaryAction();
            summary.PageParams["is_SummFlat"] = PageParams.GetValue<string>("is_SummFlat");
            summary.Form.ShowModal();
            summary.Form.Ok += (sender1, e1) =>
                                 {
                                     this.PageParams["is_SummFlat"] = summary.PageParams.GetValue<string>("is_SummFlat");
                                     this.RefreshGridData();
                                 };
        }

        /// <summary>
        /// A double-click behaves like the voucher button, including the vchcode check and the
        /// one-window guard.
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            btnVoucher_Click(sender, e);
        }       

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/辅助账查询",false);
        }
        /// <summary>
        /// Paints negative values red. DoGetDisplayText shows negatives as their absolute value, so
        /// the red color is what marks the sign on screen.
        /// </summary>
        internal virtual void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            if (e.RowData == null)
                return;
            if (e.Column is XWNumberColumn)
            {
                IHashObject data = e.RowData as IHashObject;
                if (data.GetValue<decimal>(e.Column.DataField) < 0)
                   e.TextColor = "red";
                 
            }
        }

        /// <summary>
        /// Handlers are attached to top-level grid.Columns and to number columns whose Parent is a
        /// group band.
        /// </summary>
        protected void SetNumberColumnsEvent()
        {
            // Only top-level number columns and the direct children of band columns are wired;
            // deeper nesting would be missed. The layouts here use at most one band level.
            foreach (Column col in grid.Columns)
            {
                if (col is XWNumberColumn)
                    (col as XWNumberColumn).GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(DoGetDisplayText);
                else if (col.Children != null)
                {
                    foreach (Column child in col.Children)
                    {
                        if (child is XWNumberColumn)
                            (child as XWNumberColumn).GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(DoGetDisplayText);
                    }
                }
            }
        }

        /// <summary>
        /// Formatting: a negative value is shown as its absolute value; a zero is shown as a zero
        /// string only for fields in displayZeroClumn; a positive value is shown as-is. With isXXKM
        /// on, rows flagged isHeji show blank for fields in displayEmptyInXXKM.
        /// </summary>
        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
           
            if (e.RowData == null)
                return;
            if (e.Column is XWNumberColumn)
            {
                IHashObject data = e.RowData as IHashObject;
                // A row for which CommonFunc.HashObjectIsNull is true never shows a zero string,
                // even for fields in displayZeroClumn.
                bool isHeji = ClientCommonLibrary.Common.CommonFunc.HashObjectIsNull(data);
                if (data.GetValue<decimal>(e.Column.DataField) < 0)
                {
                    //明细账负数需要显示成正数
                    if (this.isXXKM && data.GetValue<bool>("isHeji",false) &&  displayEmptyInXXKM.IndexOf(e.Column.DataField) >= 0)
                        e.Text = string.Empty;
                    else
                        e.Text = NumberUtils.Format(Math.Abs(data.GetValue<decimal>(e.Column.DataField)).ToString(), (e.Column as XWNumberColumn).DecimalDigits, (e.Column as XWNumberColumn).DecimalDigits, (e.Column as XWNumberColumn).DecimalDigits == 2, true);

                }
                else if (data.GetValue<decimal>(e.Column.DataField) == 0)
                {
                    // Zero string rule, traced: in displayZeroClumn, not an
                    // isHeji-by-HashObjectIsNull row, and either isXXKM off, the row's isHeji flag
                    // false, or the field matched by "qctotal,endtotal". So with isXXKM on, an
                    // isHeji row still shows 0.00 for qctotal but blank for qcqty.
                    if (this.displayZeroClumn.IndexOf(e.Column.DataField) >= 0)
                        e.Text = !isHeji && (!isXXKM || !data.GetValue<bool>("isHeji", false) || ("qctotal,endtotal".IndexOf(e.Column.DataField) >= 0)) ? ReturnZeroString((e.Column as XWNumberColumn).DecimalDigits) : string.Empty;
                    else
                        e.Text = string.Empty;
                }
                else
                {
                    if (this.isXXKM && data.GetValue<bool>("isHeji", false) && displayEmptyInXXKM.IndexOf(e.Column.DataField) >= 0)
                        e.Text = string.Empty;
                    else
                        e.Text = NumberUtils.Format(e.Value, (e.Column as XWNumberColumn).DecimalDigits, (e.Column as XWNumberColumn).DecimalDigits, (e.Column as XWNumberColumn).DecimalDigits == 2, true);

                }
            }
        }

        /// <summary>
        /// 显示小数的0
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private string ReturnZeroString(int count)
        {
            // Builds a zero with the column's decimals: 2 gives "0.00", 4 gives "0.0000", and 0 or
            // less gives "0".
            return count <= 0 ?
                        "0" :
                        string.Format("0.{0}", new String('0', count));
        }

        /// <summary>
        /// 设置为0时
        /// </summary>
        protected void AddDisplayZeroClumns()
        {
            // Opening and closing fields whose zeros should be visible; subclasses call this to
            // opt in. Calling it twice adds duplicates, which is harmless because DoGetDisplayText
            // only tests presence with IndexOf.
            displayZeroClumn.Add("qctotal");
            displayZeroClumn.Add("endtotal");
            displayZeroClumn.Add("qcqty");
            displayZeroClumn.Add("qcprice");
            displayZeroClumn.Add("endqty");
            displayZeroClumn.Add("endprice");
            displayZeroClumn.Add("qcoutmoney");
            displayZeroClumn.Add("endwtotal");

        }

        /// <summary>
        /// Adds start and end dates to the print header from is_STime and is_ETime as strings,
        /// whatever DateType is; ShowQueryParamStr formats periods differently.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            this.AddMasterField("开始日期", this.PageParams.GetValue<string>("is_STime"), ref e);
            this.AddMasterField("结束日期", this.PageParams.GetValue<string>("is_ETime"), ref e);
        }

        /// <summary>
        /// 获得选中科目的科目类型列表
        /// </summary>
        /// <returns></returns>
        protected HashObjectList GetBalanceDetailList(bool displayAll)
        {
            // With displayAll and a non-empty data source, every grid row with a typeid is copied
            // (typeid, usercode, fullname). Otherwise only the selected row is copied, even when
            // its typeid is empty. No selection gives an empty list.
            HashObjectList list = new HashObjectList();
            if (displayAll && grid.DataSource.Count > 0)
            {
                // Walks grid.RowCount rows, while the guard above checks DataSource.Count.
                for (int i = 0; i < grid.RowCount; i++)
                {
                    IHashObject row = this.grid.GetRowData(i);
                    // Rows without a typeid are skipped here only; the single-selection branch
                    // below has no such check.
                    if (string.IsNullOrEmpty(row.GetValue<string>("typeid")))
                        continue;
                    HashObject data = new HashObject();
                    data["typeid"] = row.GetValue<string>("typeid");
                    data["usercode"] = row.GetValue<string>("usercode");
                    data["fullname"] = row.GetValue<string>("fullname");
                    list.Add(data);
                }
            }
            else
            {
                IHashObject row = this.grid.SelectedRowData;
                if (row != null)
                {
                    HashObject data = new HashObject();
                    data["typeid"] = row.GetValue<string>("typeid");
                    data["usercode"] = row.GetValue<string>("usercode");
                    data["fullname"] = row.GetValue<string>("fullname");
                    list.Add(data);
                }
            }
            return list;
        }


    }
}
