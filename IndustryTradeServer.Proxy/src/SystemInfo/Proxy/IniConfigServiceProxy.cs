/*
 * Proxy for the IniConfigService endpoint that turns each method into a named remote call, packing
 * its arguments into a HashObject keyed by parameter name. LoadData, SaveDataPeriod,
 * LoadDataPeriod and SaveData exist only in handler form, while GetAtypeLength and GetATypeLevel
 * also have an overload returning the IList directly.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.SystemInfo.Proxy;

namespace IndustryTradeServer.SystemInfo.Proxy
{
	public class IniConfigServiceProxy : PageServiceProxy
	{
		public IniConfigServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.SystemInfo.IniConfigService.ajax")
		{
		}
		
		public void LoadData(int year ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("LoadData",new HashObject(new string[]{"year"},new object[]{year}),onSuccess,null);
		}
		/// <summary>
		/// The key is sent as "TradeId" while GetATypeLevel sends "tradeId"; keys go out exactly as
		/// written, so changing case changes the argument name the service receives.
		/// </summary>
		public void GetAtypeLength(int TradeId ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetAtypeLength",new HashObject(new string[]{"TradeId"},new object[]{TradeId}),onSuccess,null);
		}
		public System.Collections.IList GetAtypeLength(int TradeId)
		{
			return Invoke<System.Collections.IList>("GetAtypeLength",new HashObject(new string[]{"TradeId"},new object[]{TradeId}));
		}
		/// <summary>
		/// rows travels as an IList with year and month; completion comes through the non-generic
		/// handler.
		/// </summary>
		public void SaveDataPeriod(int year ,int month ,System.Collections.IList rows ,Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("SaveDataPeriod",new HashObject(new string[]{"year","month","rows"},new object[]{year,month,rows}),onSuccess,null);
		}
		public void LoadDataPeriod(int year ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("LoadDataPeriod",new HashObject(new string[]{"year"},new object[]{year}),onSuccess,null);
		}
		/// <summary>
		/// obj is sent whole under the "obj" key and the bool reply goes to onSuccess.
		/// </summary>
		public void SaveData(Carpa.Collections.IHashObject obj ,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			 Invoke<bool>("SaveData",new HashObject(new string[]{"obj"},new object[]{obj}),onSuccess,null);
		}
		public void GetATypeLevel(int tradeId ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetATypeLevel",new HashObject(new string[]{"tradeId"},new object[]{tradeId}),onSuccess,null);
		}
		public System.Collections.IList GetATypeLevel(int tradeId)
		{
			return Invoke<System.Collections.IList>("GetATypeLevel",new HashObject(new string[]{"tradeId"},new object[]{tradeId}));
		}
	}
}
