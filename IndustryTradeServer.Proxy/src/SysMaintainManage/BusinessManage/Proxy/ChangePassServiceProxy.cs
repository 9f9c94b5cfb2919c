/*
 * Sends a password change to a remote service. ChangePassword places the old and new strings in a
 * HashObject under "oldpass" and "newpass" and passes it to the inherited Invoke. The integer
 * result is delivered to the onSuccess callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;

/*
 * 代码由UI框架MVP-Matrix工具生成
*/
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class ChangePassServiceProxy : PageServiceProxy
    {
        public ChangePassServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ChangePassService.ajax")
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：ChangePassword
        /// 功能描述：修改密讄
        /// </summary>
        /// <param name="oldpass"></param>
        /// <param name="newpass"></param>
        /// <param name="onSuccess"></param>
        public void ChangePassword(String oldpass, String newpass, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Both strings are sent as given; this method does no checking of its own for null or
            // empty values.
            var hashObject = new HashObject(
                new string[] { 
				  "oldpass",				  "newpass"
                }, 
                new object[] { 
				  oldpass,				  newpass				}
            );
            
			Invoke<int>(
                "ChangePassword",
	            hashObject,
                onSuccess
            );
        }
        #endregion
    }
}
