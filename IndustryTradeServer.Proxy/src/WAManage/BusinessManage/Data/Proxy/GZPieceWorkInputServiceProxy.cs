/*
 * Client proxy for the GZPieceWorkInputService endpoint. Every call has both a callback form and a
 * returning form, except GetList, which has only the callback form. GetCWPeriod and GetPeriod send
 * an empty table and yield an int, the same type as the period argument taken by CheckAllot and
 * CheckLogOnDate. DelSalaryPiece uses the non-generic Invoke and yields nothing.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace  IndustryTradeServer.WAManage.BusinessManage.Data.Proxy
{
    public class GZPieceWorkInputServiceProxy : PageServiceProxy
    {
        public GZPieceWorkInputServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Data.GZPieceWorkInputService.ajax")
        {
            
        }
        /// <summary>
        /// No arguments are sent; the int reply goes to the callback, or the overload below returns
        /// it.
        /// </summary>
        public void GetCWPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("GetCWPeriod", new HashObject(),onSuccess);
        }
        public int GetCWPeriod()
        {
            return Invoke<int>("GetCWPeriod", new HashObject());
        }
        
        /// <summary>
        /// All three values travel as strings, the dates included, and no conversion or validation
        /// happens here before the IList reply.
        /// </summary>
        public void GetList(string startdatetemp, string enddatetemp, string szETypeId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetList", new HashObject(new string[]{"startdatetemp","enddatetemp","szETypeId"},new object[]{startdatetemp,enddatetemp,szETypeId}),onSuccess);
        }

        /// <summary>
        /// The int period is boxed under "period", and a bool comes back through the callback or
        /// the returning overload.
        /// </summary>
        public void CheckAllot(int period, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckAllot", new HashObject(new string[]{"period"},new object[]{period}),onSuccess);
        }
        public bool CheckAllot(int period)
        {
            return Invoke<bool>("CheckAllot", new HashObject(new string[]{"period"},new object[]{period}));
        }

        public void GetPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("GetPeriod", new HashObject(),onSuccess);
        }
        public int GetPeriod()
        {
            return Invoke<int>("GetPeriod", new HashObject());
        }
        
        /// <summary>
        /// Uses the non-generic Invoke, so the id call reports no typed result to either the
        /// callback or the caller.
        /// </summary>
        public void DelSalaryPiece(int id, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("DelSalaryPiece", new HashObject(new string[]{"id"},new object[]{id}),onSuccess);
        }
        public void DelSalaryPiece(int id)
        {
            Invoke("DelSalaryPiece", new HashObject(new string[]{"id"},new object[]{id}));
        }

        /// <summary>
        /// The key here is "nPeriod", unlike "period" in CheckAllot, and both forms yield a bool.
        /// </summary>
        public void CheckLogOnDate(int nPeriod, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckLogOnDate", new HashObject(new string[]{"nPeriod"},new object[]{nPeriod}),onSuccess);
        }
        public bool CheckLogOnDate(int nPeriod)
        {
            return Invoke<bool>("CheckLogOnDate", new HashObject(new string[]{"nPeriod"},new object[]{nPeriod}));
        }
        
    }
}
