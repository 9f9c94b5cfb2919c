/*
 * Configures the receivables due-date warning report on top of BaseWarningParentAction. Initialize
 * relabels the base-info columns, adds the amount columns to needStartCol, and copies the date
 * range from ServerContext into basicParams. InitDefaultShowCaptions lists the columns shown by
 * default, and GetQueryCondition picks the receivable warning condition. OnFormLoaded then renames
 * the report fields of the unit code and name columns, and a row double-click is handed to the
 * base class.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 应收账款到期预警（应付的见 ARAPWarning1Action）
    /// </summary>
    public class ARAPWarningAction : BaseWarningParentAction<ARAPWarningForm, ARAPWarningServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            // Clearing first drops any replacements set before this point, so only the three below
            // apply.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("settlebtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            needStartCol.Add("total");
            needStartCol.Add("gatheringtotal");
            needStartCol.Add("artotal");
            needStartCol.Add("arrate");

            // A missing entry makes ToString fail, so the service must supply both BeginDate and
            // EndDate.
            basicParams.BeginDate = ServerContext["BeginDate"].ToString();
            basicParams.EndDate = ServerContext["EndDate"].ToString();
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("结算日期");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("应收账款");
            defaultShowCaptions.Add("已收金额");
            defaultShowCaptions.Add("未收金额");
            defaultShowCaptions.Add("未收比例(%)");
            defaultShowCaptions.Add("提前预警天数");
            defaultShowCaptions.Add("超期天数");

            defaultShowBaseInfoFields.Add("settlebtypeid");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("etypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.ARWarningCondition();
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Each column is looked up by its field name. A column absent from the grid is
            // skipped, so the page still loads when the layout leaves it out.
            Column column = Form.grid.FindColumn("settlebtypeid_bvbusercode");
            if (column != null)
                column.ReportField = "结算单位编号";
            column = Form.grid.FindColumn("settlebtypeid_bvbfullname");
            if (column != null)
                column.ReportField = "结算单位全名";
            column = Form.grid.FindColumn("btypeid_bvbusercode");
            if (column != null)
                column.ReportField = "发货单位编号";
            column = Form.grid.FindColumn("btypeid_bvbfullname");
            if (column != null)
                column.ReportField = "发货单位全名";
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            DoAfterRowDoubleClick(Form.grid);
        }

        public ARAPWarningAction(ARAPWarningForm form) : base(form) { }

        public ARAPWarningAction() { }

        protected override ARAPWarningForm CreateForm()
        {
            return GamlReader.LoadForm<ARAPWarningForm>("WorkTable/BusinessManage/Warning/ARAPWarning.gaml");
        }
    }
}
