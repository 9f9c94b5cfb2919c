/*
 * Drives a goods stock balance report, a grid of goods types keyed by ptypeid that shows quantity,
 * price and amount. Level-by-level drilling is handled by GatherReportParentAction, using the
 * field names this class configures. PTypeId defaults to "00000", and QueryAll records whether the
 * query sits at that root id. QueryAll gates drilling into a row, the previous-level button and
 * the stock list button. Each row button first skips empty or grouping-summary rows. It then
 * copies queryParams, adds the selected ptypeid and opens another report page. CallPage and
 * GetDetailBeginDate build the date range and caption labels that the detail pages receive.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient;
using CommonClient.CommonBox;
using CommonClient.Report;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.StockManage.Report
{
    public class GoodsStocksBalanceAction : GatherReportParentAction<GoodsStocksBalanceForm, GoodsStocksBalanceServiceProxy>
    {
        // QueryAll控制预下级是否可用，及是否可查看下级部门等，
        // _QueryAll意义是否为TypeId=‘00000’,由于TypeId=‘0‘被系统当做回复总类，无法满足勾选按钮，所以改用QueryAll控制相关按钮
        bool _QueryAll;
        bool QueryAll { get { return _QueryAll; } set { _QueryAll = value; } }

        public GoodsStocksBalanceAction(GoodsStocksBalanceForm form)
            : base(form)
        {
        }

        public GoodsStocksBalanceAction()
        {
        }

        protected override GoodsStocksBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStocksBalanceForm>("StockManage/Report/GoodsStocksBalance.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            needBackToList = false;
            // These are the price and amount columns handed to the parent report as needStartCol.
            needStartCol = new List<string>() { "costprice", "costprice1", "costprice2", "total", "retailprice", "retailtotal" };

            // The type id column, the query key for the parent id and the child-count column are
            // what DoRowDblClick and the parent use to move between levels.
            typeidFieldName = "ptypeid";
            parIdName = "PTypeId";
            sonnumname = "ptypeid_psonnum";

            queryParams[parIdName] = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName)) ? "00000" : queryParams.GetValue<string>(parIdName);//权限部门加载时有时会出现parId为空的情况
            // The "00000" default in GetValue also covers a missing key, so a query with no
            // PTypeId counts as QueryAll.
            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            Form.btnStocklist.IsEnabled = QueryAll;
        }
     
        #region 设置Caption及查询条件默认选中

        protected override void InitDefaultShowCaptions()
        {
            // Columns shown by default are quantity, the price column named by ServerContext
            // PriceName, and amount, plus the ptypeid base-info field.
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add(ServerContext["PriceName"] as string);
            defaultShowCaptions.Add("金额");
            defaultShowBaseInfoFields.Add("ptypeid");
        }
   
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
        }
      
        internal void DoLoading(object sender, EventArgs e)
        {
            // IsGroup chooses between two grid configuration ids; btnStockListClick opens this
            // page with IsGroup set to true.
            if (PageParams.GetValue<bool>("IsGroup"))
            {
                Form.grid.ConfigID = 21057001;
            }
            else
            {
                Form.grid.ConfigID = 21057002;
            }
        }
        #endregion





        #region 查询条件

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.GoodsStocksBalanceCondition();
        }


        protected override void AfterQueryConditonClick()
        {
            // The same root default and QueryAll check as in Initialize are repeated here. They
            // must run before base.AfterQueryConditonClick so the parent sees the corrected
            // PTypeId and the QueryAll flag in queryParams.
            queryParams[parIdName] = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName)) ? "00000" : queryParams.GetValue<string>(parIdName);//权限部门加载时有时会出现parId为空的情况
            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            queryParams["QueryAll"] = QueryAll;// 控制单位明细列表，查看明细账的总数与表格行的顺序一致
            base.AfterQueryConditonClick();
        }

        protected override void BeforeQueryFormOk()
        {
            // When the service reports no inventory accounting, the KTypeId condition is reset to
            // "00000" before the query runs.
            if (!Service.GetInventoryAccounting())
            {
               queryParams["KTypeId"] = "00000";
            }
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // A goods name is looked up only for a specific type id; for an empty id or "00000"
            // the label text stays empty. The rebuilt QueryParamStr is stored in queryParams
            // before the base class displays it.
            string typeId = queryParams.GetValue<string>("PTypeId");
            string text = "";
            if (!string.IsNullOrEmpty(typeId) && !typeId.Equals("00000"))
                text = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId"));
            SetLabelQuery(basicParams, BasicType.GoodsName, typeId, text, "存    货");
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            queryParams["QueryParamStr"] = basicParams.QueryParamStr;
            SetBasicParams();
            base.ShowQueryParamStr(basicParams.QueryParamStr);
        }

        #endregion

        protected override void BeforeResfreshClick()
        {
            DoBeforeResfreshClick();
        }
        #region 列表


        #region 列表查看部分列表或所有列表
        /// <summary>
        /// The dialog offers the whole list (result 0) or a partial list (result 1). The partial
        /// list is accepted only when the selected row has children (sonnum greater than 0), and
        /// then starts from that row's ptypeid. Either choice opens a new grouped instance of this
        /// same page with lMode 0.
        /// </summary>
        internal void btnStockListClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData))//如果是记录分组求和行，不做相应
                return;

            string name = "部分列表";
            int sonnum = Form.grid.SelectedRowData.GetValue<int>("ptypeid_psonnum");
            MultiRadioBoxAction queryForm = new MultiRadioBoxAction(new string[] { "全部列表", name });
            queryForm.PageParams["title"] = "请选择盘点方式";
            queryForm.ExecuteModal();
            // typeid starts at the root "00000", so choosing the whole list opens the page at the
            // top level; both values are captured by the Ok handler.
            string typeid="00000", fullname="";
            queryForm.Form.Ok += (senderOk, eOk) =>
                                {
                                    int result = queryForm.Form.PageParams.GetValue<int>("result");
                                    if (result ==1)
                                    {
                                        if (sonnum <= 0)
                                        {
                                            Galbenia.Windows.Common.MessageBox.Show("只能对一类存货进行部分列表。");
                                            return;
                                        }
                                        else
                                        {
                                            typeid = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                                            fullname = Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname");
                                        }
                                        
                                    }
                                    IHashObject Data = this.queryParams.Clone();
                                    Data["PTypeId"] = typeid;
                                    Data["lMode"] = 0;
                                    Data["IsGroup"] = true;
                                    MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/GoodsStocksBalance.gaml", "IndustryTrade"), Data, true);
                                };
        }
        #endregion
        #region 列表查看调配情况
        internal void btnStockDistributingClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData))//如果是记录分组求和行，不做相应
                return;

            IHashObject Data = this.queryParams.Clone();
            // The distribution page opens modally with mode K, the whole selected row, the
            // cost-visibility flag from hidcostno and powerdetail, which defaults to an empty
            // string.
            Data["cMode"] = "K";
            Data["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            Data["IsViewCost"] = Form.hidcostno.Value;
            Data["Data"] = Form.grid.SelectedRowData;
            Data["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
            PageManager.ShowModal(string.Format("{0}/StockManage/Report/ProductDistribute.gaml", "IndustryTrade"), Data);
        }
        #endregion
        #region 列表查看账存辅计量单位明细
        internal void btnAssUnitDetailClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData))//如果是记录分组求和行，不做相应
                return;
            // Mode "6" sends CallStockListDetail to the auxiliary-unit quantity detail page.
            ReportQueryCondition qc = new ReportQueryCondition(GetParam());
            CallStockListDetail(qc.StockQtyDetailCondition("6"), "6");
        }
        /// <summary>
        /// The start date is the first day of the current period, taken from the service. The end
        /// date is OverDate, unless OverDate falls before that start, in which case both ends
        /// become the period start so the range is never inverted.
        /// </summary>
        private TBasicParams GetParam()
        {
            if (Form.grid.SelectedRowData == null)
                return new TBasicParams();
            string sDate = Service.CurrJxcPeriodToStartDate();
            TBasicParams Param = new TBasicParams();
            Param.PTypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            Param.KTypeId = queryParams.GetValue<string>("KTypeId");
            Param.EndDate = queryParams.GetValue<string>("OverDate");
            Param.Date = sDate;
            Param.BeginDate = sDate;
            if (Convert.ToDateTime(sDate) > queryParams.GetValue<DateTime>("OverDate"))
                Param.EndDate = sDate;
            return Param;
        }
        private void CallStockListDetail(Condition condition, string cmode)
        {
            if (Form.grid.SelectedRowData == null)
                return;
            // Mode "3" opens StockListDetail only after the asynchronous limit check 1709 returns,
            // taking powerdetail from its detailLimit. Other modes copy powerdetail from
            // queryParams and open StockAUnitQtyDetail straight away. Both paths set LMode 0.
            if (cmode == "3")
            {
                var param = CallPage();
                Service.HasLimit(1709, limit =>
                {
                    param["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                    param["cMode"] = cmode;
                    param["LMode"] = 0;
                    MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/StockListDetail.gaml", "IndustryTrade"), param, true);
                });

            }
            else
            {
                IHashObject param = CallPage();
                param["powerdetail"] = queryParams["powerdetail"];
                param["cMode"] = cmode;
                param["LMode"] = 0;
                MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/StockAUnitQtyDetail.gaml", "IndustryTrade"), param, true);
            }

        }
        /// <summary>
        /// When both account dates are present, the begin date comes from ServerContext sBeginDate
        /// and is pulled back to OverDate if it is later. Otherwise both dates become the current
        /// log-on date.
        /// </summary>
        private void GetDetailBeginDate(ref string sBeginDate, ref string sEndDate)
        {
            sBeginDate = ServerContext["sBeginDate"].ToString();//简易版(取会计期间)
            sEndDate = queryParams.GetValue<string>("OverDate");
            string accountbegindate = ServerContext["AccountBeginDate"].ToString();
            string accountenddate = ServerContext["AccountEndDate"].ToString();
            if (!string.IsNullOrEmpty(accountbegindate) && !string.IsNullOrEmpty(accountenddate))//标准版(取当前会计期间)
            {
                if (AppUtils.ToDateTime(sBeginDate) > AppUtils.ToDateTime(sEndDate))
                    sBeginDate = sEndDate;
            }
            else
            {
                sBeginDate = GlobalStaticParams.CurrLogOnDate;
                sEndDate = GlobalStaticParams.CurrLogOnDate;
            }
        }
        /// <summary>
        /// The caller must have checked that a row is selected, because SelectedRowData is
        /// dereferenced without a test. A new TBasicParams is filled from a clone of queryParams,
        /// and its caption labels are replaced with the detail range and the selected goods.
        /// </summary>
        private IHashObject CallPage()
        {
            IHashObject parm = this.queryParams.Clone();
            TBasicParams basicParams = new TBasicParams();
            var id = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            basicParams.SetDetailData(parm);
            RemoveQueryFieldByBasicTypeAndLabel(basicParams, BasicType.CommUnitText, "截止时间");//移除（报表上方）截止时间的相关条件
            string OverDate = "", BeginDate = "";
            GetDetailBeginDate(ref BeginDate, ref OverDate);
            SetLabelQueryBeginDate(basicParams, BeginDate);//报表上方起始日期显示库存期间的第一天
            SetLabelQueryEndDate(basicParams, OverDate);//报表上方结束日期显示所查的截至日期
            SetLabelQuery(basicParams, BasicType.GoodsName, id, Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            basicParams.PTypeId = id;
            basicParams.BeginDate = BeginDate;
            basicParams.EndDate = OverDate;
            // OverDate is blanked, so the range passed on is carried only by BeginDate and
            // EndDate.
            basicParams.OverDate = "";
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            return basicParams.ToHash();
        }
        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            // The detail ledger opens only for a real row, with the usage permission, and for a
            // type with no children. CheckError stops a row whose child count is greater than 0.
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData))//如果是记录分组求和行，不做相应
                return;
            GoodsStocksBalanceServiceProxy service = new GoodsStocksBalanceServiceProxy();
            if (!service.CheckFun())
                CommonFunc.ThrowErrorMsg("没有使用库存明细表的权限。");
            UIUtils.CheckError((Form.grid.SelectedRowData.GetValue<int>(sonnumname) > 0), "不能查看一类存货的明细账。");
            ReportQueryCondition qc = new ReportQueryCondition(GetParam());
            CallStockListDetail(qc.BuyStockDetailCondition(), "3");

        }
        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // The drop-down index is stored as filter, and the grid reloads with the same
            // queryParams.
            queryParams["filter"] = Form.ddlselection.SelectedIndex;
            Form.grid.Pager.Refresh(queryParams);
        }


        #endregion
        #region 按钮事件
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存余额表", false);
        }
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");
            // The level-caption stack is seeded with an empty entry, so the root level always has
            // a caption.
            if (selectedTypeIdTexts.Count == 0)
                selectedTypeIdTexts.Add("");
            IHashObject Data = (sender as XWGrid).SelectedRowData;
            if (Data != null)
            {
                // In the grouped view the current type id is left unchanged.
                if (GetListViewText() != "分组")//当前如果是表格分组则不赋值
                    this.CurTypeIdValue = Data[typeidFieldName].ToString();
                // When CheckSonnum accepts the row, it is entered as a new level by pushing its
                // caption, setting the parent id and refreshing. The previous-level button is
                // enabled only when the new parent id is not the root. Other rows open the detail
                // ledger instead.
                if (CheckSonnum(Data))
                {
                    // A query that did not start at the root cannot drill further, so rows that
                    // CheckSonnum accepts do nothing there.
                    if (!QueryAll) return;//当前是pretype

                    this.selectedTypeIdTexts.Add(this.typeidTextName.Trim() == "" ? "" : Data[this.typeidTextName].ToString());
                    this.CurTypeIdText = this.selectedTypeIdTexts[this.selectedTypeIdTexts.Count - 1].ToString();
                    this.queryParams[parIdName] = Data[typeidFieldName].ToString();
                    RefreshGridData();
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");
                }
                else
                {
                    DoBtnDetailClick(sender, e);
                }
            }
        }

        #endregion
        #endregion

        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
            //预下级可选
            this.Form.btnPreLevel.IsEnabled = this.Form.btnPreLevel.IsEnabled && QueryAll;
            this.Form.btnStocklist.IsEnabled = QueryAll;
        }
    }

}
