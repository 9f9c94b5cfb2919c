/*
 * Runs a named server job and shows its progress in a centred popup over an overlay. Execute asks
 * the service for a job token, and Start then opens the popup and starts a DispatcherTimer that
 * polls for progress messages. ProcessMessage applies each message to the progress bar by kind
 * until a finish or error message calls Stop. Stop halts polling, asks the server to remove the
 * job without waiting, and logs the elapsed time. It then either shows a close button or starts a
 * close timer, and both lead to DoEnd, which closes the popup and reports the stored result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Carpa.Common;
using Carpa.Collections;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows.Common;


namespace Galbenia.Windows.Common
{
	public class ServerAsyncJob
	{
		private AsyncJobServiceProxy service = new AsyncJobServiceProxy();

		public ServerAsyncJob(string jobName, IHashObject jobParams)
		{
			// An empty name is rejected here too, with the same ArgumentNullException.
			if (string.IsNullOrEmpty(jobName)) throw new ArgumentNullException("jobName");

			this.jobName = jobName;

			this.jobParams = jobParams;
		}
	
		private Popup popup;

		private JobProgressBar progressBar;

		private string jobName;

		private IHashObject jobParams;

		/// <summary>
		/// Issued by the ExecuteJob reply and used for polling; RemoveJob is only sent when it is
		/// positive.
		/// </summary>
		private int jobToken;

		private DispatcherTimer getProgressTimer;

		private DispatcherTimer closeTimer;

		private WebServiceSucceedEventHandler<object> onSuccess;

		/// <summary>
		/// Stop writes result and isError and DoEnd reads them; Start clears both, so a rerun does
		/// not report an older outcome.
		/// </summary>
		private object result;

		private bool isError;

		private DateTime startTime;

		/// <summary>
		/// 轮询进度的时间间隔，单位毫秒，≤ 0 时使用默认的时间间隔
		/// </summary>
		public int PollInterval { get; set; }

		/// <summary>
		/// 关闭 UI 的延迟，单位毫秒，≤ 0 时使用默认的延迟
		/// </summary>
		public int CloseDelay { get; set; }

		private bool showCloseButton = true;
	
		/// <summary>
		/// Starts the job with no success callback; failures still reach the failure callback or the global handler.
		/// </summary>
		public void Execute()
		{
			Execute(null);
		}

		/// <summary>
		/// The success callback is stored now but only invoked much later, from DoEnd. If the start
		/// request itself fails, no popup appears and the error goes to FailedCallback when one is
		/// set, otherwise to the global handler.
		/// </summary>
		public void Execute(WebServiceSucceedEventHandler<object> onSuccess)
		{
			this.onSuccess = onSuccess;

			service.ExecuteJob(jobName, jobParams,
				delegate(int jobToken)
				{
					this.jobToken = jobToken;

					Start();
				},
				delegate(Exception ex)
				{
					if (FailedCallback == null)
					{
						WebServiceProxy.HandleError(ex);
					}
					else
					{
						RaiseFailed(ex);
					}
				}
				);
		}

		private void RaiseSuccess(object result)
		{
			if (onSuccess != null)
			{
				onSuccess(result);
			}
		}

		/// <summary>
		/// When FailedCallback is null and ShowCloseButton is true, the exception is not passed on;
		/// its message then only appears as the red status text written by Stop.
		/// </summary>
		private void RaiseFailed(Exception ex)
		{
			if (FailedCallback != null)
			{
				FailedCallback(ex);
			}
			else if (ShowCloseButton == false)
			{
				WebServiceProxy.HandleError(ex);
			}
		}

		private WebServiceFailedEventHandler failedCallback;

		public WebServiceFailedEventHandler FailedCallback
		{
			get
			{
				return failedCallback;
			}
			set
			{
				failedCallback = value;
			}
		}
	
		private void Start()
		{
			// DoEnd sets popup to null, so each run after a finished one builds a fresh popup and
			// bar and attaches the close handler again.
			if (popup == null)
			{
				popup = new Popup();

				progressBar = new JobProgressBar();

				progressBar.CloseButton.Click += DoEnd;

				popup.Child = progressBar;
			}

			// The maximum stays 0 until a kind 0 message supplies the total.
			progressBar.ProgressBar.Maximum = 0;

			progressBar.Start("正在执行");

			startTime = DateTime.Now;

			AddLog("开始执行", true);

			// Measuring with unbounded size gives the bar's natural size for centring. For
			// example, a 1000x600 host and a 400x200 bar give offsets 300 and 200; a bar larger
			// than the host is pinned at 0.
			progressBar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

			double width = progressBar.DesiredSize.Width;

			double height = progressBar.DesiredSize.Height;

			Size appSize = UIUtils.ApplicationHostSize;

			double x = ((appSize.Width - width) / 2);

			double y = ((appSize.Height - height) / 2);
			
			popup.HorizontalOffset = Math.Max(x, 0);

			popup.VerticalOffset = Math.Max(y, 0);

			UIUtils.ShowOverlay(null);

			popup.IsOpen = true;

			if (getProgressTimer == null)
			{
				getProgressTimer = new DispatcherTimer();

				// Stop discards the timer, so each run creates a new one and reads PollInterval at
				// that moment; values of 0 or less fall back to 200 ms.
				getProgressTimer.Interval = TimeSpan.FromMilliseconds(PollInterval > 0 ? PollInterval : 200);

				getProgressTimer.Tick += DoGetProgress;
			}

			result = null;

			isError = false;
			
			getProgressTimer.Start();
		}

		private void DoGetProgress(object sender, EventArgs e)
		{
			service.GetJobProgressMessages(jobToken,
				delegate(IList messages)
				{
					// A reply that arrives after Stop has cleared the timer is ignored, so late
					// messages do not touch a finished bar.
					if (getProgressTimer != null)
					{
						ProcessMessages(messages);
					}
				},
				delegate(Exception ex)
				{
					// Poll failures are only logged, and the timer keeps polling.
					AddPollError(ex);
				}
				);
		}

		private void ProcessMessages(IList messages)
		{
			// A null list means the server has no record of this token, so the run ends as an
			// error.
			if (messages == null)
			{
				// 可能是由于服务器重启或还未给这次执行生成任务号就终止

				Stop("作业已被丢弃：" + jobName, true);
			}
			else
			{
				foreach (IHashObject message in messages)
				{
					ProcessMessage(message);
				}
			}
		}

		private void ProcessMessage(IHashObject message)
		{
			// A missing kind reads as -1, and kinds outside 0 to 5 are ignored. 0 sets the
			// maximum, 1 the current value, 2 the status line and 3 adds a log line. 4 finishes
			// with Value as the result, and 5 finishes with Value as the error message.
			int kind = message.GetValue<int>("MessageKind", -1);

			object value = message.GetValue<object>("Value");

			switch (kind)
			{
				case 0:
					progressBar.ProgressBar.Maximum = Convert.ToDouble(value);
				break;

				case 1:
					progressBar.ProgressBar.Value = Convert.ToDouble(value);
				break;

				case 2:
					progressBar.UpdateStatus((string)value);
				break;

				case 3:
					AddLog((string)value);
				break;

				case 4:
					// A bar left exactly one short, such as 99 of 100, is topped up to 100 before
					// finishing; larger gaps are left as they are.
					if (progressBar.ProgressBar.Value == progressBar.ProgressBar.Maximum - 1)
					{
						progressBar.ProgressBar.Value = progressBar.ProgressBar.Maximum;
					}
					Stop(value, false);
				break;

				case 5:
					Stop(value, true);
				break;
			}
		}

		private void AddPollError(Exception ex)
		{
			AddLog("轮询出错：" + ex.Message);
		}

		/// <summary>
		/// Prefixes the message with the current time when asked, then writes it to the bar's log.
		/// </summary>
		public void AddLog(string message, bool addDateTime)
		{
			if (addDateTime)
			{
				message = string.Format("{0} {1}", DateUtils.TimeToStr(DateTime.Now), message);
			}

			AddLog(message);
		}

		private void AddLog(string message)
		{
			progressBar.AddLog(message);
		}

		private void Stop(object result, bool isError)
		{
			this.result = result;

			this.isError = isError;
			
			if (getProgressTimer != null)
			{
				getProgressTimer.Stop();

				getProgressTimer.Tick -= DoGetProgress;

				getProgressTimer = null;
			}

			// The removal is fire-and-forget; both callbacks are empty, so its outcome has no
			// effect.
			if (jobToken > 0)
			{
				// 不等待结果

				service.RemoveJob(jobToken,
					delegate()
					{
						// 为避免错误

						// 因为作业执行完后，已经清除 token 了

						// 这里只是为了加快访问速度
					},
					delegate(Exception ex)
					{
			
					}
				);
			}

			progressBar.Stop();
		
			progressBar.StatusLabel.Foreground = ColorUtils.CreateSolidColorBrush(isError ? "red" : "green");

			// A null result gives an empty status. Otherwise the status is shown in the label and
			// appended to the timing log line after a full-width comma.
			string status = result == null ? string.Empty : result.ToString();

			progressBar.StatusLabel.Text = status;

			if (!string.IsNullOrEmpty(status))
			{
				status = "，" + status;
			}

			TimeSpan elapsed = DateTime.Now - startTime;

			AddLog(string.Format("一共费时 {0}{1}", FormatTimeSpan(elapsed), status), true);

			AddLog(string.Empty);

			// Either the user closes the popup with the focused button, or a one-shot close timer
			// (CloseDelay, or 1000 ms when 0 or less) calls DoEnd.
			if (ShowCloseButton)
			{

				progressBar.CloseButton.Visibility = Visibility.Visible;

			progressBar.CloseButton.Focus();
			}
			else
			{
				if (closeTimer == null)
				{
					closeTimer = new DispatcherTimer();

					closeTimer.Interval = TimeSpan.FromMilliseconds(CloseDelay > 0 ? CloseDelay : 1000d);

					closeTimer.Tick += DoEnd;
				}

				closeTimer.Start();
			}
		}

		/// <summary>
		/// Hours are unpadded, minutes and seconds take two digits, and milliseconds are rounded to
		/// tenths of a second. For example, 1 min 5 s 340 ms gives 0.34, then 0.3, then 3,
		/// producing "0:01:05.3".
		/// </summary>
		private static string FormatTimeSpan(TimeSpan elapsed)
		{
			return string.Format("{0}:{1}:{2}.{3}",
				elapsed.Hours, elapsed.Minutes.ToString("d2"), elapsed.Seconds.ToString("d2"),
				(int)(NumberUtils.Round(elapsed.Milliseconds / new decimal(1000), 1) * new decimal(10)));
		}
		
		public bool ShowCloseButton
		{
			get
			{
				return showCloseButton;
			}
			set
			{
				showCloseButton = value;
			}
		}

		/// <summary>
		/// Reached from the close button's click or the close timer's tick. It tears down the
		/// timer, popup and overlay before reporting. An error result is cast to string for the
		/// AbortException.
		/// </summary>
		private void DoEnd(object sender, EventArgs e)
		{
			if (closeTimer != null)
			{
				closeTimer.Stop();

				closeTimer.Tick -= DoEnd;

				closeTimer = null;
			}
			
			if (popup != null)
			{
				progressBar.Hide();

				progressBar.CloseButton.Click -= DoEnd;

				popup.IsOpen = false;

				UIUtils.HideOverlay();

				popup = null;
			}

			if (isError)
			{
				RaiseFailed(new AbortException((string)result));
			}
			else
			{
				RaiseSuccess(result);
			}
		}

	}
}
