/*
 * Opens a detail report on DetailReportParentAction whose grid shows the etypeid base-info column
 * under a different caption. Initialize runs the base setup first, then resets the caption
 * replacements, empties the red-column list it inherits, and shows the labelStr query parameter as
 * the condition label.
 */
using System;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report {
    public class IniWorkShopMaterialDetailAction : DetailReportParentAction<IniWorkShopMaterialDetailForm, IniWorkShopMaterialDetailServiceProxy> {
        public IniWorkShopMaterialDetailAction(IniWorkShopMaterialDetailForm form) : base(form) {
        }

        public IniWorkShopMaterialDetailAction() {
        }

        protected override IniWorkShopMaterialDetailForm CreateForm() {
            return GamlReader.LoadForm<IniWorkShopMaterialDetailForm>("StockManage/Report/IniWorkShopMaterialDetail.gaml");
        }

        #region 初始化及事件操作

        public override void Initialize() {
            base.Initialize();
            // Existing replacements are cleared before the etypeid caption is changed from 职员 to
            // 领料人.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "领料人");
            // The list is emptied in place rather than replaced, unlike reports that assign their
            // own columns.
            needRedCol.Clear();
            this.Form.lblCondition.Text = queryParams.GetValue<string>("labelStr");

        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return queryCondition.IniWorkShopMaterialDetailCondition();
        }

        internal void btnRefreshClick(object sender, EventArgs e) {
            this.Form.grid.Pager.Refresh();
        } 
        #endregion

        #region 事件操作
        /// <summary>
        /// The help handler does nothing for this report.
        /// </summary>
        internal void HClick(object sender, EventArgs e) {

        } 
        #endregion
    }
}
