/*
 * A client-side proxy for the remote service at the CommonCostCalcService path. Each of its
 * seventeen operations comes as a pair of overloads that put the arguments into a HashObject under
 * fixed string keys and call the inherited Invoke with the operation name. The overload taking
 * onSuccess hands the result to that handler. The other returns it as the declared IList, String,
 * int, Boolean or Double, or returns nothing for AfterCalc and WriteFile. The class declares no
 * fields, and this code enforces no call order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.CostCalculate.Proxy {
    public class CommonCostCalcServiceProxy : PageServiceProxy {
        /// <summary>
        /// The path string is this class's only configuration; it is fixed here and handed to
        /// PageServiceProxy.
        /// </summary>
        public CommonCostCalcServiceProxy()
            : base("CommonServer/CommonServer.CostCalculate.CommonCostCalcService.ajax") {
        }

        /// <summary>
        /// The request carries no arguments, only the operation name, and the IList result is
        /// passed to onSuccess.
        /// </summary>
        public void GetAfterCalcProc(WebServiceSucceedEventHandler<IList> onSuccess) {
            Invoke("GetAfterCalcProc", new HashObject(
            ), onSuccess);
        }

        /// <summary>
        /// Sends the same request as the callback form, but the IList comes back as the return
        /// value of Invoke&lt;IList&gt;.
        /// </summary>
        public IList GetAfterCalcProc() {
            return Invoke<IList>("GetAfterCalcProc", new HashObject(
            ));
        }

        /// <summary>
        /// 执行计算后存储过程
        /// </summary>
        public void AfterCalc(IList list, String Ptypeid, int JxcPeriod, int StockMode, WebServiceSucceedEventHandler onSuccess) {
            // onSuccess has the non-generic handler type, unlike most callback overloads here,
            // which matches the absence of a declared result.
            Invoke("AfterCalc", new HashObject(
                "list", list,
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "StockMode", StockMode
            ), onSuccess);
        }

        /// <summary>
        /// 执行计算后存储过程
        /// </summary>
        public void AfterCalc(IList list, String Ptypeid, int JxcPeriod, int StockMode) {
            // Calls Invoke without a type argument, so the caller gets no value back. The keys
            // StockMode and JxcPeriod are capitalised here, unlike the lowercase-initial keys of
            // the FIFO operations.
            Invoke("AfterCalc", new HashObject(
                "list", list,
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "StockMode", StockMode
            ));
        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        public void GetSysValue(String Name, WebServiceSucceedEventHandler<String> onSuccess) {
            // "Name" is the only key, and the proxy does not check the string before sending it.
            Invoke("GetSysValue", new HashObject(
                "Name", Name
            ), onSuccess);
        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        public String GetSysValue(String Name) {
            // Returns the String produced by Invoke<String> directly.
            return Invoke<String>("GetSysValue", new HashObject(
                "Name", Name
            ));
        }

        /// <summary>
        /// 得到当前账套的期间
        /// </summary>
        public void GetJXCPeriod(WebServiceSucceedEventHandler<int> onSuccess) {
            // No arguments are sent, and the result reaches onSuccess typed as int.
            Invoke("GetJXCPeriod", new HashObject(
            ), onSuccess);
        }

        /// <summary>
        /// 得到当前账套的期间
        /// </summary>
        public int GetJXCPeriod() {
            return Invoke<int>("GetJXCPeriod", new HashObject(
            ));
        }

        /// <summary>
        /// 获取设置的排序参数
        /// </summary>
        public void GetCostOrder(int ZeroSelect, WebServiceSucceedEventHandler<IList> onSuccess) {
            // ZeroSelect is sent as an int under the same key, and this proxy does not interpret
            // it.
            Invoke("GetCostOrder", new HashObject(
                "ZeroSelect", ZeroSelect
            ), onSuccess);
        }

        /// <summary>
        /// 获取设置的排序参数
        /// </summary>
        public IList GetCostOrder(int ZeroSelect) {
            return Invoke<IList>("GetCostOrder", new HashObject(
                "ZeroSelect", ZeroSelect
            ));
        }

        /// <summary>
        /// 获取当前可以计算成本的商品
        /// </summary>
        public void GetPtypeForCalc(String Ptypeid, int JxcPeriod, Boolean IsMonth, WebServiceSucceedEventHandler<IList> onSuccess) {
            // IsMonth goes out as a Boolean under the key "IsMonth", the same key that
            // CalcBillsByPtypeInMonth and UpdataCostPriceAndBalance use.
            Invoke("GetPtypeForCalc", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "IsMonth", IsMonth
            ), onSuccess);
        }

        /// <summary>
        /// 获取当前可以计算成本的商品
        /// </summary>
        public IList GetPtypeForCalc(String Ptypeid, int JxcPeriod, Boolean IsMonth) {
            return Invoke<IList>("GetPtypeForCalc", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "IsMonth", IsMonth
            ));
        }

        /// <summary>
        /// 获取当前商品的所有单据(包含：采购、销售、其它出入、调拨)
        /// </summary>
        public void GetBillsByPtype(String Ptypeid, int JxcPeriod, int CostMode, int Stock, WebServiceSucceedEventHandler<IList> onSuccess) {
            // The key is "Stock" here, against "StockMode" in AfterCalc and "stockMode" in the
            // FIFO calls. Each string must stay as written for its own operation.
            Invoke("GetBillsByPtype", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "CostMode", CostMode,
                "Stock", Stock
            ), onSuccess);
        }

        /// <summary>
        /// 获取当前商品的所有单据(包含：采购、销售、其它出入、调拨)
        /// </summary>
        public IList GetBillsByPtype(String Ptypeid, int JxcPeriod, int CostMode, int Stock) {
            // Sends the same four keys as the callback form and returns the IList directly.
            return Invoke<IList>("GetBillsByPtype", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "CostMode", CostMode,
                "Stock", Stock
            ));
        }

        /// <summary>
        /// 对月结的商品进行成本计算
        /// </summary>
        public void CalcBillsByPtypeInMonth(String Ptypeid, int JxcPeriod, int Stock, Boolean IsMonth, WebServiceSucceedEventHandler<Boolean> onSuccess) {
            // Stock comes before IsMonth after JxcPeriod, so callers passing arguments by position
            // must keep that order, which differs from GetPtypeForCalc's signature.
            Invoke("CalcBillsByPtypeInMonth", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "Stock", Stock,
                "IsMonth", IsMonth
            ), onSuccess);
        }

        /// <summary>
        /// 对月结的商品进行成本计算
        /// </summary>
        public Boolean CalcBillsByPtypeInMonth(String Ptypeid, int JxcPeriod, int Stock, Boolean IsMonth) {
            return Invoke<Boolean>("CalcBillsByPtypeInMonth", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "Stock", Stock,
                "IsMonth", IsMonth
            ));
        }

        /// <summary>
        /// 更新单据的成本价，各个出库单据的金额
        /// </summary>
        public void UpdataCostPriceAndBalance(String BuyXml, String SaleXml, String OtherXml, String Ptypeid, int JxcPeriod, Boolean IsMonth, IList GoodsStocks, IList Commission, WebServiceSucceedEventHandler<Boolean> onSuccess) {
            // Carries eight values, including three XML strings passed as plain text that this
            // proxy neither builds nor checks, plus Ptypeid, the period, the month flag and two
            // lists. The operation name string keeps the spelling Updata, matching the C# method
            // name.
            Invoke("UpdataCostPriceAndBalance", new HashObject(
                "BuyXml", BuyXml,
                "SaleXml", SaleXml,
                "OtherXml", OtherXml,
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "IsMonth", IsMonth,
                "GoodsStocks", GoodsStocks,
                "Commission", Commission
            ), onSuccess);
        }

        /// <summary>
        /// 更新单据的成本价，各个出库单据的金额
        /// </summary>
        public Boolean UpdataCostPriceAndBalance(String BuyXml, String SaleXml, String OtherXml, String Ptypeid, int JxcPeriod, Boolean IsMonth, IList GoodsStocks, IList Commission) {
            // Returns the Boolean from Invoke<Boolean> after sending the same eight keys as the
            // callback form.
            return Invoke<Boolean>("UpdataCostPriceAndBalance", new HashObject(
                "BuyXml", BuyXml,
                "SaleXml", SaleXml,
                "OtherXml", OtherXml,
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod,
                "IsMonth", IsMonth,
                "GoodsStocks", GoodsStocks,
                "Commission", Commission
            ));
        }

        /// <summary>
        /// 更新商品计算情况(取消或者标志已经计算成本)
        /// </summary>
        public void UpdatePtypeCalcCost(String Ptypeid, int JxcPeriod, WebServiceSucceedEventHandler<Boolean> onSuccess) {
            // Sends only Ptypeid and JxcPeriod, with capitalised keys, and the Boolean result goes
            // to onSuccess.
            Invoke("UpdatePtypeCalcCost", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod
            ), onSuccess);
        }

        /// <summary>
        /// 更新商品计算情况(取消或者标志已经计算成本)
        /// </summary>
        public Boolean UpdatePtypeCalcCost(String Ptypeid, int JxcPeriod) {
            return Invoke<Boolean>("UpdatePtypeCalcCost", new HashObject(
                "Ptypeid", Ptypeid,
                "JxcPeriod", JxcPeriod
            ));
        }

        /// <summary>
        /// 获取单据业务类型名称
        /// </summary>
        public void GetBillDlyName(Int32 Vchtype, WebServiceSucceedEventHandler<String> onSuccess) {
            // Vchtype is an Int32, the same type as int, and it is the only key sent.
            Invoke("GetBillDlyName", new HashObject(
                "Vchtype", Vchtype
            ), onSuccess);
        }

        /// <summary>
        /// 获取单据业务类型名称
        /// </summary>
        public String GetBillDlyName(Int32 Vchtype) {
            return Invoke<String>("GetBillDlyName", new HashObject(
                "Vchtype", Vchtype
            ));
        }

        /// <summary>
        /// 将计算过程中的日志写入文件
        /// </summary>
        public void WriteFile(String Info, WebServiceSucceedEventHandler onSuccess) {
            // Like AfterCalc, this operation has no declared result, so the callback form uses the
            // non-generic handler and the direct form returns void.
            Invoke("WriteFile", new HashObject(
                "Info", Info
            ), onSuccess);
        }

        /// <summary>
        /// 将计算过程中的日志写入文件
        /// </summary>
        public void WriteFile(String Info) {
            Invoke("WriteFile", new HashObject(
                "Info", Info
            ));
        }

        /// <summary>
        /// 获取商品最后一次期初的入库价格
        /// </summary>
        public void GetLastInPrice(String ptypeid, int JxcPeriod, WebServiceSucceedEventHandler<Double> onSuccess) {
            // The key "ptypeid" is lowercase here, while "JxcPeriod" keeps its capital, a mix
            // found only in this pair of price operations.
            Invoke("GetLastInPrice", new HashObject(
                "ptypeid", ptypeid,
                "JxcPeriod", JxcPeriod
            ), onSuccess);
        }

        /// <summary>
        /// 获取商品最后一次期初的入库价格
        /// </summary>
        public Double GetLastInPrice(String ptypeid, int JxcPeriod) {
            return Invoke<Double>("GetLastInPrice", new HashObject(
                "ptypeid", ptypeid,
                "JxcPeriod", JxcPeriod
            ));
        }

        /// <summary>
        /// 获取商品最后一次期初的出库价格
        /// </summary>
        public void GetLastOutPrice(String ptypeid, int JxcPeriod, WebServiceSucceedEventHandler<Double> onSuccess) {
            // Has the same request shape as GetLastInPrice; only the operation name string tells
            // the two apart.
            Invoke("GetLastOutPrice", new HashObject(
                "ptypeid", ptypeid,
                "JxcPeriod", JxcPeriod
            ), onSuccess);
        }

        /// <summary>
        /// 获取商品最后一次期初的出库价格
        /// </summary>
        public Double GetLastOutPrice(String ptypeid, int JxcPeriod) {
            return Invoke<Double>("GetLastOutPrice", new HashObject(
                "ptypeid", ptypeid,
                "JxcPeriod", JxcPeriod
            ));
        }

        /// <summary>
        /// 获取所有业务
        /// </summary>
        public void FIFO_GetAllList(Int32 jxcPeriod, String ptypeid, Int32 stockMode, WebServiceSucceedEventHandler<IList> onSuccess) {
            // Takes its parameters in the order jxcPeriod, ptypeid, stockMode, whereas
            // FIFO_UpdateCost takes ptypeid first, so callers passing arguments by position must
            // follow each signature.
            Invoke("FIFO_GetAllList", new HashObject(
                "jxcPeriod", jxcPeriod,
                "ptypeid", ptypeid,
                "stockMode", stockMode
            ), onSuccess);
        }

        /// <summary>
        /// 获取所有业务
        /// </summary>
        public IList FIFO_GetAllList(Int32 jxcPeriod, String ptypeid, Int32 stockMode) {
            return Invoke<IList>("FIFO_GetAllList", new HashObject(
                "jxcPeriod", jxcPeriod,
                "ptypeid", ptypeid,
                "stockMode", stockMode
            ));
        }

        /// <summary>
        /// 先进先出计算，更新计算后的成本到业务
        /// </summary>
        public void FIFO_UpdateCost(String ptypeid, Int32 jxcPeriod, int stockMode, Boolean monthCalc, String xml, WebServiceSucceedEventHandler<Boolean> onSuccess) {
            // xml is passed as a raw String and monthCalc as a Boolean. The proxy builds neither
            // value, and the Boolean outcome goes to onSuccess.
            Invoke("FIFO_UpdateCost", new HashObject(
                "ptypeid", ptypeid,
                "jxcPeriod", jxcPeriod,
                "stockMode", stockMode,
                "monthCalc", monthCalc,
                "xml", xml
            ), onSuccess);
        }

        /// <summary>
        /// 先进先出计算，更新计算后的成本到业务
        /// </summary>
        public Boolean FIFO_UpdateCost(String ptypeid, Int32 jxcPeriod, int stockMode, Boolean monthCalc, String xml) {
            return Invoke<Boolean>("FIFO_UpdateCost", new HashObject(
                "ptypeid", ptypeid,
                "jxcPeriod", jxcPeriod,
                "stockMode", stockMode,
                "monthCalc", monthCalc,
                "xml", xml
            ));
        }

        /// <summary>
        /// GetAllIniPrice
        /// </summary>
        public void FIFO_GetAllIniPrice(int jxcPeriod, String ptypeid, String commission, WebServiceSucceedEventHandler<IList> onSuccess) {
            // commission is a String here, while UpdataCostPriceAndBalance takes Commission as an
            // IList. They are separate keys of different operations and are not interchangeable.
            Invoke("FIFO_GetAllIniPrice", new HashObject(
                "jxcPeriod", jxcPeriod,
                "ptypeid", ptypeid,
                "commission", commission
            ), onSuccess);
        }

        /// <summary>
        /// GetAllIniPrice
        /// </summary>
        public IList FIFO_GetAllIniPrice(int jxcPeriod, String ptypeid, String commission) {
            // Returns the IList from Invoke<IList> for the same three keys.
            return Invoke<IList>("FIFO_GetAllIniPrice", new HashObject(
                "jxcPeriod", jxcPeriod,
                "ptypeid", ptypeid,
                "commission", commission
            ));
        }
    }
}
