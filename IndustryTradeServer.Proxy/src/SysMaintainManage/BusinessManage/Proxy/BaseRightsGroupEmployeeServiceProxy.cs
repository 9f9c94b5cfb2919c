/*
 * Client proxy for the BaseRightsGroupEmployeeService endpoint. Its one call sends a mode
 * character and two id strings to the endpoint and reports an int result to a callback.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class BaseRightsGroupEmployeeServiceProxy : PageServiceProxy
    {
        public BaseRightsGroupEmployeeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BaseRightsGroupEmployeeService.ajax")
        {
            
        }
        /// <summary>
        /// 保存权限组的职员信息
        /// </summary>
        /// <param name="cMode">0表示职员权限组到基础权限组，1表示基础权限组到职员权限组</param>
        /// <param name="etypeid">职员ID</param>
        /// <param name="selectGroupId">权限组ID</param>
        public void SetEmployeeToBaseGroup(char cMode, string etypeid, string selectGroupId, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Keys and values must stay in the same order: cMode, etypeid, selectGroupId. cMode is
            // a char boxed into the object array, and onSuccess receives an int.
            Invoke<int>("SetEmployeeToBaseGroup", new HashObject(new string[]{"cMode","etypeid","selectGroupId"},new object[]{cMode,etypeid,selectGroupId}),onSuccess);
        }
    }
}
