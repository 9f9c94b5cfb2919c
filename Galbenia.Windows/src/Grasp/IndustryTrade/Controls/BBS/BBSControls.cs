/*
 * These controls hold the state of a bulletin board page (the outer panel, one column's list, one
 * post with its replies) and pass user actions on to the page. Each Do... method raises the
 * matching handler or event and does nothing when no handler is attached. The panel and the list
 * expose plain delegate properties, so assigning one replaces the earlier handler. BBSDetail does
 * no fetching of its own: the page must register a paging method, and for voting a vote method,
 * before LoadPage, Refresh or Vote is called. Data is only updated when the paging method invokes
 * the callback.
 */
using System;
using System.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;

namespace Grasp.IndustryTrade.Controls.BBS
{
	/// <summary>
	/// 公告（留言板）页面的动作
	/// </summary>
	public interface IBBSForm { }

	/// <summary>
	/// 公告页面的外框：关键字搜索、高级搜索、刷新、自动运行与加栏目的按钮（由页面挂上处理者），Items 是其中的公告列表
	/// </summary>
	public class BBSPanel : Block
	{
		/// <summary>
		/// Stored only: DoKeyWordSearchClick passes no argument, so the handler reads the keyword
		/// from the panel, which it receives as sender.
		/// </summary>
		public string KeyWord { get; set; }

		/// <summary>
		/// Backs AutoRun and is the sender of AutoRunClick.
		/// </summary>
		private readonly CheckBox autoRunCheckBox = new CheckBox();

		/// <summary>
		/// 登录后自动打开公告（外框上“自动运行”复选框的勾选）
		/// </summary>
		public bool AutoRun
		{
			get { return autoRunCheckBox.IsChecked; }
			set { autoRunCheckBox.IsChecked = value; }
		}

		/// <summary>
		/// These are delegate properties rather than events, so each assignment replaces the
		/// previous handler, and null turns the click into a no-op.
		/// </summary>
		public EventHandler KeyWordSearchClick { get; set; }

		public EventHandler HighSearchClick { get; set; }

		public EventHandler RefreshClick { get; set; }

		public EventHandler AutoRunClick { get; set; }

		public EventHandler OnAddColumnClick { get; set; }

		/// <summary>
		/// 用户按关键字搜索（KeyWord 是所填的）
		/// </summary>
		public void DoKeyWordSearchClick()
		{
			if (KeyWordSearchClick != null) KeyWordSearchClick(this, EventArgs.Empty);
		}

		public void DoHighSearchClick()
		{
			if (HighSearchClick != null) HighSearchClick(this, EventArgs.Empty);
		}

