/*
 * Extends GatherReportParentServiceProxy with three bool checks that go to the same report
 * service. Each check has a callback form and a direct form that returns the bool from Invoke, and
 * both forms send identical keys. The class declares no fields.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    /// <summary>
    /// 单据类别统计表 服务代理
    /// </summary>
    public class GatherBillTypeServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        /// <summary>
        /// Passing this path to the parent constructor points the inherited report operations and
        /// the checks below at the same service.
        /// </summary>
        public GatherBillTypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.GatherBillTypeService.ajax") { }

        /// <summary>
        /// CheckIsClass
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckIsClass(
           
            Carpa.Collections.IHashObject obj,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // The caller's dictionary is sent whole under the single key "obj".
            base.Invoke<bool>("CheckIsClass", new HashObject(new string[] { "obj" }, obj), onSuccess, null);
        }

        /// <summary>
        /// CheckIsClass
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool CheckIsClass(
           Carpa.Collections.IHashObject obj
        ) {
            // Returns the bool at once instead of through a callback.
            return base.Invoke<bool>("CheckIsClass", new HashObject(new string[] { "obj" }, obj));
        }


        /// <summary>
        /// CheckPreview
        /// </summary>
        /// <param name="functionno"></param>
        /// <param name="detailno"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckPreview(
           
            int functionno,        
            int detailno,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // functionno and detailno are sent as ints, in that key order.
            base.Invoke<bool>("CheckPreview", new HashObject(new string[] { "functionno", "detailno" }, functionno, detailno), onSuccess, null);
        }

        /// <summary>
        /// CheckPreview
        /// </summary>
        /// <param name="functionno"></param>
        /// <param name="detailno"></param>
        /// <returns></returns>
        public bool CheckPreview(
           int functionno,        
            int detailno
        ) {
            // Direct form that sends the same two keys and returns the bool.
            return base.Invoke<bool>("CheckPreview", new HashObject(new string[] { "functionno", "detailno" }, functionno, detailno));
        }


        /// <summary>
        /// CheckCost
        /// </summary>
        /// <param name="functionno"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckCost(
           
            int functionno,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // Only functionno is sent. Unlike CheckPreview, no detail number is included.
            base.Invoke<bool>("CheckCost", new HashObject(new string[] { "functionno" }, functionno), onSuccess, null);
        }

        /// <summary>
        /// CheckCost
        /// </summary>
        /// <param name="functionno"></param>
        /// <returns></returns>
        public bool CheckCost(
           int functionno
        ) {
            // Direct form of CheckCost, returning the bool from Invoke.
            return base.Invoke<bool>("CheckCost", new HashObject(new string[] { "functionno" }, functionno));
        }




    }

}
