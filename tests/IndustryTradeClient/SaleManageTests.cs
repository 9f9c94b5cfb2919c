using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.SaleManage;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SaleManage.Bills;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using IndustryTradeClient.SaleManage.BusinessManage;
using IndustryTradeClient.SaleManage.Report;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// The sale bill's form, its view shipped with the web application, bound to BillSaleAction.
	/// </summary>
	public class SaleTestForm : BillSaleForm
	{
		public void Bind()
		{
			InitializeAction();
		}
	}

	/// <summary>
	/// The sale bill's title check (BillSaleChecker.CheckTitle) on a form's rounding boxes.
	/// </summary>
	public class SaleTitleCheck : BillSaleChecker
	{
		public SaleTitleCheck(BillSaleForm form) : base(new TBills(), form) { }

		public bool Refuses()
		{
			FBillData = new BillData();
			FBatchErrorMsg.ClearMsg();
			CheckTitle();
			return FBatchErrorMsg.HasMsg();
		}
	}

	/// <summary>
	/// The sale order's line check (BillSaleOrderChecker.CheckDetail) of a checker made from the bill alone.
	/// </summary>
	public class SaleOrderLineCheck : BillSaleOrderChecker
	{
		public SaleOrderLineCheck() : base(new TBills()) { }

		public bool Refuses(BillDetail detail)
		{
			FBillData = new BillData();
			FBillData.Details = new List<BillDetail> { detail };
			FBatchErrorMsg.ClearMsg();
			CheckDetail();
			return FBatchErrorMsg.HasMsg();
		}
	}

	/// <summary>
	/// The commission settlement bill's form, its view shipped with the web application, bound to BillCommissionSettleAction.
	/// </summary>
	public class SettleTestForm : BillCommissionSettleForm
	{
		public void Bind()
		{
			InitializeAction();
		}
	}

	/// <summary>
	/// The commission settlement bill with its line fields named as the bill configuration names them.
	/// </summary>
	public class SettleTestAction : BillCommissionSettleAction
	{
		public SettleTestAction(BillCommissionSettleForm form) : base(form)
		{
			foreach (TBillColumnNumField field in new[] { TBillColumnNumField.baseunit, TBillColumnNumField.vchcode, TBillColumnNumField.dlyorder, TBillColumnNumField.vchtype, TBillColumnNumField.custom5, TBillColumnNumField.comment, TBillColumnNumField.tax, TBillColumnNumField.edittax, TBillColumnNumField.baseqty, TBillColumnNumField.qty, TBillColumnNumField.total, TBillColumnNumField.discounttotal, TBillColumnNumField.taxtotal, TBillColumnNumField.tax_total, TBillColumnNumField.unit, TBillColumnNumField.price, TBillColumnNumField.discountprice, TBillColumnNumField.taxprice })
				FBills.BillMainFields[field] = new BillColumn { szDataBaseName = field.ToString() };
		}
	}

	/// <summary>
	/// Sales: the sale order's column rule, the sale bill's rounding check and order write-back, the commission cost report's query, the commission settlement's load at zero tax, the quote formula page and the order follow report's masking.
	/// </summary>
	[Collection("Client UI thread")]
	public class SaleManageTests
	{
		// Until a line has its goods, only the goods and warehouse columns can be edited.
		[Fact]
		public void SaleOrderLineWithoutGoodsEditsOnlyGoodsAndWarehouse()
		{
			BillSaleOrderAction order = new BillSaleOrderAction(new BillSaleOrderForm());
			IHashObject empty = new HashObject(new[] { "ptypeid" }, new object[] { "" });
			IHashObject withGoods = new HashObject(new[] { "ptypeid" }, new object[] { "00001" });

			Assert.True(order.ColumnCanModify(new SelectorColumn { DataField = "pfullname" }, 1, empty));
			Assert.True(order.ColumnCanModify(new SelectorColumn { DataField = "kusercode" }, 1, empty));
			Assert.False(order.ColumnCanModify(new NumberColumn { DataField = "qty" }, 1, empty));
			Assert.False(order.ColumnCanModify(new NumberColumn { DataField = "price" }, 1, null));
			Assert.True(order.ColumnCanModify(new NumberColumn { DataField = "qty" }, 1, withGoods));
		}

		// A sale order checker made from the bill alone checks its goods lines: a line with a quantity passes, one without is refused.
		[Fact]
		public void SaleOrderCheckerFromTheBillAloneChecksItsLines()
		{
			Assert.False(new SaleOrderLineCheck().Refuses(new BillDetail { usedtype = 1, ptypeid = "00001", rowNo = 1, qty = 2, price = 10, total = 20 }));
			Assert.True(new SaleOrderLineCheck().Refuses(new BillDetail { usedtype = 1, ptypeid = "00001", rowNo = 1 }));
		}

		// The commission cost detail loads a page with its own query filled up from the report's: what the pager's query lacks comes from the report, what it has stays.
		[Fact]
		public void CommissionCostDetailLoadsWithTheReportQuery()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("CommissionCostDetailService.ajax")
					? "{\"result\":{\"queryParams\":{\"PTypeId\":\"00007\",\"EndDate\":\"2026-03-31\"},\"IsGM\":false,\"dataSource\":[]}}"
					: "{\"result\":null}");
			};

			IHashObject own = new HashObject(new[] { "PTypeId" }, new object[] { "00009" });
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BillSaleOrderAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/SaleManage/Report/Commission/CommissionCostDetail.gaml",
					new HashObject(new[] { "powerdetail" }, new object[] { new string('1', 200) }));
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				((CMXWGrid)form.FindControl("grid")).Pager.Refresh(own, null);
				form.Close();
			}

			Assert.Equal("2026-03-31", own.GetValue<string>("EndDate"));
			Assert.Equal("00009", own.GetValue<string>("PTypeId"));
		}

		// The quote formula page lists the goods' saved formulas as soon as it opens.
		[Fact]
		public void QuoteFormulaListsTheSavedFormulasOnOpen()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("/GetFormulaData") ? "{\"result\":[{\"formula\":\" 零售价 * 0.9 \"}]}"
					: path.EndsWith("/GetPtypePriceColumn") ? "{\"result\":[]}"
					: "{\"result\":{\"ViewCost\":true}}");
			};

			QuoteFormulaAction action;
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				action = new QuoteFormulaAction { PageParams = new HashObject(new[] { "ptypeid" }, new object[] { "00001" }) };
				action.Execute();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			}

			Assert.Equal(1, action.Form.FindControl<XWGrid>("mainGrid").RecordCount);
		}

		// A sale row loaded into the commission settlement at zero tax keeps its discount: the tax-inclusive total is the discounted one.
		[Fact]
		public void CommissionSettlementAtZeroTaxKeepsTheDiscount()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView("IndustryTradeClient/SaleManage/Bills/BillCommissionSettle.gaml");
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("/GetPtypeTaxRate") ? "{\"result\":0}" : "{\"result\":null}");
			};

			SettleTestForm form;
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				GlobalStaticParams.IniAllBillHook(new List<object>());
				form = GamlReader.LoadForm<SettleTestForm>("SaleManage/Bills/BillCommissionSettle.gaml");
				form.FindControl<XWSelectorEdit>("edtBType").Value = "";
				form.FindControl<XWSelectorEdit>("edtSettleBType").Value = "";
				SettleTestAction settle = new SettleTestAction(form);
				form.Bind();
				settle.LoadBillDataFromOther(new HashObject(new[] { "details" }, new object[] { new List<object> { new HashObject(
					new[] { "ptypeid", "qty", "unit", "price", "discountprice", "taxprice", "total", "discounttotal", "comment" },
					new object[] { "00001", 10d, 1, 10d, 9d, 9d, 100d, 90d, "a" }) } }), true);
			}

			Assert.Equal(90d, form.FindControl<CMXWGrid>("MainGrid").GetRowData(0).GetValue<double>("tax_total"));
		}

		// Without the cost right, the order follow report's document grid masks the cancelled and unfilled amounts in its rows, as it does the tax-inclusive one.
		[Fact]
		public void SaleOrderFollowMasksTheDocumentAmountsWithoutTheCostRight()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith(".ajax") ? "{\"result\":{\"queryParams\":{\"CheckViewCost\":false},\"dataSource\":[]}}"
					: path.EndsWith("/IsDBToPager") ? "{\"result\":false}"
					: "{\"result\":null}");
			};

			SaleOrderFollowAction action = new SaleOrderFollowAction();
			IHashObject row = new HashObject(new[] { "tax_total", "canceltotal", "nototal" }, new object[] { 100d, 30d, 70d });
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				action.Form.FindControl<TreeView>("tvParRec").AppendChild(new TreeNode());
				action.Execute();
				CMXWGrid grid = action.Form.FindControl<CMXWGrid>("detailGrid1");
				foreach (string field in new[] { "tax_total", "canceltotal", "nototal" })
					grid.Columns.Add(new NumberColumn { DataField = field });
				grid.DataSource = new HashObjectList { row };
				action.Form.Close();
			}

			Assert.Equal("***", row["canceltotal"]);
			Assert.Equal("***", row["nototal"]);
		}

		// The sale bill's page from its view, with the rounding amount and type filled in before the
		// page binds its controls (an edit afterwards would go to the page's change handling).
		private static SaleTitleCheck SaleBill(string rasureTotal, string roundingType)
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				return path.EndsWith("/BillSale.gaml") ? LocalServer.SiteView("IndustryTradeClient/SaleManage/Bills/BillSale.gaml") : null;
			};

			SaleTestForm form;
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				form = GamlReader.LoadForm<SaleTestForm>("SaleManage/Bills/BillSale.gaml");
			}
			form.FindControl<NumberEdit>("edtRasureTotal").Text = rasureTotal;
			form.FindControl<XWSelectorEdit>("edtOType").Value = roundingType;
			new BillSaleAction(form);
			form.Bind();
			return new SaleTitleCheck(form);
		}

		// A sale bill with a rounding amount (抹零) must name the rounding type; without an amount none is needed.
		[Fact]
		public void SaleBillWithARoundingAmountNeedsARoundingType()
		{
			Assert.True(SaleBill("0.5", "").Refuses());
			Assert.False(SaleBill("0.5", "00001").Refuses());
			Assert.False(SaleBill("0", "").Refuses());
		}

		// A saved sale row moved to another sale order gives the new order its quantity and the old one its quantity back.
		[Fact]
		public void ASaleRowMovedToAnotherOrderGivesTheOldOrderItsQuantityBack()
		{
			GlobalStaticParams.IniAllBillHook(new List<object>());
			BillSaleXml xml = new BillSaleXml(11);
			xml.BillState = TBillState.bsModify;
			xml.SetBackDetailData(new List<object> { new HashObject(new[] { "dlyorder", "ptypeid", "ktypeid", "qty", "sourcevchcode", "sourcedlyorder", "sourcevchtype" }, new object[] { 1, "P1", "K1", 5d, 100, 1, 151 }) });
			BillData bill = new BillData();
			bill.Details = new List<BillDetail> { new BillDetail { dlyorder = 1, ptypeid = "P1", ktypeid = "K1", qty = 5, sourcevchcode = 200, sourcedlyorder = 2, sourcevchtype = 151 } };
			xml.FormatAllXml(TBillProcessType.Alter, bill, new List<TBillSerialInfo>());

			List<XElement> orders = XDocument.Parse(xml.ToQtyXml).Root.Elements("Record").ToList();
			Assert.Equal("5", orders.Single(r => r.Attribute("OrderVchcode").Value == "200").Attribute("Qty").Value);
			Assert.Equal("-5", orders.Single(r => r.Attribute("OrderVchcode").Value == "100").Attribute("Qty").Value);
		}
	}
}
