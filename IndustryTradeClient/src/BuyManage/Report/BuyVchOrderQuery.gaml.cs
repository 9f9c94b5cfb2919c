/*
 * Loads this form's layout from the component named by its runtime type name, then initializes its
 * fields.
 */
using System.Windows;
using System.Windows.Controls;
using CommonClient.Report;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using Carpa.Net;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Report.Proxy;


namespace IndustryTradeClient.BuyManage.Report {
	public partial class BuyVchOrderQueryForm : BaseReportForm {
		//公共代码片段，如果未调用过Initialize()（里面调用Load（）），请删除这段代码，否则控件将不能被赋值
		protected override void Load() {
			LoadComponent(this.GetType().ToString());

			// Runs after LoadComponent so the fields are initialized once the layout's controls
			// exist.
			InitField();
		}
	}
}
