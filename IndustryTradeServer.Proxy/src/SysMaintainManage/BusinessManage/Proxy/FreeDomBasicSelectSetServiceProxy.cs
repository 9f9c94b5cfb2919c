/*
 * Client proxy for the FreeDomBasicSelectSetService endpoint that offers only callback-style
 * calls. It fetches grid rows for an int vchtype, saves a caller-built table, and queries a table
 * by vchtype and free item.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace  IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class FreeDomBasicSelectSetServiceProxy : PageServiceProxy
    {
        public FreeDomBasicSelectSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.FreeDomBasicSelectSetService.ajax")
        {
            
        }
        public void GetGridData(int vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Unlike in FormulaServiceProxy, vchtype is an int here and is boxed into the value
            // array.
            Invoke<IList>("GetGridData", new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
        }
        public void SaveVchType(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // The caller's table is nested as one value under "param", and the callback gets no
            // typed result.
            Invoke("SaveVchType", new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
        }
        public void OtherFormulaExist(string vchtype, int freeitem, string freeName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Shares its remote method name with FormulaServiceProxy.OtherFormulaExist, but it
            // targets this endpoint and sends freeitem and freeName.
            Invoke<IHashObject>("OtherFormulaExist", new HashObject(new string[]{"vchtype","freeitem","freeName"},new object[]{vchtype,freeitem,freeName}),onSuccess);
        }
    }
}
