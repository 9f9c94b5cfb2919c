// Proxy Source File Of YearCloseService.ajax

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy {

    using System;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Most calls come in two forms. One passes the result to a WebServiceSucceedEventHandler, with
    /// null as Invoke's last argument, and the other returns it directly. Both forms of a call send
    /// the same name string and the same HashObject contents.
    /// </summary>
    public class YearCloseServiceProxy : PageServiceProxy {

        public YearCloseServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.YearCloseService.ajax") {
        }

        /// <summary>
        /// Takes no arguments, so an empty HashObject is sent; the Int32 result goes to onSuccess.
        /// </summary>
        public void DoCheck(
                WebServiceSucceedEventHandler<System.Int32> onSuccess) {
            base.Invoke<System.Int32>(
                    "DoCheck",
                    new HashObject(),
                    onSuccess, null);
        }

        /// <summary>
        /// Sends the same empty request and returns the Int32 directly.
        /// </summary>
        public int DoCheck() {
            return base.Invoke<System.Int32>(
                    "DoCheck",
                    new HashObject());
        }

        /// <summary>
        /// The year value is delivered as a string, not an int.
        /// </summary>
        public void GetPreYear(
                WebServiceSucceedEventHandler<System.String> onSuccess) {
            base.Invoke<System.String>(
                    "GetPreYear",
                    new HashObject(),
                    onSuccess, null);
        }

        /// <summary>
        /// Returns the same string directly instead of through a handler.
        /// </summary>
        public string GetPreYear() {
            return base.Invoke<System.String>(
                    "GetPreYear",
                    new HashObject());
        }

        /// <summary>
        /// Uses the non-generic Invoke, so onSuccess is told of completion but gets no value. No
        /// returning overload is declared for this call.
        /// </summary>
        public void DeleteBill(
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "DeleteBill",
                    new HashObject(),
                    onSuccess, null);
        }

        /// <summary>
        /// The Boolean result reaches onSuccess; the overload below returns it directly.
        /// </summary>
        public void UseFZCloud(
                WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
            base.Invoke<System.Boolean>(
                    "UseFZCloud",
                    new HashObject(),
                    onSuccess, null);
        }

        public bool UseFZCloud() {
            return base.Invoke<System.Boolean>(
                    "UseFZCloud",
                    new HashObject());
        }

        /// <summary>
        /// filename is the sole entry, under the key "filename"; the Int32 result goes to
        /// onSuccess.
        /// </summary>
        public void DoFileBackup(
                string filename,
                WebServiceSucceedEventHandler<System.Int32> onSuccess) {
            base.Invoke<System.Int32>(
                    "DoFileBackup",
                    new HashObject(new string[] { "filename" },
                        new object[] { filename }),
                    onSuccess, null);
        }

        /// <summary>
        /// Sends the identical single-entry HashObject and returns the Int32 to the caller.
        /// </summary>
        public int DoFileBackup(
                string filename) {
            return base.Invoke<System.Int32>(
                    "DoFileBackup",
                    new HashObject(new string[] { "filename" },
                        new object[] { filename }));
        }

        /// <summary>
        /// Empty request; the name comes back as a string through onSuccess.
        /// </summary>
        public void GetCurrentUserName(
                WebServiceSucceedEventHandler<System.String> onSuccess) {
            base.Invoke<System.String>(
                    "GetCurrentUserName",
                    new HashObject(),
                    onSuccess, null);
        }

        public string GetCurrentUserName() {
            return base.Invoke<System.String>(
                    "GetCurrentUserName",
                    new HashObject());
        }

        /// <summary>
        /// Empty request; the directory is delivered as a string to onSuccess, and the overload
        /// below returns it directly.
        /// </summary>
        public void GetCurrentDirectory(
                WebServiceSucceedEventHandler<System.String> onSuccess) {
            base.Invoke<System.String>(
                    "GetCurrentDirectory",
                    new HashObject(),
                    onSuccess, null);
        }

        public string GetCurrentDirectory() {
            return base.Invoke<System.String>(
                    "GetCurrentDirectory",
                    new HashObject());
        }

        /// <summary>
        /// The result is a whole IHashObject handed to onSuccess, so its values are read by key
        /// rather than received as a single value.
        /// </summary>
        public void DoYearClose(
                WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
            base.Invoke<Carpa.Collections.IHashObject>(
                    "DoYearClose",
                    new HashObject(),
                    onSuccess, null);
        }

        /// <summary>
        /// Returns the same IHashObject directly.
        /// </summary>
        public Carpa.Collections.IHashObject DoYearClose() {
            return base.Invoke<Carpa.Collections.IHashObject>(
                    "DoYearClose",
                    new HashObject());
        }

        /// <summary>
        /// Sends two string entries, backFileName then newZtName, in the same order in both arrays;
        /// the Boolean result goes to onSuccess.
        /// </summary>
        public void CreatZtName(
                string backFileName,
                string newZtName,
                WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
            base.Invoke<System.Boolean>(
                    "CreatZtName",
                    new HashObject(new string[] { "backFileName", "newZtName" },
                        new object[] { backFileName, newZtName }),
                    onSuccess, null);
        }

        /// <summary>
        /// Same two-entry request, with the Boolean returned directly.
        /// </summary>
        public bool CreatZtName(
                string backFileName,
                string newZtName) {
            return base.Invoke<System.Boolean>(
                    "CreatZtName",
                    new HashObject(new string[] { "backFileName", "newZtName" },
                        new object[] { backFileName, newZtName }));
        }

        /// <summary>
        /// Sends four int entries under keys spelled as the parameters, including "tast". The
        /// non-generic handler reports completion only.
        /// </summary>
        public void P_OA_SystemReBuild(
                int app,
                int tast,
                int info,
                int calendar,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "P_OA_SystemReBuild",
                    new HashObject(new string[] { "app", "tast", "info", "calendar" },
                        new object[] { app, tast, info, calendar }),
                    onSuccess, null);
        }

        /// <summary>
        /// Calls Invoke with just the name and the HashObject; it returns nothing, so the caller
        /// gets no result value.
        /// </summary>
        public void P_OA_SystemReBuild(
                int app,
                int tast,
                int info,
                int calendar) {
            base.Invoke(
                    "P_OA_SystemReBuild",
                    new HashObject(new string[] { "app", "tast", "info", "calendar" },
                        new object[] { app, tast, info, calendar }));
        }

        /// <summary>
        /// Empty request; the year arrives as a string in onSuccess.
        /// </summary>
        public void GetYearCloseBackUpYear(
                WebServiceSucceedEventHandler<System.String> onSuccess) {
            base.Invoke<System.String>(
                    "GetYearCloseBackUpYear",
                    new HashObject(),
                    onSuccess, null);
        }

        public string GetYearCloseBackUpYear() {
            return base.Invoke<System.String>(
                    "GetYearCloseBackUpYear",
                    new HashObject());
        }

        /// <summary>
        /// Empty request; the result is an IHashObject delivered to onSuccess, while the overload
        /// below returns it.
        /// </summary>
        public void GetPeriodHash(
                WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
            base.Invoke<Carpa.Collections.IHashObject>(
                    "GetPeriodHash",
                    new HashObject(),
                    onSuccess, null);
        }

        public Carpa.Collections.IHashObject GetPeriodHash() {
            return base.Invoke<Carpa.Collections.IHashObject>(
                    "GetPeriodHash",
                    new HashObject());
        }

    }
}
