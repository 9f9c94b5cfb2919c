/*
 * Defines OperationMode, numbered Add = 0 through View = 4, and OperationType string constants
 * whose values equal their names. Because they are const, the strings are copied into calling
 * assemblies at compile time, so changing one requires rebuilding those assemblies.
 */
using System;

namespace ServerCommonLibrary.Common
{
	public enum OperationMode
	{
		Add=0,
		Update,//修改
		Delete,
		Copy,
		View,
	}
	public static class OperationType
	{
		public const String Over = "Over";
		public const String UnOver = "UnOver";
		public const String Modify = "Modify";
		public const String Delete = "Delete";
		public const String Red = "Red";
		/// <summary>
		/// 作废单据
		/// </summary>
		public const String BlankOut = "BlankOut";
		/// <summary>
		/// 单据取消作废
		/// </summary>
		public const String UnBlankOut = "UnBlankOut";
		/// <summary>
		/// 确认收银审核
		/// </summary>
		public const String CashierSign = "CashierSign";
		/// <summary>
		/// 撤消确认收银审核
		/// </summary>
		public const String CashierUnSign = "CashierUnSign";
	}
}
