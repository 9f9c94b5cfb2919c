using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text;
using System.Windows.Browser;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using IndustryTradeClient.SystemInfo;
using Tests.Client;
using Xunit;

namespace Tests.MainFaceClient
{
	/// <summary>
	/// The client's application class (EvdaLix.App): the menus it registers, and a menu opening its
	/// page through MenuFunc with the view that the web application ships.
	/// </summary>
	[Collection("Client UI thread")]
	public class AppTests
	{
		// MenuFunc's table of registered menus, read as a derived class may.
		private class RegisteredMenus : MenuFunc
		{
			public static Dictionary<string, Type> Types
			{
				get { return menuTypes; }
			}
		}

		// App registers the menus of every module's register (one menu of each here) before any page opens.
		[Fact]
		public void AppRegistersTheMenusOfEveryModule()
		{
			RuntimeHelpers.RunClassConstructor(typeof(EvdaLix.App).TypeHandle);

			Dictionary<string, Type> expected = new Dictionary<string, Type>
			{
				{ "基本信息导入", typeof(EvdaLix.MenuRegister.BasicInfo.ImportBaseInfoMenu) },
				{ "请购单", typeof(EvdaLix.MenuRegister.BuyManage.BillBuyRequisitionMenu) },
				{ "期初未结算单", typeof(EvdaLix.MenuRegister.CAManage.BillIniSettleMenu) },
				{ "期初账务数据", typeof(EvdaLix.MenuRegister.FAManage.IniBeginDataMenu) },
				{ "设置启用期间", typeof(EvdaLix.MenuRegister.GeneralManage.CashPeriodSetMenu) },
				{ "固定资产类别", typeof(EvdaLix.MenuRegister.PAManage.FixedAssetBaseOptionMenu) },
				{ "草稿查询", typeof(EvdaLix.MenuRegister.ReportManage.DraftQueryMenu) },
				{ "销售报价单", typeof(EvdaLix.MenuRegister.SaleManage.BillSaleOfferMenu) },
				{ "库存期初", typeof(EvdaLix.MenuRegister.StockManage.BillIniGoodsStockMenu) },
				{ "退出", typeof(EvdaLix.MenuRegister.SysMaintainManage.QuiteAppMenu) },
				{ "工票工资汇总表", typeof(EvdaLix.MenuRegister.WAManage.GZWorkTicketGatherListMenu) },
				{ "申请类型", typeof(EvdaLix.MenuRegister.WorkTable.RequisitionTypeMenu) },
				{ "在线帮助", typeof(EvdaLix.MenuRegister.HelpMenu) },
				{ "锁定软件", typeof(EvdaLix.MenuRegister.LockSoftWareMenu) }
			};

			foreach (KeyValuePair<string, Type> menu in expected)
			{
				Assert.True(RegisteredMenus.Types.ContainsKey(menu.Key), menu.Key + " is not registered");
				Assert.Equal(menu.Value, RegisteredMenus.Types[menu.Key]);
			}
		}

