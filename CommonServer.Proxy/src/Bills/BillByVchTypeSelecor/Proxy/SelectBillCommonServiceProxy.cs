/*
 * Fetches lists from SelectBillCommonService for a given vchtype. GetBillUserDefinedList needs
 * only vchtype, while GetBillFreedomList also takes dataArea. Each call comes in a callback form
 * and in a form that returns the IList directly, and both forms build the same HashObject.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{

    using System;
    using Carpa.Net;
    using Carpa.Collections;
    using System.Collections;

    public class SelectBillCommonServiceProxy : PageServiceProxy
    {
        public SelectBillCommonServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillCommonService.ajax"){}
		public void GetBillUserDefinedList( Int32 vchtype,  WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetBillUserDefinedList", new HashObject(new string[1]{"vchtype"},new object[1]{vchtype}), onSuccess);
        }
        
		public IList GetBillUserDefinedList( Int32 vchtype)
        {
            return this.Invoke<IList>("GetBillUserDefinedList", new HashObject(new string[1]{"vchtype"},new object[1]{vchtype}));
        }
     
		/// <summary>
		/// Both Int32 arguments are boxed into the object array and sent under the keys "vchtype"
		/// and "dataArea", in that order.
		/// </summary>
		public void GetBillFreedomList( Int32 vchtype,  Int32 dataArea,  WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetBillFreedomList", new HashObject(new string[2]{"vchtype","dataArea"},new object[2]{vchtype,dataArea}), onSuccess);
        }
        
		public IList GetBillFreedomList( Int32 vchtype,  Int32 dataArea)
        {
            return this.Invoke<IList>("GetBillFreedomList", new HashObject(new string[2]{"vchtype","dataArea"},new object[2]{vchtype,dataArea}));
        }
     
    }
}
