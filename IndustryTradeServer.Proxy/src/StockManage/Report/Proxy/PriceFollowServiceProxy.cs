/*
 * Client proxy for the price-follow report service, extending BaseReportServiceProxy with a delete
 * call and several bool checks. Each method names a remote operation and packs its arguments into
 * a HashObject for the inherited Invoke. The checks come in callback and blocking pairs that build
 * identical parameter objects.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Report.Proxy;

    public class PriceFollowServiceProxy : BaseReportServiceProxy 
    {
        public PriceFollowServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.PriceFollowService.ajax")
        {
        }

        /// <summary>
        /// The caller's IHashObject is nested under the single key obj rather than spread into
        /// top-level keys, and the int result arrives through onSuccess.
        /// </summary>
        public void DeletePriceFollowData(IHashObject obj, WebServiceSucceedEventHandler<int> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"obj"}, obj);
                
            Invoke<int>("DeletePriceFollowData", param, onSuccess);
        }

        /// <summary>
        /// Sends basetype and stringId as strings under matching keys, and the bool answer goes to
        /// the callback.
        /// </summary>
        public void CheckBaseType(string basetype,string stringId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"basetype","stringId"}, basetype,stringId);
                
            Invoke<bool>("CheckBaseType", param, onSuccess);
        }
        /// <summary>
        /// Blocking version that returns the bool directly.
        /// </summary>
        public bool CheckBaseType(string basetype,string stringId)
        {
                    
            var param = new HashObject (new string[]{"basetype","stringId"}, basetype,stringId);
                
            return Invoke<bool>("CheckBaseType", param);
        }
        /// <summary>
        /// Uses the same two keys as CheckBaseType but a different remote operation name, so the
        /// two checks differ only in what the service does.
        /// </summary>
        public void CheckBaseTypeExist(string basetype,string stringId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"basetype","stringId"}, basetype,stringId);
                
            Invoke<bool>("CheckBaseTypeExist", param, onSuccess);
        }
        public bool CheckBaseTypeExist(string basetype,string stringId)
        {
                    
            var param = new HashObject (new string[]{"basetype","stringId"}, basetype,stringId);
                
            return Invoke<bool>("CheckBaseTypeExist", param);
        }
        /// <summary>
        /// A single int is sent under the key id.
        /// </summary>
        public void CheckDeleted(int id,WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"id"}, id);
                
            Invoke<bool>("CheckDeleted", param, onSuccess);
        }
        public bool CheckDeleted(int id)
        {
                    
            var param = new HashObject (new string[]{"id"}, id);
                
            return Invoke<bool>("CheckDeleted", param);
        }
        /// <summary>
        /// functionno and detailno are sent under lowercase keys that match the parameter names.
        /// </summary>
        public void CheckPreview(int functionno,int detailno,WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"functionno","detailno"}, functionno,detailno);
                
            Invoke<bool>("CheckPreview", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool from Invoke directly.
        /// </summary>
        public bool CheckPreview(int functionno,int detailno)
        {
                    
            var param = new HashObject (new string[]{"functionno","detailno"}, functionno,detailno);
                
            return Invoke<bool>("CheckPreview", param);
        }
    }
}
