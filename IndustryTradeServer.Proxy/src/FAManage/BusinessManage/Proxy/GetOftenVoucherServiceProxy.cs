/*
 * Proxy for the often-used voucher service, built on BaseReportServiceProxy rather than
 * PageServiceProxy. It covers permission checks, deletion, and lookups of products and voucher
 * types. Each operation comes as a callback overload and a returning overload that send the same
 * method name and keys, built from parallel names and args arrays. Key spelling varies between
 * methods: "Id" in CheckOftenVoucherRights and ShowRARPSubjectHint, but "id" in Delete and
 * GetPtypeID, and the strings are sent exactly as written.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Report.Proxy;

    public class GetOftenVoucherServiceProxy : BaseReportServiceProxy
    {
        public GetOftenVoucherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.GetOftenVoucherService.ajax")
        {
        }

        /// <summary>
        /// Sends nFunction as a boxed int and delivers the bool flag to onSuccess.
        /// </summary>
        public void GetLimit(int nFunction, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "GetLimit";
            string[] names = new string[] { "nFunction" };
            object[] args = new object[] { nFunction };
            this.Invoke<bool>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public bool GetLimit(int nFunction)
        {
            string methodName = "GetLimit";
            string[] names = new string[] { "nFunction" };
            object[] args = new object[] { nFunction };
            return this.Invoke<bool>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Uses the capitalised key "Id". Changing it to "id" would send a different key.
        /// </summary>
        public void CheckOftenVoucherRights(int Id, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "CheckOftenVoucherRights";
            string[] names = new string[] { "Id" };
            object[] args = new object[] { Id };
            this.Invoke<bool>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public bool CheckOftenVoucherRights(int Id)
        {
            string methodName = "CheckOftenVoucherRights";
            string[] names = new string[] { "Id" };
            object[] args = new object[] { Id };
            return this.Invoke<bool>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Uses the non-generic Invoke, so deletion yields no value and onSuccess only marks
        /// completion.
        /// </summary>
        public void Delete(int id, WebServiceSucceedEventHandler onSuccess)
        {
            string methodName = "Delete";
            string[] names = new string[] { "id" };
            object[] args = new object[] { id };
            this.Invoke(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Blocking delete with no result value.
        /// </summary>
        public void Delete(int id)
        {
            string methodName = "Delete";
            string[] names = new string[] { "id" };
            object[] args = new object[] { id };
            this.Invoke(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// The result is an IList rather than a single value, even though a single int id is sent.
        /// </summary>
        public void GetPtypeID(int id, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "GetPtypeID";
            string[] names = new string[] { "id" };
            object[] args = new object[] { id };
            this.Invoke<IList>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public IList GetPtypeID(int id)
        {
            string methodName = "GetPtypeID";
            string[] names = new string[] { "id" };
            object[] args = new object[] { id };
            return this.Invoke<IList>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Takes no parameters, but an empty HashObject is still passed to Invoke, and the list
        /// arrives through onSuccess.
        /// </summary>
        public void InitVoucherType(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "InitVoucherType";
            this.Invoke<IList>(methodName, new HashObject(), onSuccess, null);
        }

        public IList InitVoucherType()
        {
            string methodName = "InitVoucherType";
            return this.Invoke<IList>(methodName, new HashObject());
        }

        /// <summary>
        /// Sends an int vouchertypeid and delivers a string result through onSuccess.
        /// </summary>
        public void GetVoucherType(int vouchertypeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string methodName = "GetVoucherType";
            string[] names = new string[] { "vouchertypeid" };
            object[] args = new object[] { vouchertypeid };
            this.Invoke<string>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public string GetVoucherType(int vouchertypeid)
        {
            string methodName = "GetVoucherType";
            string[] names = new string[] { "vouchertypeid" };
            object[] args = new object[] { vouchertypeid };
            return this.Invoke<string>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Sends the same "Id" key as CheckOftenVoucherRights and delivers a bool.
        /// </summary>
        public void ShowRARPSubjectHint(int Id, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "ShowRARPSubjectHint";
            string[] names = new string[] { "Id" };
            object[] args = new object[] { Id };
            this.Invoke<bool>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public bool ShowRARPSubjectHint(int Id)
        {
            string methodName = "ShowRARPSubjectHint";
            string[] names = new string[] { "Id" };
            object[] args = new object[] { Id };
            return this.Invoke<bool>(methodName, new HashObject(names, args));
        }
    }
}
