/*
 * Extends BillParentServiceProxy with three bill requests, each keyed by the bill's vchcode.
 * UserFinishBill also sends a type. Results come back as dictionaries, except for CheckBillBuild,
 * which uses an untyped callback or returns void.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    /// <summary>
    /// 已废弃-销售报价单 服务代理
    /// </summary>
    public class BillSaleOfferServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        /// <summary>
        /// The inherited bill operations also go to this path.
        /// </summary>
        public BillSaleOfferServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillSaleOfferService.ajax") { }

        /// <summary>
        /// UserFinishBill
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void UserFinishBill(
           
            int vchcode,        
            int type,
        
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // Sends both vchcode and type as ints under those key names, and the answer is a
            // dictionary.
            base.Invoke<Carpa.Collections.IHashObject>("UserFinishBill", new HashObject(new string[] { "vchcode", "type" }, vchcode, type), onSuccess, null);
        }


        /// <summary>
        /// CheckBillBuild
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckBillBuild(
           
            int vchcode,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // The untyped callback carries no result value.
            base.Invoke("CheckBillBuild", new HashObject(new string[] { "vchcode" }, vchcode), onSuccess, null);
        }

        /// <summary>
        /// CheckBillBuild
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public void CheckBillBuild(
           int vchcode
        ) {
            // Direct form that returns void, so nothing comes back to the caller.
            base.Invoke("CheckBillBuild", new HashObject(new string[] { "vchcode" }, vchcode));
        }


        /// <summary>
        /// 转单数据
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void LoadBuildData(
           
            int vchcode,
        
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // Only vchcode is sent, and the dictionary reaches onSuccess.
            base.Invoke<Carpa.Collections.IHashObject>("LoadBuildData", new HashObject(new string[] { "vchcode" }, vchcode), onSuccess, null);
        }



    }

}
