using System.Collections.Generic;

namespace Grasp.IndustryTrade.Controls
{
	/// <summary>
	/// 单身列设置: one column of a bill grid as the bill configuration sets it (TBills keeps them
	/// by field and by grid column number).
	/// </summary>
	public class BillColumn
	{
		public TBillColumnNumField xwColumnNo; //列字段
		public int columnOrder = 0; //列序号
		public int columnType = 0; //0字符串 1数字 2日期
		public string szDataBaseName = ""; //数据库字段名
		public string sysCaption = ""; //系统列名
		public string columnCaption = ""; //显示列名
		public bool visible = false;
		public bool readOnly = true;
		public bool allowNull = true;
		public bool canset = true; //用户可设置显示
		public bool cannotprint = false; //不可打印
		public bool IsHiddenField = false;
	}

	/// <summary>
	/// 单据字段：每个值是该字段所在的列（TBillColumnNumField）
	/// </summary>
	public enum TBillColumnField
	{
		/// <summary>
		/// 批号
		/// </summary>
		BtfBatch = TBillColumnNumField.blockno
	}

	/// <summary>
	/// 公式信息: the formula of one grid column (CMXWGrid.FormulaColumnDic).
	/// </summary>
	public class TFormulaInfo
	{
		public string Formula = ""; //公式
		public int FormulaType = 0; //公式类型
		public bool IsCalc = false; //计算出的值: false 整数, true 小数
		public int Digit = 0; //小数位数
		public List<string> FormulaColumnList = new List<string>(); //公式引用的列
	}

	/// <summary>
	/// 常量定义
	/// </summary>
	public static class CMDEFIN
	{
		/// <summary>
		/// 自由项列 (CMXWGrid.CMVchNumbers keys)
		/// </summary>
		public static class DefineCol
		{
			public const TBillColumnNumField cFreeDom01 = TBillColumnNumField.FreeDom01;
			public const TBillColumnNumField cFreeDom02 = TBillColumnNumField.FreeDom02;
			public const TBillColumnNumField cFreeDom03 = TBillColumnNumField.FreeDom03;
			public const TBillColumnNumField cFreeDom04 = TBillColumnNumField.FreeDom04;
			public const TBillColumnNumField cFreeDom05 = TBillColumnNumField.FreeDom05;
			public const TBillColumnNumField cFreeDom06 = TBillColumnNumField.FreeDom06;
			public const TBillColumnNumField cFreeDom07 = TBillColumnNumField.FreeDom07;
			public const TBillColumnNumField cFreeDom08 = TBillColumnNumField.FreeDom08;
			public const TBillColumnNumField cFreeDom09 = TBillColumnNumField.FreeDom09;
			public const TBillColumnNumField cFreeDom10 = TBillColumnNumField.FreeDom10;
			public const TBillColumnNumField cFreeDom11 = TBillColumnNumField.FreeDom11;
			public const TBillColumnNumField cFreeDom12 = TBillColumnNumField.FreeDom12;
			public const TBillColumnNumField cFreeDom13 = TBillColumnNumField.FreeDom13;
			public const TBillColumnNumField cFreeDom14 = TBillColumnNumField.FreeDom14;
			public const TBillColumnNumField cFreeDom15 = TBillColumnNumField.FreeDom15;
			public const TBillColumnNumField cFreeDom16 = TBillColumnNumField.FreeDom16;
		}
	}
}
