/*
 * Shows the attachments of a bill in a grid and acts on the selected row. Adding, or changing a
 * row's comment, opens a modal EditorAttachAction. When that editor fires Ok, the list is fetched
 * again and put back into the grid. Deleting asks the user first, then removes the row locally.
 * Opening an attachment copies its bytes into a ClientSysInfo buffer, then saves and opens the
 * file. That copy is either fetched from the service in chunks or, in WriteFileAndOpen, downloaded
 * with WebClient and copied by worker threads. Both paths share the pBar progress bar inside
 * vPanel1 and toggle the buttons in hPanel1 with SetButtonEnable.
 */
using System;
using CommonServer.BillAttach.Proxy;
using Galbenia.Windows.Controls;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using System.Windows.Browser;
using System.Threading;
using System.Net;
using Carpa.Common;
using Galbenia.Windows.Common;

namespace CommonClient.BillAttach {
	/// <summary>
	/// BillAttachsAction.cs
	/// </summary>
	public class BillAttachsAction : PageAction<BillAttachsForm, BillAttachsServiceProxy> {

		public BillAttachsAction(BillAttachsForm form): base(form) {
		}

		public BillAttachsAction() {
		}

		protected override BillAttachsForm CreateForm() {
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<BillAttachsForm>("BillAttach/BillAttachs.gaml");
		}
		
		/// <summary>
		/// Sizes the shared progress bar and places it inside vPanel1, which DoLoading then hides
		/// until a transfer starts.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			pBar.Height = 20;
			pBar.Width = 450;
			Form.vPanel1.Items.Add(pBar);
		}
		
		internal void DoLoading(object sender, EventArgs e) {
 		    int vchType = PageParams.GetValue<int>("vchtype", 11);
		    // The grid configuration is derived from the bill type: with the default vchtype of 11
		    // the ConfigID is 11 * 100 + 2 = 1102.
		    Form.MainGrid.ConfigID = vchType * 100 + 2;
		    Form.vPanel1.IsVisible = false;
		}

		internal void DoDownClick(object sender, EventArgs e) {
			// With no selected row every handler here simply returns; the id and name are put into
			// the download URL exactly as read from the row.
			if (Form.MainGrid.SelectedRowData == null) return;
			string docID = Form.MainGrid.SelectedRowData.GetValue<string>("id");
			string attName = Form.MainGrid.SelectedRowData.GetValue<string>("name", "");
		    BrowserUtils.Navigate(string.Format("FileDownds.gspx?id={0}&name={1}", docID, attName));
		}
		 
		internal void DoAddAttachClick(object sender, EventArgs e) {
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			// The editor receives a clone of this page's parameters, with isAdd marking add mode;
			// the same object is later passed to GetBillAttachs to reload the list.
			Carpa.Collections.IHashObject param = PageParams.Clone() as Carpa.Collections.IHashObject;
			param["isAdd"] = true;
			EditorAttachAction a = new EditorAttachAction();
			a.PageParams = param;
			a.ExecuteModal();
			a.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(delegate(object s1, System.ComponentModel.CancelEventArgs e1) {
				Service.GetBillAttachs(param, result =>
					Form.MainGrid.Refresh(result));
			});
		}

		internal void DoModifyClick(object sender, EventArgs e) {
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			if (Form.MainGrid.SelectedRowData == null) return;
			Carpa.Collections.IHashObject param = PageParams.Clone() as Carpa.Collections.IHashObject;
			param["isAdd"] = false;
			param["comment"] = Form.MainGrid.SelectedRowData.GetValue<string>("comment");
			param["id"] = Form.MainGrid.SelectedRowData.GetValue<int>("id");

			string inputNo = Form.MainGrid.SelectedRowData.GetValue<string>("inputno");
            // Rejects the edit only when all three hold: the row has a non-empty inputno, it
            // differs from the current operator's name, and the operator is not an admin. Rows
            // with an empty inputno are editable by anyone.
            UIUtils.CheckError(GlobalStaticParams.CurrOperatorName != inputNo && inputNo != "" && !GlobalStaticParams.CurrOperatorIsAdmin,"不能修改其他操作员上传附件的注释。");

			EditorAttachAction a = new EditorAttachAction();
			a.PageParams = param;
			a.ExecuteModal();
			a.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(delegate(object s1, System.ComponentModel.CancelEventArgs e1) {
				
				Service.GetBillAttachs(param, result => {
					// The selected index is read before Refresh and written back after it, so the
					// selection stays at the same position rather than the same record.
					int index = Form.MainGrid.SelectedRowIndex;
					Form.MainGrid.Refresh(result);
					Form.MainGrid.SelectedRowIndex = index;
				});
				
			});
		}
        /// <summary>
        /// Shared progress bar used by both download paths. Its Maximum is set to the byte count
        /// and its Value to the current offset.
        /// </summary>
        ProgressBar pBar = new ProgressBar();

