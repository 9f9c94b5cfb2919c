/*
 * Client proxy for the GZExportBankService path. Two calls take no arguments and return IList
 * data, ExportBankData sends a mode, id and name, and CreateExportText sends a period, a separator
 * character and a list of items and gets an IHashObject back. Each call also has an overload
 * without a handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.WAManage.Report.Proxy
{
	public class GZExportBankServiceProxy : Carpa.Net.PageServiceProxy
	{
		public GZExportBankServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZExportBankService.ajax")
		{
		}
		
		/// <summary>
		/// GetLeftData and GetRightData send empty HashObjects and differ only in the server method
		/// name.
		/// </summary>
		public void GetLeftData(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) 
		{
			Invoke<System.Collections.IList>("GetLeftData", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public System.Collections.IList GetLeftData() 
		{
			return Invoke<System.Collections.IList>("GetLeftData", new Carpa.Collections.HashObject());
		}
		
		public void GetRightData(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) 
		{
			Invoke<System.Collections.IList>("GetRightData", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public System.Collections.IList GetRightData() 
		{
			return Invoke<System.Collections.IList>("GetRightData", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// The three values pair with their keys by position, so mode, id and name must keep the
		/// same order in both arrays. No result value is returned.
		/// </summary>
		public void ExportBankData(string mode,int id,string name,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("ExportBankData", new Carpa.Collections.HashObject(new String[] { "mode","id","name"}, new object[] { mode, id, name}), onSuccess);
		}
		
		public void ExportBankData(string mode,int id,string name) 
		{
			Invoke("ExportBankData", new Carpa.Collections.HashObject(new String[] { "mode","id","name"}, new object[] { mode, id, name}));
		}
		
		/// <summary>
		/// ASeparate is boxed as a char in the object array, and AItems is sent whole as one value.
		/// </summary>
		public void CreateExportText(int APeriod,char ASeparate,System.Collections.IList AItems,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("CreateExportText", new Carpa.Collections.HashObject(new String[] { "APeriod","ASeparate","AItems"}, new object[] { APeriod, ASeparate, AItems}), onSuccess);
		}
		
		public Carpa.Collections.IHashObject CreateExportText(int APeriod,char ASeparate,System.Collections.IList AItems) 
		{
			return Invoke<Carpa.Collections.IHashObject>("CreateExportText", new Carpa.Collections.HashObject(new String[] { "APeriod","ASeparate","AItems"}, new object[] { APeriod, ASeparate, AItems}));
		}
	}
}
