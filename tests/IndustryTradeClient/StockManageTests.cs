using System;
using System.Collections.Generic;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// The allot bill's form, its view shipped with the web application, bound to BillAllotAction.
	/// </summary>
	public class AllotTestForm : BillAllotForm
	{
		public void Bind()
		{
			InitializeAction();
		}
	}

	/// <summary>
	/// The allot bill's title check (BillAllotChecker.CheckTitle) on a bill's data.
	/// </summary>
	public class AllotTitleCheck : BillAllotChecker
	{
		public AllotTitleCheck(BillAllotForm form) : base(new TBills(), form) { }

		public bool Refuses(string outStore, string inStore)
		{
			FBillData = new BillData { ktypeid = outStore, ktypeid2 = inStore };
			FBatchErrorMsg.ClearMsg();
			CheckTitle();
			return FBatchErrorMsg.HasMsg();
		}
	}

	/// <summary>
	/// The fact stock out bill's form, its view shipped with the web application, bound to BillFactStockOutLibAction.
	/// </summary>
	public class FactOutTestForm : BillFactStockOutLibForm
	{
		public void Bind()
		{
			InitializeAction();
		}
	}

	/// <summary>
	/// The fact stock out bill's batch pick (SelectGridBlockNo) on the first row of a grid.
	/// </summary>
	public class FactOutBatchPick : BillFactStockOutLibAction
	{
		public FactOutBatchPick(BillFactStockOutLibForm form) : base(form) { }

		public void Pick(CMXWGrid grid)
		{
			billDateEdit = Form.FindControl<DateEdit>("edtBillDate");
			SelectGridBlockNo(grid, 0, grid.GetRowData(0), false, false);
		}

		// The page's buttons are not bound here.
		protected override void SetButtonEnable() { }
	}

	/// <summary>
	/// The commission stock's opening bill form, its view shipped with the web application, bound to BillIniCommissionAction.
	/// </summary>
	public class IniCommissionTestForm : BillIniCommissionForm
	{
		public void Bind()
		{
			InitializeAction();
		}
	}

	/// <summary>
	/// The commission stock's opening bill's batch pick (SelectGridBlockNo) on the first row of a grid.
	/// </summary>
	public class IniCommissionBatchPick : BillIniCommissionAction
	{
		public IniCommissionBatchPick(BillIniCommissionForm form) : base(form) { }

		public void Pick(CMXWGrid grid)
		{
			billDateEdit = Form.FindControl<DateEdit>("edtBillDate");
			SelectGridBlockNo(grid, 0, grid.GetRowData(0), false, false);
		}

		// The page's buttons are not bound here.
		protected override void SetButtonEnable() { }
	}

	[Collection("Client UI thread")]
	public class StockManageTests
	{
		// An allot moves goods between two warehouses: the same one out and in is refused.
		[Fact]
		public void AllotBillRefusesTheSameWarehouseOutAndIn()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				return path.EndsWith("/BillAllot.gaml") ? LocalServer.SiteView("IndustryTradeClient/StockManage/Bills/BillAllot.gaml") : null;
			};

			AllotTestForm form;
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				form = GamlReader.LoadForm<AllotTestForm>("StockManage/Bills/BillAllot.gaml");
			}
			new BillAllotAction(form);
			form.Bind();
			// The bill's configuration names the two warehouse boxes.
			form.FindControl<XWSelectorEdit>("edtKType").Label = "收货仓库";
			form.FindControl<XWSelectorEdit>("edtKType2").Label = "发货仓库";

			AllotTitleCheck check = new AllotTitleCheck(form);

			Assert.True(check.Refuses("00001", "00001"));
			Assert.False(check.Refuses("00001", "00002"));
			Assert.False(check.Refuses("", ""));
		}

		// The other stock-in/out detail: its view-bill button is open only while the selected row is a bill; its print button prints.
		[Fact]
		public void OtherStockDetailViewsABillOnlyFromABillRowAndPrints()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("OtherInStockDetailService.ajax")
					? "{\"result\":{\"queryParams\":{\"cMode\":\"I\"},\"IsGM\":false,\"dataSource\":[{\"vchcode\":12,\"vchtype\":17},{\"vchcode\":0,\"vchtype\":0}]}}"
					: "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(global::IndustryTradeClient.StockManage.Report.OtherInStockDetailAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/StockManage/Report/OtherInStockDetail.gaml",
					new Carpa.Collections.HashObject(new[] { "cMode", "powerdetail" }, new object[] { "I", new string('1', 200) }));
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				CMXWGrid grid = (CMXWGrid)form.FindControl("grid");
				Button view = (Button)form.FindControl("btnView");

				grid.SelectedRowIndex = 1;
				Assert.False(view.IsEnabled);
				grid.SelectedRowIndex = 0;
				Assert.True(view.IsEnabled);

				// Its print button prints the grid through the page's print action.
				((Button)form.FindControl("btnPrint")).DoClick();
				Assert.NotNull(((CMReportAction)form.FindControl("printAction")).LastReport);
				form.Close();
			}
		}

		// A counted product without an auxiliary unit (its rates are 0) still gets its loss draft.
		[Fact]
		public void CountDifferenceOfAProductWithoutAuxiliaryUnitBuildsItsDraft()
		{
			string requests = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("CheckGoodsMakeDraftPreviewService.ajax")
					? "{\"result\":{\"LogInDate\":\"2026-12-01\",\"dataSource\":[{\"ktypeid\":\"00001\",\"ptypeid\":\"00002\",\"baseqtydiff\":-2}]}}"
					: path.EndsWith("/GetTopOtype") ? "{\"result\":{\"rec\":0,\"atypeid\":\"\"}}"
					: path.EndsWith("/SaveDraft") ? "{\"result\":{\"retCode\":7}}"
					: "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(global::IndustryTradeClient.StockManage.Report.CheckGoodsMakeDraftPreviewAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowModal("IndustryTrade/StockManage/Report/CheckGoodsMakeDraftPreview.gaml",
					new Carpa.Collections.HashObject(new[] { "SelectedXml" }, new object[] { "<Root/>" }));
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				((MenuItem)form.FindControl("meBuildDraft")).DoClick();
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			}

			Assert.Contains("/SaveDraft", requests);
		}

		// A price record opened for change shows its stored prices and discounts, so OK saves them and not zeros.
		[Fact]
		public void PriceFollowOpenedForChangeShowsItsStoredPrices()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes(path.EndsWith("PriceFollowEditService.ajax")
					? "{\"result\":{\"PriceFollowData\":{\"PtypeID\":\"00002\",\"BtypeID\":\"00001\",\"CostPrice\":12.5,\"SalePrice\":0,\"CostDiscount\":0.9,\"SaleDiscount\":0,\"CostPrice2\":150,\"isclient\":\"0\"}}}"
					: "{\"result\":false}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(global::IndustryTradeClient.StockManage.Report.PriceFollowEditAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowModal("IndustryTrade/StockManage/Report/PriceFollowEdit.gaml",
					new Carpa.Collections.HashObject(new[] { "edittype", "ptypeid", "btypeid" }, new object[] { "modify", "00002", "00001" }));
				System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal(12.5, Convert.ToDouble(form.FindControl<NumberEdit>("edtCostPrice").Value));
				Assert.Equal(0.9, Convert.ToDouble(form.FindControl<NumberEdit>("edtCostDiscount").Value));
				Assert.Equal(150, Convert.ToDouble(form.FindControl<NumberEdit>("edtCostPrice2").Value));
				form.Close();
			}
		}

		// A batch picked with a quantity whose amount exceeds the limit puts the row back to its quantity before the pick, as its message says.
		[Fact]
		public void FactStockOutBatchPickOverTheAmountLimitRestoresTheQuantity()
		{
			CMXWGrid grid = BatchGrid(TBillColumnNumField.inputqty, "managelocus");

			using (LocalServer server = new LocalServer(BillViews("StockManage/Bills/BillFactStockOutLib.gaml")))
			{
				StartClient(server);
				FactOutTestForm form = GamlReader.LoadForm<FactOutTestForm>("StockManage/Bills/BillFactStockOutLib.gaml");
				form.FindControl<XWSelectorEdit>("edtKType").Value = "";
				FactOutBatchPick pick = new FactOutBatchPick(form);
				form.Bind();
				pick.Pick(grid);
				PickBatch(1000, action => ((global::CommonClient.Selector.FactGoodsAction)action).OnSelected);
			}

			Assert.Equal(5d, grid.GetRowData(0).GetValue<double>("baseqty"));
		}

		// The same for a batch picked on the commission stock's opening bill.
		[Fact]
		public void IniCommissionBatchPickOverTheAmountLimitRestoresTheQuantity()
		{
			CMXWGrid grid = BatchGrid(TBillColumnNumField.ffBillFzBaseQty1, "ffBillServiceChargeType");

			using (LocalServer server = new LocalServer(BillViews("StockManage/Bills/BillIniCommission.gaml")))
			{
				StartClient(server);
				IniCommissionTestForm form = GamlReader.LoadForm<IniCommissionTestForm>("StockManage/Bills/BillIniCommission.gaml");
				form.FindControl<XWSelectorEdit>("edtBType").Value = "";
				IniCommissionBatchPick pick = new IniCommissionBatchPick(form);
				form.Bind();
				pick.Pick(grid);
				PickBatch(1000, action => ((global::CommonClient.Selector.CommissionGoodsAction)action).OnSelected);
			}

			Assert.Equal(5d, grid.GetRowData(0).GetValue<double>("baseqty"));
		}

		// A bill's grid with one batch-managed line of 5 at 200000: its quantity field is the base quantity column.
		private static CMXWGrid BatchGrid(TBillColumnNumField qtyField, string batchFlag)
		{
			CMXWGrid grid = new CMXWGrid { Name = "MainGrid" };
			foreach (TBillColumnNumField field in Enum.GetValues(typeof(TBillColumnNumField)))
				grid.CMVchNumbers[field] = new BillColumn { szDataBaseName = field.ToString() };
			grid.CMVchNumbers[qtyField] = new BillColumn { szDataBaseName = "baseqty" };
			grid.Columns.Add(new NumberColumn { DataField = "baseqty" });
			grid.Columns.Add(new NumberColumn { DataField = "price" });
			grid.Columns.Add(new NumberColumn { DataField = "total" });
			grid.AppendRowData(new HashObject(new[] { "ptypeid", batchFlag, "unit", "baseqty", "qty", "price", "total", "discount" }, new object[] { "00002", 1, 1, 5d, 5d, 200000d, 1000000d, 1d }));
			grid.SelectedRowIndex = 0;
			return grid;
		}

		// The client's start on the local server, with no bill hooks.
		private static void StartClient(LocalServer server)
		{
			new BootLoaderApplication();
			HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
			TagLibrary.Register(new CMControlTagLibrary());
			GlobalStaticParams.IniAllBillHook(new List<object>());
		}

		// A local server's answers: the bill's view, the pickers' views and empty answers.
		private static Func<string, string, byte[]> BillViews(string bill)
		{
			return delegate(string path, string body)
			{
				if (path.EndsWith("/" + bill)) return LocalServer.SiteView("IndustryTradeClient/" + bill);
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return System.Text.Encoding.UTF8.GetBytes("{\"result\":null}");
			};
		}

		// The open batch picker hands back one batch with the quantity given.
		private static void PickBatch(double qty, Func<object, global::CommonClient.Selector.SelectorSelectedHandler> onSelected)
		{
			System.Windows.Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			Form picker = PageManager.ModalForms[PageManager.ModalForms.Count - 1];
			HashObjectList batches = new HashObjectList();
			batches.Add(new HashObject(new[] { "blockno", "inputqty" }, new object[] { "B1", qty }));
			onSelected(picker.Action)(new HiddenField { Value = batches });
			picker.Close();
		}
	}
}
