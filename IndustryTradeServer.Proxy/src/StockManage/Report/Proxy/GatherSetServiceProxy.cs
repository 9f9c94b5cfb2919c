/*
 * Sends a save request to a remote service. SaveData packs its two strings into a HashObject under
 * the keys "condition" and "obj" and passes it, with the method name, to the inherited Invoke. The
 * integer result reaches the caller only through the onSuccess callback.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// 类名：GatherSetServiceProxy
    /// 描述：汇总表设置控制层
    /// </summary>
    public class GatherSetServiceProxy : PageServiceProxy
    {
        public GatherSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GatherSetService.ajax")
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：SaveData
        /// 功能描述：保存
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="obj"></param>
        /// <param name="onSuccess"></param>
        public void SaveData(String condition, String obj, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The name array and the value array are paired by position, so reordering one without
            // the other would send each value under the wrong key.
            var hashObject = new HashObject(
                new string[] { 
				  "condition",				  "obj"
                }, 
                new object[] { 
				  condition,				  obj				}
            );
            
			Invoke<int>(
                "SaveData",
	            hashObject,
                onSuccess
            );
        }
        #endregion
    }
}