		internal void DoDelAttachClick(object sender, EventArgs e) {

			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			if (Form.MainGrid.SelectedRowData == null) return;
			string name = Form.MainGrid.SelectedRowData.GetValue<string>("name");
			string inputno = Form.MainGrid.SelectedRowData.GetValue<string>("inputno");
            UIUtils.CheckError(GlobalStaticParams.CurrOperatorName != inputno && inputno != "" && !GlobalStaticParams.CurrOperatorIsAdmin, "不能删除其他操作员上传的附件。");

			// The id is read from the row selected when the user confirms. After the service
			// reports success, only that grid row is removed; the list is not fetched again.
			MessageBox.ConfirmOk(string.Format("是否删除【{0}】附件？",name),
				()=> Service.DeleteBillAttach(
					Form.MainGrid.SelectedRowData.GetValue<int>("id"), ()=>Form.MainGrid.DeleteSelectedRow()));
		}

        private void SetButtonEnable(bool isEnable)
        {
          foreach (object o in  Form.hPanel1.Items)
            {
                // Compares exact types, so only controls whose runtime type is exactly Button are
                // enabled or disabled.
                if( o.GetType() == typeof(Galbenia.Windows.Controls.Button))
                {
                    (o as Galbenia.Windows.Controls.Button).IsEnabled  = isEnable;
                }
            }
          
        }

		internal void DoOpenAttachClick(object sender, EventArgs e) {
			 
			if (Form.MainGrid.SelectedRowData == null) return;

			int id = Form.MainGrid.SelectedRowData.GetValue<int>("id");
			string name = Form.MainGrid.SelectedRowData.GetValue<string>("name");
			Service.GetAttchDataLength(id,
                result =>
                {
                    int length = result.GetValue<int>("Length");
                    string AttchName = result.GetValue<string>("AttchName");
                    string SaveFileName = result.GetValue<string>("SaveFileName");
                    // The service's Length result is checked here; a negative length is reported
                    // as the attachment having been deleted by another user.
                    UIUtils.CheckError(length < 0, "【{0}】附件被其它用户删除，无法打开！",name);
                    // Each service request asks for at most 20480 bytes (1024 * 20).
                    int maxLength = 1024 * 20;
                    pBar.Maximum = length;
                    pBar.Value = 0;
                    Form.vPanel1.IsVisible = true;
                    ClientSysInfo gg = new ClientSysInfo();
                    //ファイルデータ長さを指定する
                    gg.SetFileDataLength(length);
                    // Starts the chunked transfer at offset 0; GetFileAndOpen keeps requesting
                    // until the file is complete.
                    GetFileAndOpen(gg, SaveFileName, AttchName, 0, maxLength);
                });
		}

