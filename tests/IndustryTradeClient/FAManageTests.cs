using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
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
	}
}
