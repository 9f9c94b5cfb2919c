/*
 * Drives a page that lists the attachments of a basic type in a grid and lets the user add, edit,
 * delete, download and open them. Initialize puts the shared progress bar into vPanel1, and
 * DoLoading picks the grid layout from the "vchtype" page parameter. Add and modify open a modal
 * EditorBasicTypeAttachAction with a copy of the page parameters and reload the grid when its form
 * reports Ok. Opening an attachment first asks the service for the stored length and names, then
 * fills a ClientSysInfo buffer byte by byte at absolute positions and calls SaveFileAndOpen once
 * every byte is in. GetFileAndOpen fills it from a chain of chunked service calls, and
 * WriteFileAndOpen from a WebClient download copied by worker threads.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonServer.BillAttach;
using CommonServer.BillAttach.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Common;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using System.Threading;
using System.Windows.Browser;
using Galbenia.Windows.Gaml;
using System.Net;

namespace CommonClient.BillAttach
{
    /// <summary>
    /// Page action bound to BasicTypeAttachForm and its service proxy; the Do* handlers are
    /// internal so the form layout can wire them to its events.
    /// </summary>
    public class BasicTypeAttachAction : PageAction<BasicTypeAttachForm, BasicTypeAttachServiceProxy>
    {
        public BasicTypeAttachAction(BasicTypeAttachForm form)
            : base(form)
        { }

        public BasicTypeAttachAction()
            : base()
        {
        }

        protected override BasicTypeAttachForm CreateForm()
        {
            // The form's controls (MainGrid, vPanel1, hPanel1 and the buttons) come from this
            // layout file.
            return GamlReader.LoadForm<BasicTypeAttachForm>("BillAttach/BasicTypeAttach.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // pBar is created by its field initializer before any constructor runs, so it already
            // exists here; it is sized and placed once and then reused by every download.
            pBar.Height = 20;
            pBar.Width = 450d;
            Form.vPanel1.Items.Add(pBar);
            // In "V" mode the new, delete and modify buttons are disabled, so the list can only be
            // viewed and opened.
            if (PageParams.GetValue<string>("PtypeMode") == "V")
            {
                Form.btnNew.IsEnabled = false;
                Form.btnDel.IsEnabled = false;
                Form.btnModify.IsEnabled = false;
            }
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // With no "vchtype" parameter the default 11 gives ConfigID 11 * 100 + 2 = 1102. The
            // progress panel stays hidden until an attachment is being opened.
            int vchtype = PageParams.GetValue<int>("vchtype", 11);
            Form.MainGrid.ConfigID = vchtype * 100 + 2;
            Form.vPanel1.IsVisible = false;
        }

        internal void DoDownClick(object sender, EventArgs e)
        {
            if (Form.MainGrid.SelectedRowData == null)
                return;
            // The id and name of the selected row are placed into the download page's query string
            // through string.Format exactly as they are.
            string id = Form.MainGrid.SelectedRowData.GetValue<string>("id");
            string name = Form.MainGrid.SelectedRowData.GetValue<string>("name", "");
            BrowserUtils.Navigate(string.Format("BasicTypeFileDownds.gspx?id={0}&name={1}", id, name));
        }

        //---------------------------------------添加附件------------------------------------//
        internal void DoAddAttachClick(object sender, EventArgs e)
        {
            // CheckError is passed the condition under which the action is refused, here an
            // account that is not a formal one.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The page parameters are cloned so that the "isAdd" flag goes only to the editor and
            // the page's own parameters stay as they were.
            IHashObject param = PageParams.Clone();
            param["isAdd"] = true;

            EditorBasicTypeAttachAction editAction = new EditorBasicTypeAttachAction();
            editAction.PageParams = param;
            editAction.ExecuteModal();
            editAction.Form.Ok += (s1, e1) =>
            {
                // The whole list is fetched again with the same parameters and replaces the grid
                // contents, so the new attachment appears.
                Service.GetAttachs(param, result =>
                {
                    Form.MainGrid.Refresh(result);
                });
            };
        }
        //---------------------------------------添加附件------------------------------------//

        //---------------------------------------修改附件------------------------------------//

        internal void DoModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.MainGrid.SelectedRowData == null)
                return;
            IHashObject param = PageParams.Clone();
            param["isAdd"] = false;
            param["comment"] = Form.MainGrid.SelectedRowData.GetValue<string>("comment");
            // The editor gets the row's current comment and its id as an int, which is the key for
            // the edit.
            param["id"] = Form.MainGrid.SelectedRowData.GetValue<int>("id");

            string inputno = Form.MainGrid.SelectedRowData.GetValue<string>("inputno");
            // A row may be edited only when its inputno is empty, equals the current operator's
            // name, or the operator is an admin. For example, a row uploaded by another operator
            // is refused for a non-admin.
            UIUtils.CheckError(GlobalStaticParams.CurrOperatorName != inputno && inputno != "" && !GlobalStaticParams.CurrOperatorIsAdmin, "不能修改其他操作员上传附件的注释。");

            EditorBasicTypeAttachAction editAction = new EditorBasicTypeAttachAction();
            editAction.PageParams = param;
            editAction.ExecuteModal();
            editAction.Form.Ok += (s1, e1) =>
            {
                Service.GetAttachs(param, result =>
                {
                    // The selected index is saved before the refresh and set again afterwards, so
                    // the same position stays selected while the row order is unchanged.
                    int row = Form.MainGrid.SelectedRowIndex;
                    Form.MainGrid.Refresh(result);
                    Form.MainGrid.SelectedRowIndex = row;
                });
            };
        }

        //---------------------------------------修改附件------------------------------------//

        //---------------------------------------删除附件------------------------------------//
        internal void DoDelAttachClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.MainGrid.SelectedRowData == null)
                return;
            string name = Form.MainGrid.SelectedRowData.GetValue<string>("name");
            string inputno = Form.MainGrid.SelectedRowData.GetValue<string>("inputno");
            // The same ownership rule as in editing applies to deleting.
            UIUtils.CheckError(GlobalStaticParams.CurrOperatorName != inputno && inputno != "" && !GlobalStaticParams.CurrOperatorIsAdmin, "不能删除其他操作员上传的附件。");
            // The id is read from the selected row only after the user confirms; once the service
            // reports success, just that row is removed locally and the grid is not reloaded.
            Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("是否删除【{0}】附件？", name),
                () =>
               {
                   Service.DeleteAttach(Form.MainGrid.SelectedRowData.GetValue<int>("id"),
                       () =>
                       {
                           Form.MainGrid.DeleteSelectedRow();
                       });
               });
        }
        //---------------------------------------删除附件------------------------------------//

        private void SetButtonEnable(bool isEnable)
        {
            foreach (var olo in Form.hPanel1.Items)
            {
                // The exact type is compared, so only plain Button items in hPanel1 are switched
                // and items of derived types are left alone.
                if (olo.GetType() == typeof(Galbenia.Windows.Controls.Button))
                    (olo as Galbenia.Windows.Controls.Button).IsEnabled = isEnable;
            }
        }

        //---------------------------------------打开附件------------------------------------//

        ProgressBar pBar = new ProgressBar();

        /// <summary>
        /// Also runs on a row double click; this path downloads through GetFileAndOpen in 20 KB
        /// requests.
        /// </summary>
        internal void DoOpenAttachClick(object sender, EventArgs e)
        {
            if (Form.MainGrid.SelectedRowData == null)
                return;
            int attchID = Form.MainGrid.SelectedRowData.GetValue<int>("id");
            string name = Form.MainGrid.SelectedRowData.GetValue<string>("name");
            Service.GetAttchDataLength(attchID, result =>
            {
                int Length = result.GetValue<int>("Length");
                string AttchName = result.GetValue<string>("AttchName");
                string SaveFileName = result.GetValue<string>("SaveFileName");

                // A negative Length from the service means the stored attachment no longer exists,
                // and the open is refused with the attachment's name in the message.
                UIUtils.CheckError(Length < 0, "【{0}】附件被其它用户删除，无法打开！", name);

                // 20 * 1024 = 20,480 bytes are asked for per request.
                int the_maxLength = 20 * 1024;
                pBar.Maximum = Length;
                pBar.Value = 0;
                Form.vPanel1.IsVisible = true;
                ClientSysInfo csys = new ClientSysInfo();
                // The buffer is told the total length before any byte is added, because bytes are
                // added at absolute positions.
                csys.SetFileDataLength(Length);
                GetFileAndOpen(csys, SaveFileName, AttchName, 0, the_maxLength);
            });
        }

        /// <summary>
        /// Downloads the stored file from the "附件/" folder with WebClient, copies it into sysInfo
        /// from parallel threads, and opens it once every byte has been counted. The buttons stay
        /// disabled until then.
        /// </summary>
        private void WriteFileAndOpen(ClientSysInfo sysInfo, string SaveFileName, string AttchName, int Length)
        {
            SetButtonEnable(false);
            Form.vPanel1.Caption = "正在下载附件...";
            Form.vPanel1.IsVisible = true;
            string url = BrowserUtils.ConvertUrl("附件/" + SaveFileName);
            WebClient wc = new WebClient();
            wc.DownloadProgressChanged += (s1, e1) =>
            {
                pBar.Value = e1.BytesReceived;
            };
            wc.OpenReadCompleted += (s1, e1) =>
            {
                Form.vPanel1.Caption = "正在读取附件...";
                // The whole stream is read into one array in a single Read call; pBar is then
                // reset to count copied bytes instead of downloaded ones.
                long length = e1.Result.Length;
                pBar.Maximum = length;
                pBar.Value = 0;
                byte[] fileBtypes = new byte[length];
                sysInfo.SetFileDataLength(fileBtypes.Length);
                e1.Result.Read(fileBtypes, 0, fileBtypes.Length);

                IHashObjectList tpIndexs = new HashObjectList();
                long temppos = 0;
                ProgressBar tpBar = new ProgressBar();
                // Splits the data into 1 MB segments, at most ten, each with its own progress bar.
                // For 2,621,440 bytes: [0,1048576), [1048576,2097152), then 3,145,728 passes the
                // length, so the end is clamped to 2,621,440 and the loop stops.
                for (int i = 0; i < 10; i++)
                {
                    HashObject tempHObject = new HashObject();
                    tempHObject["BIndex"] = temppos;
                    temppos = (i + 1) * 1024 * 1024;
                    if (temppos >= fileBtypes.Length)
                    {
                        temppos = fileBtypes.Length;
                        tempHObject["EIndex"] = temppos;
                        tpBar = new ProgressBar();
                        tpBar.Height = 20;
                        tpBar.Width = 450;
                        tpBar.Maximum = temppos - Convert.ToInt64(tempHObject["BIndex"]);
                        Form.vPanel1.Items.Add(tpBar);
                        tempHObject["tpBar"] = tpBar;
                        tpIndexs.Add(tempHObject);
                        break;
                    }
                    else
                    {
                        tpBar = new ProgressBar();
                        tpBar.Height = 20;
                        tpBar.Width = 450;
                        tpBar.Maximum = temppos - Convert.ToInt64(tempHObject["BIndex"]);
                        Form.vPanel1.Items.Add(tpBar);
                        tempHObject["tpBar"] = tpBar;

                        tempHObject["EIndex"] = temppos;
                        tpIndexs.Add(tempHObject);
                    }
                }
                // The panel is rendered once, after all the segment bars have been added.
                Form.vPanel1.Render();

                // index is shared by all the workers and the watcher thread.
                long index = 0;
                ArrayList dataList = new ArrayList();
                foreach (var im in tpIndexs)
                {
                    // One thread is started per segment, and each gets its own HashObject holding
                    // its begin, end and bar.
                    ParameterizedThreadStart pts = new ParameterizedThreadStart((segment) =>
                    {
                        long thebeginIndex = ((segment as HashObject).GetValue<long>("BIndex"));
                        long theendIndex = ((segment as HashObject).GetValue<long>("EIndex"));
                        var tb = ((segment as HashObject).GetValue<ProgressBar>("tpBar"));
                        // an counts the bytes this worker has queued and drives its segment bar.
                        int an = 0;
                        var usetime = DateTime.Now;
                        Action action = null;
                        for (long temp = thebeginIndex; temp < theendIndex; temp++)
                        {
                            long pos = temp;
                            int cur = an;
                            // The copy is posted to the UI thread, which is the only thread
                            // allowed to set the bar's value. The closure takes this byte's
                            // position and count as they were when it was queued.
                            Form.Dispatcher.BeginInvoke(action = () =>
                            {
                                if (pos < length)
                                {
                                    sysInfo.AddFileData(pos, fileBtypes[pos]);
                                    tb.Value = cur;
                                }
                            });
                            an++;
                            // The shared counter is raised by every worker atomically. The
                            // watcher below compares it to the total length to decide when the
                            // copy is done.
                            Interlocked.Increment(ref index);
                            // After every 1,024 queued bytes the worker sleeps 120 ms, which
                            // spaces out the work posted to the UI thread.
                            if (an % 1024 == 0)
                                Thread.Sleep(120);
                        }
                    });

                    Thread t = new Thread(pts);
                    t.Start(im);
                }

                // The watcher posts pBar updates about every millisecond until index reaches the
                // total length. Then, on the UI thread, it hides the panel, enables the buttons
                // again and calls SaveFileAndOpen.
                Thread threa = new Thread(() =>
                {
                    Action aa = ()=>
                        {
                            pBar.Value = index;
                        };
                    while (true)
                    {
                        if (index >= length)
                        {
                            Form.Dispatcher.BeginInvoke(() =>
                            {
                                Form.vPanel1.IsVisible = false;
                                SetButtonEnable(true);
                                sysInfo.SaveFileAndOpen(AttchName);
                            });
                            break;
                        }
                        else
                            Form.Dispatcher.BeginInvoke(aa);
                        Thread.Sleep(1);
                    }
                });
                threa.Start();
            };

            wc.OpenReadAsync(new Uri(url, UriKind.Absolute));
        }

        /// <summary>
        /// Asks the service for maxLength bytes starting at index and adds each returned byte at
        /// the running position, moving the bar along. It then calls itself with the advanced
        /// index, so the chain ends only when the service returns null, and at that point the file
        /// is saved and opened.
        /// </summary>
        private void GetFileAndOpen(ClientSysInfo sysInfo, string SaveFileName, string AttchName, long index, int maxLength)
        {
            // The service's waiting display is turned off before the chain of requests starts.
            Service.EnableShowWaiting = false;
            Service.GetAttchData(SaveFileName, index, maxLength, tempBytpe =>
            {
                if (tempBytpe == null)
                {
                    Form.vPanel1.IsVisible = false;
                    SetButtonEnable(true);
                    sysInfo.SaveFileAndOpen(AttchName);
                }
                else
                {
                    // index is local to this call and is passed on, so each request starts right
                    // after the last byte received. For example, with 20,480-byte chunks the
                    // requests start at 0, then 20,480, then 40,960.
                    for (long i = 0; i < tempBytpe.Length; i++)
                    {
                        sysInfo.AddFileData(index, tempBytpe[i]);
                        pBar.Value = index;
                        index++;
                    }
                    GetFileAndOpen(sysInfo, SaveFileName, AttchName, index, maxLength);
                }
            });
        }
        //---------------------------------------打开附件------------------------------------//

        //---------------------------------------删除附件------------------------------------//
        private void DeleteAttach()
        {
            // Deletes the selected row's attachment by id and removes the row from the grid only
            // after the service reports success.
            Service.DeleteAttach(Form.MainGrid.SelectedRowData.GetValue<int>("id"),
               () =>
               {
                   Form.MainGrid.DeleteSelectedRow();
               });
        }

        private void DeleteSelectedRow()
        {
            Form.MainGrid.DeleteSelectedRow();
        }

        //---------------------------------------删除附件------------------------------------//

        //打开附件
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // A double click opens the attachment exactly as the open button does.
            DoOpenAttachClick(sender, e);
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            // Closes the page form.
            Form.Close();
        }

    }
}
