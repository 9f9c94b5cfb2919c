namespace IndustryTradeClient.FAManage.Report
{
	/// <summary>
	/// None comes first, so an unset field of this type reads as no date type.
	/// </summary>
	public enum DateType	//日期类型
	{
		None,	//无
		Date,	//普通日期
		Period	//会计期
	}
}
