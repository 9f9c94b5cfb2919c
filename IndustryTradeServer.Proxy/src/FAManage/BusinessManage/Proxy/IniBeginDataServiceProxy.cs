/*
 * Client proxy for the fixed-asset opening-data service, built on FAManageServiceProxy. Every
 * remote method here has two overloads. One passes a WebServiceSucceedEventHandler and null to
 * Invoke; the other returns Invoke's result to the caller. Arguments go in a HashObject that pairs
 * a key array with a value array by index. Calls that take no arguments still send an empty
 * HashObject.
 */
using System;
using System.Collections;
using System.Windows;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	public class IniBeginDataServiceProxy : FAManageServiceProxy
	{
		public IniBeginDataServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.IniBeginDataService.ajax") {
		}

		public void GetGridData( string mode, string atypeId, int typeId, string operatorer, WebServiceSucceedEventHandler<IList> onSuccess ) {
			// Four keys and four values in matching order; the key "operatorer" is the exact text
			// sent, whatever the C# parameter is called.
			Invoke<IList>( "GetGridData", new HashObject( new string[] { "mode", "atypeId", "typeId", "operatorer" }, new object[] { mode, atypeId, typeId, operatorer } ), onSuccess, null );
		}

		public IList GetGridData( string mode, string atypeId, int typeId, string operatorer ) {
			return Invoke<IList>( "GetGridData", new HashObject( new string[] { "mode", "atypeId", "typeId", "operatorer" }, new object[] { mode, atypeId, typeId, operatorer } ) );
		}

		public void GetAssistantInfo( string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			// typeId is a string here, while GetGridData sends an int typeId; each call sends its
			// own type under the same key name.
			Invoke<IHashObject>( "GetAssistantInfo", new HashObject( new string[] { "typeId" }, new object[] { typeId } ), onSuccess, null );
		}

		public IHashObject GetAssistantInfo( string typeId ) {
			return Invoke<IHashObject>( "GetAssistantInfo", new HashObject( new string[] { "typeId" }, new object[] { typeId } ) );
		}

		public void GetAtypeClass( WebServiceSucceedEventHandler<IList> onSuccess ) {
			Invoke<IList>( "GetAtypeClass", new HashObject(  ), onSuccess, null );
		}

		public IList GetAtypeClass(  ) {
			// An empty HashObject is still passed, so the request carries an argument object with
			// no entries.
			return Invoke<IList>( "GetAtypeClass", new HashObject(  ) );
		}

		public void CheckBalance( int importMode, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "CheckBalance", new HashObject( new string[] { "importMode" }, new object[] { importMode } ), onSuccess, null );
		}

		public Boolean CheckBalance( int importMode ) {
			return Invoke<Boolean>( "CheckBalance", new HashObject( new string[] { "importMode" }, new object[] { importMode } ) );
		}

		public void SaveOtherIniData( int importMode, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			// importMode is sent unchanged under the same key that CheckBalance uses.
			Invoke<IHashObject>( "SaveOtherIniData", new HashObject( new string[] { "importMode" }, new object[] { importMode } ), onSuccess, null );
		}

		public IHashObject SaveOtherIniData( int importMode ) {
			return Invoke<IHashObject>( "SaveOtherIniData", new HashObject( new string[] { "importMode" }, new object[] { importMode } ) );
		}

		public void CheckIniOver( WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "CheckIniOver", new HashObject(  ), onSuccess, null );
		}

		public Boolean CheckIniOver(  ) {
			return Invoke<Boolean>( "CheckIniOver", new HashObject(  ) );
		}
	}
}
