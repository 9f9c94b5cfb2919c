/*
 * Report proxy built on BaseReportServiceProxy, so it inherits whatever report calls that base
 * exposes and adds department lookups and a grid query. GetDtypeFullName has both overloads, while
 * GetDepartmentPeopleCount and GetGridData are callback-only.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.WAManage.Report.Proxy
{
    public class GZDepartmentPayItemServiceProxy : BaseReportServiceProxy
    {
        public GZDepartmentPayItemServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZDepartmentPayItemService.ajax")
        {

        }

        /// <summary>
        /// The generic argument is split across lines, but it is just string.
        /// </summary>
        public void GetDtypeFullName(string typeId, WebServiceSucceedEventHandler<
            string> onSuccess)
        {
            this.Invoke<string>("GetDtypeFullName", new HashObject(new string[] { 
                "typeId" }, 
                new object[] { typeId }), onSuccess, null);
        }

        public string GetDtypeFullName(string typeId)
        {
            return this.Invoke<string>("GetDtypeFullName", new HashObject(new string[] { 
                "typeId" }, 
                new object[] { typeId }));
        }

        /// <summary>
        /// The key is "szDTypeid", spelled as the parameter, which differs from the "typeId" key
        /// used by GetDtypeFullName.
        /// </summary>
        public void GetDepartmentPeopleCount(string szDTypeid, WebServiceSucceedEventHandler<
            int> onSuccess)
        {
            this.Invoke<int>("GetDepartmentPeopleCount", new HashObject(new string[] { 
                "szDTypeid" }, 
                new object[] { szDTypeid }), onSuccess, null);
        }

        /// <summary>
        /// Grid data here comes back as an IList, unlike
        /// GZWorkProcessDetailServiceProxy.GetGridData, which yields an IHashObject.
        /// </summary>
        public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<
            IList> onSuccess)
        {
            this.Invoke<IList>("GetGridData", new HashObject(new string[] { 
                "queryParams" }, 
                new object[] { queryParams }), onSuccess, null);
        }

    }
}
