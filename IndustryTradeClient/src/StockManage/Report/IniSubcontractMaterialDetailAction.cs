/*
 * Action for a subcontracted-material in/out detail report. Initialize relabels the employee
 * column as the material receiver, leaves needRedCol empty, and shows the label text from the
 * labelStr entry in queryParams. The query condition comes from
 * ReportQueryCondition.IniSubcontractMaterialDetail.
 */
using System;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  委托加工材料出入库明细表页面 action
    /// </summary>
    public class IniSubcontractMaterialDetailAction : DetailReportParentAction<IniSubcontractMaterialDetailForm, IniSubcontractMaterialDetailServiceProxy>
    {
        #region 构造函数
        // 构造函数
        public IniSubcontractMaterialDetailAction(IniSubcontractMaterialDetailForm form)
            : base(form)
        {
        }

        public IniSubcontractMaterialDetailAction()
            : base()
        { 
        }
        #endregion 构造函数

        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The caption replacements are cleared first, so only the mapping added next applies.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            // Column etypeid is shown as "领料人" instead of the generic "职员".
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "领料人");
            // needRedCol is left empty here, whereas other detail reports in this code add column
            // names to it.
            needRedCol.Clear();
            // The condition label is whatever labelStr text arrived in queryParams.
            this.Form.lblCondition.Text = queryParams.GetValue<string>("labelStr");
        }

        #region 按钮事件
        // 刷新。
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refresh is called without arguments, unlike the other reports that pass queryParams.
            this.Form.grid.Pager.Refresh();
        }
        // 帮助
        internal void HClick(object sender, EventArgs e)
        {

        }
        #endregion 按钮事件
        #region 函数
        // 得到查询条件
        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // The report's query condition is built by
            // ReportQueryCondition.IniSubcontractMaterialDetail.
            return queryCondition.IniSubcontractMaterialDetail();
        }
        #endregion 函数

        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override IniSubcontractMaterialDetailForm CreateForm()
        {
            return GamlReader.LoadForm<IniSubcontractMaterialDetailForm>("StockManage/Report/IniSubcontractMaterialDetail.gaml");
        }
    }
}
