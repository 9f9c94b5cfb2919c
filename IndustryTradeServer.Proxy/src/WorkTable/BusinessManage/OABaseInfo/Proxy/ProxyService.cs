/*
 * Two client proxies for office base-data services: one deletes task types, and the other adds and
 * updates software entries. Each method nests the caller-built HashObject under the single key
 * "param". It then calls the inherited Invoke with an untyped handler, so no result value reaches
 * the caller. Neither class has a direct-return overload or any state of its own.
 */
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
    public class TaskTypeServiceProxy : Carpa.Net.PageServiceProxy
    {
        public TaskTypeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.TaskTypeService.ajax")
        {
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="param">id</param>
        /// <param name="onSuccess">处理方法</param>
        public void DelTaskType(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // Whatever the caller put in param travels as one nested value, and the proxy does not
            // read or check it.
            this.Invoke("DelTaskType", new Carpa.Collections.HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }
    }





    public class MySoftWareEditServiceProxy : Carpa.Net.PageServiceProxy
    {
        public MySoftWareEditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.MySoftWareEditService.ajax")
        {
        }

        #region 添加软件
        /// <summary>
        /// 添加软件
        /// </summary>
        /// <param name="param">添加的软件和软件类型</param>
        /// <param name="onSuccess">处理方法</param>
        public void AddSoftWare(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // AddSoftWare and UpdateSoftWare send the same argument shape. Only the remote method
            // name tells the server which action to take.
            this.Invoke("AddSoftWare", new Carpa.Collections.HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="param">添加的软件和软件类型</param>
        /// <param name="onSuccess">处理方法</param>
        public void UpdateSoftWare(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // The untyped handler means the caller learns only that the update call succeeded, not
            // any returned data.
            this.Invoke("UpdateSoftWare", new Carpa.Collections.HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }
        #endregion
    }
}
