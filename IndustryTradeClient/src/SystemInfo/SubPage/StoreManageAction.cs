/*
 * Backs the store management page in the same way: Initialize gives the image buttons their PNG
 * styling, and a click opens the function whose number is stored in the clicked button's Tag.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo.SubPage {
		public class StoreManageAction : PageAction<StoreManageForm, StoreManageServiceProxy> {
			public override void Initialize() {
				base.Initialize();
				CommonFunc.SetImageButtonPNG(Form);
			}

			internal void DoClick(object sender, System.EventArgs e) {
				ImageButton ib = sender as ImageButton;
				// The Tag text is parsed as an integer, so a non-numeric Tag makes int.Parse
				// throw.
				MenuCheckAction.OpenFunctionFrom(int.Parse(ib.Tag.ToString()));
			}

			public StoreManageAction(StoreManageForm form)
				: base(form) {
			}

			public StoreManageAction()
				: base() {
			}
			
			protected override StoreManageForm CreateForm() {
				return GamlReader.LoadForm<StoreManageForm>("SystemInfo/SubPage/StoreManage.gaml");
			}
		}
}
