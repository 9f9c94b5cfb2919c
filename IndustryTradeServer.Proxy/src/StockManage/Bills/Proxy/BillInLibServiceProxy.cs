/*
 * Adds bill-loading and template calls to the base bill proxy and aims them at the
 * BillInLibService path. Each method names a remote operation and sends its arguments as a
 * HashObject built from parallel name and value arrays through the inherited Invoke. Callback
 * overloads return nothing and deliver the reply to onSuccess.
 */
namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillInLibServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillInLibServiceProxy()	: base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillInLibService.ajax")
	    {
	    }

        /// <summary>
        /// The four keys and four values line up by position, so reordering one array without the
        /// other would attach values to the wrong names.
        /// </summary>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            base.Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", new Carpa.Collections.HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }), onSuccess, null);
        }

        /// <summary>
        /// Six mixed int, string and double arguments travel by key, and the list reply goes to
        /// onSuccess. The overload below builds the identical table but returns the list directly.
        /// </summary>
        public void GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            base.Invoke<System.Collections.IList>("GetTemplateList", new Carpa.Collections.HashObject(new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId }), onSuccess, null);
        }

        public System.Collections.IList GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            return base.Invoke<System.Collections.IList>("GetTemplateList", new Carpa.Collections.HashObject(new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId }));
        }
    
        /// <summary>
        /// Keys are sent exactly as spelled here, so a key string can only be changed together with
        /// the receiving side, whatever the C# parameter is called.
        /// </summary>
        public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            base.Invoke<Carpa.Collections.IHashObject>("LoadBuildData", new Carpa.Collections.HashObject(new string[] { "sourcevchvode", "sourcevchtype", "dvchtype" }, new object[] { sourcevchvode, sourcevchtype, dvchtype }), onSuccess, null);
        }
    }
}
