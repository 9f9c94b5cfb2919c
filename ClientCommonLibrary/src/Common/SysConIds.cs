namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 系统参数ID (GlobalStaticParams.CheckSysCon).
	/// </summary>
	public static class SystemConSettingUsageType
	{
		/// <summary>单位换算率为1时辅助数量可修改</summary>
		public const int UnitRate_Editable_144 = 144;
	}

	/// <summary>
	/// 系统参数ID (GlobalStaticParams.CheckSysCon).
	/// </summary>
	public static class tagSystemConSetting
	{
		/// <summary>辅助数量可修改: the same setting as SystemConSettingUsageType.UnitRate_Editable_144 (the unit-rate-1 rule of BillIniCommissionCalc)</summary>
		public const int tscsCanEditFuzhuqty = SystemConSettingUsageType.UnitRate_Editable_144;
	}

	/// <summary>
	/// 系统参数ID (GlobalStaticParams.CheckSysCon, T_Gbl_SysCon.ConId); the number is the one the name carries.
	/// </summary>
	public static class SYSCON
	{
		/// <summary>关闭批量提示框视为“否”</summary>
		public const int ZB148 = 148;
	}
}

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 系统参数ID (GlobalStaticParams.CheckSysCon)
	/// </summary>
	public enum SysContsPack
	{
		/// <summary>多币种（外币处理）: 88, the option IndustryTradeClient's AtypeListAction (waibiname column), SubjectCurbalance (waibitotal) and TallyBookAction ("开启外币处理") check</summary>
		多币种 = 88
	}
}
