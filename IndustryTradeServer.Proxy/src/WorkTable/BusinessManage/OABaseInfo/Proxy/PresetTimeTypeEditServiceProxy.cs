/*
 * Stubs for adding and updating a time classification on a remote service, each wrapping the
 * caller's IHashObject under a single key.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
    public class PresetTimeTypeEditServiceProxy : PageServiceProxy
    {
        public PresetTimeTypeEditServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.PresetTimeTypeEditService.ajax") { }

        #region 增加时间分类
        public void AddTimeType(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            string st = "AddTimeType";
            // The caller's param map is nested inside the request map under the key param rather
            // than merged into it, and UpdateTimeType below does the same.
            string[] sn = { "param" };
            object[] sv = { param };
            Invoke(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 修改时间分类
        public void UpdateTimeType(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            string st = "UpdateTimeType";
            string[] sn = { "param" };
            object[] sv = { param };
            Invoke(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion
    }
}
