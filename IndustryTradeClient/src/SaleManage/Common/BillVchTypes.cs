namespace ClientCommonLibrary.Bills.Common
{
    /// <summary>
    /// 单据类型编号（vchtype）：服务器单据表（ServerCommonLibrary.Common.GlobalStaticParams 的 billInfo.Add(编号, ...) //名称）中的编号，
    /// 与 ClientCommonLibrary.Common.VchType 相同；每个编号注明出处
    /// </summary>
    public class TVchType
    {
        /// <summary>
        /// These are const ints, so callers compile the values in; a changed value reaches other
        /// assemblies only when they are rebuilt.
        /// </summary>
        public const int SaleBill = 11;             //销售单 (EvdaLix.MenuRegister BillSaleMenu)
        public const int BillSaleOffer = 143;       //销售报价单 (EvdaLix.MenuRegister BillSaleOfferMenu)
        public const int BillVouchOrder = 151;      //销售订单: what BillSaleOfferAction builds from an offer (EvdaLix.MenuRegister BillSaleOrderMenu)
        public const int BuyRequisition = 142;      //请购单 (VchType.RequestPurchase)
        public const int OrderMonthYield = 150;     //采购订单: BillBuyRequisitionAction.DobtnBuildOrderClick (生成订单) builds it (VchType.BuyOrderBill)
        public const int BillBuyQMCheck = 147;      //采购检验单 (VchType.BuyAccept)
        public const int BillBuySendCheck = 146;    //送检单 (VchType.SENDBUYCHECK)
        /// <summary>
        /// This shares 34 with TBillVchType.BuyBill, as BillBuyQMCheck shares 147 with CheckBill,
        /// so a changed number must be changed in both classes.
        /// </summary>
        public const int BillBuyInquiry = 34;       //采购单: BillBuyQMCheckAction.DopmiToBillBuyClick (menu pmiToBillBuy) builds it (VchType.Purchase)
        public const int BillBuyCheckEntry = 161;   //估价入库单: BillBuyQMCheckAction.DopmiToBillInStockClick (menu pmiToBillInStock) builds it (VchType.INSTOCK)
    }

    /// <summary>
    /// 单据类型编号（vchtype），出处同 TVchType
    /// </summary>
    public class TBillVchType
    {
        public const int BuyBill = 34;              //采购单 (VchType.Purchase; BillBuyAction loads its templates)
        public const int CheckBill = 147;           //采购检验单: the check bill a purchase bill is built from (BillBuyQMCheckAction.DopmiToBillBuyClick)
        /// <summary>
        /// BillXs and SaleDispatchBill are both 25, so one switch cannot use both as separate case
        /// labels.
        /// </summary>
        public const int BillXs = 25;               //委托发货单: the bills BillCommissionBackAction draws (its selector's vchtype 25), recorded as the source type
        public const int SaleDispatchBill = 25;     //委托发货单: the bills BillCommissionPriceAction draws (EvdaLix.MenuRegister BillCommissionMenu)
        public const int BillCommissionBack = 30;   //委托退货单 (EvdaLix.MenuRegister BillCommissionBackMenu)
        public const int SaleCommissionPriceAdd = 50; //委托结算调整单 (EvdaLix.MenuRegister BillCommissionPriceMenu)
        public const int BillBuyIn = 46;            //仓库入库单: BillCommissionBackAction.DopmiToFactStockInLibClick builds it (EvdaLix.MenuRegister BillFactStockInLibMenu)
        public const int distillsaleout = -1012;    //no bill of this product carries it (the server's bill list has none): a source of this type never matches
    }

    /// <summary>
    /// 明细行的计量单位（unit）：1 基本单位，2 辅助单位一（unitrate1），3 辅助单位二（unitrate2），
    /// 见 CommonClient BillParentAction.BarCodeFormulaAndHistoryPrice 的单位关系
    /// </summary>
    public enum BillUnitType
    {
        /// <summary>
        /// Units start at 1. A stored unit of 0 or above 3 still casts to this enum but matches no
        /// member.
        /// </summary>
        utBase = 1,
        Fuzhu1 = 2,
        Fuzhu2 = 3
    }
}
