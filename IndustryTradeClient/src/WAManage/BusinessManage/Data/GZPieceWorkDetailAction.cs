/*
 * Drives a piece-work wage detail report. The user picks a date range and employee in a query
 * dialog, the service returns matching rows into the grid, and the chosen parameters are kept in
 * basicParams. When printing, the grid's lookup columns are refreshed, the query range and
 * employee are added as header fields, and detail data is loaded in the format of the active
 * report engine before the report runs. basicParams is also restored from a hidden form field at
 * initialization, so a print made before any query still has header values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.WAManage.BusinessManage.Data;
using IndustryTradeServer.WAManage.BusinessManage.Data.Proxy;
using ClientCommonLibrary.Bills.Common;


namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    /// <summary>
    /// 报表窗口1事件处理类
    /// </summary>
    public class GZPieceWorkDetailAction : PageAction<GZPieceWorkDetailForm, GZPieceWorkDetailServiceProxy>, IPrintReportInterceptor
    {
        private int nPeriod;
        private bool bAllot = false;
        private TBasicParams basicParams = new TBasicParams();

        public GZPieceWorkDetailAction(GZPieceWorkDetailForm form)
            : base(form)
        {
        }

        public GZPieceWorkDetailAction()
        {
        }

        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns>窗体对象</returns>
        protected override GZPieceWorkDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GZPieceWorkDetailForm>("WAManage/BusinessManage/Data/GZPieceWorkDetail.gaml");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The period index comes from the SelectIndex parameter, and Allot must be stored in
            // ServerContext as a bool, since the unboxing cast throws if the value is null or of
            // another type.
            nPeriod = PageParams.GetValue<int>("SelectIndex");
            bAllot = (bool)ServerContext["Allot"];

            IHashObject hashQueryParams = (IHashObject)((EditControl)this.Form.FindControl<HiddenField>("queryParams")).Value;
            if (hashQueryParams != null)
                this.basicParams.FromHash(hashQueryParams);
        }

        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The shared master data is loaded first, and the three report-specific fields are
            // appended after it.
            PrintCommon.LoadPrintMasterData(ref e);

            #region 头信息
            // Each header field is added both to MasterFields and, under the same name, to
            // MasterData; dataField equals name, so the report finds the value by that name.
            MasterFieldData Masterdata = new MasterFieldData();
            Masterdata.name = "开始日期";
            Masterdata.dataField = Masterdata.name;
            Masterdata.value = this.basicParams.BeginDate;

            e.MasterFields.Add(Masterdata);
            e.MasterData[Masterdata.name] = Masterdata.value;

            Masterdata = new MasterFieldData();
            Masterdata.name = "结束日期";
            Masterdata.dataField = Masterdata.name;
            Masterdata.value = this.basicParams.EndDate;

            e.MasterFields.Add(Masterdata);
            e.MasterData[Masterdata.name] = Masterdata.value;

            Masterdata = new MasterFieldData();
            Masterdata.name = "内部职员";
            Masterdata.dataField = Masterdata.name;
            Masterdata.value = this.basicParams.String01;

            e.MasterFields.Add(Masterdata);
            e.MasterData[Masterdata.name] = Masterdata.value;

            #endregion
        }

        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        private void ReSetPrintDataGrid()
        {
            CMXWGrid frmGrid = ((GZPieceWorkDetailForm)Form).grid;
            for (int i = 0; i < frmGrid.RecordCount; i++)
            {
                IHashObject rowData = frmGrid.GetRowData(i);

                // Each lookup update rewrites the row into the grid only when SetBaseLocalRowData
                // returns true, so a row can be modified twice, once per lookup.
                if (CommonFunc.SetBaseLocalRowData(rowData, "gxtype", "gxtypeid", rowData.GetValue<string>("gxtypeid", ""))) frmGrid.ModifyRowData(i, rowData, true);
                if (CommonFunc.SetBaseLocalRowData(rowData, "employee", "etypeid", rowData.GetValue<string>("etypeid", ""))) frmGrid.ModifyRowData(i, rowData, true);
            }
        }

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The order matters: grid rows are updated first, then the header fields, then the
            // detail data in the format of the report engine in use, and only then is the report
            // run.
            ReSetPrintDataGrid();

            LoadPrintMasterData(ref e);

            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);

            e.DoReport();
        }

        /// <summary>
        /// 应该具体的打印业务对象重写
        /// </summary>
        /// <param name="e"></param>
        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnQueryClick(object sender, EventArgs e)
        {
            ReportQueryCondition condition = new ReportQueryCondition(this.basicParams);
            ClientCommonLibrary.Common.Condition formCondition = condition.PieceWorkInputCondition();

            BaseQueryFormAction queryform = new BaseQueryFormAction(formCondition);

            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object sa, CancelEventArgs ea)
            {
                // Only the begin date is checked against the period bounds from ServerContext; the
                // end date only has to not precede the begin date.
                DateTime begin = (DateTime)this.ServerContext["Begin"];
                DateTime end = (DateTime)this.ServerContext["End"];

                DateTime d1 = DateTime.Parse(queryform.PageParams.GetValue<string>("BeginDate"));
                DateTime d2 = DateTime.Parse(queryform.PageParams.GetValue<string>("EndDate"));

                UIUtils.CheckError(d1.CompareTo(d2) > 0, "结束日期不能小于开始日期。");
                UIUtils.CheckError(d1.CompareTo(begin) < 0 || d1.CompareTo(end) > 0, "开始日期不能在所选会计期间之外。");

                // Results arrive in a callback, where the grid, the period text and basicParams
                // are updated together.
                Service.GetList(queryform.PageParams.GetValue<string>("BeginDate"), queryform.PageParams.GetValue<string>("EndDate"), queryform.PageParams.GetValue<string>("ETypeId"), delegate(IList list)
                {
                    this.Form.grid.DataSource = list;
                    this.Form.txtPeriod.Text = queryform.PageParams.GetValue<string>("QueryParamStr");

                    // A clone of the query parameters is stored, so later prints use this query's
                    // range and employee.
                    IHashObject cloneParams = queryform.PageParams.Clone();
                    this.basicParams.FromHash(cloneParams);
                });
            };
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// 帮助按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnHClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资录入/工资录入", false);
        }
    }
}
