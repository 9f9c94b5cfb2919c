/*
 * Extends BillParentServiceProxy with a template lookup and a build-data load. GetTemplateList
 * sends seven values: bill type, bill data as a string, two ktype ids, a quantity and two ints. It
 * receives a dictionary either through a callback or as the return value. LoadBuildData sends
 * three ints and delivers a dictionary to its callback.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    /// <summary>
    /// 组装拆卸单 服务代理
    /// </summary>
    public class BillBuildSplitServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillBuildSplitServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillBuildSplitService.ajax") { }

        /// <summary>
        /// 获取模板列表
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="billData">原单据数据</param>
        /// <returns>数据字典</returns>
        public void GetTemplateList(
           
            int vchtype,        
            string billData,        
            string ktypeId,        
            string ktypeId2,        
            double AQty,        
            int tempId,        
            int typeId,
        
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // Seven keys are paired by position with seven values. AQty is the only double, and
            // ktypeId and ktypeId2 are separate strings.
            base.Invoke<Carpa.Collections.IHashObject>("GetTemplateList", new HashObject(new string[] { "vchtype", "billData", "ktypeId", "ktypeId2", "AQty", "tempId", "typeId" }, vchtype, billData, ktypeId, ktypeId2, AQty, tempId, typeId), onSuccess, null);
        }

        /// <summary>
        /// 获取模板列表
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="billData">原单据数据</param>
        /// <returns>数据字典</returns>
        public Carpa.Collections.IHashObject GetTemplateList(
           int vchtype,        
            string billData,        
            string ktypeId,        
            string ktypeId2,        
            double AQty,        
            int tempId,        
            int typeId
        ) {
            // Sends the same seven keys as the callback form, but returns the dictionary directly.
            return base.Invoke<Carpa.Collections.IHashObject>("GetTemplateList", new HashObject(new string[] { "vchtype", "billData", "ktypeId", "ktypeId2", "AQty", "tempId", "typeId" }, vchtype, billData, ktypeId, ktypeId2, AQty, tempId, typeId));
        }


        /// <summary>
        /// LoadBuildData
        /// </summary>
        /// <param name="sourcevchvode"></param>
        /// <param name="sourcevchtype"></param>
        /// <param name="dvchtype"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void LoadBuildData(
           
            int sourcevchvode,        
            int sourcevchtype,        
            int dvchtype,
        
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // The key is spelled "sourcevchvode", exactly like the parameter, so that is the name
            // the server receives. The result is a dictionary.
            base.Invoke<Carpa.Collections.IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype", "dvchtype" }, sourcevchvode, sourcevchtype, dvchtype), onSuccess, null);
        }



    }

}
