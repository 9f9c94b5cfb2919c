/*
 * Receivable warning report built on BaseWarningParentAction. The class fills the inherited lists:
 * caption replacements for the partner and employee base-info columns, the numeric column names,
 * and the default visible captions and fields. It also supplies the query condition. The date
 * range is taken from server context when the action initializes. Once the form has loaded, the
 * unit code and name columns get their report field names. Row double-click is passed to the
 * inherited DoAfterRowDoubleClick with this form's grid.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using IndustryTradeClient.StockManage;
using IndustryTradeClient.WorkTable.Common;
using IndustryTradeClient.WorkTable.BusinessManage.Warning;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 分析报表——应收账款预警分析
    /// </summary>
    public class ARAPWarning1Action:BaseWarningParentAction<ARAPWarning1Form,ARAPWarning1ServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            //因为报表子系统有这些字段，所以要先清除原来的替换
            Form.grid.ClearReplaceBaseInfoCaption();
            // The three base-info ids get report-specific captions: settlement unit, shipping unit
            // and handler.
            Form.grid.AddReplaceBaseInfoCaption("settlebtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            //存存放字段中数值的列名
            needStartCol.Add("total");
            // These four fields are the numeric columns recorded in needStartCol.
            needStartCol.Add("gatheringtotal");
            needStartCol.Add("artotal");
            needStartCol.Add("arrate");

            // Begin and end dates are stored as strings in basicParams.
            basicParams.BeginDate = ServerContext["BeginDate"].ToString();
            basicParams.EndDate = ServerContext["EndDate"].ToString();
        }

        /// <summary>
        /// Selects the default visible columns by caption text and the base-info fields shown by
        /// default.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("结算日期");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("应付账款");
            defaultShowCaptions.Add("已付金额");
            defaultShowCaptions.Add("未付金额");
            defaultShowCaptions.Add("未付比例(%)");
            defaultShowCaptions.Add("提前预警天数");
            defaultShowCaptions.Add("超期天数");

            defaultShowBaseInfoFields.Add("settlebtypeid");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("etypeid");
        }

        /// <summary>
        /// Supplies the condition set built by APWarningCondition for this report.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.APWarningCondition();  
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Each column is looked up by its generated name, the base-info field plus a suffix,
            // and is renamed only if it exists, so a layout without that column is left as it is.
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

        public ARAPWarning1Action(ARAPWarning1Form form)
            : base(form)
        {

        }

        public ARAPWarning1Action()
            :base()
        {
        }

        protected override ARAPWarning1Form CreateForm()
        {
            return GamlReader.LoadForm<ARAPWarning1Form>("WorkTable/BusinessManage/Warning/ARAPWarning1.gaml");
        }
    }//class
}//namespace
