/*
 * Client for a remote custom-settings service. One call reads a list for an integer basicType, and
 * three calls save an IHashObject of settings under different remote method names. One more looks
 * up an IHashObject for a vchtype string and a DataType number. Each method wraps its arguments in
 * a HashObject under fixed keys and sends it through the inherited Invoke. Results, where there
 * are any, come back only through the onSuccess callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;

/*
 * 代码由UI框架MVP-Matrix工具生成
*/
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 类名：SetCustomBasicServiceProxy
    /// 描述：自定义基础设置控制层。
    /// </summary>
    public class SetCustomBasicServiceProxy : PageServiceProxy
    {
        public SetCustomBasicServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SetCustomBasicService.ajax")
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：ReadBasicFields
        /// 功能描述：读取自定义条件字段信息
        /// </summary>
        /// <param name="basicType"></param>
        /// <param name="onSuccess"></param>
        public void ReadBasicFields(int basicType, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // basicType is boxed into the object array and sent under the key "basicType"; the
            // result is an untyped IList.
            var hashObject = new HashObject(
                new string[] { 
				  "basicType"
                }, 
                new object[] { 
				  basicType				}
            );
            
			Invoke<IList>(
                "ReadBasicFields",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：SaveVchType
        /// 功能描述：保存设置条件，如：属性1，属性2。。。
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
        public void SaveVchType(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // The caller's IHashObject is nested as one value under the key "param" and is not
            // merged into the outer HashObject, so its own keys stay inside it.
            var hashObject = new HashObject(
                new string[] { 
				  "param"
                }, 
                new object[] { 
				  param				}
            );
            
			// Non-generic Invoke with a plain WebServiceSucceedEventHandler, so no typed result
			// reaches the callback.
			Invoke(
                "SaveVchType",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：SaveAllVchtype
        /// 功能描述：保存用户设置条件
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
        public void SaveAllVchtype(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // Same wrapping as SaveVchType. Only the method name "SaveAllVchtype" differs, so the
            // two must not be swapped.
            var hashObject = new HashObject(
                new string[] { 
				  "param"
                }, 
                new object[] { 
				  param				}
            );
            
			Invoke(
                "SaveAllVchtype",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：SaveOtherVchtype
        /// 功能描述：保存“应收应付明细帐表”设置条件
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
        public void SaveOtherVchtype(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // Third save call with the identical "param" wrapping; the method name alone
            // distinguishes the request.
            var hashObject = new HashObject(
                new string[] { 
				  "param"
                }, 
                new object[] { 
				  param				}
            );
            
			Invoke(
                "SaveOtherVchtype",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：OtherFormulaExist
        /// 功能描述：读取“应收应付明细帐表”设置条件
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="DataType"></param>
        /// <param name="onSuccess"></param>
        public void OtherFormulaExist(string vchtype, int DataType, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends the string and the int under "vchtype" and "DataType"; the key casing follows
            // the parameter names exactly.
            var hashObject = new HashObject(
                new string[] { 
				  "vchtype",				  "DataType"
                }, 
                new object[] { 
				  vchtype,				  DataType				}
            );
            
			Invoke<IHashObject>(
                "OtherFormulaExist",
	            hashObject,
                onSuccess
            );
        }
        #endregion
    }
}
