namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 单据类型：单据类型选择器返回的记录（Vchtype、Name），也是单据类型编号（vchtype）的常量，
	/// 与服务器的 ServerCommonLibrary.Common.VchType 相同。
	/// The numbers are the ones the server gives the same bills: its bill list
	/// (ServerCommonLibrary.Common.GlobalStaticParams, billInfo.Add(number, ...) //name), unless a
	/// comment names another source. A name that no bill of this product carries gets a negative
	/// number that no bill uses, so a test for it never matches a real bill.
	/// </summary>
	public class VchType : BaseInfo
	{
		/// <summary>
		/// 单据类型编号
		/// </summary>
		public int Vchtype = 0;

		public override string GetTableName() { return "vchtype"; }
		/// <summary>
		/// Every record shows the fixed label "单据类型" as text, not its own Name or number.
		/// </summary>
		public override string ToString() { return "单据类型"; }

		// 进货
		public const int Purchase = 34;                 //采购单
		/// <summary>
		/// The upper-case names are aliases of a constant above them. Change the number on the base
		/// constant so every alias follows it.
		/// </summary>
		public const int PURCHASE = Purchase;           //采购单 (EvdaLix.MenuRegister BillBuyMenu)
		public const int BuyPO = Purchase;              //采购单: the bill that draws purchase orders (JxcOrderBillAction's source, with 订单/送检/拒收数量)
		public const int PurchaseRetreat = 6;           //采购退货单
		public const int PURCHASERTN = PurchaseRetreat; //采购退货单 (EvdaLix.MenuRegister BillBuyBackMenu)
		public const int BuyOrderBill = 150;            //采购订单: the orders JxcOrderBillAction lists for a purchase bill (IndustryTradeClient BillBuyAction opens its orders with it)
		public const int BUYORDER = BuyOrderBill;       //采购订单 (EvdaLix.MenuRegister BillBuyOrderMenu)
		public const int RequestPurchase = 142;         //请购单 (also the server's TVchType.XunJiaWant)
		public const int PLEASEBUY = RequestPurchase;   //请购单 (EvdaLix.MenuRegister BillBuyRequisitionMenu)
		public const int BuyAccept = 147;               //采购检验单
		public const int QUALITYCHECK = BuyAccept;      //采购检验单 (EvdaLix.MenuRegister BillBuyQMCheckMenu: 质量检验单)
		public const int SENDBUYCHECK = 146;            //送检单 (EvdaLix.MenuRegister BillBuySendCheckMenu)
		public const int BUYINVOICE = 82;               //采购开票
		public const int BILLBUYINVOICE = BUYINVOICE;   //采购开票
		public const int BUILD_BARGAIN = Purchase;      //采购单: what the 估价入库单 is turned into (IndustryTradeClient BillInstockAction: "转为采购单")
		public const int INSTOCK = 161;                 //估价入库单 (IndustryTradeServer BillInstockService reads DlyBuy "VchType = 161" for its page)
		public const int PURCHASEINSTOCK = INSTOCK;     //估价入库单 (EvdaLix.MenuRegister BillInstockMenu opens the same page)
		public const int STOCKORDER = BuyOrderBill;     //采购订单 (IndustryTradeClient BillInstockAction: "//采购订单")
		public const int BUYCHECK = BuyAccept;          //采购检验单 (IndustryTradeClient BillInstockAction: "//采购检验单")
		public const int CPURCHASEFEE = 37;             //采购费用单 (CommonServer VchTypes.cs Vchtype_enum.采购费用单; the server's list: 应付费用单)
		public const int BUYEXPENSE = 38;               //应付费用分配单 (EvdaLix.MenuRegister BillBuyExpenseAllotMenu: 费用分摊单)
		public const int UNKNOW = 0;                    //no source bill (the bill selectors read source type 0 as none)

		// 销售
		public const int Sale = 11;                     //销售单
		public const int SaleRetreat = 45;              //销售退货单
		public const int SaleOrderBill = 151;           //销售订单 (also the server's TVchType.SaleOrder)
		public const int SaleCommissionSO = 25;         //委托发货单: the commission bill that draws sale orders (JxcOrderBillAction, beside source 30 委托退货单)
		public const int SalesReturnApply = 903;        //退货申请单

		// 库存
		public const int StockCheckMinus = 9;           //报损单
		public const int StockCheckPlus = 14;           //报溢单
		/// <summary>
		/// StockCheck and StockCheckMinus are both 9, so a test for either one matches the same
		/// bills.
		/// </summary>
		public const int StockCheck = 9;                //盘点单: CommonClient BillParentAction.BillConfigAndDynamicGrid tests "vchtype == 09 //盘点单"; the stock-check loss is the 报损单
		/// <summary>
		/// InAllotment and OutAllotment share 21, so they cannot both be case labels in one switch;
		/// C# rejects duplicate case values.
		/// </summary>
		public const int InAllotment = 21;              //调拨单 (goods in)
		public const int OutAllotment = 21;             //调拨单 (goods out): one bill moves goods out of one store and into another
		/// <summary>
		/// Complie, Dismount and Decompose are all 16, so the number alone does not tell which
		/// direction a 组装与拆分单 row goes.
		/// </summary>
		public const int Complie = 16;                  //组装与拆分单 (assembled goods in)
		public const int Dismount = 16;                 //组装与拆分单 (split goods in)
		public const int Decompose = 16;                //组装与拆分单 (parts out): one bill holds both directions
		public const int Other = 140;                   //其他入库单
		public const int OpenInventory = 201;           //库存期初结存单 (EvdaLix.MenuRegister BillIniGoodsStockMenu)
		public const int OpenInventoryEx = 202;         //实物仓库期初结存单 (EvdaLix.MenuRegister BillIniFactStockMenu)
		public const int Produce = 171;                 //生产 (CommonServer BillPopInfoService: case 171: // 生产)
		public const int EntrustProdIn = 181;           //委外加工单 (CommonServer BillPopInfoService: case 181: // 委外, and the source list "委外加工单", 181)

		// No bill of this product carries these types (the server's bill list has none of them).
		public const int ServPurchase = -1001;          //服务采购
		/// <summary>
		/// Each of these negative numbers differs from the others, so no two of them compare equal.
		/// Keep a new one distinct in the same way.
		/// </summary>
		public const int ServSale = -1002;              //服务销售
		public const int RequestSale = -1003;           //销售申请
		public const int ProductRetreat = -1004;        //生产退料
		public const int Process = -1005;               //加工
		public const int EntrustProdOut = -1006;        //委外发料
		public const int RequestEntrustProdIn = -1007;  //委外申请
		public const int RealConFirmEntrustPurchase = -1008; //委托采购确认
		public const int SaleExportCommissionSO = -1009; //出口委托订单
		public const int DeliveOrder = -1010;           //交货单
		public const int FactGoods = -1011;             //实物发货
	}
}
