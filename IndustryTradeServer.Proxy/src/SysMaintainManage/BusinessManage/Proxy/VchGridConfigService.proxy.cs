/*
 * Client proxy for the voucher grid config service, built on the generic page proxy. The read
 * operations CheckHashRelation, GetBillTabConfig, IsPlugInVchtype, CanSetFormula and LoadVchConfig
 * each come as a pair: a callback overload and one that returns the result. The Update calls,
 * DeleteBasicSelect and CheckColumnBasicSelect exist only with a callback. Every call packs its
 * arguments into a HashObject built from key and value arrays paired by index. It then passes that
 * HashObject, with the operation name, to the inherited Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy{
	public class VchGridConfigServiceProxy : PageServiceProxy{
	
		public VchGridConfigServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.VchGridConfigService.ajax"){
			
		}
		public virtual void CheckHashRelation(int vchtype,WebServiceSucceedEventHandler<bool> onSuccess){
			this.Invoke<bool>("CheckHashRelation",new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
		}
		
		/// <summary>
		/// Declared as Boolean but calls Invoke&lt;bool&gt;; both names denote the same C# type, so
		/// no conversion takes place.
		/// </summary>
		public virtual Boolean CheckHashRelation(int vchtype){
			return this.Invoke<bool>("CheckHashRelation",new HashObject(new string[]{"vchtype"},new object[]{vchtype}));
		}
		
		public virtual void GetBillTabConfig(int vchtype,bool FIsPlugInVchtype,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			// The flag goes under the key FIsPlugInVchtype next to vchtype. Keys and values are
			// paired by array position, so reordering one array without the other would swap the
			// arguments.
			this.Invoke<System.Collections.IList>("GetBillTabConfig",new HashObject(new string[]{"vchtype","FIsPlugInVchtype"},new object[]{vchtype,FIsPlugInVchtype}),onSuccess);
		}
		
		public virtual IList GetBillTabConfig(int vchtype,bool FIsPlugInVchtype){
			return this.Invoke<System.Collections.IList>("GetBillTabConfig",new HashObject(new string[]{"vchtype","FIsPlugInVchtype"},new object[]{vchtype,FIsPlugInVchtype}));
		}
		
		public virtual void IsPlugInVchtype(int AVchtype,WebServiceSucceedEventHandler<bool> onSuccess){
			// The parameter and key are AVchtype here, while CheckHashRelation and
			// GetBillTabConfig use vchtype; each key string must stay exactly as written.
			this.Invoke<bool>("IsPlugInVchtype",new HashObject(new string[]{"AVchtype"},new object[]{AVchtype}),onSuccess);
		}
		
		public virtual Boolean IsPlugInVchtype(int AVchtype){
			return this.Invoke<bool>("IsPlugInVchtype",new HashObject(new string[]{"AVchtype"},new object[]{AVchtype}));
		}
		
		public virtual void CanSetFormula(int AVchtype,WebServiceSucceedEventHandler<bool> onSuccess){
			this.Invoke<bool>("CanSetFormula",new HashObject(new string[]{"AVchtype"},new object[]{AVchtype}),onSuccess);
		}
		
		public virtual Boolean CanSetFormula(int AVchtype){
			return this.Invoke<bool>("CanSetFormula",new HashObject(new string[]{"AVchtype"},new object[]{AVchtype}));
		}
		
		public virtual void LoadVchConfig(int nVchtype,int nDataArea,int nTabType,bool IsPlugInVchtype,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			// Four keys are matched by position with four values: nVchtype, nDataArea, nTabType
			// and the IsPlugInVchtype flag. That bool parameter shares its name with the
			// IsPlugInVchtype method but is only a value.
			this.Invoke<System.Collections.IList>("LoadVchConfig",new HashObject(new string[]{"nVchtype","nDataArea","nTabType","IsPlugInVchtype"},new object[]{nVchtype,nDataArea,nTabType,IsPlugInVchtype}),onSuccess);
		}
		
		public virtual IList LoadVchConfig(int nVchtype,int nDataArea,int nTabType,bool IsPlugInVchtype){
			return this.Invoke<System.Collections.IList>("LoadVchConfig",new HashObject(new string[]{"nVchtype","nDataArea","nTabType","IsPlugInVchtype"},new object[]{nVchtype,nDataArea,nTabType,IsPlugInVchtype}));
		}
		
		public virtual void UpdateTitleVisible(String vchType,String dataType,int visible,WebServiceSucceedEventHandler onSuccess){
			// Unlike the int-based reads, vchType and dataType are sent as strings while visible
			// is an int; the non-generic handler receives no result value.
			this.Invoke("UpdateTitleVisible",new HashObject(new string[]{"vchType","dataType","visible"},new object[]{vchType,dataType,visible}),onSuccess);
		}
		
		public virtual void UpdateTitleRequired(String vchType,String dataType,int required,WebServiceSucceedEventHandler onSuccess){
			// Has the same shape as UpdateTitleVisible, with the int sent under the key required
			// instead of visible.
			this.Invoke("UpdateTitleRequired",new HashObject(new string[]{"vchType","dataType","required"},new object[]{vchType,dataType,required}),onSuccess);
		}
		
		public virtual void UpdateFildVisible(String vchType,String cmXwcolumnNo,int visible,int nDataArea,WebServiceSucceedEventHandler onSuccess){
			// The keys keep the Fild and cmXwcolumnNo spellings. Here cmXwcolumnNo starts with a
			// lower-case c, while UpdatePlugInFieldName and UpdateFildName send CMXwColumnNo.
			this.Invoke("UpdateFildVisible",new HashObject(new string[]{"vchType","cmXwcolumnNo","visible","nDataArea"},new object[]{vchType,cmXwcolumnNo,visible,nDataArea}),onSuccess);
		}
		
		public virtual void UpdateSameFieldVisible(IList param,int nDataArea,WebServiceSucceedEventHandler onSuccess){
			// The whole IList is sent as one value under the key param, alongside nDataArea.
			this.Invoke("UpdateSameFieldVisible",new HashObject(new string[]{"param","nDataArea"},new object[]{param,nDataArea}),onSuccess);
		}
		
		public virtual void UpdateBillTotal(IHashObject param,WebServiceSucceedEventHandler onSuccess){
			// Sends a caller-built IHashObject nested under the single key param, so the caller
			// decides the inner key names.
			this.Invoke("UpdateBillTotal",new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
		}
		
		public virtual void UpdateDec(IHashObject param,WebServiceSucceedEventHandler onSuccess){
			// Works like UpdateBillTotal: the caller's IHashObject travels whole under the key
			// param.
			this.Invoke("UpdateDec",new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
		}
		
		public virtual void UpdateTitleName(String vchType,String dataType,String name,WebServiceSucceedEventHandler onSuccess){
			// The new name is sent as a string under the key name, together with vchType and
			// dataType.
			this.Invoke("UpdateTitleName",new HashObject(new string[]{"vchType","dataType","name"},new object[]{vchType,dataType,name}),onSuccess);
		}
		
		public virtual void UpdatePlugInFieldName(String vchType,String CMXwColumnNo,String name,WebServiceSucceedEventHandler onSuccess){
			this.Invoke("UpdatePlugInFieldName",new HashObject(new string[]{"vchType","CMXwColumnNo","name"},new object[]{vchType,CMXwColumnNo,name}),onSuccess);
		}
		
		public virtual void UpdateFildName(String vchType,String CMXwColumnNo,String name,int nDataArea,bool updateAll,WebServiceSucceedEventHandler onSuccess){
			// Sends five keys; updateAll goes as a bool alongside nDataArea and the CMXwColumnNo
			// key.
			this.Invoke("UpdateFildName",new HashObject(new string[]{"vchType","CMXwColumnNo","name","nDataArea","updateAll"},new object[]{vchType,CMXwColumnNo,name,nDataArea,updateAll}),onSuccess);
		}
		
		public virtual void CheckColumnBasicSelect(int vchtype,int columnno,int dataarea,WebServiceSucceedEventHandler<bool> onSuccess){
			// Only a callback form exists. The three ints are sent under the lower-case keys
			// vchtype, columnno and dataarea, and the handler receives a bool.
			this.Invoke<bool>("CheckColumnBasicSelect",new HashObject(new string[]{"vchtype","columnno","dataarea"},new object[]{vchtype,columnno,dataarea}),onSuccess);
		}
		
		public virtual void DeleteBasicSelect(int columnno,WebServiceSucceedEventHandler onSuccess){
			// Sends only columnno, with no voucher type or data area, unlike
			// CheckColumnBasicSelect.
			this.Invoke("DeleteBasicSelect",new HashObject(new string[]{"columnno"},new object[]{columnno}),onSuccess);
		}
		
		public virtual void UpdateColumnType(int columnno,int columntype,WebServiceSucceedEventHandler onSuccess){
			// Sends two int keys, columnno and columntype; no result value reaches the handler.
			this.Invoke("UpdateColumnType",new HashObject(new string[]{"columnno","columntype"},new object[]{columnno,columntype}),onSuccess);
		}
	}
	
	
}
