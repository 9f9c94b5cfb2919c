using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using Carpa.Collections;
using CommonClient.Bills.BillByVchTypeSelecor;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Input;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// The stock selector as a bill's stock edit opens it: the view shipped with the web application,
	/// the page opened on KSelectorService, then the filter box.
	/// </summary>
	[Collection("Client UI thread")]
	public class SelectorTests
	{
		// Filtering asks for the typed text at every level, without adding or going up; an empty
		// filter goes back to the top level and brings the add button back.
		[Fact]
		public void StockSelectorFiltersByTheTypedText()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("KSelectorService.ajax/GetClientConfig") ? "{\"result\":\"1\"}"
					: path.EndsWith("KSelectorService.ajax") ? "{\"result\":{\"queryParams\":{\"parID\":\"00001\",\"filterStr\":\"\",\"isFilter\":false},\"ShowTree\":false,\"CheckSelectedValidProc\":\"\"}}"
					: null;
				return text == null ? null : Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				// What the client application registers at its start.
				PageManager.RegisterPathMap("Common", typeof(KSelectorAction).Assembly);
				XWSelectorManager.RegisterSelector("ktype", typeof(KTypeSelector));
				TagLibrary.Register(new CMControlTagLibrary());

				XWSelectorEdit edit = new XWSelectorEdit();
				edit.Selector = XWSelectorManager.CreateSelector("ktype");
				edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.CanAdd };
				edit.RaiseButtonClick();

				Form form = PageManager.ModalForms[PageManager.ModalForms.Count - 1];
				Assert.IsType<KSelectorForm>(form);
				SelectorEdit filter = form.FindControl<SelectorEdit>("edtFilter");
				Button add = form.FindControl<Button>("btnAdd");
				Assert.True(form.FindControl<CheckBox>("chkMatch").IsChecked);
				Assert.True(add.IsVisible);

				filter.Text = "A01";
				filter.RaiseButtonClick();

				Carpa.Collections.IHashObject query = form.FindControl<CMXWGrid>("grid").Pager.QueryParams;
				Assert.Equal("A01", query.GetValue<string>("filterStr"));
				Assert.True(query.GetValue<bool>("isFilter"));
				Assert.Equal(1, query.GetValue<int>("IsMatch"));
				Assert.Equal("00001", query.GetValue<string>("parID"));
				Assert.False(add.IsVisible);
				Assert.False(form.FindControl<Button>("btnPreLevel").IsEnabled);

				filter.Text = " ";
				filter.RaiseButtonClick();

				Assert.Equal("00000", query.GetValue<string>("parID"));
				Assert.False(query.GetValue<bool>("isFilter"));
				Assert.True(add.IsVisible);

				form.DoCancel();
			}

			// The selector's page opened on its service with the stock mode and the top level.
			Assert.Contains("/CommonServer/CommonServer.Selector.KSelectorService.ajax {", requests);
			Assert.Contains("\"modeType\":\"K\"", requests);
			Assert.Contains("\"ParID\":\"00000\"", requests);
		}

		// What the client application registers at its start, on the given server.
		private static void Start(LocalServer server)
		{
			new BootLoaderApplication();
			HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
			PageManager.RegisterPathMap("Common", typeof(KSelectorAction).Assembly);
			XWSelectorManager.RegisterSelector("ktype", typeof(KTypeSelector));
			TagLibrary.Register(new CMControlTagLibrary());
		}

		// The stock page as a bill's stock edit opens it, with the add option.
		private static Form OpenStockSelector(LocalServer server)
		{
			Start(server);
			XWSelectorEdit edit = new XWSelectorEdit();
			edit.Selector = XWSelectorManager.CreateSelector("ktype");
			edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.CanAdd };
			edit.RaiseButtonClick();

			return PageManager.ModalForms[PageManager.ModalForms.Count - 1];
		}

		private static LocalServer StockServer(string parID)
		{
			return new LocalServer(delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("KSelectorService.ajax/GetClientConfig") ? "{\"result\":\"1\"}"
					: path.EndsWith("KSelectorService.ajax") ? "{\"result\":{\"queryParams\":{\"parID\":\"" + parID + "\",\"filterStr\":\"\",\"isFilter\":false},\"ShowTree\":false,\"CheckSelectedValidProc\":\"\"}}"
					: null;
				return text == null ? null : Encoding.UTF8.GetBytes(text);
			});
		}

		// An empty parent id counts as the top level: with this company flag a bind leaves the
		// add button on.
		[Fact]
		public void StockSelectorAtAnEmptyParentKeepsTheAddButton()
		{
			int flag = GlobalStaticParams.CompanyFlag;
			GlobalStaticParams.CompanyFlag = 2;
			try
			{
				using (LocalServer server = StockServer(""))
				{
					Form form = OpenStockSelector(server);
					CMXWGrid grid = form.FindControl<CMXWGrid>("grid");
					grid.Pager.Refresh(grid.Pager.QueryParams);

					Assert.True(form.FindControl<Button>("btnAdd").IsEnabled);
					form.DoCancel();
				}
			}
			finally
			{
				GlobalStaticParams.CompanyFlag = flag;
			}
		}

		// The batch sales-order picker: after the header grid is scrolled with the wheel and
		// settles, twice, a change of header row loads its details once.
		[Fact]
		public void BatchOrderPickerLoadsDetailsOnceAfterWheelScrolls()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return Encoding.UTF8.GetBytes("{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("Common", typeof(BatchSelectSaleOrderAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());
				GlobalStaticParams.IniAllBillHook(new List<object>());

				Form form = PageManager.ShowModal("Common/Bills/BillByVchTypeSelecor/BatchSelectSaleOrder.gaml",
					new HashObject(new[] { "vchtype" }, new object[] { 151 }));
				CMXWGrid ndxGrid = form.FindControl<CMXWGrid>("ndxGrid");
				ndxGrid.DataSource = new List<object>
				{
					new HashObject(new[] { "vchcode" }, new object[] { 1 }),
					new HashObject(new[] { "vchcode" }, new object[] { 2 }),
				};
				ndxGrid.SelectedRowIndex = 0;
				int loads = 0;
				form.FindControl<CMXWGrid>("detailGrid").BeforeDataBind += delegate { loads++; };

				// The grid raises MouseWheel as the user turns the wheel over it.
				MouseWheelEventHandler wheel = (MouseWheelEventHandler)typeof(UIElement)
					.GetField("MouseWheel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ndxGrid);
				for (int i = 0; i < 2; i++)
				{
					wheel(ndxGrid, new MouseWheelEventArgs { Delta = -120 });
					Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(0.5));
				}

				loads = 0;
				ndxGrid.SelectedRowIndex = 1;
				Assert.Equal(1, loads);
				form.DoCancel();
			}
		}

		// OK on an empty selection leaves the edit as it was.
		[Fact]
		public void StockPickerOkWithNothingChosenKeepsTheEdit()
		{
			using (LocalServer server = StockServer("00000"))
			{
				Start(server);
				SelectorEdit edit = new SelectorEdit();
				edit.Text = "A01";

				SelectorIntf.SelectKtype(edit, null);
				Form form = PageManager.ModalForms[PageManager.ModalForms.Count - 1];
				form.FindControl<HiddenField>("retRecords").Value = new List<BaseInfo>();
				form.DoOk();

				Assert.Equal("A01", edit.Text);
			}
		}
	}
}