        private void WriteFileAndOpen(ClientSysInfo sysInfo, string SaveFileName, string AttchName, int Length)
        {
            // Buttons stay disabled until the monitor thread below finishes the copy and
            // re-enables them.
            SetButtonEnable(false);
            Form.vPanel1.Caption = "正在下载附件...";
            Form.vPanel1.IsVisible = true;
            var uriString = BrowserUtils.ConvertUrl("附件/" + SaveFileName);
            WebClient webClient = new WebClient();
            webClient.DownloadProgressChanged += (s1, e1) => { 
                pBar.Value = e1.BytesReceived; 
            };
            webClient.OpenReadCompleted += (s1, e1) =>
            {
                Form.vPanel1.Caption = "正在读取附件...";
                // The whole response stream is read into one buffer, sized by the stream length
                // cast to int.
                int length = (int)e1.Result.Length;
                pBar.Maximum = length;
                pBar.Value = 0;
                byte[] fileBtypes = new byte[length];
                sysInfo.SetFileDataLength(fileBtypes.Length);
                e1.Result.Read(fileBtypes, 0, fileBtypes.Length);
                Carpa.Collections.IHashObjectList breakPoints = new Carpa.Collections.HashObjectList();
                long curEIndex = 0;
                ProgressBar tpBar = new ProgressBar();
                // Splits the buffer into ranges of 1 MiB, at most ten, each with its own progress
                // bar. Example: 2621440 bytes gives [0,1048576), [1048576,2097152) and
                // [2097152,2621440), where the last range is clamped to the buffer length. A
                // zero-length buffer yields a single empty range.
                for (int i = 0; i < 10; i++)
                {
                    Carpa.Collections.IHashObject item = new Carpa.Collections.HashObject();
                    item["BIndex"] = curEIndex;
                    curEIndex = (i + 1) * 1024 * 1024;                    
                    if (curEIndex >= fileBtypes.Length)
                    {
                        curEIndex = fileBtypes.Length;
                        item["EIndex"] = curEIndex;
                        tpBar = new ProgressBar();
                        tpBar.Height = 20;
                        tpBar.Width = 450;
                        tpBar.Maximum = curEIndex - item.GetValue<long>("BIndex");
                        Form.vPanel1.Items.Add(tpBar);
                        item["tpBar"] = tpBar;
                        breakPoints.Add(item);

                        break;
                    }
                    else
                    {
                        tpBar = new ProgressBar();
                        tpBar.Height = 20;
                        tpBar.Width = 450;
                        tpBar.Maximum = curEIndex - item.GetValue<long>("BIndex");
                        Form.vPanel1.Items.Add(tpBar);
                        item["tpBar"] = tpBar;


                        item["EIndex"] = curEIndex;
                        breakPoints.Add(item);
                    }
                }
                Form.vPanel1.Render();
                long index = 0;
                Carpa.Collections.ArrayList threads = new Carpa.Collections.ArrayList();
                foreach (Carpa.Collections.IHashObject im in breakPoints)
                {
                    // One thread per range. It queues each byte copy onto the UI dispatcher, moves
                    // its range's bar, and counts the byte in the shared index with Interlocked.
                    // It pauses 120 ms after every 1024 bytes.
                    ParameterizedThreadStart start = new ParameterizedThreadStart(delegate(object state)
                    {
                        Carpa.Collections.HashObject point = state as Carpa.Collections.HashObject;
                        long BIndex = point.GetValue<long>("BIndex"),
                            EIndex = point.GetValue<long>("EIndex");
                        ProgressBar tb = point.GetValue<ProgressBar>("tpBar");
                        int j = 0;
                        DateTime dt = DateTime.Now;
                        for (long i = BIndex; i < EIndex; i++)
                        {
                            // Copies of the loop variables, so each queued lambda captures its own
                            // position and count instead of the changing loop values.
                            long pos = i;
                            int cur = j;
                            Form.Dispatcher.BeginInvoke(() =>
                            {
                                if (pos < length)
                                {
                                    sysInfo.AddFileData(pos, fileBtypes[pos]);
                                    tb.Value = cur;
                                }

                            });
                            j++;
                            Interlocked.Increment(ref index);

                            if (j % 1024 == 0)
                            {
                                
                                Thread.Sleep(120);
                            }
                        }
                    });
                    Thread td = new Thread(start);
                    td.Start(im);
                }
                // Polls the shared counter about every millisecond and updates the main bar. Once
                // the counter reaches the buffer length, it hides the panel, re-enables the
                // buttons, and saves and opens the file on the UI thread.
                Thread workthread = new Thread(delegate()
                {
                    while (true)
                    {
                        if (index >= length)
                        {
                            Form.Dispatcher.BeginInvoke(() =>
                            {
                                Form.vPanel1.IsVisible = false;
                                this.SetButtonEnable(true);
                                //保存して開く
                                sysInfo.SaveFileAndOpen(AttchName);
                            });
                            break;
                        }
                        else
                        {
                            Form.Dispatcher.BeginInvoke(() => 
                            { 
                                pBar.Value = index; 
                            });
                        }
                        Thread.Sleep(1);
                    }
                });
                workthread.Start();
            };
            // The URL built from "附件/" and the saved file name is relative, so it resolves against
            // the page's own address.
            webClient.OpenReadAsync(new Uri(uriString, UriKind.Relative));
        }


        /// <summary>
        /// Fetches the file one chunk at a time: it requests up to maxLength bytes at offset index,
        /// appends them, and calls itself again with the advanced offset. Only a null chunk ends
        /// the chain, which then saves and opens the file. Example: with full chunks of 20480
        /// bytes, a 50000-byte file is requested at offsets 0, 20480 and 40960, then at 50000.
        /// </summary>
        private void GetFileAndOpen(ClientSysInfo sysInfo, string SaveFileName, string AttchName, long index, int maxLength)
        {
            // Turns off EnableShowWaiting on the service for the whole chain; nothing in this
            // class turns it back on.
            this.Service.EnableShowWaiting = false;
            Service.GetAttchData(SaveFileName, index, maxLength,
             tempBytpe =>
             {
                 if (tempBytpe == null)
                 {
                     Form.vPanel1.IsVisible = false;
                     SetButtonEnable(true);
                     //保存して開く
                     sysInfo.SaveFileAndOpen(AttchName);
                 }
                 else
                 {
                     for (long i = 0; i < tempBytpe.Length; i++)
                     {
                         sysInfo.AddFileData(index, tempBytpe[i]);
                         // The bar shows the absolute offset, which matches the Maximum set to the
                         // total length in DoOpenAttachClick.
                         pBar.Value = index;
                         index++;

                     }
                     GetFileAndOpen(sysInfo, SaveFileName, AttchName, index, maxLength);
                 }
             });
        }

		internal void DoRowDoubleClick(object sender, EventArgs e) {
			// Double-clicking a row does the same as the open button.
			this.DoOpenAttachClick( sender, e);
		}
		

		internal void DoCloseClick(object sender, EventArgs e) {
			Form.Close();
		}
	}
}
