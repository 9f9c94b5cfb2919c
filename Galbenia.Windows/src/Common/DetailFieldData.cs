/*
 * Plain data holders that describe report columns for printing. Each column can carry an optional
 * image size, and all members are public, mutable fields.
 */
using System.Collections.Generic;

namespace Galbenia.Windows.Common
{
	/// <summary>
	/// 图片字段在报表中的大小
	/// </summary>
	public class ReportImageInfo
	{
		/// <summary>
		/// Leaves width and height at 0.
		/// </summary>
		public ReportImageInfo()
		{ }

		public ReportImageInfo(double width, double height)
		{
			this.width = width;
			this.height = height;
		}

		public double width;

		public double height;
	}

	/// <summary>
	/// 打印时报表明细的一列：所在表格、名称、字段
	/// </summary>
	public class DetailFieldData
	{
		public string groupName;

		public string name;

		public string dataField;

		public bool hidden;

		public ReportImageInfo imageInfo;
	}

	public class DetailFieldDataCollection : List<DetailFieldData>
	{
	}
}
