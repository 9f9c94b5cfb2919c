/*
 * Registers the sales-management menus by calling MenuFunc.RegistorMenu once per entry, pairing a
 * display caption string with a menu class passed as a Type. All calls sit in the single static
 * Register method and run top to bottom in source order. The captions cover sales and commission
 * bills, then order queries, summary and detail reports, price and margin analyses, invoicing and
 * repayment reports, and commission and gift reports. Nothing is stored in this class itself;
 * every pairing is handed straight to MenuFunc.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// A static holder with no fields, so there is nothing to construct or reset. Calling Register
    /// more than once repeats every RegistorMenu call with the same arguments.
    /// </summary>
    public static class SaleManageMenuRegister
    {
        /// <summary>
        /// Each call passes typeof(...), so only the Type object is handed over and no menu
        /// instance is created or LoadMenu run here. The caption passed as the first argument, not
        /// the comment above it, is what gets registered. For example, the call under the 销售汇总
        /// comment registers "存货销售汇总表", and the one under 按单毛利表 registers "销售按单毛利表".
        /// </summary>
        public static void Register()
        {
            #region 销售管理
            //销售报价单
            MenuFunc.RegistorMenu("销售报价单", typeof(BillSaleOfferMenu));

            //销售订单
            MenuFunc.RegistorMenu("销售订单", typeof(BillSaleOrderMenu));

            //销售单
            MenuFunc.RegistorMenu("销售单", typeof(BillSaleMenu));

            //销售退货单
            MenuFunc.RegistorMenu("销售退货单", typeof(BillSaleBackMenu));

            //委托发货单
            MenuFunc.RegistorMenu("委托发货单", typeof(BillCommissionMenu));

            //委托结算单
            MenuFunc.RegistorMenu("委托结算单", typeof(BillCommissionSettleMenu));

            //委托退货单
            MenuFunc.RegistorMenu("委托退货单", typeof(BillCommissionBackMenu));

            //委托结算调整单
            MenuFunc.RegistorMenu("委托结算调整单", typeof(BillCommissionPriceMenu));

            //委托成本调价单
            MenuFunc.RegistorMenu("委托成本调价单", typeof(BillCommissionChangePriceMenu));

            //销售开票
            MenuFunc.RegistorMenu("销售开票", typeof(BillSaleInvoiceMenu));

            //销售报价单查询
            MenuFunc.RegistorMenu("销售报价单查询", typeof(BillSaleOfferQueryMenu));

            //销售报价明细表
            MenuFunc.RegistorMenu("销售报价明细表", typeof(BillSaleOfferDetailMenu));

            //销售订单汇总表
            MenuFunc.RegistorMenu("销售订单汇总表", typeof(SaleVchOrderStatMenu));

            //销售订单明细表
            MenuFunc.RegistorMenu("销售订单明细表", typeof(SaleVchOrderStatBillDetailMenu));

            //销售订单查询
            MenuFunc.RegistorMenu("销售订单查询", typeof(SaleVchOrderQueryMenu));

            //销售订单跟踪表
            MenuFunc.RegistorMenu("销售订单跟踪表", typeof(SaleOrderFollowQueryMenu));

            //销售汇总
            MenuFunc.RegistorMenu("存货销售汇总表", typeof(PtypeSaleArrangeMentPostMenu));

            //客户销售汇总表
            MenuFunc.RegistorMenu("客户销售汇总表", typeof(CtypeSaleArrangeMentPostMenu));

            //职员销售汇总表
            MenuFunc.RegistorMenu("职员销售汇总表", typeof(EtypeSaleArrangeMentPostMenu));

            //部门销售汇总表
            MenuFunc.RegistorMenu("部门销售汇总表", typeof(DtypeSaleArrangeMentPostMenu));

            //品牌销售汇总表
            MenuFunc.RegistorMenu("品牌销售汇总表", typeof(BrandSaleArrangeMentPostMenu));

            //仓库销售汇总表
            MenuFunc.RegistorMenu("仓库销售汇总表", typeof(KtypeSaleArrangeMentPostMenu));

            //地区销售报表
            MenuFunc.RegistorMenu("地区销售报表", typeof(AreaAreaSaleStatusQueryMenu));

            //销售明细表
            MenuFunc.RegistorMenu("销售明细表", typeof(PtypeGoodsDetailMenu));

            //职员业绩统计表
            MenuFunc.RegistorMenu("职员业绩统计表", typeof(EmployeeHarvestMenu));

            //销售趋势表
            MenuFunc.RegistorMenu("销售趋势表", typeof(SaleYearMonthDayMenu));

            //仓库销售分布表
            MenuFunc.RegistorMenu("仓库销售分布表", typeof(GetSaleLayMenu));

            //单品分析
            MenuFunc.RegistorMenu("单品分析", typeof(OneGoodsAssayShowMenu));

            //存货价格分析
            MenuFunc.RegistorMenu("存货价格分析", typeof(PtypeSaleAnalyseShowMenu));

            //客户价格分析
            MenuFunc.RegistorMenu("客户价格分析", typeof(CtypeSaleAnalyseShowMenu));

            //按单毛利表
            MenuFunc.RegistorMenu("销售按单毛利表", typeof(PSaleCostQueryMenu));

            //销售毛利汇总表
            MenuFunc.RegistorMenu("销售毛利汇总表", typeof(ShowSaleMaoLiHZMenu));

            //销售毛利明细表
            MenuFunc.RegistorMenu("销售毛利明细表", typeof(SaleMaoLiDetailMenu));

            //销售折扣统计
            MenuFunc.RegistorMenu("销售折扣统计", typeof(GoodAgioTotalMenu));

            //销售开票回款分析
            MenuFunc.RegistorMenu("销售开票回款分析", typeof(SaleInvoiceStatMenu));

            //销售开票回款明细账
            MenuFunc.RegistorMenu("销售开票回款明细账", typeof(InvoiceSaleDetailMenu));

            //客户委托代销汇总表
            MenuFunc.RegistorMenu("客户委托代销汇总表", typeof(ClientCommissionGatherMenu));

            //客户委托代销明细表
            MenuFunc.RegistorMenu("客户委托代销明细表", typeof(ClientCommissionDetailMenu));

            //存货委托代销汇总表
            MenuFunc.RegistorMenu("存货委托代销汇总表", typeof(StockCommissionGatherMenu));

            //存货委托代销明细表
            MenuFunc.RegistorMenu("存货委托代销明细表", typeof(StockCommissionDetailMenu));

            //委托代销成本汇总表
            MenuFunc.RegistorMenu("委托代销成本汇总表", typeof(CommissionCostGatherMenu));

            //委托代销成本明细表
            MenuFunc.RegistorMenu("委托代销成本明细表", typeof(CommissionCostDetailMenu));

            //销售未交数量表
            MenuFunc.RegistorMenu("销售未交数量表", typeof(SaleUnpaidCountMenu));

            //存货赠品销售汇总表
            MenuFunc.RegistorMenu("存货赠品销售汇总表", typeof(PtypeGiveGatherMenu));

            //客户赠品销售汇总表
            MenuFunc.RegistorMenu("客户赠品销售汇总表", typeof(CtypeGiveGatherMenu));
            #endregion 
        }
    }
}
