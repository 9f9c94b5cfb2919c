// Stand-in for the Visifire Silverlight chart engine: axes, data series and their points hold what
// they are given; no chart is drawn.
using System.Collections.ObjectModel;

namespace Visifire.Charts
{
	public enum RenderAs { Column, Line, Bar, Area, Pie, Doughnut, Point, StackedColumn, StackedBar }

	public class Axis
	{
		public string Title { get; set; }
	}

	public class DataPoint
	{
		public string AxisXLabel { get; set; }

		public double YValue { get; set; }

		public string ToolTipText { get; set; }
	}

	public class DataSeries
	{
		public DataSeries()
		{
			DataPoints = new Collection<DataPoint>();
		}

		public RenderAs RenderAs { get; set; }

		public string LegendText { get; set; }

		public bool LabelEnabled { get; set; }

		public string YValueFormatString { get; set; }

		public Collection<DataPoint> DataPoints { get; private set; }
	}
}
