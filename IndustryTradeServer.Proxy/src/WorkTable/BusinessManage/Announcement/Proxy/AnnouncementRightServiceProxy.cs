using System;
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;



namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    /// <summary>
    /// Proxy for bulletin board user, group and right administration.
    /// </summary>
    public class AnnouncementRightServiceProxy : Carpa.Net.PageServiceProxy
    {
        public AnnouncementRightServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementRightService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetLeftTree(WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // No arguments; the tree comes back as a hash.
            base.Invoke<Carpa.Collections.IHashObject>("GetLeftTree", new HashObject(), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型</param>
        /// <param name="fullName">参数 fullName 的说明： 名字</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void DeleteUser(string typeid, string fullName, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // typeid and fullName are both sent as strings; the server decides which node they
            // name.
            base.Invoke<Carpa.Collections.IHashObject>("DeleteUser",new HashObject(new String[]{"typeid","fullName"}, new Object[]{typeid,fullName}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 节点类型</param>
        /// <param name="fullName">参数 fullName 的说明： 选中的节点的名称</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void ClearPassword(string typeid, string fullName, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The int result comes back through onSuccess; its meaning is set by the server.
            base.Invoke<int>("ClearPassword",new HashObject(new String[]{"typeid","fullName"}, new Object[]{typeid,fullName}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 操作员ＩＤ</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void SetManager(string typeid, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Here typeid carries an operator id, as the doc comment states.
            base.Invoke<Carpa.Collections.IHashObject>("SetManager",new HashObject(new String[]{"typeid"}, new Object[]{typeid}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="name">参数 name 的说明： 名称</param>
        /// <param name="id">参数 id 的说明： groupid</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void DeleteGroup(string name, string id, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The key order here is name then id, the reverse of what DeleteUser uses.
            base.Invoke<int>("DeleteGroup",new HashObject(new String[]{"name","id"}, new Object[]{name,id}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="etypeid">参数 etypeid 的说明： 小栏目设置</param>
        /// <param name="groupid">参数 groupid 的说明： 操作员</param>
        /// <param name="lmode">参数 lmode 的说明： 模式</param>
        /// <param name="timer">参数 timer 的说明： 参数(等于-1表示不返回明细表。帖子权限时为日期)</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetBBSRight(string etypeid, int groupid, int lmode, double timer, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // timer is a double; -1 asks the server to leave out the detail table, and for post
            // rights it carries a date.
            base.Invoke<Carpa.Collections.IHashObject>("GetBBSRight",new HashObject(new String[]{"etypeid","groupid","lmode","timer"}, new Object[]{etypeid,groupid,lmode,timer}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 类型ID</param>
        /// <param name="groupid">参数 groupid 的说明： 组ID</param>
        /// <param name="detailstring">参数 detailstring 的说明： 权限列表以逗号分隔</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void SetBBSRight(int typeid, int groupid, string detailstring, WebServiceSucceedEventHandler onSuccess)
        {
            // detailstring is a comma-separated list of rights, so its items themselves must
            // contain no commas.
            base.Invoke("SetBBSRight",new HashObject(new String[]{"typeid","groupid","detailstring"}, new Object[]{typeid,groupid,detailstring}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="groupidSource">参数 groupidSource 的说明： 源权限组</param>
        /// <param name="groupidTarget">参数 groupidTarget 的说明： 目标权限组</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void CopyBBSRight(int groupidSource, int groupidTarget, WebServiceSucceedEventHandler onSuccess)
        {
            // Copies rights from groupidSource to groupidTarget; swapping the two arguments
            // reverses the copy.
            base.Invoke("CopyBBSRight",new HashObject(new String[]{"groupidSource","groupidTarget"}, new Object[]{groupidSource,groupidTarget}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="groupid">参数 groupid 的说明： 权限组</param>
        /// <param name="detailstring">参数 detailstring 的说明： 权限组的权限</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void SetGroupBBSRight(int groupid, string detailstring, WebServiceSucceedEventHandler onSuccess)
        {
            // Sets rights for a whole group, with no type id, unlike SetBBSRight.
            base.Invoke("SetGroupBBSRight",new HashObject(new String[]{"groupid","detailstring"}, new Object[]{groupid,detailstring}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="groupid">参数 groupid 的说明： 权限组</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void DeleteBBSGroup(int groupid, WebServiceSucceedEventHandler onSuccess)
        {
            // Only the group id is sent; what happens to members of the group is decided on the
            // server.
            base.Invoke("DeleteBBSGroup",new HashObject(new String[]{"groupid"}, new Object[]{groupid}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AOperatorId">参数 AOperatorId 的说明： 操作员Id</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetOperatorGroup(string AOperatorId, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The operator id is a string here, while group ids are ints.
            base.Invoke<System.Collections.IList>("GetOperatorGroup",new HashObject(new String[]{"AOperatorId"}, new Object[]{AOperatorId}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AOperatorId">参数 AOperatorId 的说明： 操作员Id</param>
        /// <param name="AGroupXml">参数 AGroupXml 的说明： 权限组xml</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void SaveOperatorRightGroup(string AOperatorId, string AGroupXml, WebServiceSucceedEventHandler onSuccess)
        {
            // AGroupXml is sent as a raw string; the caller builds the XML.
            base.Invoke("SaveOperatorRightGroup",new HashObject(new String[]{"AOperatorId","AGroupXml"}, new Object[]{AOperatorId,AGroupXml}), onSuccess, null);
        }
        
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void CheckUserCount(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Checks the licensed user count; the bool result comes back through onSuccess.
            base.Invoke<bool>("CheckUserCount", new HashObject(), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <returns>返回值的说明： 检测授权用户数</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public bool CheckUserCount()
        {
            // Blocking form of CheckUserCount.
            return base.Invoke<bool>("CheckUserCount",new HashObject());
        }
    	
    }
}
