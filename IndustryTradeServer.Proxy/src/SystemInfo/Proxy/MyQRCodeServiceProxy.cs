/*
 * Client proxy that uploads a QR code image as a byte array with a file name, in one form with a
 * completion callback and one without.
 */
using System;
using System.Windows;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SystemInfo.Proxy
{
	public class MyQRCodeServiceProxy : PageServiceProxy
	{
		public MyQRCodeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.MyQRCodeService.ajax") {
		}

		public void UploadQRCode( Byte[] buffer, string filename, WebServiceSucceedEventHandler onSuccess ) {
			// The whole buffer is sent in one call under the key "buffer"; the proxy does no
			// chunking or size check.
			Invoke( "UploadQRCode", new HashObject( new string[] { "buffer", "filename" }, new object[] { buffer, filename } ), onSuccess, null );
		}

		public void UploadQRCode( Byte[] buffer, string filename ) {
			Invoke( "UploadQRCode", new HashObject( new string[] { "buffer", "filename" }, new object[] { buffer, filename } ) );
		}
	}
}
