/*
 * Generic base for the purchase inspection summary reports, pairing a form with a service proxy of
 * the inspection summary type. It supplies the inspection summary query condition, a refresh
 * handler for the grid's pager, and the detail-permission check that subclasses run before opening
 * detail pages.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    public abstract class BuyQualityInspectionGatherBase<TForm, TService> : BaseReportAction<TForm, TService>
        where TForm : Form
        where TService : BuyQualityInspectionGatherBaseServiceProxy
    {
        #region 构造函数

        public BuyQualityInspectionGatherBase()
        { }

        public BuyQualityInspectionGatherBase(TForm form)
            : base(form)
        { }

        #endregion


        /// <summary>
        /// 初始化界面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BuyQualityInspectionGather();
        }

        internal void BtnRefresh(object sender, EventArgs e)
        {
            // The grid is looked up by name because TForm is only known to be a Form.
            var f = this.Form;
            ((CMXWGrid)f.FindControl<CMXWGrid>("grid")).Pager.Refresh();
        }

        protected bool GetLimitIntoDetail()
        {
            return Service.GetLimitIntoDetail();
        }

    }

}
