/*
 * Shared base for the stock summary report screens. There is an amount mode (cMode "1") and a
 * quantity-only mode, and each is shown either grouped or flat according to the IsGroup page
 * parameter. DoLoading binds the grid and filter drop-down and picks the grid configuration.
 * Initialize then sets the base report field names and calls GetTitle, which sets the title, print
 * name and filter state. Re-running a query, changing the filter, double-clicking a row or
 * choosing the list view each re-read the query parameters, then either refresh the grid pager or
 * open another page with a cloned parameter set.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Net;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 库存汇总表Action
    /// </summary>
    public abstract class StockGatherBaseAction<TForm, TService> : GatherReportParentAction<TForm, TService>, IPrintSetReportName
        where TForm : Form
        where TService : StockGatherBaseServiceProxy
    {
        /// <summary>
        /// 主表
        /// </summary>
        protected Galbenia.Windows.Controls.XWGrid grid1;
        /// <summary>
        /// 不包括未审核过滤器
        /// </summary>
        protected Galbenia.Windows.Controls.DropDownEdit ddlselection;

        #region 构造函数


        public StockGatherBaseAction()
        {
        }

        public StockGatherBaseAction(TForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Relies on DoLoading having already assigned ddlselection, because both the SelectedIndex
        /// line and GetTitle dereference it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // These names point the base report at product-type rows; sonnumname is read on row
            // double-click to choose between drilling down and opening detail.
            typeidFieldName = "ptypeid";
            parIdName = "PTypeId";
            sonnumname = "ptypeid_psonnum";
            isshowAllType = false;
            isListUnshowQuery = true;
            isHidenDropDownList = true;

            // Index 1 is the option GetTitle's comment describes as excluding unaudited bills; for
            // grouped views GetTitle then overwrites it from the Filter parameter.
            ddlselection.SelectedIndex = 1;
            GetTitle(PageParams.Clone().GetValue<bool>("IsGroup"));
        }

        #endregion

        #region 窗体事件

        internal void DoLoading(object sender, System.EventArgs e)
        {
            // Both controls are looked up by name in the loaded form, and later handlers use these
            // fields without a null check, apart from GetList's grid check.
            grid1 = Form.FindControl<XWGrid>("grid");

            ddlselection = Form.FindControl<DropDownEdit>("ddlselection");

            grid1.ConfigID = GetFunctionNo(PageParams.GetValue<string>("cMode"));
        }

        /// <summary>
        /// Picks the grid config ID from a two-by-two table: IsGroup selects the pair, and cmode
        /// "1" selects L while any other value selects N. For example, IsGroup true with cmode "2"
        /// gives 1821021.
        /// </summary>
        private int GetFunctionNo(string cmode)
        {
            HashObject hash = new HashObject();
            if (PageParams.Clone().GetValue<bool>("IsGroup"))
            {
                hash["L"] = 1709011;
                hash["N"] = 1821021;
            }
            else
            {
                hash["L"] = 1709031;
                hash["N"] = 1821041;
            }
            return hash.GetValue<int>(cmode == "1" ? "L" : "N", 0);
        }

        #endregion

        private void Test_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            DebugUtils.TraceDump(e.Delta);
        }

        /// <summary>
        /// 获取窗体title
        /// </summary>
        /// <param name="isgroup"></param>
        private void GetTitle(bool isgroup)
        {
            CMReportAction printAction = Form.FindControl<CMReportAction>("printAction");
            Galbenia.Windows.Controls.Label lbltitle = Form.FindControl<Galbenia.Windows.Controls.Label>("lbltitle");

            string cMode = queryParams.GetValue<string>("cMode");
            int LMode = queryParams.GetValue<int>("LMode");
            // The same string goes to the window title, the print report name and the on-page
            // label, so all three stay in step. Mode "1" gives the stock summary names and any
            // other mode gives the quantity summary names, with the list form when grouped.
            if (cMode == "1")
            {
                if (isgroup)
                {
                    Form.Title = printAction.CMReportName = lbltitle.Text = "库存汇总表列表";
                }
                else
                {
                    Form.Title = printAction.CMReportName = lbltitle.Text = "库存汇总表";
                }
            }
            else
            {
                if (isgroup)
                {
                    Form.Title = printAction.CMReportName = lbltitle.Text = "库存数量汇总表列表";
                }
                else
                {
                    Form.Title = printAction.CMReportName = lbltitle.Text = "库存数量汇总表";
                }
            }

            // Grouped views take the filter that GetList passed as the Filter parameter, and
            // CheckButtonEnable then disables the drop-down so that value stays fixed.
            if (isgroup)
            {
                ddlselection.SelectedIndex = queryParams.GetValue<int>("Filter");//1 不包括未审核的
            }
            CheckButtonEnable(isgroup);
        }

        /// <summary>
        /// 检查按钮可用性
        /// </summary>
        /// <param name="isgroup"></param>
        private void CheckButtonEnable(bool isgroup)
        {
            SetListViewVisible(!isgroup);
            ddlselection.IsEnabled = !isgroup;
        }

        /// <summary>
        /// After a new query condition, the title and filter state are recomputed before the grid
        /// reloads.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            GetTitle(PageParams.Clone().GetValue<bool>("IsGroup"));
            RefreshGridData();
        }

        /// <summary>
        /// 按列表查看
        /// </summary>
        internal void btnListViewClick(object sender, System.EventArgs e)
        {
            GetList();
        }

        /// <summary>
        /// Called by the print action to get its report name. GetTitle runs first so Form.Title is
        /// current. On the non-Carpa path, only the two titles carrying the unaudited-bills suffix
        /// are renamed to the plain quantity summary name; any other name stays as GetTitle set it.
        /// </summary>
        public void SetReportName(CMReportAction action)
        {
            GetTitle(PageParams.Clone().GetValue<bool>("IsGroup"));
            if (action.IsUsingCarpaReport)
                action.CMReportName = Form.Title;
            else
            {
                if (Form.Title == "库存数量汇总表列表(包括未审核单据)" || Form.Title == "库存数量汇总表(包括未审核单据)")
                {
                    action.CMReportName = "库存数量汇总表";
                }
            }
        }

        /// <summary>
        /// 按列表查询
        /// </summary>
        private void GetList()
        {
            // Does nothing until DoLoading has bound the grid, and only grouped views offer the
            // list choice.
            if (grid1 == null) return;
            if (isGroup)
            {
                // The box offers the whole list (index 0) or a partial list (index 1); the Ok
                // handler below runs once that dialog is confirmed.
                var queryForm = new CommonClient.CommonBox.MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
                queryForm.ExecuteModal();
                queryForm.Form.Ok += delegate(object senderOk, System.ComponentModel.CancelEventArgs eOk)
                {
                    int index = queryForm.Form.PageParams.GetValue<int>("result");
                    IHashObject hashItem = new HashObject();
                    // With no selected row, a psonnum of -1 is stored so that the partial-list
                    // check below fails.
                    if (grid.SelectedRowData == null)
                        hashItem["ptypeid_psonnum"] = -1;
                    else
                        hashItem = grid.SelectedRowData;

                    IHashObject options2 = queryParams.Clone();
                    options2["IsGroup"] = true;
                    if (index == 1)
                    {
                        // A partial list needs a row whose child count is above zero; its ptypeid
                        // limits the new page. A row with 0 shows the message and opens nothing.
                        if (hashItem.GetValue<int>("ptypeid_psonnum") > 0)
                        {
                            options2["PTypeId"] = hashItem.GetValue<string>("ptypeid");
                        }
                        else
                        {
                            MessageBox.Show("只能对一类存货进行部分列表。");
                            return;
                        }
                    }
                    else
                        options2["PTypeId"] = "00000";
                    // The current filter travels in the new page's parameters as Filter, the key
                    // GetTitle reads for grouped views.
                    options2["Filter"] = ddlselection.SelectedIndex;
                    bool CalcCost = false;
                    // Cost calculation is requested only in amount mode.
                    if (queryParams.GetValue<string>("cMode") == "1") CalcCost = true;

                    MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/StockGather.gaml", "IndustryTrade"), options2, CalcCost);
                };
            }
        }

        protected void ShowDetailAction()
        {
            CallPage();
        }

        /// <summary>
        /// Builds detail query parameters for the selected grid row, which must exist because
        /// SelectedRowData is dereferenced directly.
        /// </summary>
        private IHashObject CallPage()
        {
            IHashObject obj = queryParams.Clone();
            TBasicParams bsp = new TBasicParams();
            string pturl = grid1.SelectedRowData.GetValue<string>("ptypeid");
            bsp.SetDetailData(obj);
            // If the begin date is later than the end date, the end date is moved up to the begin
            // date and its label updated, so the range is never inverted.
            if (Convert.ToDateTime(bsp.BeginDate) > Convert.ToDateTime(bsp.EndDate))
            {
                bsp.EndDate = bsp.BeginDate;
                SetLabelQueryEndDate(bsp, bsp.EndDate);
            }
            // The selected row's ptypeid and full name become both a visible query label and the
            // PTypeId of the detail parameters.
            SetLabelQuery(bsp, BasicType.PTYPE, pturl, grid1.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            bsp.QueryParamStr = CommonFunc.GetQueryCond(bsp.queryFields);
            bsp.PTypeId = pturl;
            return bsp.ToHash();
        }

        internal void DoDDLOnChange(object sender, System.EventArgs e)
        {
            // The filter is stored in queryParams before the pager reloads with them, so later
            // queries and GetList see the same value.
            queryParams["Filter"] = ddlselection.SelectedIndex;
            grid1.Pager.Refresh(queryParams);
        }

        internal void DoOnRowDblClick(object sender, System.EventArgs e)
        {
            IHashObject record = grid1.SelectedRowData;
            // Rows whose child count is above zero drill down a level; other rows open the detail
            // view.
            if (record.GetValue<int>(sonnumname) > 0)
                DoRowDblClick(sender, e);
            else
                DoBtnDetailClick(sender, e);
        }

        internal override void BtnCloseClick(object sender, System.EventArgs e)
        {
            TForm a = Form;
            a.Close();
        }
    }
}
