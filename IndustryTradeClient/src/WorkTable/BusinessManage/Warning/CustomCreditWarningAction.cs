/*
 * Shows the customer credit warning report on the shared warning base. It loads its GAML layout,
 * asks the query-condition builder for the customer-credit condition, and after base setup
 * registers a grid caption replacement for bctypeid, from 单位 to 客户.
 */
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
	/// <summary>
	/// 客户信用预警表的功能处理类
	/// </summary> 
	public class CustomCreditWarningAction : BaseWarningParentAction<CustomCreditWarningForm,CustomCreditWarningServiceProxy>
	{
		#region 覆盖基类方法

        /// <summary>
        /// 初始化事件，主要做一些界面初始化的工作，在渲染之前
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Earlier replacements are cleared first, so only this page's rule applies to the
            // grid.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
        }
	    #endregion

        #region 报表查询

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(
            CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.CustomCreditWarningCondition();
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomCreditWarningAction(CustomCreditWarningForm form)
			: base(form)
		{
		}

		public CustomCreditWarningAction()
		{
		}

		/// <summary>
		/// 创建页面表单
		/// </summary>
		protected override CustomCreditWarningForm CreateForm()
		{
            return GamlReader.LoadForm<CustomCreditWarningForm>("WorkTable/BusinessManage/Warning/CustomCreditWarning.gaml");
		}
	}
}
