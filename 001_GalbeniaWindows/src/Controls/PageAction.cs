using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 页面的动作：它的窗体（gaml 视图）和服务器端服务的代理。窗体第一次显示时，
	/// 以 PageParams 打开服务器端页面，得到 ServerContext，然后调用 Initialize
	/// </summary>
	public abstract class PageAction<TForm, TService> : IPageAction, IFormAction
		where TForm : Form
		where TService : PageServiceProxy, new()
	{
		private TForm form;

		private TService service;

		private ServerContext serverContext;

		protected PageAction()
		{ }

		protected PageAction(TForm form)
		{
			SetForm(form);
		}

		public string ActionName { get; set; }

		public ActionExecuteParam ExecuteParam { get; set; }

		public TForm Form
		{
			get
			{
				if (form == null) SetForm(CreateForm());

				return form;
			}
		}

		Form IPageAction.Form
		{
			get { return Form; }
		}

		public TService Service
		{
			get
			{
				if (service == null) service = new TService();

				return service;
			}
		}

		public IHashObject PageParams
		{
			get
			{
				if (Form.PageParams == null) Form.PageParams = new HashObject();

				return Form.PageParams;
			}
		}

		public IHashObject FormParams
		{
			get
			{
				if (Form.FormParams == null) Form.FormParams = new HashObject();

				return Form.FormParams;
			}
		}

		/// <summary>
		/// 服务器端页面初始化时给出的变量
		/// </summary>
		public ServerContext ServerContext
		{
			get { return serverContext ?? new ServerContext(new HashObject()); }
		}

		private void SetForm(TForm value)
		{
			form = value;

			form.Action = this;
		}

		/// <summary>
		/// 缺省按动作的类型找视图：命名空间 X.A.B 中的 NameAction 对应“A/B/Name.gaml”
		/// </summary>
		protected virtual TForm CreateForm()
		{
			return GamlReader.LoadForm<TForm>(GamlReader.GetDefaultPath(GetType()));
		}

		public virtual void Initialize()
		{ }

		/// <summary>
		/// 作为多文档页面显示窗体
		/// </summary>
		public virtual void Execute()
		{
			Form.Show();
		}

		void IFormAction.OpenPage()
		{
			serverContext = new ServerContext(Service.OpenPage(PageParams));

			Initialize();
		}
	}
}
