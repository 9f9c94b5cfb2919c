/*
 * Client-side wrapper that exposes the promotion-price editor's server operations as typed C#
 * calls. Each method builds a HashObject from a names array and an args array paired by position.
 * It then hands that object, with the method name, to the inherited Invoke, which targets the
 * .ajax path fixed in the constructor. Most operations come in pairs: a void overload that passes
 * the typed result to a WebServiceSucceedEventHandler, and an overload that returns the result
 * directly. SaveData has only the callback form, and the class declares no fields.
 */
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Overloads that form a pair use the same method name string and the same key list, so a
    /// change to one must be copied to the other.
    /// </summary>
    public class PtypePromotionPriceEditorServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The path given to PageServiceProxy names the server-side service, and every Invoke in
        /// this class is sent against it.
        /// </summary>
        public PtypePromotionPriceEditorServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.PtypePromotionPriceEditorService.ajax")
        {
        }

        /// <summary>
        /// names[0] and args[0] are paired by position, so ptypeId is sent under the key "ptypeId".
        /// The int count arrives through onSuccess rather than as a return value.
        /// </summary>
        public void GetPtypeUnitCount(string ptypeId, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string methodName = "GetPtypeUnitCount";
            string[] names = new string[] { "ptypeId" };
            object[] args = new object[] { ptypeId };
            this.Invoke<int>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Sends the same request as the callback overload, but returns the count to the caller
        /// once Invoke completes.
        /// </summary>
        public int GetPtypeUnitCount(string ptypeId)
        {
            string methodName = "GetPtypeUnitCount";
            string[] names = new string[] { "ptypeId" };
            object[] args = new object[] { ptypeId };
            return this.Invoke<int>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Sends two keys, with the int unitType boxed into the object array beside ptypeId. The
        /// order of names must match the order of args.
        /// </summary>
        public void GetPtypePrice(string ptypeId, int unitType, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string methodName = "GetPtypePrice";
            string[] names = new string[] { "ptypeId", "unitType" };
            object[] args = new object[] { ptypeId, unitType };
            this.Invoke<IHashObject>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Returns the price record as an IHashObject. Its keys are set by the service, not here.
        /// </summary>
        public IHashObject GetPtypePrice(string ptypeId, int unitType)
        {
            string methodName = "GetPtypePrice";
            string[] names = new string[] { "ptypeId", "unitType" };
            object[] args = new object[] { ptypeId, unitType };
            return this.Invoke<IHashObject>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Passes the product data through unchanged as a single string named ptypeXml, and the
        /// result is an untyped IList.
        /// </summary>
        public void GetPtypeDefaultUnitType(string ptypeXml, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "GetPtypeDefaultUnitType";
            string[] names = new string[] { "ptypeXml" };
            object[] args = new object[] { ptypeXml };
            this.Invoke<IList>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public IList GetPtypeDefaultUnitType(string ptypeXml)
        {
            string methodName = "GetPtypeDefaultUnitType";
            string[] names = new string[] { "ptypeXml" };
            object[] args = new object[] { ptypeXml };
            return this.Invoke<IList>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Uses the same key pair as GetPtypePrice, but the result type is double, so onSuccess
        /// receives a single number.
        /// </summary>
        public void GetUnitPrice(string ptypeId, int unitType, WebServiceSucceedEventHandler<double> onSuccess)
        {
            string methodName = "GetUnitPrice";
            string[] names = new string[] { "ptypeId", "unitType" };
            object[] args = new object[] { ptypeId, unitType };
            this.Invoke<double>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public double GetUnitPrice(string ptypeId, int unitType)
        {
            string methodName = "GetUnitPrice";
            string[] names = new string[] { "ptypeId", "unitType" };
            object[] args = new object[] { ptypeId, unitType };
            return this.Invoke<double>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Places queryParams whole under the key "queryParams", so the HashObject sent has one
        /// entry however many fields queryParams holds.
        /// </summary>
        public void GetExistsPtypeUnitData(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "GetExistsPtypeUnitData";
            string[] names = new string[] { "queryParams" };
            object[] args = new object[] { queryParams };
            this.Invoke<IList>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public IList GetExistsPtypeUnitData(IHashObject queryParams)
        {
            string methodName = "GetExistsPtypeUnitData";
            string[] names = new string[] { "queryParams" };
            object[] args = new object[] { queryParams };
            return this.Invoke<IList>(methodName, new HashObject(names, args));
        }

        /// <summary>
        /// Only the callback form exists, so a save always reports its IHashObject result through
        /// onSuccess.
        /// </summary>
        public void SaveData(IHashObject saveParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string methodName = "SaveData";
            string[] names = new string[] { "saveParams" };
            object[] args = new object[] { saveParams };
            this.Invoke<IHashObject>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Sends number and vchcode as two keys, and the bool answer reaches onSuccess.
        /// </summary>
        public void ExistsNumber(string number, int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "ExistsNumber";
            string[] names = new string[] { "number", "vchcode" };
            object[] args = new object[] { number, vchcode };
            this.Invoke<bool>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Returning counterpart of the callback overload above. Both must keep the same method
        /// name and key list.
        /// </summary>
        public bool ExistsNumber(string number, int vchcode)
        {
            string methodName = "ExistsNumber";
            string[] names = new string[] { "number", "vchcode" };
            object[] args = new object[] { number, vchcode };
            return this.Invoke<bool>(methodName, new HashObject(names, args));
        }
    }
}
