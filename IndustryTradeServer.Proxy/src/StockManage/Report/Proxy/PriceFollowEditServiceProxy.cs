/*
 * Wraps unit, type, price and rights checks plus a save call for the PriceFollowEditService path,
 * directly on PageServiceProxy. Each call is offered both with an onSuccess callback and as a
 * direct-returning overload. Every argument table is built from paired name and value arrays. Save
 * and CheckHasModifyRight use the non-generic Invoke, so their results carry no typed value.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class PriceFollowEditServiceProxy: Carpa.Net.PageServiceProxy
    {
	    public PriceFollowEditServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.PriceFollowEditService.ajax")
	    {
	    }

        /// <summary>
        /// The int nunit is boxed and ptypeid is sent as a string, and the bool reply reaches
        /// onSuccess.
        /// </summary>
        public void CheckHasFZUnit(int nunit, string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckHasFZUnit", new Carpa.Collections.HashObject(new string[]{"nunit", "ptypeid"}, new object[]{nunit, ptypeid}), onSuccess, null);
        }

        public bool CheckHasFZUnit(int nunit, string ptypeid)
        {
            return base.Invoke<bool>("CheckHasFZUnit", new Carpa.Collections.HashObject(new string[]{"nunit", "ptypeid"}, new object[]{nunit, ptypeid}));
        }
    
        /// <summary>
        /// The whole savedata table is nested under one key. Because onSuccess is the non-generic
        /// handler, it receives no typed result.
        /// </summary>
        public void Save(Carpa.Collections.IHashObject savedata, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("Save", new Carpa.Collections.HashObject(new string[]{"savedata"}, new object[]{savedata}), onSuccess, null);
        }

        public void Save(Carpa.Collections.IHashObject savedata)
        {
            base.Invoke("Save", new Carpa.Collections.HashObject(new string[]{"savedata"}, new object[]{savedata}));
        }
    
        /// <summary>
        /// The basetype and stringId strings are sent under their own names, and a bool reply is
        /// expected.
        /// </summary>
        public void CheckBaseType(string basetype, string stringId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckBaseType", new Carpa.Collections.HashObject(new string[]{"basetype", "stringId"}, new object[]{basetype, stringId}), onSuccess, null);
        }

        public bool CheckBaseType(string basetype, string stringId)
        {
            return base.Invoke<bool>("CheckBaseType", new Carpa.Collections.HashObject(new string[]{"basetype", "stringId"}, new object[]{basetype, stringId}));
        }
    
        /// <summary>
        /// The btypeid and ptypeid strings are paired by position with their keys, and the reply is
        /// a bool.
        /// </summary>
        public void CheckHasPriceInfo(string btypeid, string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckHasPriceInfo", new Carpa.Collections.HashObject(new string[]{"btypeid", "ptypeid"}, new object[]{btypeid, ptypeid}), onSuccess, null);
        }

        public bool CheckHasPriceInfo(string btypeid, string ptypeid)
        {
            return base.Invoke<bool>("CheckHasPriceInfo", new Carpa.Collections.HashObject(new string[]{"btypeid", "ptypeid"}, new object[]{btypeid, ptypeid}));
        }
    
        /// <summary>
        /// Sends an empty argument table and, unlike the other checks here, takes no bool reply;
        /// the direct overload returns void.
        /// </summary>
        public void CheckHasModifyRight(Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("CheckHasModifyRight", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public void CheckHasModifyRight()
        {
            base.Invoke("CheckHasModifyRight", new Carpa.Collections.HashObject());
        }
    }
}
