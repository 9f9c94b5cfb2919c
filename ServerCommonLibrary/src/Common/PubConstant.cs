using System;
using System.Web.Caching;
using Newtonsoft.Json;

namespace ServerCommonLibrary.Common
{
	#region 单据类型

	/// <summary>
	/// Short codes stored with bills and base data. Each value must stay unique and unchanged, or
	/// saved records stop matching.
	/// </summary>
	public static class BasicType
	{
		public const String Atype = "A";//采购
		public const String AtypeCW = "ACW";//采购-委外
		public const String Btype = "B";//销售
		public const String BCtype = "BC";//备工单
		public const String BStype = "BS";//备库单
		public const String BWtype = "BW";//备外单
		public const String Bortype = "BOR";//备料联查出库单
		public const String Boptype = "BOP";//备料联查生产出入库
		public const String Botype = "BO";//备料单
		public const String Bftype = "BF";//备货单
		public const String Etype = "E";//总账凭证
		public const String Etype2 = "E2";//辅助账凭证
		public const String Ktype = "K";//客退
		public const String Ptype = "P";//采退
		public const String VchType = "VCH";//记账凭证
		public const String Dtype = "D";//调拨
		public const String Wtype = "W";//报损
		public const String Qtype = "Q";//盘点
		public const String Ztype = "R";//组装
		/// <summary>
		/// Customer1 to Customer4 are free slots with no fixed business meaning here.
		/// </summary>
		public const String Customer1 = "CT1";
		public const String Customer2 = "CT2";
		public const String Customer3 = "CT3";
		public const String Customer4 = "CT4";
		public const String GPtype = "GP";
		public const String Jtype = "J";//借出
		public const String Mtype = "M";//归还
		public const String Otype = "O";//转换
		public const String SummaryType = "STT";//摘要类型
		public const String Summary = "ST";//摘要
		public const String UserDefined01 = "UD1";//自定义类型
		public const String OPtype = "OP";//生产出入库
		public const String GXtype = "GX";//工序
		public const String GZtype = "GZ";//工种
		public const String Position = "PS";//职位
		public const String TItype = "TI";//借出资料打印模板
	}
	#endregion

	#region 公共类型
	/// <summary>
	/// Values are explicit, so reordering the members does not change stored numbers.
	/// </summary>
	public enum AddMode//枚举：添加方式
	{
		None = 0,
		CurrentLevel = 1,
		NextLevel = 2
	}
	public enum ResultType
	{
		RVchCode = 0,
		RList = 1,
		RQty = 2
	}
	public enum ViewMode
	{
		PartList = 0,
		ClassList = 1
	}



	/// <summary>
	/// Explicit values from 0 to 5. Keep them as they are if they are persisted or sent to scripts.
	/// </summary>
	public enum ScMode
	{
		BillVcode = 0, //单据编号查询
		BillDetail = 1,//单据详细查询
		PlanBill = 2, //计划查单据
		BillPlan = 3, //单据查计划
		BillCheck = 4,//单据查核
		BillRole = 5 //接待联查相关数据
	}
	#endregion

	#region 基础资料选择器选项

	/// <summary>
	/// Explicit codes. Default (0) means the message is left unformatted.
	/// </summary>
	public enum TFormatMsgType
	{
		Default=0,//不处理
		New=1,//新增 
		Modify=2,//修改
		Delete=3,//删除
		Red=4,//红冲
		ReAuditing=5//反审核
	}

	/// <summary>
	/// The numbers are explicit and may be saved in settings. Do not renumber existing modes.
	/// </summary>
	public enum SystemCostMode
	{
		/// <summary>
		/// 加权平均
		/// </summary>
		Average = 0,
		/// <summary>
		/// 先进先出
		/// </summary>
		FirstInFirstOut = 1,
		/// <summary>
		/// 后进先出
		/// </summary>
		LastInFirstOut = 2,
		/// <summary>
		/// 手工录入
		/// </summary>
		Hand = 3,
		/// <summary>
		/// 计划成本
		/// </summary>
		Plan = 4,
		/// <summary>
		/// 月加权
		/// </summary>
		MonthAverage = 5,
		/// <summary>
		/// 批次成本
		/// </summary>
		Lot = 6,
		仓库期初成本法 = 7,
		实际成本 = 8
	}
	#endregion

	#region 业务设置

	public enum TAlterStatus
	{
		Open = 0,
		Pause = 1
	}
	#endregion

	#region 生产相关枚举
	/// <summary>
	/// Row edit state. Original (0) means unchanged since load.
	/// </summary>
	public enum TStatus
	{
		Original = 0,
		Add = 1,
		Modify = 2
	}
	public enum TBomType
	{
		StandardBOM=0,//标准BOM
		OrderBOM=1,//订单BOM
		AllBOM=2//展开BOM=2
	}

	#endregion
}
