/*
 * Registers the inventory module's menus by calling MenuFunc.RegistorMenu once per Chinese
 * caption, pairing each caption with one menu type. The calls run in blocks: opening and
 * stock-movement bills; stock summary, detail, balance and distribution reports; batch number
 * reports; serial number reports; sales-speed queries, stock alerts and warehouse stock and
 * position reports; opening balance tables; and finally cost calculation. Register only records
 * the pairs; the listed types handle the pages.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// 注册菜单
    /// </summary>
    public static class StockManageMenuRegister
    {
        /// <summary>
        /// 注册菜单
        /// </summary>
        public static void Register()
        {
            // Three opening-balance bills come first: stock, physical warehouse and consignment.
            MenuFunc.RegistorMenu("库存期初", typeof(BillIniGoodsStockMenu));
            MenuFunc.RegistorMenu("实物仓库期初", typeof(BillIniFactStockMenu));
            MenuFunc.RegistorMenu("委托代销期初", typeof(BillIniCommissionMenu));
            // Stock adjustment bills: loss, gain, assembly and split, split expense allotment,
            // transfer, warehouse in, out and transfer, price change, and other in and out.
            MenuFunc.RegistorMenu("报损单", typeof(BillLoseMenu));
            MenuFunc.RegistorMenu("报溢单", typeof(BillGainMenu));
            MenuFunc.RegistorMenu("组装与拆分单", typeof(BillBuildSplitMenu));
            MenuFunc.RegistorMenu("组装拆分费用分配单", typeof(BillSplitExpenseAllotMenu));
            MenuFunc.RegistorMenu("调拨单", typeof(BillAllotMenu));
            MenuFunc.RegistorMenu("仓库入库单", typeof(BillFactStockInLibMenu));
            MenuFunc.RegistorMenu("仓库出库单", typeof(BillFactStockOutLibMenu));
            MenuFunc.RegistorMenu("仓库调拨单", typeof(BillFactStockAllotMenu));
            MenuFunc.RegistorMenu("调价单", typeof(BillChangePriceMenu));
            MenuFunc.RegistorMenu("其他入库单", typeof(BillInLibMenu));
            MenuFunc.RegistorMenu("其他出库单", typeof(BillOutLibMenu));

            // Stock reports. Amount and quantity versions are registered side by side, such as the
            // stock summary with QtyStockGatherMenu and the stock detail with
            // QtyStockListDetailMenu.
            MenuFunc.RegistorMenu("存货库龄分析表", typeof(StockYearOldMenu));
            MenuFunc.RegistorMenu("库存汇总表", typeof(StockGatherMenu));
            MenuFunc.RegistorMenu("库存明细表", typeof(StockListDetailMenu));
            MenuFunc.RegistorMenu("库存数量汇总表", typeof(QtyStockGatherMenu));
            MenuFunc.RegistorMenu("库存数量明细表", typeof(QtyStockListDetailMenu));
            MenuFunc.RegistorMenu("库存余额表", typeof(GoodsStocksBalanceMenu));
            MenuFunc.RegistorMenu("存货库存查询", typeof(StocksGoodsInfQryMenu));
            // Custom-quantity balance and detail tables.
            MenuFunc.RegistorMenu("自定义数量余额表", typeof(CustomQtyBalanceMenu));
            MenuFunc.RegistorMenu("自定义数量明细表", typeof(CustomQtyDetailMenu));
            MenuFunc.RegistorMenu("虚拟库存状况表", typeof(VirtualStoreStateMenu));
            MenuFunc.RegistorMenu("库存分布表", typeof(StockDistributingMenu));
            MenuFunc.RegistorMenu("库存分布情况表", typeof(CurrStockDistributingMenu));
            MenuFunc.RegistorMenu("其他出库报表", typeof(OtherOutStockMenu));
            MenuFunc.RegistorMenu("其他入库报表", typeof(OtherInStockMenu));
            MenuFunc.RegistorMenu("其他出入库报表", typeof(OtherIOStockMenu));
            // Stock count, price tracking and shelf-life query.
            MenuFunc.RegistorMenu("库存盘点", typeof(CheckGoodsListMenu));
            MenuFunc.RegistorMenu("价格跟踪", typeof(PriceFollowMenu));
            MenuFunc.RegistorMenu("保质期查询", typeof(KeepQualitySelectMenu));

            // Batch number reports form two parallel sets: the batch in/out reports use
            // Stock-prefixed types and the inventory-by-batch reports use CM-prefixed types. Each
            // set has a summary and a detail report, and each of those comes in an amount and a
            // quantity form, giving eight registrations in all.
            MenuFunc.RegistorMenu("批号存货进出库汇总表", typeof(StockBatchNumberGatherMenu));
            MenuFunc.RegistorMenu("存货批号汇总表", typeof(CMStockBatchNumberGatherMenu));
            MenuFunc.RegistorMenu("批号存货进出库数量汇总表", typeof(StockBatchNumberQuntityGatherMenu));
            MenuFunc.RegistorMenu("存货批号数量汇总表", typeof(CMStockBatchNumberQuntityGatherMenu));
            MenuFunc.RegistorMenu("批号存货进出库明细表", typeof(StockBatchNumberListMenu));
            MenuFunc.RegistorMenu("存货批号明细表", typeof(CMStockBatchNumberListMenu));
            MenuFunc.RegistorMenu("批号存货进出库数量明细表", typeof(StockBatchNumberQuantityListMenu));
            MenuFunc.RegistorMenu("存货批号数量明细表", typeof(CMStockBatchNumberQuantityListMenu));

            //序列号
            MenuFunc.RegistorMenu("序列号余额表", typeof(SerialNumDetailMenu));
            // General serial number reports are paired with warehouse-level ones, with a balance
            // table and a roam (flow) table for each.
            MenuFunc.RegistorMenu("序列号流转表", typeof(SerialNumRoamMenu));
            MenuFunc.RegistorMenu("仓库序列号余额表", typeof(StockSerialNumDetailMenu));
            MenuFunc.RegistorMenu("仓库序列号流转表", typeof(StockSerialNumRoamMenu));

            // Best-selling and slow-selling queries, followed by total-warehouse and per-warehouse
            // stock alerts.
            MenuFunc.RegistorMenu("畅销存货查询", typeof(WellSaleStockMenu));
            MenuFunc.RegistorMenu("滞销存货查询", typeof(BadSaleStockMenu));
            MenuFunc.RegistorMenu("库存总仓报警", typeof(QryStocksWarnMenu));
            MenuFunc.RegistorMenu("库存分仓报警", typeof(QryPartStocksWarnMenu));
            MenuFunc.RegistorMenu("调拨单明细表", typeof(AllocationDetailMenu));
            // Warehouse stock reports: balance, detail, book-versus-physical difference and
            // reconciliation, distribution, position ledger and free-position query.
            MenuFunc.RegistorMenu("仓库库存余额表", typeof(GoodsStocksFactMenu));
            MenuFunc.RegistorMenu("仓库明细表", typeof(GoodsStocksDetailMenu));
            MenuFunc.RegistorMenu("仓库账面差异汇总表", typeof(GoodsStocksDiffMenu));
            MenuFunc.RegistorMenu("仓库账面对账明细表", typeof(GoodsStockFactDetailMenu));
            MenuFunc.RegistorMenu("仓库分布表", typeof(GoodsStocksFactStateMenu));
            MenuFunc.RegistorMenu("货位总账", typeof(PositionGeneralLedgerMenu));
            MenuFunc.RegistorMenu("空闲货位查询", typeof(GoodsStocksFactPositionFreeMenu));
            // These two captions are registered with the types written here; the caption text and
            // the type name do not match word for word.
            MenuFunc.RegistorMenu("生产模板", typeof(ProduceModelMenu));
            MenuFunc.RegistorMenu("仓库管理", typeof(IniOverGoodsStocksFactMenu));

            // Opening balance tables: a summary group for stock, physical, consignment, workshop
            // material and outsourced material, then a detail table for each of the same five.
            MenuFunc.RegistorMenu("期初库存表", typeof(IniGoodsStockGroupMenu));
            MenuFunc.RegistorMenu("期初实物库存", typeof(IniGoodsStocksFactGroupMenu));
            MenuFunc.RegistorMenu("期初委托代销库存", typeof(IniGoodsStocksComGroupMenu));
            MenuFunc.RegistorMenu("期初车间材料结存表", typeof(IniWorkShopMaterialBalanceMenu));
            MenuFunc.RegistorMenu("期初委外加工材料结存表", typeof(IniSubcontractMaterialBalanceMenu));
            MenuFunc.RegistorMenu("期初库存结存单明细表", typeof(IniGoodsStocksDetailMenu));
            MenuFunc.RegistorMenu("期初实物库存结存单明细表", typeof(IniGoodsStocksFactDetailMenu));
            MenuFunc.RegistorMenu("期初委托结存单明细表", typeof(IniGoodsStocksComDetailMenu));
            MenuFunc.RegistorMenu("期初车间材料明细表", typeof(IniWorkShopMaterialDetailMenu));
            MenuFunc.RegistorMenu("期初委外加工材料明细表", typeof(IniSubcontractMaterialDetailMenu));

            // Cost calculation is registered last, and its type name does not end in Menu.
            MenuFunc.RegistorMenu("成本计算", typeof(ShowCostCalculate));
        }
    }
}
