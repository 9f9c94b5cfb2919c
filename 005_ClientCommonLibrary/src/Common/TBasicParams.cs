using System.Collections.Generic;
using ClientCommonLibrary.Bills.Common;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 查询基本参数: the common parameters of a query page, filled from its page parameters
	/// (FromHash) and handed on to the next page (ToHash).
	/// </summary>
	public class TBasicParams : HashStructure
	{
		public string BeginDate = "";
		public string EndDate = "";
		public string QueryParamStr = ""; //查询条件显示串
		public List<QueryFields> queryFields = new List<QueryFields>();
		public int LMode = 0;
		public string CMode = "";
		public string VchType = "";
		public string PTypeId = "";
		public string KTypeId = "";
		public string CTypeId = "";
		public string STypeId = "";
		public string MTypeId = "";
		public string ETypeId = "";
		public string DTypeId = "";
		public string BrandTypeId = "";
		public string PositionId = "";
	}
}
