/*
 * Collects distinct message lines and shows them together in one BatchMessageAction dialog. AddMsg
 * appends each text not seen before both to the msg list, used for duplicate checks, and to the
 * msgList builder, one line per text. The show methods pass the accumulated text along with a
 * display mode and forward the dialog's result to OnSettled. Messages stay buffered after showing
 * until ClearMsg empties both stores together.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonServer.Message;
using Galbenia.Windows.Common;
 
namespace CommonClient.Message
{
    public class MessageComm
    {
        private System.Text.StringBuilder msgList = new System.Text.StringBuilder();
        /// <summary>
        /// Exact-match record of added texts; Contains on it is what drops duplicates.
        /// </summary>
        private IList<string> msg = new List<string>();

        public MessageComm()
        {
            msgList.Clear();
            msg.Clear();
        }
        public void AddMsg(List<string> Msg)
        {
            // Duplicates are checked against earlier calls and within the same list: adding "a"
            // and then ["a","b"] leaves "a" and "b" on two lines.
            foreach (string c in Msg)
            {
                if (!(msg.Contains(c)))
                {
                    msgList.AppendLine(c);
                    msg.Add(c);
                }
            }
        }
        public void AddMsg(string Msg)
        {
            if (!(msg.Contains(Msg)))
            {
                msgList.AppendLine(Msg);
                msg.Add(Msg);
            }
        }


        public void ClearMsg()
        {
            msgList.Clear();
            msg.Clear();
        }

        /// <summary>
        /// The whole buffer is trimmed, so messages made only of whitespace still count as no
        /// message.
        /// </summary>
        public bool HasMsg()
        {
            return !string.IsNullOrEmpty(msgList.ToString().Trim());
        }

        #region 信息提示操作
        /// <summary>
        /// Result callback shared by the mode-specific show methods; ShowMessages takes its own
        /// callback instead.
        /// </summary>
        public BatchMessageHandler OnSettled;

        public void ShowMsg()
        {
            BatchMessageAction batchmessageform = new BatchMessageAction();
            batchmessageform.PageParams["msgList"] = msgList.ToString();
            batchmessageform.PageParams["messageMode"] = MessageMode.Information;
            batchmessageform.Form.ShowModal();
            // The dialog's TMessageResult is passed through unchanged to OnSettled when one is
            // set.
            batchmessageform.OnSettled += (TMessageResult result) =>
            {
                if (OnSettled != null)
                    OnSettled(result);
            };
        }
        public void ShowWarningMsg()
        {
            BatchMessageAction batchmessageform = new BatchMessageAction();
            batchmessageform.PageParams["msgList"] = msgList.ToString();
            batchmessageform.PageParams["messageMode"] = MessageMode.Warning;
            batchmessageform.Form.ShowModal();
            batchmessageform.OnSettled += (TMessageResult result) =>
            {
                if (OnSettled != null)
                    OnSettled(result);
            };
        }
        public void ShowErrorMsg()
        {
            BatchMessageAction batchmessageform = new BatchMessageAction();
            batchmessageform.PageParams["msgList"] = msgList.ToString();
            batchmessageform.PageParams["messageMode"] = MessageMode.Error;
            batchmessageform.Form.ShowModal();
            batchmessageform.OnSettled += (TMessageResult result) =>
            {
                if (OnSettled != null)
                    OnSettled(result);
            };
        }
        public void ConfirmYesNo()
        {
            BatchMessageAction batchmessageform = new BatchMessageAction();
            batchmessageform.PageParams["msgList"] = msgList.ToString();
            // Same flow as ShowMsg with the YesNo mode; the caller reads the choice from the
            // TMessageResult given to OnSettled.
            batchmessageform.PageParams["messageMode"] = MessageMode.YesNo;
            batchmessageform.Form.ShowModal();
            batchmessageform.OnSettled += (TMessageResult result) =>
            {
                if (OnSettled != null)
                    OnSettled(result);
            };
        }
        public void ConfirmOkCancel()
        {
            BatchMessageAction batchmessageform = new BatchMessageAction();
            batchmessageform.PageParams["msgList"] = msgList.ToString();
            batchmessageform.PageParams["messageMode"] = MessageMode.OkCancel;
            batchmessageform.Form.ShowModal();
            batchmessageform.OnSettled += (TMessageResult result) =>
            {
                if (OnSettled != null)
                    OnSettled(result);
            };
        }

        /// <summary>
        /// 统一错误消息处理
        /// </summary>
        /// <param name="OnSettled">处理结果</param>
        public void ShowMessages(BatchMessageHandler OnSettled)
        {
            BatchMessageAction batchmessageform = new BatchMessageAction();
            batchmessageform.PageParams["msgList"] = msgList.ToString();
            batchmessageform.PageParams["messageMode"] = MessageMode.Warning;
            batchmessageform.Form.ShowModal();
            // The parameter hides the OnSettled field, and it is called with Yes whenever the form
            // closes, whichever way it was closed.
            batchmessageform.Form.Closed += (se, sa) =>
            {
                if (OnSettled != null)
                    OnSettled(TMessageResult.Yes);
            };
        }
        #endregion

    }
}
