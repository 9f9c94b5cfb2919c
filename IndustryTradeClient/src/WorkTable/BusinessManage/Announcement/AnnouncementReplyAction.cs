/*
 * Submits a reply to an announcement. The submit handler reads the editor content as XAML and
 * refuses empty content. It then builds or reuses a reply record and sends it to Service.Reply,
 * closing the form with DoOk once the service calls back; cancel closes the form with DoCancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows;
namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    public partial class AnnouncementReplyAction : PageAction<AnnouncementReplyForm, AnnouncementReplyServiceProxy>
    {
        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public AnnouncementReplyAction(AnnouncementReplyForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 创建一个新实例
        /// </summary>
        public AnnouncementReplyAction()
        {
        }
        
        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// 加载表单
        /// </summary>
        protected override AnnouncementReplyForm CreateForm()
        {
            return GamlReader.LoadForm<AnnouncementReplyForm>("WorkTable/BusinessManage/Announcement/AnnouncementReply.gaml");
        }

        internal void btnSubmitClick(object sender, EventArgs e)
        {
            string msg = Form.content.GetXaml();
            // Only a null or empty XAML string is rejected, so any non-empty markup passes this
            // check.
            if (string.IsNullOrEmpty(msg))
            {
                Galbenia.Windows.Common.MessageBox.Show("回复内容不能为空。");
                return;
            }
            IHashObject reply = null;
            // When ServerContext holds a ReplyInfo record it is reused, and only its content field
            // is overwritten below.
            if (ServerContext.VariableExists("ReplyInfo"))
            {
                reply = ServerContext["ReplyInfo"] as IHashObject;
            }
            // This also covers a ReplyInfo value that is not an IHashObject, because the as cast
            // yields null; the new record then takes the current operator name and the
            // announcement id from the aid field.
            if (reply == null)
            {
                reply = new HashObject();
                reply["etypeid"] = GlobalStaticParams.CurrOperatorName;
                reply["announcementid"] = Form.aid.Value;
            }
            reply["content"] = msg;
            Service.Reply(reply,()=>
                                {
                                    // The form closes only from this callback, so it stays open
                                    // until Reply calls back.
                                    this.Form.DoOk();
                                });
        }

        internal void btnCancelClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }
    }
}
