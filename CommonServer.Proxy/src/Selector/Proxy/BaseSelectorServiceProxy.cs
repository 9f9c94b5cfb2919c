/*
 * Shared base for selector service proxies. The abstract class takes its service path from each
 * subclass and adds the calls selectors use: base-info lookup, child and path lookup for tree
 * nodes, GetLimit, system-switch reads and writes, Ptype tax rate and custom data, client-config
 * reads and writes, and a validity check. Every method packs its arguments into a HashObject whose
 * key array and value array are written in the same order, then calls the inherited Invoke with
 * the operation name. Most operations have a callback form and a returning form, but GetGridData
 * has only the callback form.
 */
using System.Collections.Generic;
using System.Collections;

using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
  public  abstract class BaseSelectorServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The constructor is protected, so only subclasses can create this class;
        /// QSelectorServiceProxy and RSelectorServiceProxy each pass their own .ajax path here.
        /// </summary>
        protected BaseSelectorServiceProxy(string servicePath)
            : base(servicePath)
        {

        }

        /// <summary>
        /// 取基础信息明细记录。
        /// </summary>
        /// <param name="baseType">类别名称:Client(往来户),Ptype(品种),Pstype(品种属性)，Wkstation(部门),Operator(操作员)</param>
        /// <param name="typeid">bid或name</param>
        public void GetBaseInfo(string baseType, string typeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            var ps = new HashObject(new string[] { "baseType", "typeid" }, new object[] { baseType, typeid });
            Invoke("GetBaseInfo", ps, onSuccess);
        }

        public IHashObject GetBaseInfo(string baseType, string typeid)
        {
            var ps = new HashObject(new string[] { "baseType", "typeid" }, new object[] { baseType, typeid });
            return Invoke<IHashObject>("GetBaseInfo", ps);
        }

        public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // No returning overload exists for grid data, so callers get the IHashObject only
            // through onSuccess.
            var ps = new HashObject(new string[] { "queryParams" }, new object[] { queryParams});
            Invoke("GetGridData", ps, onSuccess);
        }

        /// <summary>
        /// ' 取指定上级点下的下级点数据
        /// </summary>
        public void GetSonData(string parid, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            var ps = new HashObject(new string[] { "parid" }, new object[] { parid });
            // Child rows come back as a non-generic IList, so this signature does not fix the
            // element type.
            Invoke("GetSonData", ps, onSuccess);
        }

        public IList GetSonData(string parid)
        {
            var ps = new HashObject(new string[] { "parid" }, new object[] { parid });
            return Invoke<IList>("GetSonData", ps);
        }

        /// <summary>
        /// 取明细分类的全路径名, 每级节点之间用'__'分隔．
        /// </summary>
        public void GetFullPath(string parid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            var ps = new HashObject(new string[] { "parid" }, new object[] { parid });
            Invoke<string>("GetFullPath", ps, onSuccess);
        }

        public string GetFullPath(string parid)
        {
            var ps = new HashObject(new string[] { "parid" }, new object[] { parid });
            // The full path is returned as one string, and splitting it into levels is left to the
            // caller.
            return Invoke<string>("GetFullPath", ps);
        }

        public void GetLimit(int nFunction, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            var ps = new HashObject(new string[] { "nFunction" }, new object[] { nFunction });
            // nFunction is sent as a boxed int, and the reply is read as a bool.
            Invoke("GetLimit", ps, onSuccess);
        }

        public bool GetLimit(int nFunction)
        {
            var ps = new HashObject(new string[] { "nFunction" }, new object[] { nFunction });
            return Invoke<bool>("GetLimit", ps);
        }

        /// <summary>
        /// 取系统开关
        /// </summary>
        public void GetSysCon(int conId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            var ps = new HashObject(new string[] { "conId" }, new object[] { conId });
            // conId selects the switch; GetSysCon reads it as a bool, and SetSysCon writes a bool
            // under "conId" plus "value".
            Invoke<bool>("GetSysCon", ps, onSuccess);
        }

        public bool GetSysCon(int conId)
        {
            var ps = new HashObject(new string[] { "conId" }, new object[] { conId });
            return Invoke<bool>("GetSysCon", ps);
        }

        public void SetSysCon(int conId, bool value, WebServiceSucceedEventHandler onSuccess)
        {
            var ps = new HashObject(new string[] { "conId", "value" }, new object[] { conId, value });
            // The plain WebServiceSucceedEventHandler has no type argument, so onSuccess receives
            // no typed result.
            Invoke("SetSysCon", ps, onSuccess);
        }

        public void SetSysCon(int conId, bool value)
        {
            var ps = new HashObject(new string[] { "conId", "value" }, new object[] { conId, value });
            // This overload has no handler and returns void, so the caller gets no confirmation
            // value from it.
            Invoke("SetSysCon", ps);
        }

        public void GetPtypeTaxRate(string PtypeId, WebServiceSucceedEventHandler<double> onSuccess)
        {
            var ps = new HashObject(new string[] { "PtypeId" }, new object[] {PtypeId});
            // The tax rate for the given PtypeId comes back as a double.
            Invoke<double>("GetPtypeTaxRate", ps, onSuccess);
        }

        public double GetPtypeTaxRate(string PtypeId)
        {
            var ps = new HashObject(new string[] { "PtypeId" }, new object[] { PtypeId });
            return Invoke<double>("GetPtypeTaxRate", ps);
        }

        /// <summary>
        /// 获取个性定制
        /// </summary>
        public void GetPtypeCustom(string PtypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            var ps = new HashObject(new string[] { "PtypeId" }, new object[] { PtypeId });
            Invoke("GetPtypeCustom", ps, onSuccess);
        }

        public IHashObject GetPtypeCustom(string PtypeId)
        {
            var ps = new HashObject(new string[] { "PtypeId" }, new object[] { PtypeId });
            return Invoke<IHashObject>("GetPtypeCustom", ps);
        }

        public void GetClientConfig(string AItem, string ADefault, string ASection, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // ADefault is sent along with the item and section; this proxy applies no default of
            // its own.
            var ps = new HashObject(new string[] { "AItem", "ADefault", "ASection" }, new object[] { AItem, ADefault, ASection });
            Invoke<string>("GetClientConfig", ps, onSuccess);
        }

        public string GetClientConfig(string AItem, string ADefault, string ASection)
        {
            var ps = new HashObject(new string[] { "AItem", "ADefault", "ASection" }, new object[] { AItem, ADefault, ASection  });
            return Invoke<string>("GetClientConfig", ps);
        }

        public void SetClientConfig(string AItem, string AValue, string ASection, WebServiceSucceedEventHandler onSuccess)
        {
            var ps = new HashObject(new string[] { "AItem", "AValue", "ASection" }, new object[] { AItem, AValue, ASection });
            // Writing sends AValue in the position where reading sends ADefault; the item and
            // section keys are the same in both.
            Invoke("SetClientConfig", ps, onSuccess);
        }

        public void SetClientConfig(string AItem, string AValue, string ASection)
        {
            var ps = new HashObject(new string[] { "AItem", "AValue", "ASection" }, new object[] { AItem, AValue, ASection });
            Invoke("SetClientConfig", ps);
        }

        public void CheckSelectBaseValid(string AProcName, int AVchtype, string ABillDate, string ABaseType, string ATypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Five values go out, and the name and value arrays must stay index-aligned, so adding
            // a parameter means editing both arrays at the same position.
            var ps = new HashObject(new string[] { "AProcName", "AVchtype", "ABillDate", "ABaseType", "ATypeId" }, new object[] { AProcName, AVchtype, ABillDate, ABaseType, ATypeId });
            Invoke("CheckSelectBaseValid", ps, onSuccess);
        }

        public IHashObject CheckSelectBaseValid(string AProcName, int AVchtype, string ABillDate, string ABaseType, string ATypeId)
        {
            var ps = new HashObject(new string[] { "AProcName", "AVchtype", "ABillDate", "ABaseType", "ATypeId" }, new object[] { AProcName, AVchtype, ABillDate, ABaseType, ATypeId });
            // The reply is returned as an IHashObject without inspection; AVchtype is the only
            // integer among the five parameters.
            return Invoke<IHashObject>("CheckSelectBaseValid", ps);
        }

    }
}
