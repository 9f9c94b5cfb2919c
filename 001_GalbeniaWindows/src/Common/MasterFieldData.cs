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
	}

	public class MasterFieldDataCollection : List<MasterFieldData>
	{
	}
}
