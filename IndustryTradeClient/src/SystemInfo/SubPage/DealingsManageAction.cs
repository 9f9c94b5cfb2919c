/*
 * Backs the dealings management page, a panel of image buttons that each open another function.
 * Initialize styles the buttons after the base setup, and every button click goes through DoClick,
 * which reads the function number from the button's Tag.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo.SubPage {
		public class DealingsManageAction : PageAction<DealingsManageForm, DealingsManageServiceProxy> {
			public override void Initialize() {
				base.Initialize();
				CommonFunc.SetImageButtonPNG(Form);
			}

			internal void DoClick(object sender, System.EventArgs e) {
				ImageButton ib = sender as ImageButton;
				// Tag must hold an integer text, since int.Parse throws otherwise; a sender that
				// is not an ImageButton leaves ib null.
				MenuCheckAction.OpenFunctionFrom(int.Parse(ib.Tag.ToString()));
			}

			public DealingsManageAction(DealingsManageForm form)
				: base(form) {
			}

			public DealingsManageAction()
				: base() {
			}

			protected override DealingsManageForm CreateForm() {
				return GamlReader.LoadForm<DealingsManageForm>("SystemInfo/SubPage/DealingsManage.gaml");
			}
		}
}
