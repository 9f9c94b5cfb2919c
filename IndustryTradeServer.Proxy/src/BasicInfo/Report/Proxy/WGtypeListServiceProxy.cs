/*
 * Client-side calls for a work-group list service: each method wraps its single id argument in a
 * HashObject under the key "gztypeid" and hands it, with the remote method name and the caller's
 * success callback, to the inherited Invoke.
 */
namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Report.Proxy;

    public class WGtypeListServiceProxy : BaseListServiceProxy
    {
        public WGtypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.WGtypeListService.ajax")
        {
        }

        public void DeleteWorkGroup(string gztypeid, WebServiceSucceedEventHandler<int> onSuccess)
        {
            base.Invoke<int>("DeleteWorkGroup", new HashObject(new string[] { "gztypeid" }, new object[] { gztypeid }), onSuccess, null);
        }

        public void IsDeleted(string gztypeid, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("IsDeleted", new HashObject(new string[] { "gztypeid" }, new object[] { gztypeid }), onSuccess, null);
        }
    }
}
