/*
 * Exposes sale-order bill operations of a remote service as typed methods on top of
 * BillParentServiceProxy. Every operation packs its arguments into a HashObject, pairing the key
 * strings with the values by position, and passes the remote method name to the inherited Invoke.
 * Several operations come in pairs: one overload takes a WebServiceSucceedEventHandler for the
 * result, and the other returns Invoke's result directly. Each call builds its own parameter
 * object, so calls share no state.
 */
namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    using System.Collections.Generic;
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Bills.Proxy;

    public class BillSaleOrderServiceProxy : BillParentServiceProxy
    {
        public BillSaleOrderServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillSaleOrderService.ajax")
        {
        }

        /// <summary>
        /// Sends only the voucher code, and the bool from the service reaches the caller through
        /// onSuccess; this operation has no blocking overload.
        /// </summary>
        public void UserFinishOrder(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            var param = new HashObject(new string[] { "vchcode" }, vchcode);
            
            Invoke<bool>("UserFinishOrder", param, onSuccess);
        }

        /// <summary>
        /// The function number is the only argument, and the limit information comes back as an
        /// IHashObject in the callback, not as a return value.
        /// </summary>
        public void CheckGatheringLimit(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            var param = new HashObject(new string[] { "functionNo" }, functionNo);

            Invoke<IHashObject>("CheckGatheringLimit", param, onSuccess);
        }

        /// <summary>
        /// Callback form of the BOM check for one detail line, identified by voucher code plus
        /// detail order; the keys use the spelling vchCode and dlyOrder, unlike the lowercase
        /// vchcode used elsewhere in this class.
        /// </summary>
        public void CheckDetailHasOrderBom(int vchCode, int dlyOrder, WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchCode","dlyOrder"}, vchCode, dlyOrder);
                
            Invoke<bool>("CheckDetailHasOrderBom", param, onSuccess);
        }

        /// <summary>
        /// Blocking twin of the overload above: it builds the same two-key parameter object and
        /// returns the bool from Invoke.
        /// </summary>
        public bool CheckDetailHasOrderBom(int vchCode, int dlyOrder)
        {
                    
            var param = new HashObject (new string[]{"vchCode","dlyOrder"}, vchCode, dlyOrder);
                
            return Invoke<bool>("CheckDetailHasOrderBom", param);
        }

        /// <summary>
        /// Sends three values under the keys AVchCode, actionStr and billName, spelled exactly as
        /// the parameters, and the list result goes to onSuccess.
        /// </summary>
        public void CheckOrderHasSetBOM(int AVchCode, string actionStr, string billName, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"AVchCode","actionStr","billName"}, AVchCode, actionStr, billName);
                
            Invoke<System.Collections.IList>("CheckOrderHasSetBOM", param, onSuccess);
        }
        /// <summary>
        /// The parameter object is built the same way as in the callback overload, so the two
        /// differ only in how the list is delivered.
        /// </summary>
        public System.Collections.IList CheckOrderHasSetBOM(int AVchCode, string actionStr, string billName)
        {
                    
            var param = new HashObject (new string[]{"AVchCode","actionStr","billName"}, AVchCode, actionStr, billName);
                
            return Invoke<System.Collections.IList>("CheckOrderHasSetBOM", param);
        }
        /// <summary>
        /// detailXml is passed through as a plain string that this proxy does not parse, and the
        /// string result of the check goes to onSuccess.
        /// </summary>
        public void CheckBillSaleOrder(int vchtype, int vchcode, string detailXml, WebServiceSucceedEventHandler<string> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchtype","vchcode","detailXml"}, vchtype, vchcode, detailXml);
                
            Invoke<string>("CheckBillSaleOrder", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the string from Invoke directly.
        /// </summary>
        public string CheckBillSaleOrder(int vchtype, int vchcode, string detailXml)
        {
                    
            var param = new HashObject (new string[]{"vchtype","vchcode","detailXml"}, vchtype, vchcode, detailXml);
                
            return Invoke<string>("CheckBillSaleOrder", param);
        }
        /// <summary>
        /// This uses the non-generic Invoke and handler, so the callback carries no typed result
        /// from the check.
        /// </summary>
        public void CheckOrderCanModify(int vchcode,WebServiceSucceedEventHandler onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchcode"}, vchcode);
                
            Invoke("CheckOrderCanModify", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns nothing, so the caller gets no value back from the check.
        /// </summary>
        public void CheckOrderCanModify(int vchcode)
        {
                    
            var param = new HashObject (new string[]{"vchcode"}, vchcode);
                
            Invoke("CheckOrderCanModify", param);
        }
        /// <summary>
        /// Both arguments are strings; arapSQL is forwarded unchanged under its own key, and the
        /// date-limit data comes back as an IHashObject.
        /// </summary>
        public void GetBtypeRaRpDateLimit(string btypeId, string arapSQL, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"btypeId","arapSQL"}, btypeId, arapSQL);
                
            Invoke<IHashObject>("GetBtypeRaRpDateLimit", param, onSuccess);
        }
        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string arapSQL)
        {
                    
            var param = new HashObject (new string[]{"btypeId","arapSQL"}, btypeId, arapSQL);
                
            return Invoke<IHashObject>("GetBtypeRaRpDateLimit", param);
        }
        /// <summary>
        /// Six values go into one parameter object, and the names array and value list line up by
        /// position; for example, AQty at index 3 pairs with the fourth value, so adding or
        /// reordering an argument means editing both.
        /// </summary>
        public void GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchtype","billData","ktypeId","AQty","tempId","btypeId"}, vchtype, billData, ktypeId, AQty, tempId, btypeId);
                
            Invoke<System.Collections.IList>("GetTemplateList", param, onSuccess);
        }
        /// <summary>
        /// Blocking form: same six keys in the same order, with the list returned directly.
        /// </summary>
        public System.Collections.IList GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
                    
            var param = new HashObject (new string[]{"vchtype","billData","ktypeId","AQty","tempId","btypeId"}, vchtype, billData, ktypeId, AQty, tempId, btypeId);
                
            return Invoke<System.Collections.IList>("GetTemplateList", param);
        }
        /// <summary>
        /// The keys copy the parameter names exactly, including sourcevchvode, so that spelling is
        /// what is sent.
        /// </summary>
        public void LoadSaleOrderData(int sourcevchvode, int sourcevchtype, int dvchtype, int sourcedlyorder, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"sourcevchvode","sourcevchtype","dvchtype","sourcedlyorder"}, sourcevchvode, sourcevchtype, dvchtype, sourcedlyorder);
                
            Invoke<IHashObject>("LoadSaleOrderData", param, onSuccess);
        }
        /// <summary>
        /// Here the callback result is an IList, while the operation of the same name in
        /// BillCommissionPriceServiceProxy yields an IHashObject; the two proxies target different
        /// services, so their signatures do not constrain each other.
        /// </summary>
        public void LoadOtherBillData(string vchcodeList, string dlyorderList, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchcodeList","dlyorderList"}, vchcodeList, dlyorderList);
                
            Invoke<System.Collections.IList>("LoadOtherBillData", param, onSuccess);
        }
    }
}
