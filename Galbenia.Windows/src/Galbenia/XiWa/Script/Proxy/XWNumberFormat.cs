namespace Galbenia.XiWa.Script.Proxy
{
	/// <summary>
	/// 数字的显示格式（与服务器端的 Galbenia.XiWa.Script.XWNumberFormat 对应）
	/// </summary>
	public enum XWNumberFormat
	{
		StandardFormat,
		AccountingFormat,
		Money
	}
}
