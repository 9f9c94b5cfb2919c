/*
 * Client proxy for the cash classification service. It loads grid data, deletes a classification
 * record and resolves an account name for a cash item. Calls wrap their arguments in a HashObject
 * and go through the inherited Invoke, each in a callback form and a blocking form.
 */
using Carpa.Collections;
using Carpa.Net;
using System.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    /// <summary>
    /// 作用：现金分类表ServiceProxy类
    /// </summary>
    public class EMoneyStreamTypeServiceProxy : FAManageServiceProxy
    {
        /// <summary>
        /// All operations below are sent to EMoneyStreamTypeService.ajax through this base path.
        /// </summary>
        public EMoneyStreamTypeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.EMoneyStreamTypeService.ajax")
        {
        }
      
        /// <summary>
        /// 加载数据并进行处理
        /// </summary>
        public void LoadGridData(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // No arguments are sent; an empty HashObject is passed as the argument set.
            base.Invoke<IList>("LoadGridData", new HashObject(), onSuccess);
        }
       
        /// <summary>
        /// 加载数据并进行处理
        /// </summary>
        /// <returns></returns>
        public IList LoadGridData()
        {
            return base.Invoke<IList>("LoadGridData", new HashObject());
        }
      
        /// <summary>
        /// 删除现金分类信息
        /// </summary>
        /// <param name="hashObject"></param>
        public void DeleteEMoneyStreamTypeInfo(IHashObject hashObject, WebServiceSucceedEventHandler onSuccess)
        {
            // The record to delete goes as one nested HashObject under the key "hashObject". The
            // operation returns nothing, so the non-generic handler only signals completion.
            base.Invoke("DeleteEMoneyStreamTypeInfo", new HashObject(new string[] { "hashObject" }, new object[] { hashObject }), onSuccess);
        }
 
        /// <summary>
        /// 删除现金分类信息
        /// </summary>
        /// <param name="hashObject"></param>
        public void DeleteEMoneyStreamTypeInfo(IHashObject hashObject)
        {
            base.Invoke("DeleteEMoneyStreamTypeInfo", new HashObject(new string[] { "hashObject" }, new object[] {hashObject }));
        }

       

        /// <summary>
        /// 根据现金引用科目递归获取科目名称
        /// </summary>
        public void GetMoneyStreamAtypeName(int AMoneyId, string ADirection, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // AMoneyId and ADirection are sent as two keys. The name and value arrays must keep
            // the same order, since they are given as parallel arrays.
            base.Invoke<string>("GetMoneyStreamAtypeName", new HashObject(new string[] { "AMoneyId", "ADirection" }, new object[] { AMoneyId, ADirection }), onSuccess);
        }
       
        /// <summary>
        ///  根据现金引用科目递归获取科目名称
        /// </summary>
        public string GetMoneyStreamAtypeName(int AMoneyId, string ADirection)
        {
            return base.Invoke<string>("GetMoneyStreamAtypeName", new HashObject(new string[] { "AMoneyId", "ADirection" }, new object[] { AMoneyId, ADirection }));
        }
    }
}
