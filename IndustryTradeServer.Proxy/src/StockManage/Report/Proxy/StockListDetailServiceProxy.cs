/*
 * Client proxy for the stock detail report service at the given .ajax path. Each call names a
 * remote method and packs its arguments into a HashObject whose keys must match that method's
 * parameter names. Both operations come in two forms: one passes the typed result to onSuccess,
 * the other returns it from Invoke.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// 库存明细表StockListDetailService类的代理
    /// </summary>
    public class StockListDetailServiceProxy : StockDetailBaseServiceProxy
    {
        /// <summary>
        /// 构造代理
        /// </summary>
        public StockListDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockListDetailService.ajax") { }

        /// <summary>
        /// 检测存货核算引擎
        /// </summary>
        /// <param name="onSuccess">回调方法</param>
        public void CheckFun(
             WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // CheckFun takes no arguments, so an empty HashObject is sent, and the bool result
            // goes to onSuccess.
            this.Invoke<bool>("CheckFun", new HashObject(),
                onSuccess,null);
        }
        /// <summary>
        /// 检测存货核算引擎
        /// </summary>
        public bool CheckFun()
        {
            return this.Invoke<bool>("CheckFun", new HashObject());
        }


        /// <summary>
        /// 获取存货核算方式
        /// </summary>
        /// <param name="ptypeid">存货编码</param>
        /// <param name="onSuccess">回调方法</param>
        public void GetPtypeCostMode(string ptypeid,
             WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The key array and the value array pair by position, so "ptypeid" carries the ptypeid
            // argument.
            this.Invoke<string>("GetPtypeCostMode", new HashObject(new string[] { "ptypeid" }, new object[]{ ptypeid }),
                onSuccess,null);
        }
        /// <summary>
        /// 获取存货核算方式
        /// </summary>
        /// <param name="ptypeid">存货编码</param>
        public string GetPtypeCostMode(string ptypeid)
        {
            // Sends the same request as the callback overload and returns the string.
            return this.Invoke<string>("GetPtypeCostMode", new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }));
        }
    }
}
