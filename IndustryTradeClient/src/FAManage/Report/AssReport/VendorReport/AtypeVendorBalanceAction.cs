/*
 * Drives a vendor balance report for a chosen account: it builds grid columns for one of three
 * display modes, keeps the mode dropdown, the account selector and the page parameters in step,
 * and opens a detail ledger for one vendor or for all of them. The dropdown text is the state that
 * ties these together. InitGrid reads it to pick a column layout, RefreshGridData writes it into
 * PageParams as GridType, and SetReportTitle appends it to the report name. Wherever the mode can
 * change (startup, the query dialog, the dropdown), the grid is rebuilt before data is refreshed
 * so that the columns match the data requested. The selector value and the recorded is_Xtypeid are
 * reloaded from PageParams each time new conditions arrive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public class AtypeVendorBalanceAction:AssReportParenAction<AtypeVendorBalanceForm,AtypeVendorBalanceServiceProxy>
    {
        #region 属性
        /// <summary>
        /// Holds the is_Xtypeid parameter as last loaded at startup or from the query dialog; the
        /// detail button forwards it as AllSelTypeId.
        /// </summary>
        private string FSelBaseTypeId = "";
        #endregion

        #region 方法

        #region 初始化
        public AtypeVendorBalanceAction(AtypeVendorBalanceForm form)
            : base(form)
        {
        }

        public AtypeVendorBalanceAction()
        {
        }

        protected override AtypeVendorBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeVendorBalanceForm>("FAManage/Report/AssReport/VendorReport/AtypeVendorBalance.gaml");
        }

        public override void Initialize()
        {
            // The dropdown must hold its index before InitGrid runs, because InitGrid picks the
            // column layout from its text; SelectIndex defaults to 0 when the caller did not pass
            // it.
            InitialAccountMode(Form.ddeMode);
            ResetGridType(PageParams.GetValue<int>("SelectIndex", 0));
            AddDisplayZeroClumns();

            base.Initialize();
            // Columns are built and the first load runs before the selector restrictions and value
            // below are assigned.
            InitGrid();
            //默认加载数据
            RefreshGridData();
            /*为供应商选择赋默认值*/
            //科目过滤
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0100000000";
            //多选过滤
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption> { ClientCommonLibrary.Common.BaseSelectOption.Multi };

            // Only Value is set here; Text is filled later by the queued name lookup below.
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            //记录默认科目
            FSelBaseTypeId = PageParams.GetValue<string>("is_Xtypeid", "");
            // The lookup is queued on the UI dispatcher rather than run inline, so Initialize
            // returns first and the selector's Text is set on a later dispatcher pass.
            Form.Dispatcher.BeginInvoke(
                     (
                     ) =>
                     {
                         //获取科目名称
                         Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                     }

             );
        }
        #endregion

        #region 按钮方法
        //过滤单据
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // The query dialog path is formatted with the fixed prefix IndustryTrade.
            Form _Form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/AtypeVendorBalanceQuery.gaml"
                , "IndustryTrade"));
            // Everything below runs only when the dialog is confirmed; otherwise the current
            // parameters, grid and selector stay as they were.
            _Form.Ok += (sender1, e1) =>
            {
                // Dialog parameters are copied into this page's parameters, so later refreshes and
                // the detail button see the new conditions.
                _Form.PageParams.CopyTo(PageParams);
                // ForeignId picks the mode: 0 (or missing) gives dropdown index 0, any other value
                // gives index 2; index 1 is never chosen from here.
                if (PageParams.GetValue<int>("ForeignId", 0) == 0)
                    ResetGridType(0);
                else
                    ResetGridType(2);
                // Rebuilt after the index change so that the column layout follows the new mode
                // text.
                InitGrid();
                Form.edtAtype.Value = PageParams["is_AtypeId"];
                //记录默认科目
                FSelBaseTypeId = PageParams.GetValue<string>("is_Xtypeid", "");
                //获取科目名称
                Form.Dispatcher.BeginInvoke(()=>Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""));
                // The refresh runs last, after the mode, account and recorded is_Xtypeid have all
                // been updated.
                RefreshGridData();
            };
        }

        //点击明细账
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            //选择单个供应商或者所有供应商明细
            MultiRadioBoxAction action = new MultiRadioBoxAction();
            action.PageParams["title"] = "请选择";
            // Item order sets the result: index 0 means the vendor in the selected row, 1 means
            // all vendors.
            action.PageParams["items"] = new string[] { "当前供应商", "所有供应商" };
            action.ExecuteModal();
            // The handler is attached after ExecuteModal is called; a missing result defaults to
            // 0, the single-vendor choice.
            action.Form.Ok += (s1, e1) =>
            {
                int _result = action.Form.PageParams.GetValue<int>("result", 0);
                //单个供应商时，需要选中一个供应商
                if (_result == 0 && (grid.SelectedRowData == null ||
                    string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("btypeid", string.Empty))))
                {
                    // Only the single-vendor choice needs a row: no selection, or a row whose
                    // btypeid is empty, ends here with a message and opens nothing.
                    MessageBox.Show("请选择一个供应商再查看明细账。");
                }
                else
                {
                    // Written into this page's own parameters before cloning, so the value also
                    // stays in this report's PageParams after the detail opens.
                    PageParams["AllSelTypeId"] = FSelBaseTypeId;
                    AtypeVendorDetailAction vendaDetailAction = new AtypeVendorDetailAction();
                    // The detail gets a clone, so the entries set below do not change this
                    // report's parameters.
                    vendaDetailAction.PageParams = PageParams.Clone();
                    // For one vendor, both is_BtypeId and is_Xtypeid become the row's btypeid; for
                    // all vendors, is_BtypeId is empty and is_Xtypeid keeps this report's value.
                    vendaDetailAction.PageParams["is_BtypeId"] = _result == 0 ? this.grid.SelectedRowData["btypeid"].ToString() : "";
                    vendaDetailAction.PageParams["is_Xtypeid"] = _result == 0 ? this.grid.SelectedRowData.GetValue<string>("btypeid") : PageParams["is_Xtypeid"];
                    // The flag is true only for the all-vendors choice; for example, result 1
                    // calls GetBalanceDetailList(true).
                    vendaDetailAction.PageParams["DetailList"] = GetBalanceDetailList(_result != 0);
                    //过滤零
                    vendaDetailAction.PageParams["ShowZeroDetail"] = !Form.chkFilterZero.IsChecked;
                    //数据格式
                    vendaDetailAction.PageParams["DisplayMode"] = Form.ddeMode.Text;
                    //MDI菜单打开
                    vendaDetailAction.ExecuteMDI();
                }
            };
        }

        //初始化grid，加载表头
        protected override void InitGrid(bool isLoadAType = true)
        {
            //移除所有分组信息
            this.grid.RemoveBands();
            // Bands and columns are cleared first so that repeated calls on mode changes do not
            // stack columns on top of the old ones.
            this.grid.Columns.Clear();

            //添加供应商编号
            this.grid.Columns.Add(new TextColumn { DataField = "busercode", Caption = "供应商编号" });
            //添加供应商全名
            this.grid.Columns.Add(new TextColumn { DataField = "bfullname", Caption = "供应商全名" });

            // The layout is chosen by the dropdown text, not its index: 数量金额式 and 外币金额式 get
            // grouped headers, and any other text, including an empty one, falls through to the
            // flat 备查式 layout.
            if (Form.ddeMode.Text == "数量金额式")
            {
                #region 数量金额式
                this.grid.Columns.Add(new TextColumn { DataField = "inidirection", Caption = "方向" ,ReportField="期初方向"});
                // A group header holds no data. Each XWNumberColumn below joins it through Parent
                // and is not added to the grid itself; the group is added after its children are
                // set.
                Column inicolumn = new Column { Caption = "期初" };
                new XWNumberColumn
                {
                    // ReportField prefixes the group name to the caption, so children that share a
                    // caption such as 数量 in the 期初, 借方 and 贷方 groups get distinct names (期初数量,
                    // 借方数量, 贷方数量).
                    DataField = "iniqty",
                    Caption = "数量",
                    ReportField = "期初数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = inicolumn
                };
                new XWNumberColumn
                {
                    DataField = "iniprice",
                    Caption = "单价",
                    ReportField = "期初单价",
                    TypeName = "price4",
                    DisplayEmptyForZero = true,
                    Parent = inicolumn
                };
                new XWNumberColumn
                {
                    // Amount columns fix two decimals, while the quantity and price columns leave
                    // DecimalDigits unset.
                    DataField = "initotal",
                    Caption = "金额",
                    ReportField = "期初金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = inicolumn
                };
                this.grid.Columns.Add(inicolumn);

                // The debit and credit groups have quantity and amount only, with no price column.
                Column debitcolumn = new Column { Caption = "借方" };
                new XWNumberColumn
                {
                    DataField = "debitqty",
                    Caption = "数量",
                    ReportField = "借方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = debitcolumn
                };
                new XWNumberColumn
                {
                    DataField = "debittotal",
                    Caption = "金额",
                    ReportField = "借方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = debitcolumn
                };
                this.grid.Columns.Add(debitcolumn);

                Column lendcolumn = new Column { Caption = "贷方" };
                new XWNumberColumn
                {
                    DataField = "lendqty",
                    Caption = "数量",
                    ReportField = "贷方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = lendcolumn
                };
                new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "金额",
                    ReportField = "贷方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = lendcolumn
                };
                this.grid.Columns.Add(lendcolumn);

                // This is the second column captioned 方向; its ReportField 余额方向 keeps it apart from
                // the opening direction column.
                this.grid.Columns.Add(new TextColumn { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                Column balancecolumn = new Column { Caption = "余额" };
                new XWNumberColumn
                {
                    DataField = "balanceqty",
                    Caption = "数量",
                    ReportField = "余额数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = balancecolumn
                };
                new XWNumberColumn
                {
                    DataField = "balanceprice",
                    Caption = "单价",
                    ReportField = "余额单价",
                    TypeName = "price4",
                    DisplayEmptyForZero = true,
                    Parent = balancecolumn
                };
                new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "金额",
                    ReportField = "余额金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = balancecolumn
                };
                this.grid.Columns.Add(balancecolumn);
                #endregion
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                #region 外币金额式
                // Foreign mode adds a currency column and shows each amount twice: original
                // currency (fields such as wdebittotal) and local currency.
                this.grid.Columns.Add(new TextColumn { DataField = "foreignname", Caption = "币种" });
                this.grid.Columns.Add(new TextColumn { DataField = "inidirection", Caption = "方向" ,ReportField="期初方向"});
                Column inicolumn = new Column { Caption = "期初" };
                new XWNumberColumn
                {
                    DataField = "iniwtotal",
                    Caption = "原币",
                    ReportField = "期初原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = inicolumn
                };
                new XWNumberColumn
                {
                    DataField = "initotal",
                    Caption = "本币",
                    ReportField = "期初本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = inicolumn
                };
                this.grid.Columns.Add(inicolumn);

                Column debitcolumn = new Column { Caption = "借方" };
                new XWNumberColumn
                {
                    DataField = "wdebittotal",
                    Caption = "原币",
                    ReportField = "借方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = debitcolumn
                };
                new XWNumberColumn
                {
                    // initotal, debittotal, lendtotal and balancetotal keep the same field names
                    // in every layout, so these columns stay bound to the same data across modes.
                    DataField = "debittotal",
                    Caption = "本币",
                    ReportField = "借方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = debitcolumn
                };
                this.grid.Columns.Add(debitcolumn);

                Column lendcolumn = new Column { Caption = "贷方" };
                new XWNumberColumn
                {
                    DataField = "wlendtotal",
                    Caption = "原币",
                    ReportField = "贷方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = lendcolumn
                };
                new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "本币",
                    ReportField = "贷方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = lendcolumn
                };
                this.grid.Columns.Add(lendcolumn);

                this.grid.Columns.Add(new TextColumn { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });

                Column balancecolumn = new Column { Caption = "余额" };
                new XWNumberColumn
                {
                    DataField = "balancewtotal",
                    Caption = "原币",
                    ReportField = "余额原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = balancecolumn
                };
                new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "本币",
                    ReportField = "余额本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = balancecolumn
                };
                this.grid.Columns.Add(balancecolumn);
                #endregion
            }
            else
            {
                #region 备查式
                //期初方向
                this.grid.Columns.Add(new TextColumn { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                //期初
                this.grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "initotal",
                    Caption = "期初金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                //借方
                this.grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "debittotal",
                    Caption = "借方",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                //贷方
                this.grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "贷方",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                //余额方向
                this.grid.Columns.Add(new TextColumn { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                //余额
                this.grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "余额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                #endregion
            }
            //给所有的金额列添加事件
            SetNumberColumnsEvent();
        }
        //查询
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The selector value is stored before the base handler runs, so the base sees the
            // newly chosen account in is_AtypeId.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            base.SetReportTitle(action);
            // The report name carries the current mode, for example 科目供应商总账--外币金额式.
            action.CMReportName = string.Format("科目供应商总账--{0}", Form.ddeMode.Text);
        }
        //关闭
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        //刷新报表数据
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // This refreshes data only and does not rebuild columns, so it relies on the layout
            // already matching the dropdown.
            RefreshGridData();
        }
        //刷新数据
        protected override void RefreshGridData()
        {
            // GridType is set to the dropdown text just before the base refresh, so the request
            // carries the same mode that chose the columns.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        /// <summary>
        /// 在下拉框选择改变之后，不管下面的grid中是否有数据，都应该重绘grid
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            // Columns come first, then data: InitGrid reads the new text and RefreshGridData then
            // sends it as GridType.
            InitGrid();
            RefreshGridData();
        }

        /// <summary>
        /// 查询条件传回来之后需要调用该
        /// </summary>
        /// <param name="SelectIndex"></param>
        private void ResetGridType(int SelectIndex)
        {
            // Only 0, 1 and 2 are mapped; any other value leaves the dropdown where it was.
            if (SelectIndex == 0)
            {
                Form.ddeMode.SelectedIndex = 0;
            }
            else if (SelectIndex == 1)
            {
                Form.ddeMode.SelectedIndex = 1;
            }
            else if (SelectIndex == 2)
            {
                Form.ddeMode.SelectedIndex = 2;
            }
        }

        #endregion

        #endregion

    }
}
