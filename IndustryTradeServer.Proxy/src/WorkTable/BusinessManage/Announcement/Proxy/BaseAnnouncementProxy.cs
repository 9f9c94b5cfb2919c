using System;
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    /// <summary>
    /// Abstract base that adds the current user's bulletin board right checks to every announcement
    /// proxy derived from it.
    /// </summary>
    public abstract class BaseAnnouncementProxy : Carpa.Net.PageServiceProxy
    {
        /// <summary>
        /// Subclasses pass their own service path, so these calls go to whichever service the
        /// subclass binds.
        /// </summary>
        protected BaseAnnouncementProxy(string servicePath)
            : base(servicePath)
        {
        }
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetMyBBSRight(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // No arguments are sent; the user comes from the server-side session.
            base.Invoke<System.Collections.IList>("GetMyBBSRight", new HashObject(), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <returns>返回值的说明： 根据操作员编号和类型ID取得权限明细设置</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetMyBBSRight()
        {
            // Blocking form of GetMyBBSRight.
            return base.Invoke<System.Collections.IList>("GetMyBBSRight",new HashObject());
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 大栏目ID</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetMyBBSRightByTypeId(int typeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The right value comes back as a string for the given top-level section id.
            base.Invoke<string>("GetMyBBSRightByTypeId",new HashObject(new String[]{"typeid"}, new Object[]{typeid}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="typeid">参数 typeid 的说明： 大栏目ID</param>
        /// <returns>返回值的说明： 取得栏目的权限值</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public string GetMyBBSRightByTypeId(int typeid)
        {
            // Blocking form of GetMyBBSRightByTypeId.
            return base.Invoke<string>("GetMyBBSRightByTypeId",new HashObject(new String[]{"typeid"}, new Object[]{typeid}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="functionNo">参数 functionNo 的说明： 权限的功能编号</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void CheckLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // functionNo is the right's function number; the bool says whether that right is in
            // effect.
            base.Invoke<bool>("CheckLimit",new HashObject(new String[]{"functionNo"}, new Object[]{functionNo}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="functionNo">参数 functionNo 的说明： 权限的功能编号</param>
        /// <returns>返回值的说明： 查看指定权限是否有效</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public bool CheckLimit(int functionNo)
        {
            // Blocking form of CheckLimit.
            return base.Invoke<bool>("CheckLimit",new HashObject(new String[]{"functionNo"}, new Object[]{functionNo}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="functionNo">参数 functionNo 的说明： 权限的功能编号</param>
        /// <param name="detailno">参数 detailno 的说明： 明细权限编号</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void CheckDetailLimit(int functionNo, int detailno, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Both functionNo and detailno are needed to identify a detail right.
            base.Invoke<bool>("CheckDetailLimit",new HashObject(new String[]{"functionNo","detailno"}, new Object[]{functionNo,detailno}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="functionNo">参数 functionNo 的说明： 权限的功能编号</param>
        /// <param name="detailno">参数 detailno 的说明： 明细权限编号</param>
        /// <returns>返回值的说明： 查看指定明细权限是否有效</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public bool CheckDetailLimit(int functionNo, int detailno)
        {
            // Blocking form of CheckDetailLimit.
            return base.Invoke<bool>("CheckDetailLimit",new HashObject(new String[]{"functionNo","detailno"}, new Object[]{functionNo,detailno}));
        }
    	
    }
}
