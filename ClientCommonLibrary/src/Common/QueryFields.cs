namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 查询条件项: one condition a query page shows in its condition label (see CommonFunc.GetQueryCond).
	/// </summary>
	public class QueryFields
	{
		public BasicType baseType;
		public LabelQueryType labelQueryType = LabelQueryType.Standard;
		public string label = "";
		public object value = "";
		public string text = "";
	}
}
