/*
 * Shows a sales gross-profit summary grouped by one of three dimensions (customer, stock item or
 * staff), selected by the mode code B, P or E. Form_OnLoading reads cMode from the page
 * parameters, picks the grid configuration and rebinds the first column. Initialize then derives
 * the id names, title and name field from mode and from the selected index kept in queryParams.
 * Changing the drop-down writes the new index and mode into queryParams and reloads the form, so
 * the parallel arrays below must follow the drop-down's item order. The detail button asks the
 * service for a right and opens the detail report for the selected row.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Carpa.Net;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;
using CommonServer.Report.Proxy;
using CommonClient.Report;
using Carpa.Collections;

namespace IndustryTradeClient.SaleManage.Report
{
    public class ShowSaleMaoLihzAction : GatherReportParentAction<ShowSaleMaoLihzForm, ShowSaleMaoLihzServiceProxy>
    {
        public ShowSaleMaoLihzAction(ShowSaleMaoLihzForm form)
            : base(form)
        {
        }

        public ShowSaleMaoLihzAction()
        {
        }

        /// <summary>
        /// Holds "B", "P" or "E", taken from the cMode page parameter. Any other value, null
        /// included, takes the E branch of the ternaries below.
        /// </summary>
        private string mode;
        /// <summary>
        /// These four arrays are indexed by ddlModes.SelectedIndex: 0 is customer (B), 1 is stock
        /// item (P), 2 is staff (E).
        /// </summary>
        private string[] modes = { "B", "P", "E" };
        private string[] modenames = { "客户", "存货", "职员" };
        private string[] childConNames = { "客    户：", "存    货：", "经 办 人：" };
        private string[] typeidTextNames = { "bctypeid_bcbfullname", "ptypeid_pfullname", "etypeid_efullname" };

        public override void Initialize()
        {
            // Both flags are set before base.Initialize so they are already in place when it runs.
            isShowListView = false;
            isshowAllType = false;
            base.Initialize();

            // Depends on mode already set by Form_OnLoading. For example, mode "P" gives PTypeId
            // and ptypeid, "B" gives BTypeId and bctypeid, and anything else gives the E names.
            this.parIdName = mode == "P" ? "PTypeId" : (mode == "B" ? "BTypeId" : "ETypeId");
            this.typeidFieldName = mode == "P" ? "ptypeid" : (mode == "B" ? "bctypeid" : "etypeid");
            this.sonnumname = "sonnum";
            // The index stored by ddlModesOnChange survives the reload. Index 1, for example, puts
            // 存货 into the title and selects ptypeid_pfullname as the name field.
            Form.ddlModes.SelectedIndex = queryParams.GetValue<int>("selectedIndex");
            Form.Title = Form.lbTitle.Text = Form.printAction.CMReportName = string.Format("销售毛利汇总表({0})", modenames[Form.ddlModes.SelectedIndex]);
            typeidTextName = typeidTextNames[Form.ddlModes.SelectedIndex];

            //初始化类型字段列名
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
        }

        /// <summary>
        /// Defaults: sales income, sales cost, gross profit and gross margin (%) columns, plus all
        /// three base-info fields so any mode has its type column.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("销售收入");
            defaultShowCaptions.Add("销售成本");
            defaultShowCaptions.Add("销售毛利");
            defaultShowCaptions.Add("销售毛利率(%)");

            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("bctypeid");
            defaultShowBaseInfoFields.Add("etypeid");
        }

        /// <summary>
        /// Uses StockDlyCondition from the shared condition object.
        /// </summary>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockDlyCondition();
        }

        #region Form
        internal void Form_OnLoading(object sender, EventArgs e)
        {
            // Maps B to 1, P to 2 and E to 3; an unknown mode falls back to 1. The grid
            // configuration is 17070 plus that number, so mode "P" gives 17072. This local modes
            // shadows the modes field.
            IHashObject modes = new HashObject();
            modes["B"] = 1;
            modes["P"] = 2;
            modes["E"] = 3;
            mode = PageParams.GetValue<string>("cMode");
            Form.grid.ConfigID = 17070 + modes.GetValue<int>(mode, 1);

            // The first column is rebound to the current dimension's base-info type, id field and
            // code/name display fields.
            XWBaseInfoColumn col = Form.grid.Columns[0] as XWBaseInfoColumn;
            col.TypeName = mode == "P" ? "ptype" : (mode == "B" ? "bctype" : "employee");
            col.DataField = mode == "P" ? "ptypeid" : (mode == "B" ? "bctypeid" : "etypeid");
            col.DisplayFields = mode == "P" ? "pusercode,pfullname" : (mode == "B" ? "bcbusercode,bcbfullname" : "eusercode,efullname");

            // Column 5 is hidden in stock-item mode and shown for customer and staff.
            XWNumberColumn col2 = Form.grid.Columns[5] as XWNumberColumn;
            col2.IsVisible = mode == "P" ? false : true;
        }
        #endregion

        #region 事件
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // Everything below runs inside the callback, with data holding the service's answer
            // for right 1708.
            Service.GetDetailRight(1708, data =>
            {
                // type is the id field of the current dimension and is used to check that the
                // selected row has an id.
                string type = "";
                if (this.modes[Form.ddlModes.SelectedIndex] == "P")
                    type = "ptypeid";
                else if (this.modes[Form.ddlModes.SelectedIndex] == "B")
                    type = "bctypeid";
                else if (this.modes[Form.ddlModes.SelectedIndex] == "E")
                    type = "etypeid";
                // Does nothing when no row is selected or the row has no id for the current
                // dimension.
                if (grid.SelectedRowData == null ||
                    string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(type)))
                {
                    return;
                }

                // Grouping summary rows have no single id to drill into and are ignored.
                if (CheckSelectRowDataIsGroupingSummaryRow(this.grid, grid.SelectedRowData))
                    return;

                // data's Limit flag decides access. When Limit is false, CheckError receives true
                // along with the no-right message for the gross-profit detail report.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"),
                    "没有使用销售毛利明细表的权限。");

                // Only the active dimension carries the selected row's id; the other two get
                // "00000". Stock, begin date and end date come from the current query parameters.
                ReportQueryCondition basiccondition = new ReportQueryCondition(new TBasicParams
                {
                    PTypeId = this.modes[Form.ddlModes.SelectedIndex] == "P"
                                                      ? Form.grid.SelectedRowData.GetValue<string>("ptypeid") : "00000",
                    CTypeId = this.modes[Form.ddlModes.SelectedIndex] == "B"
                                                       ? Form.grid.SelectedRowData.GetValue<string>("bctypeid") : "00000",
                    ETypeId = this.modes[Form.ddlModes.SelectedIndex] == "E"
                                                       ? Form.grid.SelectedRowData.GetValue<string>("etypeid") : "00000",
                    KTypeId = queryParams.GetValue<string>("KTypeId"),
                    BeginDate = queryParams.GetValue<string>("BeginDate"),
                    EndDate = queryParams.GetValue<string>("EndDate")
                });
                IHashObject pars = new HashObject();
                // Shown text is the condition label, two spaces, the dimension label from
                // childConNames, then the selected row's name taken from typeidTextName.
                pars["QueryParamStr"] = string.Format("{0}  {1}{2}", Form.lblCondition.Text, childConNames[Form.ddlModes.SelectedIndex], Form.grid.SelectedRowData.GetValue<string>(typeidTextName));
                pars["powerdetail"] = data.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit");
                pars["KTypeId"] = queryParams.GetValue<string>("KTypeId");
                pars["BeginDate"] = queryParams.GetValue<string>("BeginDate");
                pars["EndDate"] = queryParams.GetValue<string>("EndDate");
                ReportCommFunc.LoadMenuMul(basiccondition.SaleMaoLIDetailCondition(), string.Format("{0}/SaleManage/Report/SaleMaoLIDetail.gaml", "IndustryTrade"), pars, true);
            });
        }

        /// <summary>
        /// Saves the new index and mode, clears all three id filters to "00000", and reloads the
        /// gaml with queryParams, so Initialize then reads the new selectedIndex.
        /// </summary>
        internal void ddlModesOnChange(object sender, EventArgs e)
        {
            queryParams["selectedIndex"] = Form.ddlModes.SelectedIndex;
            queryParams["cMode"] = modes[Form.ddlModes.SelectedIndex];
            queryParams["PTypeId"] = "00000";
            queryParams["BTypeId"] = "00000";
            queryParams["ETypeId"] = "00000";
            Form.Refresh(string.Format("{0}/SaleManage/Report/ShowSaleMaoLihz.gaml", "IndustryTrade"), queryParams);
        }
        #endregion

        /// <summary>
        /// Footer rate = profittotal ÷ discounttotal × 100, rounded to 2 places, and 0 when
        /// discounttotal is 0. For example, 120 ÷ 800 gives 15.00.
        /// </summary>
        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            decimal profittotal = System.Convert.ToDecimal((sender as XWGrid).Columns["profittotal"].SummaryValue);
            decimal discounttotal = System.Convert.ToDecimal((sender as XWGrid).Columns["discounttotal"].SummaryValue);
            decimal rate = decimal.Round((discounttotal == 0 ? 0 : profittotal / (discounttotal)) * 100, 2);
            (sender as XWGrid).Columns["rate"].SummaryValue = rate;
        }

        /// <summary>
        /// Per-row rates are filled before binding from the same two columns that the footer rate
        /// uses.
        /// </summary>
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            CountRowRate("profittotal", "discounttotal");
        }

        protected override ShowSaleMaoLihzForm CreateForm()
        {
            return GamlReader.LoadForm<ShowSaleMaoLihzForm>("SaleManage/Report/ShowSaleMaoLiHZ.gaml");
        }

        #region 事件
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售毛利汇总表", false);
        }

        /// <summary>
        /// In customer mode (typeidFieldName "bctypeid"), the etypeid_efullname column, when
        /// present, reports as 客户全名.
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            Column col = new Column();
            col = Form.grid.FindColumn("etypeid_efullname");
            if (col != null && this.typeidFieldName == "bctypeid")
            {
                col.ReportField = "客户全名";
            }
        }
        #endregion
    }
}
