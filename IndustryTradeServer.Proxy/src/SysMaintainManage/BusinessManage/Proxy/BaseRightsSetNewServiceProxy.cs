// Proxy Source File Of BaseRightsSetNewService.ajax

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy {

    using System;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Each method puts its arguments into a HashObject built from two parallel arrays, names and
    /// values. It passes that HashObject and the call's name string to the inherited Invoke. A
    /// value at index i goes out under the name at index i, so both arrays must change together.
    /// </summary>
    public class BaseRightsSetNewServiceProxy : PageServiceProxy {

        public BaseRightsSetNewServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BaseRightsSetNewService.ajax") {
        }

        /// <summary>
        /// cMode is boxed as a char under the key "cMode". The tree comes back to onSuccess as an
        /// IHashObject, and null is passed as Invoke's last argument.
        /// </summary>
        public void DisLeftTree(
                char cMode,
                WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
            base.Invoke<Carpa.Collections.IHashObject>(
                    "DisLeftTree",
                    new HashObject(new string[] { "cMode" },
                        new object[] { cMode }),
                    onSuccess, null);
        }

        /// <summary>
        /// The call takes no arguments, so an empty HashObject is sent; the list is delivered to
        /// onSuccess.
        /// </summary>
        public void GetSysConState(
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "GetSysConState",
                    new HashObject(),
                    onSuccess, null);
        }

        /// <summary>
        /// Sends the same request as the handler overload above, but returns the IList to the
        /// caller instead of through a handler.
        /// </summary>
        public System.Collections.IList GetSysConState() {
            return base.Invoke<System.Collections.IList>(
                    "GetSysConState",
                    new HashObject());
        }

        public void DisBaseTree(
                char cMode,
                WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
            base.Invoke<Carpa.Collections.IHashObject>(
                    "DisBaseTree",
                    new HashObject(new string[] { "cMode" },
                        new object[] { cMode }),
                    onSuccess, null);
        }

        /// <summary>
        /// Four entries go out under keys spelled exactly as the parameters, including the capital
        /// "Id". Renaming a string in the names array changes the key that is sent, not the
        /// parameter. The Int32 result goes to onSuccess.
        /// </summary>
        public void GroupDelete(
                string szName,
                string szComment,
                char cMode,
                int Id,
                WebServiceSucceedEventHandler<System.Int32> onSuccess) {
            base.Invoke<System.Int32>(
                    "GroupDelete",
                    new HashObject(new string[] { "szName", "szComment", "cMode", "Id" },
                        new object[] { szName, szComment, cMode, Id }),
                    onSuccess, null);
        }

        /// <summary>
        /// The caller's whole param hash is nested as one value under the key "param" rather than
        /// merged into the outer HashObject.
        /// </summary>
        public void SetRightGroupToBaseType(
                Carpa.Collections.IHashObject param,
                WebServiceSucceedEventHandler<System.Int32> onSuccess) {
            base.Invoke<System.Int32>(
                    "SetRightGroupToBaseType",
                    new HashObject(new string[] { "param" },
                        new object[] { param }),
                    onSuccess, null);
        }

        /// <summary>
        /// Sends the single cMode entry; the Boolean result reaches onSuccess.
        /// </summary>
        public void RefreshSysConStat(
                char cMode,
                WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
            base.Invoke<System.Boolean>(
                    "RefreshSysConStat",
                    new HashObject(new string[] { "cMode" },
                        new object[] { cMode }),
                    onSuccess, null);
        }

        public void GetGroupCount(
                char cMode,
                WebServiceSucceedEventHandler<System.Int32> onSuccess) {
            base.Invoke<System.Int32>(
                    "GetGroupCount",
                    new HashObject(new string[] { "cMode" },
                        new object[] { cMode }),
                    onSuccess, null);
        }

        /// <summary>
        /// Same single-key request as the overload above, but the Int32 count is returned directly.
        /// </summary>
        public int GetGroupCount(
                char cMode) {
            return base.Invoke<System.Int32>(
                    "GetGroupCount",
                    new HashObject(new string[] { "cMode" },
                        new object[] { cMode }));
        }

        /// <summary>
        /// Uses the non-generic Invoke and handler, so onSuccess learns of completion but receives
        /// no result value.
        /// </summary>
        public void UpdateSysConStat(
                int conid,
                bool isCheck,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "UpdateSysConStat",
                    new HashObject(new string[] { "conid", "isCheck" },
                        new object[] { conid, isCheck }),
                    onSuccess, null);
        }
    }
}
