using System;
using System.Collections.Generic;

namespace Galbenia.Windows.Common
{
	public delegate void MessageBoxShowClosedHandler();

	public delegate void MessageBoxConfirmClosedHandler(bool isOk);

	/// <summary>
	/// 消息框：显示后等用户按按钮，关闭时调用传入的方法。打开着的消息框在 OpenBoxes 中，
	/// 最上面的在最后
	/// </summary>
	public class MessageBox
	{
		private static readonly List<MessageBox> openBoxes = new List<MessageBox>();

		private readonly MessageBoxConfirmClosedHandler onClosed;

		private MessageBox(string text, bool isConfirm, MessageBoxConfirmClosedHandler onClosed)
		{
			Text = text;

			IsConfirm = isConfirm;

			this.onClosed = onClosed;
		}

		public static IList<MessageBox> OpenBoxes
		{
			get { return openBoxes.AsReadOnly(); }
		}

		public string Text { get; private set; }

		/// <summary>
		/// 有“确定”和“取消”两个按钮
		/// </summary>
		public bool IsConfirm { get; private set; }

		private static void Open(string text, bool isConfirm, MessageBoxConfirmClosedHandler onClosed)
		{
			openBoxes.Add(new MessageBox(text, isConfirm, onClosed));
		}

		/// <summary>
		/// 用户按了按钮：isOk 为 false 表示取消
		/// </summary>
		public void Close(bool isOk)
		{
			if (openBoxes.Remove(this) && onClosed != null) onClosed(isOk);
		}

		public static void Show(string text)
		{
			Open(text, false, null);
		}

		public static void Show(string text, MessageBoxShowClosedHandler onClosed)
		{
			Open(text, false, delegate { if (onClosed != null) onClosed(); });
		}

		public static void Confirm(string text, MessageBoxConfirmClosedHandler onClosed)
		{
			Open(text, true, onClosed);
		}

		/// <summary>
		/// 确认：按“确定”时才调用 onOk
		/// </summary>
		public static void ConfirmOk(string text, MessageBoxShowClosedHandler onOk)
		{
			Open(text, true, delegate(bool isOk) { if (isOk && onOk != null) onOk(); });
		}
	}
}
