/*
 * Enumerates selector options with implicit values from Insert = 0 to DisplayCompareProd = 33.
 * They are sequential, not bit flags, so OR-ing two gives a meaningless value, and inserting a
 * member renumbers every later one.
 */
using Galbenia.Web.Script;
using Galbenia.Web;

namespace ServerCommonLibrary.Common
{
	public enum BaseSelectOption
	{
		Insert,
		DisplayQty,
		Remember,
		SelectClass,
		AllSelect,
		AllStock,
		MultiSelect,
		GoodsType,
		Subject,
		FactGoods,
		Commission,
		SendCommission,
		RECommission,
		ZeroGoods,
		SelectClassSon,
		SCGoods,
		WeiWaiGoods,
		DisplayTotalPrice,
		Query,
		OnlyOneClass,
		Modify,
		Delete,
		HideGoodsInfo,
		NoManageBaseRight,
		DisplayDeleted,
		DisplayCostAndPrice,
		DisplayFactAssistant,
		DisplaySellInfo,
		DisplayAvgInfo,
		DisplayArmoprise,
		DisplayCompareBakProfit,
		DisplayWeiWaiAssistant,
		DisplayForign,
		DisplayCompareProd
	}
}
