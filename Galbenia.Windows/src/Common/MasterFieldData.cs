using System.Collections.Generic;

namespace Galbenia.Windows.Common
{
	/// <summary>
	/// 打印时报表表头的一项：名称、字段和值
	/// </summary>
	public class MasterFieldData
	{
		public string name;

		public string dataField;

		public object value;

		/// <summary>
		/// value 已给出
		/// </summary>
		public bool hasValue;

		/// <summary>
		/// 图片字段在报表中的大小；不是图片时为 null
		/// </summary>
		public ReportImageInfo imageInfo;
	}

	public class MasterFieldDataCollection : List<MasterFieldData>
	{
	}
}
