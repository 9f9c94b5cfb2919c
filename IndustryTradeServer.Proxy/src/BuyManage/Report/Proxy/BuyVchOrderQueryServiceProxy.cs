/*
 * Proxy for the purchase order query report. It adds calls to the DetailReportParentServiceProxy
 * members that check detail and delete permissions, stop or restore orders, and read a limit flag.
 * Each method pairs a names array with an args array by position to build a HashObject, then
 * passes it with the method name to the inherited Invoke. Every operation has a callback overload
 * and a returning overload that share the same method name and keys.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using CommonServer.Report.Proxy;
    using Carpa.Collections;
    using Carpa.Net;

    public class BuyVchOrderQueryServiceProxy : DetailReportParentServiceProxy
    {
        public BuyVchOrderQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyVchOrderQueryService.ajax")
        {
        }

        /// <summary>
        /// Uses the non-generic Invoke, so no value comes back and onSuccess only signals
        /// completion.
        /// </summary>
        public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption, WebServiceSucceedEventHandler onSuccess)
        {
            string methodName = "CheckBillDetailLimit";
            string[] names = new string[] { "vchtype", "detailNo", "btnCaption" };
            object[] args = new object[] { vchtype, detailNo, btnCaption };
            this.Invoke(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Blocking counterpart with no result value.
        /// </summary>
        public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption)
        {
            string methodName = "CheckBillDetailLimit";
            string[] names = new string[] { "vchtype", "detailNo", "btnCaption" };
            object[] args = new object[] { vchtype, detailNo, btnCaption };
            this.Invoke(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Sends vchtype as the single key and delivers the bool answer through onSuccess.
        /// </summary>
        public void CheckVchtypeCanDelete(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "CheckVchtypeCanDelete";
            string[] names = new string[] { "vchtype" };
            object[] args = new object[] { vchtype };
            this.Invoke<bool>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public bool CheckVchtypeCanDelete(int vchtype)
        {
            string methodName = "CheckVchtypeCanDelete";
            string[] names = new string[] { "vchtype" };
            object[] args = new object[] { vchtype };
            return this.Invoke<bool>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Sends the XML string and the aMode flag unchanged, and delivers an IHashObject result
        /// through onSuccess.
        /// </summary>
        public void StopOrRestoreOrder(string xmlString, bool aMode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string methodName = "StopOrRestoreOrder";
            string[] names = new string[] { "xmlString", "aMode" };
            object[] args = new object[] { xmlString, aMode };
            this.Invoke<IHashObject>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public IHashObject StopOrRestoreOrder(string xmlString, bool aMode)
        {
            string methodName = "StopOrRestoreOrder";
            string[] names = new string[] { "xmlString", "aMode" };
            object[] args = new object[] { xmlString, aMode };
            return this.Invoke<IHashObject>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Uses the key "functionNo", while GetOftenVoucherServiceProxy.GetLimit sends "nFunction",
        /// so the two calls are not interchangeable.
        /// </summary>
        public void GetLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "GetLimit";
            string[] names = new string[] { "functionNo" };
            object[] args = new object[] { functionNo };
            this.Invoke<bool>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public bool GetLimit(int functionNo)
        {
            string methodName = "GetLimit";
            string[] names = new string[] { "functionNo" };
            object[] args = new object[] { functionNo };
            return this.Invoke<bool>(methodName, new HashObject(names, args));
        }
    }
}
