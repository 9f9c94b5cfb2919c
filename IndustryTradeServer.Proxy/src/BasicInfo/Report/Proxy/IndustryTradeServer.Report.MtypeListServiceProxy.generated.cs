/*
 * Client proxy for a remote list service. It adds one call, GetMtypeList, to the inherited
 * list-service calls. Both overloads send the same request; they differ only in how the
 * IHashObject result reaches the caller.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
    public class MtypeListServiceProxy
            : BaseListServiceProxy
    {
        public MtypeListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.MtypeListService.ajax")
        {
        }

        public void GetMtypeList(string mtypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The single key "mtypeid" is paired with the value, so a call with "01" sends mtypeid
            // = "01".
            this.Invoke<IHashObject>("GetMtypeList", new HashObject(new string[] { "mtypeid" }, new object[] { mtypeid }), onSuccess);
        }

        public IHashObject GetMtypeList(string mtypeid)
        {
            return this.Invoke<IHashObject>("GetMtypeList", new HashObject(new string[] { "mtypeid" }, new object[] { mtypeid }));
        }
    }
}
