/*
 * xUnit tests for cash and bank, fixed-asset and wage rules. One test calls the asset card's
 * depreciation method directly. The rest open pages or dialogs against a LocalServer whose answer
 * delegate serves the shipped .gaml views, matches service calls by path suffix to canned JSON,
 * and gives any other call a null or false result. Page tests boot the client, register the page
 * assembly and the CM control tags, drive controls and message boxes by name, and give the
 * dispatcher a second wherever server answers must land. Many delegates log each request as path
 * and body on a line of its own, and the assertions read that log or values captured from the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage.Report;
using IndustryTradeClient.PAManage.BusinessManage;
using IndustryTradeClient.WAManage.BusinessManage.Data;
using IndustryTradeClient.WAManage.BusinessManage.Setting;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// One rule of each of cash and bank (CAManage), fixed assets (PAManage) and wages (WAManage),
	/// through the modules' own code; the pages open from the views shipped with the web application.
	/// </summary>
	[Collection("Client UI thread")]
	public class CAPAWATests
	{
		// Double-declining balance: the net value over 6 x years (less the months used this year),
		// and straight-line over what is left in the last 24 months.
		[Fact]
		public void DoubleDecliningDepreciationTurnsStraightLineInTheLastTwoYears()
		{
			// The card's method is called directly, without opening its page.
			FixAssetAddAction card = new FixAssetAddAction();
			double rate = 0, amount = 0;

			// Original value 12000, net value 9000, a 60-month life and no months used. Sixty
			// months are 5 years, so 9000 / (6 × 5) = 300 a month, and 300 / 12000 gives the rate
			// 2.5 percent.
			Assert.True(card.CalcDepreciation("双倍余额递减法", 12000, 0, 9000, 0, 0, 60, 0, 0, ref rate, ref amount));
			// The third argument compares to 6 decimal places.
			Assert.Equal(300, amount, 6);
			Assert.Equal(2.5, rate, 6);

			// With 40 of 60 months used, 20 are left, which is inside the last 24, so the method
			// goes straight-line: the net 3000 less the 200 given in the fifth argument, over 20
			// months, is 140.
			Assert.True(card.CalcDepreciation("双倍余额递减法", 12000, 0, 3000, 0, 200, 60, 40, 0, ref rate, ref amount));
			Assert.Equal(140, amount, 6);

			// Fully depreciated: nothing more.
			Assert.False(card.CalcDepreciation("双倍余额递减法", 12000, 0, 0, 0, 0, 60, 60, 0, ref rate, ref amount));
		}

		// Receivables ageing: a customer's detail runs from the start of the current period to the
		// ageing cut-off date, and from the cut-off date itself when the cut-off comes before the
		// period start.
		[Fact]
		public void AgeingDetailRunsFromThePeriodStartOrTheCutOff()
		{
			string requests = string.Empty;
			// The delegate reads this when the start-date call arrives, so changing it between the
			// two clicks changes what the page is told.
			string periodStart = "2026-03-01";
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// The ageing list's cut-off is 2026-03-15, and its one row is customer 00001; the
				// detail service answers with an empty list.
				string text = path.EndsWith("AccountYearAnalysisService.ajax") ? "{\"result\":{\"queryParams\":{\"EndDate\":\"2026-03-15\"},\"dataSource\":[{\"usercode\":\"001\",\"btypeid\":\"00001\",\"fullname\":\"甲公司\"}]}}"
					: path.EndsWith("/CurrJxcPeriodToStartDate") ? "{\"result\":\"" + periodStart + "\"}"
					: path.EndsWith("ComeAndGoDetailService.ajax") ? "{\"result\":{\"queryParams\":{},\"IsGM\":false,\"dataSource\":[]}}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(AccountYearAnalysisAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/CAManage/Report/AccountYearAnalysis.gaml",
					new HashObject(new[] { "EndDate", "powerdetail" }, new object[] { "2026-03-15 00:00:00", new string('1', 200) }));
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				((CMXWGrid)form.FindControl("grid")).SelectedRowIndex = 0;

				((Button)form.FindControl("btnDetailView")).DoClick();
				// Moves the period start past the cut-off for the second click only.
				periodStart = "2026-04-01";
				((Button)form.FindControl("btnDetailView")).DoClick();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				// Walks a copy of the list, because closing pages can change PageManager.MDIForms
				// during the loop.
				foreach (Form page in new List<Form>(PageManager.MDIForms)) page.Close(true);
			}

			// Keeps only the detail service's own loads, those followed by a JSON body, which
			// should be one per click.
			string[] details = Array.FindAll(requests.Split('\n'), r => r.StartsWith("/IndustryTradeServer/IndustryTradeServer.CAManage.Report.CTypeComeAndGoDetailService.ajax {"));
			Assert.Equal(2, details.Length);
			// First click: the period start 03-01 comes before the cut-off 03-15, so the detail
			// runs from 03-01 to 03-15.
			Assert.Contains("\"BeginDate\":\"2026-03-01\",\"EndDate\":\"2026-03-15\"", details[0]);
			// Second click: the start 04-01 comes after the cut-off, so the detail begins at the
			// cut-off itself.
			Assert.Contains("\"BeginDate\":\"2026-03-15\",\"EndDate\":\"2026-03-15\"", details[1]);
			Assert.Contains("\"CTypeId\":\"00001\"", details[1]);
		}

		// The wage sheet: an edited item recomputes the row - taxable base (taxed income less taxed
		// deductions), the personal tax the server works out from it, gross, deductions and net
		// pay - and with small change held back (nDetainType 3) pays out in tens, carrying the rest.
		[Fact]
		public void WageSheetRecomputesTaxNetPayAndHeldBackChange()
		{
			string requests = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// nDetainType 3 holds back small change, and the wage period is 3. The items are
				// two taxed incomes (ids 2 and 5), the tax deduction 1, which is itself untaxed,
				// and a taxed deduction 4; the row's column for each item is salaryitem followed
				// by its id.
				string text = path.EndsWith("GZInputPayDetailService.ajax") ? "{\"result\":{\"nDetainType\":3,\"nOpenPeriod\":1}}"
					: path.EndsWith("/GetCWPeriod") ? "{\"result\":3}"
					: path.EndsWith("/GetItemsPubufts") ? "{\"result\":[]}"
					: path.EndsWith("/GetPaySalaryItem") ? "{\"result\":[{\"id\":2,\"type\":\"I\",\"name\":\"基本工资\",\"tax\":1},{\"id\":5,\"type\":\"I\",\"name\":\"奖金\",\"tax\":1},"
						+ "{\"id\":1,\"type\":\"D\",\"name\":\"个人所得税\",\"tax\":0},{\"id\":4,\"type\":\"D\",\"name\":\"社保\",\"tax\":1}]}"
					: path.EndsWith("/GetGZData") ? "{\"result\":[{\"etypeid\":\"00001\",\"salaryitem2\":0,\"salaryitem5\":500,\"salaryitem1\":0,\"salaryitem4\":300,\"ldetaintotal\":4.56}]}"
					: path.EndsWith("/GetGZPersonTax") ? "{\"result\":111.5}"
					: "{\"result\":false}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(GZInputPayDetailAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/WAManage/BusinessManage/Data/GZInputPayDetail.gaml",
					new HashObject(new[] { "SelectIndex" }, new object[] { 3 }));
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				CMXWGrid grid = (CMXWGrid)form.FindControl("grid");
				// Setting the first income to 8000 makes the page's own code recompute the whole
				// row.
				grid.Columns["salaryitem2"].SetValue(0, 8000d);
				IHashObject row = grid.GetRowData(0);

				// Taxable base: the taxed incomes 8000 + 500, less the taxed deduction 300, give
				// 8200.
				Assert.Equal(8200, row.GetValue<double>("yjtotal"), 6);
				Assert.Equal(111.5, row.GetValue<double>("salaryitem1"), 6);
				// Gross pay is 8000 + 500 = 8500, and the deductions are the tax 111.5 plus 300,
				// or 411.5.
				Assert.Equal(8500, row.GetValue<double>("yftotal"), 6);
				Assert.Equal(411.5, row.GetValue<double>("yktotal"), 6);
				// Net pay is 8500 − 411.5 = 8088.5.
				Assert.Equal(8088.5, row.GetValue<double>("sftotal"), 6);
				// Adding the 4.56 already held gives 8093.06 to pay. Paid in tens, that is 8090,
				// and the remaining 3.06 stays held.
				Assert.Equal(8090, row.GetValue<double>("klsftotal"), 6);
				Assert.Equal(3.06, row.GetValue<double>("detaintotal"), 6);
				form.Close();
			}

			// The tax must be asked for on the 8200 base in period 3.
			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Data.GZInputPayDetailService.ajax/GetGZPersonTax {\"money\":8200.0,\"period\":3}", requests);
		}

		// The borrowing detail's grid pages with the report's own query: the grid's data context is the query.
		[Fact]
		public void BorrowingDetailPagesWithTheReportQuery()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// The report's query carries ETypeId 00002, and the test expects the grid to page
				// with exactly that query.
				return Encoding.UTF8.GetBytes(path.EndsWith("BorrowMoneyDetailService.ajax")
					? "{\"result\":{\"queryParams\":{\"ETypeId\":\"00002\"},\"IsGM\":false,\"dataSource\":[{\"vchcode\":3,\"vchtype\":45}]}}"
					: "{\"result\":null}");
			};

			IHashObject loading = null;
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BorrowMoneyDetailAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/CAManage/Report/BorrowMoneyDetail.gaml",
					new HashObject(new[] { "powerdetail" }, new object[] { new string('1', 200) }));
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				CMXWGrid grid = (CMXWGrid)form.FindControl("grid");
				// Subscribed only after the page has loaded, so only the refresh below can set the
				// captured query.
				grid.GridDataLoading += delegate(object sender, DataGridLoadingorFindEventArgs e) { loading = e.QueryParams; };
				// The test expects this refresh of page 0 to raise GridDataLoading.
				grid.Pager.RefreshPage(0, null);
				form.Close();
			}

			Assert.Equal("00002", loading.GetValue<string>("ETypeId"));
		}

		// Depreciation (计提折旧): a workload-method row whose workload still matches the server's is
		// ticked on double-click.
		[Fact]
		public void AnUnchangedWorkloadRowIsTickedForDepreciation()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// One workload-method row with 20 days of work and an empty tick column; the
				// server's check returns the same 20, so the row counts as unchanged.
				string text = path.EndsWith("FixedAssetDepreciationService.ajax")
					? "{\"result\":{\"queryParams\":{},\"IsGM\":false,\"dataSource\":[{\"vchcode\":7,\"fullname\":\"车床\",\"deptype\":\"工作量法\",\"workday\":20,\"deptotal\":150.0,\"zhe\":\"\"}]}}"
					: path.EndsWith("/CheckWorkDays") ? "{\"result\":20}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(FixedAssetDepreciationAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/PAManage/BusinessManage/FixedAssetDepreciation.gaml",
					new HashObject(new[] { "powerdetail" }, new object[] { new string('1', 200) }));
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				CMXWGrid grid = (CMXWGrid)form.FindControl("grid");
				// Double-clicking the first row must put "√" in its tick column.
				grid.DoRowDoubleClick(0);

				Assert.Equal("√", grid.GetRowData(0).GetValue<string>("zhe"));
				form.Close();
			}
		}

		// Piece-work template (计件工资模板): the stored use flag (1 = 在用) is the inverse of the
		// dialog's box, so a template in use opens unticked and is saved back as in use.
		[Fact]
		public void PieceWorkTemplateKeepsItsUseFlagThroughTheDialog()
		{
			string saved = null;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// Keeps the save body for the assertion after the server is disposed.
				if (path.EndsWith("/AUPieceWorkTemplate")) saved = body;
				return Encoding.UTF8.GetBytes(path.EndsWith("/AUPieceWorkTemplate") ? "{\"result\":1}" : "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());

				GZPieceWorkTemplateAddAction action = new GZPieceWorkTemplateAddAction();
				// The stored flag 1 means the template is in use.
				action.PageParams["baseData"] = new HashObject(new[] { "id", "Name", "UserCode", "Use" }, new object[] { 7, "模板A", "01", 1 });
				action.ExecuteModal();
				// The box shows the inverse of the stored flag, so a template in use opens
				// unticked; the box is then saved untouched.
				Assert.False(action.Form.FindControl<CheckBox>("cbUse").IsChecked);
				action.Form.FindControl<Button>("__button1").DoClick();
			}

			// After id, name and code, the saved row must still carry the use flag 1.
			Assert.Contains("[7,\"模板A\",\"01\",1,\"\",\"M\"]", saved);
		}

		// Piece-work template (计件工资模板): deleting a template deletes its own entries, by their rec.
		[Fact]
		public void DeletingAPieceWorkTemplateDeletesItsOwnEntries()
		{
			string requests = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// Template 7 has two entries, recs 21 and 22.
				string text = path.EndsWith("/GetTemplateList") ? "{\"result\":[{\"id\":7,\"name\":\"模板A\",\"use\":1}]}"
					: path.EndsWith("/GetTemplateDetailByID") ? "{\"result\":[{\"rec\":21},{\"rec\":22}]}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(GZPieceWorkTemplateAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/WAManage/BusinessManage/Setting/GZPieceWorkTemplate.gaml", new HashObject());
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				((CMXWGrid)form.FindControl("gridTemplate")).SelectedRowIndex = 0;
				((Button)form.FindControl("btnTemplateDelete")).DoClick();
				var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
				// Answers the delete prompt, the newest box, with 0.
				boxes[boxes.Count - 1].Close(0);
				form.Close(true);
			}

			// The trailing space matches only the DeleteDetailById call followed by its body.
			string[] deletes = Array.FindAll(requests.Split('\n'), r => r.Contains("/DeleteDetailById "));
			Assert.Equal(2, deletes.Length);
			// One delete per entry, in the order the server listed them.
			Assert.EndsWith("{\"rec\":21}", deletes[0]);
			Assert.EndsWith("{\"rec\":22}", deletes[1]);
		}

		// Income-tax brackets (个人所得税设置): when saving the edited group fails on a switch of
		// group, the edited group stays current, and a later save goes to it.
		[Fact]
		public void AFailedSaveOnSwitchingTaxGroupKeepsTheEditedGroup()
		{
			string requests = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// Three groups, recs 1 to 3, with base points 5000, 3500 and 800. Updating a group
				// succeeds with 1, but saving the rate list returns 0.
				string text = path.EndsWith("/GetTaxRateGroup") ? "{\"result\":[{\"rec\":1,\"fullname\":\"甲\",\"taxstart\":\"5000\"},"
						+ "{\"rec\":2,\"fullname\":\"乙\",\"taxstart\":\"3500\"},{\"rec\":3,\"fullname\":\"丙\",\"taxstart\":\"800\"}]}"
					: path.EndsWith("/GetTaxRateListByGroup") ? "{\"result\":[{\"min\":0,\"max\":\"＋∞\",\"rate\":0,\"rateshow\":\"0%\",\"tax\":0}]}"
					: path.EndsWith("/UpdateTaxRateGroup") ? "{\"result\":1}"
					: path.EndsWith("/SaveTaxRateList") ? "{\"result\":0}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(GZPersonTaxCalcAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/WAManage/BusinessManage/Setting/GZPersonTaxCalc.gaml", new HashObject());
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				TreeView groups = (TreeView)form.FindControl("tvTaxGroup");
				NumberEdit basePoint = (NumberEdit)form.FindControl("txtBasePoint");
				var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
				// Counted before any switch, so boxes at this index and above are the ones the
				// test opened.
				int open = boxes.Count;
				// Switches to the second group, 乙 (rec 2), and answers each box that raises with
				// 1; the loop ends only because each closed box leaves OpenBoxes.
				groups.SelectedNode = groups.ChildNodes[1];
				while (boxes.Count > open) boxes[boxes.Count - 1].Close(1);
				// Empties 乙's base point, so the group is left edited when the next switch comes.
				basePoint.Text = "";
				// The switch to 丙 (rec 3) raises two boxes, the one at index open and the newest,
				// and both are answered with 0.
				groups.SelectedNode = groups.ChildNodes[2];
				boxes[open].Close(0);
				boxes[boxes.Count - 1].Close(0);

				// A valid base point, for whichever group is still current.
				basePoint.Text = "3600";
				((Button)form.FindControl("btnSave")).DoClick();
				while (boxes.Count > open) boxes[boxes.Count - 1].Close(0);
				form.Close(true);
			}

			// The save must go to rec 2 with 3600, which shows the failed switch left 乙 current
			// instead of 丙.
			Assert.Contains("/UpdateTaxRateGroup {\"ARec\":2,\"ATaxStart\":3600", requests);
		}
	}
}
