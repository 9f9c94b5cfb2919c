using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.BusinessManage;
using IndustryTradeClient.FAManage.Report;
using IndustryTradeClient.FAManage.Report.AssReport.CustomerReport;
using IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport;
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
				Start(server);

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
				Start(server);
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

		// A voucher made by another module whose settlement line holds only the settlement code:
		// the code is looked up among the settlements, and the line shows that settlement's name.
		[Fact]
		public void VoucherResolvesATypedSettlementCodeAmongTheSettlements()
		{
			ClientCommonLibrary.Common.Voucher voucher = new ClientCommonLibrary.Common.Voucher(1);
			voucher.VoucherRows[0].AtypeID = "00001";
			voucher.VoucherRows[0].JUserCode = "01";
			voucher.VoucherRows[0].BillNo = "0012";
			GridElement grid = OpenVoucher(voucher, delegate(string path, string body)
			{
				return path.EndsWith("/GetATypeAssistantFlag") ? "{\"checkjtype\":true}"
					: path.EndsWith("/GetSettleIdByCode") ? "\"00003\""
					: path.EndsWith("/GetCache") && body.Contains("\"jtype\"") ? "{\"00003\":{\"jusercode\":\"01\",\"jfullname\":\"现金支票\"}}"
					: null;
			});

			Assert.Equal("00003", voucher.VoucherRows[0].Jtypeid);
			Assert.Equal("现金支票:0012", grid.Invoke("Get_Cells_Ticket", 1));
		}

		// A voucher whose foreign-currency line comes before a cash-flow line (used type 3) keeps
		// its foreign-currency columns.
		[Fact]
		public void VoucherKeepsForeignColumnsWhenACashFlowLineFollowsAForeignLine()
		{
			ClientCommonLibrary.Common.Voucher voucher = new ClientCommonLibrary.Common.Voucher(2);
			voucher.VoucherRows[0].AtypeID = "00001";
			voucher.VoucherRows[0].DebitForeignTotal = 10;
			voucher.VoucherRows[0].RateForeign = 7;
			voucher.VoucherRows[0].DebitTotal = 70;
			voucher.VoucherRows[1].AtypeID = "00002";
			voucher.VoucherRows[1].Usedtype = "3";
			voucher.VoucherRows[1].LendTotal = 70;
			GridElement grid = OpenVoucher(voucher, delegate(string path, string body)
			{
				bool foreign = body.Contains("\"00001\"");
				return path.EndsWith("/GetATypeInfo") && foreign ? "{\"checkwaibi\":true,\"flat\":\"USD\",\"name\":\"美元\",\"checkwaibiid\":1}"
					: path.EndsWith("/GetATypeAssistantFlag") && foreign ? "{\"checkwaibi\":true}"
					: null;
			});

			Assert.Equal(10d, grid.Invoke("Get_Cells_OutMoney", 1));
			Assert.Equal("True", grid.GetAttribute("OutMoney"));
		}

		// The voucher template editor, closed with unsaved edits: answering 否 to the save prompt
		// closes it without asking again.
		[Fact]
		public void OftenVoucherEditClosesWhenTheSaveIsDeclined()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return Encoding.UTF8.GetBytes("{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				Start(server);

				OftenVoucherEditAction action = new OftenVoucherEditAction();
				action.PageParams["id"] = 0;
				action.PageParams["edit"] = true;
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				action.Form.FindControl<TextEdit>("txtExplain").Text = "月末结转";

				var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
				int open = boxes.Count;
				action.Form.Close();
				Assert.Equal(open + 1, boxes.Count);
				Assert.Equal("常用凭证数据已经改变，是否保存？", boxes[open].Text);
				boxes[open].Close(1);

				Assert.Equal(open, boxes.Count);
				Assert.False(action.Form.IsShown);
			}
		}

		// The voucher template picker: a template with inventory accounts, taken after the
		// inventory hint, is refused like any other when some of its accounts are not the user's.
		[Fact]
		public void OftenVoucherPickerChecksAccountRightsAfterTheInventoryHint()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("/GetPtypeID") ? "[{\"fullname\":\"库存商品\"}]"
					: path.EndsWith("/ShowRARPSubjectHint") || path.EndsWith("/CheckOftenVoucherRights") ? "false"
					: path.EndsWith("/GetSysValue") ? "\"0\""
					: path.EndsWith("GetOftenVoucherService.ajax") ? "{\"queryParams\":{},\"dataSource\":[]}"
					: "null";
				return Encoding.UTF8.GetBytes("{\"result\":" + text + "}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				Start(server);
				ClientCommonLibrary.Common.GlobalStaticParams.SetOneSysCon(106, 0);

				GetOftenVoucherAction action = new GetOftenVoucherAction();
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				CMXWGrid grid = action.Form.FindControl<CMXWGrid>("grid");
				grid.DataSource = new Carpa.Collections.HashObjectList { new Carpa.Collections.HashObject { { "id", 7 } } };
				grid.SelectedRowIndex = 0;
				bool selected = false;
				action.OnSelected += delegate { selected = true; };
				AbortException refused = null;
				try { action.Form.FindControl<CMToolButton>("btnPitch").DoClick(); }
				catch (AbortException e) { refused = e; }
				ClientCommonLibrary.Common.GlobalStaticParams.SetOneSysCon(106, 1);

				Assert.False(selected);
				Assert.Equal("部分会计科目没有权限，不能选择凭证模板。", refused.Message);
			}
		}

		// A saved preset fills in the department; choosing the root preset afterwards empties it, so
		// the query is refused rather than run for no department.
		[Fact]
		public void DepartmentQueryIsRefusedAfterTheRootPresetIsChosen()
		{
			using (LocalServer server = new LocalServer(Answer))
			{
				Start(server);
				DepartmentMutilColBalanceQueryAction action = new DepartmentMutilColBalanceQueryAction();
				TreeNode root = AddPresets(action.Form, new HashObject { { "condition01", "1" }, { "condition02", "1" }, { "condition03", 1 },
					{ "condition04", "00001" }, { "condition05", "财务部" }, { "condition06", "" }, { "condition07", "1" } });
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				Assert.Equal("财务部", action.Form.FindControl<XWSelectorEdit>("edtDepartment").Text);

				action.Form.FindControl<TreeView>("mySummary").SelectedNode = root;
				AbortException refused = Assert.Throws<AbortException>(() => action.Form.FindControl<Button>("btnOk").DoClick());
				Assert.Equal("部门条件不能为空，请选择部门。", refused.Message);
			}
		}

		// A saved preset's customer names are stored quoted and joined by commas: a name that holds
		// a comma comes back whole, beside its own id.
		[Fact]
		public void CustomerPresetKeepsANameThatHoldsAComma()
		{
			using (LocalServer server = new LocalServer(Answer))
			{
				Start(server);
				AtypeCustomerBalanceQueryAction action = new AtypeCustomerBalanceQueryAction();
				HashObject preset = new HashObject { { "condition01", "1" }, { "condition02", "1" }, { "condition03", 1 }, { "condition20", "1" },
					{ "condition04", "00001" }, { "condition05", "应收账款" }, { "condition07", "1" }, { "condition08", "\"甲,乙公司\",\"丙公司\"" },
					{ "condition12", "'00002','00003'" }, { "condition21", "0" } };
				foreach (string key in new[] { "09", "10", "11", "13", "14", "15", "16", "17", "18", "19" }) preset["condition" + key] = "";
				AddPresets(action.Form, preset);
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				ListBox selected = action.Form.FindControl<ListBox>("lbSelected");
				Assert.Equal(2, selected.Items.Count);
				Assert.Equal("甲,乙公司", selected.Items[0].Text);
				Assert.Equal("00002", selected.Items[0].Value);
				Assert.Equal("丙公司", selected.Items[1].Text);
			}
		}

		// The profit and loss transfer: when the list of profit and loss accounts comes back with a
		// negative code, the transfer stops with the server's message.
		[Fact]
		public void ProfitAndLossTransferStopsWhenTheAccountListFails()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("JZSYService.ajax") ? "{\"curPeriod\":202605}"
					: path.EndsWith("/GetDetailLimitString") ? "\"\""
					: path.EndsWith("/GetIsInit") || path.EndsWith("/IsYearClose") ? "false"
					: path.EndsWith("/CheckJZSY") ? "{\"result\":0}"
					: path.EndsWith("/P_CW_GetJZSYList") ? "{\"@prm_AppCode\":-1,\"@prm_ErrorMsg\":\"未设置本年利润科目。\",\"data\":[]}"
					: "null";
				return Encoding.UTF8.GetBytes("{\"result\":" + text + "}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				Start(server);
				JZSYAction action = new JZSYAction();
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				AbortException refused = Assert.Throws<AbortException>(() => action.Form.FindControl<Button>("__button1").DoClick());
				Assert.Equal("未设置本年利润科目。", refused.Message);
			}
		}

		private static byte[] Answer(string path, string body)
		{
			if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
			string text = path.EndsWith("QueryService.ajax") ? "{\"queryParams\":{}}" : "null";
			return Encoding.UTF8.GetBytes("{\"result\":" + text + "}");
		}

		private static void Start(LocalServer server)
		{
			new BootLoaderApplication();
			HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
			PageManager.RegisterPathMap("IndustryTrade", typeof(DepartmentMutilColBalanceQueryAction).Assembly);
			TagLibrary.Register(new CMControlTagLibrary());
		}

		/// <summary>
		/// The presets tree as the page holds it: the root "我的账簿" with one saved preset under it.
		/// </summary>
		private static TreeNode AddPresets(Form form, HashObject preset)
		{
			TreeView summary = form.FindControl<TreeView>("mySummary");
			TreeNode root = new TreeNode { Text = "我的账簿" };
			summary.AppendChild(root);
			root.AppendChild(new TreeNode { Text = "预设", Data = preset });
			return root;
		}

		/// <summary>
		/// Opens the voucher page on a voucher made by another module, as the voucher cases above do;
		/// answer gives the result of a request it knows, or null for the usual one.
		/// </summary>
		private static GridElement OpenVoucher(ClientCommonLibrary.Common.Voucher voucher, Func<string, string, string> answer)
		{
			Func<string, string, byte[]> site = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = answer(path, body) ?? (path.EndsWith("/GetDetailLimitString") ? "\"\""
					: path.EndsWith("/DateToSixPeriod") || path.EndsWith("/GetPeriod") ? "5"
					: path.EndsWith("/GetAccountDateEnds") ? "{\"StartDate\":\"2026-01-01\",\"EndDate\":\"2026-12-31\"}"
					: path.EndsWith("/GetCheckOutDate") ? "\"2026-01-01\""
					: path.EndsWith("/GetSysValue") ? "\"0\""
					: path.Contains("/Load") ? "[]"
					: path.EndsWith("/GetATypeAssistantFlag") || path.EndsWith("/GetATypeInfo") || path.EndsWith("/GetLastInputVchDate") ? "{}"
					: path.EndsWith("/ATypeIsExists") || path.EndsWith("/ATypeHasRights") || path.EndsWith("/VoucherTypeIsExists") ? "true"
					: "null");
				return Encoding.UTF8.GetBytes("{\"result\":" + text + "}");
			};
			GridElement grid = new GridElement();
			voucher.VchNo = 3;
			voucher.VchDate = new DateTime(2026, 5, 10);

			using (LocalServer server = new LocalServer(site))
			{
				Start(server);
				global::Galbenia.Windows.Common.XWClientBaseInfoCache.ClearCache();
				HtmlPage.Window.Script = (name, args) => name == "getAccountGrid" ? grid : null;
				ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate = "2026-05-10";

				VoucherAction action = new VoucherAction();
				action.PageParams["IsMakeVoucher"] = true;
				action.PageParams["Voucher"] = voucher;
				action.ExecuteModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				FindViewer(action.Form.FindControl<HPanel>("pnlGrid")).IFrame.RaiseEvent("onload");
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				HtmlPage.Window.Script = null;
			}
			return grid;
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
