/*
 * Client proxy for the WorkPlanListService path, built on the list-report base proxy. Each method
 * packs its arguments into a HashObject from a names array and a values array in matching order.
 * It then hands that HashObject, with a fixed method name, to the inherited Invoke. Three requests
 * deliver an int result to a typed callback, while CheckData comes in a form with an untyped
 * callback and a form with none.
 */
using System;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;


namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
    public class WorkPlanListServiceProxy : BaseListServiceProxy
    {
        public WorkPlanListServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.WorkPlanListService.ajax") {}

        public void DeleteWorkPlan(string gjnumber, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The key string gjnumber is what goes into the request, so renaming the C# parameter
            // alone does not change what is sent.
            Invoke<int>("DeleteWorkPlan", new Carpa.Collections.HashObject(new String[] {"gjnumber" }, new object[] { gjnumber }), onSuccess);
        }

        public void EnablePlan(IHashObject rowdata, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("EnablePlan", new Carpa.Collections.HashObject(new String[] {"rowdata" }, new object[] { rowdata }), onSuccess);
        }

        public void DisablePlan(IHashObject rowdata, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("DisablePlan", new Carpa.Collections.HashObject(new String[] {"rowdata" }, new object[] { rowdata }), onSuccess);
        }

        public void CheckData(IHashObject rowdata, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("CheckData", new Carpa.Collections.HashObject(new String[] {"rowdata" }, new object[] { rowdata }), onSuccess);
        }

        /// <summary>
        /// Sends the same request as the overload above but passes no handler and returns void, so
        /// the caller gets no result back from this method.
        /// </summary>
        public void CheckData(IHashObject rowdata)
        {
            Invoke("CheckData", new Carpa.Collections.HashObject(new String[] {"rowdata" }, new object[] { rowdata }));
        }
        
    }
}
