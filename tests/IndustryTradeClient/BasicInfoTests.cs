/*
 * xUnit tests that open base-information pages of the IndustryTrade client against a LocalServer
 * whose answer delegate plays the server: .gaml views come from the web application's site, listed
 * service paths get canned JSON, and any other call gets a null result. Each test boots the
 * client, points the document at the server, registers the page assembly and the CM control tags,
 * drives the page, gives the dispatcher time, and then checks the form or the requests the
 * delegate recorded. All four share the "Client UI thread" collection, so xUnit does not run them
 * in parallel.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo.BusinessManage;
using IndustryTradeClient.BasicInfo.Report;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// Base-information pages as their menus open them: the views shipped with the web
	/// application, each page opened on its own service.
	/// </summary>
	[Collection("Client UI thread")]
	public class BasicInfoTests
	{
		// The warehouse's position column is shown only in versions after 2680.
		[Fact]
		public void WarehouseListShowsThePositionColumnOnlyAfterVersion2680()
		{
			// Collects each request as its path and JSON body, one per line, so that the final
			// assertion can check what the page sent.
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// Only these two calls return data. The tree's one node carries the typeid,
				// BaseMode and BasicTable that the page was opened with.
				string text = path.EndsWith("/IsDBToPager") ? "{\"result\":false}"
					: path.EndsWith("KtypeListService.ajax") ? "{\"result\":{\"baseInfoCaption\":\"仓  库\",\"treeList\":{\"ChildNodes\":[{\"Text\":\"仓库\",\"Data\":{\"typeid\":\"00000\",\"BaseMode\":\"K\",\"BasicTable\":\"stock\"}}]}}}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			// PubVersion2 is static and shared with other tests, so its value is saved here and
			// restored in the finally, even when an assertion fails.
			int version = VersionSystem.PubVersion2;

			using (LocalServer server = new LocalServer(answer))
			{
				// The client has to be booted and registered before ShowPage can find the page and
				// build its CM controls.
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(KtypeListAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				try
				{
					// 2681 must show the column and 2680 must hide it, so the two cases sit on
					// either side of the boundary in the check below.
					foreach (int pubVersion in new[] { 2681, 2680 })
					{
						VersionSystem.PubVersion2 = pubVersion;
						// These are the parameters the menu passes; they come back in the service
						// request asserted at the end, with the keys in this order.
						Form form = PageManager.ShowPage("IndustryTrade/BasicInfo/Report/KtypeList.gaml",
							new HashObject(new[] { "BaseMode", "IsGroup", "ParTypeId", "BasicTable" }, new object[] { "K", true, "00000", "stock" }));
						// Gives the dispatcher a second to deliver the answers to the page's
						// requests before the form is checked.
						Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

						Assert.Equal("仓  库", form.Title);
						Assert.Equal("仓库", ((TreeView)form.FindControl("BaseInfoTree")).ChildNodes[0].Text);
						Assert.Equal(pubVersion > 2680, ((DataGrid)form.FindControl("grid")).FindColumn("enposition").IsVisible);
						form.Close();
					}
				}
				finally
				{
					VersionSystem.PubVersion2 = version;
				}
			}

			// The page must call its list service with its own parameters, serialized in the order
			// given.
			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.KtypeListService.ajax {\"BaseMode\":\"K\",\"IsGroup\":true,\"ParTypeId\":\"00000\",\"BasicTable\":\"stock\"}", requests);
		}

		// Rows of the rule list that the service has no rule for are saved with mode 0, like the
		// rows already shown.
		[Fact]
		public void BaseRulesSaveEveryRowWhenTheServiceHasFewerRules()
		{
			string saved = null;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// Keeps the body of the save request so that it can be checked after the server is
				// disposed.
				if (path.EndsWith("/UpdateAllBassicConfig")) saved = body;
				// The service knows only one rule, with mode 1, but lists two base types, B and P,
				// so one row has no rule behind it.
				string text = path.EndsWith("/GetBasicConfig") ? "{\"result\":[{\"subname\":0,\"mode\":1}]}"
					: path.EndsWith("/GetBaseTypeList") ? "{\"result\":[{\"Name\":\"往来单位\",\"Value\":\"B\"},{\"Name\":\"存货\",\"Value\":\"P\"}]}"
					: path.EndsWith("/UpdateAllBassicConfig") ? "{\"result\":true}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(BaseConfigAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/BasicInfo/BusinessManage/BaseConfig.gaml", new HashObject());
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				((Button)form.FindControl("OkBt")).DoClick();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				form.Close();
			}

			// B keeps the rule's mode 1, and P, which has no rule, must still be saved with mode 0
			// rather than left out.
			Assert.Contains("\"cPubLib\":\"B\",\"cMode\":\"W\",\"lMode\":1", saved);
			Assert.Contains("\"cPubLib\":\"P\",\"cMode\":\"W\",\"lMode\":0", saved);
		}

		// The price editor opens, with no price box, when no price item is shown (the sale price
		// page passes its price items as they are).
		[Fact]
		public void PriceEditorOpensWhenNoPriceItemIsShown()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				return path.EndsWith(".gaml") ? LocalServer.SiteView(path) : Encoding.UTF8.GetBytes("{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(SetSaleModifyPriceAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				SetSaleModifyPriceAction editor = new SetSaleModifyPriceAction();
				// A single price item, marked not visible, so the editor has no price box to
				// build.
				editor.PageParams["PtypePrices"] = new System.Collections.Generic.List<IHashObject> { new HashObject(new[] { "showname", "datafield", "visible" }, new object[] { "一级批发价", "TradePrice1", false }) };
				editor.Form.ShowModal();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.True(editor.Form.IsShown);
				// The editor must be shown with an empty price panel instead of failing to open.
				Assert.Empty(editor.Form.FindControl<VPanel>("vpanel").Items);
				editor.Form.Close();
			}
		}

		// Delete with no process plan selected, even when confirmed, sends nothing.
		[Fact]
		public void ProcessPlanDeleteWithNoSelectionSendsNothing()
		{
			string requests = string.Empty;
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// An empty data source leaves the list with no row to select.
				return Encoding.UTF8.GetBytes(path.EndsWith("WorkPlanListService.ajax") ? "{\"result\":{\"dataSource\":[]}}" : "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(WorkPlanListAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowPage("IndustryTrade/BasicInfo/Report/WorkPlanList.gaml",
					new HashObject(new[] { "powerdetail" }, new object[] { new string('1', 200) }));
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				// Boxes are counted before the click, so boxes[open] is the first box that the
				// delete opened.
				var boxes = global::Galbenia.Windows.Common.MessageBox.OpenBoxes;
				int open = boxes.Count;
				((CMToolButton)form.FindControl("btnDelete")).DoClick();
				// Answers that box with 0 when the click opened one; with no box, the test goes
				// straight on to check the requests.
				if (boxes.Count > open) boxes[open].Close(0);
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				form.Close();
			}

			// No delete call may reach the server.
			Assert.DoesNotContain("/DeleteWorkPlan", requests);
		}
	}
}
