/*
 * Client proxy for the GZPersonTaxRateGroupEditService endpoint. It offers SaveTaxGroup in a
 * callback form and a returning form, and both send the same three-key table and yield an int.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
    public class GZPersonTaxRateGroupEditServiceProxy : PageServiceProxy
    {
        public GZPersonTaxRateGroupEditServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPersonTaxRateGroupEditService.ajax")
        {
            
        }
        /// <summary>
        /// 保存税率组别
        /// </summary>
        public void SaveTaxGroup(char mode,int rec,string fullname, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // mode is a char and rec is an int; both are boxed into the value array in the key
            // order mode, rec, fullname. The int reply goes to onSuccess, while the overload below
            // returns it.
            Invoke<int>("SaveTaxGroup", new HashObject(new string[]{"mode","rec","fullname"},new object[]{mode,rec,fullname}),onSuccess);
        }
        /// <summary>
        /// 保存税率组别
        /// </summary>
        public int SaveTaxGroup(char mode,int rec,string fullname)
        {
            return Invoke<int>("SaveTaxGroup", new HashObject(new string[]{"mode","rec","fullname"},new object[]{mode,rec,fullname}));
        }
    }
}
