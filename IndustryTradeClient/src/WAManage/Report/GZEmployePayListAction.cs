/*
 * Builds a pay-list report grid that can be viewed per employee ("E") or per department ("D").
 * Initialize sets the hierarchy field names and the period. InitMainGrid then adds one numeric
 * column for each salary item the service returns. The szType flag is shared by the toggle
 * handler, the config-reset handler and RefreshGridData: it decides which employee columns show
 * and is sent as the "Type" query parameter. The query dialog checks the chosen period through the
 * service, merges its parameters and refreshes, and each refresh pages the grid and rewrites the
 * condition label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;

using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.Report;
using CommonClient.CommonBox;
using IndustryTradeServer.WAManage.Report.Proxy;

using DW = System.Windows;
using CommonClient.Common;

namespace IndustryTradeClient.WAManage.Report
{
    public class GZEmployePayListAction : GatherReportParentAction<GZEmployePayListForm, GZEmployePayListServiceProxy>
    {

        #region 变量
        IHashObject pageQueryParam = new HashObject();
        /// <summary>
        /// Holds "E" or "D". It is set to "E" in Initialize and flipped only by btnSubjectClick.
        /// </summary>
        private string szType;

        #endregion

        #region 构造函数 Constructor

        public GZEmployePayListAction(GZEmployePayListForm form)
            : base(form)
        {
        }

        public GZEmployePayListAction()
        {
        }


        protected override GZEmployePayListForm CreateForm()
        {
            return GamlReader.LoadForm<GZEmployePayListForm>("WAManage/Report/GZEmployePayList.gaml");
        }

        #endregion

        #region override 方法
        public override void Initialize()
        {
            typeidFieldName = "dtypeid";

            sonnumname = "dtypeid_dsonnum";

            //特别注意：若存在此属性且不为空，前台 PreLevel 、 OnDBClick 等一系列的与上级密切相关的操作都会调用，如果个别情况不需要隐藏，需重写方法。
            parIdName = "DTypeID";

            isShowListView = false;
            isshowAllType = false;

            // The QueryPeriod setter replaces 0 with Service.GetCWPeriod, so a zero "SelectIndex"
            // falls back to the service's period.
            QueryPeriod = PageParams.GetValue<int>("SelectIndex");

            // szType must be set before InitMainGrid runs, because that method reads it to decide
            // whether the etypeid column is shown.
            szType = "E";
            base.Initialize();
            InitMainGrid();

            (Form.grid as XWGrid).ConfigResetted += grid_ConfigResetted;
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            //对表头信息进行赋值
            foreach (MasterFieldData data in e.MasterFields)
            {
                // Only the first master field named "会计期间" is overwritten. Both the field and the
                // MasterData entry get the formatted QueryPeriod so the printed header matches the
                // query.
                if (data.name == "会计期间")
                {
                    data.value = CommonFunc.FormatSimplePeriod(QueryPeriod);
                    e.MasterData[data.name] = data.value;
                    break;
                }
            }
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            // Copies the print name, which btnSubjectClick switches between the per-employee and
            // per-department titles.
            if (Form != null)
                action.CMReportName = Form.printAction.CMReportName;

        }

        private void grid_ConfigResetted(object sender, EventArgs e)
        {
            Column col1 = (Form.grid as DataGrid).FindColumn("etypeid_eusercode");
            Column col2 = (Form.grid as DataGrid).FindColumn("etypeid_efullname");

            // After a column config reset, department mode forces the employee code and name
            // columns hidden. Employee mode restores only their design visibility and leaves
            // IsVisible as the reset left it.
            if (szType == "D")
            {
                col1.DesignVisible = false;
                col1.IsVisible = false;
                col2.DesignVisible = false;
                col2.IsVisible = false;
            }
            else
            {
                col1.DesignVisible = true;
                col2.DesignVisible = true;
            }
        }

        #endregion

        #region Action

        private void MainRun()
        {
            InitMainGrid();
            RefreshGridData();
        }

        private void InitMainGrid()
        {
            // Any szType other than "E" or "D" leaves the etypeid column untouched.
            if (szType == "E")
                (Form.grid as DataGrid).FindColumn("etypeid").DesignVisible = true;
            else if (szType == "D")
                (Form.grid as DataGrid).FindColumn("etypeid").DesignVisible = false;

            IList list = this.Service.GetSalaryItemList();
            int index = 0;
            // Items whose "type" is "D" (case-insensitive) go just before YKTotal, and all others
            // go before YFTotal. Because the index is looked up again for every item, items keep
            // their service order within each group. For example, D-items A then B end up as A, B,
            // YKTotal. The data field is "salaryitem" plus the item id, so id 7 gives
            // "salaryitem7".
            foreach (HashObject o in list)
            {
                if (o.GetValue<string>("type").ToUpper() == "D")
                    index = (Form.grid as DataGrid).Columns.IndexOf((Form.grid as DataGrid).FindColumn("YKTotal"));
                else
                    index = (Form.grid as DataGrid).Columns.IndexOf((Form.grid as DataGrid).FindColumn("YFTotal"));
                (Form.grid as DataGrid).Columns.Insert(index, new XWNumberColumn()
                {
                    DataField = string.Format("salaryitem{0}", o.GetValue<int>("id")),
                    Caption = o.GetValue<string>("name"),
                    TextAlign = DW.HorizontalAlignment.Right,
                    TypeName = "accounttotal",
                    IsReadOnly = true,
                    DisplayEmptyForZero = true
                });
            }
        }

        /// <summary>
        /// Builds a read-only expression column that shows a total summary, auto-sizes its width
        /// and leaves zero cells blank.
        /// </summary>
        private XWExpressionNumberColumn CreateCol(string caption, string dataField)
        {
            return new XWExpressionNumberColumn()
            {
                Caption = caption,
                DataField = dataField,
                SummaryKind = ColumnSummaryKind.Total,
                TypeName = "accounttotal",
                IsReadOnly = true,
                DisplayEmptyForZero = true,
                Width = DataGridLength.Auto
            };
        }

        internal void btnSubjectClick(object sender, EventArgs e)
        {
            // Switching to department mode shows the PreLevel button and hides etypeid. Switching
            // back hides PreLevel and restores only the design visibility of etypeid. The refresh
            // then sends the new Type.
            if (szType == "E")
            {
                szType = "D";
                Form.btnSubject.Text = "按人员查看";
                Form.printAction.CMReportName = "工资发放表(按部门)";
                base.Form.btnPreLevel.IsVisible = true;

                (Form.grid as DataGrid).FindColumn("etypeid").DesignVisible = false;
                (Form.grid as DataGrid).FindColumn("etypeid").IsVisible = false;
            }
            else
            {
                szType = "E";
                Form.btnSubject.Text = "按部门查看";
                Form.printAction.CMReportName = "工资发放表";
                base.Form.btnPreLevel.IsVisible = false;

                (Form.grid as DataGrid).FindColumn("etypeid").DesignVisible = true;
            }
            RefreshGridData();

        }

        #endregion

        #region 查询条件对话框
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The dialog offers only a period condition.
            return queryCondition.PeriodQueryCondition();
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // The passed string is ignored, so the label always shows the formatted QueryPeriod.
            lblCondition.Text = "会计期间： " + CommonFunc.FormatSimplePeriod(QueryPeriod);
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            var queryForm = new BaseQueryFormAction(condition);

            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (sender1, e1) =>
            {
                // If CheckOpenPeriod throws, its message is shown and the handler returns before
                // copying parameters or refreshing, so the previous query stays in place.
                try
                {
                    //（反）审核月份判断
                    QueryPeriod = this.Service.CheckOpenPeriod(queryForm.Form.PageParams.GetValue<int>("SelectIndex"));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                // Every dialog parameter overwrites the same key in queryParams. This runs before
                // SetBasicParams and the refresh so both see the new values.
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }

                this.SetBasicParams();
                this.RefreshGridData();
            };
        }

        protected override void RefreshGridData()
        {
            // Type and period are written on every refresh so the server always gets the current
            // view mode. Period and InheritPeriod receive the same value.
            queryParams["Type"] = szType;
            queryParams["Period"] = QueryPeriod;
            queryParams["InheritPeriod"] = QueryPeriod;
            queryParams["DTypeID"] = queryParams["DTypeID"];
            grid.Pager.Refresh(queryParams, new Action(delegate
            {
               
                if (base.GetPreLevelVisible() && !this.queryParams.GetValue<bool>("IsGroup"))
                {
                    // The PreLevel button is enabled only when isGroup is true and the parent id
                    // is neither "00000" nor empty. A missing key defaults to "00000", which keeps
                    // the button disabled.
                    base.SetPreLevelEnable(this.queryParams.GetValue<string>(parIdName, "00000") != "00000" && this.queryParams.GetValue<string>(parIdName) != "" && isGroup);
                }

            }));
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        #endregion

        #region 帮助

        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资发放/工资发放表", false);
        }

        #endregion

        private int _queryPeriod;
        private int QueryPeriod
        {
            get
            {
                return _queryPeriod;
            }
            set
            {
                // A getter read never calls the service. Only assigning 0 triggers the GetCWPeriod
                // lookup.
                _queryPeriod = value == 0 ? this.Service.GetCWPeriod() : value;
            }
        }
    }
}
