/*
 * Proxy for the bill interface service: it reads permission text and flags for a bill type, runs
 * checks on a bill before it is opened or built from another bill, and looks up a bill type's name
 * and plug-in page. Bill types and codes travel as ints under fixed keys. Every operation has a
 * callback overload and a direct overload that send the same request. The two check operations use
 * the non-generic Invoke and return no value, so a caller gets no result from them, only the call
 * itself.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.Proxy
{
    public class BillInterFaceServiceProxy : PageServiceProxy
    {
        public BillInterFaceServiceProxy() : base("CommonServer/CommonServer.Bills.BillInterFaceService.ajax")
	{
	}

        public void GetDetailLimitString(int vchtype, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The type is sent under "vchtype" here and in GetBillLimit, but under "nVchtype" in
            // GetBillName and GetPlugInBillPage; each key must stay as written.
            this.Invoke<string>("GetDetailLimitString", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }

        public string GetDetailLimitString(int vchtype)
        {
            return this.Invoke<string>("GetDetailLimitString", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }));
        }

        public void GetBillLimit(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("GetBillLimit", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }

        public bool GetBillLimit(int vchtype)
        {
            return this.Invoke<bool>("GetBillLimit", new HashObject(new string[] { "vchtype" }, new object[] { vchtype }));
        }

        public void CheckOABillCanOpen(int vchcode, WebServiceSucceedEventHandler onSuccess)
        {
            // The non-generic Invoke is used, so onSuccess is a plain
            // WebServiceSucceedEventHandler that receives no typed value.
            this.Invoke("CheckOABillCanOpen", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }

        public void CheckOABillCanOpen(int vchcode)
        {
            // Returns nothing, so a caller learns no result value from this overload.
            this.Invoke("CheckOABillCanOpen", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

        public void CheckBeforeBuildBill(int sourcevchtype, int sourcevchcode, int dVchtype, WebServiceSucceedEventHandler onSuccess)
        {
            // Three ints are sent, matched to their keys by position: the source bill type, the
            // source bill code, then the target type under "dVchtype". Swapping two values in the
            // object array swaps their meaning on the service side.
            this.Invoke("CheckBeforeBuildBill", new HashObject(new string[] { "sourcevchtype", "sourcevchcode", "dVchtype" }, new object[] { sourcevchtype, sourcevchcode, dVchtype }), onSuccess, null);
        }

        public void CheckBeforeBuildBill(int sourcevchtype, int sourcevchcode, int dVchtype)
        {
            this.Invoke("CheckBeforeBuildBill", new HashObject(new string[] { "sourcevchtype", "sourcevchcode", "dVchtype" }, new object[] { sourcevchtype, sourcevchcode, dVchtype }));
        }

        public void GetBillName(int nVchtype, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Uses the key "nVchtype", unlike "vchtype" in the permission calls above.
            this.Invoke<string>("GetBillName", new HashObject(new string[] { "nVchtype" }, new object[] { nVchtype }), onSuccess, null);
        }

        public string GetBillName(int nVchtype)
        {
            return this.Invoke<string>("GetBillName", new HashObject(new string[] { "nVchtype" }, new object[] { nVchtype }));
        }

        public void GetPlugInBillPage(int nVchtype, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetPlugInBillPage", new HashObject(new string[] { "nVchtype" }, new object[] { nVchtype }), onSuccess, null);
        }

        public string GetPlugInBillPage(int nVchtype)
        {
            return this.Invoke<string>("GetPlugInBillPage", new HashObject(new string[] { "nVchtype" }, new object[] { nVchtype }));
        }
    }
}
