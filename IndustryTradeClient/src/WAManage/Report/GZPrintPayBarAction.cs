/*
 * Drives the pay-slip printing report. Initialize reads the period from page parameters, then
 * inserts one numeric grid column per salary item from the service. Each refresh writes the period
 * into queryParams and shows it in the condition label, and the print header's period field is
 * overwritten with the same value. Assigning 0 to QueryPeriod falls back to the service's current
 * period. The query dialog's chosen period must pass CheckOpenPeriod before its parameters are
 * copied and the grid reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.WAManage.Report.Proxy;

namespace IndustryTradeClient.WAManage.Report
{
    public class GZPrintPayBarAction : DetailReportParentAction<GZPrintPayBarForm, GZPrintPayBarServiceProxy>
    {
        public override void Initialize()
        {
            // A "SelectIndex" of 0 is replaced by Service.GetCWPeriod() through the QueryPeriod
            // setter.
            this.QueryPeriod = this.PageParams.GetValue<int>("SelectIndex");
            base.Initialize();
            this.InitGridCols();
        }

        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            // Only the first master field named "会计期间" is changed. It is updated in both the field
            // list and MasterData so the printed header shows the formatted QueryPeriod.
            foreach (MasterFieldData masterfield in e.MasterFields)
            {
                if (masterfield.name == "会计期间")
                {
                    masterfield.value = CommonFunc.FormatSimplePeriod(this.QueryPeriod);
                    e.MasterData[masterfield.name] = masterfield.value;
                    break;
                }
            }
        }
        #region 私有变量
        private int _queryPeriod;
        private IHashObject pageQueryParam = new HashObject();
        #endregion

        #region 私有函数
        /// <summary>
        /// 初始化列
        /// </summary>
        private void InitGridCols()
        {
            IList SalaryItems = this.Service.GetSalaryItemList();
            int index = 0;
            foreach (HashObject item in SalaryItems)
            {
                // Items whose type is "D", compared case-insensitively, go before the YKTotal
                // column, and all other items go before YFTotal.
                if (item.GetValue<string>("type").ToUpper() == "D")
                    index = Form.grid.Columns.IndexOf(Form.grid.FindColumn("YKTotal"));
                else
                    index = Form.grid.Columns.IndexOf(Form.grid.FindColumn("YFTotal"));
                // Inserting at the total column's current index pushes that total one place right,
                // so successive items keep the service's order just left of their total. An item
                // with id 12 binds to the row field "salaryitem12".
                Form.grid.Columns.Insert(index, new XWNumberColumn()
                {
                    DataField = "salaryitem" + item.GetValue<int>("id"),
                    Caption = item.GetValue<string>("name"),
                    TextAlign = HorizontalAlignment.Right,
                    TypeName = "accounttotal",
                    IsReadOnly = true,
                    DisplayEmptyForZero = true
                });
            }
        }
        /// <summary>
        /// 主处理
        /// </summary>
        private void MainRun()
        {
            this.InitGridCols();
            this.RefreshGridData();
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // The passed string is ignored, and the label always shows only the formatted current
            // QueryPeriod.
            lblCondition.Text = "会计期间： " + CommonFunc.FormatSimplePeriod(this.QueryPeriod);
        }

        private XWNumberColumn CreateCol(string caption, string dataField)
        {
            return new XWNumberColumn()
            {
                Caption = caption,
                DataField = dataField,
                SummaryKind = Galbenia.Windows.Controls.ColumnSummaryKind.Total,
                TypeName = "accounttotal",
                IsReadOnly = true,
                DecimalScale = 2,
                DisplayEmptyForZero = true,
                Width = Galbenia.Windows.Controls.DataGridLength.Auto
            };
        }
        #endregion

        #region 重载函数
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.PeriodQueryCondition();
        }
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            Condition condition = this.GetQueryCondition(new ReportQueryCondition(basicParams));
            var queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                try
                {
                    // If CheckOpenPeriod throws, its message is shown and the handler returns
                    // early. QueryPeriod, queryParams and the grid then all stay unchanged.
                    this.QueryPeriod = this.Service.CheckOpenPeriod(queryForm.Form.PageParams.GetValue<int>("SelectIndex"));
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message);
                    return;
                }
                // Every dialog page parameter is copied into queryParams, overwriting any keys
                // with the same name.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    this.queryParams[key] = queryForm.Form.PageParams[key];
                }
                base.SetBasicParams();
                this.RefreshGridData();
            };
        }

        protected override void RefreshGridData()
        {
            // Period and InheritPeriod are reset on every refresh, so they override any same-named
            // values copied from the query dialog.
            queryParams["Period"] = QueryPeriod;
            queryParams["InheritPeriod"] = QueryPeriod;
            this.grid.Pager.Refresh(queryParams);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        #endregion

        #region 属性
        private int QueryPeriod
        {
            get
            {
                return _queryPeriod;
            }
            set
            {
                // Zero means no period was chosen and is replaced by the service's current period.
                _queryPeriod = value == 0 ? Service.GetCWPeriod() : value;
            }
        }
        #endregion

        #region 事件
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/打印工资条");
        }
        #endregion

        public GZPrintPayBarAction(GZPrintPayBarForm form)
            : base(form)
        {
        }

        public GZPrintPayBarAction()
        {
        }

        protected override GZPrintPayBarForm CreateForm()
        {
            return GamlReader.LoadForm<GZPrintPayBarForm>("WAManage/Report/GZPrintPayBar.gaml");
        }
    }
}
