using System;
using System.Text;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.GeneralManage.BusinessManage;
using IndustryTradeClient.PlugIn;
using IndustryTradeClient.ReportManage.Report;
using IndustryTradeClient.SysMaintainManage.BusinessManage;
using IndustryTradeClient.SystemInfo;
using IndustryTradeClient.WorkTable.Report;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// The office pages (work table, cash, month end, system, plug-ins) opened from the views the web
	/// application ships, against a local server that answers their services.
	/// </summary>
	[Collection("Client UI thread")]
	public class OfficeTests
	{
		/// <summary>
		/// Runs test with the page's views served from the site and its service calls answered by
		/// answer (method name, as the end of the .ajax path, to the JSON result); returns the requests.
		/// </summary>
		private static string WithServer(Func<string, string> answer, Action test)
		{
			string requests = string.Empty;
			Func<string, string, byte[]> reply = delegate(string path, string body)
			{
				requests += path + "\n";
				if (path.EndsWith(".gaml"))
				{
					return LocalServer.SiteView(path);
				}
				string method = path.EndsWith(".ajax") ? string.Empty : path.Substring(path.LastIndexOf('/') + 1);
				return Encoding.UTF8.GetBytes("{\"result\":" + answer(method) + "}");
			};
			using (LocalServer server = new LocalServer(reply))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				test();
			}
			return requests;
		}

		// Month end: without the cost-calculation right its button is hidden and the spacer keeps the
		// layout (123 instead of 56).
		[Fact]
		public void MonthEndHidesCostCalculationWithoutTheRight()
		{
			MonthFinalSettleAccountsAction action = new MonthFinalSettleAccountsAction();
			string requests = WithServer(method => method == "GetCostCaculateRight" ? "false" : "{}", () => action.Execute());

			Assert.False(action.Form.FindControl<Button>("btnCalcCost").IsVisible);
			Assert.Equal(123, action.Form.FindControl<HSpacer>("hspacer").Width);
			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.MonthFinalSettleAccountsService.ajax/GetCostCaculateRight\n", requests);
		}

		// Bill type statistics list: the grid takes the saved layout of the bill type it lists (sales, 11).
		[Fact]
		public void BillTypeListTakesTheLayoutOfItsBillType()
		{
			GatherBillTypeListAction action = new GatherBillTypeListAction();
			WithServer(method => method == string.Empty ? "{\"queryParams\":{\"ChoiceType\":11}}" : method == "IsDBToPager" ? "false" : "{}", delegate
			{
				action.PageParams = new HashObject(new[] { "ChoiceType" }, new object[] { 11 });
				action.Execute();
			});

			Assert.Equal(162403, action.Form.FindControl<CMXWGrid>("grid").ConfigID);
		}

		// System rebuild on the 880 edition (QINHAI): the data-clearing group and the draft box are hidden.
		[Fact]
		public void SystemRebuildHidesTheDataGroupOnThe880Edition()
		{
			CMSystemRebuildAction action = new CMSystemRebuildAction();
			int version = VersionSystem.PubVersion2;
			VersionSystem.PubVersion2 = 880;
			try
			{
				WithServer(method => "{}", () => action.Execute());
			}
			finally
			{
				VersionSystem.PubVersion2 = version;
			}

			Assert.False(action.Form.FindControl<VPanel>("GmManager").IsVisible);
			Assert.False(action.Form.FindControl<CheckBox>("chkDraft").IsVisible);
		}

		// Plug-ins: the uninstall button shows only on the installed plug-ins' tab.
		[Fact]
		public void PlugInUninstallShowsOnlyOnTheInstalledTab()
		{
			PlugInRegisterAction action = new PlugInRegisterAction();
			string requests = WithServer(method => method == "GetGridData" ? "[]" : "{}", delegate
			{
				action.Execute();
				// The installed plug-ins' list is asked asynchronously.
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				PageControl pages = action.Form.FindControl<PageControl>("pgRegister");

				pages.SelectedTabIndex = 1;
				Assert.False(action.Form.FindControl<Button>("btnDeRegister").IsVisible);

				pages.SelectedTabIndex = 0;
				Assert.True(action.Form.FindControl<Button>("btnDeRegister").IsVisible);
			});

			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.PlugIn.PlugInRegisterService.ajax/GetGridData\n", requests);
		}

		// Task list: a task-number filter longer than 60 bytes is refused before the list is asked.
		[Fact]
		public void TaskListRefusesATooLongNumberFilter()
		{
			GetTaskBillAction action = new GetTaskBillAction();
			WithServer(method => method == string.Empty ? "{\"queryParams\":{}}" : "{}", delegate
			{
				action.Execute();
				action.Form.FindControl<TextEdit>("NumberQuery").Text = new string('任', 31);

				Exception error = Assert.Throws<Carpa.Common.AbortException>(() => action.Form.FindControl<SpeedButton>("btnFilter").DoClick());
				Assert.Equal("输入【任务编号】模糊检索超长。", error.Message);
			});
		}

		// Cancelling the bank reconciliation from the initial date: both boxes start on that day.
		[Fact]
		public void CancelCheckFromTheInitialDateCoversThatDay()
		{
			CancelCheckAction action = new CancelCheckAction();
			WithServer(method => "{}", delegate
			{
				action.PageParams = new HashObject(new[] { "isIniDate", "iniDate", "checkdate", "enddate" }, new object[] { true, "2026-03-01", "2026-01-01", "2026-03-31" });
				action.Execute();
			});

			Assert.Equal("2026-03-01", action.Form.FindControl<DateEdit>("checkdate").Text);
			Assert.Equal("2026-03-01", action.Form.FindControl<DateEdit>("enddate").Text);
		}

		// The lock screen: however it is closed, the software is no longer locked.
		[Fact]
		public void ClosingTheLockScreenUnlocks()
		{
			LockSoftWareAction action = new LockSoftWareAction();
			WithServer(method => "{}", delegate
			{
				action.ExecuteModal();
				SysDef.SoftWareHasLock = true;

				action.Form.Close();
			});

			Assert.False(SysDef.SoftWareHasLock);
		}
	}
}
