using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.BaseTypeInfo.Proxy {
    /// <summary>
    /// BaseSimpleTypeInfoService的代理类
    /// </summary>
    public abstract class BaseSimpleTypeInfoServiceProxy : PageServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        protected BaseSimpleTypeInfoServiceProxy(string servicePath)
            : base(servicePath) { }


        /// <summary>
        /// 获取下一个编码
        /// </summary>
        /// <param name='parTypeId'></param>
        public void GetNextUserCode(string parTypeId, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess) { base.Invoke<string>("GetNextUserCode", new Carpa.Collections.HashObject(new string[] { "parTypeId" }, parTypeId), onSuccess, null); }


        /// <summary>
        /// 保存基本信息
        /// </summary>
        /// <param name='typeid'>合同类别的ID</param>
        /// <param name='parid'>父级编码</param>
        /// <param name='usercode'>用户编码</param>
        /// <param name='fullName'>名称</param>
        /// <param name='namepy'>拼音</param>
        /// <param name='comment'>备注</param>
        /// <param name='deleted'>是否删除</param>
        /// <param name='isAdd'>新增或者修改</param>
        public void SimpleBase(string typeid, string parid, string usercode, string fullName, string namepy, string comment, bool deleted, bool isAdd, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("SimpleBase", new Carpa.Collections.HashObject(new string[] { "typeid", "parid", "usercode", "fullName", "namepy", "comment", "deleted", "isAdd" }, typeid, parid, usercode, fullName, namepy, comment, deleted, isAdd), onSuccess, null); }


        /// <summary>
        /// GetDetail
        /// </summary>
        /// <param name='cbase'></param>
        /// <param name='sztypeid'></param>
        public void GetDetail(string cbase, string sztypeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("GetDetail", new Carpa.Collections.HashObject(new string[] { "cbase", "sztypeid" }, cbase, sztypeid), onSuccess, null); }


        /// <summary>
        /// 基础资料管理权限
        /// </summary>
        /// <param name='id'></param>
        public void ManageBaseInfoRight(int id, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) { base.Invoke<bool>("ManageBaseInfoRight", new Carpa.Collections.HashObject(new string[] { "id" }, id), onSuccess, null); }

        /// <summary>
        /// 基础资料管理权限
        /// </summary>
        /// <param name='id'></param>
        public bool ManageBaseInfoRight(int id) { return base.Invoke<bool>("ManageBaseInfoRight", new Carpa.Collections.HashObject(new string[] { "id" }, id)); }


        /// <summary>
        /// GetLimit
        /// </summary>
        /// <param name='functionno'></param>
        public void GetLimit(int functionno, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) { base.Invoke<bool>("GetLimit", new Carpa.Collections.HashObject(new string[] { "functionno" }, functionno), onSuccess, null); }

        /// <summary>
        /// GetLimit
        /// </summary>
        /// <param name='functionno'></param>
        public bool GetLimit(int functionno) { return base.Invoke<bool>("GetLimit", new Carpa.Collections.HashObject(new string[] { "functionno" }, functionno)); }

        /// <summary>
        /// 获取服务器唯一码
        /// </summary>
        public void GetServerUniqueCode(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess) { base.Invoke<string>("GetServerUniqueCode", new Carpa.Collections.HashObject(), onSuccess, null); }

        /// <summary>
        /// 获取服务器唯一码
        /// </summary>
        public string GetServerUniqueCode() { return base.Invoke<string>("GetServerUniqueCode", new Carpa.Collections.HashObject()); }
    }


}
