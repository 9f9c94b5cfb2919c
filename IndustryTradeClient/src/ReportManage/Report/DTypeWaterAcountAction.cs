/*
 * Provides two report page actions for flow-account reports. Each one binds its own form type and
 * server proxy to the shared WaterAcountBaseAction base. After base setup, each one relabels the
 * etypeid base-info caption in its grid, builds the query condition from the page's "cMode"
 * parameter, loads its layout from a gaml file and opens the same help topic. The two classes
 * differ only in the form, proxy and layout path they use.
 */
namespace IndustryTradeClient.ReportManage.Report
{
    using System;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using CommonClient.Common;
    using CommonClient.Report;
    using IndustryTradeServer.ReportManage.Report.Proxy;
    using ClientCommonLibrary.Common;

    /// <summary>
    /// 销售流水账。
    /// </summary>
    public class DTypeWaterAcountAction : WaterAcountBaseAction<DTypeWaterAcountForm, DTypeWaterAcountServiceProxy>
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first leaves only the etypeid caption replacement added below in effect,
            // dropping any replacement registered earlier, including during base initialization.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid","职员","经办人");
        }

        /// <summary>
        /// 获取查询条件。
        /// </summary>
        /// <param name="queryCondition">报表查询条件。</param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The page's "cMode" value chooses which flow-account condition is built, so the same
            // action class serves every mode passed in by the caller.
            return queryCondition.WaterAccountCondition(this.PageParams.GetValue<string>("cMode"));
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            // This help topic path is shared with the CType action below.
            AppUtils.ExecHelp("业务查询/流水账", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 初始化销售流水账。
        /// </summary>
        public DTypeWaterAcountAction(DTypeWaterAcountForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 初始化销售流水账。
        /// </summary>
        public DTypeWaterAcountAction()
        {
        }

        protected override DTypeWaterAcountForm CreateForm()
        {
            // The layout path must match this report's form type, because LoadForm builds a
            // DTypeWaterAcountForm from it.
            return GamlReader.LoadForm<DTypeWaterAcountForm>("ReportManage/Report/DTypeWaterAcount.gaml");
        }
	}

    /// <summary>
    /// 代销入库流水账。
    /// </summary>
    public class CTypeWaterAcountAction : WaterAcountBaseAction<CTypeWaterAcountForm, CTypeWaterAcountServiceProxy>
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // As in the DType action, the replacement list is cleared so that only the etypeid
            // caption change below applies.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人"); 
        }

        /// <summary>
        /// 获取查询条件。
        /// </summary>
        /// <param name="queryCondition">报表查询条件。</param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The condition depends only on the "cMode" page parameter, the same as in the DType
            // action.
            return queryCondition.WaterAccountCondition(this.PageParams.GetValue<string>("cMode"));
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/流水账", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 初始化代销入库流水账。
        /// </summary>
        public CTypeWaterAcountAction(CTypeWaterAcountForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 初始化代销入库流水账。
        /// </summary>
        public CTypeWaterAcountAction()
        {
        }

        protected override CTypeWaterAcountForm CreateForm()
        {
            // The layout is read from the CType gaml resource and typed as CTypeWaterAcountForm.
            return GamlReader.LoadForm<CTypeWaterAcountForm>("ReportManage/Report/CTypeWaterAcount.gaml");
        }
    }
}