		public void DoRefreshClick()
		{
			if (RefreshClick != null) RefreshClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// 用户切换“自动运行”：sender 是那个复选框
		/// </summary>
		public void DoAutoRunClick()
		{
			// The flag is flipped before the handler runs, so a handler that reads IsChecked on
			// the sender sees the new state.
			AutoRun = !AutoRun;

			if (AutoRunClick != null) AutoRunClick(autoRunCheckBox, EventArgs.Empty);
		}

		public void DoAddColumnClick()
		{
			if (OnAddColumnClick != null) OnAddColumnClick(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 一个栏目的公告列表：DataSource 是公告的行（id 是公告号），按 PageSize 分页，共 ItemCount 条
	/// </summary>
	public class BBSList : Control
	{
		/// <summary>
		/// Read at click time and passed as the argument of both the More and Issue handlers.
		/// </summary>
		public int TypeId { get; set; }

		public string TypeName { get; set; }

		public int PageSize { get; set; }

		public int PageIndex { get; set; }

		public int ItemCount { get; set; }

		/// <summary>
		/// Stored only; nothing in this class reads it.
		/// </summary>
		public IList DataSource { get; set; }

		/// <summary>
		/// 选了一条公告（参数是公告号）
		/// </summary>
		public EventHandler<IntEventArgs> OnSelectClick { get; set; }

		/// <summary>
		/// “更多”（参数是栏目号）
		/// </summary>
		public EventHandler<IntEventArgs> OnMoreClick { get; set; }

		/// <summary>
		/// 在栏目中发布（参数是栏目号）
		/// </summary>
		public EventHandler<IntEventArgs> OnIssueClick { get; set; }

		public EventHandler<EventArgs> OnPageIndexChanged { get; set; }

		public EventHandler OnBackListClick { get; set; }

		public void DoSelectClick(int announcementId)
		{
			if (OnSelectClick != null) OnSelectClick(this, new IntEventArgs(announcementId));
		}

		public void DoMoreClick()
		{
			if (OnMoreClick != null) OnMoreClick(this, new IntEventArgs(TypeId));
		}

		public void DoIssueClick()
		{
			if (OnIssueClick != null) OnIssueClick(this, new IntEventArgs(TypeId));
		}

		/// <summary>
		/// 用户翻到第 pageIndex 页（从 0 起）
		/// </summary>
		public void DoPageIndexChanged(int pageIndex)
		{
			// PageIndex is stored before the handler runs, so the handler can read it from the
			// sender. For example, with PageSize 20 a move to page 2 lets the handler fetch rows
			// 40 to 59.
			PageIndex = pageIndex;

			if (OnPageIndexChanged != null) OnPageIndexChanged(this, EventArgs.Empty);
		}

		public void DoBackListClick()
		{
			if (OnBackListClick != null) OnBackListClick(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 一条公告与其回复：按 BBSId 用页面登记的取页方法取第 PageIndex 页（每页 PageSize 条），放在 Data；
	/// 用户的操作（回复、修改、删除、下载附件、发消息、返回……）作为事件交给页面
	/// </summary>
	public class BBSDetail : Control
	{
		/// <summary>
		/// Called as (BBSId, PageIndex, PageSize, callback); the callback stores the rows it gets
		/// in Data.
		/// </summary>
		private Action<int, int, int, WebServiceSucceedEventHandler<IList>> pagerDataMethod;

		private Action<int, string[], WebServiceSucceedEventHandler<bool>> voteMethod;

		public int BBSId { get; set; }

		public int PageSize { get; set; }

		public int PageIndex { get; set; }

		/// <summary>
		/// 当前操作员（自己的回复可以修改）
		/// </summary>
		public string OperateETypeId { get; set; }

		/// <summary>
		/// 是管理员：可以删除公告和回复
		/// </summary>
		public bool IsBBSAdmin { get; set; }

		/// <summary>
		/// 所在的窗体
		/// </summary>
		public Form OwnerForm { get; private set; }

		/// <summary>
		/// 当前页的公告与回复
		/// </summary>
		public IList Data { get; private set; }

		public event EventHandler<IntEventArgs> Modify;

		public event EventHandler<IntEventArgs> Download;

		public event EventHandler<ObjectEventArgs> SendMessgae;

		public event EventHandler BackToList;

		public event EventHandler<IntEventArgs> BackToTypeList;

		public event EventHandler EditBBS;

		public event EventHandler Issue;

		public event EventHandler Reply;

		public event EventHandler<IntEventArgs> DeleteBBS;

		public event EventHandler<IntEventArgs> DeleteReply;

		public event EventHandler<IntEventArgs> ManageBBS;

		public void SetForm(Form form)
		{
			OwnerForm = form;
		}

		/// <summary>
		/// A later registration replaces the earlier one.
		/// </summary>
		public void RegisterPagerDataMethod(Action<int, int, int, WebServiceSucceedEventHandler<IList>> method)
		{
			pagerDataMethod = method;
		}

		public void RegisterVoteBBSMethod(Action<int, string[], WebServiceSucceedEventHandler<bool>> method)
		{
			voteMethod = method;
		}

		/// <summary>
		/// 取第一页
		/// </summary>
		public void LoadPage()
		{
			PageIndex = 0;

			Refresh();
		}

		/// <summary>
		/// 重取当前页
		/// </summary>
		public void Refresh()
		{
			// Refresh, LoadPage and Vote all end up here, so they throw until a paging method has
			// been registered.
			if (pagerDataMethod == null) throw new InvalidOperationException("公告没有登记取页的方法");

			// Data keeps the previous page until the registered method invokes the callback, and
			// it takes whatever list is passed in, including null.
			pagerDataMethod(BBSId, PageIndex, PageSize, delegate(IList data) { Data = data; });
		}

		/// <summary>
		/// 用户投票：投完重取当前页
		/// </summary>
		public void Vote(int voteId, string[] voteItems)
		{
			if (voteMethod == null) throw new InvalidOperationException("公告没有登记投票的方法");

			// The result flag is ignored, so the current page is fetched again after any reported
			// outcome. Vote therefore also needs a registered paging method.
			voteMethod(voteId, voteItems, delegate(bool ok) { Refresh(); });
		}

		/// <summary>
		/// This is raised for any replyId; OperateETypeId is not consulted here.
		/// </summary>
		public void DoModify(int replyId) { if (Modify != null) Modify(this, new IntEventArgs(replyId)); }

		public void DoDownload(int attachmentId) { if (Download != null) Download(this, new IntEventArgs(attachmentId)); }

		public void DoSendMessage(object receiver) { if (SendMessgae != null) SendMessgae(this, new ObjectEventArgs(receiver)); }

		public void DoBackToList() { if (BackToList != null) BackToList(this, EventArgs.Empty); }

		public void DoBackToTypeList(int typeId) { if (BackToTypeList != null) BackToTypeList(this, new IntEventArgs(typeId)); }

		public void DoEditBBS() { if (EditBBS != null) EditBBS(this, EventArgs.Empty); }

		public void DoIssue() { if (Issue != null) Issue(this, EventArgs.Empty); }

		public void DoReply() { if (Reply != null) Reply(this, EventArgs.Empty); }

		/// <summary>
		/// When IsBBSAdmin is false the call does nothing, even with a handler attached. The
		/// argument is this detail's BBSId.
		/// </summary>
		public void DoDeleteBBS() { if (IsBBSAdmin && DeleteBBS != null) DeleteBBS(this, new IntEventArgs(BBSId)); }

		/// <summary>
		/// Gated on IsBBSAdmin in the same way; the argument is the reply id the caller passes.
		/// </summary>
		public void DoDeleteReply(int replyId) { if (IsBBSAdmin && DeleteReply != null) DeleteReply(this, new IntEventArgs(replyId)); }

		/// <summary>
		/// The level is passed through as the integer argument of the event.
		/// </summary>
		public void DoManageBBS(int level) { if (ManageBBS != null) ManageBBS(this, new IntEventArgs(level)); }
	}
}
