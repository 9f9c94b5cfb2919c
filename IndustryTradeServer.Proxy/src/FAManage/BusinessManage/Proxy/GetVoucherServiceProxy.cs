/*
 * Fetches the voucher type list from the GetVoucher service. Both overloads send an empty
 * HashObject and receive a non-generic IList; the first hands it to onSuccess, the second returns
 * it, so callers must cast its items themselves.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Common.Proxy;
    using System.Collections;

    public class GetVoucherServiceProxy : FAManageServiceProxy
    {
        public GetVoucherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.GetVoucherService.ajax")
        {
        }

        public void LoadVoucherType(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("LoadVoucherType", new HashObject(), onSuccess, null);
        }

        public IList LoadVoucherType()
        {
            return base.Invoke<IList>("LoadVoucherType", new HashObject());
        }
    }
}
