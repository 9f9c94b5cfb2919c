/*
 * Asks a menu-check service whether setup steps are finished, which functions and detail items are
 * enabled, and what the current accounting period is, plus a few configuration lookups. Each
 * method names a remote method by string and sends its arguments in a HashObject; queries without
 * parameters send an empty HashObject. Most queries come in pairs, one delivering the typed result
 * to onSuccess and one returning it. HasLimit, HasMenuLimit, GetMenuOnClick, SetCurrentFunc and
 * InsertEventLog appear only in callback form. The class declares no fields, so every call stands
 * alone on the base class's endpoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Common.Proxy
{
    public class MenuCheckServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// All methods below use the endpoint passed here to PageServiceProxy; changing the path
        /// moves every check to another service.
        /// </summary>
        public MenuCheckServiceProxy()
            : base("CommonServer/CommonServer.Common.MenuCheckService.ajax")
        {
        }
        /// <summary>
        /// 检查参数设置是否完成
        /// </summary>
        public void CheckRPIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The remote method takes no arguments, so an empty HashObject is sent; the bool
            // answer arrives through onSuccess.
            this.Invoke<bool>("CheckRPIniOver", new HashObject(), onSuccess);
        }
        /// <summary>
        /// 检查参数设置是否完成
        /// </summary>
        public bool CheckRPIniOver()
        {
            return this.Invoke<bool>("CheckRPIniOver", new HashObject());
        }
        /// <summary>
        /// 获取当前会计期
        /// </summary>
        public void GetPeriod(WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("GetPeriod", new HashObject(), onSuccess);
        }
        /// <summary>
        /// 获取当前会计期
        /// </summary>
        public Int32 GetPeriod()
        {
            // The period comes straight back as an Int32 from the service; the proxy applies no
            // range check to it.
            return this.Invoke<Int32>("GetPeriod", new HashObject());
        }
        /// <summary>
        /// 判断存货初始化是否已做了
        /// </summary>
        public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess);
        }
        /// <summary>
        /// 判断存货初始化是否已做了
        /// </summary>
        public bool CheckIniOver()
        {
            return this.Invoke<bool>("CheckIniOver", new HashObject());
        }
        /// <summary>
        /// 判断是否有该功能
        /// </summary>
        public void CheckFunction(string funName, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // CheckFunction identifies the function by name under the key "funName", while
            // CheckFunctionNo sends a numeric id under "funNo"; they are separate remote methods
            // and are not interchangeable.
            this.Invoke<bool>("CheckFunction", new HashObject(new string[]{"funName"}, new object[]{funName}), onSuccess);
        }
        /// <summary>
        /// 判断是否有该功能
        /// </summary>
        public bool CheckFunction(string funName)
        {
            return this.Invoke<bool>("CheckFunction", new HashObject(new string[]{"funName"}, new object[]{funName}));
        }
        /// <summary>
        /// 判断是否有该功能
        /// </summary>
        public void CheckFunctionNo(int funNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckFunctionNo", new HashObject(new string[]{"funNo"}, new object[]{funNo}), onSuccess);
        }
        /// <summary>
        /// 判断是否有该功能
        /// </summary>
        public bool CheckFunctionNo(int funNo)
        {
            return this.Invoke<bool>("CheckFunctionNo", new HashObject(new string[]{"funNo"}, new object[]{funNo}));
        }
        /// <summary>
        /// 功能明细是否已经被当前用户启用
        /// </summary>
        /// <returns>返回真则表示已启用</returns>
        public void CheckDetail(int functionNo, int detailNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Both numbers travel in one request, functionNo under "functionNo" and detailNo under
            // "detailNo", paired by position in the two arrays.
            this.Invoke<bool>("CheckDetail", new HashObject(new string[]{"functionNo", "detailNo"}, new object[]{functionNo, detailNo}), onSuccess);
        }
        /// <summary>
        /// 功能明细是否已经被当前用户启用
        /// </summary>
        /// <returns>返回真则表示已启用</returns>
        public bool CheckDetail(int functionNo, int detailNo)
        {
            return this.Invoke<bool>("CheckDetail", new HashObject(new string[]{"functionNo", "detailNo"}, new object[]{functionNo, detailNo}));
        }
        /// <summary>
        /// 检查菜单及菜单明细是否为启用状态
        /// </summary>
        public void HasLimit(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // HasLimit answers with an IHashObject rather than a bool, so the caller reads the
            // menu and detail status from entries whose keys the service defines, not this proxy.
            this.Invoke<IHashObject>("HasLimit", new HashObject(new string[]{"functionNo"}, new object[]{functionNo}), onSuccess);
        }
        /// <summary>
        /// 菜单启用控制
        /// </summary>
        public void HasMenuLimit(int AFunctionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends the function number under the key "AFunctionNo", unlike the "functionNo" key
            // used by HasLimit; each string must match its own remote method's parameter name.
            this.Invoke<IHashObject>("HasMenuLimit", new HashObject(new string[]{"AFunctionNo"}, new object[]{AFunctionNo}), onSuccess);
        }
        /// <summary>
        /// 获取菜单单击事件
        /// </summary>
        /// <param name="functionNo">菜单编号</param>
        /// <returns>成功时返回具体的类名,如果无关联任何事件时则返回Null,失败时返回空值.</returns>
        public void GetMenuOnClick(int functionNo, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The string result, including the null case described above, is passed to onSuccess
            // as received; the proxy does not turn null or empty into anything else.
            this.Invoke<string>("GetMenuOnClick", new HashObject(new string[]{"functionNo"}, new object[]{functionNo}), onSuccess);
        }
        /// <summary>
        /// 设置当前功能
        /// </summary>
        public void SetCurrentFunc(int functionno, WebServiceSucceedEventHandler onSuccess)
        {
            // The non-generic Invoke carries no result, so onSuccess receives no value.
            this.Invoke("SetCurrentFunc", new HashObject(new string[]{"functionno"}, new object[]{functionno}), onSuccess);
        }
        /// <summary>
        /// 登记登录系统的ip及机子名
        /// </summary>
        /// <param name="model">功能模块号</param>
        public void InsertEventLog(string model, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("InsertEventLog", new HashObject(new string[]{"model"}, new object[]{model}), onSuccess);
        }
        /// <summary>
        /// 获取车间单据类型
        /// </summary>
        public void GetWorkShopApplictionType(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetWorkShopApplictionType", new HashObject(), onSuccess);
        }
        /// <summary>
        /// 获取车间单据类型
        /// </summary>
        public IList GetWorkShopApplictionType()
        {
            return this.Invoke<IList>("GetWorkShopApplictionType", new HashObject());
        }
        public void GetDistributingGroups(string cmode, string lmode, string fullname, string typeid, int groupid, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Five values are sent, four strings and an int group id, under keys that repeat the
            // parameter names; their order in the names and values arrays must stay matched.
            this.Invoke<IList>("GetDistributingGroups", new HashObject(new string[]{"cmode", "lmode", "fullname", "typeid", "groupid"}, new object[]{cmode, lmode, fullname, typeid, groupid}), onSuccess);
        }
        public IList GetDistributingGroups(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            return this.Invoke<IList>("GetDistributingGroups", new HashObject(new string[]{"cmode", "lmode", "fullname", "typeid", "groupid"}, new object[]{cmode, lmode, fullname, typeid, groupid}));
        }
        public void BaseIsExists(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("BaseIsExists", new HashObject(), onSuccess);
        }
        public bool BaseIsExists()
        {
            // No arguments are sent; the service's bool is returned as is.
            return this.Invoke<bool>("BaseIsExists", new HashObject());
        }
        public void GetDalteLinAutoLogonConfig(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The configuration comes back as an IHashObject whose keys are set by the service,
            // not by this proxy.
            this.Invoke<IHashObject>("GetDalteLinAutoLogonConfig", new HashObject(), onSuccess);
        }
        public IHashObject GetDalteLinAutoLogonConfig()
        {
            return this.Invoke<IHashObject>("GetDalteLinAutoLogonConfig", new HashObject());
        }
        /// <summary>
        /// 判断固定资产是否有进入工作日期
        /// </summary>
        public void HaveFixedAssetInputWorkTime(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("HaveFixedAssetInputWorkTime", new HashObject(), onSuccess);
        }
        /// <summary>
        /// 判断固定资产是否有进入工作日期
        /// </summary>
        public bool HaveFixedAssetInputWorkTime()
        {
            // Synchronous form: the bool from the service is the return value.
            return this.Invoke<bool>("HaveFixedAssetInputWorkTime", new HashObject());
        }
    }
}
