/*
 * Drives the sales invoicing and collection analysis report on top of BaseReportAction. Initialize
 * renames the generic base-info captions, and GetQueryCondition supplies the report-specific
 * condition. The selection dropdown's value goes into queryParams["Filter"] both when the
 * condition dialog is confirmed and when the dropdown changes. A double-click outside the number
 * column, or the detail button, asks Service.GetLimit for permission and then opens BillCircsQuery
 * with a copy of queryParams narrowed to the selected row. A left click on the number column opens
 * that bill through BillInterFace.
 */
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using System;
using IndustryTradeServer.ReportManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 销售开票回款分析
    /// </summary>
    public class InVoiceStatAction : BaseReportAction<InVoiceStatForm, InVoiceStatServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();

            // Clears any replacement captions already registered, then maps each field's generic
            // caption to a specific one: bctypeid's 单位 becomes 结算单位, btypeid's 单位 becomes 收货单位,
            // and etypeid's 职员 becomes 经办人.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The shared ReportQueryCondition builds this report's condition through its
            // InVoiceStatCondition method.
            return queryCondition.InVoiceStatCondition();
        }

        #endregion

        #region 重载函数

        /// <summary>
        /// 显示缺省的报表
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // These captions form the default visible column set, and the two base-info fields add
            // the settlement unit and receiving unit columns.
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据金额");
            defaultShowCaptions.Add("已开票金额");
            defaultShowCaptions.Add("未开票金额");
            defaultShowCaptions.Add("已回款金额");
            defaultShowCaptions.Add("未回款金额");
            defaultShowCaptions.Add("抹零金额");
            defaultShowBaseInfoFields.Add("bctypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        #endregion

        /// <summary>
        /// 单据开票情况明细表
        /// </summary>
        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // GetLimit answers through a callback, so GotoDetail runs only after the server
            // replies; CheckError receives !ok together with the no-permission message.
            Service.GetLimit((ok) =>
            {
                UIUtils.CheckError(!ok, "没有使用单据开票情况查询的权限。");
                this.GotoDetail();
            });
        }

        /// <summary>
        /// 查询条件确定
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // Filter is set before the base handler runs, so the query it issues uses the
            // dropdown's current selection.
            queryParams["Filter"] = Form.ddlSelection.Value;
            base.AfterQueryConditonClick();
        }

        /// <summary>
        /// 跳转到单据开票情况明细表
        /// </summary>
        private void GotoDetail()
        {
            // With no selected row there is nothing to drill into.
            if (Form.grid.SelectedRowData == null)
                return;
            // Working on a clone leaves this report's queryParams untouched while the detail
            // page's keys are overwritten.
            IHashObject HashObject = queryParams.Clone();
            HashObject["LMode"] = 0;
            // The row's settlement unit becomes both CTypeId and BTypeId, ETypeId is fixed to
            // "00000", and BillNumber1 limits the detail page to this row's bill number.
            HashObject["CTypeId"] = Form.grid.SelectedRowData.GetValue<string>("bctypeid");
            HashObject["bctypeid_bcbfullname"] = Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname");
            HashObject["ETypeId"] = "00000";
            HashObject["BTypeId"] = HashObject["CTypeId"];
            HashObject["BillNumber1"] = Form.grid.SelectedRowData.GetValue<string>("number");
            HashObject["Custom2"] = 0;

            // Overwrites the dropdown value that was copied from queryParams, so the detail page
            // receives -1 instead.
            HashObject["Filter"] = -1;

            // baseParam gathers the label conditions, which are the settlement unit and the begin
            // and end dates; its queryFields are passed both as a display string and in raw form.
            TBasicParams baseParam = new TBasicParams();
            SetLabelQuery(baseParam, BasicType.BTYPE, HashObject["CTypeId"].ToString(), Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname"), "结算单位");

            SetLabelQueryBeginDate(baseParam, HashObject.GetValue<string>("BeginDate"));
            SetLabelQueryEndDate(baseParam, HashObject.GetValue<string>("EndDate"));

            HashObject["QueryParamStr"] = CommonFunc.GetQueryCond(baseParam.queryFields);
            HashObject["queryFields"] = baseParam.queryFields;

            HashObject["QMode"] = "A";
            // Every "0" in powerdetail becomes "1", so "0101" becomes "1111"; this assumes
            // queryParams carries a powerdetail string.
            HashObject["powerdetail"] = HashObject.GetValue<string>("powerdetail").Replace("0", "1");
            // The formatted path resolves to
            // "IndustryTrade/ReportManage/Report/BillCircsQuery.gaml".
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/BillCircsQuery.gaml", "IndustryTrade"), HashObject);
        }

        /// <summary>
        /// 查询条件下拉列表变化
        /// </summary>
        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // Unlike AfterQueryConditonClick, this refreshes the grid's pager directly with the
            // updated params instead of going through the base query path.
            queryParams["Filter"] = Form.ddlSelection.Value;
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 报表双击行事件
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // The number column is left to OnCellClick, which opens the bill; any other column
            // drills into the detail report after the permission check.
            var columnName = grid.FocusedColumn.ColumnName;
            if (!columnName.ToLower().Equals("number"))
                Service.GetLimit((ok) =>
                {
                    UIUtils.CheckError(!ok, "没有使用单据开票情况查询的权限。");
                    this.GotoDetail();
                });
        }

        /// <summary>
        /// 帮助按钮事件
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售开票回款分析", false);
        }

        /// <summary>
        /// 报表活动单元加载完毕事件
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("btypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        /// <summary>
        /// 单据单元格渲染事件
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.grid.FindColumn("number"), "Blue", Cursors.Hand);
        }

        /// <summary>
        /// 报表单击单元格事件
        /// </summary>
        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Only a left click on the number column opens the bill; the name is lowercased first,
            // so "Number" also matches.
            if (!e.IsLeftClick) return;
            var columnName = e.Column.ColumnName;
            if (columnName.ToLower().Equals("number"))
            {
                ViewBill(Form.grid);
            }
        }

        /// <summary>
        /// 单据查看
        /// </summary>
        /// <param name="tGrid"></param>
        protected void ViewBill(DataGrid tGrid)
        {
            // The row must carry both vchcode and vchtype, and both must be positive after
            // conversion; a row with vchcode 0, for example, returns without doing anything.
            IHashObject lRowData = tGrid.SelectedRowData;
            if (lRowData == null) return;
            if (!(lRowData.ContainsKey("vchcode") && lRowData.ContainsKey("vchtype"))) return;
            int vchcode = AppUtils.ToInt32(lRowData.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(lRowData.GetValue<int>("vchtype"));
            if (vchcode <= 0 || vchtype <= 0) return;
            // FunParams carries only the bill code and type, and AllLoadBill loads the bill from
            // them.
            FunParams lParams = new FunParams();
            lParams.vchcode = vchcode;
            lParams.vchtype = vchtype;
            BillInterFace lBillInterFace = new BillInterFace();
            lBillInterFace.AllLoadBill(lParams);
        }

        #region 构造函数
        public InVoiceStatAction(InVoiceStatForm form)
            : base(form)
        {

        }

        public InVoiceStatAction()
        {

        }

        protected override InVoiceStatForm CreateForm()
        {
            // Builds the form by reading the InVoiceStat.gaml layout through GamlReader.
            return GamlReader.LoadForm<InVoiceStatForm>("SaleManage/Report/InVoiceStat.gaml");
        }
        #endregion
    }
}
