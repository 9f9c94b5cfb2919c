/*
 * Client proxy for the PresetTimeTypeService endpoint with a single callback call that forwards a
 * caller-built table.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
    public class PresetTimeTypeServiceProxy : PageServiceProxy
    {
        public PresetTimeTypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.PresetTimeTypeService.ajax")
        {
            
        }
        public void DelTimeType(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // The caller's table is nested under "param", and the non-generic Invoke gives the
            // callback no typed result.
            Invoke("DelTimeType", new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
        }
    }
}
