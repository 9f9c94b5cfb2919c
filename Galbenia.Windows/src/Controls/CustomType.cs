/*
 * Declares two plain enums whose members take the default sequential values starting at zero, so
 * inserting a member renumbers every later one.
 */
namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 列或控件属于哪一类可由用户自定义名称、显示的项
	/// </summary>
	public enum CustomType
	{
		AdditionalItem,
		AllInOne,
		BillDate,
		Custom1,
		Custom2,
		CustomCT2NumberNoLeft,
		CustomCTNumberNoLeft,
		CustomPriceVisible,
		CustomType1,
		CustomType2,
		CustomType3,
		CustomType4,
		Date,
		Freedom,
		Grid3,
		Grid4,
		GridBatchDate,
		GridDate,
		GridTip,
		MainGridZF,
		MainGridZS,
		OtherCol,
		ReferenceDate,
		Search,
		Unit1,
		Unit2,
		UserDefined,
		Validity
	}

	/// <summary>
	/// 自定义项的标题取法
	/// </summary>
	public enum CustomCaptionType
	{
		ByNormal,
		Code,
		CorpCTMaker,
		Custom,
		Name,
		ReadString
	}
}
