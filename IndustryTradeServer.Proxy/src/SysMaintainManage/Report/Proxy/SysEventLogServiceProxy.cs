/*
 * Wraps four remote event-log operations on one service path: delete, IsDBToPager, insert and
 * fetch. Each builds a HashObject and calls the inherited Invoke. Only IsDBToPager also has a
 * returning overload; every other call reports through its onSuccess callback.
 */
namespace IndustryTradeServer.SysMaintainManage.Report.Proxy
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// 类名:SysEventLogServiceProxy
    /// </summary>
    public class SysEventLogServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 初始化SysEventLogServiceProxy类的新实例
        /// </summary>
        public SysEventLogServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.Report.SysEventLogService.ajax")
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：DeleteEventLog
        /// 功能描述：
        /// </summary>
        /// <param name="onSuccess"></param>
        public void DeleteEventLog(WebServiceSucceedEventHandler<int> onSuccess)
        {
            // DeleteEventLog sends no arguments, so the request carries an empty HashObject and
            // the int result goes to onSuccess.
            var hashObject = new HashObject(
            );
            
            Invoke<int>(
                "DeleteEventLog",
                hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：IsDBToPager
        /// 功能描述：
        /// </summary>
        /// <param name="onSuccess"></param>
        public void IsDBToPager(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            var hashObject = new HashObject(
            );
            
            Invoke<bool>(
                "IsDBToPager",
                hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：IsDBToPager
        /// 功能描述：
        /// </summary>
        public bool IsDBToPager()
        {
            // Returning form of IsDBToPager: the same empty argument set, with the bool handed
            // back directly.
            var hashObject = new HashObject(
            );
            
            return Invoke<bool>("IsDBToPager", hashObject);
        }
		
        /// <summary>
        /// 方法：InsertEventLog
        /// 功能描述：
        /// </summary>
        /// <param name="model"></param>
        /// <param name="onSuccess"></param>
        public void InsertEventLog(string model, WebServiceSucceedEventHandler onSuccess)
        {
            // InsertEventLog sends the model string under the key "model". The plain handler means
            // no typed result comes back.
            var hashObject = new HashObject(
                new string[] { 
				  "model"
                }, 
                new object[] { 
				  model				}
            );
            
            Invoke(
                "InsertEventLog",
                hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetAllLog
        /// 功能描述：
        /// </summary>
        /// <param name="hashObject"></param>
        /// <param name="onSuccess"></param>
        public void GetAllLog(IHashObject hashObject, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The wrapper is named hashObject1 because C# will not let a local reuse the parameter
            // name hashObject. The caller's object is nested whole under the key "hashObject".
            var hashObject1 = new HashObject(
                new string[] { 
				  "hashObject"
                }, 
                new object[] { 
				  hashObject				}
            );
            
            // Sends hashObject1, the wrapper, not the caller's object itself.
            Invoke<IList>(
                "GetAllLog",
                hashObject1,
                onSuccess
            );
        }
        #endregion
    }
}
