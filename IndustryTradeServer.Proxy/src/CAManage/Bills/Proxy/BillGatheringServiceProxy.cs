/*
 * Proxy for the gathering bill service, extending BillParentServiceProxy with calls for balance
 * data, default account ids and a flag for unsettled totals. Operations without parameters pass an
 * empty HashObject, so Invoke still receives an argument container. GetUnSettledTotalIntoAR
 * returns a bool. SetUnSettledTotalIntoAR sends a bool under the key isIntoAR through the
 * non-generic Invoke and returns nothing.
 */
namespace IndustryTradeServer.CAManage.Bills.Proxy
{
    using CommonServer.Bills.Proxy;
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;

    public class BillGatheringServiceProxy : BillParentServiceProxy
    {
        public BillGatheringServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillGatheringService.ajax")
        {
        }

        /// <summary>
        /// Spells the key "bananceParams" exactly as the parameter name. Only the callback form
        /// exists, and it delivers an IList.
        /// </summary>
        public void LoadBtypeData(IHashObject bananceParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "LoadBtypeData";
            string[] names = new string[] { "bananceParams" };
            object[] args = new object[] { bananceParams };
            this.Invoke<IList>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Takes no arguments, so an empty HashObject is sent, and the string id arrives through
        /// onSuccess.
        /// </summary>
        public void GetDefaultAtypeId(WebServiceSucceedEventHandler<string> onSuccess)
        {
            string methodName = "GetDefaultAtypeId";
            this.Invoke<string>(methodName, new HashObject(), onSuccess, null);
        }

        public string GetDefaultAtypeId()
        {
            string methodName = "GetDefaultAtypeId";
            return this.Invoke<string>(methodName, new HashObject());
        }

        public void GetARAtypeid(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string methodName = "GetARAtypeid";
            this.Invoke<IHashObject>(methodName, new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// Returns an IHashObject rather than a string, unlike GetDefaultAtypeId.
        /// </summary>
        public IHashObject GetARAtypeid()
        {
            string methodName = "GetARAtypeid";
            return this.Invoke<IHashObject>(methodName, new HashObject());
        }

        public void GetUnSettledTotalIntoAR(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string methodName = "GetUnSettledTotalIntoAR";
            this.Invoke<bool>(methodName, new HashObject(), onSuccess, null);
        }

        public bool GetUnSettledTotalIntoAR()
        {
            string methodName = "GetUnSettledTotalIntoAR";
            return this.Invoke<bool>(methodName, new HashObject());
        }

        /// <summary>
        /// Boxes isIntoAR into the args array. The non-generic handler receives no value, only
        /// completion.
        /// </summary>
        public void SetUnSettledTotalIntoAR(bool isIntoAR, WebServiceSucceedEventHandler onSuccess)
        {
            string methodName = "SetUnSettledTotalIntoAR";
            string[] names = new string[] { "isIntoAR" };
            object[] args = new object[] { isIntoAR };
            this.Invoke(methodName, new HashObject(names, args), onSuccess, null);
        }

        public void SetUnSettledTotalIntoAR(bool isIntoAR)
        {
            string methodName = "SetUnSettledTotalIntoAR";
            string[] names = new string[] { "isIntoAR" };
            object[] args = new object[] { isIntoAR };
            this.Invoke(methodName, new HashObject(names, args));
        }
    }
}
