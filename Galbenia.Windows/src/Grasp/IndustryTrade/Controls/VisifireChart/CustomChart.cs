/*
 * Converts plain chart data into Visifire objects. Each ChartValueSeries becomes a DataSeries with
 * its render type, legend text, label setting and value format. Each of its ChartValues becomes a
 * DataPoint with axis label, value and tooltip text. The conversion runs in the ChartData setter,
 * so the constructor's data and every later assignment rebuild Series.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Galbenia.Windows.Controls;
using Visifire.Charts;

namespace Grasp.IndustryTrade.Controls.VisifireChart
{
	/// <summary>
	/// 图表中的一个值：横轴的文字与纵轴的值
	/// </summary>
	public class ChartValue
	{
		public string Label { get; set; }

		public double YValue { get; set; }

		public string ToolTipFormat { get; set; }
	}

	/// <summary>
	/// 图表中的一个系列（如一种价格）
	/// </summary>
	public class ChartValueSeries
	{
		public ChartValueSeries()
		{
			ChartValues = new ObservableCollection<ChartValue>();
		}

		public RenderAs RenderType { get; set; }

		public string SeriesName { get; set; }

		public ObservableCollection<ChartValue> ChartValues { get; set; }

		public bool LabelEnabled { get; set; }

		public string ValueFormatString { get; set; }
	}

	/// <summary>
	/// 图表控件（Visifire）：每个 ChartValueSeries 成为一个 DataSeries，其值成为 DataPoint；设置 ChartData 时重建
	/// </summary>
	public class CustomChart : Control
	{
		private List<ChartValueSeries> chartData;

		private readonly List<DataSeries> series = new List<DataSeries>();

		public CustomChart(string title, List<ChartValueSeries> data, double height, double width)
		{
			Title = title;
			Height = height;
			Width = width;
			AxesX = new Collection<Axis>();
			AxesY = new Collection<Axis>();
			// ChartData is assigned through its setter, so the series are built from the
			// constructor's data.
			ChartData = data;
		}

		public string Title { get; private set; }

		public bool View3D { get; set; }

		public Collection<Axis> AxesX { get; private set; }

		public Collection<Axis> AxesY { get; private set; }

		public IList<DataSeries> Series
		{
			// Callers get a read-only view; only the ChartData setter changes it.
			get { return series.AsReadOnly(); }
		}

		public List<ChartValueSeries> ChartData
		{
			get { return chartData; }
			set
			{
				chartData = value;

				// Old series are dropped before the null check, so assigning null leaves Series
				// empty.
				series.Clear();

				if (value == null) return;

				// Values are copied into new DataSeries and DataPoints, so later edits to a
				// ChartValueSeries or its ChartValues reach Series only when ChartData is assigned
				// again.
				foreach (ChartValueSeries item in value)
				{
					DataSeries dataSeries = new DataSeries { RenderAs = item.RenderType, LegendText = item.SeriesName, LabelEnabled = item.LabelEnabled, YValueFormatString = item.ValueFormatString };

					foreach (ChartValue chartValue in item.ChartValues)
					{
						dataSeries.DataPoints.Add(new DataPoint { AxisXLabel = chartValue.Label, YValue = chartValue.YValue, ToolTipText = chartValue.ToolTipFormat });
					}

					series.Add(dataSeries);
				}
			}
		}
	}
}
