using ClientCommonLibrary.Common;

namespace IndustryTradeClient.StockManage.Bills
{
    // The bill-type numbers (vchtype) that the stock bills name, by the numbers of VchType and
    // the server's bill list (ServerCommonLibrary.Common.GlobalStaticParams); the menus of
    // EvdaLix.MenuRegister's StockManage open the same bills with the same numbers.

    /// <summary>
    /// 单据类型（调拨单及其生成的单据）
    /// </summary>
    public enum TBillType
    {
        billAllot = VchType.InAllotment,    //调拨单 (21)
        billNONWarehouseIn = 48             //仓库调拨单 (server list 48): what an allot builds - BillAllotForm runs the build from
                                            //pmiToBillFactStockAllot, and BillFactStockAllotAction builds an allot (dvchtype 21) back
    }

    /// <summary>
    /// 单据类型（仓库出库单及其生成的单据）
    /// </summary>
    public enum TBillsEnum
    {
        FactStockOutLib = 47,               //仓库出库单 (server list 47; EvdaLix.MenuRegister BillFactStockOutLibMenu)
        FactSaleBill = VchType.Sale,        //销售单
        FactLossBill = VchType.StockCheckMinus, //报损单
        FactCommission = VchType.SaleCommissionSO, //委托发货单
        FactOutLib = 141,                   //其他出库单 (server list 141; EvdaLix.MenuRegister BillOutLibMenu)
        // No bill of this product carries these two (the server's bill list has none of them): as in
        // VchType, a number no bill uses.
        Demand = -1012,                     //领料单
        OutBound = -1013                    //委外领料单
    }

    /// <summary>
    /// 单据类型（仓库入库单生成的单据）
    /// </summary>
    public static class VchTypeConsts
    {
        public const int CGD = VchType.Purchase;            //采购单
        public const int BYD = VchType.StockCheckPlus;      //报溢单
        public const int QTRKD = VchType.Other;             //其他入库单
    }

    /// <summary>
    /// 单位：1 基本单位，2 辅助单位（unitrate1），3 计量单位（unitrate2）
    /// </summary>
    public enum TUnitType
    {
        utBase = 1,
        utfz = 2,
        utUnit = 3
    }
}
