/*
 * Selectors attach to a selector edit box, or to a selector column and its cell editor, and a
 * registry creates them from the names used in gaml. Attach links the owners and then calls
 * Initialize. A button click opens the selector page as a modal window if the edit's BeginSelect
 * agrees. On Ok, the subclass's DoSelectorSelected result is stored and raised first on the edit
 * box and then on the column.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 选择器：挂在选择编辑框（OwningEdit）或表格的选择列（OwningColumn，其单元格编辑框是
	/// OwningEdit）上。按钮点击时以模式对话框打开 DefaultSelectorPage（参数是编辑框的
	/// SelectorPageParams），用户确定后由 DoSelectorSelected 取回所选，再由编辑框（与所在的列）引发 SelectorSelected
	/// </summary>
	public abstract class XWSelector
	{
		public XWSelectorEdit OwningEdit { get; private set; }

		public XWSelectorColumn OwningColumn { get; private set; }

		public XWGrid OwningGrid
		{
			// Null when there is no column or when the column's grid is not an XWGrid.
			get { return OwningColumn == null ? null : OwningColumn.OwningGrid as XWGrid; }
		}

		/// <summary>
		/// 最近一次选定时 DoSelectorSelected 取回的所选
		/// </summary>
		public object SelectedData { get; private set; }

		/// <summary>
		/// 同 SelectedData
		/// </summary>
		public object Data
		{
			get { return SelectedData; }
		}

		/// <summary>
		/// 选择器页面的 gaml 路径
		/// </summary>
		public string DefaultSelectorPage { get; set; }

		/// <summary>
		/// 选定后焦点移到下一个控件
		/// </summary>
		public bool DefaultAutoFocusNext { get; set; }

		internal void Attach(XWSelectorEdit edit, XWSelectorColumn column)
		{
			// The column may be null (a standalone edit box), but the edit may not.
			if (edit == null) throw new ArgumentException("选择器只能挂在 XWSelectorEdit 或 XWSelectorColumn 上");

			OwningEdit = edit;

			OwningColumn = column;

			// Called after both owners are set, so overrides can use them.
			Initialize();
		}

		protected virtual void Initialize()
		{ }

		internal void ButtonClick()
		{
			// When BeginSelect returns false, no page is opened.
			if (OwningEdit.BeginSelect()) DoButtonClick();
		}

		internal void EnterPress(EnterPressEventArgs e)
		{
			DoEnterPress(e);
		}

		protected virtual void DoButtonClick()
		{
			Form form = PageManager.ShowModal(DefaultSelectorPage, OwningEdit.SelectorPageParams);

			// Runs only when the user confirms; on any other close, SelectedData keeps its
			// previous value.
			form.Ok += delegate
			{
				SelectorSelectedEventArgs e = new SelectorSelectedEventArgs(OwningEdit, form);

				e.FocusNext = DefaultAutoFocusNext;

				SelectedData = DoSelectorSelected(e);

				e.ReturnObject = SelectedData;

				e.Component = this;

				e.DataContext = SelectedData;

				OwningEdit.RaiseSelectorSelected(e);

				if (OwningColumn != null) OwningColumn.RaiseSelectorSelected(e);

				// Starts from DefaultAutoFocusNext; either handler can clear FocusNext or set
				// Handled to keep the focus where it is.
				if (e.FocusNext && e.Handled == false) OwningEdit.FocusNext();
			};
		}

		/// <summary>
		/// 用户在选择器页面上确定了：e.Form 是该页面；返回所选
		/// </summary>
		protected virtual object DoSelectorSelected(SelectorSelectedEventArgs e)
		{
			// The base returns null, so a subclass must override this for the selector to return
			// anything.
			return null;
		}

		protected virtual void DoEnterPress(EnterPressEventArgs e)
		{ }

		/// <summary>
		/// 回车引起的选择取消了
		/// </summary>
		public virtual void EnterPressCancel()
		{ }
	}

	public static class XWSelectorManager
	{
		private static readonly Dictionary<string, Type> selectors = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// gaml 中的选择器名称 → 选择器的类型
		/// </summary>
		public static void RegisterSelector(string name, Type selectorType)
		{
			// Names are case-insensitive, and registering a name again replaces the earlier type.
			selectors[name] = selectorType;
		}

		/// <summary>
		/// 按名称创建一个选择器；没有注册时抛出异常
		/// </summary>
		public static XWSelector CreateSelector(string name)
		{
			Type type;

			if (selectors.TryGetValue(name, out type) == false) throw new InvalidOperationException(string.Format("没有注册选择器“{0}”", name));

			// The type needs a public parameterless constructor and must derive from XWSelector,
			// or Activator or the cast throws.
			return (XWSelector)Activator.CreateInstance(type);
		}
	}
}
