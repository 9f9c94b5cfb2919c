using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.WAManage.Report.Proxy;

namespace IndustryTradeClient.WAManage.Report
{
    /// <summary>
    /// 车间工资构成表
    /// </summary>
	public class GZDepartmentPayStructAction : GatherReportParentAction<GZDepartmentPayStructForm, GZDepartmentPayStructServiceProxy>
	{
        public override void Initialize()
        {
            // Departments form a tree: sonnumname tells whether a row has children, and parIdName
            // carries the parent id for the drill-down.
            typeidFieldName = "dtypeid";
            sonnumname = "dtypeid_dsonnum";
            parIdName = "szdtypeid";
            this.isShowListView = false;
            this.isshowAllType = false;
            base.Initialize();
        }

        /// <summary>
        /// 查询结束后，确定某些按钮的默认状态
        /// </summary>
        protected override void AfterRefreshGridData()
        {
            // The pager's data source is copied to the form after every refresh so that other
            // bindings show the same rows.
            Form.datasource.Value = Form.grid.Pager.DataSource;
            // Both empty and "00000" mean the root level, where going back up is disabled.
            base.SetPreLevelEnable(!string.IsNullOrEmpty(queryParams[parIdName].ToString()) &&
                                    queryParams[parIdName].ToString() != "00000");
        }

        /// <summary>
        /// 获取任意条件的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.DepartmentPayStructReportQueryCondition();
        }

        /// <summary>
        /// 添加打印标题
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            if (Form != null)
                action.CMReportName = Form.Title + "net";
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="GZDepartmentPayStructAction"/> class.
		/// </summary>
		/// <param name="form">The form.</param>
		public GZDepartmentPayStructAction(GZDepartmentPayStructForm form)
            : base(form)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GZDepartmentPayStructAction"/> class.
		/// </summary>
		public GZDepartmentPayStructAction()
			: base()
		{
		}
		
		/// <summary>
		/// Creates the form.
		/// </summary>
		/// <returns>Form</returns>
		protected override GZDepartmentPayStructForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<GZDepartmentPayStructForm>("WAManage/Report/GZDepartmentPayStruct.gaml");
		}
	}
}
