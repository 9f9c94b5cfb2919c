/*
 * Keeps message boxes as data rather than drawing them. Each Show, Confirm and Ask overload adds a
 * new box to the static openBoxes list. Close removes the box and reports the pressed button's
 * index to its handler. Confirm and ConfirmOk turn index 0 into OK, Yes or a call to onOk.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.Windows.Common
{
	public delegate void MessageBoxShowClosedHandler();

	public delegate void MessageBoxConfirmClosedHandler(bool isOk);

	public delegate void MessageBoxAskClosedHandler(int buttonIndex);

	public enum MessageBoxResult { Yes, No }

	public delegate void MessageBoxResultClosedHandler(MessageBoxResult result);

	/// <summary>
	/// 消息框：显示后等用户按按钮，关闭时以按钮的序号调用传入的方法。打开着的消息框在
	/// OpenBoxes 中，最上面的在最后
	/// </summary>
	public class MessageBox
	{
		private static readonly List<MessageBox> openBoxes = new List<MessageBox>();

		private static readonly string[] okButtons = { "确定" };

		private static readonly string[] okCancelButtons = { "确定", "取消" };

		private readonly MessageBoxAskClosedHandler onClosed;

		private MessageBox(string text, string[] buttons, MessageBoxAskClosedHandler onClosed)
		{
			Text = text;

			Buttons = buttons;

			this.onClosed = onClosed;
		}

		public static IList<MessageBox> OpenBoxes
		{
			// A read-only view over the live list: it reflects later opens and closes, but callers
			// cannot change it.
			get { return openBoxes.AsReadOnly(); }
		}

		public string Text { get; private set; }

		public string[] Buttons { get; private set; }

		/// <summary>
		/// 用户按了序号为 buttonIndex 的按钮
		/// </summary>
		public void Close(int buttonIndex)
		{
			// Remove returns false once the box is gone, so a second Close does nothing and the
			// handler runs at most once.
			if (openBoxes.Remove(this) && onClosed != null) onClosed(buttonIndex);
		}

		public static void Show(string text)
		{
			// With no handler, closing only removes the box.
			Ask(text, okButtons, null);
		}

		public static void Show(string text, MessageBoxShowClosedHandler onClosed)
		{
			Ask(text, okButtons, delegate { if (onClosed != null) onClosed(); });
		}

		/// <summary>
		/// 盖在 owner 窗体上显示（没有绘制，与不指定窗体相同）
		/// </summary>
		public static void Show(string text, Galbenia.Windows.Controls.Form owner, MessageBoxShowClosedHandler onClosed)
		{
			Show(text, onClosed);
		}

		/// <summary>
		/// “确定”（序号 0）时 isOk 为 true
		/// </summary>
		public static void Confirm(string text, MessageBoxConfirmClosedHandler onClosed)
		{
			// Any index other than 0, including out-of-range ones, counts as not OK.
			Ask(text, okCancelButtons, delegate(int index) { if (onClosed != null) onClosed(index == 0); });
		}

		/// <summary>
		/// “确定”（序号 0）时为 Yes
		/// </summary>
		public static void Confirm(string text, MessageBoxResultClosedHandler onClosed)
		{
			Ask(text, okCancelButtons, delegate(int index) { if (onClosed != null) onClosed(index == 0 ? MessageBoxResult.Yes : MessageBoxResult.No); });
		}

		/// <summary>
		/// 确认：按“确定”时才调用 onOk
		/// </summary>
		public static void ConfirmOk(string text, MessageBoxShowClosedHandler onOk)
		{
			Confirm(text, delegate(bool isOk) { if (isOk && onOk != null) onOk(); });
		}

		/// <summary>
		/// 显示 buttons 这些按钮，关闭时以按下的按钮序号调用 onClosed
		/// </summary>
		public static void Ask(string text, string[] buttons, MessageBoxAskClosedHandler onClosed)
		{
			// Nothing is drawn here. Some other code must read OpenBoxes and call Close, or the
			// handler never runs.
			openBoxes.Add(new MessageBox(text, buttons, onClosed));
		}

		/// <summary>
		/// usePageBorder：消息框显示在页面的范围内（而不是整个窗口）
		/// </summary>
		public static void Ask(string text, string[] buttons, bool usePageBorder, MessageBoxAskClosedHandler onClosed)
		{
			MessageBox box = new MessageBox(text, buttons, onClosed);

			box.UsePageBorder = usePageBorder;

			openBoxes.Add(box);
		}

		public static void Ask(string text, string button1, string button2, MessageBoxAskClosedHandler onClosed)
		{
			// button1 answers to index 0 and button2 to index 1.
			Ask(text, new string[] { button1, button2 }, onClosed);
		}

		public static void Ask(string text, string button1, string button2, string button3, MessageBoxAskClosedHandler onClosed)
		{
			Ask(text, new string[] { button1, button2, button3 }, onClosed);
		}

		/// <summary>
		/// Set only by the Ask overload that takes usePageBorder; false for every other box.
		/// </summary>
		public bool UsePageBorder { get; private set; }
	}
}
