using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;


namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// Warning report of purchase-order lines whose delivery is overdue or near due, within the
    /// report date range taken from the server context.
    /// </summary>
    public class BuyOrderWarningAction : BaseWarningParentAction<BuyOrderWarningForm, BuyOrderWarningServiceProxy>
    {
        #region Initialization...

        public override void Initialize()
        {
            base.Initialize();

            // Captions are cleared first so the renames below are not added twice; the generic
            // unit and staff columns show as supplier and handler.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "供应商");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            basicParams.BeginDate = ServerContext["BeginDate"].ToString();
            basicParams.EndDate = ServerContext["EndDate"].ToString();
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("交货日期");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("采购订单号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("已收货数量");
            defaultShowCaptions.Add("未收货数量");
            defaultShowCaptions.Add("退货数量");
            defaultShowCaptions.Add("提前预警天数");
            defaultShowCaptions.Add("超期天数");
            defaultShowCaptions.Add("行摘要");

            // Base-info columns are listed by field id, not by caption.
            defaultShowBaseInfoFields.Add("bvtypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("etypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BuyOrderWarningCondition();
        }

        #endregion

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            DoAfterRowDoubleClick(Form.grid);
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
        }

        public BuyOrderWarningAction(BuyOrderWarningForm form)
            : base(form)
        {
        }

        public BuyOrderWarningAction()
        {
        }

        protected override BuyOrderWarningForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyOrderWarningForm>("WorkTable/BusinessManage/Warning/BuyOrderWarning.gaml");
        }
    }
}
