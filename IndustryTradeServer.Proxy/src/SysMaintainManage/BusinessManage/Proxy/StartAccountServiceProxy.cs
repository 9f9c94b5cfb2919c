/*
 * Client proxy for the start-account service: a set of parameterless remote calls plus
 * SetVchTypeVisible. Each remote method appears twice. One form takes a
 * WebServiceSucceedEventHandler and passes null as the last Invoke argument. The other returns
 * Invoke's result or, for SysDataCw, nothing. Each result is an int, Boolean, string or
 * IHashObject, as its generic argument declares, and the proxy keeps no state of its own between
 * calls.
 */
using System;
using System.Windows;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	public class StartAccountServiceProxy : PageServiceProxy
	{
		public StartAccountServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.StartAccountService.ajax") {
		}

		public void IsCheckIniOverd( WebServiceSucceedEventHandler<int> onSuccess ) {
			// The int result is passed to the callback unchanged; the proxy does not turn it into
			// a Boolean.
			Invoke<int>( "IsCheckIniOverd", new HashObject(  ), onSuccess, null );
		}

		public int IsCheckIniOverd(  ) {
			return Invoke<int>( "IsCheckIniOverd", new HashObject(  ) );
		}

		public void CheckFunction( WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "CheckFunction", new HashObject(  ), onSuccess, null );
		}

		public Boolean CheckFunction(  ) {
			return Invoke<Boolean>( "CheckFunction", new HashObject(  ) );
		}

		public void GetCurrentYear( WebServiceSucceedEventHandler<string> onSuccess ) {
			Invoke<string>( "GetCurrentYear", new HashObject(  ), onSuccess, null );
		}

		public string GetCurrentYear(  ) {
			return Invoke<string>( "GetCurrentYear", new HashObject(  ) );
		}

		public void GetPeriod( WebServiceSucceedEventHandler<string> onSuccess ) {
			Invoke<string>( "GetPeriod", new HashObject(  ), onSuccess, null );
		}

		public string GetPeriod(  ) {
			return Invoke<string>( "GetPeriod", new HashObject(  ) );
		}

		public void GetLimits( WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "GetLimits", new HashObject(  ), onSuccess, null );
		}

		public Boolean GetLimits(  ) {
			return Invoke<Boolean>( "GetLimits", new HashObject(  ) );
		}

		public void GetChange( WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			Invoke<IHashObject>( "GetChange", new HashObject(  ), onSuccess, null );
		}

		public IHashObject GetChange(  ) {
			return Invoke<IHashObject>( "GetChange", new HashObject(  ) );
		}

		public void Nok( WebServiceSucceedEventHandler<int> onSuccess ) {
			// The string "Nok" is what selects the remote method, so it must not change when the
			// C# method is renamed.
			Invoke<int>( "Nok", new HashObject(  ), onSuccess, null );
		}

		public int Nok(  ) {
			return Invoke<int>( "Nok", new HashObject(  ) );
		}

		public void SetConfig( WebServiceSucceedEventHandler<int> onSuccess ) {
			// This call sends no arguments, only an empty HashObject, and yields an int.
			Invoke<int>( "SetConfig", new HashObject(  ), onSuccess, null );
		}

		public int SetConfig(  ) {
			return Invoke<int>( "SetConfig", new HashObject(  ) );
		}

		public void SetVchTypeVisible( int isVisible, int vchType, WebServiceSucceedEventHandler<int> onSuccess ) {
			// isVisible is an int, not a Boolean, and is sent beside vchType with the keys in
			// matching order.
			Invoke<int>( "SetVchTypeVisible", new HashObject( new string[] { "isVisible", "vchType" }, new object[] { isVisible, vchType } ), onSuccess, null );
		}

		public int SetVchTypeVisible( int isVisible, int vchType ) {
			return Invoke<int>( "SetVchTypeVisible", new HashObject( new string[] { "isVisible", "vchType" }, new object[] { isVisible, vchType } ) );
		}

		public void SysDataCw( WebServiceSucceedEventHandler onSuccess ) {
			// The callback is the non-generic kind, so no value comes back; the overload below
			// sends the same empty HashObject without a callback.
			Invoke( "SysDataCw", new HashObject(  ), onSuccess, null );
		}

		public void SysDataCw(  ) {
			Invoke( "SysDataCw", new HashObject(  ) );
		}
	}
}
