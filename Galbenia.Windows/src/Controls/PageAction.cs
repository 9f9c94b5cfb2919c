/*
 * Links a page's form to an optional server-side service proxy. The generic subclasses create the
 * form on first access, from a gaml file chosen by attribute or by default path, and create the
 * service proxy through Activator when it is first needed. When IFormAction.OpenPage runs, it
 * opens the server page with PageParams if there is a service, wraps the result in a
 * ServerContext, applies its bindings to the form and only then calls Initialize. Execute shows
 * the form either as an MDI page or as a modal dialog, depending on ExecuteKind.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 标记页面的动作类
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PageActionAttribute : Attribute
	{
	}

	/// <summary>
	/// 动作执行时怎样显示窗体
	/// </summary>
	public enum PageActionExecuteKind
	{
		/// <summary>
		/// 多文档页面
		/// </summary>
		Normal,

		/// <summary>
		/// 模式对话框
		/// </summary>
		Modal
	}

	/// <summary>
	/// 页面的动作：它的窗体（gaml 视图）和服务器端服务的代理。窗体第一次显示时，
	/// 以 PageParams 打开服务器端页面，得到 ServerContext，然后调用 Initialize
	/// </summary>
	public abstract class PageAction : IPageAction, IFormAction
	{
		/// <summary>
		/// This stays null until OpenPage gets a result from a service, so it is always null for a
		/// page that has no service.
		/// </summary>
		private ServerContext serverContext;

		public string ActionName { get; set; }

		public ActionExecuteParam ExecuteParam { get; set; }

		/// <summary>
		/// 动作的窗体
		/// </summary>
		public Form Form
		{
			// Derived classes hide this with a typed Form property, but a caller holding the base
			// type still reaches the same form through PageForm.
			get { return PageForm; }
		}

		/// <summary>
		/// 动作的窗体，没有时创建
		/// </summary>
		protected abstract Form PageForm { get; }

		/// <summary>
		/// 页面的服务；没有服务的页面（只在客户端）为 null
		/// </summary>
		protected virtual PageServiceProxy PageService
		{
			get { return null; }
		}

		public IHashObject PageParams
		{
			get
			{
				// An empty HashObject is created on first read, so callers can add entries before
				// the page opens; setting null makes the next read create a new one.
				if (PageForm.PageParams == null) PageForm.PageParams = new HashObject();

				return PageForm.PageParams;
			}
			set { PageForm.PageParams = value; }
		}

		public IHashObject FormParams
		{
			get
			{
				if (PageForm.FormParams == null) PageForm.FormParams = new HashObject();

				return PageForm.FormParams;
			}
		}

		/// <summary>
		/// 服务器端页面初始化时给出的变量
		/// </summary>
		public ServerContext ServerContext
		{
			// When no context has been set, every read creates a new empty context, so two reads
			// never return the same object.
			get { return serverContext ?? new ServerContext(new HashObject()); }
		}

		public virtual void Initialize()
		{ }

		/// <summary>
		/// 窗体关闭之后：放开动作持有的东西
		/// </summary>
		public virtual void Dispose()
		{ }

		/// <summary>
		/// Execute 怎样显示窗体（打开页面的调用方可在窗体创建后、显示前设置）
		/// </summary>
		public PageActionExecuteKind ExecuteKind { get; set; }

		/// <summary>
		/// 作为多文档页面显示窗体；ExecuteKind 为 Modal 时作为模式对话框
		/// </summary>
		public virtual void Execute()
		{
			// The enum's first member is Normal, so an action whose ExecuteKind was never set is
			// shown as an MDI page.
			if (ExecuteKind == PageActionExecuteKind.Modal) PageForm.ShowModal();
			else PageForm.Show();
		}

		/// <summary>
		/// 作为多文档页面显示窗体
		/// </summary>
		public void ExecuteMDI()
		{
			PageForm.Show();
		}

		/// <summary>
		/// 作为模式对话框显示窗体
		/// </summary>
		public void ExecuteModal()
		{
			PageForm.ShowModal();
		}

		void IFormAction.OpenPage()
		{
			// The server call comes first, so that both the bindings and Initialize see the
			// context it returns.
			if (PageService != null) serverContext = new ServerContext(PageService.OpenPage(PageParams));

			PageForm.ApplyContextBindings(ServerContext);

			// Initialize runs last, after the form has been bound, so overrides can read
			// ServerContext and the bound form.
			Initialize();
		}
	}

	/// <summary>
	/// 只在客户端的页面：没有服务器端服务
	/// </summary>
	public abstract class PageAction<TForm> : PageAction
		where TForm : Form
	{
		/// <summary>
		/// Set by SetForm, either from the constructor or on the first read of Form.
		/// </summary>
		private TForm form;

		protected PageAction()
		{ }

		protected PageAction(TForm form)
		{
			SetForm(form);
		}

		public new TForm Form
		{
			get
			{
				// The first read of Form, PageForm or PageParams creates and links the form.
				if (form == null) SetForm(CreateForm());

				return form;
			}
		}

		protected override Form PageForm
		{
			get { return Form; }
		}

		private void SetForm(TForm value)
		{
			form = value;

			// Every form gets a back-reference to its action here, so a null form passed to the
			// constructor fails at this line.
			form.Action = this;
		}

		/// <summary>
		/// 缺省的视图：动作或窗体类上 [GamlFile] 给出的路径，没有时按动作的类型，命名空间 X.A.B
		/// 中的 NameAction 对应“A/B/Name.gaml”
		/// </summary>
		protected virtual TForm CreateForm()
		{
			// An attribute on the action class takes precedence over one on the form class.
			GamlFileAttribute file = (GamlFileAttribute)Attribute.GetCustomAttribute(GetType(), typeof(GamlFileAttribute)) ?? (GamlFileAttribute)Attribute.GetCustomAttribute(typeof(TForm), typeof(GamlFileAttribute));

			// Without either attribute, the path comes from GamlReader.GetDefaultPath for the
			// action's own type.
			return GamlReader.LoadForm<TForm>(file != null ? file.Path : GamlReader.GetDefaultPath(GetType()));
		}
	}

	/// <summary>
	/// 有服务器端服务的页面；TService 是具体的代理类型时由动作创建
	/// </summary>
	public abstract class PageAction<TForm, TService> : PageAction<TForm>
		where TForm : Form
		where TService : PageServiceProxy
	{
		private TService service;

		protected PageAction()
		{ }

		protected PageAction(TForm form)
			: base(form)
		{ }

		public TService Service
		{
			get
			{
				// The proxy is created on first access through TService's parameterless
				// constructor, and Activator throws if TService has none.
				if (service == null) service = Activator.CreateInstance<TService>();

				return service;
			}
		}

		protected override PageServiceProxy PageService
		{
			// Because Service is always created, OpenPage on such a page always calls the server's
			// OpenPage.
			get { return Service; }
		}
	}
}
