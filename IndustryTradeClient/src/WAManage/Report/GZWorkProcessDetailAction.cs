/*
 * Runs the GZ work-process detail report for one accounting period, held in QueryPeriod. The
 * period comes from the page's SelectIndex parameter, or from the service's current period when
 * that is zero. Each refresh writes QueryPeriod into the query parameters under Period, reloads
 * the grid pager and rewrites the condition label, and the printed master data shows the same
 * period. The query-condition dialog lets the user pick another period, which the service checks
 * before the grid is reloaded.
 */
using IndustryTradeServer.WAManage.Report.Proxy;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using System;
using System.ComponentModel;

namespace IndustryTradeClient.WAManage.Report
{
	/// <summary>
	/// 工种工序统计表的功能处理类
	/// </summary> 
	public class GZWorkProcessDetailAction : DetailReportParentAction<GZWorkProcessDetailForm,GZWorkProcessDetailServiceProxy>
	{	
		#region Form初始化事件

		private int _queryPeriod;
	    private int QueryPeriod
	    {
			// Zero means no period was chosen, so the setter falls back to the service's current
			// period; any other value is kept as given.
			set { _queryPeriod = value == 0 ? Service.GetCWPeriod() : value; }
			get { return _queryPeriod; }
	    }

		/// <summary>
		/// 初始化事件，主要做一些界面初始化的工作，在渲染之前
		/// </summary>
		public override void Initialize()
		{
			QueryPeriod = base.PageParams.GetValue<int>("SelectIndex");
			base.Initialize();
		}

		#endregion

        #region 报表查询

        protected override Condition GetQueryCondition(
            ReportQueryCondition queryCondition)
        {
            return queryCondition.PeriodQueryCondition();
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // The incoming text is ignored; the label shows only the formatted QueryPeriod.
            lblCondition.Text = "会计期间： " + CommonFunc.FormatSimplePeriod(QueryPeriod);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // Only the first master field with this name is changed, on the field and in
            // MasterData alike, so the printout matches the period on screen.
            foreach (MasterFieldData reportField in e.MasterFields)
            {
                if (reportField.name == "会计期间")
                {
                    reportField.value = CommonFunc.FormatSimplePeriod(QueryPeriod);
                    e.MasterData[reportField.name] = reportField.value;
                    break;
                }
            }
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                try
                {
                    // If the chosen period fails the service's check, the message is shown and the
                    // handler returns before any parameter is copied, so the previous query stays
                    // as it was.
                    QueryPeriod = Service.CheckOpenPeriod(queryForm.Form.PageParams.GetValue<int>("SelectIndex"));
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message);
                    return;
                }
                foreach (string key in queryForm.Form.PageParams.Keys)
                    queryParams[key] = queryForm.Form.PageParams[key];
                SetBasicParams();
                RefreshGridData();
            };
        }

        protected override void RefreshGridData()
        {
            // Written on every refresh so the pager always queries with the current QueryPeriod.
            queryParams["Period"] = QueryPeriod;
            grid.Pager.Refresh(queryParams);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        #endregion

        #region 帮助事件

        internal void BtnHelpClick(object sender,EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工种工序统计表",false);
        }
        #endregion        

		#region 构造函数

		public GZWorkProcessDetailAction(GZWorkProcessDetailForm form)
			: base(form)
		{
		}

		public GZWorkProcessDetailAction()
		{
		}

		/// <summary>
		/// 创建页面表单
		/// </summary>
		protected override GZWorkProcessDetailForm CreateForm()
		{
            return GamlReader.LoadForm<GZWorkProcessDetailForm>("WAManage/Report/GZWorkProcessDetail.gaml");
		}

		#endregion
	}
}
