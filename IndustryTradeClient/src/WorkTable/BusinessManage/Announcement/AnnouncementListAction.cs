/*
 * Shows announcement columns on a work-table page and lets the user search, page through results
 * and open the pages that issue, view or manage announcements. Initialize binds the column list
 * cached in ServerContext. BindAnnouncementList then asks SetRight to drop columns the user may
 * not view and to record issue rights, and builds one BBSList per remaining column. A keyword or
 * condition search replaces the columns with a single result list. queryParams is shared by the
 * search handlers, LoadBBSListData, paging and refresh. IsListPage tells DoRefreshClick which of
 * the two views to reload.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using Grasp.IndustryTrade.Controls.BBS;
using CommonClient;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using System.Collections;
using System.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Common;
using IndustryTradeClient.WorkTable.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementListAction : PageAction<AnnouncementListForm, AnnouncementListServiceProxy>, IBBSForm
    { // 公告消息
        /// <summary>
        /// True while the panel shows the per-column lists and false after a search has replaced
        /// them with a result list; DoRefreshClick branches on it.
        /// </summary>
        private bool IsListPage = true;
        /// <summary>
        /// 是否刷新中
        /// </summary>
        private bool IsRefreshing = false;
        /// <summary>
        /// 查询参数
        /// </summary>
        protected IHashObject queryParams = new HashObject();
        /// <summary>
        /// 基本条件
        /// </summary>
        protected TBasicParams basicParams = new TBasicParams();

        /// <summary>
        /// Keyed by the column id as a string, with true when the user may issue in that column;
        /// entries are overwritten per id and never cleared.
        /// </summary>
        private IHashObject issueRight = new HashObject();//发布权限 用于判断栏目中是否显示发布按钮

        /// <summary>
        /// Filled with column hashes; SetRight replaces entries the user cannot view with null, so
        /// readers must skip null items.
        /// </summary>
        private IList typelist = null;//栏目集合

        public override void Initialize()
        {
            base.Initialize();
            basicParams.ETypeId = "";           //E系统公告 BBS留言板 all全部
            // The panel's auto-load flag comes from the same system setting (130) that
            // DoAutoRunClick writes.
            Form.announcementPanel.AutoRun = GlobalStaticParams.CheckSysCon(130);
            // Uses the column list already cached in ServerContext instead of calling the service;
            // DoBackListClick fetches a fresh one later.
            typelist = ServerContext["AnnouncementTypeList"] as IList;
            BindAnnouncementList(typelist);
            Form.announcementPanel.OnAddColumnClick += DoAddColumnClick;
        }

        /// 设置查询条件的basicParams
        protected virtual void SetBasicParams()
        {
            // Copies the query hash before loading basicParams, so FromHash works on a separate
            // object and not on queryParams itself.
            IHashObject h = queryParams.Clone() as IHashObject;
            basicParams.FromHash(h);
        }

        #region 菜单
        //发布公告
        internal void BtnIssueAccouncement(object sender, EventArgs e)
        {
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", "IndustryTrade"));
        }

        //栏目管理 
        internal void BtnAccouncementType(object sender, EventArgs e)
        {
            PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementType.gaml", "IndustryTrade"));
        }

        /// <summary>
        /// 查询公告
        /// </summary>
        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            //初始化查询条件
            var qc = new QueryCondition(basicParams);
            // The condition form is built from the current basicParams, so it reflects the
            // conditions of the previous search.
            var condtion = qc.AnnouncementQueryCondition();

            var queryForm = new BaseQueryFormAction(condtion);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (sender1, e1) =>
            {
                // Clearing first means keys from the previous search, including PageIndex and
                // PageSize, do not carry over into the new one.
                queryParams.Clear(); //清除自定义查询中的查询条件，重新获取
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                // Runs before the TypeId, Level and KeyWord keys below are copied in, so
                // basicParams sees only the keys the condition form returned.
                SetBasicParams();
                var list = new BBSList();
                // The result page size is taken from the form's Custom1 value; when it is missing,
                // GetValue yields the int default.
                list.PageSize = queryParams.GetValue<int>("Custom1");
                list.TypeId = 0;
                list.TypeName = "搜索结果";
                list.OnSelectClick = DoSelectAnnoucnemnetClick;
                list.OnPageIndexChanged = DoPageIndexChanged;
                list.OnBackListClick = DoBackListClick;
                list.Margin = new Thickness(0, 0, 0, 10);
                // Renames the form's keys to the names that QueryBBSList reads: LMode becomes
                // TypeId, CMode becomes Level and Summary becomes KeyWord.
                queryParams["TypeId"] = queryParams["LMode"];
                queryParams["Level"] = queryParams["CMode"];
                queryParams["KeyWord"] = queryParams["Summary"];

                LoadBBSListData(list, queryParams);
                Form.announcementPanel.Items.Clear();
                Form.announcementPanel.Items.Add(list);
                Form.announcementPanel.Render();
                IsListPage = false;
            };
        }
        #endregion

        #region  加载公告
        /// <summary>
        /// 查询公告列表
        /// </summary>
        public void DoBackListClick(object sender, EventArgs e)
        {
            if (IsRefreshing)
            {
                return;
            }
            // Fetches the column list from the service again, so columns added since the page
            // opened appear; the fresh list is also stored back in the field.
            typelist = Service.GetAnnouncementTypeList();
            BindAnnouncementList(typelist);
        }

        /// <summary>
        /// Reloads whichever view is on screen: all columns when IsListPage is set, otherwise each
        /// BBSList currently on the panel with the stored queryParams.
        /// </summary>
        public void DoRefreshClick(object sender, EventArgs e)
        {
            if (IsListPage)
            {
                DoBackListClick(null, null);
            }
            else
            {
                foreach (Galbenia.Windows.Controls.Control control in Form.announcementPanel.Items)
                {
                    if (control is BBSList)
                    {
                        LoadBBSListData(control as BBSList, queryParams);
                    }
                }
            }
        }

        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="list"></param>
        private void BindAnnouncementList(IList list)
        {
            // A null list leaves the panel as it was, and IsListPage is not changed.
            if (list == null)
                return;
            IsRefreshing = true;
            // Must run before the loop, because it nulls out columns the user cannot view and
            // fills issueRight, which the loop reads.
            SetRight(list);
            Form.announcementPanel.Items.Clear();
            // Counts entries before filtering takes effect: a list whose entries were all set to
            // null by SetRight still takes the else branch and renders an empty panel, not the
            // message.
            if (list.Count == 0)
            {
                ShowNoTypeMessage();
            }
            else
            {
                foreach (IHashObject h in list)
                {
                    if (h == null)
                        continue;
                    int typeid = h.GetValue<int>("id");
                    var typename = h.GetValue<string>("typename");
                    var c = new BBSList()
                    {
                        TypeId = typeid,
                        TypeName = typename,
                        OnMoreClick = DoMoreAnnouncemnetClick,
                        OnSelectClick = DoSelectAnnoucnemnetClick,
                        Margin = new Thickness(0, 0, 0, 10)
                    };

                    // The issue button handler is attached only for columns where SetRight stored
                    // true; a missing key yields false.
                    if (issueRight.GetValue<bool>(typeid.ToString()))
                        c.OnIssueClick = DoIssueAnnouncementClick;
                    // Each column is filled with a separate service call that asks for 5
                    // announcements, so N visible columns cost N calls.
                    c.DataSource = Service.GetAnnouncementList(typeid, 5);

                    Form.announcementPanel.Items.Add(c);
                }
            }

            Form.announcementPanel.Render();
            IsRefreshing = false;
            IsListPage = true;
        }

        //没有公告栏目的时候显示的信息
        private void ShowNoTypeMessage()
        {
            // Builds a centred row with an information icon and a text label, then adds it to the
            // already-cleared panel; BindAnnouncementList renders it afterwards.
            HBlock hbox = new HBlock()
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            HBlock shbox = new HBlock()
            {
                HAlign = HorizontalAlignment.Center,
                AutoWidth = true
            };
            Galbenia.Windows.Controls.Image img = new Galbenia.Windows.Controls.Image()
            {
                UrlKind = UrlKind.Internal,
                Url = "/ClientCommonLibrary;component/Images/Infomation.png",
                Margin = new Thickness(0, -10, 10, 0)
            };
            Galbenia.Windows.Controls.Label lbl = new Galbenia.Windows.Controls.Label()
            {
                Text = "还没有创建栏目哟。",
                FontSize=14
            };

            shbox.Items.Add(img);
            shbox.Items.Add(lbl);
            hbox.Items.Add(shbox);
            Form.announcementPanel.Items.Add(hbox);
        }

        /// <summary>
        /// Matches each column's id against the typeid of the user's right records. The first
        /// matching record whose power string grants ViewOrReply keeps the column and stores its
        /// Issue flag. For example, column 7 with a record for typeid 7 that grants view and issue
        /// leaves the entry in place and sets issueRight["7"] to true. With no such record, the
        /// entry becomes null. The list is changed in place.
        /// </summary>
        private void SetRight(IList typelist)
        {
            var rightlist = Service.GetMyBBSRight();
            for (int i = 0; i < typelist.Count; i++)
            {
                bool canview = false;
                var h = typelist[i] as IHashObject;
                for (int j = 0; j < rightlist.Count; j++)
                {
                    var r = rightlist[j] as IHashObject;
                    if (r.GetValue<int>("typeid") == h.GetValue<int>("id"))
                    {
                        var temppower = new BBSPowerDetail(
                            r.GetValue<string>("limitpower"));
                        // A matching record without view rights does not end the inner loop, so a
                        // later record for the same typeid can still grant access.
                        if (temppower.Detail[BBSRight.ViewOrReply])
                        {
                            canview = true;
                            issueRight[h.GetValue<string>("id")] = temppower.Detail[BBSRight.Issue];
                            break;
                        }
                    }
                }
                if (!canview)
                {
                    typelist[i] = null;
                }
            }
        }
        #endregion

        #region 临时代码
        /// <summary>
        /// 取工程公告信息类型
        /// </summary>
        private string GetTypeName(int typeid)
        {
            return Service.GetAnnouncementTypeName(typeid);
        }
        #endregion

        /// <summary>
        /// 公告栏目中，点“更多”的事件
        /// </summary>
        private void DoMoreAnnouncemnetClick(object sender, IntEventArgs e)
        {
            IHashObject h = new HashObject();
            // The target page receives the column id from the event under the key typeid.
            h["typeid"] = e.Value;
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementTypeList.gaml", "IndustryTrade"), h);
        }

        /// <summary>
        /// 搜索列表翻页
        /// </summary>
        private void DoPageIndexChanged(object sender, EventArgs e)
        {
            BBSList list = sender as BBSList;
            LoadBBSListData(list, queryParams);
        }

        /// <summary>
        /// 加载搜索结果列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="param">参数</param>
        private void LoadBBSListData(BBSList list, IHashObject param)
        {
            // Writes paging values into the caller's hash, so the hash passed in, normally
            // queryParams, is changed.
            param["PageIndex"] = list.PageIndex;
            param["PageSize"] = list.PageSize;
            var l = Service.QueryBBSList(param) as Carpa.Collections.ArrayList;
            // The result is expected to hold at least two elements: element 0 is the page of rows,
            // and the first row of element 1 carries recordcount for the pager. With fewer
            // elements, the list keeps its previous data.
            if (l != null && l.Count > 1)
            {
                list.DataSource = l[0] as IList;

                var slist = l[1] as IList;
                if (slist.Count > 0)
                {
                    var sh = slist[0] as IHashObject;
                    if (sh != null)
                        list.ItemCount = sh.GetValue<int>("recordcount");
                }
            }
        }

        /// <summary>
        /// 公告栏目中，点“发布公告”的事件
        /// </summary>
        private void DoIssueAnnouncementClick(object sender, IntEventArgs e)
        {
            // The permission check runs before navigation; the check passes the negated result of
            // Service.CheckLimit(3001) together with the message to show.
            UIUtils.CheckError(!Service.CheckLimit(3001), "没有发布公告的权限，不能继续。");

            IHashObject h = new HashObject();
            // Opens the issue page with the column preselected through typeid, unlike the menu
            // button, which passes no parameters.
            h["typeid"] = e.Value;
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", "IndustryTrade"), h);
        }

        /// <summary>
        /// 选公告
        /// </summary>
        private void DoSelectAnnoucnemnetClick(object sender, IntEventArgs e)
        {
            IHashObject h = new HashObject();
            // Note the key here is id, the announcement's own id, not typeid.
            h["id"] = e.Value;
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementDetail.gaml", "IndustryTrade"), h);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 搜索
        /// </summary>
        internal void DoKeyWordSearchClick(object sender, EventArgs e)
        {
            BBSPanel panel = sender as BBSPanel;
            if (panel == null)
                return;

            // A blank or whitespace-only keyword does nothing, and the current view stays as it
            // is.
            if (string.IsNullOrWhiteSpace(panel.KeyWord))
                return;

            var list = new BBSList();
            list.PageSize = 10;
            list.TypeId = 0;
            list.TypeName = "搜索结果";
            list.OnSelectClick = DoSelectAnnoucnemnetClick;
            list.OnPageIndexChanged = DoPageIndexChanged;
            list.OnBackListClick = DoBackListClick;
            list.Margin = new Thickness(0, 0, 0, 10);

            // A keyword search replaces every earlier condition with the keyword alone and uses a
            // fixed page size of 10.
            queryParams.Clear();
            queryParams["KeyWord"] = panel.KeyWord;
            LoadBBSListData(list, queryParams);

            Form.announcementPanel.Items.Clear();
            Form.announcementPanel.Items.Add(list);
            Form.announcementPanel.Render();
            IsListPage = false;
        }

        /// <summary>
        /// 公告界面 新建公告栏目
        /// </summary>
        internal void CreateBBSTypeClick(object sender, EventArgs e)
        {
            PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementType.gaml", "IndustryTrade"));
        }

        /// <summary>
        /// 是否自动加载
        /// </summary>
        internal void DoAutoRunClick(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk == null)
                return;

            // Saves the choice in the local system setting right away as 1 or 0, then sends it to
            // the server with an empty completion callback.
            GlobalStaticParams.SetOneSysCon(130,
                    chk.IsChecked ? 1 : 0);
            Service.SetSysCon(chk.IsChecked, () =>
            {
            });
        }

        /// <summary>
        /// 添加栏目
        /// </summary>
        internal void DoAddColumnClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.CheckDetailLimit(3003, 3), "没有栏目管理的相关权限，不能新增。");

            var h = new HashObject();
            // The mode value is the char 'A', not a string.
            h["mode"] = 'A';
            var p = new AnnouncementTypeEditAction();
            p.PageParams = h;
            // When the edit form is confirmed, the current view is reloaded so a new column shows
            // up; DoRefreshClick ignores the sender and event arguments it is given.
            p.Form.Ok += (se, ee) =>
            {
                DoRefreshClick(sender, e);
            };
            p.ExecuteModal();
        }

        public AnnouncementListAction(AnnouncementListForm form)
            : base(form)
        { }

        public AnnouncementListAction() { }

        protected override AnnouncementListForm CreateForm()
        {
            // The form's layout and its named controls, such as announcementPanel, come from this
            // gaml file.
            return GamlReader.LoadForm<AnnouncementListForm>("WorkTable/BusinessManage/Announcement/AnnouncementList.gaml");
        }
    }
}
