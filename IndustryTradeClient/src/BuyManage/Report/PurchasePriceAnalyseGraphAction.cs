/*
 * Shows one product's purchase price history as a chart, with a switch to the grid list, and
 * prints the list. Initialize reads the condition text, the IsPrint flag and the "powerdetail"
 * limits from the page parameters. It builds the chart from the "chartSource" list in the server
 * context and sizes it to the host window, both now and on every resize. Check boxes choose which
 * price fields become series and redraw from that stored list without a new query. Label, render
 * and 3D switches change the existing series in place. Printing fills master fields with the
 * product name and dates, then detail rows from the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.VisifireChart;
using IndustryTradeServer.BuyManage.Report.Proxy;
using Visifire.Charts;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购分析报表（图形）窗体交互逻辑
    /// </summary>
    public class PurchasePriceAnalyseGraphAction : PageAction<PurchasePriceAnalyseGraphForm, PurchasePriceAnalyseGraphServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight
    {
        /// <summary>
        /// Created once by InitCustomChart; the resize handler and every option handler change this
        /// same instance.
        /// </summary>
        private CustomChart chart;
        /// <summary>
        /// Starts as a fresh instance and is replaced in Initialize from the "powerdetail" page
        /// parameter; an absent parameter is passed as an empty string.
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        /// <summary>
        /// Series list last built by FormatChartData, with one point per row of the chart source in
        /// each series.
        /// </summary>
        private List<ChartValueSeries> chartData;

        #region 初始化相关
        public override void Initialize()
        {
            base.Initialize();
            Form.lblCondition.Text = Form.PageParams.GetValue<string>("condition");
            Form.btnPrint.IsVisible = Form.PageParams.GetValue<bool>("IsPrint");
            // Print stays disabled until btnList_Click switches to the grid view.
            Form.btnPrint.IsEnabled = false;
            Form.grid.AllowExport = Form.PageParams.GetValue<bool>("IsPrint");
            Form.grid.AllowDistributingReport = Form.PageParams.GetValue<bool>("IsPrint");
            this.powerDetail = CommonFunc.GetDetailLimit(Form.PageParams.GetValue<string>("powerdetail", ""));
            InitCustomChart();
            Form.pnlChartRight.Items.Add(chart);
            // The resize handler is also queued once through the dispatcher, so the chart gets its
            // first size after Initialize returns.
            Application.Current.Host.Content.Resized += Content_Resized;
            Form.Dispatcher.BeginInvoke(() =>
            {
                this.Content_Resized(null, null);
            });
        }

        void Content_Resized(object sender, EventArgs e)
        {
            // Leaves 280 units of height and 190 of width for the rest of the form, and never goes
            // below the chart's minimum size. For example, a 1200 by 800 host gives 1010 by 520
            // unless a minimum is larger.
            double chartHeight = Application.Current.Host.Content.ActualHeight - 280;
            double chartWidth = Application.Current.Host.Content.ActualWidth - 190;
            chart.Width = chartWidth > chart.MinWidth ? chartWidth : chart.MinWidth;
            chart.Height = chartHeight > chart.MinHeight ? chartHeight : chart.MinHeight;
        }
        #endregion
        #region 打印相关
        /// <summary>
        /// Master data is loaded first, then the detail rows through the Carpa or the older path as
        /// the sender reports; e.DoReport runs only after both.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            //打印主数据
            LoadPrintMasterData(ref e);
            //打印明细数据
            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The common master fields come first, then product name, begin date and end date. A
            // missing PTypeId is looked up as "00000", and missing dates print empty.
            PrintCommon.LoadPrintMasterData(ref e);
            MasterFieldData prtText = new MasterFieldData();
            prtText.name = "存    货";
            prtText.dataField = prtText.name;
            prtText.value = base.Service.GetFullName(this.PageParams.GetValue<string>("PTypeId", "00000"), "ptype", "P");
            e.MasterFields.Add(prtText);
            e.MasterData.Add(prtText.name, prtText.value);

            prtText = new MasterFieldData();
            prtText.name = "开始日期";
            prtText.dataField = prtText.name;
            prtText.value = base.PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(prtText);
            e.MasterData.Add(prtText.name, prtText.value);

            prtText = new MasterFieldData();
            prtText.name = "结束日期";
            prtText.dataField = prtText.name;
            prtText.value = base.PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(prtText);
            e.MasterData.Add(prtText.name, prtText.value);
        }

        void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e, Form.grid);
        }

        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //打印明细数据
            PrintCommon.LoadOldPrintDetailData(ref e);

        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        { }

        #endregion
        #region 打印权限
        /// <summary>
        /// 判定是否拥有打印权限
        /// </summary>
        /// <returns></returns>
        public bool HasPrintRight()
        {
            // Reads the Print flag from the limits that Initialize parsed from "powerdetail".
            return powerDetail.Detail[FuncDetailPowers.Print];
        }
        #endregion

        #region 事件相关
        #region 关闭按钮
        internal void btnClose_Click(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion
        #region 帮助按钮
        internal void btnHelp_Click(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购分析报表", false);
        }
        #endregion
        #region 视图切换
        internal void btnList_Click(object sender, EventArgs e)
        {
            // The button text names the view it switches to. "列表" shows the grid, enables print
            // and relabels the button "图形"; any other text returns to the chart and disables
            // print, so the print button is enabled only while the grid shows.
            if (Form.btnList.Text == "列表")
            {
                SetControlVisible(true);
                Form.btnList.Text = "图形";
                Form.Title.Text = "采购分析报表（列表）";
                Form.btnPrint.IsEnabled = true;
            }
            else
            {
                SetControlVisible(false);
                Form.btnList.Text = "列表";
                Form.Title.Text = "采购分析报表（图形）";
                Form.btnPrint.IsEnabled = false;
            }
        }
        void SetControlVisible(bool showGrid)
        {
            // The grid and the chart panel always get opposite visibility.
            Form.grid.IsVisible = showGrid;
            Form.pnlChart.IsVisible = !showGrid;
        }
        #endregion

        #region 选择视图控件触发的事件

        /// <summary>
        /// 初始化图形对象
        /// </summary>
        void InitCustomChart()
        {
            // The series follow whichever price check boxes are ticked when the page opens. The
            // data is the "chartSource" list held in the server context.
            chartData = FormatChartData(((Galbenia.Windows.GamlContext)base.ServerContext)["chartSource"] as IList, GetChartFields());
            this.chart = new CustomChart("采购价分析", chartData, 400, 750);
            this.chart.View3D = Form.cbk3D.IsChecked;

            this.chart.AxesX.Add(new Axis() { Title = "时间" });
            this.chart.AxesY.Add(new Axis() { Title = "采购价" });
        }
        /// <summary>
        /// 获取需展示的字段集合
        /// </summary>
        /// <returns></returns>
        List<string> GetChartFields()
        {
            // Fields are added in the fixed order price, discount price, tax price, which sets the
            // order of the series. With no box ticked the list is empty and the chart gets no
            // series.
            List<string> fieldList = new List<string>();
            if (Form.cbkZQ.IsChecked)
                fieldList.Add("price");
            if (Form.cbkZH.IsChecked)
                fieldList.Add("discountprice");
            if (Form.cbkSH.IsChecked)
                fieldList.Add("taxprice");
            return fieldList;
        }
        /// <summary>
        /// 格式化图形数据
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="fieldList"></param>
        /// <returns></returns>
        List<ChartValueSeries> FormatChartData(IList queryData, List<string> fieldList)
        {
            // Also stores the new list in chartData. Each field becomes one series named by its
            // grid column caption, so every field needs a matching grid column. Labels follow the
            // show-price box, values show with four decimals, and the render type comes from
            // ChartRenderAs.
            this.chartData = new List<ChartValueSeries>();
            foreach (string field in fieldList)
            {
                chartData.Add(new ChartValueSeries()
                {
                    RenderType = ChartRenderAs,
                    SeriesName = Form.grid.FindColumn(field).Caption,
                    ChartValues = GetChartValues(queryData, field),
                    LabelEnabled = Form.cbkShowPrice.IsChecked,
                    ValueFormatString = "f4"
                });
            }
            return chartData;
        }

        /// <summary>
        /// Makes one point per source row in list order, labelled by the row's "date" text; a row
        /// without the field plots as 0. Each item is cast to HashObject by the loop.
        /// </summary>
        ObservableCollection<ChartValue> GetChartValues(IList queryData, string fieldName)
        {
            ObservableCollection<ChartValue> chartValues = new ObservableCollection<ChartValue>();
            foreach (HashObject item in queryData)
            {
                chartValues.Add(new ChartValue()
                {
                    Label = item.GetValue<string>("date", ""),
                    YValue = item.GetValue<double>(fieldName, 0),
                    ToolTipFormat = "#Series, #YValue"
                });
            }
            return chartValues;
        }
        #endregion

        #region 切换是否显示固定值
        // 显示价格
        internal void cbkShowPrice_Change(object sender, EventArgs e)
        {
            // Changes only the label flag of the existing series, with no rebuild.
            foreach (DataSeries item in this.chart.Series)
            {
                item.LabelEnabled = Form.cbkShowPrice.IsChecked;
            }
        }

        // 选择视图
        internal void rdlRenderAs_Change(object sender, EventArgs e)
        {
            foreach (DataSeries item in this.chart.Series)
            {
                item.RenderAs = ChartRenderAs;
            }
        }

        //3D图形
        internal void cbk3D_Change(object sender, EventArgs e)
        {
            this.chart.View3D = Form.cbk3D.IsChecked;
        }

        //显示属性
        internal void cbkField_Change(object sender, EventArgs e)
        {
            // Rebuilds every series from the stored chart source with the current boxes, so a
            // field change also picks up the current label and render settings; no new query is
            // run.
            chartData = FormatChartData(((Galbenia.Windows.GamlContext)base.ServerContext)["chartSource"] as IList, GetChartFields());
            chart.ChartData = chartData;
        }

        RenderAs ChartRenderAs
        {
            get
            {
                // Index 0 of the render list draws columns; any other index draws lines.
                return Form.rdlRenderAs.SelectedIndex == 0 ? RenderAs.Column : RenderAs.Line;
            }
        }
        #endregion
        #endregion

        public PurchasePriceAnalyseGraphAction(PurchasePriceAnalyseGraphForm form) : base(form) { }
        public PurchasePriceAnalyseGraphAction() { }
        protected override PurchasePriceAnalyseGraphForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PurchasePriceAnalyseGraphForm>("BuyManage/Report/PurchasePriceAnalyseGraph.gaml");
        }

    }
}
