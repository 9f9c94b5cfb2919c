/*
 * Builds the grid screen behind WeiWaiWarningForm on BaseWarningParentAction, loads its layout
 * from a GAML file and supplies its query condition from
 * ReportQueryCondition.WeiWaiWarningCondition.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning {
    /// <summary>
    /// 未完成业务警示事件处理入口。
    /// </summary>
    public class WeiWaiWarningAction : BaseWarningParentAction<WeiWaiWarningForm, WeiWaiWarningServiceProxy> {
        #region 覆盖方法
        /// <summary>
        /// 初始化方法。
        /// </summary>
        public override void Initialize() {
            base.Initialize();
        }

        /// <summary>
        /// 获取查询功能的参数，也用于打印查询条件。
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            // This condition is used both for querying and for the printed query conditions.
            return queryCondition.WeiWaiWarningCondition();
        }


        #endregion

        #region 构造函数
        /// <summary>
        /// 根据指定的窗体构造报表事件处理实例.
        /// </summary>
        /// <param name="form">窗体.</param>
        public WeiWaiWarningAction(WeiWaiWarningForm form)
            : base(form) {
        }
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public WeiWaiWarningAction() {
        }

        /// <summary>
        /// 创建窗体，供系统内部调用。
        /// </summary>
        protected override WeiWaiWarningForm CreateForm() {
            // The form layout comes from this GAML path relative to the client's form root.
            return GamlReader.LoadForm<WeiWaiWarningForm>("WorkTable/BusinessManage/Warning/WeiWaiWarning.gaml");
        }
        #endregion
    }
}
