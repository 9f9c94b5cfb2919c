/*
 * Shows the SC warning report on the shared warning base: it loads its GAML layout, uses the
 * SCWarningCondition query condition, and after base setup replaces the grid captions for bctypeid
 * and etypeid.
 */
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
	/// <summary>
	/// 结存预警表的功能处理类
	/// </summary> 
	public class SCWarningAction : BaseWarningParentAction<SCWarningForm,SCWarningServiceProxy>
	{
		#region 覆盖基类方法

        /// <summary>
        /// 初始化事件，主要做一些界面初始化的工作，在渲染之前
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first leaves exactly the two replacements below: bctypeid from 单位 to 客户 and
            // etypeid from 职员 to 生产者.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "生产者");
        }
	    #endregion

        #region 报表查询

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(
            CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.SCWarningCondition();
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public SCWarningAction(SCWarningForm form)
			: base(form)
		{
		}

		public SCWarningAction()
		{
		}

		/// <summary>
		/// 创建页面表单
		/// </summary>
		protected override SCWarningForm CreateForm()
		{
            return GamlReader.LoadForm<SCWarningForm>("WorkTable/BusinessManage/Warning/SCWarning.gaml");
		}
	}
}
