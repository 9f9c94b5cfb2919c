/*
 * Builds and drives a customer account detail ledger screen whose grid columns depend on the
 * chosen ledger mode. Initialize reads the mode and customer from PageParams, builds the columns,
 * then loads data. Choosing a customer or changing the mode rebuilds the columns with InitGrid and
 * then reloads with RefreshGridData, always in that order. RefreshGridData writes the current mode
 * back to PageParams, so the mode text on Form.ddeMode is the state all these steps share.
 */
using ClientCommonLibrary.Common;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;
using System;
using System.Collections.Generic;
namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// Screen logic for the customer account detail form, paired with its service proxy through the
    /// generic base, which supplies Form, Service, PageParams and grid.
    /// </summary>
    public class CustomerAtypeDetailAction : AssReportParenAction<CustomerAtypeDetailForm, CustomerAtypeDetailServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// Sets up the mode drop-down, restores the mode and customer passed in through PageParams,
        /// builds the columns and loads the first data, then styles the form and the customer
        /// selector.
        /// </summary>
        public override void Initialize()
        {
            //账本模式
            InitialAccountMode(Form.ddeMode);
            //添加零金额科目
            AddDisplayZeroClumns();

            // Defaults to the plain amount mode when the caller passed no GridType.
            string gridType = PageParams.GetValue<string>("GridType", "金额式");
            Form.ddeMode.Text = gridType;
            // Maps the mode text to the drop-down value: for example "外币金额式" gives 3, "数量金额式"
            // gives 2, and "金额式" or any other text gives 1.
            Form.ddeMode.Value = gridType.Equals("外币金额式") ? 3 : (gridType.Equals("数量金额式") ? 2 : 1);
            // The base setup runs after the mode is set and before InitGrid, which chooses columns
            // from Form.ddeMode.Text.
            base.Initialize();
            InitGrid();
            RefreshGridData();
            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";
            // Lets the customer selector pick several entries at once.
            Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.MultiSelect };
            // The selector value comes from is_Xtypeid, the same key DoSelectorSelected writes, so
            // the chosen customer carries over in PageParams.
            Form.edtBtype.Value = PageParams["is_Xtypeid"];
            //延迟设置 :客户全称
            Form.Dispatcher.BeginInvoke(() => Form.edtBtype.Text = Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", ""));

        }
        #endregion
        #region 事件处理
        /// <summary>
        /// 客户、供应商选中时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both keys receive the same selected value, keeping is_BtypeId and is_Xtypeid in step
            // for later reads such as Initialize.
            PageParams["is_BtypeId"] = (sender as XWSelectorEdit).Value;
            PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            // Columns are rebuilt before the reload, the same order Initialize and
            // DoDropDownEditChange use.
            InitGrid();
            RefreshGridData();
        }
        /// <summary>
        /// 设置报表页顶页名
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            // The base title is set first and then the report name is replaced, so the printed
            // name always ends with the current mode text, for example "客户科目明细账--金额式".
            base.SetReportTitle(action);
            action.CMReportName = string.Format("客户科目明细账--{0}", Form.ddeMode.Text);
        }
        /// <summary>
        /// 关闭点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        { 
            
            Form.Close();

            
        }
        /// <summary>
        /// 下拉框选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {

            // The column set depends on the mode, so the grid must be rebuilt before fresh rows
            // are loaded into it.
            InitGrid();
            RefreshGridData();
        }
        /// <summary>
        /// 刷新表格数据
        /// </summary>
        protected override void RefreshGridData()
        {
            // The mode is stored before base.RefreshGridData runs, so anything reading PageParams
            // during the reload sees the current mode, and Initialize finds it under GridType.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        /// <summary>
        /// 获取表格样式（根据模式显示对应不同列）
        /// </summary>
        /// <param name="isLoadAType"></param>
        protected override void InitGrid(bool isLoadAType = true)
        {
            //先清空原有列
            grid.RemoveBands();
            // InitGrid runs on every mode change and customer selection, so bands and columns are
            // cleared first; otherwise each call would add another copy of every column.
            grid.Columns.Clear();
            //组装列
            grid.Columns.Add(new TextColumn
            {
                DataField = "ausercode",
                Caption = "科目编号"
            });
            grid.Columns.Add(new TextColumn
            {
                DataField = "afullname",
                Caption = "科目全名"
            });
            grid.Columns.Add(new TextColumn
            {
                DataField = "date",
                Caption = "日期"
            });
            grid.Columns.Add(new TextColumn
            {
                DataField = "number",
                Caption = "凭证号数"
            });
            grid.Columns.Add(new TextColumn
            {
                DataField = "summary",
                Caption = "摘要"
            });

            // The five leading text columns are shared by every mode; the branches below add the
            // amount columns. If the mode text matches none of the three, only those five columns
            // are shown.
            if (Form.ddeMode.Text == "金额式")
            {
                // Plain amount mode uses flat columns: debit, credit, direction and balance, each
                // with two decimals and blank cells for zero.
                grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "debittotal",
                    Caption = "借方",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "贷方",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                grid.Columns.Add(new TextColumn
                {
                    DataField = "direction",
                    Caption = "方向",
                    ReportField = "方向"
                });
                grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "余额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
            } 
            else if (Form.ddeMode.Text == "数量金额式")
            {
                // Quantity-amount mode groups columns under parent headers; only the parent is
                // added to the grid, and each child is tied to it solely through its Parent
                // property, so reassigning childColumn does not drop the earlier child.
                Column parentColumn = new Column();
                parentColumn = new Column { Caption = "借方" };
                XWNumberColumn childColumn = new XWNumberColumn
                {
                    DataField = "debitqty",
                    Caption = "数量",
                    ReportField = "借方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = parentColumn
                };
                childColumn = new XWNumberColumn
                {
                    DataField = "debittotal",
                    Caption = "金额",
                    ReportField = "借方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                // The debit group, holding quantity and amount, is added once both children point
                // at it.
                grid.Columns.Add(parentColumn);
                // A new parent is created for the credit group, so credit children do not attach
                // to the debit header.
                parentColumn = new Column { Caption = "贷方" };
                childColumn = new XWNumberColumn
                {
                    DataField = "lendqty",
                    Caption = "数量",
                    ReportField = "贷方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = parentColumn
                };
                childColumn = new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "金额",
                    ReportField = "贷方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                grid.Columns.Add(parentColumn);
                // Direction sits as a flat column between the credit and balance groups.
                grid.Columns.Add(new TextColumn
                {
                    DataField = "direction",
                    Caption = "方向",
                    ReportField = "方向"
                });
                // The balance group has three children: quantity, unit price with the price6
                // number type, and amount.
                parentColumn = new Column { Caption = "余额" };
                childColumn = new XWNumberColumn
                {
                    DataField = "balanceqty",
                    Caption = "数量",
                    ReportField = "余额数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = parentColumn
                };
                // Only the amount columns set DecimalDigits; quantity and price leave it unset and
                // rely on their TypeName.
                childColumn = new XWNumberColumn
                {
                    DataField = "balanceprice",
                    Caption = "单价",
                    ReportField = "余额单价",
                    TypeName = "price6",
                    DisplayEmptyForZero = true,
                    Parent = parentColumn
                };
                childColumn = new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "金额",
                    ReportField = "余额金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                grid.Columns.Add(parentColumn);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // Foreign currency mode starts with currency name and exchange rate, the rate
                // aligned left.
                grid.Columns.Add(new TextColumn
                {
                    DataField = "foreignname",
                    Caption = "币种",
                });
                grid.Columns.Add(new XWNumberColumn
                {
                    DataField = "foreignrate",
                    Caption = "汇率",
                    TypeName = "price6",
                    TextAlign = System.Windows.HorizontalAlignment.Left,
                    DisplayEmptyForZero = true
                });
                Column parentColumn = new Column();
                parentColumn = new Column { Caption = "借方" };
                // In each group the w-prefixed field is the original-currency amount and the
                // unprefixed field is the local-currency amount.
                XWNumberColumn childColumn = new XWNumberColumn
                {
                    DataField = "wdebittotal",
                    Caption = "原币",
                    ReportField = "借方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                childColumn = new XWNumberColumn
                {
                    DataField = "debittotal",
                    Caption = "本币",
                    ReportField = "借方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                grid.Columns.Add(parentColumn);
                // Same pattern as the debit group: a fresh parent, then original and local amounts
                // for credit.
                parentColumn = new Column { Caption = "贷方" };
                childColumn = new XWNumberColumn
                {
                    DataField = "wlendtotal",
                    Caption = "原币",
                    ReportField = "贷方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                childColumn = new XWNumberColumn
                {
                    DataField = "lendtotal",
                    Caption = "本币",
                    ReportField = "贷方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                grid.Columns.Add(parentColumn);
                grid.Columns.Add(new TextColumn
                {
                    DataField = "direction",
                    Caption = "方向",
                    ReportField = "方向"
                });
                // Balance in this mode has only original and local amounts, no quantity or price.
                parentColumn = new Column { Caption = "余额" };
                childColumn = new XWNumberColumn
                {
                    DataField = "wbalancetotal",
                    Caption = "原币",
                    ReportField = "余额原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                childColumn = new XWNumberColumn
                {
                    DataField = "balancetotal",
                    Caption = "本币",
                    ReportField = "余额本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentColumn
                };
                grid.Columns.Add(parentColumn);
            }
            // Called after every branch, so the number columns just created in any mode receive
            // their events.
            SetNumberColumnsEvent();
        }
        /// <summary>
        /// 刷新按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reloads with the current columns without rebuilding them, since the mode has not
            // changed.
            RefreshGridData();
        }
        #endregion
        #region CORE

        /// <summary>
        /// Wraps an existing form instance.
        /// </summary>
        public CustomerAtypeDetailAction(CustomerAtypeDetailForm form) : base(form) { }
        /// <summary>
        /// Leaves form creation to the base class, which can call CreateForm.
        /// </summary>
        public CustomerAtypeDetailAction() { }
        protected override CustomerAtypeDetailForm CreateForm()
        {
            // The form layout is loaded from its gaml file by this relative path, so moving the
            // file means changing this string.
            return GamlReader.LoadForm<CustomerAtypeDetailForm>("FAManage/Report/AssReport/CustomerReport/CustomerAtypeDetail.gaml");
        }
        #endregion
    }

}
