/*
 * Configurable message box. Initialize reads optional text settings from PageParams and uses them
 * to override the form's title, image, message and button captions. Wherever a setting is missing
 * or empty, the layout's own value stays. The two button handlers either accept the form or close
 * it.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.CommonBox.Proxy;

namespace CommonClient.CommonBox
{
    public class ShowMessageBoxAction : PageAction<ShowMessageBoxForm, ShowMessageBoxServiceProxy>
    {

        #region 参数
        String title = "";
        String url = "";
        String messageInfo = "";
        String okText = "";
        String closeText = "";
        #endregion
        public override void Initialize()
        {
            base.Initialize();
            // Each key is checked through the IDictionary view first; a missing key gives an empty
            // string, which the checks below treat like an unset value. The image address comes
            // from the key "imageUrl".
            title = ((IDictionary<string, object>)this.PageParams).ContainsKey("title") ? this.PageParams.GetValue<String>("title") : "";
            url = ((IDictionary<string, object>)this.PageParams).ContainsKey("imageUrl") ? this.PageParams.GetValue<String>("imageUrl") : "";
            messageInfo = ((IDictionary<string, object>)this.PageParams).ContainsKey("messageInfo") ? this.PageParams.GetValue<String>("messageInfo") : "";
            okText = ((IDictionary<string, object>)this.PageParams).ContainsKey("okText") ? this.PageParams.GetValue<String>("okText") : "";
            closeText = ((IDictionary<string, object>)this.PageParams).ContainsKey("closeText") ? this.PageParams.GetValue<String>("closeText") : "";
            if (!String.IsNullOrEmpty(title))
                this.Form.Title = title;
            if (!String.IsNullOrEmpty(url))
                this.Form.imageMessage.Url = url;
            if (!String.IsNullOrEmpty(messageInfo))
                this.Form.lblMessage.Text = messageInfo;
            if (!String.IsNullOrEmpty(okText))
                this.Form.btnOK.Text = okText;
            if (!String.IsNullOrEmpty(closeText))
                this.Form.btnClose.Text = closeText;
        }
        #region 操作事件

        internal void DoOK(object sender, EventArgs e)
        {
            this.Form.DoOk();
        }

        internal void DoClose(object sender, EventArgs e)
        {
            // Close is used here rather than DoOk, so this button ends the dialog without
            // accepting it.
            this.Form.Close();
        }
        #endregion
        public ShowMessageBoxAction(ShowMessageBoxForm form) : base(form) { }
        public ShowMessageBoxAction() { }
        protected override ShowMessageBoxForm CreateForm()
        {
            return GamlReader.LoadForm<ShowMessageBoxForm>("CommonBox/ShowMessageBox.gaml");
        }
    }
}
