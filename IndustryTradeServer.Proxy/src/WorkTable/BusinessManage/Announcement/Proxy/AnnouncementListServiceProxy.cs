using System;
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;



namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    /// <summary>
    /// Announcement list proxy; the right checks come from BaseAnnouncementProxy.
    /// </summary>
    public class AnnouncementListServiceProxy : BaseAnnouncementProxy
    {
        /// <summary>
        /// The service path it passes means the inherited right checks also run against this list
        /// service.
        /// </summary>
        public AnnouncementListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementListService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetAnnouncementTypeList(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // No arguments; the type list is returned.
            base.Invoke<System.Collections.IList>("GetAnnouncementTypeList", new HashObject(), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <returns>返回值的说明： 取得类型列表</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetAnnouncementTypeList()
        {
            // Blocking form of GetAnnouncementTypeList.
            return base.Invoke<System.Collections.IList>("GetAnnouncementTypeList",new HashObject());
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetAnnouncementTypeName(int typeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Looks up a single type name by its id.
            base.Invoke<string>("GetAnnouncementTypeName",new HashObject(new String[]{"typeid"}, new Object[]{typeid}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <returns>返回值的说明： 根据类型ID取得类型名字</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public string GetAnnouncementTypeName(int typeid)
        {
            // Blocking form of GetAnnouncementTypeName.
            return base.Invoke<string>("GetAnnouncementTypeName",new HashObject(new String[]{"typeid"}, new Object[]{typeid}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetAnnouncementListByType(int typeid, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Lists the posts of one type with no count limit, unlike GetAnnouncementList.
            base.Invoke<System.Collections.IList>("GetAnnouncementListByType",new HashObject(new String[]{"typeid"}, new Object[]{typeid}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <returns>返回值的说明： 根据类型ID取得列表</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetAnnouncementListByType(int typeid)
        {
            // Blocking form of GetAnnouncementListByType.
            return base.Invoke<System.Collections.IList>("GetAnnouncementListByType",new HashObject(new String[]{"typeid"}, new Object[]{typeid}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <param name="count">参数 count 的说明： 返回记录集数量</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetAnnouncementList(int typeid, int count, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // count caps how many records come back for the type.
            base.Invoke<System.Collections.IList>("GetAnnouncementList",new HashObject(new String[]{"typeid","count"}, new Object[]{typeid,count}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <param name="count">参数 count 的说明： 返回记录集的数量</param>
        /// <returns>返回值的说明： 根据类型ID以及数量取得列表</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetAnnouncementList(int typeid, int count)
        {
            // Blocking form of GetAnnouncementList.
            return base.Invoke<System.Collections.IList>("GetAnnouncementList",new HashObject(new String[]{"typeid","count"}, new Object[]{typeid,count}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 
        /// typeList-大栏目数组，max-最大条数，bdate-开始时间，edate-结束时间,parentNo-贴子父帖子信息,threadsNo-查询贴子编号，缺省为-1（不限制）。
        /// </param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void QueryAnnouncement(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Per the doc comment, threadsNo defaults to -1 for no limit; the keys inside param
            // are read by name on the server.
            base.Invoke<System.Collections.IList>("QueryAnnouncement",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 
        /// typeList-大栏目数组，max-最大条数，bdate-开始时间，edate-结束时间,parentNo-贴子父帖子信息,threadsNo-查询贴子编号，缺省为-1（不限制）。
        /// </param>
        /// <returns>返回值的说明： 条件查询</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList QueryAnnouncement(Carpa.Collections.IHashObject param)
        {
            // Blocking form of QueryAnnouncement.
            return base.Invoke<System.Collections.IList>("QueryAnnouncement",new HashObject(new String[]{"param"}, new Object[]{param}));
        }
        
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： param = { "typeid",kini["typeid"],"parentno",kini["parentno"],"max",kini["max"],"bdate",kini["bdate"],"edate",kini["edate"]}</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void QueryBBSList(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Inner keys typeid, parentno, max, bdate and edate are lower-case and must match the
            // server's lookups.
            base.Invoke<System.Collections.IList>("QueryBBSList",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： param = { "typeid",kini["typeid"],"parentno",kini["parentno"],"max",kini["max"],"bdate",kini["bdate"],"edate",kini["edate"]}</param>
        /// <returns>返回值的说明： 通用查询，可查询所有帖子</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList QueryBBSList(Carpa.Collections.IHashObject param)
        {
            // Blocking form of QueryBBSList.
            return base.Invoke<System.Collections.IList>("QueryBBSList",new HashObject(new String[]{"param"}, new Object[]{param}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="stats">参数 stats 的说明： 值为真，暂停接收新帖，并且在设为假后将在定义的时间后自动设为真</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void SetSysCon(bool stats, WebServiceSucceedEventHandler onSuccess)
        {
            // Per the doc comment, true pauses new posts, and once set to false the server turns
            // it back to true after a set time.
            base.Invoke("SetSysCon",new HashObject(new String[]{"stats"}, new Object[]{stats}), onSuccess, null);
        }
    	
    }
}
