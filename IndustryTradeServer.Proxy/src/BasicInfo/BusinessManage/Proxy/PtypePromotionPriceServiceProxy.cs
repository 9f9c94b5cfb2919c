/*
 * Client proxy for a page service that loads tree data and checks and deletes records identified
 * by vchcode. Each method sends its arguments as a named HashObject through the inherited Invoke,
 * either with a success handler or returning the result directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class PtypePromotionPriceServiceProxy : Carpa.Net.PageServiceProxy
	{
		public PtypePromotionPriceServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.PtypePromotionPriceService.ajax")
		{
		}
		
		public void IsDBToPager(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("IsDBToPager", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public bool IsDBToPager() 
		{
			return Invoke<bool>("IsDBToPager", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// The caller's IHashObject is nested as a single value under the key "param" rather than
		/// merged into the outer HashObject.
		/// </summary>
		public void LoadTreeData(Carpa.Collections.IHashObject param,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("LoadTreeData", new Carpa.Collections.HashObject(new String[] { "param"}, new object[] { param}), onSuccess);
		}
		
		public void IsPtypePromotionExists(int vchcode,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("IsPtypePromotionExists", new Carpa.Collections.HashObject(new String[] { "vchcode"}, new object[] { vchcode}), onSuccess);
		}
		
		public bool IsPtypePromotionExists(int vchcode) 
		{
			return Invoke<bool>("IsPtypePromotionExists", new Carpa.Collections.HashObject(new String[] { "vchcode"}, new object[] { vchcode}));
		}
		
		/// <summary>
		/// Uses the handler without a result type, so onSuccess receives no value.
		/// </summary>
		public void DeletePtypePromotion(int vchcode,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("DeletePtypePromotion", new Carpa.Collections.HashObject(new String[] { "vchcode"}, new object[] { vchcode}), onSuccess);
		}
		
	}
}
