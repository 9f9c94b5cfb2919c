/*
 * Client-side proxy for the vendor three-column detail report service, mirroring the employee
 * balance proxy with a different service path. Each GetDataSource overload forwards one
 * IHashObject under the key "param".
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    
    public class VendorThreeColDetailServiceProxy : AssReportParentServiceProxy
    {
        public VendorThreeColDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorThreeColDetailService.ajax")
        {
        }
        
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
        }
        
        /// <summary>
        /// Returning overload: it gives back the IList from Invoke directly. It must use the same
        /// operation name and "param" key as the callback overload above.
        /// </summary>
        public IList GetDataSource(IHashObject param)
        {
            return Invoke<IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }));
        }
    }
}
