namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 销售单生成的单据类型编号（vchtype），与菜单打开这些单据时给的编号相同
    /// </summary>
    public enum TBillTypeNumber
    {
        /// <summary>
        /// Each member's value is the vchtype number itself, so changing or renumbering a member
        /// changes which bill type it stands for.
        /// </summary>
        Gathering = 4,      //收款单 (EvdaLix.MenuRegister BillGatheringMenu)
        XSCK = 11,          //销售单 (EvdaLix.MenuRegister BillSaleMenu)
        XSTH = 45,          //销售退货单 (EvdaLix.MenuRegister BillSaleBackMenu)
        XSCKIN = 46,        //实物入库单 (EvdaLix.MenuRegister BillFactStockInLibMenu)
        XSCKOUT = 47,       //实物出库单 (EvdaLix.MenuRegister BillFactStockOutLibMenu)
        XSFP = 81           //销售开票 (EvdaLix.MenuRegister BillSaleInvoiceMenu)
    }
}
