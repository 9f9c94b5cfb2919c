/*
 * Drives the employee pay report screen and adds one read-only numeric grid column for each salary
 * item returned by the service. Initialize reads the report mode from the "Type" query parameter,
 * builds the extra columns and hooks the grid's config-reset event. btnSubjectClick switches to
 * the "D" mode and BtnCloseClick1 switches back to "E". SetEnable records the mode in szType, and
 * RefreshGridData writes szType back into queryParams before each pager refresh. The query dialog,
 * the printed period line and the detail page all use the BeginDate/EndDate values kept in
 * queryParams and basicParams.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.WAManage.Report.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.WAManage.Report {
	/// <summary>
	/// 职员工资报表事件处理入口.
	/// </summary>
	public class GZEmployePayReportAction : GatherReportParentAction<GZEmployePayReportForm,GZEmployePayReportServiceProxy> {
		#region 覆盖方法
		/// <summary>
		/// 初始化方法
		/// </summary>
		public override void Initialize() {
            // These fields are set before base.Initialize(), so any use of them during the base
            // setup sees these values.
            typeidFieldName = "etypeid";
            isShowListView = false;
            isshowAllType = false;
            base.Initialize();
			// The mode is read after the base setup. It is kept in szType because RefreshGridData
			// overwrites queryParams["Type"] with szType on every refresh.
			szType = queryParams.GetValue<string>("Type");
            nDetainType = AppUtils.ToInt32(ServerContext["DetainType"]); 
			// Resetting the grid configuration can bring back the employee code and name columns,
			// so the handler hides them again while in "D" mode.
			Form.grid.ConfigResetted+= new EventHandler<EventArgs>(grid_ConfigResetted);
            InitGridCols();
		}

        string szType;
        int nDetainType;
        Carpa.Collections.IHashObject pageQueryParam = new HashObject();

        /// <summary>
        /// Salary items with type "D" (compared case-insensitively) are inserted just before the
        /// "yktotal" column, and all other items just before "yftotal". Each insert pushes the
        /// total column one place right, so items keep their list order. For example, with yftotal
        /// at index 5, item A goes to 5, then item B goes to 6, giving A, B, yftotal. The data
        /// field is "salaryitem" plus the item id, so id 3 binds to "salaryitem3".
        /// </summary>
        void InitGridCols() {
            IList lstSalary = Service.GetSalaryItemList();
            int nIndex = 0;
            foreach (HashObject drSalary in lstSalary) {
                if (drSalary.GetValue<string>("type").ToUpper() == "D") nIndex = Form.grid.Columns.IndexOf(Form.grid.FindColumn("yktotal"));
                else nIndex = Form.grid.Columns.IndexOf(Form.grid.FindColumn("yftotal"));
                Form.grid.Columns.Insert(nIndex, new XWNumberColumn() { DataField = string.Format("salaryitem{0}", drSalary.GetValue<int>("id")), Caption = drSalary.GetValue<string>("name"),
                    TextAlign = HorizontalAlignment.Right, TypeName = "accounttotal", IsReadOnly = true, DisplayEmptyForZero = true });
            }
           
        }
        void MainRun() {   
            InitGridCols();       
            RefreshGridData();
        }

        void grid_ConfigResetted(object sender, EventArgs e) {
            var col = Form.grid.FindColumn("etypeid_eusercode");
            var col2 = Form.grid.FindColumn("etypeid_efullname");
            // In "D" mode both columns are hidden at design and display level. In any other mode
            // only DesignVisible is restored, and IsVisible is left as the user configured it.
            if (szType == "D") {
                col.DesignVisible = false;
                col.IsVisible = false;
                col2.DesignVisible = false;
                col2.IsVisible = false;
            } else {
                col.DesignVisible = true;
                col2.DesignVisible = true;
            }
        }
        /// <summary>
        /// 设置页面标题
        /// 如果需要特殊处理，请覆盖。
        /// </summary>
        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action) {
            if (Form != null) action.CMReportName = Form.printAction.CMReportName;
        }
        /// <summary>
        /// 设置界面控件
        /// </summary>
        /// <param name="tType"></param>
        private void SetEnable(string tType) {
            if (tType == "D") {
                Form.btnSubject.IsEnabled = false;
                Form.printAction.CMReportName = "职员工资报表-按部门统计";
                Form.grid.FindColumn("etypeid").DesignVisible = false;
                Form.btnDetail.IsEnabled = false;
                Form.btnQueryCond.IsEnabled = false;
            } else {
                Form.printAction.CMReportName = "职员工资报表";
                Form.btnSubject.IsEnabled = true;
                Form.grid.FindColumn("etypeid").DesignVisible = true;
                Form.btnDetail.IsEnabled = true;
                Form.btnQueryCond.IsEnabled = true;
            }
            szType = tType;
        }
        /// <summary>
        /// 按部门统计
        /// </summary>
        internal void btnSubjectClick(object sender, System.EventArgs e) {
            // SetEnable must run before RefreshGridData, because the refresh copies szType, not
            // this entry, into queryParams["Type"].
            queryParams["Type"] = "D";
            SetEnable("D");
            RefreshGridData();
        }
        /// <summary>
        /// 获取查询功能的参数，也用于打印查询条件。
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            var qp = Form.queryParams.Value as HashObject;
            return queryCondition.EmployeePayReportQueryCondition();
        }
        /// <summary>
        /// 显示来自查询界面的条件
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, System.EventArgs e) {
            // Each call builds a new condition dialog. After a failed range check, the message's
            // close callback calls this method again, so the user gets a fresh dialog.
            var condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            var queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();

            queryForm.Form.Ok += new EventHandler<CancelEventArgs>(delegate(object sender1, CancelEventArgs e1) {
                int nBegindate = queryForm.Form.PageParams.GetValue<int>("BeginDate");
                int nEndDate = queryForm.Form.PageParams.GetValue<int>("EndDate");
                // Periods are compared as integers. For example, BeginDate 5 with EndDate 3 is
                // rejected, and nothing is copied into queryParams.
                if (nBegindate > nEndDate) {
                    MessageBoxShowClosedHandler CheckError = delegate() {
                        BtnQueryConditonClick(sender, e1);
                    };
                    MessageBox.Show("开始会计期间大于结束会计期间，请修改。", CheckError);
                    return;
                }
                // Every key from the dialog overwrites the matching query parameter.
                // SetBasicParams then runs before the refresh, so the grid and the condition label
                // both use the new values.
                foreach (string key in queryForm.Form.PageParams.Keys) {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                RefreshGridData();
            });
        }
        /// <summary>
        /// 显示本报表特定的查询信息。如果不需要添加额外的文本，请覆盖这个方法，并不做任何处理.
        /// </summary>
        protected override void ShowQueryParamStr(string queryParamStr) {
            string qp = queryParamStr;
            // Both bounds come from basicParams, so they show the range as it stood after the last
            // SetBasicParams call.
            qp += string.Format(" 统计会计期间：从{0}到{1}", CommonFunc.FormatSimplePeriod(Convert.ToInt32(basicParams.BeginDate)), CommonFunc.FormatSimplePeriod(Convert.ToInt32(basicParams.EndDate)));
            lblCondition.Text = qp;
        }
        /// <summary>
        /// 加载打印主表数据.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e) {
            base.LoadPrintMasterData(ref e);
            Galbenia.Windows.Common.MasterFieldData hoPeriod = new Galbenia.Windows.Common.MasterFieldData();
            hoPeriod.name = "统计会计期间";
            hoPeriod.dataField = hoPeriod.name;
            hoPeriod.value = string.Format("从{0}到{1}", CommonFunc.FormatSimplePeriod(Convert.ToInt32(basicParams.BeginDate)), CommonFunc.FormatSimplePeriod(Convert.ToInt32(basicParams.EndDate)));
            // The period is added both as a field definition and as a value under the same name,
            // so the print template can bind to it.
            e.MasterFields.Add(hoPeriod);
            e.MasterData.Add(hoPeriod.name, hoPeriod.value);
        }

        #region 刷新网格数据
        /// <summary>
        /// 刷新网格数据。
        /// </summary>
        protected override void RefreshGridData() {
            // Writing the mode back on every refresh keeps the pager's query consistent with the
            // buttons set by SetEnable.
            queryParams["Type"] = szType;            
            Form.grid.Pager.Refresh(queryParams);  
            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        #endregion


        internal void BtnHelpClick(object sender, EventArgs e) {
            AppUtils.ExecHelp("工资管理/职员工资报表", false);
        }
        /// <summary>
        /// 明细
        /// </summary>
        internal override void DoBtnDetailClick(object sender, EventArgs e) {
            // Nothing happens without a selected row. The server check stops the detail page from
            // opening for an employee that no longer exists.
            if (Form.grid.SelectedRowData == null) return;
            if (!Service.CheckEmployeeExists(Form.grid.SelectedRowData.GetValue<string>("etypeid"))) {
                MessageBox.Show("选中的职员可能已被删除，请重新查询数据。");
                return;
            }
            var gZEmployePayDetailAction = new GZEmployePayDetailAction();
            Carpa.Collections.IHashObject pageQueryParam = new Carpa.Collections.HashObject();
            pageQueryParam["ETypeId"] = Form.grid.SelectedRowData["etypeid"];
            pageQueryParam["EFullName"] = Form.grid.SelectedRowData["etypeid_efullname"];
            // The detail page receives the period bounds held in queryParams, which the query
            // dialog last filled.
            pageQueryParam["PeriodBegin"] = queryParams["BeginDate"];
            pageQueryParam["PeriodEnd"] = queryParams["EndDate"];

            PageManager.ShowPage(string.Format("{0}/WAManage/Report/GZEmployePayDetail.gaml", "IndustryTrade"), pageQueryParam);
        }

        internal void BtnCloseClick1(object sender, EventArgs e) {
            // In "D" mode, closing returns to the "E" view and refreshes instead of closing the
            // window.
            if (szType == "D") {
                SetEnable("E");
                queryParams["Type"] = "E";
                RefreshGridData();
            } else Form.Close();
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 根据指定的窗体构造报表事件处理实例.
        /// </summary>
        /// <param name="form">窗体.</param>
        public GZEmployePayReportAction(GZEmployePayReportForm form)
            : base(form) {
        }
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public GZEmployePayReportAction() {
        }

        /// <summary>
        /// 创建窗体，供系统内部调用。
        /// </summary>
        protected override GZEmployePayReportForm CreateForm() {
            return GamlReader.LoadForm<GZEmployePayReportForm>("WAManage/Report/GZEmployePayReport.gaml");
        }
        #endregion
    }
}
