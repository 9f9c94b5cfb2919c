/*
 * Drives the stock-management page: it loads the page layout from a GAML file, styles the form's
 * image buttons after base initialization, and opens, for each image-button click, the function
 * numbered by that button's Tag.
 */
using System;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient.Common;

namespace IndustryTradeClient.SystemInfo.SubPage
{
	/// <summary>
	/// 仓库管理的功能处理类
	/// </summary>
	public class StockManageAction : PageAction<StockManageForm, StockManageServiceProxy>
	{
		/// <summary>
		/// 初始化事件，主要做一些界面初始化的工作，在渲染之前
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			CommonFunc.SetImageButtonPNG(this.Form);
		}
        
        internal void DoClick(object sender, EventArgs e)
        {
            ImageButton btn = sender as ImageButton;
            // Tag must hold an integer as text; a null or non-numeric Tag makes the call throw.
            MenuCheckAction.OpenFunctionFrom(int.Parse(btn.Tag.ToString()));
        }

		public StockManageAction(StockManageForm form)
			: base(form)
		{
		}

		public StockManageAction()
		{
		}

		protected override StockManageForm CreateForm()
		{
			return GamlReader.LoadForm<StockManageForm>("SystemInfo/SubPage/StockManage.gaml");
		}
	}
}