		// One menu of each module (and the voucher entry, past its component's install check) opens its
		// page the way the program does: the page's view comes from the web application and the page
		// asks its own service. The answers here are empty, so a page may fail after that first call;
		// a condition box in front of the page runs its query at once or is confirmed as it is.
		[Theory]
		[InlineData("仓    库", "IndustryTradeClient/BasicInfo/Report/KtypeList.gaml", "IndustryTradeServer.BasicInfo.Report.KtypeListService.ajax")]
		[InlineData("采购单", "IndustryTradeClient/BuyManage/Bills/BillBuy.gaml", "IndustryTradeServer.BuyManage.Bills.BillBuyService.ajax")]
		[InlineData("销售订单", "IndustryTradeClient/SaleManage/Bills/BillSaleOrder.gaml", "IndustryTradeServer.SaleManage.Bills.BillSaleOrderService.ajax")]
		[InlineData("存货库存查询", "IndustryTradeClient/StockManage/Report/StocksGoodsInfQry.gaml", "IndustryTradeServer.StockManage.Report.StocksGoodsInfQryService.ajax")]
		[InlineData("调拨单", "IndustryTradeClient/StockManage/Bills/BillAllot.gaml", "IndustryTradeServer.StockManage.Bills.BillAllotService.ajax")]
		[InlineData("银行存取款", "IndustryTradeClient/CAManage/Bills/BillMoneyChange.gaml", "IndustryTradeServer.CAManage.Bills.BillMoneyChangeService.ajax")]
		[InlineData("总分类账", "IndustryTradeClient/FAManage/Report/ClassCountQuery.gaml", "IndustryTradeServer.FAManage.Report.ClassCountQueryService.ajax")]
		[InlineData("凭证录入", "IndustryTradeClient/FAManage/BusinessManage/Voucher.gaml", "IndustryTradeServer.FAManage.BusinessManage.VoucherService.ajax")]
		[InlineData("固定资产增加", "IndustryTradeClient/PAManage/BusinessManage/FixAssetAdd.gaml", "IndustryTradeServer.PAManage.BusinessManage.FixAssetAddService.ajax")]
		[InlineData("工资发放明细表", "IndustryTradeClient/WAManage/BusinessManage/Data/GZInputPayDetail.gaml", "IndustryTradeServer.WAManage.BusinessManage.Data.GZInputPayDetailService.ajax")]
		[InlineData("我接收的任务", "IndustryTradeClient/WorkTable/Report/GetTaskBill.gaml", "IndustryTradeServer.WorkTable.Report.GetTaskBillService.ajax")]
		[InlineData("进销存期末结账", "IndustryTradeClient/SysMaintainManage/BusinessManage/MonthFinalSettleAccounts.gaml", "IndustryTradeServer.SysMaintainManage.BusinessManage.MonthFinalSettleAccountsService.ajax")]
		[InlineData("银行对账", "IndustryTradeClient/GeneralManage/BusinessManage/BankCheck.gaml", "IndustryTradeServer.GeneralManage.BusinessManage.BankCheckService.ajax")]
		public void MenuOpensItsPageFromTheSiteView(string menu, string view, string service)
		{
			List<string> requests = new List<string>();

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				lock (requests) requests.Add(path);
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// Opening balances are closed and there are no periods yet; the query box (no saving, no items) runs its query at once.
				string text = path.EndsWith("IniOver") ? "{\"result\":true}" : path.EndsWith("/GetPeriodList") || path.EndsWith("/LoadQueryParam") ? "{\"result\":[]}"
					: path.EndsWith("/GetReportGroupSet") ? "{\"result\":{\"instantquery\":true}}"
					: path.EndsWith("QueryConditionBoxService.ajax") ? "{\"result\":{\"CanSaveQuery\":false}}" : "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new EvdaLix.App();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				int modal = PageManager.ModalForms.Count;
				int pages = PageManager.MDIForms.Length;

				try
				{
					try
					{
						new MenuFunc().LoadModule(FunType.All, new FunParams(), menu);
						bool viewAsked;
						lock (requests) viewAsked = requests.Contains("/" + view);
						if (!viewAsked && PageManager.ModalForms.Count > modal) PageManager.ModalForms[PageManager.ModalForms.Count - 1].DoOk();
					}
					catch (Exception)
					{
						// Past the page's first call the empty answers may stop it.
					}

					lock (requests)
					{
						int viewAt = requests.IndexOf("/" + view);
						Assert.True(viewAt >= 0, view + " was not asked for");
						Assert.Contains("/IndustryTradeServer/" + service, requests.GetRange(viewAt, requests.Count - viewAt));
					}
				}
				finally
				{
					while (PageManager.ModalForms.Count > modal) PageManager.ModalForms[PageManager.ModalForms.Count - 1].Close(true);
					while (PageManager.MDIForms.Length > pages) PageManager.MDIForms[PageManager.MDIForms.Length - 1].Close(true);
				}
			}
		}

		// The lock menu shows the lock page once; while the software is locked, it opens nothing more.
		[Fact]
		public void LockMenuOpensTheLockPageOnlyOnce()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return Encoding.UTF8.GetBytes("{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new EvdaLix.App();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				int modal = PageManager.ModalForms.Count;

				try
				{
					new MenuFunc().LoadModule(FunType.All, new FunParams(), "锁定软件");

					Assert.Equal(modal + 1, PageManager.ModalForms.Count);
					Assert.IsType<LockSoftWareForm>(PageManager.ModalForms[modal]);
					Assert.Contains("IndustryTradeClient/SystemInfo/LockSoftWare.gaml", requests);
					Assert.True(SysDef.SoftWareHasLock);

					new MenuFunc().LoadModule(FunType.All, new FunParams(), "锁定软件");

					Assert.Equal(modal + 1, PageManager.ModalForms.Count);
				}
				finally
				{
					while (PageManager.ModalForms.Count > modal) PageManager.ModalForms[PageManager.ModalForms.Count - 1].Close(true);
					SysDef.SoftWareHasLock = false;
				}
			}
		}
	}
}
