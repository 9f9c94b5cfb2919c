/*
 * Runs the customer analysis report under module name CAFX. The query button edits a clone of the
 * page parameters in a condition dialog; on Ok the clone replaces the page's parameters, six of
 * them are copied into inherited fields and the report reruns with MainRun(false). Refresh repeats
 * that copy and rerun from the current parameters.
 */
namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
	using System;
	using Galbenia.Windows.Controls;
	using Grasp.IndustryTrade.Controls;

	using IndustryTradeServer.FAManage.Report.AtypeAnalysis;
	using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;
	using TreeNode=Galbenia.Windows.Controls.TreeNode;

	public class AtypeCustomerAnalysisAction: AtypeAnalysisParentAction<AtypeCustomerAnalysisForm, AtypeCustomerAnalysisServiceProxy>
	{
		public override void Initialize()
		{
              // ModuleName is set before base.Initialize, so CAFX is already in place during the
              // base setup.
              ModuleName = "CAFX";
		    base.Initialize();
		}	
		//查询条件
		internal void btnQueryClick(object sender, EventArgs e)
		{
			var query = new AtypeCustomerAnalysisConditionAction ();

			// The dialog works on a clone, so the page's parameters change only when Ok is
			// pressed.
			query.Form.PageParams = Form.PageParams.Clone();
			query.Form.ShowModal();

			query.Form.Ok +=(s1,e1) =>
			            {
			                Form.PageParams = query.Form.PageParams.Clone();

                            // These six fields are refreshed ahead of SetConditionInfo and
                            // MainRun, which run after them; Refresh does the same copy.
                            ii_level = PageParams.GetValue<int>("ii_level");
			                is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
                            is_DataType = PageParams.GetValue<string>("is_DataType");
                            ii_Account = PageParams.GetValue<int>("ii_Account");
                            is_STime = PageParams.GetValue<string>("is_STime");
                            is_ETime = PageParams.GetValue<string>("is_ETime");

			                SetConditionInfo();
                            MainRun(false);
			            };
		}

		//刷新
		internal void BtnRefreshClick(object sender, EventArgs e)
        {
            ii_level = PageParams.GetValue<int>("ii_level");
			is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
            is_DataType = PageParams.GetValue<string>("is_DataType");
            ii_Account = PageParams.GetValue<int>("ii_Account");
            is_STime = PageParams.GetValue<string>("is_STime");
            is_ETime = PageParams.GetValue<string>("is_ETime");
            SetConditionInfo();
            MainRun(false);
		}

		public AtypeCustomerAnalysisAction(AtypeCustomerAnalysisForm form) : base(form){}
		public AtypeCustomerAnalysisAction ()
		{
		}

		protected override AtypeCustomerAnalysisForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeCustomerAnalysisForm> ("FAManage/Report/AtypeAnalysis/AtypeCustomerAnalysis.gaml");
		}
	}

}
