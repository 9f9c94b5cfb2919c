/*
 * Extends GatherReportParentServiceProxy with group queries that return lists and several queries
 * that return a bool, all sent to the same report service. Each method puts its arguments, if any,
 * into a HashObject and passes it to the inherited Invoke under an operation name given as a
 * string. Two of the requests exist only in callback form. The rest also have a direct form that
 * returns the value from Invoke.
 */
using Carpa.Collections;
using Carpa.Net;
using System.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// 库存分布明细表 服务代理
    /// </summary>
    public class StockDistributingListServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        /// <summary>
        /// Inherited report operations go to this same path.
        /// </summary>
        public StockDistributingListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockDistributingListService.ajax") { }

        /// <summary>
        /// GetGroups
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void GetGroups(
           
            int groupId,
        
            WebServiceSucceedEventHandler<System.Collections.IList> onSuccess
        ) {
            // groupId is the only key, and the list reaches onSuccess.
            base.Invoke<System.Collections.IList>("GetGroups", new HashObject(new string[] { "groupId" }, groupId), onSuccess, null);
        }

        /// <summary>
        /// GetGroups1
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void GetGroups1(
           
            int groupId,
        
            WebServiceSucceedEventHandler<System.Collections.IList> onSuccess
        ) {
            // Sends the same single groupId key as GetGroups, but under the separate operation
            // name "GetGroups1".
            base.Invoke<System.Collections.IList>("GetGroups1", new HashObject(new string[] { "groupId" }, groupId), onSuccess, null);
        }

        /// <summary>
        /// GetGroups1
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public System.Collections.IList GetGroups1(
           int groupId
        ) {
            // Direct form of GetGroups1, returning the IList from Invoke.
            return base.Invoke<System.Collections.IList>("GetGroups1", new HashObject(new string[] { "groupId" }, groupId));
        }


        /// <summary>
        /// CheckPurview
        /// </summary>
        /// <param name="functionNo"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckPurview(
           
            int functionNo,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // Sends functionNo, and the bool goes to onSuccess.
            base.Invoke<bool>("CheckPurview", new HashObject(new string[] { "functionNo" }, functionNo), onSuccess, null);
        }

        /// <summary>
        /// CheckPurview
        /// </summary>
        /// <param name="functionNo"></param>
        /// <returns></returns>
        public bool CheckPurview(
           int functionNo
        ) {
            // Direct form that returns the bool.
            return base.Invoke<bool>("CheckPurview", new HashObject(new string[] { "functionNo" }, functionNo));
        }


        /// <summary>
        /// ShowQtyFooter
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void ShowQtyFooter(
           
           
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // The operation takes no parameters, so an empty HashObject is sent.
            base.Invoke<bool>("ShowQtyFooter", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// ShowQtyFooter
        /// </summary>
        /// <returns></returns>
        public bool ShowQtyFooter(
            
        ) {
            // Direct form; the bool is returned.
            return base.Invoke<bool>("ShowQtyFooter", new HashObject());
        }


        /// <summary>
        /// checkk
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void checkk(
           
           
        
            WebServiceSucceedEventHandler<System.Collections.IList> onSuccess
        ) {
            // Sends an empty HashObject again, but the result is an IList rather than a bool.
            base.Invoke<System.Collections.IList>("checkk", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// checkk
        /// </summary>
        /// <returns></returns>
        public System.Collections.IList checkk(
            
        ) {
            // Direct form of checkk, returning the IList.
            return base.Invoke<System.Collections.IList>("checkk", new HashObject());
        }


        /// <summary>
        /// ShowExpan
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void ShowExpan(
           
            int groupId,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // groupId is sent as an int, and a bool comes back through onSuccess. This request has
            // no direct overload.
            base.Invoke<bool>("ShowExpan", new HashObject(new string[] { "groupId" }, groupId), onSuccess, null);
        }




    }

}
