/*
 * Drives the inventory sale and giveaway summary report, which shows either grouped rows (Mode
 * "G") or a flat list (Mode "L"). State is kept in queryParams: fszPtype holds the product class
 * being shown and fszPtypeTmp the id to go back to. fiLevel counts drill-down depth.
 * Double-clicking a row with children goes down one level, and the up-level button removes the
 * last five characters of fszPtype. The list button switches between the two modes. After
 * summaries load, percentage totals are filled in and columns are limited according to server
 * permission flags.
 */
using System;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Report;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

namespace IndustryTradeClient.SaleManage.Report
{
    public class PtypeSaleGiveGatherAction : BaseReportAction<PtypeSaleGiveGatherForm, PtypeSaleGiveGatherServiceProxy>
    {
        /// <summary>
        /// Saves whether the up-level button was enabled before switching to list mode, so it can
        /// be restored when returning to group mode.
        /// </summary>
        private bool fbCanUse;
        /// <summary>
        /// Depth of drill-down. The up-level button is disabled when the user steps back from depth
        /// 1.
        /// </summary>
        private int fiLevel;

        public override void Initialize()
        {
            base.Initialize();
            fbCanUse = false;
            fiLevel = 0;
            this.Form.btnListView.IsEnabled = true;
            this.Form.btnPreLevel.IsEnabled = false;
            // Each call records a basic item's id, its looked-up full name and a label. The
            // recorded queryFields are then turned into the query text shown on the form.
            SetLabelQuery(basicParams, BasicType.bfPTypeId,
                queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            SetLabelQuery(basicParams, BasicType.bfETypeId,
                queryParams.GetValue<string>("ETypeId"), LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId")), "经 办 人");
            SetLabelQuery(basicParams, BasicType.bfCTypeId,
                queryParams.GetValue<string>("CTypeId"), LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
            SetLabelQuery(basicParams, BasicType.bfKTypeId,
                queryParams.GetValue<string>("KTypeId"), LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓   库");
            string lsDTypeKey = queryParams.GetValue<string>("DTypeId");
            SetLabelQuery(basicParams, BasicType.bfDTypeId,
                lsDTypeKey, LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", lsDTypeKey), "部    门");

            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
            SetAfterGetCondition();
        }

        #region 数据加载相关扩展
        //设置默认初始化显示的列
        protected override void InitDefaultShowCaptions()
        {
            //默认列
            defaultShowCaptions.Add("销售数量");
            defaultShowCaptions.Add("折后金额");
            defaultShowCaptions.Add("销项税额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("赠品数量");
            defaultShowCaptions.Add("赠品成本");
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        #endregion
        /// <summary>
        /// When CheckViewCost is false, amount, price, sale share and profit fields are limited.
        /// When CheckModifyTotal is false, cost and profit fields are limited. Several profit
        /// fields appear in both lists.
        /// </summary>
        private void SetLimit()
        {
            bool lbCost = Convert.ToBoolean(ServerContext["CheckViewCost"]);
            DynamicColumn lodc;
            if (!lbCost)
            {
                lodc = new DynamicColumn(grid, false);
                lodc.AddFieldLimit("total,alltotal,taxtotal,price,allprice");
                lodc.AddFieldLimit("givesaletotal,salepercent");
                lodc.AddFieldLimit("profit,allprofit,oneprofit,alloneprofit,profitpercent,profitlv");
            }

            bool lbMoneyLimit = Convert.ToBoolean(ServerContext["CheckModifyTotal"]);
            if (!lbMoneyLimit)
            {
                lodc = new DynamicColumn(grid, false);
                lodc.AddFieldLimit("costtotal,givecosttotal,profit,allprofit,oneprofit");
                lodc.AddFieldLimit("alloneprofit,onecosttotal,profitpercent,profitlv");
            }
        }

        /// <summary>
        /// Runs after grid summaries load. It sets the profit rate, sets the profitpercent and
        /// salepercent summaries to 100 when the matching total is positive and 0 otherwise, and
        /// then applies the column limits.
        /// </summary>
        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            Computeprofitlv(sender);
            decimal lfAllProfit =GetSummaryValue("allprofit");

            // For example, an allprofit summary of 350 gives 100, while 0 or -20 gives 0.
            decimal lfProfit = Convert.ToDecimal((lfAllProfit > 0) ? 100 : 0);
            (sender as XWGrid).Columns["profitpercent"].SummaryValue = lfProfit;

            decimal lfAllTotal =  GetSummaryValue("total");
            decimal lfTotal = Convert.ToDecimal((lfAllTotal > 0) ? 100 : 0);

            (sender as XWGrid).Columns["salepercent"].SummaryValue = lfTotal;
            SetLimit();

        }

        /// <summary>
        /// Runs only when profitlv is a summed column. The rate is allprofit*100/total rounded to 2
        /// places, so allprofit 123.4 and total 1000 give 12.34. A zero total gives 0.
        /// </summary>
        private void Computeprofitlv(object sender)
        {
            if (!CheckColumnSum("profitlv"))
                return;

            decimal lfAllProfit = GetSummaryValue("allprofit");
            decimal lfAllTotal =  GetSummaryValue("total");
            decimal lfProfilv = decimal.Round(lfAllTotal == 0 ? 0 : lfAllProfit * 100 / lfAllTotal, 2);
            (sender as XWGrid).Columns["profitlv"].SummaryValue = lfProfilv;
        }

        /// <summary>
        /// Both modes reset the level and disable the up-level button. Only group mode enables the
        /// list button.
        /// </summary>
        public void SetAfterGetCondition()
        {
            if (queryParams.GetValue<string>("Mode") == "G")
            {
                fiLevel = 0;
                fbCanUse = false;
                this.Form.btnListView.IsEnabled = true;
                this.Form.btnPreLevel.IsEnabled = false;
                SetListBtn();
            }
            else
            {
                fiLevel = 0;
                fbCanUse = false;
                this.Form.btnListView.IsEnabled = false;
                this.Form.btnPreLevel.IsEnabled = false;
                SetListBtn();
            }
        }

        /// <summary>
        /// The label names the mode the button switches to: "列表" (list) in group mode, "分组" (group)
        /// in list mode.
        /// </summary>
        private void SetListBtn()
        {
            if (queryParams.GetValue<string>("Mode") == "G")
                this.Form.btnListView.Text = "列表";
            else
                this.Form.btnListView.Text = "分组";
        }

        /// <summary>
        /// A row whose product has children gets an asterisk after its row number, so "3" becomes
        /// "3*".
        /// </summary>
        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            if (grid == null)
                return;

            if (e.RowData != null && CheckSonnum(e.RowData))
            {
                e.RowNo = string.Format("{0}*", e.RowNo);
            }
        }

        protected bool CheckSonnum(Carpa.Collections.IHashObject row)
        {
            // A null row or a missing ptypeid_psonnum key counts as having no children.
            return row != null && row.ContainsKey("ptypeid_psonnum") && AppUtils.ToInt32(row.GetValue<int>("ptypeid_psonnum")) > 0;
        }

        #region 工具栏按钮事件处理
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.PtypeSaleGiveGatherCondition();
        }

        /// <summary>
        /// An empty selection or "00000" is treated as the root, so the report opens grouped from
        /// the root. Any other product opens as a list. Data is refreshed before
        /// SetAfterGetCondition resets the buttons.
        /// </summary>
        protected override void  AfterQueryConditonClick()
        {
            queryParams["fszPtype"] = queryParams.GetValue<string>("PTypeId");
            if (queryParams.GetValue<string>("fszPtype") == "00000" || queryParams.GetValue<string>("fszPtype") == "")
            {
                queryParams["Mode"] = "G";
                queryParams["fszPtype"] = "00000";
                queryParams["PTypeId"] = "00000";
            }
            else queryParams["Mode"] = "L";
            RefreshGridData();
            SetAfterGetCondition();
        }

        /// <summary>
        /// In group mode, a radio box asks whether to list everything or only the selected class.
        /// In list mode, fszPtype is restored from fszPtypeTmp and the report returns to group
        /// mode.
        /// </summary>
        internal void BtnListClick(object sender, EventArgs e)
        {
            if (queryParams.GetValue<string>("Mode") == "G")
            {
                fbCanUse = this.Form.btnPreLevel.IsEnabled;
                var queryForm = new CommonClient.CommonBox.MultiRadioBoxAction( new string[] { "全部列表", "部分列表" });
                
                queryForm.ExecuteModal();
                queryForm.Form.Ok += (senderOk, eOk) =>
                {
                    int liResult = queryForm.Form.PageParams.GetValue<int>("result"); 
                    // Choice 0 lists from the root and saves the current class id so group mode
                    // can return to it.
                    if (liResult == 0)
                    {
                        queryParams["fszPtypeTmp"] = queryParams.GetValue<string>("fszPtype");
                        queryParams["fszPtype"] = "00000";  
                    }
                    else if (liResult == 1)
                    {
                        // Choice 1 needs a selected row that has children. Otherwise a message is
                        // shown and the report stays in group mode.
                        IHashObject lhashRow = grid.SelectedRowData;
                        if (lhashRow == null)
                        {
                            MessageBox.Show("请选择一类进行列表。");
                            return;
                        }
                        if (!CheckSonnum(lhashRow))
                        {
                            MessageBox.Show("请选择一类进行列表。");
                            return;
                        }
                        queryParams["fszPtypeTmp"] = queryParams.GetValue<string>("fszPtype");
                        queryParams["fszPtype"] = lhashRow.GetValue<string>("ptypeid");
                    }
                    else
                        return;
                    queryParams["Mode"] = "L";
                    SetListBtn();
                    RefreshGridData();
                    // Up-level stays off in list mode. Its earlier state is kept in fbCanUse and
                    // restored when switching back.
                    this.Form.btnPreLevel.IsEnabled = false;
                };
            }
            else
            {
                queryParams["fszPtype"] = queryParams["fszPtypeTmp"];
                queryParams["Mode"] = "G";
                SetListBtn();
                RefreshGridData();
                this.Form.btnPreLevel.IsEnabled = fbCanUse;
            }

        }

        /// <summary>
        /// Only rows with children can be drilled into. The return id is taken from PTypeId,
        /// fszPtype moves to the row's ptypeid, and the level goes up by one.
        /// </summary>
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            IHashObject lhashRow = grid.SelectedRowData;
            if (lhashRow == null)
                return;

            if (!CheckSonnum(lhashRow))
                return;
            queryParams["fszPtypeTmp"] = queryParams["PTypeId"];
            queryParams["fszPtype"] = lhashRow.GetValue<string>("ptypeid");
            fiLevel = fiLevel + 1;
            this.Form.btnPreLevel.IsEnabled = true;
            RefreshGridData();
        }

        internal void BtnUpLevel(object sender, EventArgs e)
        {
             // The button is disabled before the decrement, so stepping back from level 1 to 0
             // turns it off.
             if (fiLevel == 1)
                this.Form.btnPreLevel.IsEnabled = false;
            fiLevel = fiLevel - 1;
            // Removes the last five characters to reach the parent class id, so "0000100002"
            // becomes "00001". fszPtype must be at least five characters long.
            queryParams["fszPtype"] = queryParams.GetValue<string>("fszPtype").ToString().Substring(0, queryParams.GetValue<string>("fszPtype").ToString().Length - 5);

            // When nothing is left, the id falls back to the root "00000".
            if (queryParams.GetValue<string>("fszPtype").Length == 0)
                queryParams["fszPtype"] = "00000";
            RefreshGridData();
        }

        /// <summary>
        /// Does nothing when no row is selected, the row's ptypeid is empty, or the row is a
        /// grouping summary row. Otherwise it checks right 2211, and the callback either raises the
        /// no-permission error or opens the sale detail page.
        /// </summary>
        internal void BtnDetailClick(object sender, EventArgs e)
        {
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid,grid.SelectedRowData))
                return;

            Service.CheckRights(2211, (data) =>
                                          {
                                              Galbenia.Windows.Common.UIUtils.CheckError(!data.GetValue<bool>("Limit"), string.Format("没有使用{0}的权限。", "销售明细表"));
                                              if (grid.SelectedRowData == null)
                                                  return;
                                              IHashObject lhashTBasicParams = new Carpa.Collections.HashObject();
                                              lhashTBasicParams = CallPage();
                                              // Fixed mode values and the permission detail string
                                              // are added to the parameters built by CallPage
                                              // before the page opens.
                                              lhashTBasicParams["lMode"] = 0;
                                              lhashTBasicParams["cMode"] = "P";
                                              lhashTBasicParams["Custom1"] = 4;
                                              lhashTBasicParams["powerdetail"] = data.GetValue<string>("LimitDetail");

                                              MenuFunc.ShowPage(
                                                  string.Format("{0}/SaleManage/Report/{1}", "IndustryTrade",
                                                                "PTypeSaleDetail.gaml"), lhashTBasicParams, true);
                                          });
        }

        /// <summary>
        /// Copies the current query parameters and replaces the product filter with the selected
        /// row's item. PTypeId is held at "00000" while the label and query text are built, then
        /// set to the selected id before the hash is returned.
        /// </summary>
        private IHashObject CallPage()
        {
            TBasicParams lsDestBaisc = new TBasicParams();
            string sPTypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            IHashObject lSrchash = queryParams;
            lsDestBaisc.SetDetailData(lSrchash);
            RemoveQueryFieldByBasicType(lsDestBaisc, BasicType.bfPTypeId);
            lsDestBaisc.PTypeId = "00000";
            SetLabelQuery(lsDestBaisc, BasicType.bfPTypeId,
                sPTypeId, Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            lsDestBaisc.QueryParamStr = CommonFunc.GetQueryCond(lsDestBaisc.queryFields);
            lsDestBaisc.PTypeId = sPTypeId;
            return lsDestBaisc.ToHash();
        }

        internal void BtnHClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/存货赠品销售汇总表",false);
        }
        #endregion

        public PtypeSaleGiveGatherAction(PtypeSaleGiveGatherForm form)
            : base(form)
        {
        }

        public PtypeSaleGiveGatherAction()
        {
        }

        /// <summary>
        /// The form is loaded from its gaml file when the action is created without one.
        /// </summary>
        protected override PtypeSaleGiveGatherForm CreateForm()
        {
            return GamlReader.LoadForm<PtypeSaleGiveGatherForm>("SaleManage/Report/PtypeSaleGiveGather.gaml");
        }
    }
}
