/*
 * Registers the purchasing module's menu handlers with MenuFunc.RegistorMenu, pairing each caption
 * string with a handler type. Register is static and keeps no state of its own, so what a repeated
 * call or a repeated caption does depends on MenuFunc. Blank lines split the calls into three
 * groups: purchase documents, purchase queries and reports, and finally inquiry, replenishment and
 * inspection entries.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    public static class BuyManageMenuRegister
    {
        public static void Register()
        {
            // Document entry points: requisition, order, purchase, return, estimated receipt,
            // payable fees and their allocation, invoicing, sending for inspection, inspection,
            // result transfer and rejection notice.
            MenuFunc.RegistorMenu("请购单", typeof(BillBuyRequisitionMenu));
            MenuFunc.RegistorMenu("采购订单", typeof(BillBuyOrderMenu));
            MenuFunc.RegistorMenu("采购单", typeof(BillBuyMenu));
            MenuFunc.RegistorMenu("采购退货单", typeof(BillBuyBackMenu));
            MenuFunc.RegistorMenu("估价入库单", typeof(BillInstockMenu));
            MenuFunc.RegistorMenu("应付费用单", typeof(BillBuyFeeListMenu));
            MenuFunc.RegistorMenu("应付费用分配单", typeof(BillBuyExpenseAllotMenu));
            MenuFunc.RegistorMenu("采购开票", typeof(BillBuyInvoiceMenu));
            MenuFunc.RegistorMenu("送检单", typeof(BillBuySendCheckMenu));
            MenuFunc.RegistorMenu("采购检验单", typeof(BillBuyQMCheckMenu));
            MenuFunc.RegistorMenu("检验结果转单", typeof(QualityTestTranMenu));
            MenuFunc.RegistorMenu("拒收通知", typeof(RejectNoticeMenu));

            // Query and report entries. The caption and the type name do not follow each other:
            // 请购单查询 maps to PleaseBuyDetailMenu, while 请购单明细表 maps to PleaseBuyReportMenu. Find a
            // handler by its caption here, not by its type name.
            MenuFunc.RegistorMenu("请购单查询", typeof(PleaseBuyDetailMenu));
            MenuFunc.RegistorMenu("请购单明细表", typeof(PleaseBuyReportMenu));
            MenuFunc.RegistorMenu("采购订单汇总表", typeof(BuyVchOrderStatMenu));
            MenuFunc.RegistorMenu("采购订单明细表", typeof(BuyVchOrderStatBillDetailMenu));
            MenuFunc.RegistorMenu("采购订单查询", typeof(BuyVchOrderQueryMenu));
            MenuFunc.RegistorMenu("采购未交数量表", typeof(BuyUnpaidCountMenu));
            MenuFunc.RegistorMenu("采购明细表", typeof(PtypeStockBuyDetailMenu));
            MenuFunc.RegistorMenu("存货采购汇总表", typeof(StockBuyGatherMenu));
            MenuFunc.RegistorMenu("供应商采购汇总表", typeof(BTypeBuyGatherMenu));
            MenuFunc.RegistorMenu("职员采购汇总表", typeof(EmployBuyGatherMenu));
            MenuFunc.RegistorMenu("仓库采购汇总表", typeof(StockEmployBuyGatherMenu));
            MenuFunc.RegistorMenu("部门采购汇总表", typeof(DepartmentBuyGatherMenu));
            MenuFunc.RegistorMenu("采购趋势表", typeof(BuyYearMonthDayMenu)); 
            MenuFunc.RegistorMenu("存货估价入库汇总表", typeof(PtypeStockEstimatePriceGatherMenu));
            MenuFunc.RegistorMenu("存货估价入库明细表", typeof(PtypeEstimatePriceDetailMenu));
            MenuFunc.RegistorMenu("供应商估价入库汇总表", typeof(StypeStockEstimatePriceGatherMenu));
            MenuFunc.RegistorMenu("供应商估价入库明细表", typeof(StypeEstimatePriceDetailMenu));
            MenuFunc.RegistorMenu("估价入库一览表", typeof(GoodestimateLayMenu));
            MenuFunc.RegistorMenu("应付费用汇总表", typeof(StockExpensesGatherMenu));
            MenuFunc.RegistorMenu("应付费用明细表", typeof(StockExpensesDetailMenu));
            MenuFunc.RegistorMenu("采购成本明细表", typeof(BuyCostDetailMenu));
            MenuFunc.RegistorMenu("采购分析报表", typeof(BuyPriceAnalyseReportMenu));
            MenuFunc.RegistorMenu("采购开票付款分析", typeof(CMStockOpenMentPostMenu));
            MenuFunc.RegistorMenu("采购开票付款明细账", typeof(StockOpenMonDetailMenu));
            
            // Inquiry, price-comparison, smart-replenishment and quality-inspection report
            // entries. The inspection reports are split by inventory, supplier, detail, submission
            // and project.
            MenuFunc.RegistorMenu("询价表", typeof(BillInquirePriceListMenu));
            MenuFunc.RegistorMenu("比价生单", typeof(PriceMakeBillMenu));
            MenuFunc.RegistorMenu("智能补货", typeof(BuyAdviceMenu));
            MenuFunc.RegistorMenu("存货采购检验汇总表", typeof(BuyQualityInspectionGatherBaseP));
            MenuFunc.RegistorMenu("供应商采购检验汇总表", typeof(BuyQualityInspectionGatherBaseB));
            MenuFunc.RegistorMenu("采购检验明细表", typeof(BuyQualityInspectionDetail));
            MenuFunc.RegistorMenu("供应商送检明细表", typeof(LetInspectionDetail));
            MenuFunc.RegistorMenu("采购按项目检验明细表", typeof(BuyQualityInspectionProject));
        }
    }
}
