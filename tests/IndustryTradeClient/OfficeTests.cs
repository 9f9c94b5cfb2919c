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
using IndustryTradeClient.SystemInfo.SubPage;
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

		// Bank reconciliation: a manual match whose cent amounts balance is saved, though their
		// double sums differ in the last bit (0.1 + 0.2 against 0.3).
		[Fact]
		public void ManualBankMatchAcceptsBalancedCentAmounts()
		{
			BankCheckAction action = new BankCheckAction();
			string requests = WithServer(method => method == string.Empty ? "{\"logDate\":\"2026-03-01\"}" : method.EndsWith("TimeStamp") ? "true" : "{}", delegate
			{
				action.Execute();
				action.Form.FindControl<DateEdit>("checkdate").Text = "2026-03-01";
				action.Form.FindControl<CMXWGrid>("DailyGrid").DataSource = new HashObjectList
				{
					new HashObject(new[] { "isautocheck", "debittotal", "lendtotal" }, new object[] { "√", 0.1, 0.0 }),
					new HashObject(new[] { "isautocheck", "debittotal", "lendtotal" }, new object[] { "√", 0.2, 0.0 })
				};
				action.Form.FindControl<CMXWGrid>("CheckGrid").DataSource = new HashObjectList
				{
					new HashObject(new[] { "isautocheck", "debittotal", "lendtotal" }, new object[] { "√", 0.0, 0.3 })
				};
				action.Form.FindControl<CMToolButton>("btnManuCheck").DoClick();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			});

			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BankCheckService.ajax/ManuCheck\n", requests);
		}

		// Cash opening balances: after an edit, OK saves and the page closes without asking again.
		[Fact]
		public void CashOpeningBalancesCloseAfterSaving()
		{
			BeginCashSetAction action = new BeginCashSetAction();
			int open = global::Galbenia.Windows.Common.MessageBox.OpenBoxes.Count;
			WithServer(method => "{}", delegate
			{
				action.Execute();
				action.Form.FindControl<XWNumberColumn>("__卍grid卍xWNumberColumn1").RaiseChange(null, null);
				action.Form.FindControl<Button>("btnOK").DoClick();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			});

			Assert.False(action.Form.IsShown);
			Assert.Equal(open, global::Galbenia.Windows.Common.MessageBox.OpenBoxes.Count);
		}

		// Bank opening balances: after an edit, answering No to the save prompt closes the page.
		[Fact]
		public void BankOpeningBalancesCloseWhenTheSaveIsDeclined()
		{
			SavingSetAction action = new SavingSetAction();
			var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
			int open = boxes.Count;
			WithServer(method => "{}", delegate
			{
				action.Execute();
				action.Form.FindControl<NumberEdit>("compBalance").Text = "100";
				action.Form.Close();
				boxes[open].Close(1);
			});

			Assert.False(action.Form.IsShown);
			Assert.Equal(open, boxes.Count);
		}

		// Department ledger: without the cost right the page still opens.
		[Fact]
		public void DepartmentLedgerOpensWithoutTheCostRight()
		{
			DTypeWaterAcountAction action = new DTypeWaterAcountAction();
			WithServer(method => method == string.Empty ? "{\"queryParams\":{},\"CheckViewCost\":false}" : method == "GetVchTypes" ? "[]" : method == "IsDBToPager" ? "false" : "{}", () => action.Execute());

			Assert.True(action.Form.IsShown);
		}

		// Draft list: delete with rows listed but none current does nothing.
		[Fact]
		public void DraftDeleteWithoutACurrentRowDoesNothing()
		{
			DraftQueryAction action = new DraftQueryAction();
			int open = global::Galbenia.Windows.Common.MessageBox.OpenBoxes.Count;
			WithServer(method => method == string.Empty ? "{\"queryParams\":{}}" : method == "IsDBToPager" ? "false" : "{}", delegate
			{
				action.Execute();
				CMXWGrid grid = action.Form.FindControl<CMXWGrid>("grid");
				grid.DataSource = new HashObjectList { new HashObject(new[] { "vchtype", "vchcode" }, new object[] { 11, 1 }) };
				grid.SelectedRowIndex = -1;
				action.Form.FindControl<CMToolButton>("btnDelete").DoClick();
			});

			Assert.Equal(open, global::Galbenia.Windows.Common.MessageBox.OpenBoxes.Count);
		}

		// Opening-balance closing: OK in the comparison's result dialog closes it and goes on to
		// the closing, without opening the opening-balance entry.
		[Fact]
		public void IniHintResultOkGoesOnToTheClosing()
		{
			IniSettleAccountsAction action = new IniSettleAccountsAction();
			string requests = WithServer(method => method == "IsIniOverd" ? "0" : method == "CheckInitOver" ? "1" : method == "IniCompare" ? "[{}]" : method.StartsWith("Get") ? "\"1\"" : "{}", delegate
			{
				PageManager.RegisterPathMap("IndustryTrade", typeof(IniSettleAccountsAction).Assembly);
				action.Execute();
				action.Form.FindControl<Button>("btniniAccounts").DoClick();
				PageManager.ModalForms[PageManager.ModalForms.Count - 1].FindControl<Button>("btnOk").DoClick();
				Form result = PageManager.ModalForms[PageManager.ModalForms.Count - 1];
				Assert.IsType<IniHintResultForm>(result);

				result.FindControl<Button>("btnOk").DoClick();

				Assert.False(result.IsShown);
			});

			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.IniSettleAccountsService.ajax/CheckInitOver\n", requests);
			Assert.DoesNotContain("IniBeginData.gaml", requests);
		}

		// Online users: sending to the current row alone passes that user by name, as a
		// multi-selection does.
		[Fact]
		public void OnlineUsersSendToTheCurrentRowByName()
		{
			OnlineQueryAction action = new OnlineQueryAction();
			WithServer(method => method == string.Empty ? "{\"queryParams\":{}}" : method == "IsDBToPager" ? "false" : method == "CheckFunctionNo" ? "true" : method == "GetReceiverList" ? "[]" : "{}", delegate
			{
				action.Execute();
				CMXWGrid grid = action.Form.FindControl<CMXWGrid>("grid");
				grid.DataSource = new HashObjectList { new HashObject(new[] { "typeid", "fullname" }, new object[] { "0001", "张三" }) };
				grid.SelectedRowIndex = 0;
				action.Form.FindControl<CMToolButton>("btnSendMsg").DoClick();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Form send = PageManager.ModalForms[PageManager.ModalForms.Count - 1];
				Assert.Equal("'张三'", send.Action.PageParams.GetValue<string>("Receiver"));
			});
		}

		// Opening setup: with a period outside 20 to 40 days, answering yes to setting it again
		// keeps the wizard open and saves nothing.
		[Fact]
		public void IniConfigSetAgainDoesNotSave()
		{
			IniConfigAction action = new IniConfigAction();
			string lengths = "[{\"codeLength1\":2,\"codeLength2\":2,\"codeLength3\":2,\"codeLength4\":2,\"codeLength5\":2,\"codeLength6\":2,\"codeLength7\":2,\"codeLength8\":2,\"codeLength9\":2}]";
			string requests = WithServer(method => method == "IsDBToPager" ? "false" : method == "GetAtypeLength" ? lengths : "{}", delegate
			{
				action.Execute();
				DropDownEdit trade = action.Form.FindControl<DropDownEdit>("ddlHy");
				trade.DataSource = new HashObjectList { new HashObject(new[] { "tradeid", "daltelinpath" }, new object[] { 1, "" }) };
				trade.SelectedIndex = 0;
				action.Form.FindControl<CMXWGrid>("grid").DataSource = new HashObjectList { new HashObject(new[] { "startdate", "enddate", "days" }, new object[] { "2026-01-01", "2026-01-10", 10 }) };
				action.Form.FindControl<Button>("btnFinish").DoClick();

				PageManager.ModalForms[PageManager.ModalForms.Count - 1].FindControl<Button>("btnOk").DoClick();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			});

			Assert.True(action.Form.IsShown);
			Assert.DoesNotContain("/SaveData\n", requests);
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

		// App center: with no categories from the server yet, closing the page stops its polling.
		[Fact]
		public void AppCenterStopsPollingWhenClosed()
		{
			AppCenterAction action = new AppCenterAction();
			int calls = 0;
			WithServer(delegate(string method)
			{
				if (method != "GetAppCenterAttribute") return "{}";
				calls++;
				return "[]";
			}, delegate
			{
				action.Execute();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(0.5));
				action.Form.Close();
				int atClose = calls;

				System.Threading.Thread.Sleep(2500);
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(0.5));

				Assert.Equal(atClose, calls);
			});
		}

		// Basic data choice of a bill column: after a confirmed clear the dialog closes with OK and
		// hands its caller the cleared setting, which the caller saves.
		[Fact]
		public void BasicSelectClearHandsTheCallerTheClearedSetting()
		{
			SetUpBasicSelectAction action = new SetUpBasicSelectAction();
			var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
			int open = boxes.Count;
			WithServer(method => method == "ReadBasicFields" ? "[]" : "{}", delegate
			{
				action.PageParams = new HashObject(new[] { "VchType", "CMXwColumnNo", "BasicType", "BasicFullName", "ReturnTypeName" }, new object[] { 11, 5, 3, "客户", "fullname" });
				TreeNode basic = new TreeNode { Data = new HashObject(new[] { "BasicType" }, new object[] { -1 }) };
				basic.AppendChild(new TreeNode { Data = new HashObject(new[] { "BasicType", "BasicFullName" }, new object[] { 3, "客户" }) });
				action.Form.FindControl<TreeView>("tvList").AppendChild(basic);
				action.ExecuteModal();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				action.Form.FindControl<Button>("__button3").DoClick();
				boxes[open].Close(0);
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				boxes[open].Close(0);
			});

			Assert.Equal(true, action.Form.DialogResult);
			Assert.Equal(-1, action.PageParams.GetValue<int>("BasicType"));
			Assert.Equal("", action.PageParams.GetValue<string>("ReturnTypeName"));
		}

		// Multi-level audit: a tab change lists the tab's bill types, also after an empty tab.
		[Fact]
		public void MultiLevelAuditTabChangeReloadsAnEmptyGrid()
		{
			MultiLevelAuditAction action = new MultiLevelAuditAction();
			WithServer(method => method == string.Empty ? "{\"dataSource\":[]}" : "{}", delegate
			{
				action.PageParams = new HashObject(new[] { "Vchtypes" }, new object[] { 1 });
				action.Execute();

				action.Form.FindControl<PageControl>("pcAudit").SelectedTabIndex = 1;
			});

			Assert.Equal(2, action.Form.FindControl<CMXWGrid>("grid").Pager.QueryParams.GetValue<int>("Vchtypes"));
		}

		// Free item choice: on a bill type with no free item listed, set and clear do nothing.
		[Fact]
		public void FreeItemSetAndClearWithAnEmptyListDoNothing()
		{
			FreeDomBasicSelectSetAction action = new FreeDomBasicSelectSetAction();
			int modals = PageManager.ModalForms.Count;
			int open = global::Galbenia.Windows.Common.MessageBox.OpenBoxes.Count;
			WithServer(method => method == "GetGridData" ? "[]" : "{}", delegate
			{
				TreeNode group = new TreeNode { Data = new HashObject(new[] { "vchtype" }, new object[] { "-1" }) };
				group.AppendChild(new TreeNode { Data = new HashObject(new[] { "vchtype" }, new object[] { "11" }) });
				action.Form.FindControl<TreeView>("tvList").AppendChild(group);
				action.Execute();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				action.Form.FindControl<CMToolButton>("btnSetBasic").DoClick();
				action.Form.FindControl<CMToolButton>("btnClearBasic").DoClick();
			});

			Assert.Equal(modals, PageManager.ModalForms.Count);
			Assert.Equal(open, global::Galbenia.Windows.Common.MessageBox.OpenBoxes.Count);
		}
	}
}
