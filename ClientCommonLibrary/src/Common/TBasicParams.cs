/*
 * Holds the common parameters of a query page as public fields on a HashStructure subclass. Each
 * string field starts as an empty string, each number as 0, and queryFields as an empty list, so
 * reading an unset field gives an empty value rather than null. The class declares no methods of
 * its own.
 */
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
		/// <summary>
		/// Dates are kept as text (BeginDate, EndDate, Date, DeliveryDate, OverDate, ProDate,
		/// ToDate), so nothing here parses or range-checks them; an unset date is an empty string.
		/// </summary>
		public string BeginDate = "";
		public string EndDate = "";
		public string QueryParamStr = ""; //查询条件显示串
		/// <summary>
		/// Each entry is one QueryFields item. The list is created with the object, so callers can
		/// Add to it without a null check.
		/// </summary>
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
		public string ATypeId = "";
		public string BTypeId = "";
		public string BillNumber = "";
		public string BillNumber1 = "";
		public string BillNumber2 = "";
		public string BillNumber3 = "";
		public string BlockNo = "";
		public string CTypeId2 = "";
		/// <summary>
		/// Checked, Checked1, EState, ShowBill, Custom1 and Custom2 are ints that default to 0;
		/// nothing here limits their range.
		/// </summary>
		public int Checked = 0;
		public int Checked1 = 0;
		public string Comment = "";
		public string CustMode = "";
		public int Custom1 = 0;
		public int Custom2 = 0;
		public string Custom1TypeId = "";
		public string Custom2TypeId = "";
		public string Custom3TypeId = "";
		public string Custom4TypeId = "";
		public string Date = "";
		public string DeliveryDate = "";
		public int EState = 0;
		public string ETypeId2 = "";
		public string GXTypeId = "";
		public string GXTypeId2 = "";
		public string GZTypeId = "";
		public string KTypeId2 = "";
		public double MinSalePrice = 0;
		public string ModeNam = "";
		public string ModeNum = "";
		public string OTypeId = "";
		public int OTypeRec = 0;
		public string OverDate = "";
		public double Percent = 0;
		public string PositionId2 = "";
		public double PrePrice1 = 0;
		public double PrePrice2 = 0;
		public double PrePrice3 = 0;
		public double PrePrice4 = 0;
		public double PrePrice5 = 0;
		public double PrePrice6 = 0;
		public string ProDate = "";
		public string STypeId2 = "";
		public int SelectIndex = 0;
		public int SelectIndex1 = 0;
		public int SelectIndex2 = 0;
		public int SelectIndex3 = 0;
		public int SelectIndex4 = 0;
		public int SelectIndex5 = 0;
		public int ShowBill = 0;
		public string StatusFilter = "";
		public string String01 = "";
		public string Summary = "";
		public string TITypeId = "";
		public string ToDate = "";
		/// <summary>
		/// UserDefined01 to UserDefined13 are strings and UserDefined14 to UserDefined16 are
		/// doubles, so code that reads them by number must use the matching type.
		/// </summary>
		public string UserDefined01 = "";
		public string UserDefined02 = "";
		public string UserDefined03 = "";
		public string UserDefined04 = "";
		public string UserDefined05 = "";
		public string UserDefined06 = "";
		public string UserDefined07 = "";
		public string UserDefined08 = "";
		public string UserDefined09 = "";
		public string UserDefined10 = "";
		public string UserDefined11 = "";
		public string UserDefined12 = "";
		public string UserDefined13 = "";
		public double UserDefined14 = 0;
		public double UserDefined15 = 0;
		public double UserDefined16 = 0;
		public string WBtypeId = "";
		public string WTypeId = "";
		public string ZTypeId = "";
	}
}
