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

	public static class Constants
	{
		/// <summary>
		/// 文件的总体状态：没有文件、都传完、有待传的、有正在传的
		/// </summary>
		public enum AllFileStates { NO_ONES, ALL_THE_END, SOME_PEDDINGS, SOME_UPLOADINGS }
	}

	/// <summary>
	/// 附件上传框：用户加入文件（AddFile），上传，按“确定”（DoOk）或“关闭”（DoClose）
	/// </summary>
	public class MultiFileUpload : Control
	{
		public MultiFileUpload(FileCollection files, IDictionary<string, string> initParams)
		{
			Files = files ?? new FileCollection();

			InitParams = initParams ?? new Dictionary<string, string>();
		}

		public FileCollection Files { get; private set; }

		public IDictionary<string, string> InitParams { get; private set; }

		public Constants.AllFileStates State
		{
			get { return Files.State; }
		}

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
	public enum FileStates { Pending, Uploading, Finished }

	/// <summary>
	/// 一个附件：上传后 FilePath 是它在服务器上的名称
	/// </summary>
	public class UserFile
	{
		public UserFile(FileInfo file)
		{
			Id = Guid.NewGuid().ToString("N");
			FileName = file.Name;
			FileSize = file.Length;
			LocalFile = file;
		}

		public string Id { get; set; }

		public string FileName { get; set; }

		public string FilePath { get; set; }

		public long FileSize { get; set; }

		public FileStates State { get; internal set; }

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
				if (Count == 0) return Constants.AllFileStates.NO_ONES;

				bool pending = false;

				foreach (UserFile file in this)
				{
					if (file.State == FileStates.Uploading) return Constants.AllFileStates.SOME_UPLOADINGS;

					if (file.State == FileStates.Pending) pending = true;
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
			suspended = false;

			UploadNext();
		}

		private void UploadNext()
		{
			if (suspended) return;

			foreach (UserFile file in this)
			{
				if (file.State != FileStates.Pending) continue;

				UserFile current = file;

				current.State = FileStates.Uploading;

				new MultiFileUploader().Upload(new[] { current.LocalFile }, delegate
				{
					current.State = FileStates.Finished;

					current.FilePath = current.FileName;

					UploadNext();
				});

				return;
			}
		}

		/// <summary>
		/// 去掉还没上传的文件
		/// </summary>
		public void ClearPeddingFiles()
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i].State == FileStates.Pending) RemoveAt(i);
			}
		}
	}
}
