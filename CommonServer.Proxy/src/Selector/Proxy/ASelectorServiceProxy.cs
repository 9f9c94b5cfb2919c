/*
 * Calls the remote service at "CommonServer/CommonServer.Selector.ASelectorService.ajax", which is
 * passed to the PageServiceProxy base by the constructor. Each method packs its arguments into a
 * HashObject, pairing a name array with a value array, and passes that to the base Invoke along
 * with the remote method name. Methods with an onSuccess handler deliver the typed result through
 * that callback. The overloads without it return the result of Invoke directly.
 */
namespace CommonServer.Selector.Proxy {
	using System;
	using System.Collections;
	using Carpa.Collections;
	using Carpa.Net;
	
	/// <summary>
	/// ASelector(存货分类、科目参照、客商分类)
	/// </summary>
	public class ASelectorServiceProxy : PageServiceProxy {
	
		/// <summary>
		/// 构造函数
		/// </summary>
		public ASelectorServiceProxy() : base("CommonServer/CommonServer.Selector.ASelectorService.ajax") { }
	
		/// <summary>
		/// 检验当前存货分类编码能否修改
		/// </summary>
		public void CheckSysCon(System.Int32 conId, WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
			// The key array and the value array pair up by position, so "conId" is the name the
			// remote CheckSysCon receives; renaming the string changes what the service reads.
			this.Invoke<System.Boolean>("CheckSysCon", new HashObject(new string[]{"conId"}, new object[]{conId}), onSuccess, null);
		}
	
		/// <summary>
		/// 检验当前存货分类编码能否修改
		/// </summary>
		public System.Boolean CheckSysCon(System.Int32 conId) {
			// Builds the same request as the callback overload, but the Boolean comes back as the
			// return value of Invoke instead of through onSuccess.
			return this.Invoke<System.Boolean>("CheckSysCon", new HashObject(new string[]{"conId"}, new object[]{conId}));
		}
	
		/// <summary>
		/// 获取菜单权限
		/// </summary>
		public void GetLimit(System.Int32 functionId, WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
			this.Invoke<System.Boolean>("GetLimit", new HashObject(new string[]{"functionId"}, new object[]{functionId}), onSuccess, null);
		}
	
		/// <summary>
		/// 获取菜单权限
		/// </summary>
		public System.Boolean GetLimit(System.Int32 functionId) {
			return this.Invoke<System.Boolean>("GetLimit", new HashObject(new string[]{"functionId"}, new object[]{functionId}));
		}
	
		/// <summary>
		/// 匹配A类参数
		/// </summary>
		public void MatchAType(System.Int32 operateMode, System.String filter, System.String assistantFlag, System.Boolean includeClass, System.Boolean enabledRights, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// Five names map to five values in the same order, so adding a parameter means
			// extending both arrays together to keep each name beside its value.
			this.Invoke<IHashObject>("MatchAType", new HashObject(new string[]{"operateMode", "filter", "assistantFlag", "includeClass", "enabledRights"}, new object[]{operateMode, filter, assistantFlag, includeClass, enabledRights}), onSuccess, null);
		}
	
		/// <summary>
		/// 匹配A类参数
		/// </summary>
		public IHashObject MatchAType(System.Int32 operateMode, System.String filter, System.String assistantFlag, System.Boolean includeClass, System.Boolean enabledRights) {
			return this.Invoke<IHashObject>("MatchAType", new HashObject(new string[]{"operateMode", "filter", "assistantFlag", "includeClass", "enabledRights"}, new object[]{operateMode, filter, assistantFlag, includeClass, enabledRights}));
		}
	
		/// <summary>
		/// 校验是否拥有修改父节点权限
		/// </summary>
		public void CheckParent(System.String typeid, WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
			// CheckParent, GetTree, GetAllTree, SetCommonAtype, GetStapleTree and CheckIsAdd have
			// only this callback form in this class, so callers must wait for onSuccess rather
			// than a return value.
			this.Invoke<System.Boolean>("CheckParent", new HashObject(new string[]{"typeid"}, new object[]{typeid}), onSuccess, null);
		}
	
		/// <summary>
		/// 获取建立树的数据
		/// </summary>
		public void GetTree(IHashObject atypeParam, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// The caller's atypeParam object is sent as one value under the single key
			// "atypeParam", not spread into separate keys.
			this.Invoke<IHashObject>("GetTree", new HashObject(new string[]{"atypeParam"}, new object[]{atypeParam}), onSuccess, null);
		}
	
		/// <summary>
		/// 供供应链的参照取数据
		/// </summary>
		public void GetAllTree(IHashObject atypeParam, System.String assis, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke<IHashObject>("GetAllTree", new HashObject(new string[]{"atypeParam", "assis"}, new object[]{atypeParam, assis}), onSuccess, null);
		}
	
		/// <summary>
		/// 设置或取消常用A类
		/// </summary>
		public void SetCommonAtype(System.String atypeid, System.Int32 isDel, WebServiceSucceedEventHandler onSuccess) {
			// Uses the non-generic Invoke and handler, so onSuccess carries no typed result; isDel
			// travels as an Int32, not a Boolean.
			this.Invoke("SetCommonAtype", new HashObject(new string[]{"atypeid", "isDel"}, new object[]{atypeid, isDel}), onSuccess, null);
		}
	
		/// <summary>
		/// 供供应链的参照取数据
		/// </summary>
		public void GetStapleTree(IHashObject atypeParam, System.String assis, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// Sends the same two keys as GetAllTree; only the remote method name differs.
			this.Invoke<IHashObject>("GetStapleTree", new HashObject(new string[]{"atypeParam", "assis"}, new object[]{atypeParam, assis}), onSuccess, null);
		}
	
		/// <summary>
		/// 检验是否可以增加
		/// </summary>
		public void CheckIsAdd(System.String typeid, WebServiceSucceedEventHandler<IList> onSuccess) {
			// The result is typed as IList, unlike the other check methods here, which return a
			// Boolean.
			this.Invoke<IList>("CheckIsAdd", new HashObject(new string[]{"typeid"}, new object[]{typeid}), onSuccess, null);
		}
	
		/// <summary>
		/// 获取当前级次
		/// </summary>
		public void GetLeveal(System.String atypeid, WebServiceSucceedEventHandler<System.Int32> onSuccess) {
			// The first argument is the remote method name, so "GetLeveal" must stay spelled as
			// the service spells it.
			this.Invoke<System.Int32>("GetLeveal", new HashObject(new string[]{"atypeid"}, new object[]{atypeid}), onSuccess, null);
		}
	
		/// <summary>
		/// 获取当前级次
		/// </summary>
		public System.Int32 GetLeveal(System.String atypeid) {
			return this.Invoke<System.Int32>("GetLeveal", new HashObject(new string[]{"atypeid"}, new object[]{atypeid}));
		}
	
		/// <summary>
		/// 校验是否存货大类
		/// </summary>
		public void CheckAtypeIsStock(System.String ptypeid, WebServiceSucceedEventHandler<System.Boolean> onSuccess) {
			// The key sent is "ptypeid", taken from this parameter's name, while GetLeveal sends
			// "atypeid".
			this.Invoke<System.Boolean>("CheckAtypeIsStock", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}), onSuccess, null);
		}
	
		/// <summary>
		/// 校验是否存货大类
		/// </summary>
		public System.Boolean CheckAtypeIsStock(System.String ptypeid) {
			return this.Invoke<System.Boolean>("CheckAtypeIsStock", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}));
		}
	}
}
