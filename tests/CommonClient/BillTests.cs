using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Report.Template;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	public class PurchaseBillForm : Form { }

	/// <summary>
	/// A purchase bill (vchtype 34) on BillParentAction, with the purchase bill's service.
	/// </summary>
	public class PurchaseBillAction : BillParentAction<PurchaseBillForm, BillBuyServiceProxy>
	{
		public PurchaseBillAction() : base(new PurchaseBillForm()) { }
	}

	/// <summary>
	/// A purchase bill with unsaved edits that counts its closes instead of closing its form.
	/// </summary>
	public class EditedPurchaseBillAction : PurchaseBillAction
	{
		public int Closes;

		public EditedPurchaseBillAction()
		{
			Form.PageParams = new HashObject();
			BillModifyState = TBillModifyState.tbDataModify;
		}

		protected override void CloseForm()
		{
			Closes++;
		}

		// The bill's buttons are not loaded.
		protected override void SetButtonEnable() { }
	}

	/// <summary>
	/// The bill's column rules on a grid built as the draft query builds one (CreateBillDynamicGrid):
	/// the bill's service gives the grid configuration, BillParentAction makes the columns, and an
	/// edit of quantity, total or discount recomputes the others.
	/// </summary>
	[Collection("Client UI thread")]
	public class BillTests
	{
		private static string Column(int order, string field, TBillColumnNumField number, string caption)
		{
			return string.Format("{{\"columnorder\":{0},\"fieldname\":\"{1}\",\"cmxwcolumnno\":{2},\"columnname\":\"{3}\",\"displayname\":\"{3}\",\"visible\":true,\"readonly\":false,\"canset\":true,\"dataarea\":0}}",
				order, field, (int)number, caption);
		}

		private static CMXWGrid PurchaseGrid(out string requests)
		{
			string config = "{\"result\":{\"titleData\":[],\"detailData\":["
				+ Column(1, "qty", TBillColumnNumField.qty, "数量") + ","
				+ Column(2, "price", TBillColumnNumField.Price, "单价") + ","
				+ Column(3, "total", TBillColumnNumField.money, "金额") + ","
				+ Column(4, "discount", TBillColumnNumField.Discount, "折扣") + ","
				+ Column(5, "discountprice", TBillColumnNumField.discountPrice, "折后单价") + ","
				+ Column(6, "discounttotal", TBillColumnNumField.discountMoney, "折后金额")
				+ "]}}";
			string log = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				log += path + "\n";
				return Encoding.UTF8.GetBytes(path.EndsWith("/GetBillGridConifg") ? config : "{\"result\":null}");
			};

			CMXWGrid grid = new CMXWGrid();
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				// What the client's start loads: no plug-in hooks on bills.
				GlobalStaticParams.IniAllBillHook(new List<object>());

				new PurchaseBillAction().CreateBillDynamicGrid(34, string.Empty, grid, null, null);
			}
			requests = log;

			grid.DataSource = new List<object>
			{
				new HashObject(new[] { "qty", "price", "discount", "total", "discountprice", "discounttotal" }, new object[] { 2d, 10d, 0.9d, 20d, 9d, 18d })
			};
			grid.SelectedRowIndex = 0;
			return grid;
		}

		[Fact]
		public void QuantityRecomputesTheTotalsFromPriceAndDiscount()
		{
			string requests;
			CMXWGrid grid = PurchaseGrid(out requests);
			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyService.ajax/GetBillGridConifg", requests);

			grid.FindColumn("qty").SetValue(0, 3d);

			IHashObject row = grid.GetRowData(0);
			Assert.Equal(3d, row.GetValue<double>("qty"));
			Assert.Equal(30d, row.GetValue<double>("total"));
			Assert.Equal(27d, row.GetValue<double>("discounttotal"));
			Assert.Equal(9d, row.GetValue<double>("discountprice"));
		}

		[Fact]
		public void TotalRecomputesThePrice()
		{
			string requests;
			CMXWGrid grid = PurchaseGrid(out requests);

			grid.FindColumn("total").SetValue(0, 25d);

			IHashObject row = grid.GetRowData(0);
			Assert.Equal(12.5d, row.GetValue<double>("price"));
			Assert.Equal(22.5d, row.GetValue<double>("discounttotal"));
			Assert.Equal(11.25d, row.GetValue<double>("discountprice"));
		}

		[Fact]
		public void DiscountRecomputesTheDiscountedPriceAndTotal()
		{
			string requests;
			CMXWGrid grid = PurchaseGrid(out requests);

			grid.FindColumn("discount").SetValue(0, 0.5d);

			IHashObject row = grid.GetRowData(0);
			Assert.Equal(20d, row.GetValue<double>("total"));
			Assert.Equal(10d, row.GetValue<double>("discounttotal"));
			Assert.Equal(5d, row.GetValue<double>("discountprice"));
		}

		// A bill's 从模板载入 opens the template picker on CallTemplateService; its view passes no
		// conditions from another report, and the picker opens.
		[Fact]
		public void TemplatePickerOpensFromABill()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return Encoding.UTF8.GetBytes(path.EndsWith("CallTemplateService.ajax") ? "{\"result\":{\"title\":\"进货单模板选择列表\"}}" : "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("Common", typeof(CallTemplateAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				CallTemplateAction action = new CallTemplateAction();
				action.PageParams = new HashObject(new[] { "lMode", "VchType", "ModeNum", "ModeNam", "PTypeId", "Comment", "Custom3" },
					new object[] { 0, 34, "", "", "", "", 0 });
				action.Form.ShowModal();

				Assert.Contains(action.Form, PageManager.ModalForms);
				action.Form.DoCancel();
			}
		}

		// Closing a bill with unsaved edits asks whether to save; 取消 returns to the bill.
		[Fact]
		public void CancellingTheSavePromptKeepsTheBillOpen()
		{
			GlobalStaticParams.IniAllBillHook(new List<object>());
			EditedPurchaseBillAction bill = new EditedPurchaseBillAction();

			bill.DobtnCloseClick(null, EventArgs.Empty);
			MessageBox prompt = MessageBox.OpenBoxes[MessageBox.OpenBoxes.Count - 1];
			prompt.Close(Array.IndexOf(prompt.Buttons, "取消"));

			Assert.Equal(0, bill.Closes);
		}
	}
}
