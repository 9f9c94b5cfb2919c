/*
 * Shows stock warnings, with stock quantity and upper and lower alarm limits shown by default
 * along with the ptypeid field. The query condition comes from StockWarningCondition on the shared
 * ReportQueryCondition. A cell with a value but no display text is shown as "+∞". Loading and the
 * rest of the report flow are handled by BaseWarningParentAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Net;
using CommonClient.BaseTypeInfo;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using CarpaControls = Galbenia.Windows.Controls;
using CommonClient;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 库存预警
    /// </summary>
    public class StockWarningAction : BaseWarningParentAction<StockWarningForm, StockWarningServiceProxy>
    {

        #region Action 生命周期
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion


        #region 实现抽像方法
        /// <summary>
        /// 设置条件。
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The base report builds its query from the condition returned here.
            return queryCondition.StockWarningCondition();
        }

        #endregion


        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Only cells that have a value but empty display text get "+∞". Null values and cells
            // that already have text are left unchanged.
            if (e.Value != null  && e.Text == "")
                e.Text = "+∞";
        }
        /// <summary>
        /// 初始化默认显示的Captions
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // These three captions are the columns the warning report shows by default.
            defaultShowCaptions.Add("库存数量");
            defaultShowCaptions.Add("报警上限");
            defaultShowCaptions.Add("报警下限");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        #region 构造函数

        public StockWarningAction(StockWarningForm form)
            : base(form)
        {
        }

        public StockWarningAction()
        {
        }

        protected override StockWarningForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<StockWarningForm>("WorkTable/BusinessManage/Warning/StockWarning.gaml");
        }

        #endregion
    }
}
