/*
 * Displays a QR code built from the "data" page parameter and keeps the open page's action in a
 * static field for other code to reach. The form's Closed event, wired in its designer file,
 * clears that field again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;
using MainFaceServer.SystemInfo.Proxy;

namespace MainFaceClient.SystemInfo
{
	/// <summary>
	/// QRCodeViewAction
	/// </summary>
	public class QRCodeViewAction : PageAction<QRCodeViewForm, QRCodeViewServiceProxy>
	{
		public static QRCodeViewAction QRCodeViewer;
		
		public QRCodeViewAction(QRCodeViewForm form):base(form)
		{
		}

		public QRCodeViewAction()
		{
		
		}
		
		protected override QRCodeViewForm CreateForm()
		{
			return GamlReader.LoadForm<QRCodeViewForm>("SystemInfo/QRCodeView.gaml");
		}
		
		public override void Initialize()
		{
			base.Initialize();
			// The string form of the "data" page parameter becomes the encoded QR content.
			Form.qrcode.Data = PageParams["data"].ToString();
			QRCodeViewer = this;
		}

		internal void DoClosed(object sender, EventArgs e)
		{
			// Clearing here stops the static field from pointing at a closed page.
			QRCodeViewer = null;
		}
	}
}
