/*
 * Drives the form for issuing or editing a bulletin announcement, with an optional vote attached.
 * Initialize first prunes the type dropdown to the types the user may issue in. It then fills the
 * form from the "AnnouncementDetail" and "Attachment" entries of ServerContext, loading vote data
 * asynchronously when the announcement is a vote. The id and voteid fields carry the edited
 * record's keys into the submitted hash, and powerlist decides per type whether the level panel is
 * shown. BtnIssueClick checks the title, the content, the image size and the vote items, builds
 * one hash object and sends it. On success it closes the form and opens the detail page for an
 * edit, or refreshes or opens the list page for a new announcement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox.Classes;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using IndustryTradeServer;
using System.Linq;
using Constants = Grasp.IndustryTrade.Controls.MultiFileUploadBox.Classes.Constants;
using Application = System.Windows.Application;
namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /*************************************************
   * 功能说明：本模块是系统用户布告栏一个核心控件，
   *           处理用户布告栏请求
   *************************************************/

    /// <summary>
    /// 发布公告
    /// </summary>
    public class AnnouncementIssueAction : PageAction<AnnouncementIssueForm, AnnouncementIssueServiceProxy>
    {
        /// <summary>
        /// 管理公告Id
        /// </summary>
        private int id = 0;
        /// <summary>
        /// 管理投票Id
        /// </summary>
        private int voteid = 0;
        /// <summary>
        /// Maps a type id, as a string, to the Manage flag of the user's rights for that type.
        /// SetRight fills it only for types where an Issue right was found, and DoTypeSelectChanged
        /// reads it to show or hide the level panel.
        /// </summary>
        private IHashObject powerlist = new HashObject();
        /// <summary>
        /// 构造函数。
        /// <param name="form">窗体</param>
        /// </summary>
        public AnnouncementIssueAction(AnnouncementIssueForm form) : base(form) { }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public AnnouncementIssueAction() { }

        /// <summary>
        /// 创建窗体。
        /// </summary>
        /// <returns>创建的窗体。</returns>
        protected override AnnouncementIssueForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AnnouncementIssueForm>("WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml");
        }

        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            // Runs before the announcement is bound, so the pruned type list and powerlist already
            // exist when the saved typeid is assigned to the dropdown.
            SetRight();
            base.Initialize();
            // Defaults the vote end date to tomorrow at midnight. BindVote overwrites it when an
            // existing vote is loaded.
            Form.txtEndDate.Value = Form.txtEndDate.DefaultValue = DateTime.Now.AddDays(1).Date;
            var ann = ServerContext["AnnouncementDetail"] as IHashObject;
            BindAnnouncement(ann);
            var attms = ServerContext["Attachment"] as IList;
            BindAttachment(attms);
            // Subscribes to the browser host's resize event. Form_Closed removes it; delegates
            // with the same target and method compare equal, so a new EventHandler instance there
            // unsubscribes this one.
            Application.Current.Host.Content.Resized += new EventHandler(Content_Resized);
            Form.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(Form_Closing);
            Form.Closed += new EventHandler(Form_Closed);
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            Application.Current.Host.Content.Resized -= new EventHandler(Content_Resized);
        }
        private void SetRight()
        {
            // Each row is a hash with "typeid" and a "limitpower" string. With no rows, the form
            // is closed and the missing permission is reported through UIUtils.CheckError.
            IList limitTypes = Service.GetMyBBSRight();
            if (limitTypes == null || limitTypes.Count == 0)
            {
                Form.Close();
                UIUtils.CheckError(true, "没有发布帖子的权限，请在公告系统中“权限管理”进行设置。");
            }
            // On removal, i is decremented so the item that shifts into index i is still checked;
            // ItemCount is re-read on each pass. Example: for types [A,B,C] where B lacks the
            // right, B is removed at i=1, i drops to 0 and then returns to 1, where C now sits.
            for (int i = 0; i < Form.drpType.ItemCount; i++)
            {
                bool haveRight = false;
                int typeId = (int)(Form.drpType.Items as List<ListItem>)[i].Value;
                for (int j = 0; j < limitTypes.Count; j++)
                {
                    IHashObject dr = limitTypes[j] as IHashObject;
                    if (dr.GetValue<int>("typeid") == typeId)
                    {
                        // Only a matching row whose parsed rights include Issue keeps the type. A
                        // matching row without Issue lets the scan go on to later rows.
                        BBSPowerDetail detail = new BBSPowerDetail(dr.GetValue<string>("limitpower"));
                        if (detail.Detail[BBSRight.Issue])
                        {
                            haveRight = true;
                            powerlist[typeId.ToString()] = detail.Detail[BBSRight.Manage];
                            break;
                        }
                    }
                }
                if (!haveRight)
                    (Form.drpType.Items as List<ListItem>).RemoveAt(i--);
            }
            // If pruning left no types at all, the user cannot issue anywhere, so the form is
            // closed.
            if ((Form.drpType.Items as List<ListItem>).Count == 0)
            {
                Form.Close();
                UIUtils.CheckError(true, "没有发布帖子的权限。");
            }
        }

        private void BindAnnouncement(IHashObject announce)
        {
            if (announce != null)
            {
                // A nonzero id puts the form in edit mode; BtnIssueClick uses id > 0 to choose the
                // detail page over the list page.
                id = announce.GetValue<int>("id");
                Form.txtTitle.Text = announce.GetValue<string>("title");
                Form.drpType.Value = announce["typeid"];
                Form.txtContent.Xaml = announce.GetValue<string>("content");
                // A missing level reads as 0.
                SetLeveal(announce.GetValue<int>("level", 0));
                Form.chkIsVote.IsChecked = announce.GetValue<bool>("isvote");
                // The vote's options arrive later, through the BindVote callback.
                if (announce.GetValue<bool>("isvote"))
                    BindVote(id);
            }
        }
        private void BindAttachment(IList attachments)
        {
            if (attachments != null)
            {
                FileCollection faferences = new FileCollection();
                foreach (IHashObject dr in attachments)
                {
                    // Files already stored on the server are marked as fully uploaded (Percentage
                    // 100, BytesUploaded equal to the size, state Uploaded), so the upload box
                    // treats them as finished.
                    faferences.Add(new UserFile() { FileName = dr.GetValue<string>("name"), FileSize = dr.GetValue<double>("filesize"),FilePath=dr.GetValue<string>("path"), Id = dr.GetValue<int>("id"), Percentage = 100, BytesUploaded = dr.GetValue<double>("filesize"), State = Constants.FileStates.Uploaded });
                }
                Form.attachs.Files = faferences;
            }
        }

        /// <summary>
        /// Checks the radio button whose Tag text equals the level and unchecks every other radio
        /// button; items that are not RadioButtons are ignored.
        /// </summary>
        private void SetLeveal(int leveal)
        {
            foreach (var item in Form.radLevel.Items)
            {
                if (item is RadioButton)
                {
                    (item as RadioButton).IsChecked = (item as RadioButton).Tag.ToString() == leveal.ToString();
                }
            }
        }
        /// <summary>
        /// Returns the Tag of the first checked radio button, parsed as an int, or 0 when none is
        /// checked. int.Parse throws on a non-numeric Tag.
        /// </summary>
        private int GetLeveal()
        {
            foreach (var item in Form.radLevel.Items)
            {
                if (item is RadioButton)
                {
                    if ((item as RadioButton).IsChecked)
                        return int.Parse((item as RadioButton).Tag.ToString());
                }
            }
            return 0;
        }
        private void BindVote(int id)
        {
            // The callback expects exactly two lists: the first holds the vote header row and the
            // second holds the option rows. Any other shape returns early and leaves the vote
            // panel hidden.
            Service.GetBBSVote(id, list =>
            {
                if (list == null || list.Count != 2)
                    return;
                Form.votePanel.IsVisible = true;
                IList voteInfo = list[0] as IList;
                IHashObject dr = voteInfo[0] as IHashObject;
                if (dr != null)
                {
                    voteid = dr.GetValue<int>("voteid");
                    // The max-count box is visible only for multi-choice votes, matching
                    // DoShowMultiCount.
                    Form.chkIsMulti.IsChecked = Form.txtMaxMultiCount.IsVisible = dr.GetValue<bool>("ismulti");
                    Form.chkIsPublic.IsChecked = dr.GetValue<bool>("ispublic");
                    Form.chkIsShowDetail.IsChecked = dr.GetValue<bool>("isshowdetail");
                    Form.txtEndDate.Value = dr.GetValue<string>("enddate");
                    // A missing multicount defaults to 1.
                    Form.txtMaxMultiCount.Value = dr.GetValue<int>("multicount", 1);
                }
                IList items = list[1] as IList;
                int itemIndex = 0;
                foreach (IHashObject item in items)
                {
                    // Existing option rows are reused first; a row is added through DoAddItem only
                    // when there are more stored options than rows.
                    if (Form.itemsContainer.Items.Count <= itemIndex)
                        DoAddItem(null, null);
                    HPanel thisItem = Form.itemsContainer.Items[itemIndex] as HPanel;
                    ((thisItem.Items[0] as TextEdit)).Text = item["item"].ToString();
                    itemIndex++;
                }
            });
        }

        /// <summary>
        /// Builds hashes with the same keys BindAttachment reads ("id", "name", "path",
        /// "filesize"). A null collection yields an empty list.
        /// </summary>
        private IList FileToList(FileCollection files)
        {
            IList l = new List<IHashObject>();
            if (files != null)
            {
                foreach (UserFile file in files)
                {
                    IHashObject hash = new HashObject();
                    hash["id"] = file.Id;
                    hash["name"] = file.FileName;
                    hash["path"] = file.FilePath;
                    hash["filesize"] = file.FileSize;
                    l.Add(hash);
                }
            }
            return l;
        }
        #region 事件处理

        void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // GetXaml is called before Xaml is read, as in BtnIssueClick. Empty content closes at
            // once; otherwise closing is cancelled and happens only after the user confirms.
            Form.txtContent.GetXaml();
            if (string.IsNullOrWhiteSpace(Form.txtContent.Xaml))
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
                MessageBox.ConfirmOk("确定关闭当前发布窗体吗？", () => { Form.Close(true); });
            }
        }

        /// <summary>
        /// 浏览器Content区域的Resize事件。
        /// </summary>
        /// <param name="sender">事件的发送者。</param>
        /// <param name="e">事件参数。</param>
        public void Content_Resized(object sender, EventArgs e)
        {
            // Keeps the editor 60 units narrower than panl1; for example, a width of 860 gives
            // 800. panl2 is then re-rendered.
            Form.txtContent.Width = AppUtils.ToDouble(Form.panl1.ActualWidth) - 60; Form.panl2.Render();
        }

        /// <summary>
        /// 窗体加载事件。
        /// </summary>
        /// <param name="sender">发送者。</param>
        /// <param name="e">事件参数。</param>
        internal void DoLoaded(object sender, EventArgs e)
        {
            Content_Resized(sender, e);
            // If no type is selected (value 0), the first type is chosen; the level panel's
            // visibility is then applied for the selected type.
            if (AppUtils.ToInt32(Form.drpType.Value) == 0)
                Form.drpType.SelectedIndex = 0;
            DoTypeSelectChanged(Form.drpType, null);
        }
        /// <summary>
        /// 点击按钮处理
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数 </param>
        internal void BtnIssueClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Form.txtTitle.Text))
            {
                MessageBox.Show("公告标题不能为空。");
                Form.txtTitle.Focus(true);
                return;
            }
            Form.txtContent.GetXaml();
            if (string.IsNullOrWhiteSpace(Form.txtContent.Xaml))
            {
                MessageBox.Show("公告内容不能为空。");
                Form.txtContent.Focus();
                return;
            }
            // Embedded images in the content are checked against a 3M limit through
            // CommonFunc.CheckFileSize, and the failure is reported through UIUtils.CheckError.
            long imgSize = Form.txtContent.GetXamlImageSize();
            if (imgSize > 0)
            {
                UIUtils.CheckError(CommonFunc.CheckFileSize(imgSize, 3L, true), "公告内容中图片文件不能大于3M！");
            }
            //内容项验证
            IHashObject bbsDetail = new HashObject();
            bbsDetail["id"] = id;
            bbsDetail["title"] = Form.txtTitle.Text;
            bbsDetail["typeid"] = (int)Form.drpType.Value;
            // The level is sent only when the panel is visible, which means the user has the
            // Manage right for the type; otherwise it is sent as 0.
            if (Form.bbsLevelPanel.IsVisible)
                bbsDetail["level"] = GetLeveal();
            else
                bbsDetail["level"] = 0;
            bbsDetail["content"] = Form.txtContent.Xaml;
            bbsDetail["attachment"] = FileToList(Form.attachs.Files);
            bbsDetail["isvote"] = Form.chkIsVote.IsChecked;
            if (Form.chkIsVote.IsChecked)
            {
                // ValidateVote adds the vote fields to bbsDetail. A false result aborts the issue
                // before anything is sent.
                if (!ValidateVote(bbsDetail))
                    return;
            }
            //通讯
            Form.btnIssue.Text = "正在发布";
            Form.btnIssue.IsEnabled = false;
            Service.AnnouncementIssuce(bbsDetail, result =>
             {
                 Form.btnIssue.Text = "发布";
                 Form.btnIssue.IsEnabled = true;
                 if (result)
                 {
                     Form.Close(true);
                     // An edited announcement (id > 0) reopens its detail page with the same id.
                     if (id > 0)
                     {
                         IHashObject data = new HashObject();
                         data["id"] = id;
                         PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementDetail.gaml", "IndustryTrade"), data);
                     }
                     else
                     {
                         // For a new announcement, the list is refreshed or opened only when
                         // Service.CheckLimit(3002) passes.
                         if (Service.CheckLimit(3002))
                         {
                             // An already open list form is refreshed and activated, and the
                             // return stops a second list page from opening.
                             foreach (var item in PageManager.MDIForms)
                             {
                                 if (item is AnnouncementListForm)
                                 {
                                     (item.Action as AnnouncementListAction).DoRefreshClick(null, null);
                                     item.IsActive = true;
                                     return;
                                 }
                             }
                             PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementList.gaml", "IndustryTrade"));
                         }
                     }
                 }
                 else
                     MessageBox.Show("发布失败。");
             });
        }

        /// <summary>
        /// Collects the non-blank option texts; fewer than two fails. Blank rows are dropped rather
        /// than sent.
        /// </summary>
        private bool ValidateVote(IHashObject bbsDetail)
        {
            IList<string> items = new List<string>();
            foreach (HPanel thisItem in Form.itemsContainer.Items)
            {
                TextEdit thisTxt = thisItem.Items[0] as TextEdit;
                if (!string.IsNullOrWhiteSpace(thisTxt.Text))
                {
                    items.Add(thisTxt.Text);
                }
            }
            if (items.Count < 2)
            {
                MessageBox.Show("投票项不能少于2个。");
                return false;
            }
            bbsDetail["items"] = items;
            bbsDetail["ismulti"] = Form.chkIsMulti.IsChecked;
            if (Form.chkIsMulti.IsChecked)
            {
                // Clamps the selectable count to between 1 and the number of options. Example: 5
                // entered with 3 options gives 3, and 0 gives 1.
                int selectCount = AppUtils.ToInt32(Form.txtMaxMultiCount.Value);
                if (selectCount > items.Count)
                    selectCount = items.Count;
                if (selectCount < 1)
                    selectCount = 1;
                bbsDetail["multicount"] = selectCount;
            }
            bbsDetail["isshowdetail"] = Form.chkIsShowDetail.IsChecked;
            bbsDetail["ispublic"] = Form.chkIsPublic.IsChecked;
            // The end date is sent as text in yyyy-MM-dd format.
            bbsDetail["enddate"] = ((DateTime)Form.txtEndDate.Value).ToString("yyyy-MM-dd");
            // voteid stays 0 unless BindVote loaded an existing vote.
            bbsDetail["voteid"] = voteid;
            return true;
        }

        /// <summary>
        /// 关闭处理
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnAttach(object sender, EventArgs e)
        {
            CommonFunc.LoadAttachmentManager(Form.attachs.Files, res =>
            {
                Form.attachs.Files = res;
            });
        }

        internal void DoVoteClick(object sender, EventArgs e)
        {
            Form.votePanel.IsVisible = (sender as CheckBox).IsChecked;
        }

        internal void DoAddItem(object sender, EventArgs e)
        {
            int count = Form.itemsContainer.Items.Count;
            // The vote can have at most 10 option rows.
            if (count >= 10)
            {
                MessageBox.Show("投票项不能多于10个。");
                return;
            }
            // Each row is a TextEdit (width 300, at most 50 characters) followed by a "-" button
            // that deletes that row. ValidateVote and BindVote both depend on the TextEdit being
            // the first child.
            HPanel thisItem = new HPanel() { Margin = new System.Windows.Thickness(0, 5, 0, 5) };
            TextEdit thisTxt = new TextEdit() { Width = 300, MaxLength = 50 };
            Button thisBtn = new Button() { Text = "-" };
            thisBtn.Click += DoDeleteThisItem;
            thisItem.Items.Add(thisTxt);
            thisItem.Items.Add(thisBtn);
            Form.itemsContainer.Items.Add(thisItem);
            Form.itemsContainer.Render();
        }

        /// <summary>
        /// Removes the last row, but never goes below two rows.
        /// </summary>
        internal void DoDeleteItem(object sender, EventArgs e)
        {
            int count = Form.itemsContainer.Items.Count;
            if (count <= 2)
            {
                MessageBox.Show("投票项不能少于2个。");
                return;
            }
            else
            {
                Form.itemsContainer.Items.RemoveAt(count - 1);
                Form.itemsContainer.Render();
            }
        }

        /// <summary>
        /// Removes the row that holds the clicked button, found through the button's Parent, and
        /// keeps the same two-row minimum.
        /// </summary>
        internal void DoDeleteThisItem(object sender, EventArgs e)
        {
            int count = Form.itemsContainer.Items.Count;
            if (count <= 2)
            {
                MessageBox.Show("投票项不能少于2个。");
                return;
            }
            else
            {
                Button btn = sender as Button;
                HPanel p = btn.Parent as HPanel;
                Form.itemsContainer.Items.Remove(p);
                Form.itemsContainer.Render();
            }
        }

        internal void DoShowMultiCount(object sender, EventArgs e)
        {
            Form.txtMaxMultiCount.IsVisible = (sender as CheckBox).IsChecked;
        }

        #endregion

        /// <summary>
        /// Shows the level panel only when the selected type's entry in powerlist is true, meaning
        /// the user can manage that type.
        /// </summary>
        internal void DoTypeSelectChanged(object sender, EventArgs e)
        {
            Form.bbsLevelPanel.IsVisible = powerlist.GetValue<bool>(Form.drpType.Value.ToString());
        }
        
    }
}
