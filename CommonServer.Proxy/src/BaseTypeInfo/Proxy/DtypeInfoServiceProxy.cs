using System.Collections;
using System.Collections.Generic;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.BaseTypeInfo.Proxy {
    /// <summary>
    /// DtypeInfoService的代理类
    /// </summary>
    public class DtypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        public DtypeInfoServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.DtypeInfoService.ajax") { }


        /// <summary>
        /// SaveDepartment
        /// </summary>
        /// <param name='procParam'></param>
        /// <param name='isAdd'></param>
        public void SaveDepartment(System.Collections.IList procParam, bool isAdd, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("SaveDepartment", new Carpa.Collections.HashObject(new string[] { "procParam", "isAdd" }, procParam, isAdd), onSuccess, null); }


        /// <summary>
        /// GetDtypeInfo
        /// </summary>
        /// <param name='dtypeid'></param>
        public void GetDtypeInfo(string dtypeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("GetDtypeInfo", new Carpa.Collections.HashObject(new string[] { "dtypeid" }, dtypeid), onSuccess, null); }

        /// <summary>
        /// GetDtypeInfo
        /// </summary>
        /// <param name='dtypeid'></param>
        public Carpa.Collections.IHashObject GetDtypeInfo(string dtypeid) { return base.Invoke<Carpa.Collections.IHashObject>("GetDtypeInfo", new Carpa.Collections.HashObject(new string[] { "dtypeid" }, dtypeid)); }
    }


}
