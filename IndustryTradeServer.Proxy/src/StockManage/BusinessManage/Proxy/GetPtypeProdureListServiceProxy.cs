/*
 * Exposes product-template and cost-calculation calls against the GetPtypeProdureListService path,
 * built directly on PageServiceProxy. Each operation comes as a pair: one overload takes onSuccess
 * and returns nothing, the other returns the reply itself. Both members of a pair build the same
 * HashObject argument table and differ only in which inherited Invoke form they call. Changing an
 * operation's name or keys therefore means editing both overloads.
 */
namespace IndustryTradeServer.StockManage.BusinessManage.Proxy
{
    public class GetPtypeProdureListServiceProxy : Carpa.Net.PageServiceProxy
    {
        public GetPtypeProdureListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.BusinessManage.GetPtypeProdureListService.ajax")
        {
        }

        /// <summary>
        /// The caller's queryParams table is nested whole under a single key rather than merged
        /// into the argument table.
        /// </summary>
        public void GetTemplateData(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            base.Invoke<System.Collections.IList>("GetTemplateData", new Carpa.Collections.HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        public System.Collections.IList GetTemplateData(Carpa.Collections.IHashObject queryParams)
        {
            return base.Invoke<System.Collections.IList>("GetTemplateData", new Carpa.Collections.HashObject(new string[] { "queryParams" }, new object[] { queryParams }));
        }

        /// <summary>
        /// No arguments are needed, so an empty HashObject is sent, and the string reply is handed
        /// to onSuccess.
        /// </summary>
        public void GetProductTemplateStringLimit(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetProductTemplateStringLimit", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public string GetProductTemplateStringLimit()
        {
            return base.Invoke<string>("GetProductTemplateStringLimit", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// The id is boxed as an int under the key id, and the bool reply comes back through
        /// onSuccess.
        /// </summary>
        public void CheckPtypeProdure(int id, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckPtypeProdure", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
        }

        public bool CheckPtypeProdure(int id)
        {
            return base.Invoke<bool>("CheckPtypeProdure", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }));
        }

        /// <summary>
        /// The prids list travels as one value, and the int reply is passed to onSuccess.
        /// </summary>
        public void DelProductAssemble(System.Collections.IList prids, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("DelProductAssemble", new Carpa.Collections.HashObject(new string[] { "prids" }, new object[] { prids }), onSuccess, null);
        }

        public int DelProductAssemble(System.Collections.IList prids)
        {
            return base.Invoke<int>("DelProductAssemble", new Carpa.Collections.HashObject(new string[] { "prids" }, new object[] { prids }));
        }

        /// <summary>
        /// Returns a list for an id, whereas GetPtypeForCalcCost below sends the same id key but
        /// expects a string.
        /// </summary>
        public void GetProductAssembleCostCalcPtype(int id, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            base.Invoke<System.Collections.IList>("GetProductAssembleCostCalcPtype", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
        }

        public System.Collections.IList GetProductAssembleCostCalcPtype(int id)
        {
            return base.Invoke<System.Collections.IList>("GetProductAssembleCostCalcPtype", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }));
        }

        public void GetPtypeForCalcCost(int id, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetPtypeForCalcCost", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
        }

        public string GetPtypeForCalcCost(int id)
        {
            return base.Invoke<string>("GetPtypeForCalcCost", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }));
        }

        /// <summary>
        /// A parameterless check that sends an empty table; its bool reply reaches the callback.
        /// </summary>
        public void GetCostCaculateRight(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("GetCostCaculateRight", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public bool GetCostCaculateRight()
        {
            return base.Invoke<bool>("GetCostCaculateRight", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// Same shape as GetCostCaculateRight: an empty table goes out and a bool comes back.
        /// </summary>
        public void CheckIniOver(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckIniOver", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public bool CheckIniOver()
        {
            return base.Invoke<bool>("CheckIniOver", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// The int goes under the key modelId, not under id as the other single-int calls here use.
        /// </summary>
        public void CheckModelIsExists(int modelId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckModelIsExists", new Carpa.Collections.HashObject(new string[] { "modelId" }, new object[] { modelId }), onSuccess, null);
        }

        public bool CheckModelIsExists(int modelId)
        {
            return base.Invoke<bool>("CheckModelIsExists", new Carpa.Collections.HashObject(new string[] { "modelId" }, new object[] { modelId }));
        }
    }
}
