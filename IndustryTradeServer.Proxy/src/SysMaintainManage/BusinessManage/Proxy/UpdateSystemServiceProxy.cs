/*
 * Client proxy for the UpdateSystemService endpoint that offers every call in two forms: one hands
 * the result to a callback, and one returns it directly. UpdateStoreProc, UpdateAccount and
 * ClearAutoUpdateTable each send only the dbName string. GetVersion and GetVersionNo send an empty
 * table and yield a string. ClearAutoUpdateTable uses the non-generic Invoke, so it is the only
 * call here without a typed result.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class UpdateSystemServiceProxy : PageServiceProxy
    {
        public UpdateSystemServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.UpdateSystemService.ajax")
        {
            
        }
        /// <summary>
        /// 删除系统过程
        /// </summary>
        public void UpdateStoreProc(string dbName, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The string reply goes to onSuccess, and the returning overload below sends the
            // identical "dbName" table and yields the same type.
            Invoke<string>("UpdateStoreProc", new HashObject(new string[]{"dbName"},new object[]{dbName}),onSuccess);
        }
        /// <summary>
        /// 删除系统过程
        /// </summary>
        public string UpdateStoreProc(string dbName)
        {
            return Invoke<string>("UpdateStoreProc", new HashObject(new string[]{"dbName"},new object[]{dbName}));
        }
        /// <summary>
        /// 得到产生工资账户方法
        /// </summary>
        public void UpdateAccount(string dbName, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Sends the same one-key "dbName" table as UpdateStoreProc; only the remote method
            // name differs.
            Invoke<string>("UpdateAccount", new HashObject(new string[]{"dbName"},new object[]{dbName}),onSuccess);
        }
        /// <summary>
        /// 得到产生工资账户方法
        /// </summary>
        public string UpdateAccount(string dbName)
        {
            return Invoke<string>("UpdateAccount", new HashObject(new string[]{"dbName"},new object[]{dbName}));
        }
        public void ClearAutoUpdateTable(string dbName, WebServiceSucceedEventHandler onSuccess)
        {
            // Both overloads use the non-generic Invoke, so neither yields a value; the second
            // form just returns once Invoke does.
            Invoke("ClearAutoUpdateTable", new HashObject(new string[]{"dbName"},new object[]{dbName}),onSuccess);
        }
        public void ClearAutoUpdateTable(string dbName)
        {
            Invoke("ClearAutoUpdateTable", new HashObject(new string[]{"dbName"},new object[]{dbName}));
        }
        /// <summary>
        /// 得到数据库版本
        /// </summary>
        public void GetVersion(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // An empty HashObject means no arguments are sent, and the reply comes back as a
            // string.
            Invoke<string>("GetVersion", new HashObject(),onSuccess);
        }
        /// <summary>
        /// 得到数据库版本
        /// </summary>
        public string GetVersion()
        {
            return Invoke<string>("GetVersion", new HashObject());
        }
        /// <summary>
        /// 获取版本编号
        /// </summary>
        public void GetVersionNo(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Follows the same empty-argument pattern as GetVersion but calls a separate remote
            // method.
            Invoke<string>("GetVersionNo", new HashObject(),onSuccess);
        }
        /// <summary>
        /// 获取版本编号
        /// </summary>
        public string GetVersionNo()
        {
            return Invoke<string>("GetVersionNo", new HashObject());
        }
    }
    
}
