using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.BusinessManage;
using IndustryTradeClient.FAManage.Report;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// A rule of the financial accounts (FAManage) through its own code: the general ledger's query
	/// page, opened as its menu opens it, from the view shipped with the web application.
	/// </summary>
	[Collection("Client UI thread")]
	public class FAManageTests
	{
		// The first item of a period list stands for the current period: a begin period after the
		// end period is refused, and the ledger is asked for the dates of the periods resolved.
		[Fact]
		public void GeneralLedgerQueryResolvesTheCurrentPeriodAndRefusesAReversedRange()
		{
			string requests = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				Match period = Regex.Match(body, "\"period\":(\\d+)");
				string text = path.EndsWith("ClassCountQueryService.ajax") ? "{\"result\":{\"CheckWaiBiName\":[]}}"
					: path.EndsWith("/GetAllAccountBook") ? "{\"result\":[]}"
					: path.EndsWith("/ATypeHasRights") ? "{\"result\":true}"
					: path.EndsWith("/GetPeriod") ? "{\"result\":5}"
					: path.EndsWith("/GetPeriodStartDate") ? "{\"result\":\"2026-0" + period.Groups[1].Value + "-01\"}"
					: path.EndsWith("/GetPeriodEndDate") ? "{\"result\":\"2026-0" + period.Groups[1].Value + "-28\"}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(ClassCountQueryAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowModal("IndustryTrade/FAManage/Report/ClassCountQuery.gaml");
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				Assert.IsType<ClassCountQueryForm>(form);

				DropDownEdit begin = form.FindControl<DropDownEdit>("cmbBeginPeriod");
				DropDownEdit end = form.FindControl<DropDownEdit>("cmbEndPeriod");
				foreach (DropDownEdit list in new[] { begin, end })
				{
					list.Items.Add(new ListItem { Text = "本期", Value = 0 });
					list.Items.Add(new ListItem { Text = "第7期", Value = 7 });
				}
				form.FindControl<CheckBox>("chkShowAtype").IsChecked = true;
				form.FindControl<XWSelectorEdit>("atypeBegin").Value = "00001";
				form.FindControl<XWSelectorEdit>("atypeEnd").Value = "00009";
				Button ok = form.FindControl<Button>("btnOk");

				// Period 7 to the current period 5.
				begin.SelectedIndex = 1;
				end.SelectedIndex = 0;
				AbortException refused = Assert.Throws<AbortException>(() => ok.DoClick());
				Assert.Equal("您选择的开始会计期间不能大于结束会计期间。", refused.Message);

				// The current period 5 to period 7.
				begin.SelectedIndex = 0;
				end.SelectedIndex = 1;
				Carpa.Collections.IHashObject asked = null;
				form.Ok += delegate { asked = form.PageParams; };
				ok.DoClick();

				Assert.NotNull(asked);
				Assert.Equal(5, asked.GetValue<int>("condition11"));
				Assert.Equal(7, asked.GetValue<int>("condition12"));
				Assert.Equal("2026-05-01", asked.GetValue<string>("beginDate"));
				Assert.Equal("2026-07-28", asked.GetValue<string>("endDate"));
			}

			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.FAManage.Report.ClassCountQueryService.ajax {", requests);
		}

		// The voucher (凭证), made by another module and opened with its view: it is saved only when its
		// debit and credit totals agree (a balanced one goes on to the save); the voucher's own code
		// writes the rows into the page's grid, which keeps the totals.
		[Theory]
		[InlineData(99.99, "借贷方不等，不能保存。")]
		[InlineData(100, "将提交数据到服务器...")]
		public void VoucherIsRefusedWhileDebitAndCreditDiffer(double lend, string expected)
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("/GetDetailLimitString") ? "\"\""
					: path.EndsWith("/DateToSixPeriod") || path.EndsWith("/GetPeriod") ? "5"
					: path.EndsWith("/GetCache") ? "{\"00001\":{\"ausercode\":\"1001\"},\"00002\":{\"ausercode\":\"2202\"}}"
					: path.EndsWith("/GetAccountDateEnds") ? "{\"StartDate\":\"2026-01-01\",\"EndDate\":\"2026-12-31\"}"
					: path.EndsWith("/GetCheckOutDate") ? "\"2026-01-01\""
					: path.EndsWith("/GetSysValue") ? "\"0\""
					: path.Contains("/Load") ? "[]"
					: path.EndsWith("/GetATypeAssistantFlag") || path.EndsWith("/GetATypeInfo") || path.EndsWith("/GetLastInputVchDate") ? "{}"
					: path.EndsWith("/ATypeIsExists") || path.EndsWith("/ATypeHasRights") || path.EndsWith("/VoucherTypeIsExists") ? "true"
					: "null";
				return Encoding.UTF8.GetBytes("{\"result\":" + text + "}");
			};
			GridElement grid = new GridElement();
			ClientCommonLibrary.Common.Voucher voucher = new ClientCommonLibrary.Common.Voucher(2);
			voucher.VchNo = 3;
			voucher.VchDate = new DateTime(2026, 5, 10);
			voucher.VoucherRows[0].AtypeID = "00001";
			voucher.VoucherRows[0].AUserCode = "1001";
			voucher.VoucherRows[0].DebitTotal = 100;
			voucher.VoucherRows[1].AtypeID = "00002";
			voucher.VoucherRows[1].AUserCode = "2202";
			voucher.VoucherRows[1].LendTotal = lend;

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				TagLibrary.Register(new CMControlTagLibrary());
				global::Galbenia.Windows.Common.XWClientBaseInfoCache.ClearCache();
				HtmlPage.Window.Script = (name, args) => name == "getAccountGrid" ? grid : null;
				ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate = "2026-05-10";

				VoucherAction action = new VoucherAction();
				action.PageParams["IsMakeVoucher"] = true;
				action.PageParams["Voucher"] = voucher;
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				CMHtmlViewer viewer = FindViewer(action.Form.FindControl<HPanel>("pnlGrid"));
				viewer.IFrame.RaiseEvent("onload");
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal("100", grid.GetAttribute("DebitTotal"));
				var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
				int open = boxes.Count;
				try { action.Form.FindControl<CMToolButton>("btnSave").DoClick(); }
				catch (AbortException) { }
				string message = boxes.Count > open ? boxes[open].Text : null;
				Assert.Equal(expected, message);
				HtmlPage.Window.Script = null;
			}
		}

		private static CMHtmlViewer FindViewer(HPanel panel)
		{
			foreach (object item in panel.Items)
				foreach (object child in ((System.Windows.Controls.Canvas)item).Children)
					if (child is CMHtmlViewer) return (CMHtmlViewer)child;
			return null;
		}

		/// <summary>
		/// The page's voucher grid: keeps what it is given and, like the grid, adds up the debit and
		/// credit columns into DebitTotal and LendTotal.
		/// </summary>
		private class GridElement : HtmlElement
		{
			private readonly Dictionary<string, object> cells = new Dictionary<string, object>();

			public override void SetProperty(string name, object value)
			{
				SetAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
			}

			public override object Invoke(string name, params object[] args)
			{
				if (name == "GetRowEdit") return true;
				if (name.StartsWith("Get_Cells_"))
				{
					object value;
					return cells.TryGetValue(name.Substring(10) + args[0], out value) ? value : Regex.IsMatch(name, "Debit|Lend|Qty|Price|OutMoney|OutRate") ? 0d : (object)string.Empty;
				}
				if (!name.StartsWith("Set_Cells_")) return base.Invoke(name, args);
				cells[name.Substring(10) + args[0]] = args[1];
				foreach (string column in new[] { "Debit", "Lend" })
				{
					double total = 0;
					foreach (KeyValuePair<string, object> cell in cells)
						if (cell.Key.StartsWith(column) && char.IsDigit(cell.Key[column.Length])) total += Convert.ToDouble(cell.Value);
					SetAttribute(column + "Total", total.ToString(CultureInfo.InvariantCulture));
				}
				return null;
			}
		}
	}
}
