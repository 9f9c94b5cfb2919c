/*
 * Drives a grouped report of purchase bills that shows billed, invoiced and paid amounts per
 * settlement unit (bvtypeid). Its grouping settings are set around base.Initialize. The drop-down
 * filter is copied into queryParams["Filter"] before each query and on every change. A
 * double-click outside the number column first asks the service for permission. It then opens the
 * bill-circumstances query page with a clone of the query parameters, narrowed to the selected
 * row's unit. A left click on the number column opens that bill, using the row's vchcode and
 * vchtype. A blue hand cursor marks the number column as clickable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using GrWei = Grasp.IndustryTrade.Controls;
using Carpa.Collections;
using Carpa.Net;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;

using ClientCommonLibrary.Common;
using IndustryTradeServer.BuyManage.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Report;
using System.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using CommonClient.Bills;

namespace IndustryTradeClient.BuyManage.Report
{
    public class StockOpenMentPostAction : GatherReportParentAction<StockOpenMentPostForm, StockOpenMentPostServiceProxy>
    {
        public override void Initialize()
        {
            // These two flags are set before base.Initialize so that the base setup reads them.
            isShowListView = true;
            isshowAllType = false;
            base.Initialize();
            // The parent id, type field and child-count field names are set after base.Initialize
            // and tell the grouping that rows are keyed by bvtypeid.
            parIdName = "STypeId";
            typeidFieldName = "bvtypeid";
            sonnumname = "sonnum";
            Form.grid.ClearReplaceBaseInfoCaption();
            // bvtypeid and btypeid are both unit columns, so each gets its own caption (settlement
            // unit versus shipping unit), and etypeid is relabelled as handler.
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockOpenCondition();
        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions and the two unit fields form the columns shown by default.
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据金额");
            defaultShowCaptions.Add("已开票金额");
            defaultShowCaptions.Add("未开票金额");
            defaultShowCaptions.Add("已付款金额");
            defaultShowCaptions.Add("未付款金额");
            defaultShowBaseInfoFields.Add("bvtypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }


        protected override void AfterQueryConditonClick()
        {
            // The current drop-down value is stored before the base query runs, so the query that
            // follows includes the filter.
            queryParams["Filter"] = Form.ddlSelection.Value;
            base.AfterQueryConditonClick();
        }

        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // GotoDetail runs inside the callback, so navigation only happens after the permission
            // answer arrives; CheckError gets !ok as its failure condition.
            Service.GetLimit(ok =>
            {
                UIUtils.CheckError(!ok, "没有使用单据开票情况查询的权限。");
                GotoDetail();
            }
            );     
        }

        /// <summary>
        /// 列表视图按钮事件响应
        /// </summary>
        internal void DoViewList(object sender, EventArgs e)
        {
            ListBase(Form.grid.Name, "");
        }

        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // Changing the drop-down reloads the grid at once with the updated queryParams,
            // without going through the query dialog.
            queryParams["Filter"] = Form.ddlSelection.Value;
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 双击表格中的行
        /// </summary>
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // The number column is left out because a left click there already opens the bill
            // through OnCellClick; a double-click on any other column goes to the detail page.
            string fieldName = grid.FocusedColumn.ColumnName;
            if (!fieldName.ToLower().Equals("number"))
            {
                btnDetailViewClick(sender, e);
            }
        }

        /// <summary>
        /// 转向明细
        /// </summary>
        private void GotoDetail()
        {
            // With no selected row there is nothing to narrow the detail page to.
            if (Form.grid.SelectedRowData == null)
                return;

            // The detail page starts from a clone of all current query settings, including
            // BeginDate, EndDate and powerdetail, which are read further down. The overrides below
            // are then written onto that clone.
            IHashObject paramDetailInfo = queryParams.Clone();
            paramDetailInfo["LMode"] = 0;//0:发货单位；1：结算单位方式查询
            paramDetailInfo["STypeId"] = Form.grid.SelectedRowData.GetValue<string>("bvtypeid");
            paramDetailInfo["bvtypeid_bvbfullname"] = Form.grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname");//往来单位名称
            paramDetailInfo["ETypeId"] = "00000";
            // BTypeId repeats STypeId, so both hold the selected row's bvtypeid.
            paramDetailInfo["BTypeId"] = paramDetailInfo["STypeId"];
            /*------------TD69290-单据详情窗口传入参数，以对详情窗口相应位置的条件赋值----------*/
            paramDetailInfo["BillNumber1"] = Form.grid.SelectedRowData.GetValue<string>("number");
            paramDetailInfo["Custom2"] = 0;//采购按单据开票付款较局传入值
            paramDetailInfo["Filter"] = -1;//采购按单据开票付款较局传入值
            //------------------------------------------------------------

            //----------------------往来单位信息框查询条件------------------
            TBasicParams tBasicParams = new TBasicParams();
            // Builds the condition caption shown on the detail page: the settlement unit's id and
            // full name plus the begin and end dates. The caption is stored both as a string
            // (QueryParamStr) and as the raw queryFields.
            SetLabelQuery(tBasicParams, BasicType.bttAssociatorUnit,
                paramDetailInfo["STypeId"].ToString(),
                Form.grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname"), "结算单位");
            SetLabelQueryBeginDate(tBasicParams, paramDetailInfo.GetValue<string>("BeginDate"));
            SetLabelQueryEndDate(tBasicParams, paramDetailInfo.GetValue<string>("EndDate"));
            paramDetailInfo["QueryParamStr"] = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(tBasicParams.queryFields);
            paramDetailInfo["queryFields"] = tBasicParams.queryFields;
            //----------------------往来单位信息框查询条件------------------
            paramDetailInfo["QMode"] = "Q";
            // Replace changes every '0' character to '1', for example "010" becomes "111".
            paramDetailInfo["powerdetail"] = paramDetailInfo.GetValue<string>("powerdetail").Replace("0", "1");
            // Formats to the page path IndustryTrade/ReportManage/Report/BillCircsQuery.gaml.
            PageManager.ShowPage(String.Format("{0}/ReportManage/Report/BillCircsQuery.gaml", "IndustryTrade"), paramDetailInfo);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            var field = new MasterFieldData();
        }

        internal void HClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/采购开票付款分析", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Sets the ReportField names of the supplier and unit code and name columns; any
            // column the grid lacks is skipped.
            var f = Form.grid.FindColumn("bvtypeid_bvbusercode");
            if (f != null) f.ReportField = "供应商编号";

            f = Form.grid.FindColumn("bvtypeid_bvbfullname");
            if (f != null) f.ReportField = "供应商全名";

            f = Form.grid.FindColumn("btypeid_bvbusercode");
            if (f != null) f.ReportField = "单位编号";

            f = Form.grid.FindColumn("btypeid_bvbfullname");
            if (f != null) f.ReportField = "单位全名";
        }
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(Form.grid.FindColumn("number"), "Blue", System.Windows.Input.Cursors.Hand);
        }
        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Right clicks are ignored, so only a left click on the number column opens a bill.
            if (!e.IsLeftClick)
                return;
            string fieldName = e.Column.ColumnName;
            if (fieldName.ToLower().Equals("number"))
            {
                ViewBill(Form.grid);
            }
        }
        protected void ViewBill(DataGrid tGrid)
        {
            Carpa.Collections.IHashObject dataRow = tGrid.SelectedRowData;
            if (dataRow == null)
                return;
            // Both vchcode and vchtype must be present in the row; otherwise there is no bill to
            // open.
            if (!dataRow.ContainsKey("vchcode") || !dataRow.ContainsKey("vchtype"))
                return;
            Int32 vchCode = dataRow.GetValue<int>("vchcode").ToInt32();
            Int32 vchType = dataRow.GetValue<int>("vchtype").ToInt32();
            // A non-positive code or type ends the method, for example vchcode 0 opens nothing.
            if (vchCode <= 0 || vchType <= 0)
                return;
            FunParams fParam = new FunParams();
            fParam.vchcode = vchCode;
            fParam.vchtype = vchType;
            BillInterFace vBFun = new BillInterFace();
            // The bill is opened through BillInterFace with just the code and type in FunParams.
            vBFun.AllLoadBill(fParam);
        }

        public StockOpenMentPostAction(StockOpenMentPostForm form) : base(form) { }
        public StockOpenMentPostAction() { }

        protected override StockOpenMentPostForm CreateForm()
        {
            return GamlReader.LoadForm<StockOpenMentPostForm>("BuyManage/Report/StockOpenMentPost.gaml");
        }
    }
}
