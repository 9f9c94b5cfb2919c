using System;
using Carpa.Net;
using Carpa.Collections;

using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    /// <summary>
    /// Derives from FAManageServiceProxy instead of PageServiceProxy, so it inherits whatever
    /// shared calls that base adds.
    /// </summary>
    public class AtypePrintServiceProxy : FAManageServiceProxy
    {
        public AtypePrintServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.AtypePrintService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="atypeid">参数 atypeid 的说明： 科目ID</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void LoadATypeConfigData(string atypeid, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // atypeid is sent as a string even where other proxies use int ids.
            base.Invoke<Carpa.Collections.IHashObject>("LoadATypeConfigData",new HashObject(new String[]{"atypeid"}, new Object[]{atypeid}), onSuccess, null);
        }
        
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 从前台写入的数据，格式如下：
        /// param=
        /// {
        ///     atype={内容参见ATYPE},
        ///     atypeprint={内容参见ATYPEPRINT},
        ///     atypecomtypes={内容参见ATYPECOMTYPES},
        ///     atypecoms={内容参见ATYPECOMS},
        ///     columns={内容参见SYS_PARAMCOLUMN},
        ///     sections={内容参见报表的 IList_Object_Hash},
        ///     detailcolumns={内容参见REPORTDETAIL}  
        /// }
        /// </param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void WriteData(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The whole param hash is nested under one "param" key, so its inner keys (atype,
            // atypeprint, columns, and so on) are read by the server, not by this proxy.
            base.Invoke<int>("WriteData",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
        
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 科目的ID</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void ReadyATypeConfigData(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Despite the name, param is a hash; the caller must put the account id inside it.
            base.Invoke<Carpa.Collections.IHashObject>("ReadyATypeConfigData",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 科目的ID</param>
        /// <returns>返回值的说明： 科目的全路径</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public Carpa.Collections.IHashObject ReadyATypeConfigData(Carpa.Collections.IHashObject param)
        {
            // Blocking form of ReadyATypeConfigData.
            return base.Invoke<Carpa.Collections.IHashObject>("ReadyATypeConfigData",new HashObject(new String[]{"param"}, new Object[]{param}));
        }
        
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AtypeId">参数 AtypeId 的说明： 科目ID</param>
        /// <param name="ASepator">参数 ASepator 的说明： 分隔符</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetAtypeFullPath(string AtypeId, string ASepator, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // ASepator is the text placed between path levels; the key keeps this spelling and
            // must match the server.
            base.Invoke<string>("GetAtypeFullPath",new HashObject(new String[]{"AtypeId","ASepator"}, new Object[]{AtypeId,ASepator}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AtypeId">参数 AtypeId 的说明： 科目ID</param>
        /// <param name="ASepator">参数 ASepator 的说明： 分隔符</param>
        /// <returns>返回值的说明： 科目的全路径</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public string GetAtypeFullPath(string AtypeId, string ASepator)
        {
            // Blocking form; it returns the joined path string.
            return base.Invoke<string>("GetAtypeFullPath",new HashObject(new String[]{"AtypeId","ASepator"}, new Object[]{AtypeId,ASepator}));
        }
    	
    }
}
