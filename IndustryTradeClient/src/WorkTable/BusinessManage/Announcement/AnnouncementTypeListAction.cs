/*
 * Shows one announcement category as a paged bulletin list and lets the user switch it to search
 * results. Initialize reads the category id, name and rights from server context, wires the list
 * and panel events, and loads the first page. Every load sends queryParams plus the list's current
 * page index and size to the service. queryParams is shared state: keyword search and the query
 * dialog replace it and clear IsFirstPage. DoBackListClick either restores the category listing,
 * or, when already on it, closes this page and reopens the main announcement list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using ClientCommonLibrary.Bills;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using IndustryTradeClient.WorkTable.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using Grasp.IndustryTrade.Controls.BBS;
using CommonClient.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 分类别公告列表
    /// </summary>
    public class AnnouncementTypeListAction : PageAction<AnnouncementTypeListForm, AnnouncementTypeListServiceProxy>
    {
        /// <summary>
        /// These are kept after startup so the back button can rebuild the category listing after a
        /// search.
        /// </summary>
        private int typeid;
        private string typename;

        public override void Initialize()
        {
            base.Initialize();

            // AutoRun follows the result of CheckSysCon(130).
            Form.announcementPanel .AutoRun =  GlobalStaticParams .CheckSysCon(130);

            typeid = AppUtils.ToInt32(ServerContext["typeid"]);
            typename = ServerContext["typename"].ToString();
            // ETypeId is emptied before any query dialog builds its conditions from basicParams.
            basicParams.ETypeId = "";


            // The issue handler is wired only when the rights string grants Issue; otherwise
            // OnIssueClick is left unset.
            BBSPowerDetail bbsPowerDetail = new BBSPowerDetail(ServerContext["BBSRight"].ToString());
            Form.bbsList.PageSize = 10;
            // Paging reloads with queryParams, so it keeps whichever criteria are current,
            // category or search.
            Form.bbsList.OnPageIndexChanged = new EventHandler<EventArgs>(DoPageIndexChanged);
            if (bbsPowerDetail.Detail[BBSRight.Issue])
                Form.bbsList.OnIssueClick = new EventHandler<IntEventArgs>(DoIssueAnnouncementClick);
            Form.bbsList.OnBackListClick = new EventHandler(DoBackListClick);
            Form.bbsList.OnSelectClick = new EventHandler<IntEventArgs>(DoSelectAnnoucnemnetClick);

            Form.announcementPanel.OnAddColumnClick += new EventHandler(DoAddColumnClick);

            Form.bbsList.TypeId = typeid;
            Form.bbsList.TypeName = typename;
            // The first load uses an empty query that holds only this category's id.
            queryParams.Clear();
            queryParams["TypeId"] = Form.bbsList.TypeId;
            LoadBBSListData(Form.bbsList, queryParams);
        }

        internal void DoAddColumnClick(object sender, EventArgs e)
        {
            // When CheckDetailLimit(3003, 3) returns false, CheckError reports that the user lacks
            // column management rights and cannot add.
            UIUtils.CheckError(!Service.CheckDetailLimit(3003, 3), "没有栏目管理的相关权限，不能新增。");

            HashObject param = new HashObject();
            param["mode"] = 'A';
            AnnouncementTypeEditAction editeAction = new AnnouncementTypeEditAction();
            editeAction.PageParams = param;
            // The edit page opens in mode 'A'. On OK the list reloads with the unchanged
            // queryParams.
            editeAction.Form.Ok += (se, ee) => { DoRefreshClick(sender, e); };
            editeAction.ExecuteModal();
        }


        /// <summary>
        /// Copies a clone of the current query into basicParams, which BtnQueryConditonClick uses
        /// to build the next dialog's conditions.
        /// </summary>
        protected virtual void SetBasicParams()
        {
            IHashObject h = queryParams.Clone();
            basicParams.FromHash(h);
        }

        /// <summary>
        /// sender is the list raising the event; LoadBBSListData writes its new PageIndex into
        /// queryParams.
        /// </summary>
        private void DoPageIndexChanged(object sender, EventArgs e)
        {
            BBSList list = sender as BBSList;
            LoadBBSListData(list, queryParams);
        }

        /// <summary>
        /// Writes the paging values into the caller's dictionary, then expects a two-element
        /// result: element 0 holds the rows, and element 1 holds a list whose first hash carries
        /// "recordcount" for ItemCount.
        /// </summary>
        private void LoadBBSListData(BBSList list, IHashObject param)
        {
            param["PageIndex"] = list.PageIndex;
            param["PageSize"] = list.PageSize;
            ArrayList lst = Service.QueryBBSList(param) as ArrayList;
            // A null result or one with fewer than two elements leaves the current rows and count
            // untouched.
            if (lst != null && lst.Count > 1)
            {
                list.DataSource = lst[0] as IList;
                IList countList = lst[1] as IList;
                if (countList.Count > 0)
                {
                    IHashObject count = countList[0] as IHashObject;
                    if (count != null) list.ItemCount = count.GetValue<int>("recordcount");
                }
            }
        }

        /// <summary>
        /// True while the category listing is shown and false after a search; it decides what the
        /// back button does.
        /// </summary>
        private bool IsFirstPage = true;

        /// <summary>
        /// e.Value is the category id from the list, passed as typeid to the issue page.
        /// </summary>
        private void DoIssueAnnouncementClick(object sender, IntEventArgs e)
        {
            IHashObject param = new HashObject();
            param["typeid"] = e.Value;
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", "IndustryTrade"), param);
        }

        /// <summary>
        /// e.Value is the id of the announcement opened on the detail page.
        /// </summary>
        private void DoSelectAnnoucnemnetClick(object sender, IntEventArgs e)
        {
            IHashObject param = new HashObject();
            param["id"] = e.Value;
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementDetail.gaml", "IndustryTrade"), param);
        }


        internal void BtnIssueAccouncement(object sender, EventArgs e)
        {
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", "IndustryTrade"));
        }

        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog's conditions are built from basicParams, that is, the criteria of the
            // last dialog search.
            QueryCondition queryCondition = new QueryCondition(basicParams);
            Condition conditionObj = queryCondition.AnnouncementQueryCondition();
            BaseQueryFormAction queryForm = new BaseQueryFormAction(conditionObj);
            queryForm.Form.ShowModal();
            // On OK, the dialog's params replace queryParams entirely. Its fields are then mapped
            // to the names the service reads: LMode becomes TypeId, CMode becomes Level, Summary
            // becomes KeyWord, and Custom1 sets the page size.
            queryForm.Form.Ok += (sender1, e1) =>
            {
                queryParams.Clear();
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                Form.bbsList.PageSize = queryParams.GetValue<int>("Custom1") ;
                // TypeId 0 and page index 0 restart paging at the first page of the search result.
                Form.bbsList.TypeId = 0;
                Form.bbsList.PageIndex = 0;
                Form.bbsList.TypeName = "搜索结果";
                queryParams["TypeId"] = queryParams["LMode"];
                queryParams["Level"] = queryParams["CMode"];
                queryParams["KeyWord"] = queryParams["Summary"];


                LoadBBSListData(Form.bbsList, queryParams);
                IsFirstPage = false;
            };
        }

        public void DoBackListClick(object sender, EventArgs e)
        {
            // On the category listing, back closes this page, refreshes any open announcement list
            // form and shows the main list page.
            if (IsFirstPage)
            {
                Form.Close();
                foreach (Form f in PageManager.MDIForms)
                    if (f is AnnouncementListForm)
                        (f.Action as AnnouncementListAction).DoRefreshClick(null, null);
                PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementList.gaml", "IndustryTrade"));
            }
            else
            {
                // After a search, back restores the category-only query with page size 10 from
                // page 0.
                Form.bbsList.TypeName = typename;
                queryParams.Clear();
                queryParams["TypeId"] = typeid;
                Form.bbsList.PageSize = 10;
                Form.bbsList.PageIndex = 0;

                LoadBBSListData(Form.bbsList, queryParams);
                IsFirstPage = true;
            }
        }

        /// <summary>
        /// Reloads the current page with the current criteria.
        /// </summary>
        public void DoRefreshClick(object sender, EventArgs e)

        {
            LoadBBSListData(Form.bbsList, queryParams);
        }


        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }


        /// <summary>
        /// Ignores events that do not come from a BBSPanel and blank keywords. Otherwise it
        /// searches the keyword within this category from page 0.
        /// </summary>
        internal void DoKeyWordSearchClick(object sender, EventArgs e)
        {
            BBSPanel bbsPanel = sender as BBSPanel;
            if (bbsPanel == null) return;
            if (string.IsNullOrWhiteSpace(bbsPanel.KeyWord)) return;
            queryParams.Clear();
            queryParams["TypeId"] = typeid;
            queryParams["KeyWord"] = bbsPanel.KeyWord;
            Form.bbsList.TypeName = "搜索结果";
            Form.bbsList.PageSize = 10;
            Form.bbsList.PageIndex = 0;
            LoadBBSListData(Form.bbsList, queryParams);
            IsFirstPage = false;
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        protected IHashObject queryParams = new HashObject();
        /// <summary>
        /// Holds the dialog-side form of the criteria; SetBasicParams fills it.
        /// </summary>
        protected TBasicParams basicParams = new TBasicParams();

        public AnnouncementTypeListAction(AnnouncementTypeListForm form)
            : base(form)
        {

        }

        public AnnouncementTypeListAction()
            : base()
        {
        }

        protected override AnnouncementTypeListForm CreateForm()
        {
            return GamlReader.LoadForm<AnnouncementTypeListForm>("WorkTable/BusinessManage/Announcement/AnnouncementTypeList.gaml");
        }
    }
}
