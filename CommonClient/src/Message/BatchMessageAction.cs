/*
 * Shows a modal message box whose icon, title and buttons come from the messageMode page
 * parameter, with its text taken from msgList. The two confirm modes make btnOk visible and
 * relabel both buttons; the other modes leave the buttons as the layout defines them. Each button
 * closes the form and then reports Ok or Cancel through OnSettled when a handler is attached.
 * ShowErrMessage builds the text from a list and opens the box in Error mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonServer.Message.Proxy;
using ClientCommonLibrary.Common;


namespace CommonClient.Message
{
    public class BatchMessageAction : PageAction<BatchMessageForm, BatchMessageServiceProxy>
    {
        
        /// <summary>
        /// Optional callback run after the form closes, with TMessageResult.Ok or Cancel;
        /// ShowErrMessage never sets it.
        /// </summary>
        public BatchMessageHandler OnSettled;
        public override void Initialize()
        {
            base.Initialize();
            Form.ShowCloseButton = false;          
            MessageMode messageMode = PageParams.GetValue<MessageMode>("messageMode");
            Form.MsgMemo.Text = PageParams.GetValue<string>("msgList");            
            // Modes not matched below fall through to the information icon and title without
            // showing btnOk.
            if (messageMode == MessageMode.Warn)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Warning.png", "/ClientCommonLibrary;component/");
                Form.Title = "警告";
            }
            else if (messageMode == MessageMode.Error)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Error.png", "/ClientCommonLibrary;component/");
                Form.Title = "错误";
            }
            else if (messageMode == MessageMode.ConfirmYes)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Confirm.png", "/ClientCommonLibrary;component/");
                Form.Title = "请确认";
                Form.btnOk.Text = "是";
                Form.btnClose.Text = "否";
                Form.btnOk.IsVisible = true;
            }
            else if (messageMode == MessageMode.ConfirmOk)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Confirm.png", "/ClientCommonLibrary;component/");
                Form.Title = "请确认";
                Form.btnOk.Text = "确定";
                Form.btnClose.Text = "取消";
                Form.btnOk.IsVisible = true;
            }
            else
            {
                Form.imgIcon.Url = string.Format("{0}Images/Infomation.png", "/ClientCommonLibrary;component/");
                Form.Title = "提示";
            }
            Form.MsgMemo.TextColor = "Black";

        }

        internal void DobtnOkClick( object sender, EventArgs e)
        {
            Form.DoOk();
            if (OnSettled != null)
                OnSettled(TMessageResult.Ok);
        }
        internal void DobtnCloseClick( object sender, EventArgs e)
        {
            Form.Close();
            if (OnSettled != null)
                OnSettled(TMessageResult.Cancel);
        }
        /// <summary>
        /// Joins entries one per line: an IHashObject contributes its fieldName value (default
        /// msg), a string contributes itself, and anything else is skipped. E.g. ["a", {msg:"b"}]
        /// gives "a", newline, "b", newline.
        /// </summary>
        public  static void ShowErrMessage(IList msgList,string fieldName="msg")
        {
            string reMsg="";
            foreach(object o in msgList)
            {
                if (o is IHashObject)
                     reMsg += (o as IHashObject).GetValue<string>(fieldName) + Environment.NewLine;
                 if (o is string)
                     reMsg += (o as string) + Environment.NewLine;
            }
            IHashObject obj = new HashObject();
            obj["messageMode"] = MessageMode.Error;
            obj["msgList"] = reMsg;
            BatchMessageAction action = new BatchMessageAction();
            // Supplies the messageMode and msgList values that Initialize reads.
            action.PageParams = obj;
            action.Form.ShowModal();           
        }

        public BatchMessageAction(BatchMessageForm form) : base(form) { }

        #region Create
        public BatchMessageAction() { }
        protected override BatchMessageForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BatchMessageForm>("Message/BatchMessage.gaml");
        }
        #endregion //Create
    }
}
