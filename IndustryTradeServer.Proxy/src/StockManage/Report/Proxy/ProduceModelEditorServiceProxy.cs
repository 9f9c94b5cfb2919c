/*
 * Client proxy for the ProduceModelEditorService endpoint, derived directly from PageServiceProxy
 * rather than a report base. Each method wraps its argument in a one-entry HashObject keyed by the
 * parameter name and hands it with the method name to the inherited Invoke. Only GetBarCode also
 * has a returning overload that yields the string directly.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace  IndustryTradeServer.StockManage.Report.Proxy
{
    public class ProduceModelEditorServiceProxy : PageServiceProxy
    {
        public ProduceModelEditorServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.ProduceModelEditorService.ajax")
        {
            
        }
        /// <summary>
        /// 保存当前数据
        /// </summary>
        public void SaveData(IHashObject data, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The caller's whole table is sent as the single value under "data", and its inner
            // keys are not inspected here; the reply comes back as an IList.
            Invoke<IList>("SaveData", new HashObject(new string[]{"data"},new object[]{data}),onSuccess);
        }
        /// <summary>
        /// 取得规格大类的条码
        /// </summary>
        /// <param name="PTypeID">商品编号</param>
        public void GetBarCode(string PTypeID, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // PTypeID goes under a key with exactly that casing, and the string reply goes to
            // onSuccess.
            Invoke<string>("GetBarCode", new HashObject(new string[]{"PTypeID"},new object[]{PTypeID}),onSuccess);
        }
        /// <summary>
        /// 取得规格大类的条码
        /// </summary>
        /// <param name="PTypeID">商品编号</param>
        public string GetBarCode(string PTypeID)
        {
            return Invoke<string>("GetBarCode", new HashObject(new string[]{"PTypeID"},new object[]{PTypeID}));
        }
        /// <summary>
        /// 得到标题数据
        /// </summary>
        /// <param name="ndxId">商品ID</param>
        public void GetTitleData(int ndxId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // GetTitleData and GetGridData send the same "ndxId" table and differ only in the
            // remote method name, so both callbacks receive an IList.
            Invoke<IList>("GetTitleData", new HashObject(new string[]{"ndxId"},new object[]{ndxId}),onSuccess);
        }
        /// <summary>
        /// 得到网格数据
        /// </summary>
        /// <param name="ndxId">商品ID</param>
        public void GetGridData(int ndxId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetGridData", new HashObject(new string[]{"ndxId"},new object[]{ndxId}),onSuccess);
        }
    }
}
