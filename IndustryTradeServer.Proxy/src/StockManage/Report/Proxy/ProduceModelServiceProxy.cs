/*
 * Report proxy for a production model service that adds calls on top of what
 * BaseReportServiceProxy provides: listing grid data, fetching the Jxc period, deleting a model
 * and two boolean checks on a model id. Each call forwards its arguments as a named HashObject
 * through the inherited Invoke. The two checks also have overloads without a handler that return
 * the bool directly.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class ProduceModelServiceProxy : BaseReportServiceProxy
    {
        public ProduceModelServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.ProduceModelService.ajax")
        {
        }
        public void GetGridData(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetGridData", new HashObject(), onSuccess, null);
        }

        public void GetJxcPeriod(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetJxcPeriod", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// The result comes back as a bool in onSuccess; note the key here is "nId", while the two
        /// check methods send "modelId".
        /// </summary>
        public void DeleteModel(int nId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("DeleteModel", new HashObject(new string[] { "nId" }, new object[] { nId }), onSuccess, null);
        }

        public void CheckModelIsAssemble(int modelId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckModelIsAssemble", new HashObject(new string[] { "modelId" }, new object[] { modelId }), onSuccess, null);
        }

        /// <summary>
        /// Returns the check result directly; its key "modelId" must stay in step with the handler
        /// overload above.
        /// </summary>
        public bool CheckModelIsAssemble(int modelId)
        {
            return Invoke<bool>("CheckModelIsAssemble", new HashObject(new string[] { "modelId" }, new object[] { modelId }));
        }

        public void CheckModelIsExists(int modelId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckModelIsExists", new HashObject(new string[] { "modelId" }, new object[] { modelId }), onSuccess, null);
        }

        /// <summary>
        /// Same request as the handler overload above, with the bool returned to the caller
        /// instead.
        /// </summary>
        public bool CheckModelIsExists(int modelId)
        {
            return Invoke<bool>("CheckModelIsExists", new HashObject(new string[] { "modelId" }, new object[] { modelId }));
        }

    }
}
