/*
 * Wraps the calls for a purchase requisition bill service, keyed by the bill's vchcode. Every
 * method builds a HashObject whose keys are the literal strings shown, then passes it with a
 * remote method name to the inherited Invoke; the callback overloads return nothing and pass null
 * as the last argument.
 */
namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.Proxy;

    public class BillBuyRequisitionServiceProxy : BillParentServiceProxy
    {
        public BillBuyRequisitionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyRequisitionService.ajax")
        {
        }

        public void UserFinishBill(int vchcode, int type, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("UserFinishBill", new HashObject(new string[] { "vchcode", "type" }, new object[] { vchcode, type }), onSuccess, null);
        }

        public void BillHasDeleted(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("BillHasDeleted", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        /// <summary>
        /// Same remote call as the overload above, but the bool comes back as this method's return
        /// value rather than through onSuccess.
        /// </summary>
        public bool BillHasDeleted(int vchcode)
        {
            return base.Invoke<bool>("BillHasDeleted", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        public void LoadBuildData(int vchcode, int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype }), onSuccess, null);
        }
    }
}
