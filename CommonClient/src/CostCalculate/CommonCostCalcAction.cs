/*
 * Computes inventory cost for one product's document lines. The product's cost mode picks one of
 * three paths: a server-side monthly calculation, an in-order moving-average or per-batch pass
 * over the lines, or a first-in-first-out match of inbound to outbound records per warehouse. The
 * constructor reads system settings once through the service proxy, and CalculateCost resets the
 * per-product fields before it dispatches. When a computed price is zero or above the configured
 * maximum, the server's cost-name order is tried entry by entry, then the caller's input price,
 * and if allowed the line is left at zero with FMonthCalc set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.CostCalculate.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.CostCalculate
{
    public partial class CommonCostCalcAction
    {
        #region 计算成本方式
        /// <summary>
        /// Values compared with the product's "costmode"; any mode other than MOVE, SINGLE or MONTH
        /// falls through to the FIFO path in CalculateCost.
        /// </summary>
        const int MOVE = 0;
        const int FIFO = 1;
        const int SINGLE = 3;
        const int MONTH = 4;
        /// <summary>
        /// Stock tags passed to the FIFO server calls and stored on each FIFO record as its Stock
        /// value.
        /// </summary>
        public const string STOCK_STOCK = "Stock";
        public const string STOCK_COMMISSION = "Commission";
        #endregion

        /// <summary>
        /// Read from the "InventoryAccounting" setting; 0 means warehouse is not part of the
        /// balance key, which is why lines get an empty ktypeid when it is 0.
        /// </summary>
        private int StockMode = 0;
        private int ZeroSelect = 0;
        private int ICostMode = 0;
        private int FJXCPeriod = 0;
        /// <summary>
        /// True when system condition 103 holds; lets GetCostPrice accept a zero running-balance
        /// price without falling back to the cost-name order.
        /// </summary>
        private bool CanZero = false;
        /// <summary>
        /// When set, a line that finds no usable price is allowed through at zero cost, and
        /// FMonthCalc records that this happened instead of the calculation failing.
        /// </summary>
        private bool IsDefaultZero = false;
        private bool FMonthCalc = false;
        /// <summary>
        /// True when system condition 164 holds; PriceIsZero then also treats negative prices as
        /// zero.
        /// </summary>
        private bool MinusIsZero = false;
        /// <summary>
        /// Cache flags for the last inbound and outbound prices, reset per product in CalculateCost
        /// so one product's cached price is never reused for the next.
        /// </summary>
        private bool FLastInPriceGeted = false, FLastOutPriceGeted = false;
        /// <summary>
        /// Distinguishes a missing reference price from an explicit zero; only an explicit zero
        /// reference price is accepted as a valid cost.
        /// </summary>
        private bool FRefPriceIsNull = false;

        /// <summary>
        /// Running goods-cost and commission balances, seeded by GetIniTotalQty for the
        /// moving-average mode.
        /// </summary>
        private double FTotal = 0, FQty = 0;
        private double FComTotal = 0, FComQty = 0;

        private double FIniPrice = 0;
        private double FLastInPrice = 0;
        private double FLastOutPrice = 0;
        /// <summary>
        /// Upper bound on any accepted price; also the fallback when the "MaxPrice" setting reads
        /// as zero.
        /// </summary>
        private double FMaxPrice = 1e+10;
        private string FPtypeid;

        /// <summary>
        /// Lines for one product, processed strictly in list order by CalcBillsByPtypeInMoveSingle
        /// because each line's cost depends on the balance left by earlier lines.
        /// </summary>
        private IList BillInfo = new List<HashObject>();

        private IList GoodsStocksCost = new HashObjectList();
        private IList IniPrice = new HashObjectList();
        private IList CommissionCost = new HashObjectList();

        private string buyXml;
        private string saleXml;
        private string otherXml;
        private string stocksXml;
        private string comXml;

        /// <summary>
        /// Ordered cost-name rows from the server; both price-fallback routines walk them in this
        /// order and stop at the first usable price.
        /// </summary>
        private IList CostMode;
        /// <summary>
        /// Procedures run through Service.AfterCalc after a successful calculation; an empty list
        /// skips that step.
        /// </summary>
        private IList AfterCalcProc;

        private HashObject PtypeInfo;
        private IList FIFOIni = new HashObjectList();
        private AllStockList allStockList;
        private OnGetOutPrice onGetOutPrice;

        /// <summary>
        /// Set per call from Appoint == 1; when true, lines without their own fixed cost take the
        /// caller's input price.
        /// </summary>
        private bool CostInputed = false;
        private CommonServer.CostCalculate.Proxy.CommonCostCalcServiceProxy Service = new CommonServer.CostCalculate.Proxy.CommonCostCalcServiceProxy();

        /// <summary>
        /// Every setting is fetched synchronously from the service here, so constructing the action
        /// makes several server round trips.
        /// </summary>
        public CommonCostCalcAction(bool isDefaultZero, OnGetOutPrice onGetOutPrice)
        {
            FJXCPeriod = Service.GetJXCPeriod();
            StockMode = Func.StringToInt(Service.GetSysValue("InventoryAccounting"));
            ZeroSelect = Func.StringToInt(Service.GetSysValue("ZeroCostSelect"));
            CanZero = GlobalStaticParams.CheckSysCon(103);
            MinusIsZero = GlobalStaticParams.CheckSysCon(164);
            IsDefaultZero = isDefaultZero;
            CostMode = Service.GetCostOrder(ZeroSelect);
            AfterCalcProc = Service.GetAfterCalcProc();
            FMaxPrice = Func.StringToDouble(Service.GetSysValue("MaxPrice"), 4);

            // A zero or unreadable "MaxPrice" would reject every price in PriceIsTooLarge, so it
            // is replaced by 1e+10.
            if (BasicFun.IsZero(FMaxPrice))
                FMaxPrice = 1e+10;
            this.onGetOutPrice = onGetOutPrice;
        }

        public IList GetPtypeForCalc(string ptypeid)
        {
            // The last argument is the inverse of IsDefaultZero, the same flag passed to the
            // monthly calculation.
            return Service.GetPtypeForCalc(ptypeid, FJXCPeriod, !IsDefaultZero);
        }
        public void GetPtypeForCalc(string ptypeid, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Service.GetPtypeForCalc(ptypeid, FJXCPeriod, !IsDefaultZero, onSuccess);
        }

        /// <summary>
        /// Every per-product field is reset before dispatch, so one instance can be reused product
        /// after product. TotalDly is filled synchronously, while the outcome arrives later through
        /// onSuccess.
        /// </summary>
        public void CalculateCost(HashObject Ptype, int Appoint, out int TotalDly, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            PtypeInfo = Ptype;
            CostInputed = (Appoint == 1);
            FPtypeid = PtypeInfo.GetValue<string>("ptypeid");
            ICostMode = PtypeInfo.GetValue<int>("costmode");
            FMonthCalc = false;
            FLastInPriceGeted = false;
            FLastOutPriceGeted = false;
            // Captured before any price lookup so the refprice checks can tell "not set" from "set
            // to zero".
            FRefPriceIsNull = PtypeInfo["refprice"] == null;
            // Monthly mode is computed entirely on the server; no lines are counted locally, so
            // TotalDly is 0.
            if (ICostMode == MONTH)
            {
                TotalDly = 0;
                Service.CalcBillsByPtypeInMonth(FPtypeid, FJXCPeriod, StockMode, !IsDefaultZero,
                    result =>
                    {
                        // After-calculation procedures run only when the server reports success,
                        // and the caller then always receives true.
                        if (result && AfterCalcProc.Count > 0)
                            Service.AfterCalc(AfterCalcProc, FPtypeid, FJXCPeriod, StockMode,
                                () => onSuccess.Invoke(true));
                        else
                            onSuccess.Invoke(result);
                    }
                );
            }
            else
            {
                // Moving-average and single-batch modes share one line-by-line pass; every other
                // mode value takes the FIFO path with the product's "price" as the input price.
                if (ExtendFuc.In(ICostMode, MOVE, SINGLE))
                    TotalDly = CalcBillsByPtypeInMoveSingle(onSuccess);
                else
                    TotalDly = CalcBillsByPtypeInFIFO(PtypeInfo.GetValue<double>("price"), onSuccess);
            }
        }

        /// <summary>
        /// Builds an opening-balance row with the key fields the current mode needs. MOVE adds
        /// ktypeid when StockMode is not 0, and SINGLE adds blockno. In the MOVE cases that have no
        /// warehouse key, it also seeds the running goods or commission totals. Any other cost mode
        /// returns an empty object.
        /// </summary>
        private HashObject GetIniTotalQty(HashObject item, bool IsGoodsCost)
        {
            HashObject ret = new HashObject();
            // MOVE with warehouse tracking still takes this branch for goods cost, so goods
            // balances are never split by warehouse in moving-average mode.
            if ((ICostMode == MOVE && StockMode == 0) || ((ICostMode == MOVE && StockMode != 0) && IsGoodsCost))
            {
                ret["qty"] = item["qty"];
                ret["total"] = item["total"];
                ret["period"] = item["period"];

                if (IsGoodsCost)
                {
                    // Quantities and totals are rounded through Func.ToQty and Func.ToTotal before
                    // becoming the running balance.
                    FTotal = Func.ToTotal(ret.GetValue<double>("total"));
                    FQty = Func.ToQty(ret.GetValue<double>("qty"));
                }
                else
                {
                    FComTotal = Func.ToTotal(ret.GetValue<double>("total"));
                    FComQty = Func.ToQty(ret.GetValue<double>("qty"));
                }
            }
            else if (ICostMode == MOVE && StockMode != 0)
            {
                ret["qty"] = item["qty"];
                ret["total"] = item["total"];
                ret["ktypeid"] = item["ktypeid"];
                ret["period"] = item["period"];
            }
            else if (ICostMode == SINGLE && StockMode == 0 || (ICostMode == SINGLE && StockMode != 0 && IsGoodsCost))
            {
                ret["qty"] = item["qty"];
                ret["total"] = item["total"];
                ret["blockno"] = item["blockno"];
                ret["period"] = item["period"];
            }
            else if (ICostMode == SINGLE && StockMode != 0)
            {
                ret["qty"] = item["qty"];
                ret["total"] = item["total"];
                ret["ktypeid"] = item["ktypeid"];
                ret["blockno"] = item["blockno"];
                ret["period"] = item["period"];
            }
            return ret;
        }
        /// <summary>
        /// Derives an opening unit price as total divided by qty. For example, total 50 and qty 4
        /// give 12.5. A zero total or qty gives 0 instead of dividing.
        /// </summary>
        private HashObject SetIniPrice(HashObject item)
        {
            double price;
            if (BasicFun.IsZero(item.GetValue<double>("total")) || BasicFun.IsZero(item.GetValue<double>("qty")))
                price = 0;
            else
                price = item.GetValue<double>("total") / item.GetValue<double>("qty");
            HashObject ret = new HashObject();
            ret["price"] = price;
            if (ICostMode == MOVE)
            {
                // Without warehouse tracking there is one product-wide opening price, kept in
                // FIniPrice rather than in the returned row.
                if (StockMode == 0)
                    FIniPrice = price;
                else
                    ret["ktypeid"] = item["ktypeid"];
            }
            else if (ICostMode == SINGLE)
            {
                ret["blockno"] = item["blockno"];
                if (StockMode != 0)
                    ret["ktypeid"] = item["ktypeid"];
            }
            return ret;
        }

        /// <summary>
        /// Costs every line in BillInfo in order and writes costprice and costtotal onto each line.
        /// Lines with a fixed cost feed the balances directly. Inbound types are costed from the
        /// running balance, and paired lines copy the negated cost of the line before them. The
        /// first failure stops the loop and skips packing.
        /// </summary>
        public bool CalcBillsByPtypeInMoveSingle(double Price)
        {
            bool Result = true;
            #region 数据初始化
            HashObject Bill;
            int TempAppoint;
            int vchtype, usedtype, appoint;
            double TempTotal, TempPrice;
            // The XML buffers are cleared on every run so records from a previous product are not
            // appended again.
            stocksXml = string.Empty;
            comXml = string.Empty;
            buyXml = string.Empty;
            saleXml = string.Empty;
            otherXml = string.Empty;
            #endregion

            // An empty line list counts as success and leaves all XML buffers empty, without even
            // the Root wrapper.
            if (BillInfo.Count <= 0)
                return Result;
            //处理库存成本计算
            for (int i = 0; i < BillInfo.Count; i++)
            {
                #region 移位成本录入
                TempAppoint = 0;
                TempTotal = 0;
                TempPrice = 0;
                Bill = BillInfo[i] as HashObject;
                // Line types above 10000 are reduced to their leading part by GetParVchtype, so
                // all the type tests below use that reduced value.
                vchtype = GetParVchtype(Bill.GetValue<int>("vchtype"));
                usedtype = Bill.GetValue<int>("usedtype", 0);
                appoint = Bill.GetValue<int>("appoint", 0);
                // This combination of type and usage is treated exactly like a fixed-cost line
                // from here on.
                if (vchtype == 16 && usedtype == 2 && appoint == 2) //非目标成本数量调示单移位成本设置为移入
                    appoint = 1;
                if (appoint == 1) //手工录入单据成本
                {
                    TempAppoint = 1;
                    TempPrice = Bill.GetValue<double>("price");
                    TempTotal = Bill.GetValue<double>("total");
                }
                else if (CostInputed)
                {
                    TempAppoint = 1;
                    TempPrice = Price;
                    TempTotal = Func.ToTotal(Price * Bill.GetValue<double>("qty"));
                }
                // Clearing ktypeid and blockno makes the balance helpers key the line by product
                // only, matching the current stock and cost modes.
                if (StockMode == 0)
                    Bill["ktypeid"] = string.Empty;
                if (ICostMode == MOVE)
                    Bill["blockno"] = string.Empty;
                #endregion

                // 手工录入的进出类型单据，将单价和金额录下来，入移动加权平均表、上次采购表，不然的话，其他单据计算的时候，就不会用到它
                if (appoint==1)
                {
                    Bill["costprice"] = TempPrice;
                    Bill["costtotal"] = TempTotal;
                    // 非以下两类单据设置记录为加权平均，用于其他成本计算设置“加权平均”
                    // 成本调整单，采购调价单,按指定核算的单据
                    if (vchtype == 32 || (vchtype == 30 && usedtype == 0))
                    {
                        SaveBalanceCom(Bill);
                    }
                    else
                    {
                        // 成本调整单，采购调价单,按指定核算的单据,入记录为上次采购记录
                        SetLastInPrice(Bill, TempPrice);
                        SaveBalance(Bill);
                    }
                }
                #region 进出类型单据的处理
                else
                {
                    // 采购、[采购退货、委外加工、委外退货]、调整单[有数量]、采购[数量_原削减_调价]调价单、[要货单、需求单不参与计算]
                    if (ExtendFuc.In(vchtype,11,45,141,9) || (vchtype == 16 && usedtype == 1) || (vchtype == 21 && usedtype == 0) || ExtendFuc.In(vchtype,25,30) && usedtype == 1)
                    {
                        //采购类单据没有数量则跳过
                        if (Bill.GetValue<double>("qty") == 0)
                            continue;
                        // 根据采购类单据，计算它的成本
                        if (!GetCostPrice(Price, ref TempPrice, ref TempTotal, TempAppoint, Bill))
                        {
                            Result = false;
                            break;
                        }

                        Bill["costprice"] = TempPrice;
                        Bill["costtotal"] = TempTotal;
                        SetLastOutPrice(Bill, TempPrice);
                        SaveBalance(Bill);
                    }
                    else if ((vchtype == 21 && (usedtype == 1)) || (vchtype == 16 && usedtype == 2 && appoint == 3))
                    {
                        //库存成本差异单、非指定核算的目标移位成本取自上一张单价
                        TempPrice = (BillInfo[i - 1] as HashObject).GetValue<double>("costprice");
                        TempTotal = -1 * (BillInfo[i - 1] as HashObject).GetValue<double>("costtotal");
                        // 采购发票-补差价单，取费用处理
                        double feeTotal = Bill.GetValue<double>("feetotal");
                        // Fees adjust the copied total, and the price is recomputed from it. For
                        // example, a previous costtotal of 100 gives -100; with feetotal 20 that
                        // becomes -80, and qty 4 gives price -20.
                        if (feeTotal != 0)
                        {
                            TempTotal = Func.ToTotal(TempTotal + feeTotal);
                            TempPrice = Func.ToPrice(TempTotal / Bill.GetValue<double>("qty"));
                        }
                        Bill["costprice"] = TempPrice;
                        Bill["costtotal"] = TempTotal;
                        SetLastInPrice(Bill, TempPrice);
                        SaveBalance(Bill);
                    }
                    // 销售出库、委外领料[采购发票-补差价单（数量、调价）]
                    else if (((vchtype == 26) || ((ExtendFuc.In(vchtype,25, 30)) && (usedtype == 0))))//正数
                    {
                        // Only lines whose raw type is below 10000 are costed here; reduced
                        // composite types in this branch are left without a cost.
                        if (Bill.GetValue<int>("vchtype") < 10000)
                        {
                            if (vchtype == 26)
                            {
                                if (!GetCostPrice(Price, ref TempPrice, ref TempTotal, TempAppoint, Bill))
                                {
                                    Result = false;
                                    break;
                                }
                            }
                            else
                            {
                                TempPrice = (BillInfo[i - 1] as HashObject).GetValue<double>("costprice");
                                TempTotal = -1 * (BillInfo[i - 1] as HashObject).GetValue<double>("costtotal");
                            }
                            Bill["costprice"] = TempPrice;
                            Bill["costtotal"] = TempTotal;
                            SaveBalanceCom(Bill);
                        }
                    }
                }
                #endregion
            }
            // Packing runs only after every line succeeded, so a failed run leaves the buy, sale
            // and other XML strings empty.
            if (Result)
            {
                PackBillData(BillInfo);
            }
            return Result;
        }



        /// <summary>
        /// Fills TempPrice and TempTotal for one line and returns false when no acceptable price is
        /// found. Lines with appoint 1 return true and keep the values passed in. For the other
        /// lines the running balance comes first, then the cost-name order, then the input price
        /// when TempAppoint is 1, and finally a zero cost when IsDefaultZero allows it.
        /// </summary>
        private bool GetCostPrice(double Price, ref double TempPrice, ref double TempTotal, int TempAppoint, HashObject bill)
        {
            bool Result = true;
            if (bill.GetValue<int>("appoint") == 1)        //对于指定成本的单据不进行处理
                return Result;
            #region 计算单据成本
            if (GetParVchtype(bill.GetValue<int>("vchtype")) == 26) //委外领用，按照委外用的移动平均单价
            {
                GetBalanceCom(bill, out TempPrice, out TempTotal);
            }
            else
            {
                GetBalance(bill, out TempPrice, out TempTotal);
                // The fallback chain starts only when the balance price is zero and zero is not
                // allowed, or when the price exceeds FMaxPrice.
                if (PriceIsZero(TempPrice) && !CanZero || PriceIsTooLarge(TempPrice))
                {
                    bool isRefPrice = false;
                    //如果计算出来的价格为0或者大于允许最大值，则先取用设置里面的成本取价公式，然后参考成本，再其次用输入价格（如果当前是月末计算的话则记录为零成本）
                    TempPrice = GetPriceBySetting(bill, out isRefPrice);
                    // A zero price is kept only when it came from the reference-cost entry and
                    // that reference price was actually set.
                    if (PriceIsZero(TempPrice) && (!isRefPrice || FRefPriceIsNull) || PriceIsTooLarge(TempPrice))
                    {
                        if (TempAppoint == 1)
                        {
                            TempPrice = Price;
                            if (CostInputed && onGetOutPrice != null)
                                onGetOutPrice("手工录入", TempPrice);
                        }
                        else if (IsDefaultZero)
                            FMonthCalc = true;
                        else
                            Result = false;
                    }
                    // The total is recomputed from whichever fallback price was chosen, including
                    // zero when the line is let through under IsDefaultZero.
                    TempTotal = Func.ToTotal(TempPrice * bill.GetValue<double>("qty"));
                }
            }
            // On failure, the first non-empty batch number seen is recorded on PtypeInfo for the
            // caller; later failures do not overwrite it.
            if (!Result && !PtypeInfo.ContainsKey("blockno") && bill.ContainsKey("blockno") && !string.IsNullOrEmpty(bill.GetValue<string>("blockno")))
                PtypeInfo.Add("blockno", bill.GetValue<string>("blockno"));
            #endregion

            return Result;
        }

        /// <summary>
        /// Turns a balance into a unit price and a line total. For example, balance total 100 over
        /// qty 4 gives price 25. If the line's qty is -4, the balance is emptied exactly, so the
        /// total is -100 with no rounding residue. A qty of -2 gives ToTotal(-50). Prices whose
        /// absolute value is above 1e12 zero both outputs.
        /// </summary>
        private static void CalTotal(HashObject Bill, double TempTotal, double TempQty, out double Price, out double Total)
        {
            if (TempQty == 0)
                Price = 0;
            else
                Price = TempTotal / TempQty;
            if (Math.Abs(Price) > 1000000000000)
            {
                Price = 0;
                Total = 0;
            }
            else if (Bill.GetValue<double>("qty") + TempQty == 0)
                Total = -1 * TempTotal;
            else
                Total = Func.ToTotal(Price * Bill.GetValue<double>("qty"));
        }

        /// <summary>
        /// Routes each costed line into the buy, sale or other XML by its reduced type. Flag marks
        /// the listed types for the server. Each buffer is wrapped in Root even when no record was
        /// added to it.
        /// </summary>
        private void PackBillData(IList BillInfo)
        {
            int vchtype, usedtype, dlyorder, appoint;
            double totalTemp_sub, priceTemp_sub;
            int Flag = 0;
            string strDlya;
            foreach (HashObject Bill in BillInfo)
            {
                vchtype = GetParVchtype(Bill.GetValue<int>("vchtype"));
                usedtype = Bill.GetValue<int>("usedtype");
                appoint = Bill.GetValue<int>("appoint");
                totalTemp_sub = Bill.GetValue<double>("costtotal", 0);
                priceTemp_sub = Bill.GetValue<double>("costprice", 0);
                dlyorder = Bill.GetValue<int>("dlyorder");
                Flag = 0;
                if (ExtendFuc.In(vchtype,141, 9, 21) || (vchtype == 16 && usedtype == 1) || (vchtype == 16 && usedtype == 2 && appoint != 1))
                {
                    Flag = 1;
                }
                strDlya = GetBillDlyName(vchtype);
                if (string.Equals(strDlya, "dlybuy"))
                {
                    buyXml += PackBillDataDetail(totalTemp_sub, priceTemp_sub, dlyorder, Flag);
                }
                else if (string.Equals(strDlya, "dlysale"))
                {
                    saleXml += PackBillDataDetail(totalTemp_sub, priceTemp_sub, dlyorder, Flag);
                }
                else if (string.Equals(strDlya, "dlyother"))
                {
                    otherXml += PackBillDataDetail(totalTemp_sub, priceTemp_sub, dlyorder, Flag);
                }
            }
            buyXml = "<Root>" + buyXml + "</Root>";
            saleXml = "<Root>" + saleXml + "</Root>";
            otherXml = "<Root>" + otherXml + "</Root>";
        }

        /// <summary>
        /// Maps a reduced line type to its detail table name; any type not listed goes to
        /// "dlyother".
        /// </summary>
        private string GetBillDlyName(int Vchtype)
        {
            if (ExtendFuc.In(Vchtype,6, 34, 161))
                return "dlybuy";
            else if (ExtendFuc.In(Vchtype,11, 26, 45))
                return "dlysale";
            else
                return "dlyother";
        }

        /// <summary>
        /// Builds commission balance records and skips rows with period 0. Unlike PackBillData, it
        /// returns an empty string with no Root wrapper when nothing qualifies.
        /// </summary>
        private string PackCommissionCostData(IList CommissionCost)
        {

            string xmlStr = string.Empty;
            foreach (HashObject Balance in CommissionCost)
            {
                if (Balance.GetValue<int>("period") == 0)
                {
                }
                else
                    xmlStr += PackCommissionCostDetail(Balance);

            }
            if (xmlStr != string.Empty)
            {
                xmlStr = "<Root>" + xmlStr + "</Root>";
            }
            return xmlStr;

        }
        private string PackBillDataDetail(double Total, double Price, int Dlyorder, int Flag)
        {
            // Numbers are written with string.Format, which uses the current culture's number
            // formatting.
            string xmlStr = string.Format("<Record Total='{0}' Price='{1}' Dlyorder='{2}' Flag='{3}'/>", Total, Price, Dlyorder, Flag);
            return xmlStr;
        }

        private string PackGoodsStocksCostDetail(HashObject Balance)
        {
            // Every balance row is tagged with the current product id from FPtypeid, so this must
            // run after CalculateCost has set it.
            string xmlStr = string.Format("<Balance PTypeID = '{0}' KTypeID = '{1}' BlockNo = '{2}' Qty = '{3}' Total = '{4}' Period = '{5}'></Balance>",
                FPtypeid, Balance.GetValue<string>("ktypeid"), Balance.GetValue<string>("blockno"), Balance.GetValue<decimal>("qty"),
                    Balance.GetValue<decimal>("total"), Balance.GetValue<string>("period"));
            return xmlStr;
        }

        private string PackCommissionCostDetail(HashObject Balance)
        {
            string xmlStr = string.Format("<Balance PTypeID = '{0}' BlockNo = '{1}' Qty = '{2}' Total = '{3}' Period = '{4}'></Balance>",
                FPtypeid, Balance.GetValue<string>("blockno"), Balance.GetValue<decimal>("qty"), Balance.GetValue<decimal>("total"), Balance.GetValue<string>("period"));
            return xmlStr;
        }

        public void DoClose()
        {
            // Aborts the service proxy, which ends any call still in progress on it.
            Service.Abort();
        }
        /// <summary>
        /// Walks CostMode in order and returns the first price from a known cost name that is
        /// neither zero nor too large, reporting its name through onGetOutPrice. Unknown names are
        /// skipped. If no entry qualifies, the last price tried is returned and isRefPrice reflects
        /// the last entry checked, so the caller tests them again.
        /// </summary>
        private double GetPriceBySetting(HashObject bill, out bool isRefPrice)
        {
            double tempPrice = 0;
            isRefPrice = false;
            foreach (IHashObject item in CostMode)
            {
                string costName = item["costname"].ToString();
                isRefPrice = costName == "参考成本";
                if (costName == "最近采购价")
                    tempPrice = PtypeInfo.GetValue<double>("recprice");
                else if (costName == "参考成本")
                    tempPrice = PtypeInfo.GetValue<double>("refprice");
                else if (costName == "上期结存成本")
                    tempPrice = GetIniPrice(bill);
                else if (costName == "上次出库成本")
                    tempPrice = GetLastOutPrice();
                else if (costName == "上次入库成本")
                    tempPrice = GetLastInPrice();
                else
                    continue;

                // A zero price passes only for the reference-cost entry when refprice was present;
                // for example, an explicit refprice of 0 is accepted, while a missing one is not.
                if (PriceIsZero(tempPrice) && (!isRefPrice || FRefPriceIsNull) || PriceIsTooLarge(tempPrice))
                    continue;

                if (onGetOutPrice != null)
                    onGetOutPrice(costName, tempPrice);
                return tempPrice;
            }
            return tempPrice;
        }
        /// <summary>
        /// Treats anything within 0.0001 of zero as zero. With MinusIsZero set, -3 also counts as
        /// zero.
        /// </summary>
        private bool PriceIsZero(double price)
        {
            return Math.Abs(price) < 0.0001 || (MinusIsZero && price < 0);
        }
        private bool PriceIsTooLarge(double price)
        {
            // Compares absolute values, so a negative FMaxPrice still acts as a positive bound;
            // with a bound of 500, both 600 and -600 are too large.
            return Math.Abs(price) > Math.Abs(FMaxPrice);
        }
        private double GetLastOutPrice()
        {
            // The last outbound price is fetched from the server at most once per product, unless
            // a costed line has already set it locally.
            if (!FLastOutPriceGeted)
            {
                FLastOutPrice = Service.GetLastOutPrice(FPtypeid, FJXCPeriod);
                FLastOutPriceGeted = true;
            }
            return FLastOutPrice;
        }
        private double GetLastInPrice()
        {
            // Fetched from the server at most once per product unless SetLastInPrice has already
            // stored a value.
            if (!FLastInPriceGeted)
            {
                FLastInPrice = Service.GetLastInPrice(FPtypeid, FJXCPeriod);
                FLastInPriceGeted = true;
            }
            return FLastInPrice;
        }
        /// <summary>
        /// Stores a costed line's price as the last inbound price for the listed types only, and
        /// marks it fetched so GetLastInPrice never overrides it from the server. Prices below
        /// 0.0001, including any negative price, are ignored.
        /// </summary>
        private void SetLastInPrice(HashObject bill, double price)
        {
            if (price < 0.0001)
                return;
            //对于日报里面的设置上次入库成本为月末成本处理
            int vchtype = GetParVchtype(bill.GetValue<int>("vchtype"));
            int usedtype = bill.GetValue<int>("usedtype");
            int appoint = bill.GetValue<int>("appoint");
            if (vchtype == 34 || vchtype == 140 || vchtype == 14 || vchtype == 161 || (ExtendFuc.In(vchtype,21, 174,184) && usedtype == 1) || (vchtype == 16 && usedtype == 2) || (vchtype == 141 && appoint == 1))
            {
                FLastInPrice = price;
                FLastInPriceGeted = true;
            }
        }
        /// <summary>
        /// Does the same as SetLastInPrice for the last outbound price, using its own list of
        /// types.
        /// </summary>
        private void SetLastOutPrice(HashObject bill, double price)
        {
            if (price < 0.0001)
                return;
            int vchtype = GetParVchtype(bill.GetValue<int>("vchtype"));
            int usedtype = bill.GetValue<int>("usedtype");
            int appoint = bill.GetValue<int>("appoint");
            if (ExtendFuc.In(vchtype,11, 141, 9) || (ExtendFuc.In(vchtype,16, 25, 172, 182) && usedtype == 1) || (vchtype == 21 && usedtype == 0) || (vchtype == 141 && appoint == 0) /*调拨单*/)
            {
                FLastOutPrice = price;
                FLastOutPriceGeted = true;
            }
        }

        /// <summary>
        /// Reduces composite type codes by integer division. For example, 110003 becomes 11, while
        /// 11 and 10000 stay unchanged because only values above 10000 are divided.
        /// </summary>
        private int GetParVchtype(int vchtype)
        {
            return vchtype > 10000 ? vchtype / 10000 : vchtype;
        }

        #region 先进先出及指定成本计算
        /// <summary>
        /// First-in-first-out run. It loads the inbound and outbound lists per warehouse into a
        /// fresh AllStockList and links them. It then prices the unpriced inbound records, matches
        /// outbound records against inbound ones, and prices the outbound records. The results are
        /// sent as XML through FIFO_UpdateCost. Any failed step calls onSuccess(false) and returns
        /// 0; otherwise it returns the number of outbound lines before the update finishes.
        /// </summary>
        private int CalcBillsByPtypeInFIFO(double inputPrice, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            allStockList = new AllStockList();
            int totalDly = 0;
            FIFOIni = Service.FIFO_GetAllIniPrice(FJXCPeriod, FPtypeid, STOCK_COMMISSION);
            IList sourceList = Service.FIFO_GetAllList(FJXCPeriod, FPtypeid, StockMode);
            foreach (IHashObject dataSourceList in sourceList)
            {
                FIFO_SetInListFromDataSet(
                    dataSourceList.GetValue<IList>("inlist"),
                    dataSourceList.GetValue<string>("key"));
                FIFO_SetOutListFromDataSet(
                    dataSourceList.GetValue<IList>("outlist"),
                    dataSourceList.GetValue<string>("key"));
                // TotalDly counts outbound lines only; inbound lines are not included.
                totalDly += dataSourceList.GetValue<IList>("outlist").Count;
            }

            // The steps after this must keep their order: relationships, zero-cost inbound
            // pricing, matching, known costs, then unknown costs priced through
            // FIFO_DoGetZeroCostPrice.
            allStockList.SetInOutRelationship();
            if (!FIFO_SetInRecordZeroCost(inputPrice))
            {
                onSuccess(false);
                return 0;
            }
            if (!allStockList.CreateMatchRecord())
            {
                onSuccess(false);
                return 0;
            }
            allStockList.CalcCost();
            if (!allStockList.CalcUnknownCost(FIFO_DoGetZeroCostPrice))
            {
                onSuccess(false);
                return 0;
            }
            #region Update成本
            // FMonthCalc is passed to the server so it knows some records were left at zero cost
            // under IsDefaultZero.
            Service.FIFO_UpdateCost(FPtypeid, FJXCPeriod, StockMode, FMonthCalc, allStockList.GetUpdateXML(), result =>
            {
                if (result && AfterCalcProc.Count > 0)
                    Service.AfterCalc(AfterCalcProc, FPtypeid, FJXCPeriod, StockMode,
                        () => onSuccess.Invoke(true));
                else
                    onSuccess.Invoke(result);
            });
            #endregion
            return totalDly;
        }
             
        /// <summary>
        /// Pricing callback for outbound records with unknown cost. With no inbound record and
        /// noLast true, only the recent-purchase and reference-cost entries can supply a price, and
        /// the product's own "price" is the input-price fallback.
        /// </summary>
        private bool FIFO_DoGetZeroCostPrice(int vchtype, double qty, out double price)
        {
            return FIFO_GetZeroCostPrice(null, true, vchtype, qty, PtypeInfo.GetValue<double>("price"), out price);
        }

        /// <summary>
        /// Prices each inbound record that has no fixed cost and no linked outbound record. The
        /// first record that cannot be priced makes the whole run fail. For example, qty 5 at price
        /// 8 gives Total 40, and LeftTotal becomes 40 plus the record's fee.
        /// </summary>
        private bool FIFO_SetInRecordZeroCost(double inputPrice)
        {
            IQueryable<InRecord> noCostInRecordList;
            double price;
            foreach (StockInOutList s in allStockList.Values)
            {
                // means is zero cost record
                noCostInRecordList = s.InRecordList.AsQueryable().Cast<InRecord>().Where(p => p.Appoint == 0 && p.OutDlyorder == 0);
                foreach (InRecord inRecord in noCostInRecordList)
                {
                    price = 0;
                    #region 成本设置顺序-按指定价格生成0成本
                    if (FIFO_GetZeroCostPrice(inRecord, false, inRecord.Vchtype, inRecord.Qty, inputPrice, out price))
                    {
                        inRecord.Price = price;
                        inRecord.Total = Func.ToTotal(inRecord.Qty * inRecord.Price);
                        // LeftTotal was zeroed for records without a fixed cost when the list was
                        // loaded, so after this addition it equals the new total plus fees.
                        inRecord.LeftTotal += inRecord.Total + inRecord.FeeTotal;
                        inRecord.CostCacled = true;
                    }
                    else
                        return false;
                    #endregion
                }
            }
            return true;
        }

        /// <summary>
        /// Walks CostMode like GetPriceBySetting and returns true with the first usable price. The
        /// last-inbound entry is skipped when noLast is set, and the prior-balance entry needs an
        /// inbound record. Otherwise it falls back to the input price when cost was supplied, then
        /// to a zero cost under IsDefaultZero. If neither applies it returns false.
        /// </summary>
        private bool FIFO_GetZeroCostPrice(InRecord inRecord, bool noLast, int vchtype, double qty, double inputPrice, out double price)
        {
            price = 0;
            bool isRefPrice = false;
            foreach (IHashObject item in CostMode)
            {
                string costName = item["costname"].ToString();
                isRefPrice = costName == "参考成本";
                if (costName == "最近采购价")
                    price = PtypeInfo.GetValue<double>("recprice");
                else if (costName == "参考成本")
                    price = PtypeInfo.GetValue<double>("refprice");
                else if (costName == "上次入库成本" && !noLast)
                    price = FIFO_GetLastInPrice(inRecord);
                else if (costName == "上期结存成本" && inRecord != null)
                    price = FIFO_GetIniPrice(inRecord);
                else
                    continue;
                if (PriceIsZero(price) && (!isRefPrice || FRefPriceIsNull) || PriceIsTooLarge(price))
                    continue;

                if (onGetOutPrice != null)
                    onGetOutPrice(costName, price);
                return true;
            }

            // Reached with price 0 when CostMode is empty or every entry was unknown or skipped,
            // so the same input-price and zero-cost fallback applies.
            if (PriceIsZero(price) && (!isRefPrice || FRefPriceIsNull) || PriceIsTooLarge(price))
            {
                if (CostInputed)
                {
                    price = inputPrice;
                    if (onGetOutPrice != null)
                        onGetOutPrice("手工录入", price);
                    return true;
                }
                else
                {
                    if (!IsDefaultZero)
                    {
                        return false;
                    }
                    else
                    {
                        // The record stays at the price left from the loop, which may be zero, and
                        // FMonthCalc tells the update call that this happened.
                        FMonthCalc = true;
                        return true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Scans backwards from this record through earlier inbound records of the same warehouse
        /// list. Records whose reduced type is not listed are skipped. The first one with a fixed
        /// cost and a positive price supplies the value; if none does, the result is 0.
        /// </summary>
        private double FIFO_GetLastInPrice(InRecord inRecord)
        {
            int index = inRecord.StockInOutList.InRecordList.IndexOf(inRecord);
            int p = index - 1;
            int vchtype;
            while (p >= 0)
            {
                vchtype = GetParVchtype(inRecord.StockInOutList.InRecordList[p].Vchtype);
                if (!ExtendFuc.In(vchtype, 34, 140, 14, 161, 21, 174, 184, 16, 141))
                {
                    p--;
                    continue;
                }
                if (inRecord.StockInOutList.InRecordList[p].Appoint == 1 && inRecord.StockInOutList.InRecordList[p].Price > 0)
                    return inRecord.StockInOutList.InRecordList[p].Price;
                p--;
            }
            return 0;
        }

        /// <summary>
        /// Builds an InRecord for each row, creating the warehouse's StockInOutList on first sight,
        /// and adds it to both the ordered list and the queue. Remaining amounts subtract what was
        /// already matched. For example, qty 10 with matchedqty 4 leaves 6, and total 100 plus fee
        /// 10 minus matchedtotal 40 leaves 70.
        /// </summary>
        private void FIFO_SetInListFromDataSet(IList list, string stock)
        {
            InRecord inRow;
            StockInOutList stockInOutList;
            string ktypeID;
            foreach (IHashObject item in list)
            {
                inRow = new InRecord();
                ktypeID = item.GetValue<string>("ktypeid");
                if (allStockList.ContainsKey(ktypeID))
                    stockInOutList = allStockList[ktypeID];
                else
                {
                    stockInOutList = new StockInOutList();
                    stockInOutList.KtypeID = ktypeID;
                    allStockList.Add(ktypeID, stockInOutList);
                }
                inRow.ID = item.GetValue<int>("id");
                inRow.Table = item.GetValue<string>("vchsource").ToLower();
                inRow.Vchtype = item.GetValue<int>("vchtype");
                inRow.Vchcode = item.GetValue<int>("vchcode");
                inRow.Dlyorder = item.GetValue<int>("dlyorder");
                inRow.Appoint = item.GetValue<int>("appoint");
                inRow.Qty = item.GetValue<double>("qty");
                inRow.Price = item.GetValue<double>("costprice");
                inRow.Total = item.GetValue<double>("costtotal");
                inRow.FeeTotal = item.GetValue<double>("feetotal");
                inRow.LeftQty = Func.ToQty(inRow.Qty - item.GetValue<double>("matchedqty"));
                inRow.LeftTotal = Func.ToTotal(inRow.Total + inRow.FeeTotal - item.GetValue<double>("matchedtotal"));
                inRow.CostCacled = false;
                inRow.OutTable = item.GetValue<string>("getvchsource");
                inRow.OutDlyorder = item.GetValue<int>("getcostdlyorder");
                inRow.OutRecord = null;

                inRow.StockInOutList = stockInOutList;
                inRow.Stock = stock;

                stockInOutList.InRecordList.Add(inRow);
                stockInOutList.InRecordQueue.Enqueue(inRow);

                // Records without a fixed cost lose their loaded cost here so
                // FIFO_SetInRecordZeroCost or matching can price them. Any nonzero appoint counts
                // as a fixed cost.
                if (inRow.Appoint == 0)
                {
                    inRow.Total = 0;
                    inRow.Price = 0;
                    inRow.LeftTotal = 0;
                }
                else
                {
                    // Fees are folded into the unit price. For example, total 100, fee 10 and qty
                    // 10 give price 11.
                    if (inRow.FeeTotal != 0)
                        inRow.Price = Func.ToPrice((inRow.Total + inRow.FeeTotal) / inRow.Qty);
                    inRow.CostCacled = true;
                }
            }
        }
        /// <summary>
        /// Builds an OutRecord for each row under its warehouse list. Only appoint 1 keeps the
        /// loaded cost; every other record is cleared and queued in UnknownCostOutRecordList for
        /// CalcUnknownCost.
        /// </summary>
        private void FIFO_SetOutListFromDataSet(IList list, string stock)
        {
            OutRecord outRow;
            StockInOutList stockInOutList;
            string ktypeID;
            foreach (IHashObject item in list)
            {
                outRow = new OutRecord();
                ktypeID = item.GetValue<string>("ktypeid");
                if (allStockList.ContainsKey(ktypeID)) stockInOutList = allStockList[ktypeID];
                else
                {
                    stockInOutList = new StockInOutList();
                    allStockList.Add(ktypeID, stockInOutList);
                }

                outRow.ID = item.GetValue<int>("id");
                outRow.Table = item.GetValue<string>("vchsource").ToLower();
                outRow.Vchtype = item.GetValue<int>("vchtype");
                outRow.Vchcode = item.GetValue<int>("vchcode");
                outRow.Dlyorder = item.GetValue<int>("dlyorder");
                outRow.Appoint = item.GetValue<int>("appoint");
                outRow.Qty = item.GetValue<double>("qty");
                outRow.NoFeePrice = item.GetValue<double>("costprice");
                outRow.Total = item.GetValue<double>("costtotal");
                outRow.FeeTotal = item.GetValue<double>("feetotal");
                outRow.LeftQty = outRow.Qty;
                // LeftTotal is taken from the loaded cost and fees before the clearing below, and
                // that clearing does not reset it.
                outRow.LeftTotal = outRow.Total + outRow.FeeTotal;
                outRow.CostCacled = false;
                outRow.InRecord = null;

                outRow.StockInOutList = stockInOutList;
                outRow.Stock = stock;
                outRow.Index = -1;
                outRow.MatchRecordList = new List<MatchRecord>();
                stockInOutList.OutRecordList.Add(outRow);
                if (outRow.Appoint == 1)
                {
                    // Without fees the loaded price is used as-is; otherwise total plus fees is
                    // spread over the quantity.
                    if (outRow.FeeTotal == 0)
                        outRow.Price = outRow.NoFeePrice;
                    else
                        outRow.Price = Func.ToPrice((outRow.Total + outRow.FeeTotal) / outRow.Qty);
                    outRow.CostCacled = true;
                }
                else
                {
                    #region 清除指定成本
                    outRow.Total = 0;
                    outRow.Price = 0;
                    stockInOutList.UnknownCostOutRecordList.Add(outRow);
                    #endregion
                }
            }
        }

        #endregion
    }
}
