/*
 * Sends requests to the DraftQueryService path that is passed to the base constructor, alongside
 * whatever the base proxy already offers. Every method packs its arguments into a HashObject keyed
 * by name and hands it, with the operation name, to the inherited Invoke. Overloads that take
 * onSuccess return nothing and pass the reply to that callback. The matching overloads without a
 * callback return the reply directly, so both members of a pair must send the same name and keys.
 */
namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class DraftQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public DraftQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.DraftQueryService.ajax")
        {
        }

        /// <summary>
        /// The item, fallback and section values go under the keys AItem, ADefault and ASection;
        /// the name and value arrays pair by position, so both must keep the same order.
        /// </summary>
        public void GetClientConfig(string AItem, string ADefault, string ASection, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetClientConfig", new Carpa.Collections.HashObject(new string[] { "AItem", "ADefault", "ASection" }, new object[] { AItem, ADefault, ASection }), onSuccess, null);
        }

        public string GetClientConfig(string AItem, string ADefault, string ASection)
        {
            return base.Invoke<string>("GetClientConfig", new Carpa.Collections.HashObject(new string[] { "AItem", "ADefault", "ASection" }, new object[] { AItem, ADefault, ASection }));
        }

        /// <summary>
        /// Setting a value uses the non-generic Invoke, so onSuccess receives no typed result.
        /// </summary>
        public void SetClientConfig(string AItem, string AValue, string ASection, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("SetClientConfig", new Carpa.Collections.HashObject(new string[] { "AItem", "AValue", "ASection" }, new object[] { AItem, AValue, ASection }), onSuccess, null);
        }

        public void SetClientConfig(string AItem, string AValue, string ASection)
        {
            base.Invoke("SetClientConfig", new Carpa.Collections.HashObject(new string[] { "AItem", "AValue", "ASection" }, new object[] { AItem, AValue, ASection }));
        }

        public void GetGridData(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            base.Invoke<Carpa.Collections.IHashObject>("GetGridData", new Carpa.Collections.HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        /// <summary>
        /// Takes the same single queryParams argument as GetGridData; only the operation name
        /// handed to Invoke differs.
        /// </summary>
        public void GetGridDataByServerPager(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            base.Invoke<Carpa.Collections.IHashObject>("GetGridDataByServerPager", new Carpa.Collections.HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        /// <summary>
        /// The whole list is sent as one value under the key al, and the int reply is passed to
        /// onSuccess.
        /// </summary>
        public void DeleteItems(System.Collections.IList al, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("DeleteItems", new Carpa.Collections.HashObject(new string[] { "al" }, new object[] { al }), onSuccess, null);
        }

        /// <summary>
        /// The row table and the boxed ToVchType int are sent side by side under their own keys.
        /// </summary>
        public void CopyToDraft(Carpa.Collections.IHashObject row, int ToVchType, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("CopyToDraft", new Carpa.Collections.HashObject(new string[] { "row", "ToVchType" }, new object[] { row, ToVchType }), onSuccess, null);
        }
    }
}
