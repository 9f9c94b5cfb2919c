/*
 * Client proxy that forwards calls to one server page service: each method puts its arguments into
 * a HashObject keyed by name and passes it, with the server method name as a string, to the
 * inherited Invoke. Overloads with a handler get the result through onSuccess, and those without
 * one return it directly. The class keeps no state between calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class CustomerAgreeMentPriceServiceProxy : Carpa.Net.PageServiceProxy
	{
		public CustomerAgreeMentPriceServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.CustomerAgreeMentPriceService.ajax")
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
		/// The key "szFilter" is what the server receives, so renaming the C# parameter alone
		/// changes nothing in the request.
		/// </summary>
		public void LoadTreeData(string szFilter,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("LoadTreeData", new Carpa.Collections.HashObject(new String[] { "szFilter"}, new object[] { szFilter}), onSuccess);
		}
		
		/// <summary>
		/// The non-generic Invoke and handler are used here, so onSuccess gets no value, only
		/// notice that the call succeeded.
		/// </summary>
		public void DeleteAgreeMentPrice(string btypeId,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("DeleteAgreeMentPrice", new Carpa.Collections.HashObject(new String[] { "btypeId"}, new object[] { btypeId}), onSuccess);
		}
		
		/// <summary>
		/// Keys and values pair by position, so "importXml" must stay first in both arrays. The int
		/// result comes back through onSuccess.
		/// </summary>
		public void SaveImportAgreeMentPrice(string importXml,string operatorName,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("SaveImportAgreeMentPrice", new Carpa.Collections.HashObject(new String[] { "importXml", "operatorName"}, new object[] { importXml, operatorName}), onSuccess);
		}
		
		/// <summary>
		/// exportType is boxed into the object array as an int, and the server's answer comes back
		/// as a string.
		/// </summary>
		public void ExportAgreeMentPrice(int exportType,string btypeId,Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess) 
		{
			Invoke<string>("ExportAgreeMentPrice", new Carpa.Collections.HashObject(new String[] { "exportType","btypeId"}, new object[] { exportType, btypeId}), onSuccess);
		}
		
		/// <summary>
		/// Sends the same request as the overload below, which returns the bool instead of calling
		/// onSuccess.
		/// </summary>
		public void ExistsData(string btypeId,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("ExistsData", new Carpa.Collections.HashObject(new String[] { "btypeId"}, new object[] { btypeId}), onSuccess);
		}
		
		public bool ExistsData(string btypeId) 
		{
			return Invoke<bool>("ExistsData", new Carpa.Collections.HashObject(new String[] { "btypeId"}, new object[] { btypeId}));
		}
	}
}
