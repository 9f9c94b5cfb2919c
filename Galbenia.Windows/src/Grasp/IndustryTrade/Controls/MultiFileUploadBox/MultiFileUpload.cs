/*
 * Keeps an upload box's attachments and uploads them one at a time. MultiFileUpload wraps a
 * FileCollection, startup parameters and the OK and Close callbacks. FileCollection holds UserFile
 * entries, derives one overall state from their states, and chains uploads so each finished file
 * starts the next pending one. The suspended flag is the state that UploadFiles, SuspendUpload and
 * the upload callbacks share.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox.Classes;

namespace Grasp.IndustryTrade.Controls.MultiFileUploadBox
{
	public class MultiFileControlTagLibrary : TagLibrary
	{
		public MultiFileControlTagLibrary()
			: base(typeof(MultiFileUpload).Assembly, typeof(MultiFileUpload).Namespace)
		{ }
	}

	/// <summary>
	/// 附件上传框：用户加入文件（AddFile），上传，按“确定”（DoOk）或“关闭”（DoClose）
	/// </summary>
	public class MultiFileUpload : Control
	{
		public MultiFileUpload(FileCollection files, IDictionary<string, string> initParams)
		{
			// Null arguments become empty collections, and both setters are private, so Files and
			// InitParams are set only here and are never null.
			Files = files ?? new FileCollection();

			InitParams = initParams ?? new Dictionary<string, string>();
		}

		public FileCollection Files { get; private set; }

		public IDictionary<string, string> InitParams { get; private set; }

		public Constants.AllFileStates State
		{
			get { return Files.State; }
		}

		/// <summary>
		/// OK and Close are plain delegate properties, not events, so assigning one replaces any
		/// earlier handler.
		/// </summary>
		public EventHandler OK { get; set; }

		public EventHandler Close { get; set; }

		public void DoOk()
		{
			if (OK != null) OK(this, EventArgs.Empty);
		}

		public void DoClose()
		{
			if (Close != null) Close(this, EventArgs.Empty);
		}
	}
}

namespace Grasp.IndustryTrade.Controls.MultiFileUploadBox.Classes
{
	public static class Constants
	{
		/// <summary>
		/// 文件的总体状态：没有文件、都传完、有待传的、有正在传的
		/// </summary>
		public enum AllFileStates { NO_ONES, ALL_THE_END, SOME_PEDDINGS, SOME_UPLOADINGS }

		/// <summary>
		/// 一个文件的状态：待传、正在传、已传（服务器上已有的附件也是已传）
		/// </summary>
		public enum FileStates { Pending, Uploading, Uploaded }
	}

	/// <summary>
	/// 一个附件：上传后 FilePath 是它在服务器上的名称；服务器上已有的附件由页面按其记录创建（Id 是记录号，新加的为 0）
	/// </summary>
	public class UserFile
	{
		public UserFile()
		{ }

		/// <summary>
		/// Only files added from disk carry a LocalFile. Entries made with the empty constructor
		/// are skipped by UploadNext and never uploaded.
		/// </summary>
		public UserFile(FileInfo file)
		{
			FileName = file.Name;
			FileSize = file.Length;
			LocalFile = file;
		}

		public int Id { get; set; }

		public string FileName { get; set; }

		public string FilePath { get; set; }

		public double FileSize { get; set; }

		/// <summary>
		/// 已传的百分比与字节数
		/// </summary>
		public double Percentage { get; set; }

		public double BytesUploaded { get; set; }

		public Constants.FileStates State { get; set; }

		internal FileInfo LocalFile { get; private set; }
	}

	/// <summary>
	/// 上传框中的附件；UploadFiles 依次上传待传的文件，SuspendUpload 让传完当前文件后停下
	/// </summary>
	public class FileCollection : ObservableCollection<UserFile>
	{
		private bool suspended;

		public void AddFile(FileInfo file)
		{
			Add(new UserFile(file));
		}

		public Constants.AllFileStates State
		{
			get
			{
				// No files gives NO_ONES. Otherwise any Uploading file returns at once, then any
				// Pending file, else all are done; e.g. states {Uploaded, Pending, Uploading} give
				// SOME_UPLOADINGS.
				if (Count == 0) return Constants.AllFileStates.NO_ONES;

				bool pending = false;

				foreach (UserFile file in this)
				{
					if (file.State == Constants.FileStates.Uploading) return Constants.AllFileStates.SOME_UPLOADINGS;

					if (file.State == Constants.FileStates.Pending) pending = true;
				}

				return pending ? Constants.AllFileStates.SOME_PEDDINGS : Constants.AllFileStates.ALL_THE_END;
			}
		}

		public void SuspendUpload()
		{
			suspended = true;
		}

		public void UploadFiles()
		{
			// The flag is cleared first so a run stopped by SuspendUpload can resume.
			suspended = false;

			UploadNext();
		}

		private void UploadNext()
		{
			// A suspension takes effect when a finished file's callback asks for the next one; the
			// file already uploading still completes.
			if (suspended) return;

			foreach (UserFile file in this)
			{
				// Picks the first Pending file with a local file, in collection order.
				if (file.State != Constants.FileStates.Pending || file.LocalFile == null) continue;

				UserFile current = file;

				current.State = Constants.FileStates.Uploading;

				// The file is marked Uploading before the upload starts, so State reports
				// SOME_UPLOADINGS and no later pass picks it again. The callback marks it done and
				// calls UploadNext for the next file.
				new MultiFileUploader().Upload(new[] { current.LocalFile }, delegate
				{
					current.State = Constants.FileStates.Uploaded;

					current.Percentage = 100;

					current.BytesUploaded = current.FileSize;

					current.FilePath = current.FileName;

					UploadNext();
				});

				// Each call starts at most one upload; the callback chain starts the rest.
				return;
			}
		}

		/// <summary>
		/// 去掉还没上传的文件
		/// </summary>
		public void ClearPeddingFiles()
		{
			// Walking backwards keeps RemoveAt from shifting entries that are still to be checked.
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i].State == Constants.FileStates.Pending) RemoveAt(i);
			}
		}
	}
}
