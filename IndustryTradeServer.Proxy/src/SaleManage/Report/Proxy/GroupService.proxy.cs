/*
 * Forwards group-setting requests to one server endpoint: each method packs its arguments into a
 * HashObject keyed by name and passes it, with the server method's name, to the inherited Invoke.
 * Every operation comes as a pair, one overload handing the result to a
 * WebServiceSucceedEventHandler callback and one returning it directly. The class holds no fields
 * of its own, so calls do not depend on one another here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy{
	/// <summary>
	/// Proxy for group settings. GetStocks, GetGroups and SetGroup take the same five keys in the
	/// same order.
	/// </summary>
	public class GroupServiceProxy : PageServiceProxy{
	
		/// <summary>
		/// The path given to the base constructor names the server class in full; every call below
		/// goes there, so it must change whenever that class is renamed or moved.
		/// </summary>
		public GroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.GroupService.ajax"){
			
		}
		/// <summary>
		/// Keys and values are paired by position in the two arrays, and groupid, an int, is boxed
		/// into the object array.
		/// </summary>
		public virtual void GetStocks(String cmode,String lmode,String fullname,String typeid,int groupid,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			this.Invoke<System.Collections.IList>("GetStocks",new HashObject(new string[]{"cmode","lmode","fullname","typeid","groupid"},new object[]{cmode,lmode,fullname,typeid,groupid}),onSuccess);
		}
		
		/// <summary>
		/// Sends the same hash as the callback form but returns the list directly instead of
		/// through onSuccess.
		/// </summary>
		public virtual IList GetStocks(String cmode,String lmode,String fullname,String typeid,int groupid){
			return this.Invoke<System.Collections.IList>("GetStocks",new HashObject(new string[]{"cmode","lmode","fullname","typeid","groupid"},new object[]{cmode,lmode,fullname,typeid,groupid}));
		}
		
		/// <summary>
		/// The payload matches GetStocks exactly; only the method name sent differs, so what each
		/// list holds is settled on the server.
		/// </summary>
		public virtual void GetGroups(String cmode,String lmode,String fullname,String typeid,int groupid,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			this.Invoke<System.Collections.IList>("GetGroups",new HashObject(new string[]{"cmode","lmode","fullname","typeid","groupid"},new object[]{cmode,lmode,fullname,typeid,groupid}),onSuccess);
		}
		
		public virtual IList GetGroups(String cmode,String lmode,String fullname,String typeid,int groupid){
			return this.Invoke<System.Collections.IList>("GetGroups",new HashObject(new string[]{"cmode","lmode","fullname","typeid","groupid"},new object[]{cmode,lmode,fullname,typeid,groupid}));
		}
		
		/// <summary>
		/// SetGroup returns an int from the server; its meaning is defined there.
		/// </summary>
		public virtual void SetGroup(String cmode,String lmode,String fullname,String typeid,int groupid,WebServiceSucceedEventHandler<int> onSuccess){
			this.Invoke<int>("SetGroup",new HashObject(new string[]{"cmode","lmode","fullname","typeid","groupid"},new object[]{cmode,lmode,fullname,typeid,groupid}),onSuccess);
		}
		
		public virtual int SetGroup(String cmode,String lmode,String fullname,String typeid,int groupid){
			return this.Invoke<int>("SetGroup",new HashObject(new string[]{"cmode","lmode","fullname","typeid","groupid"},new object[]{cmode,lmode,fullname,typeid,groupid}));
		}
		
		/// <summary>
		/// The list is sent whole under "param" together with the group id; the synchronous
		/// overload blocks until the server finishes.
		/// </summary>
		public virtual void SaveGroup(IList param,int groupid,WebServiceSucceedEventHandler onSuccess){
			// param travels as a single entry rather than being flattened into the hash, so its
			// items keep whatever layout the server reads.
			this.Invoke("SaveGroup",new HashObject(new string[]{"param","groupid"},new object[]{param,groupid}),onSuccess);
		}
		
		public virtual void SaveGroup(IList param,int groupid){
			this.Invoke("SaveGroup",new HashObject(new string[]{"param","groupid"},new object[]{param,groupid}));
		}
		
		/// <summary>
		/// An empty HashObject is still sent even though the call takes no arguments.
		/// </summary>
		public virtual void GetAllGroupConfig(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			this.Invoke<System.Collections.IList>("GetAllGroupConfig",new HashObject(),onSuccess);
		}
		
		public virtual IList GetAllGroupConfig(){
			return this.Invoke<System.Collections.IList>("GetAllGroupConfig",new HashObject());
		}
		
		/// <summary>
		/// Settings for all groups travel as one XML string in a single call.
		/// </summary>
		public virtual void SaveAllGroupConfig(String saveDataXml,WebServiceSucceedEventHandler onSuccess){
			// The XML is neither built nor checked here, so a malformed string is only found by
			// the server.
			this.Invoke("SaveAllGroupConfig",new HashObject(new string[]{"saveDataXml"},new object[]{saveDataXml}),onSuccess);
		}
		
		public virtual void SaveAllGroupConfig(String saveDataXml){
			this.Invoke("SaveAllGroupConfig",new HashObject(new string[]{"saveDataXml"},new object[]{saveDataXml}));
		}
	}
	
	
}
