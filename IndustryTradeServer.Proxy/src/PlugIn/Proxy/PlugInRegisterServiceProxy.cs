/*
 * Client stub for the plug-in registration service. Each method sends its arguments under literal
 * keys that copy the parameter names, such as "ADogNo" or "PlugFileName", and either hands the
 * reply to a callback or returns it. CheckHasReg, GetKeyNo and SaveReg all take ADogNo, AMobile
 * and AFileName, in that relative order. GetGridData, DeleteRegisteredPlugIn, RegisterPlugIn,
 * AddPlugInInfo and the prompt and refresh queries exist only in callback form.
 */
using System;
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.PlugIn.Proxy {

    public class PlugInRegisterServiceProxy : PageServiceProxy {

        public PlugInRegisterServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.PlugIn.PlugInRegisterService.ajax") { }

        /// <summary>
        /// Sends an empty HashObject; the IList reply arrives only through onSuccess.
        /// </summary>
        public void GetGridData(WebServiceSucceedEventHandler<IList> onSuccess) {
            Invoke<IList>("GetGridData", new HashObject(), onSuccess);
        }

        /// <summary>
        /// The key is the literal "PlugFileName". Renaming the parameter leaves the request
        /// unchanged, while editing the string changes what the service receives.
        /// </summary>
        public void DeleteRegisteredPlugIn(string PlugFileName, WebServiceSucceedEventHandler onSuccess) {
            Invoke("DeleteRegisteredPlugIn", new HashObject(Carpa.Common.StringUtils.Split("PlugFileName"), PlugFileName), onSuccess);
        }

        /// <summary>
        /// Same key as DeleteRegisteredPlugIn, but this call yields an IHashObject instead of no
        /// value.
        /// </summary>
        public void RegisterPlugIn(string PlugFileName, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("RegisterPlugIn", new HashObject(Carpa.Common.StringUtils.Split("PlugFileName"), PlugFileName), onSuccess);
        }

        /// <summary>
        /// AFileName goes under "AFileName"; the IHashObject reply is delivered to onSuccess here
        /// and returned by the overload below.
        /// </summary>
        public void GetPlugInInfo(string AFileName, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("GetPlugInInfo", new HashObject(Carpa.Common.StringUtils.Split("AFileName"), AFileName), onSuccess);
        }

        public IHashObject GetPlugInInfo(string AFileName) {
            return Invoke<IHashObject>("GetPlugInInfo", new HashObject(Carpa.Common.StringUtils.Split("AFileName"), AFileName));
        }

        /// <summary>
        /// Four strings under four keys in one comma list. The list order must match the argument
        /// order, or values land under the wrong key; for example, swapping AMobile and AFileName
        /// in only one of them would send each value under the other's name.
        /// </summary>
        public void CheckHasReg(string ADogNo, string AMobile, string AFileName, string APubDllFileKey, WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("CheckHasReg", new HashObject(Carpa.Common.StringUtils.Split("ADogNo,AMobile,AFileName,APubDllFileKey"), ADogNo, AMobile, AFileName, APubDllFileKey), onSuccess);
        }

        public bool CheckHasReg(string ADogNo, string AMobile, string AFileName, string APubDllFileKey) {
            return Invoke<bool>("CheckHasReg", new HashObject(Carpa.Common.StringUtils.Split("ADogNo,AMobile,AFileName,APubDllFileKey"), ADogNo, AMobile, AFileName, APubDllFileKey));
        }

        /// <summary>
        /// AGeneral is the only int among the five values, and it comes first in both the key list
        /// and the arguments. SaveReg yields no value in either overload.
        /// </summary>
        public void SaveReg(int AGeneral, string ADogNo, string AMobile, string AFileName, string AKeyNo, WebServiceSucceedEventHandler onSuccess) {
            Invoke("SaveReg", new HashObject(Carpa.Common.StringUtils.Split("AGeneral,ADogNo,AMobile,AFileName,AKeyNo"), AGeneral, ADogNo, AMobile, AFileName, AKeyNo), onSuccess);
        }

        public void SaveReg(int AGeneral, string ADogNo, string AMobile, string AFileName, string AKeyNo) {
            Invoke("SaveReg", new HashObject(Carpa.Common.StringUtils.Split("AGeneral,ADogNo,AMobile,AFileName,AKeyNo"), AGeneral, ADogNo, AMobile, AFileName, AKeyNo));
        }

        /// <summary>
        /// Takes the first three values of CheckHasReg in the same order, without APubDllFileKey,
        /// and yields a string.
        /// </summary>
        public void GetKeyNo(string ADogNo, string AMobile, string AFileName, WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetKeyNo", new HashObject(Carpa.Common.StringUtils.Split("ADogNo,AMobile,AFileName"), ADogNo, AMobile, AFileName), onSuccess);
        }

        public string GetKeyNo(string ADogNo, string AMobile, string AFileName) {
            return Invoke<string>("GetKeyNo", new HashObject(Carpa.Common.StringUtils.Split("ADogNo,AMobile,AFileName"), ADogNo, AMobile, AFileName));
        }

        /// <summary>
        /// The int ABillCount goes under "ABillCount", and the reply is a bool.
        /// </summary>
        public void CheckPlugInHasOverDue(int ABillCount, WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("CheckPlugInHasOverDue", new HashObject(Carpa.Common.StringUtils.Split("ABillCount"), ABillCount), onSuccess);
        }

        public bool CheckPlugInHasOverDue(int ABillCount) {
            return Invoke<bool>("CheckPlugInHasOverDue", new HashObject(Carpa.Common.StringUtils.Split("ABillCount"), ABillCount));
        }

        /// <summary>
        /// Unlike the other checks, this one yields an int and not a bool, so callers read a
        /// number, not a flag.
        /// </summary>
        public void CheckPlugInHasRegOnLine(string AFileName, WebServiceSucceedEventHandler<int> onSuccess) {
            Invoke<int>("CheckPlugInHasRegOnLine", new HashObject(Carpa.Common.StringUtils.Split("AFileName"), AFileName), onSuccess);
        }

        public int CheckPlugInHasRegOnLine(string AFileName) {
            return Invoke<int>("CheckPlugInHasRegOnLine", new HashObject(Carpa.Common.StringUtils.Split("AFileName"), AFileName));
        }

        /// <summary>
        /// Three strings under the keys AFileName, APlugInCaption and ADeveloperName, in that
        /// order; no reply value.
        /// </summary>
        public void AddPlugInInfo(string AFileName, string APlugInCaption, string ADeveloperName, WebServiceSucceedEventHandler onSuccess) {
            Invoke("AddPlugInInfo", new HashObject(Carpa.Common.StringUtils.Split("AFileName,APlugInCaption,ADeveloperName"), AFileName, APlugInCaption, ADeveloperName), onSuccess);
        }

        /// <summary>
        /// Yields an IHashObject, while GetUninstallPromptString yields a string, so their handlers
        /// are not interchangeable.
        /// </summary>
        public void GetInstallPromptString(string fileName, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("GetInstallPromptString", new HashObject(Carpa.Common.StringUtils.Split("fileName"), fileName), onSuccess);
        }

        public void GetUninstallPromptString(string fileName, WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetUninstallPromptString", new HashObject(Carpa.Common.StringUtils.Split("fileName"), fileName), onSuccess);
        }

        /// <summary>
        /// The key here is the lower-case "fileName", unlike the "AFileName" of earlier calls; the
        /// spelling sent is whatever the literal says.
        /// </summary>
        public void GetNeedRefreshPage(string fileName, WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("GetNeedRefreshPage", new HashObject(Carpa.Common.StringUtils.Split("fileName"), fileName), onSuccess);
        }
    }
}
