/*
 * Drives the warehouse page against a LocalServer. The server's delegate returns the shipped .gaml
 * views and returns JSON chosen by request path for every other call. Each test boots the client,
 * points the document at the server, registers the Common path map and control tags, and opens
 * KtypeInfo.gaml modally. It then pumps the dispatcher for a second so the page's asynchronous
 * loads finish before it reads controls, clicks buttons or closes message boxes. OpenWarehouse
 * holds those opening steps for the later tests, and OpenBox finds an open message box by its
 * text.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// The warehouse page as the stock menu opens it to add a warehouse: the view shipped with the
	/// web application, the page opened on KtypeInfoService, then the OK button.
	/// </summary>
	[Collection("Client UI thread")]
	public class BaseTypeInfoTests
	{
		// A new warehouse takes the next code under its parent; saving fills the short name and
		// the pinyin code from the trimmed full name, then grants the rights on the new id.
		[Fact]
		public void NewWarehouseIsSavedWithItsShortNameAndPinyin()
		{
			// Each request appends its path, a space, its body and a newline; the asserts look for
			// whole request lines in this log.
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// The answer is picked by path suffix. GetNextUserCode fills the code edit with
				// 003. Ktype answers the save with the new id 00003, which the rights call must
				// carry. The service's own .ajax load gets an empty object, and every other path
				// gets null.
				string text = path.EndsWith("/GetNextUserCode") ? "{\"result\":\"003\"}"
					: path.EndsWith("/Ktype") ? "{\"result\":{\"result\":0,\"@NewTypeID\":\"00003\"}}"
					: path.EndsWith("KtypeInfoService.ajax") ? "{\"result\":{}}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			// The asserts come after the using block, once form.DoCancel has run and the server is
			// disposed.
			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("Common", typeof(KtypeInfoAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				Form form = PageManager.ShowModal("Common/BaseTypeInfo/KtypeInfo.gaml",
					new HashObject(new[] { "cMode", "parId", "copyId" }, new object[] { OperationMode.Add, "00000", "00000" }));
				// Without this wait, edtUserCode would not yet hold the 003 from GetNextUserCode.
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				Assert.Equal("003", ((TextEdit)form.FindControl("edtUserCode")).Text);

				((TextEdit)form.FindControl("edtFullName")).Text = " 北京仓库 ";
				((Button)form.FindControl("btnOK")).DoClick();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				form.DoCancel();
			}

			// In the expected save body, fullName keeps the spaces typed above, while name is the
			// trimmed text and namepy is BJCK.
			Assert.Contains("/CommonServer/CommonServer.BaseTypeInfo.KtypeInfoService.ajax/Ktype {\"typeid\":\"00000\",\"parid\":\"00000\",\"usercode\":\"003\",\"fullName\":\" 北京仓库 \",\"name\":\"北京仓库\",\"namepy\":\"BJCK\",\"comment\":\"\",\"deleted\":false,\"isAdd\":true,\"bPosition\":false}", requests);
			// typeId 00003 here is the @NewTypeID from the Ktype answer, so the rights call must
			// follow the save.
			Assert.Contains("/CommonServer/CommonServer.BaseTypeInfo.SetRightGroupService.ajax/SetBaseRight {\"cMode\":\"K\",\"typeId\":\"00003\"}", requests);
		}

		// Closing after the cancel button asks whether to save; answering 取消 closes the page
		// without saving.
		[Fact]
		public void DecliningTheSavePromptClosesTheWarehousePage()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				return Encoding.UTF8.GetBytes(path.EndsWith("/GetNextUserCode") ? "{\"result\":\"003\"}"
					: path.EndsWith("KtypeInfoService.ajax") ? "{\"result\":{}}" : "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				Form form = OpenWarehouse(server, OperationMode.Add);

				((Button)form.FindControl("btnCancel")).DoClick();
				// Closing the form after the cancel click is what raises the save prompt that
				// OpenBox then finds by its text.
				form.Close();
				OpenBox("是否保存才编辑的基础资料").Close(1);

				// The page counts as closed only if answering the prompt with Close(1) let the
				// close go through.
				Assert.False(form.IsShown);
			}
		}

		// Ticking the stop box of a warehouse that storage positions use is refused while
		// modifying it.
		[Fact]
		public void StoppingAWarehouseInUseByPositionsIsRefused()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// IsUsedInPosition answers true, so the page must treat the warehouse as used by
				// storage positions.
				return Encoding.UTF8.GetBytes(path.EndsWith("/IsUsedInPosition") ? "{\"result\":true}"
					: path.EndsWith("KtypeInfoService.ajax") ? "{\"result\":{}}" : "{\"result\":null}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				Form form = OpenWarehouse(server, OperationMode.Modify);

				CheckBox stop = (CheckBox)form.FindControl("ckbStop ");
				stop.IsChecked = true;
				// IsChecked is set before DoClick, so the click handler sees the box ticked.
				stop.DoClick();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				// The refusal box is closed before the assert. The box must end up unticked
				// afterwards.
				OpenBox("已被货位使用，不能停用").Close(0);

				Assert.False(stop.IsChecked);
				form.DoCancel();
			}

			// typeid 00003 is the typeId that OpenWarehouse passes in its page parameters.
			Assert.Contains("/CommonServer/CommonServer.BaseTypeInfo.KtypeInfoService.ajax/IsUsedInPosition {\"typeid\":\"00003\"}", requests);
		}

		/// <summary>
		/// Modify mode needs a typeId, here 00003, for the page to open an existing warehouse. The
		/// parent and copy ids are 00000, as in the Add test.
		/// </summary>
		private static Form OpenWarehouse(LocalServer server, OperationMode mode)
		{
			new BootLoaderApplication();
			HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
			PageManager.RegisterPathMap("Common", typeof(KtypeInfoAction).Assembly);
			TagLibrary.Register(new CMControlTagLibrary());

			Form form = PageManager.ShowModal("Common/BaseTypeInfo/KtypeInfo.gaml",
				new HashObject(new[] { "cMode", "typeId", "parId", "copyId" }, new object[] { mode, "00003", "00000", "00000" }));
			Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			return form;
		}

		private static global::Galbenia.Windows.Common.MessageBox OpenBox(string text)
		{
			global::Galbenia.Windows.Common.MessageBox box = null;
			// Scans every open box and keeps the last one whose text contains the fragment, then
			// fails the test if none matched.
			foreach (global::Galbenia.Windows.Common.MessageBox open in global::Galbenia.Windows.Common.MessageBox.OpenBoxes)
				if (open.Text.Contains(text)) box = open;
			Assert.NotNull(box);
			return box;
		}
	}
}
