/*
 * Covers the purchase-management client: which cells of a purchase bill row may be edited, report
 * and bill pages opened against a local server, and the XML a purchase bill is saved as. Each page
 * case follows the same sequence: an answer delegate serves the site's views for .gaml paths and
 * canned JSON for service calls, a LocalServer is started on it, and a BootLoaderApplication is
 * built. The document URI is then pointed at the server, the IndustryTrade path map and the CM tag
 * library are registered, and the page opens. Global settings a case changes are saved first and
 * put back in finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.BuyManage;
using Galbenia.Windows.Controls;
using IndustryTradeClient.BuyManage.Bills;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// A purchase bill that has just been opened: it has no source bill yet.
	/// </summary>
	public class NewPurchaseBillAction : BillBuyAction
	{
		/// <summary>
		/// The bill starts with a freshly made TBillSourceInfo, which stands for no source bill
		/// having been chosen.
		/// </summary>
		public NewPurchaseBillAction()
		{
			BillSourceInfo = new TBillSourceInfo();
		}
	}

	/// <summary>
	/// Price-comparison bill making on its view alone: its start, which sets up the grids' columns, is left out.
	/// </summary>
	public class PriceMakeBillOnItsView : PriceMakeBillAction
	{
		/// <summary>
		/// Doing nothing here leaves the form to the case, which applies its template and finds its
		/// controls itself.
		/// </summary>
		public override void Initialize()
		{
		}
	}

	/// <summary>
	/// Which cells of a purchase bill's row may be edited (BillBuyAction.ColumnCanModify).
	/// </summary>
	[Collection("Client UI thread")]
	public class BuyManageTests
	{
		// With quick entry scheme two (system setting 146) on, a row takes its quantity and its
		// warehouse only once it has a product.
		[Fact]
		public void ARowTakesItsQuantityAndWarehouseOnlyOnceItHasAProduct()
		{
			// Setting 146 is global and is set before the bill is built, so it also holds for
			// later cases in this collection.
			GlobalStaticParams.SetOneSysCon(146, 1);
			NewPurchaseBillAction bill = new NewPurchaseBillAction();
			IHashObject empty = new HashObject();
			// The two rows differ only in ptypeid, so any change in the answers comes from the
			// product alone.
			IHashObject withProduct = new HashObject(new[] { "ptypeid" }, new object[] { "00001" });
			Column qty = new Column { DataField = "qty" };
			Column warehouse = new Column { DataField = "kusercode" };

			// With no product in the row, both the quantity and the warehouse cells are refused.
			Assert.False(bill.ColumnCanModify(qty, 1, empty));
			Assert.False(bill.ColumnCanModify(warehouse, 1, empty));
			Assert.True(bill.ColumnCanModify(qty, 1, withProduct));
			Assert.True(bill.ColumnCanModify(warehouse, 1, withProduct));
		}

		// With the query cache on (system option 159) the order execution report pages at the framework's page size.
		[Fact]
		public void OrderExecutionReportPagesAtTheFrameworkSizeWithTheQueryCache()
		{
			// BuyExecuteCourseService.ajax gets a query result with an empty data source; any
			// other service call gets a null result.
			System.Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return Tests.Client.LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("BuyExecuteCourseService.ajax")
					? "{\"result\":{\"queryParams\":{},\"IsGM\":false,\"dataSource\":[]}}" : "{\"result\":null}");
			};
			// The cache flag and the page size are both static settings, so their values are kept
			// here and restored in finally.
			bool useCache = ApplicationSet.QueryAutoUseCache;
			int pageSize = global::Galbenia.Windows.Common.ClientSettings.GridDefaultPagerPageSize;
			ApplicationSet.QueryAutoUseCache = true;
			// A grid page size of 37 can only have come from this setting.
			global::Galbenia.Windows.Common.ClientSettings.GridDefaultPagerPageSize = 37;
			try
			{
				using (Tests.Client.LocalServer server = new Tests.Client.LocalServer(answer))
				{
					// The same four setup steps appear in every page case in this file.
					new global::Galbenia.Windows.Framework.BootLoaderApplication();
					System.Windows.Browser.HtmlPage.Document.DocumentUri = new System.Uri(server.Url + "Default.gspx");
					PageManager.RegisterPathMap("IndustryTrade", typeof(BillBuyAction).Assembly);
					global::Galbenia.Windows.Gaml.TagLibrary.Register(new Grasp.IndustryTrade.Controls.CMControls.CMControlTagLibrary());

					// powerdetail is passed as 200 '1' characters.
					Form form = PageManager.ShowPage("IndustryTrade/BuyManage/Report/BuyExecuteCourse.gaml",
						new HashObject(new[] { "number", "powerdetail" }, new object[] { "CG-1", new string('1', 200) }));
					Assert.Equal(37, ((DataGrid)form.FindControl("grid")).PageSize);
					// The form is closed so that no page from this case is still open for the next
					// one.
					form.Close();
				}
			}
			finally
			{
				ApplicationSet.QueryAutoUseCache = useCache;
				global::Galbenia.Windows.Common.ClientSettings.GridDefaultPagerPageSize = pageSize;
			}
		}

		// The inspection report (检验报告): an edited report closes when the user declines to save it.
		[Fact]
		public void AnEditedInspectionReportClosesWhenTheUserDeclinesToSave()
		{
			// The report returned by BuyTestingReportService.ajax has an InputNo equal to the
			// operator name set below.
			System.Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return Tests.Client.LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("BuyTestingReportService.ajax")
					? "{\"result\":{\"Vchcode\":0,\"TimeStamp\":0,\"HeadData\":{\"pfullname\":\"钢板\"},\"GridData\":[],\"InputNo\":\"张三\"}}" : "{\"result\":null}");
			};
			// The current operator name is global, so it is saved here and restored in finally.
			string operatorName = GlobalStaticParams.CurrOperatorName;
			GlobalStaticParams.CurrOperatorName = "张三";
			try
			{
				using (Tests.Client.LocalServer server = new Tests.Client.LocalServer(answer))
				{
					new global::Galbenia.Windows.Framework.BootLoaderApplication();
					System.Windows.Browser.HtmlPage.Document.DocumentUri = new System.Uri(server.Url + "Default.gspx");
					PageManager.RegisterPathMap("IndustryTrade", typeof(BillBuyAction).Assembly);
					global::Galbenia.Windows.Gaml.TagLibrary.Register(new Grasp.IndustryTrade.Controls.CMControls.CMControlTagLibrary());

					Form form = PageManager.ShowPage("IndustryTrade/BuyManage/BusinessManage/BuyTestingReport.gaml",
						new HashObject(new[] { "SourceVchtype", "SourceVchcode" }, new object[] { 147, 5 }));
					((TextEdit)form.FindControl("edtStandard")).Text = "A3";
					// Counting the boxes before Close means the prompt that Close opens is found
					// at index open.
					var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
					int open = boxes.Count;
					form.Close();
					// The test's name takes answer 1 to be declining the save.
					boxes[open].Close(1);

					Assert.False(form.IsShown);
					// A forced close removes the form whatever state the prompt left it in.
					form.Close(true);
				}
			}
			finally
			{
				GlobalStaticParams.CurrOperatorName = operatorName;
			}
		}

		// Price-comparison bill making (比价生单): printing with the report engine while the merged
		// view is shown binds the report to that merged grid.
		[Fact]
		public void PrintingTheMergedViewBindsTheReportToTheMergedGrid()
		{
			System.Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return Tests.Client.LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes("{\"result\":null}");
			};
			using (Tests.Client.LocalServer server = new Tests.Client.LocalServer(answer))
			{
				new global::Galbenia.Windows.Framework.BootLoaderApplication();
				System.Windows.Browser.HtmlPage.Document.DocumentUri = new System.Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BillBuyAction).Assembly);
				global::Galbenia.Windows.Gaml.TagLibrary.Register(new Grasp.IndustryTrade.Controls.CMControls.CMControlTagLibrary());

				// The action's Form is built without running Initialize.
				PriceMakeBillOnItsView action = new PriceMakeBillOnItsView();
				Form form = action.Form;
				// Applying the template creates the controls that FindControl looks up below.
				form.OnApplyTemplate();
				((CheckBox)form.FindControl("ptypeCollect")).IsChecked = true;
				Grasp.IndustryTrade.Controls.CMControls.CMReportAction print =
					(Grasp.IndustryTrade.Controls.CMControls.CMReportAction)form.FindControl("printAction");
				print.UseCarpaReport = true;
				// The print hook is called directly with the report action; it fills CarpaGrid,
				// which is read back below as a comma-separated list of grid names.
				action.DoBeforePrintExecute(new ReportInterceptorBeforeExecuteEventArgs(print));

				Assert.Equal("collectGrid,bottomGrid", print.CarpaGrid);
			}
		}

		// The invoice-mode setup (开票方式配置) of the purchase invoice detail report loads the bill
		// types of invoice mode 8.
		[Fact]
		public void InvoiceModeSetupLoadsTheBillTypesOfModeEight()
		{
			// Each request is added as "path body" on its own line, so the final assert can search
			// the whole log.
			string requests = string.Empty;
			System.Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return Tests.Client.LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes("{\"result\":null}");
			};
			using (Tests.Client.LocalServer server = new Tests.Client.LocalServer(answer))
			{
				new global::Galbenia.Windows.Framework.BootLoaderApplication();
				System.Windows.Browser.HtmlPage.Document.DocumentUri = new System.Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BillBuyAction).Assembly);
				global::Galbenia.Windows.Gaml.TagLibrary.Register(new Grasp.IndustryTrade.Controls.CMControls.CMControlTagLibrary());

				// The configuration dialog opens as a modal form, so it ends up at index open.
				int open = PageManager.ModalForms.Count;
				// The private click handler is called through reflection with a null sender and
				// empty event args, the same way a click would reach it.
				typeof(global::IndustryTradeClient.BuyManage.Report.InvoiceBuyDetailAction)
					.GetMethod("btnBillConfigClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(new global::IndustryTradeClient.BuyManage.Report.InvoiceBuyDetailAction(), new object[] { null, System.EventArgs.Empty });
				// Running the dispatcher for one second lets the queued requests reach the server
				// before the dialog is closed.
				System.Windows.Deployment.Current.Dispatcher.Run(System.TimeSpan.FromSeconds(1));
				PageManager.ModalForms[open].Close(true);
			}

			// In this request lmode is sent as the string "8".
			Assert.Contains("InvoiceVchSetService.ajax/GetDetail {\"lmode\":\"8\"}", requests);
		}

		// The bill settings (单据配置) of the workshop purchase detail report load the columns of mode 6.
		[Fact]
		public void WorkshopReportBillSettingsLoadTheColumnsOfModeSix()
		{
			string requests = string.Empty;
			System.Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return Tests.Client.LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes("{\"result\":null}");
			};
			using (Tests.Client.LocalServer server = new Tests.Client.LocalServer(answer))
			{
				new global::Galbenia.Windows.Framework.BootLoaderApplication();
				System.Windows.Browser.HtmlPage.Document.DocumentUri = new System.Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BillBuyAction).Assembly);
				global::Galbenia.Windows.Gaml.TagLibrary.Register(new Grasp.IndustryTrade.Controls.CMControls.CMControlTagLibrary());

				int open = PageManager.ModalForms.Count;
				typeof(global::IndustryTradeClient.BuyManage.Report.WorkShopBuyDetailAction)
					.GetMethod("btnBillConfigClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(new global::IndustryTradeClient.BuyManage.Report.WorkShopBuyDetailAction(), new object[] { null, System.EventArgs.Empty });
				System.Windows.Deployment.Current.Dispatcher.Run(System.TimeSpan.FromSeconds(1));
				PageManager.ModalForms[open].Close(true);
			}

			// Here lmode is a bare number, and the trailing comma shows that more fields follow in
			// the body.
			Assert.Contains("BillConfigService.ajax/GetConfig {\"cmode\":\"R\",\"lmode\":6,", requests);
		}

		// A purchase quote (询价单) with one open-ended tier (a price, no upper bound) is saved.
		[Fact]
		public void AQuoteWithOneOpenEndedTierIsSaved()
		{
			// saved keeps the body of the SaveData call, and the server answers it with false.
			string saved = null;
			System.Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return Tests.Client.LocalServer.SiteView(path);
				if (path.EndsWith("/SaveData")) saved = body;
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("/SaveData") ? "{\"result\":false}" : "{\"result\":null}");
			};
			using (Tests.Client.LocalServer server = new Tests.Client.LocalServer(answer))
			{
				new global::Galbenia.Windows.Framework.BootLoaderApplication();
				System.Windows.Browser.HtmlPage.Document.DocumentUri = new System.Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BillBuyAction).Assembly);
				global::Galbenia.Windows.Gaml.TagLibrary.Register(new Grasp.IndustryTrade.Controls.CMControls.CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/BuyManage/Bills/BillInquirePriceAU.gaml",
					new HashObject(new[] { "cMode", "powerdetail" }, new object[] { "A", new string('1', 200) }));
				((SelectorEdit)form.FindControl("edtBType")).Value = "00001";
				((SelectorEdit)form.FindControl("edtPType")).Value = "00002";
				((DataGrid)form.FindControl("grid")).AppendRowData(new HashObject(new[] { "qtydown", "price" }, new object[] { 0d, "12.5" }));
				((Button)form.FindControl("btnSave")).DoClick();
				System.Windows.Deployment.Current.Dispatcher.Run(System.TimeSpan.FromSeconds(1));
				form.Close(true);
			}

			Assert.Contains("12.5", saved);
		}

		// A purchase bill's row: product, warehouse, quantity and comment.
		private static BillData PurchaseBill(int dlyorder, string product, string comment)
		{
			// One detail row: product as given, warehouse K1, quantity 5.
			BillData bill = new BillData();
			bill.Details = new List<BillDetail> { new BillDetail { dlyorder = dlyorder, ptypeid = product, ktypeid = "K1", qty = 5, comment = comment } };
			return bill;
		}

		// A comment holding a double quote stays inside its attribute of the saved rows.
		[Fact]
		public void AQuoteInARowsCommentStaysInItsAttribute()
		{
			// The bill hooks are set to an empty list before the XML builder is made.
			GlobalStaticParams.IniAllBillHook(new List<object>());
			BillBuyXml xml = new BillBuyXml(34);
			xml.FormatAllXml(TBillProcessType.New, PurchaseBill(0, "P1", "12\" screen"), new List<TBillSerialInfo>());

			// Parsing DetailXml succeeds and gives back the raw quote only if the quote was
			// escaped inside the attribute.
			Assert.Equal("12\" screen", XDocument.Parse(xml.DetailXml).Root.Element("Record").Attribute("Comment").Value);
		}

		// A saved row edited to another product: the new product's stock takes the row and the
		// old product's stock gets its quantity back.
		[Fact]
		public void ARowEditedToAnotherProductGivesTheOldProductItsStockBack()
		{
			GlobalStaticParams.IniAllBillHook(new List<object>());
			BillBuyXml xml = new BillBuyXml(34);
			// In modify state the builder compares the bill with the saved rows; here saved row 1
			// held P1 in warehouse K1 with quantity 5.
			xml.BillState = TBillState.bsModify;
			xml.SetBackDetailData(new List<object> { new HashObject(new[] { "dlyorder", "ptypeid", "ktypeid", "qty" }, new object[] { 1, "P1", "K1", 5d }) });
			// Row 1 now holds P2 with quantity 5, so P2 gets +5 and P1 gets -5.
			xml.FormatAllXml(TBillProcessType.Alter, PurchaseBill(1, "P2", ""), new List<TBillSerialInfo>());

			// The stock XML carries one record per product affected, each with a signed Qty.
			List<XElement> stock = XDocument.Parse(xml.StockXml).Root.Elements("Record").ToList();
			Assert.Equal("5", stock.Single(r => r.Attribute("PTypeID").Value == "P2").Attribute("Qty").Value);
			Assert.Equal("-5", stock.Single(r => r.Attribute("PTypeID").Value == "P1").Attribute("Qty").Value);
		}
	}
}
