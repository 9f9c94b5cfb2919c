/*
 * Calculates moving weighted average and specific identification cost for one product in one
 * period. CalcBillsByPtypeInMoveSingle loads the opening balances into a stock list and a
 * commission list, fetches the product's bills, and runs the per-row calculation through the
 * overload that takes the product price. It then posts the costs and balances to the server.
 * During that calculation, FindBalance locates or creates a balance by warehouse and batch.
 * GetBalance and GetBalanceCom read balances, while SaveBalance and SaveBalanceCom add each row's
 * quantity and cost. GetIniPrice and FIFO_GetIniPrice give the previous period's unit cost.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;

namespace CommonClient.CostCalculate
{
    /// <summary>
    /// 移动加权平均与个别计价：期初结存、逐行取结存成本与记入结存
    /// </summary>
    public partial class CommonCostCalcAction
    {
        /// <summary>
        /// 读入期初结存与单据，逐行计算成本，成功时把单据成本与结存交给服务器；返回单据行数
        /// </summary>
        private int CalcBillsByPtypeInMoveSingle(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The lists and totals are reset on every call, so balances from a previous product do
            // not carry into this one.
            GoodsStocksCost = new HashObjectList();
            CommissionCost = new HashObjectList();
            IniPrice = new HashObjectList();
            FTotal = FQty = FComTotal = FComQty = FIniPrice = 0;
            // 期初结存：stock 为 Stock 的是库存成本，为 Commission 的是委托（委外）成本
            foreach (HashObject item in Service.FIFO_GetAllIniPrice(FJXCPeriod, FPtypeid, STOCK_COMMISSION))
            {
                // A row counts as stock cost unless its stock value equals STOCK_COMMISSION. A
                // missing key defaults to STOCK_STOCK, which also counts as stock.
                bool isGoodsCost = item.GetValue<string>("stock", STOCK_STOCK) != STOCK_COMMISSION;
                if (isGoodsCost)
                {
                    // Only stock rows add an opening price entry, so IniPrice never holds
                    // commission prices.
                    GoodsStocksCost.Add(GetIniTotalQty(item, true));
                    IniPrice.Add(SetIniPrice(item));
                }
                else
                    CommissionCost.Add(GetIniTotalQty(item, false));
            }
            BillInfo = Service.GetBillsByPtype(FPtypeid, FJXCPeriod, ICostMode, StockMode);
            // If the per-row calculation fails, it reports false and returns 0 without posting
            // anything to the server.
            if (!CalcBillsByPtypeInMoveSingle(PtypeInfo.GetValue<double>("price")))
            {
                onSuccess(false);
                return 0;
            }
            // The update is asynchronous. The method returns the bill count straight away, and
            // onSuccess runs later from this callback.
            Service.UpdataCostPriceAndBalance(buyXml, saleXml, otherXml, FPtypeid, FJXCPeriod, FMonthCalc, GoodsStocksCost, CommissionCost, result =>
            {
                // AfterCalc runs only when the update succeeded and procedures are queued, and it
                // then reports true. A failed update reports false directly.
                if (result && AfterCalcProc.Count > 0)
                    Service.AfterCalc(AfterCalcProc, FPtypeid, FJXCPeriod, StockMode,
                        () => onSuccess.Invoke(true));
                else
                    onSuccess.Invoke(result);
            });
            return BillInfo.Count;
        }

        /// <summary>
        /// 与单据行同仓库、同批号的结存；没有时 create 为 true 则新建一条本期的空结存，否则为 null
        /// </summary>
        private HashObject FindBalance(IList balances, HashObject bill, bool byKtype, bool create)
        {
            // When byKtype is false, the warehouse is ignored and only the batch number is
            // matched, so a balance created this way has an empty ktypeid. A missing batch is
            // treated as an empty string.
            string ktypeid = byKtype ? bill.GetValue<string>("ktypeid", "") : "";
            string blockno = bill.GetValue<string>("blockno", "");
            foreach (HashObject balance in balances)
            {
                // The first matching balance in list order is returned.
                if ((!byKtype || balance.GetValue<string>("ktypeid", "") == ktypeid) && balance.GetValue<string>("blockno", "") == blockno)
                    return balance;
            }
            if (!create)
                return null;
            // A created balance starts at zero quantity and zero total and is appended to the
            // list, so later rows with the same key add to it.
            HashObject ret = new HashObject();
            ret["qty"] = 0d;
            ret["total"] = 0d;
            ret["ktypeid"] = ktypeid;
            ret["blockno"] = blockno;
            ret["period"] = FJXCPeriod;
            balances.Add(ret);
            return ret;
        }

        private void GetBalance(HashObject bill, out double price, out double total)
        {
            HashObject balance = FindBalance(GoodsStocksCost, bill, true, false);
            // A missing stock balance is passed to CalTotal as quantity 0 and total 0.
            CalTotal(bill, balance == null ? 0 : balance.GetValue<double>("total"), balance == null ? 0 : balance.GetValue<double>("qty"), out price, out total);
        }

        private void GetBalanceCom(HashObject bill, out double price, out double total)
        {
            // Commission balances are matched by batch only, not by warehouse.
            HashObject balance = FindBalance(CommissionCost, bill, false, false);
            CalTotal(bill, balance == null ? 0 : balance.GetValue<double>("total"), balance == null ? 0 : balance.GetValue<double>("qty"), out price, out total);
        }

        /// <summary>
        /// 单据行的数量与成本金额记入结存，结存记为本期
        /// </summary>
        private void SaveBalance(HashObject bill)
        {
            // With create set to true, the first row for a new warehouse and batch creates the
            // balance that it then adds to.
            AddBalance(FindBalance(GoodsStocksCost, bill, true, true), bill);
        }

        private void SaveBalanceCom(HashObject bill)
        {
            AddBalance(FindBalance(CommissionCost, bill, false, true), bill);
        }

        private void AddBalance(HashObject balance, HashObject bill)
        {
            // Quantity and cost are added and rounded with Func.ToQty and Func.ToTotal. For
            // example, a balance of qty 10 and total 100 plus a row of qty 5 and costtotal 60
            // gives qty 15 and total 160.
            balance["qty"] = Func.ToQty(balance.GetValue<double>("qty") + bill.GetValue<double>("qty"));
            balance["total"] = Func.ToTotal(balance.GetValue<double>("total") + bill.GetValue<double>("costtotal"));
            balance["period"] = FJXCPeriod;
        }

        /// <summary>
        /// 上期结存成本：不分仓库的移动加权平均是 FIniPrice，其余按仓库（分仓核算时）与批号（个别计价时）找
        /// </summary>
        private double GetIniPrice(HashObject bill)
        {
            // Moving average without per-warehouse costing (StockMode 0) uses the single
            // FIniPrice, whatever the row's warehouse or batch.
            if (ICostMode == MOVE && StockMode == 0)
                return FIniPrice;
            // The warehouse is compared only when StockMode is not 0, and the batch only under
            // SINGLE. The first entry that passes both filters gives the price, and no match gives
            // 0.
            foreach (HashObject item in IniPrice)
            {
                if (StockMode != 0 && item.GetValue<string>("ktypeid", "") != bill.GetValue<string>("ktypeid", ""))
                    continue;
                if (ICostMode == SINGLE && item.GetValue<string>("blockno", "") != bill.GetValue<string>("blockno", ""))
                    continue;
                return item.GetValue<double>("price");
            }
            return 0;
        }

        /// <summary>
        /// 先进先出的上期结存成本：入库记录所在仓库、所属库存（Stock/Commission）的期初结存单价
        /// </summary>
        private double FIFO_GetIniPrice(InRecord inRecord)
        {
            foreach (IHashObject item in FIFOIni)
            {
                // The entry must match both the inbound record's warehouse and its stock kind. A
                // missing stock key counts as STOCK_STOCK.
                if (item.GetValue<string>("ktypeid", "") != inRecord.StockInOutList.KtypeID
                    || item.GetValue<string>("stock", STOCK_STOCK) != inRecord.Stock)
                    continue;
                // A zero total or zero quantity returns 0, which avoids division by zero.
                // Otherwise the price is total divided by quantity, for example 120 divided by 8
                // gives 15.
                if (BasicFun.IsZero(item.GetValue<double>("total")) || BasicFun.IsZero(item.GetValue<double>("qty")))
                    return 0;
                return item.GetValue<double>("total") / item.GetValue<double>("qty");
            }
            return 0;
        }
    }
}
