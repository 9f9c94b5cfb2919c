/*
 * Shows a server job's progress as a vertical stack of a status line, a progress bar, a read-only
 * log and a close button that starts collapsed. Start makes the control visible, empties the log,
 * zeroes the bar, collapses the button and sets IsRunning. AddLog and UpdateStatus change the UI
 * while the job runs. Stop only clears IsRunning and leaves the UI as it is, and Hide collapses
 * the whole control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 服务器作业的进度：状态、进度条、日志和关闭按钮
	/// </summary>
	public class JobProgressBar : UserControl
	{
		/// <summary>
		/// The log can only be changed through Start, which empties it, and AddLog, which appends
		/// to it; Log returns its text.
		/// </summary>
		private readonly TextBox logBox = new TextBox { IsReadOnly = true, AcceptsReturn = true };

		public JobProgressBar()
		{
			StatusLabel = new TextBlock();

			ProgressBar = new ProgressBar();

			// The button is collapsed at first, and Start collapses it again each time it runs.
			CloseButton = new Button { Content = "关闭", Visibility = Visibility.Collapsed };

			StackPanel panel = new StackPanel();

			panel.Children.Add(StatusLabel);

			panel.Children.Add(ProgressBar);

			panel.Children.Add(logBox);

			panel.Children.Add(CloseButton);

			Content = panel;
		}

		public TextBlock StatusLabel { get; private set; }

		public ProgressBar ProgressBar { get; private set; }

		public Button CloseButton { get; private set; }

		public string Log
		{
			get { return logBox.Text; }
		}

		/// <summary>
		/// 开始：清空日志，隐藏关闭按钮
		/// </summary>
		public void Start(string status)
		{
			Visibility = Visibility.Visible;

			logBox.Text = string.Empty;

			ProgressBar.Value = 0;

			CloseButton.Visibility = Visibility.Collapsed;

			IsRunning = true;

			UpdateStatus(status);
		}

		public void UpdateStatus(string status)
		{
			StatusLabel.Text = status;
		}

		public void AddLog(string message)
		{
			// Each message becomes one line ending in "\n", so after AddLog("a") and AddLog("b")
			// the text is "a\nb\n".
			logBox.Text += message + "\n";
		}

		/// <summary>
		/// 作业在执行（Start 之后、Stop 之前）
		/// </summary>
		public bool IsRunning { get; private set; }

		public void Stop()
		{
			// Only the flag changes here; a caller that wants the button shown or the control
			// hidden does that itself.
			IsRunning = false;
		}

		public void Hide()
		{
			Visibility = Visibility.Collapsed;
		}
	}
}
