/*
 * Shows one announcement thread in the bbs control and wires the control's actions to this page.
 * Initialize reads the thread id from the server context, hands the control the paging and voting
 * service methods, and subscribes the handlers. It then grants rights from the "limitpower" text
 * and only after that loads the first page. Most write actions read the rights for this thread
 * again from the server before acting, then refresh the control or return to the list through
 * service callbacks. Open pages are searched through PageManager.MDIForms, so an open announcement
 * list is refreshed instead of being opened again.
 */
using System;
using IndustryTradeClient.WorkTable.BusinessManage.Announcement;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 公告详细  页面行为。
    /// </summary>
    public class AnnouncementDetailAction : PageAction<AnnouncementDetailForm, AnnouncementDetailServiceProxy>
    {
        /// <summary>
        /// Id of the announcement shown, taken from the "id" entry of ServerContext and used by
        /// every reply, delete and level call.
        /// </summary>
        private int BbsId;

        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            BbsId = AppUtils.ToInt32(this.ServerContext["id"]);
            
            // The control is configured before LoadPage with its form, the thread id, 10 items per
            // page and the current operator as the acting user.
            this.Form.bbs.SetForm (this.Form);
            this.Form.bbs.BBSId = BbsId;
            this.Form.bbs.PageSize = 10;
            this.Form.bbs.OperateETypeId = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorId;
            // The control pulls pages and votes through these service methods, so they are
            // registered before the first LoadPage.
            this.Form.bbs.RegisterPagerDataMethod(Service.GetBBSPagerData);
            this.Form.bbs.RegisterVoteBBSMethod(Service.VoteBBS);

            // These handlers are attached for every user, while the rights-dependent ones are
            // attached in SetRight.
            this.Form.bbs.Modify += EditReply;
            this.Form.bbs.Download += DownloadAnnouncement;
            this.Form.bbs.SendMessgae += SendMessage;
            this.Form.bbs.BackToList += BackToList;
            this.Form.bbs.BackToTypeList += BackToTypeList;
            this.Form.bbsPanel.OnAddColumnClick += DoAddColumnClick;

            //设置权限
            SetRight();
            // Loading after SetRight means the rights set there are already in place.
            this.Form.bbs.LoadPage ();
        }

        internal void DoAddColumnClick(object sender,EventArgs e)
        {
            // The 3003 detail right for the EAnnouncement show type is required before the column
            // editor opens in add mode.
            UIUtils.CheckError(!Service.CheckDetailLimit(3003,(int)EAnnouncement.ShowType),"没有栏目管理的相关权限，不能新增。");

            IHashObject pageParams = new HashObject();
            pageParams["mode"] = 'A';
            AnnouncementTypeEditAction action = new AnnouncementTypeEditAction();
            action.PageParams = pageParams;
            action.Form.Ok += (se,ee) => 
            {
                //新增成功后，需要刷新“公告列表中的栏目显示”
                foreach (Form f in PageManager.MDIForms)
                {
                    // Only the first open list form is refreshed, and if none is open nothing is
                    // refreshed.
                    if (f is AnnouncementListForm)
                    {
                        (f.Action as AnnouncementListAction).DoRefreshClick(null,null);
                        break;
                    }
                }
            };
            action.ExecuteModal();
        }
        #region 各种事件

        /// <summary>
        /// 设置权限
        /// </summary>
        private void SetRight()
        {
            // Rights come from the "limitpower" text in the server context, which BBSPowerDetail
            // parses into flags looked up by BBSRight.
            string strPower = this.ServerContext["limitpower"].ToString();
            BBSPowerDetail power = new BBSPowerDetail(strPower);

            // Each granted right subscribes the matching handlers, and a missing right
            // unsubscribes them.
            if (power.Detail[BBSRight.Issue])
            {
                this.Form.bbs.EditBBS += EditAnnoucement;
                this.Form.bbs.Issue += IssueBBS;
            }
            else { this.Form.bbs.EditBBS -= EditAnnoucement; this.Form.bbs.Issue -= IssueBBS; }

            if (power.Detail[BBSRight.ViewOrReply])
            {
                this.Form.bbs.Reply += ReplyAnnoucement;
            }
            else { this.Form.bbs.Reply -= ReplyAnnoucement; }
            // Without the delete right, neither IsBBSAdmin nor the delete handlers are touched.
            if (power.Detail[BBSRight.Delete])
            {
                this.Form.bbs.IsBBSAdmin = true;
                this.Form.bbs.DeleteBBS += DeleteBBS;
                this.Form.bbs.DeleteReply += DeleteReply;
            }

            if (power.Detail[BBSRight.Manage]) this.Form.bbs.ManageBBS += ManageAnnoucement;
            else this.Form.bbs.ManageBBS -= ManageAnnoucement;
        }

        /// <summary>
        /// 跟贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ReplyAnnoucement(object sender, EventArgs e)
        {
            // Rights are read again from the server for this id, so a right withdrawn after the
            // page opened is refused here.
            string strPower = Service.GetLimitPower(BbsId);
            BBSPowerDetail power = new BBSPowerDetail(strPower);
            UIUtils.CheckError(!power.Detail[BBSRight.ViewOrReply], "你没有相关的权限，不能进行操作");

            IHashObject para = new HashObject();
            para["announcementid"] = BbsId;
            // Mode 'A' with the announcement id opens the reply dialog for a new reply, whereas
            // EditReply passes 'M' together with the reply id.
            para["mode"] = 'A';

            AnnouncementReplyAction action = new AnnouncementReplyAction();
            action.PageParams = para;
            // A confirmed reply reloads the control so that it appears.
            action.Form.Ok +=(s,ea)=>{ Form.bbs.Refresh();};
            action.ExecuteModal();
        }

        /// <summary>
        /// 编辑公告回复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void EditReply(object sender, IntEventArgs e)
        {
            IHashObject para = new HashObject();
            para["announcementid"] = BbsId;
            para["mode"] = 'M';
            // e.Value carries the id of the reply raised by the control.
            para["id"] = e.Value;

            AnnouncementReplyAction action = new AnnouncementReplyAction();
            action.PageParams = para;
            action.Form.Ok += (s, ea) => { Form.bbs.Refresh(); };
            action.ExecuteModal();
        }
        
        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadAnnouncement(object sender, IntEventArgs e)
        {
            // Opens DownloadAttachment.gspx in the browser with the attachment id from the event.
            BrowserUtils.Navigate(string.Format("DownloadAttachment.gspx?id={0}", e.Value));
        }
       
        /// <summary>
        /// 删除公告的主题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteBBS(object sender, IntEventArgs e)
        {
            string strPower = Service.GetLimitPower(BbsId);
            BBSPowerDetail power = new BBSPowerDetail(strPower);
            UIUtils.CheckError(!power.Detail[BBSRight.Delete], "你没有相关的权限，不能进行操作");

            MessageBox.ConfirmOk("确定要删除本帖吗？", () =>
            {
                // After the server deletes the thread, the callback leaves for the list page,
                // since the thread shown is gone.
                Service.DeleteBBS(e.Value, () => { BackToList(null, null); });
            });
        }

        private void DeleteReply(object sender, IntEventArgs e)
        {
            string strPower = Service.GetLimitPower(BbsId);
            BBSPowerDetail power = new BBSPowerDetail(strPower);
            UIUtils.CheckError(!power.Detail[BBSRight.Delete], "你没有相关的权限，不能进行操作");

            MessageBox.ConfirmOk("确定要删除此条回复吗？", () =>
            {
                // A deleted reply only needs the control reloaded, so the page stays open.
                Service.DeleteReply(e.Value, () => { Form.bbs.Refresh(); });
            });
        }
        /// <summary>
        /// 编辑公告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void EditAnnoucement(object sender, EventArgs e)
        {
            // The detail page is closed before the issue page opens with this id, whereas IssueBBS
            // opens the same page without one.
            Form.Close();
            IHashObject param = new HashObject();
            param["id"] = BbsId;
            
            PageManager.ShowPage(
                string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", "IndustryTrade"), param);
        }
        
        internal void SendMessage(object sender,ObjectEventArgs e)
        {
            UIUtils.CheckError(!Service.CheckLimit(2038), "你没有这个功能的权限,不能打开。");

            // Nothing is sent when the value is null, equals the fixed code "00000", or is the
            // current operator's own name.
            if (e.Value == null || e.Value.ToString() == "00000" || e.Value.ToString() == ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName   ) return;
            string strCode = e.Value.ToString();
            CommonClient.OAMessage.SendMessageAction action = new CommonClient.OAMessage.SendMessageAction();
            // The receiver code is passed wrapped in single quotes.
            action.PageParams["Receiver"] = string.Format("'{0}'",strCode);
            action.ExecuteModal();
        }
        
        internal void BackToList(object sender, EventArgs e)
        {
            // Without the 3002 right nothing happens. With it, the detail page closes and an open
            // list form is refreshed and activated, and a new list page is shown only when none is
            // open.
            if (Service.CheckLimit(3002))
            {
                Form.Close();
                foreach (Form form in PageManager.MDIForms)
                {
                    if (form is AnnouncementListForm)
                    {
                        (form.Action as AnnouncementListAction).DoRefreshClick(null, null);
                        form.IsActive = true;
                        return;
                    }
                }
                PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementList.gaml", "IndustryTrade"));
            }
        }
        
        internal void BackToTypeList(object sender, IntEventArgs e)
        {
            IHashObject param = new HashObject();
            param["typeid"] = e.Value;
            // Opens the type list with the type id from the event as its "typeid" parameter.
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementTypeList.gaml", "IndustryTrade"), param);
        }
        internal void DoRefreshClick(object sender, EventArgs e)
        {
            Form.bbs.Refresh();
        }

        /// <summary>
        /// 发表帖子
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IssueBBS(object sender, EventArgs e)
        {
            // Right 3001 is required before the issue page opens without an id.
            UIUtils.CheckError(!Service.CheckLimit(3001),"没有发布公告的权限，不能继续。");
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", "IndustryTrade"));
        }
        
        /// <summary>
        /// 管理公告帖子外观类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageAnnoucement(object sender, IntEventArgs e)
        {
            string strPower = Service.GetLimitPower(BbsId);
            BBSPowerDetail power = new BBSPowerDetail(strPower);
            // After the manage right is checked on the server, the level given in e.Value is set
            // for this thread, and the control reloads once the service calls back.
            UIUtils.CheckError(!power.Detail[BBSRight.Manage], "你没有相关的权限，不能进行操作");

            Service.SetBBSLevel(BbsId, e.Value, delegate ()
            {
                this.Form.bbs.Refresh();
            });
        }

        #endregion

        public AnnouncementDetailAction(AnnouncementDetailForm form) : base(form) { }

        public AnnouncementDetailAction() { }

        protected override AnnouncementDetailForm CreateForm()
        {
            // Loads the form from AnnouncementDetail.gaml when none is passed to the constructor.
            return GamlReader.LoadForm<AnnouncementDetailForm>("WorkTable/BusinessManage/Announcement/AnnouncementDetail.gaml");
        }
    }
}
