using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Xunit;

namespace Tests.Client
{
	public class SampleForm : Form
	{
		internal Label lblGreeting;

		internal TextEdit edtName;

		internal Button btnSave;

		// Bound by name when the form loads, without InitializeAction.
		[Control]
		internal HiddenField queryParams;

		protected override void InitializeAction()
		{
			lblGreeting = GetControl<Label>("lblGreeting");

			edtName = GetControl<TextEdit>("edtName");

			btnSave = GetControl<Button>("btnSave");

			SampleAction action = (SampleAction)Action;

			btnSave.Click += action.DoSaveClick;
		}
	}

	public class SampleServiceProxy : PageServiceProxy
	{
		public SampleServiceProxy() : base("Tests/Tests.Client.SampleService.ajax") { }

		public int Save(string name)
		{
			return Invoke<int>("Save", new HashObject(new[] { "name" }, new object[] { name }));
		}
	}

	public class SampleAction : PageAction<SampleForm, SampleServiceProxy>
	{
		public override void Initialize()
		{
			Form.lblGreeting.Text = ServerContext["Greeting"] + " " + PageParams.GetValue<string>("user");
		}

		internal void DoSaveClick(object sender, EventArgs e)
		{
			UIUtils.CheckError(Form.edtName.Text.Length == 0, "请输入名称");

			Form.edtName.Text = "saved " + Service.Save(Form.edtName.Text);
		}
	}

	public class PickForm : Form { }

	public class PickAction : PageAction<PickForm, SampleServiceProxy> { }

	/// <summary>
	/// Takes the picked record from the selector page's "picked" field.
	/// </summary>
	public class PickSelector : XWSelector
	{
		protected override void Initialize()
		{
			DefaultSelectorPage = "Samples/Client/Pick.gaml";
		}

		protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
		{
			OwningEdit.Value = ((HiddenField)e.Form.FindControl("picked")).Value;

			return OwningEdit.Value;
		}
	}

	/// <summary>
	/// A page as the client opens it by path: the view comes from the web application, the page
	/// opens on the server with its parameters, and the form's buttons call the service.
	/// </summary>
	[Collection("Client UI thread")]
	public class PageTests
	{
		[Fact]
		public void PageOpensFromItsViewAndCallsItsService()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";

				// The Save call goes to ".ajax/Save", which ends neither in ".gaml" nor ".ajax",
				// so it gets the result 5; the page open gets the greeting.
				string text = path.EndsWith(".gaml") ? "<SampleForm Title=\"样例\"><VPanel><Label Name=\"lblGreeting\" /><TextEdit Name=\"edtName\" MaxLength=\"10\" /></VPanel><Button Name=\"btnSave\" Text=\"保存\" /><HiddenField Name=\"queryParams\" /></SampleForm>"
					: path.EndsWith(".ajax") ? "{\"result\":{\"Greeting\":\"你好\"}}"
					: "{\"result\":5}";

				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();

				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				// The "Samples" prefix maps to this assembly; the expected requests show the view
				// then fetched from /Tests/Client/Sample.gaml.
				PageManager.RegisterPathMap("Samples", typeof(PageTests).Assembly);

				Form form = PageManager.ShowPage("Samples/Client/Sample.gaml", new HashObject(new[] { "user" }, new object[] { "张三" }));

				SampleForm sample = (SampleForm)form;

				Assert.Equal("样例", form.Title);

				// The MaxLength attribute text "10" arrives as the int 10.
				Assert.Equal(10, sample.edtName.MaxLength);

				// queryParams is bound through its [Control] attribute, not by InitializeAction.
				Assert.Same(form.FindControl("queryParams"), sample.queryParams);

				// ServerContext gives the greeting from the page-open answer; the user comes from
				// the page parameters.
				Assert.Equal("你好 张三", sample.lblGreeting.Text);

				Assert.Same(form, PageManager.ActiveMDIForm);

				// An empty name stops the save with a message for the user.
				Exception error = Assert.Throws<Carpa.Common.AbortException>(() => sample.btnSave.DoClick());

				Assert.Equal("请输入名称", error.Message);

				sample.edtName.Text = "甲";

				sample.btnSave.DoClick();

				Assert.Equal("saved 5", sample.edtName.Text);
			}

			// The last entry is empty because each request ends with "\n"; the refused save sends
			// no request.
			Assert.Equal(new[]
			{
				"/Tests/Client/Sample.gaml ",
				"/Tests/Tests.Client.SampleService.ajax {\"user\":\"张三\"}",
				"/Tests/Tests.Client.SampleService.ajax/Save {\"name\":\"甲\"}",
				""
			}, requests.Split('\n'));
		}
	
		[Fact]
		public void SelectorNamedInTheViewPicksThroughItsPage()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				// Only "Sample.gaml" and "Pick.gaml" get views; every other request gets an empty
				// result.
				string text = path.EndsWith("Sample.gaml") ? "<SampleForm><Label Name=\"lblGreeting\" /><XWSelectorEdit Name=\"edtName\" Selector=\"pick\" /><Button Name=\"btnSave\" /><HiddenField Name=\"queryParams\" /></SampleForm>"
					: path.EndsWith("Pick.gaml") ? "<PickForm><HiddenField Name=\"picked\" /></PickForm>"
					: "{\"result\":{}}";

				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();

				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				PageManager.RegisterPathMap("Samples", typeof(PageTests).Assembly);

				XWSelectorManager.RegisterSelector("pick", typeof(PickSelector));

				SampleForm sample = (SampleForm)PageManager.ShowPage("Samples/Client/Sample.gaml", null);

				SelectorEdit edit = (SelectorEdit)sample.edtName;

				object selected = null;

				// The handler reads edit.Value, so it sees what DoSelectorSelected has set.
				edit.SelectorSelected += delegate(object sender, SelectorSelectedEventArgs e) { selected = edit.Value; };

				edit.RaiseButtonClick();

				// The selector page is the most recent modal form.
				Form pick = PageManager.ModalForms[PageManager.ModalForms.Count - 1];

				((HiddenField)pick.FindControl("picked")).Value = "P001";

				pick.DoOk();

				Assert.Equal("P001", selected);

				Assert.False(pick.IsShown);
			}
		}
	}
}
