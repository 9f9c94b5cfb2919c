/*
 * Shows one message, taking its title and text from the page parameters, and offers a link into
 * the related bill or function when the parameters point to one. Clicking the content then runs
 * DoLoadBill, which hands the same parameters to OAMessageFun.OpenMessageModule and calls DoOk.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.OAMessage;
using CommonClient.Common;
using Galbenia.Windows.Common;


namespace CommonClient.OAMessage
{
    public class MessageDetailsAction : PageAction<MessageDetailsForm
        , CommonServer.OAMessage.Proxy.MessageDetailsServiceProxy>
    {
        /// <summary>
        /// 初始化事件
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.Form.Title = base.PageParams.GetValue<string>("sfullname");
            this.Form.content.Text = base.PageParams.GetValue<string>("content");

            int vchtype = base.PageParams.GetValue<int>("vchtype");
            // A bill link needs a positive vchcode and a vchtype outside NoSelectVchtype;
            // otherwise a positive functionno offers a module link instead, and when neither
            // holds, the link and the click handler are left untouched.
            if(base.PageParams.GetValue<int>("vchcode",0)>0 && !vchtype.In(NoSelectVchtype))
            {
                this.Form.loadBill.IsVisible = true;
                this.Form.content.Click += DoLoadBill;
            }
            else if (base.PageParams.GetValue<int>("functionno") > 0)
            {
                this.Form.loadBill.IsVisible = true;
                this.Form.loadBill.Text = "打开模块";
                this.Form.content.Click += DoLoadBill;
            }
           
        }

        /// <summary>
        /// 打开模块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoLoadBill(object sender, EventArgs e)
        {
            OAMessageFun.OpenMessageModule(this.PageParams);
            this.Form.DoOk();
        }

        public MessageDetailsAction(MessageDetailsForm form)
            : base(form)
        {
        }
        public MessageDetailsAction()
            : base()
        {
        }

        protected override MessageDetailsForm CreateForm()
        {
            return GamlReader.LoadForm<MessageDetailsForm>("OAMessage/MessageDetails.gaml");
        }

        //界面没有表头的单据
        int[] NoSelectVchtype = new int[] { 117, 127, 170, 171, 172, 173, 174, 175, 176, 177, 178, 180, 181, 182, 183, 184, 185, 186, 187, 190, 191, 192, 211, 212, 213, 214 };
    }
}
