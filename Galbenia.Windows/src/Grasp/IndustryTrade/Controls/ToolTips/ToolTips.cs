/*
 * Keeps at most one current tip at a time. ShowToolTip first closes the previous tip, running its
 * close callback, then stores the new content and callback. FloatingTips shows a message the same
 * way and queues its closing on the dispatcher.
 */
using System;
using Galbenia.Windows.Controls;

namespace Grasp.IndustryTrade.Controls.ToolTips
{
	/// <summary>
	/// 当前打开的提示（浮动提示、二维码弹出框），同时只开一个
	/// </summary>
	public static class ToolTipService
	{
		private static Action closed;

		/// <summary>
		/// 当前提示的内容；没有打开的提示时为 null
		/// </summary>
		public static object CurrentToolTip { get; private set; }

		/// <summary>
		/// 打开提示 content，先关闭已打开的；提示关闭时调用 onClosed
		/// </summary>
		public static void ShowToolTip(object content, Action onClosed)
		{
			CloseCurrentToolTip(false);

			CurrentToolTip = content;

			closed = onClosed;
		}

		/// <summary>
		/// 关闭当前提示（useTransitions：是否渐隐；没有绘制，立即关闭）
		/// </summary>
		public static void CloseCurrentToolTip(bool useTransitions)
		{
			if (CurrentToolTip == null) return;

			// The callback is taken and both fields are cleared before it runs. A callback that
			// opens a new tip therefore keeps that tip, and cannot be called twice.
			Action onClosed = closed;

			CurrentToolTip = null;

			closed = null;

			if (onClosed != null) onClosed();
		}
	}

	/// <summary>
	/// 在窗体上浮出的提示（如“保存成功”），随即自行消失，消失后调用回调
	/// </summary>
	public static class FloatingTips
	{
		public static void ShowTip(string message, Form form, Action closed)
		{
			ToolTipService.ShowToolTip(message, closed);

			System.Windows.Deployment.Current.Dispatcher.BeginInvoke(delegate
			{
				// Closes only while this message is still the current tip; a tip that replaced it
				// stays open.
				if (Equals(ToolTipService.CurrentToolTip, message)) ToolTipService.CloseCurrentToolTip(true);
			});
		}
	}
}
