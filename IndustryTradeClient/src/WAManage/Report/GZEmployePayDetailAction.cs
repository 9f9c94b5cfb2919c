/*
 * Shows one employee's pay month by month over the date range held in ServerContext. After the
 * base setup, the grid is built at run time from the service's salary item list. It gets a column
 * for each income item and each deduction item, plus total columns whose expressions are assembled
 * from the item columns. Carry-over columns are added when DetainType is positive. The dates and
 * the employee name also feed the printed header and the condition label.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.Common;
using IndustryTradeServer.WAManage.Report.Proxy;

using System.Windows.Controls.Primitives;


namespace IndustryTradeClient.WAManage.Report
{
    public class GZEmployePayDetailAction : DetailReportParentAction<GZEmployePayDetailForm, GZEmployePayDetailServiceProxy>
    {
        private string szDateBegin;
        private string szDateEnd;
        private int nDetainType;

        public override void Initialize()
        {
            // These values are read before base.Initialize and InitMainGrid, since the grid and
            // the labels use the dates and the detain type.
            szDateBegin = ServerContext["szDateBegin"].ToString();
            szDateEnd = ServerContext["szDateEnd"].ToString();
            nDetainType = AppUtils.ToInt32(ServerContext["DetainType"]);
            base.Initialize();
            InitMainGrid();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The shared print helper fills the base header first. The employee name from
            // EFullName and the period as 从begin到end are then added. Indexer assignment replaces
            // any existing entry with the same name.
            PrintCommon.LoadPrintMasterData(ref e);
            MasterFieldData mfield = new MasterFieldData();
            mfield.name = "职    员";
            mfield.dataField = mfield.name;
            mfield.value = PageParams.GetValue<string>("EFullName");
            e.MasterFields.Add(mfield);
            e.MasterData[mfield.name] = mfield.value;

            mfield = new MasterFieldData();
            mfield.name = "统计时间";
            mfield.dataField = mfield.name;
            mfield.value = "从" + szDateBegin + "到" + szDateEnd;
            e.MasterFields.Add(mfield);
            e.MasterData[mfield.name] = mfield.value;

        }

        private void InitMainGrid()
        {
            TextColumn yearname = new TextColumn();
            yearname.DataField = "yearname";
            yearname.Width = DataGridLength.Auto;
            yearname.Caption = "会计年度";
            Form.grid.Columns.Add(yearname);

            TextColumn monthname = new TextColumn();
            monthname.DataField = "monthname";
            monthname.Width = DataGridLength.Auto;
            monthname.Caption = "月份";
            Form.grid.Columns.Add(monthname);

            XWExpressionNumberColumn col = null;
            IHashObject obj = null;
            int salaryitemId;
            // Expressions start at 0 so they stay valid when there are no matching items.
            string yftotalExpress = "0";
            string yjtotalExpress = "0";
            IList salaryitemList = Service.GetSalaryItemList();
            // Items are walked twice: type 'I' items first, then type 'D' items. Each becomes a
            // column named salaryitem plus its id, and items of any other type get no column.
            for (int i = 0; i < salaryitemList.Count; i++)
            {
                obj = salaryitemList[i] as HashObject;
                if (obj.GetValue<char>("type") == 'I')
                {
                    salaryitemId = obj.GetValue<int>("id");
                    col = CreateCol(obj.GetValue<string>("name"), "salaryitem" + salaryitemId);
                    Form.grid.Columns.Add(col);

                    // Taxable items other than item 1 count toward the hidden yjtotal, added for
                    // income items and subtracted for deductions.
                    if (salaryitemId != 1 && obj.GetValue<int>("tax") == 1)
                        yjtotalExpress += "+salaryitem" + salaryitemId;
                    yftotalExpress += "+salaryitem" + salaryitemId;
                }
            }
            col = CreateCol("应发合计", "yftotal");
            col.Expression = yftotalExpress;
            Form.grid.Columns.Add(col);

            //应扣项合计
            yftotalExpress = "0";
            for (int i = 0; i < salaryitemList.Count; i++)
            {
                obj = salaryitemList[i] as HashObject;
                if (obj.GetValue<char>("type") == 'D')
                {
                    salaryitemId = obj.GetValue<int>("id");
                    col = CreateCol(obj.GetValue<string>("name"), "salaryitem" + salaryitemId);
                    Form.grid.Columns.Add(col);

                    if (salaryitemId != 1 && obj.GetValue<int>("tax") == 1)
                        yjtotalExpress += "-salaryitem" + salaryitemId;
                    yftotalExpress += "+salaryitem" + salaryitemId;
                }
            }
            col = CreateCol("应扣合计", "yktotal");
            col.Expression = yftotalExpress;
            Form.grid.Columns.Add(col);

            // For income items 1 and 2 and deduction item 3, all taxable, yftotal is
            // 0+salaryitem1+salaryitem2, yktotal is 0+salaryitem3 and yjtotal is
            // 0+salaryitem2-salaryitem3.
            col = CreateCol("应计合计", "yjtotal");
            col.Expression = yjtotalExpress;
            col.IsVisible = false;
            Form.grid.Columns.Add(col);

            col = CreateCol("实发合计", "sftotal");
            col.Expression = "yftotal-yktotal";
            Form.grid.Columns.Add(col);

            // With yftotal 5000, yktotal 800 and salaryitem1 200, hstotal shows 4400.
            col = CreateCol("含税合计", "hstotal");
            col.Expression = "yftotal-yktotal+salaryitem1";
            Form.grid.Columns.Add(col);

            // The three carry-over columns have no expression, so they show the values in the data
            // rows.
            if (nDetainType > 0)
            {
                col = CreateCol("上期扣零结余", "ldetaintotal");
                Form.grid.Columns.Add(col);

                col = CreateCol("本期扣零", "detaintotal");
                Form.grid.Columns.Add(col);

                col = CreateCol("扣零实发", "klsftotal");
                Form.grid.Columns.Add(col);
            }
        }

        /// <summary>
        /// Every amount column is read-only, shows two decimals, and stays blank for zero values.
        /// </summary>
        private XWExpressionNumberColumn CreateCol(string caption, string dataField)
        {
            XWExpressionNumberColumn col = new XWExpressionNumberColumn();
            col.Caption = caption;
            col.DataField = dataField;
            col.IsReadOnly = true;
            col.DecimalScale = 2;
            col.TypeName = "accounttotal";
            col.DisplayEmptyForZero = true;
            col.Width = DataGridLength.Auto;
            return col;
        }

        #region 事件

        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/职员工资报表", false);
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // The label is built from EFullName and the stored date range.
            string szconditon = String.Format("职  员：{0}   统计时间：从{1}到{2}",
                PageParams["EFullName"], szDateBegin, szDateEnd);
            lblCondition.Text = szconditon;
        }

        #endregion

        #region 构造函数

        public GZEmployePayDetailAction(GZEmployePayDetailForm form) : base(form)
        {
        }

        public GZEmployePayDetailAction() : base()
        {
        }

        #endregion

        protected override GZEmployePayDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GZEmployePayDetailForm>("WAManage/Report/GZEmployePayDetail.gaml");
        }
    }
}
