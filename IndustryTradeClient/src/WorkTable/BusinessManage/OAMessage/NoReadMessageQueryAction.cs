using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient;
using IndustryTradeServer.WorkTable.BusinessManage.OAMessage.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.OAMessage
{
    /// <summary>
    /// Unread-message list. ReadMsgId keeps the ids read in this session so that each rebind shows
    /// them as read.
    /// </summary>
    public class NoReadMessageQueryAction : PageAction<NoReadMessageQueryForm, NoReadMessageQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        private IList<int> ReadMsgId = new List<int>();
        #region Events
        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void DoDoubleClick(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;
            // Rows with no id, or an id of 0, are ignored.
            if (rowData != null && rowData.GetValue<int>("id", 0) != 0)
            {
                Service.SetMessageRead(rowData.GetValue<int>("id"), () =>
                {
                    // The row is marked read only after the server confirms, then the message
                    // opens and the main form recounts unread messages.
                    if (!ReadMsgId.Contains(rowData.GetValue<int>("id")))
                        ReadMsgId.Add(rowData.GetValue<int>("id"));
                    rowData["stat"] = "已读";
                    Form.grid.ModifySelectedRowData(rowData);
                    CommonClient.OAMessage.OAMessageFun.OpenMessageModule(rowData);
                    (PageManager.MainForm.Action as ClientCommonLibrary.Common.IMainForm).ReadMessageCount();
                });
            }
        }
        internal void SendMessageClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.CheckFunctionNo(2038), "你没有这个功能的权限,不能打开。");

            #region 查自己发布的含有未读的消息
            string ids = "";
            foreach (HashObject row in (Form.grid.SelectedItems))
            {
                // Builds a comma-separated list of quoted sender ids, leaving out "00000".
                // Example: senders A and B give ",'A','B'", and the leading comma is removed to
                // give "'A','B'".
                if (row.GetValue<string>("sender", "") != "00000")
                    ids = string.Format("{0},'{1}'", ids, row.GetValue<string>("sender", ""));
            }
            if (ids != "")
                ids = ids.Remove(0, 1);
            #endregion

            HashObject param = new HashObject();
            param["Receiver"] = ids;
            // All unread ids are recorded as read before the send dialog opens; setting DataSource
            // to itself on close forces a rebind, so DoBeforeDataBind marks them read.
            Service.GetAllNoReadMessageId(result =>
            {
                SetAllMessageRead(result);
                PageManager.ShowModal("Common/OAMessage/SendMessage.gaml", param).Closed += (cs, ce) =>
                {
                    Form.grid.DataSource = Form.grid.DataSource;
                };
            });
        }

        private void SetAllMessageRead(IList messageList)
        {
            foreach (HashObject item in messageList)
            {
                // Ids are added without a duplicate check, so the list can repeat an id; Contains
                // still works.
                ReadMsgId.Add(item.GetValue<int>("id", 0));
            }
        }
        //显示已已读取信息
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            for (int i = 0; i < Form.grid.DataSource.Count; i++)
            {
                HashObject hashObject = Form.grid.DataSource[i] as HashObject;
                // Every row is set to read or unread here, so ReadMsgId is the only source of the
                // status shown.
                if (ReadMsgId.Contains(hashObject.GetValue<int>("id")))
                    hashObject["stat"] = "已读";
                else
                    hashObject["stat"] = "未读";
            }
        }
        //设置已读
        internal void DoSetReadClick(object sender, EventArgs e)
        {
            // With a multi-selection the rows are marked read locally before the server call, and
            // only the unread count waits for the callback; a single row waits for the server
            // first.
            if (Form.grid.SelectedItems.Count > 0)
            {
                for (int i = 0; i < Form.grid.DataSource.Count; i++)
                {
                    if (Form.grid.GetRowSelected(i))
                    {
                        HashObject hashObject = Form.grid.DataSource[i] as HashObject;
                        if (!ReadMsgId.Contains(hashObject.GetValue<int>("id")))
                            ReadMsgId.Add(hashObject.GetValue<int>("id"));
                        hashObject["stat"] = "已读";
                        Form.grid.ModifyRowData(i, hashObject);
                    }
                }
                Service.SetMessageReadList(Form.grid.SelectedItems, () =>
                {
                    (PageManager.MainForm.Action as ClientCommonLibrary.Common.IMainForm).ReadMessageCount();
                });
            }
            else
            {
                IHashObject rowData = Form.grid.SelectedRowData;
                if (rowData != null && rowData.GetValue<int>("id", 0) != 0)
                {
                    Service.SetMessageRead(rowData.GetValue<int>("id"), () =>
                    {
                        if (!ReadMsgId.Contains(rowData.GetValue<int>("id")))
                            ReadMsgId.Add(rowData.GetValue<int>("id"));
                        rowData["stat"] = "已读";
                        Form.grid.ModifySelectedRowData(rowData);
                    });
                }
            }
        }
        #endregion

        public NoReadMessageQueryAction(NoReadMessageQueryForm form)
            : base(form)
        {
        }

        public NoReadMessageQueryAction()
        {
        }

        protected override NoReadMessageQueryForm CreateForm()
        {
            return GamlReader.LoadForm<NoReadMessageQueryForm>("WorkTable/BusinessManage/OAMessage/NoReadMessageQuery.gaml");
        }
    }
}
