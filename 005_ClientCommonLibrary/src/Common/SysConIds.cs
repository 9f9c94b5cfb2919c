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
}
