/*
 * Asks a loan bill service whether a bill, identified by vchcode, may be modified. The two
 * CheckCanModify overloads send the same request; one reports through onSuccess, the other returns
 * nothing and gives no result back.
 */
namespace IndustryTradeServer.CAManage.Bills.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.Proxy;

    public class BillLoanServiceProxy : BillParentServiceProxy
    {
        public BillLoanServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillLoanService.ajax")
        {
        }

        public void CheckCanModify(int vchcode, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("CheckCanModify", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public void CheckCanModify(int vchcode)
        {
            base.Invoke("CheckCanModify", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }
    }
}
