/*
 * Builds a column chart that compares account totals across periods, using a row list and a period
 * list taken from the page parameters. Initialize loads the periods, then InitCustomChart turns
 * each row into a series whose points come from GetChartValues, and the finished chart is added to
 * the form's chart panel. GetChartValues reads periodList, so the periods must be loaded before
 * the chart is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.VisifireChart;
using IndustryTradeServer.FAManage.Report.Proxy;
using Visifire.Charts;

namespace IndustryTradeClient.FAManage.Report
{
    public class DrawBarAction : PageAction<DrawBarForm, DrawBarServiceProxy>
    {
        List<int> periodList;
        public DrawBarAction(DrawBarForm form)
            : base(form)
        {
        }

        public DrawBarAction()
        {
        }

        protected override DrawBarForm CreateForm()
        {
            return GamlReader.LoadForm<DrawBarForm>("FAManage/Report/DrawBar.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // This must run before InitCustomChart, because GetChartValues loops over periodList
            // and a null list would throw when Count is read.
            periodList = PageParams.GetValue<List<int>>("PeriodList");
            InitCustomChart();
            Form.pnlChart.Items.Add(chart);
        }
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        internal void BtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void DoChangeShowGrid(object sender, EventArgs e)
        {
           
        }

        CustomChart chart;
        private void InitCustomChart()
        {
            chartData = FormatChartData(PageParams.GetValue<IList>("list"));
            chart = new CustomChart("会计科目比较", chartData, 400, 750);
            chart.View3D = false;
            chart.AxesX.Add(new Axis
            {
                Title = "期间"
            });
            chart.AxesY.Add(new Axis
            {
                Title = "金额"
            });
        }

        private List<ChartValueSeries> chartData;
        /// <summary>
        /// Each row becomes one column series named by its "item" value. The chartData field is
        /// assigned here and returned, so the caller's assignment stores the same list again.
        /// </summary>
        List<ChartValueSeries> FormatChartData(IList queryData)
        {
            chartData = new List<ChartValueSeries>();
            // The foreach casts each element to HashObject, so an element of another type throws.
            // An empty list gives a chart with no series.
            foreach (HashObject rowData in queryData)
            {
                chartData.Add(new ChartValueSeries
                {
                    RenderType = RenderAs.Column, 
                    SeriesName = rowData.GetValue<string>("item"), 
                    ChartValues = GetChartValues(rowData), 
                    LabelEnabled = false
                });
            }
            return chartData;
        }
        /// <summary>
        /// Makes one point per period, in periodList order. Each point is labelled with the
        /// formatted period and takes its value from the field "total" plus the period number. For
        /// period 3 the value is read from "total3", with 0 passed as the fallback.
        /// </summary>
        ObservableCollection<ChartValue> GetChartValues(IHashObject rowData)
        {
            var hashList = new ObservableCollection<ChartValue>();
            for (int i = 0; i < periodList.Count; i++)
            {
                hashList.Add(new ChartValue
                {
                    Label = CommonFunc.FormatPointPeriod(periodList[i]),
                    YValue = rowData.GetValue<Double>("total" + periodList[i], 0),
                    ToolTipFormat = @"#Series, #YValue"
                });
            }
            return hashList;
        }
    }
}
