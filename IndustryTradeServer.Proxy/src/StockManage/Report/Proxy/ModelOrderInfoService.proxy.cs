/*
 * Client proxy for the model order info service, built on the detail-report base proxy. Every
 * operation comes as a pair of overloads. One takes a WebServiceSucceedEventHandler and returns
 * nothing; the other returns the result of Invoke directly, or just returns in the case of
 * IncVchNumber. Each call packs its arguments into a HashObject whose key array and value array
 * are matched by position. It then sends that HashObject to the inherited Invoke with the
 * operation name; parameterless operations send an empty HashObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy{
	public class ModelOrderInfoServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy{
	
		public ModelOrderInfoServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.ModelOrderInfoService.ajax"){
			
		}
		public virtual void GetSettleBtype(String btypeId,WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess){
			// The key is spelled btypeId here, while GetBtypeOtherCode uses btypeid. The key
			// strings, not the C# parameter names, go into the payload, so each must stay exactly
			// as written.
			this.Invoke<Carpa.Collections.IHashObject>("GetSettleBtype",new HashObject(new string[]{"btypeId"},new object[]{btypeId}),onSuccess);
		}
		
		public virtual IHashObject GetSettleBtype(String btypeId){
			return this.Invoke<Carpa.Collections.IHashObject>("GetSettleBtype",new HashObject(new string[]{"btypeId"},new object[]{btypeId}));
		}
		
		public virtual void GetBtypeOtherCode(String btypeid,String ptypeid,WebServiceSucceedEventHandler<String> onSuccess){
			// Two keys, btypeid and ptypeid, are paired with their values by array position, so
			// reordering one array without the other would swap the arguments.
			this.Invoke<String>("GetBtypeOtherCode",new HashObject(new string[]{"btypeid","ptypeid"},new object[]{btypeid,ptypeid}),onSuccess);
		}
		
		public virtual string GetBtypeOtherCode(String btypeid,String ptypeid){
			return this.Invoke<String>("GetBtypeOtherCode",new HashObject(new string[]{"btypeid","ptypeid"},new object[]{btypeid,ptypeid}));
		}
		
		public virtual void CheckBtype(String xml,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			// The xml argument is sent as a single string value, and the reply arrives as an
			// untyped IList.
			this.Invoke<System.Collections.IList>("CheckBtype",new HashObject(new string[]{"xml"},new object[]{xml}),onSuccess);
		}
		
		public virtual IList CheckBtype(String xml){
			return this.Invoke<System.Collections.IList>("CheckBtype",new HashObject(new string[]{"xml"},new object[]{xml}));
		}
		
		public virtual void GetDetailGrid(Carpa.Collections.IHashObject Param,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			// Param is nested whole under the single key Param, so the request carries a
			// HashObject inside a HashObject.
			this.Invoke<System.Collections.IList>("GetDetailGrid",new HashObject(new string[]{"Param"},new object[]{Param}),onSuccess);
		}
		
		public virtual IList GetDetailGrid(Carpa.Collections.IHashObject Param){
			return this.Invoke<System.Collections.IList>("GetDetailGrid",new HashObject(new string[]{"Param"},new object[]{Param}));
		}
		
		public virtual void GetBillNumber(int vchtype,WebServiceSucceedEventHandler<String> onSuccess){
			// vchtype is boxed as an int in the object array, and the number comes back typed as a
			// String, not an int.
			this.Invoke<String>("GetBillNumber",new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
		}
		
		public virtual string GetBillNumber(int vchtype){
			return this.Invoke<String>("GetBillNumber",new HashObject(new string[]{"vchtype"},new object[]{vchtype}));
		}
		
		public virtual void IncVchNumber(int vchtype,String datetime,WebServiceSucceedEventHandler onSuccess){
			// Uses the non-generic Invoke and handler, so the callback carries no typed result;
			// datetime is sent as a String, not a DateTime.
			this.Invoke("IncVchNumber",new HashObject(new string[]{"vchtype","datetime"},new object[]{vchtype,datetime}),onSuccess);
		}
		
		public virtual void IncVchNumber(int vchtype,String datetime){
			// Sends the same request as the callback overload but gives the caller no value back.
			this.Invoke("IncVchNumber",new HashObject(new string[]{"vchtype","datetime"},new object[]{vchtype,datetime}));
		}
		
		public virtual void GetCurrentUserDept(WebServiceSucceedEventHandler<String> onSuccess){
			// An empty HashObject stands for "no arguments", as in the other parameterless calls
			// here.
			this.Invoke<String>("GetCurrentUserDept",new HashObject(),onSuccess);
		}
		
		public virtual string GetCurrentUserDept(){
			return this.Invoke<String>("GetCurrentUserDept",new HashObject());
		}
		
		public virtual void GetSysValue(WebServiceSucceedEventHandler<Double> onSuccess){
			// The generic Invoke reads the reply as a Double.
			this.Invoke<Double>("GetSysValue",new HashObject(),onSuccess);
		}
		
		public virtual Double GetSysValue(){
			return this.Invoke<Double>("GetSysValue",new HashObject());
		}
		
		public virtual void GetUserDefine(String ptypeid,WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess){
			this.Invoke<Carpa.Collections.IHashObject>("GetUserDefine",new HashObject(new string[]{"ptypeid"},new object[]{ptypeid}),onSuccess);
		}
		
		public virtual IHashObject GetUserDefine(String ptypeid){
			return this.Invoke<Carpa.Collections.IHashObject>("GetUserDefine",new HashObject(new string[]{"ptypeid"},new object[]{ptypeid}));
		}
		
		public virtual void GetLogonDate(WebServiceSucceedEventHandler<String> onSuccess){
			this.Invoke<String>("GetLogonDate",new HashObject(),onSuccess);
		}
		
		public virtual string GetLogonDate(){
			return this.Invoke<String>("GetLogonDate",new HashObject());
		}
		
		public virtual void IsBtypeNeedQMCheck(String btypeId,WebServiceSucceedEventHandler<int> onSuccess){
			// Despite the Is prefix, the result is typed int, not bool, so callers receive a
			// number rather than a flag.
			this.Invoke<int>("IsBtypeNeedQMCheck",new HashObject(new string[]{"btypeId"},new object[]{btypeId}),onSuccess);
		}
		
		public virtual int IsBtypeNeedQMCheck(String btypeId){
			return this.Invoke<int>("IsBtypeNeedQMCheck",new HashObject(new string[]{"btypeId"},new object[]{btypeId}));
		}
	}
	
	
}
