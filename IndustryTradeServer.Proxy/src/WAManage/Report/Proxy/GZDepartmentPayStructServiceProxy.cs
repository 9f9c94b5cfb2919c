/*
 * Client proxy for the GZDepartmentPayStructService path on the gather-report base proxy. Grid
 * data is fetched only in callback form, with the caller's query hash object nested under
 * queryParams. The salary-item list comes in callback and returning forms, both sending an empty
 * HashObject.
 */
using System;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;


namespace IndustryTradeServer.WAManage.Report.Proxy
{
    public class GZDepartmentPayStructServiceProxy : GatherReportParentServiceProxy
    {
        public GZDepartmentPayStructServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZDepartmentPayStructService.ajax") {}

        public void GetGridData(Carpa.Collections.IHashObject queryParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("GetGridData", new Carpa.Collections.HashObject(new String[] {"queryParams" }, new object[] { queryParams }), onSuccess);
        }

        public void GetSalaryItemList(WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("GetSalaryItemList", new Carpa.Collections.HashObject(), onSuccess);
        }

        /// <summary>
        /// Returns Invoke's IHashObject directly from the same empty request as the callback form
        /// above.
        /// </summary>
        public Carpa.Collections.IHashObject GetSalaryItemList()
        {
            return Invoke<Carpa.Collections.IHashObject>("GetSalaryItemList", new Carpa.Collections.HashObject());
        }
        
    }
}
