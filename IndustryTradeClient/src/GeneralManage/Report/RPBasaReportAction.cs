/*
 * Generic base for report pages. Initialize finds the grid and condition label and reads query
 * parameters from the "queryParams" hidden field. It turns them into TBasicParams, shows their
 * text, and derives function permissions from "powerdetail". The query button opens a condition
 * dialog built by the subclass's GetQueryCondition. Confirming merges the dialog's parameters
 * back, rebuilds the basic params and refreshes the grid. Printing adds begin and end dates to the
 * master data and picks a detail loader by report engine, and print rights come from the
 * PrintDetail permission.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using IndustryTradeServer.GeneralManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using Carpa.Collections;

namespace IndustryTradeClient.GeneralManage.Report
{
    /// <summary>
    /// 报表查询基基类
    /// </summary>
    public abstract class RPBasaReportAction<TForm, TService> : 
        PageAction<TForm, TService> ,
        ClientCommonLibrary.Common.IPrintReportInterceptor,
        ClientCommonLibrary.Common.IPrintReportCheckRight
        where TForm : Form
        where TService : RPBaseReportServiceProxy
    {
        #region 初始化
        /// <summary>
        /// 表格
        /// </summary>
        protected DataGrid grid;

        /// <summary>
        /// 条件列
        /// </summary>
        protected Label lblCondition;

        /// <summary>
        /// 查询的附加参数
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        /// <summary>
        /// 后台传来的参数
        /// </summary>
        protected TBasicParams basicParams = new TBasicParams();

        /// <summary>
        /// 权限明细
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        /// <summary>
        /// ATypeId 和 BTypeId
        /// </summary>
        List<string> typeidFileds = new List<string>() { "ATypeId", "BTypeId" };

        /// <summary>
        /// 构造函数
        /// </summary>
        public RPBasaReportAction()
            : base()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form"></param>
        public RPBasaReportAction(TForm form)
            : base(form)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // InitControls must run first: it supplies the grid, the label and queryParams that
            // SetBasicParams and the label assignment depend on.
            InitControls();
            SetBasicParams();
            this.lblCondition.Text = basicParams.QueryParamStr;
            // queryParams is null when the hidden field's value is not a HashObject; then
            // powerDetail keeps its default instance.
            if (this.queryParams != null)
            {
                // A missing "powerdetail" key is passed as an empty string.
                this.powerDetail = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(queryParams.GetValue<string>("powerdetail", ""));
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected virtual void InitControls()
        {
            this.grid = (DataGrid)this.Form.FindControl("grid");
            this.lblCondition = (Label)this.Form.FindControl("lblCondition");
            // Without the hidden field, the initial empty HashObject stays in use.
            if (Form.FindControl<HiddenField>("queryParams") != null)
            {
                this.queryParams = Form.FindControl<HiddenField>("queryParams").Value as HashObject;
            }
        }

        /// <summary>
        /// 设置基本参数
        /// </summary>
        protected virtual void SetBasicParams()
        {
            basicParams.FromHash(queryParams);
        }

        /// <summary>
        /// 获取查询条件 此处用于业务显示项
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected virtual ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Subclasses that use the query button must override this, or clicking it throws.
            throw new Exception("请重载GetQueryCondition方法来设置Condition。");
        }

        #region Actions

        /// <summary>
        /// 查询条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnQueryConditonClick(System.Object sender, System.EventArgs e)
        {
            // A subclass can cancel opening the dialog by returning false.
            if (!BeforeQueryConditonClick())
                return;
            ClientCommonLibrary.Common.Condition condition = this.GetQueryCondition(new ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                // Each key returned by the dialog overwrites or adds to queryParams; keys the
                // dialog does not return keep their earlier values.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    this.queryParams[key] = queryForm.Form.PageParams[key];
                }
                // basicParams is rebuilt before the refresh so QueryParamStr shows the new
                // conditions.
                this.SetBasicParams();
                this.AfterQueryConditonClick();
            };

        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void BtnCloseClick(System.Object sender, System.EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// 查询条件前抛出方法
        /// </summary>
        protected virtual bool BeforeQueryConditonClick()
        {
            return true;
        }

        /// <summary>
        /// 查询条件后抛出方法
        /// </summary>
        protected virtual void AfterQueryConditonClick()
        {
            // Default follow-up reloads the grid; overrides that skip this leave old rows shown.
            this.RefreshGridData();
        }

        /// <summary>
        /// 刷新表格
        /// </summary>
        protected void RefreshGridData()
        {
            // The grid is reloaded with the full queryParams, then the label is set to the
            // matching condition text.
            grid.Pager.Refresh(queryParams);
            this.lblCondition.Text = basicParams.QueryParamStr;
        }
        #endregion
        #endregion
        
        #region 打印浏览相关方法&属性
        #region 组织主表子表数据层次方法（可重写）
        /// <summary>
        /// 加载主数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // After the common master fields, "开始日期" and "结束日期" are appended only when queryParams
            // holds BeginDate or EndDate respectively.
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);
            Galbenia.Windows.Common.MasterFieldData temp;
            if (queryParams.ContainsKey("BeginDate"))
            {
                temp = new Galbenia.Windows.Common.MasterFieldData();
                temp.name = "开始日期";
                temp.dataField = temp.name;
                // An existing BeginDate key with no stored value is printed as "".
                temp.value = queryParams.GetValue("BeginDate", "");
                e.MasterFields.Add(temp);
                e.MasterData.Add(temp.name, temp.value);
            }
            if (queryParams.ContainsKey("EndDate"))
            {
                temp = new Galbenia.Windows.Common.MasterFieldData();
                temp.name = "结束日期";
                temp.dataField = temp.name;
                temp.value = queryParams.GetValue("EndDate", "");
                e.MasterFields.Add(temp);
                e.MasterData.Add(temp.name, temp.value);
            }
        }

        /// <summary>
        /// 加载明细数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadOldPrintDetailData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Used when the report does not use the Carpa engine; override to reshape legacy
            // detail rows.
            ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData(ref e);
        }
        /// <summary>
        /// Used when e.Sender.IsUsingCarpaReport is true.
        /// </summary>
        protected virtual void LoadCarpaPrintDetailData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        #endregion

        #region IPrintReportInterceptor 成员
        /// <summary>
        /// IPrintReportInterceptor 
        /// </summary>
        /// <param name="e"></param>
        public void DoBeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            //主数据
            this.LoadPrintMasterData(ref e);
            //明细数据
            if (e.Sender.IsUsingCarpaReport)
                this.LoadCarpaPrintDetailData(ref e);
            else
                this.LoadOldPrintDetailData(ref e);
            //执行打印或者预览
            e.DoReport();
        }

        /// <summary>
        /// No after-print step is performed for report pages.
        /// </summary>
        public void DoAfterReport(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        #endregion

        #region IPrintReportCheckRight
        public bool HasPrintRight()
        {
            // Print is allowed only when the PrintDetail flag parsed from "powerdetail" in
            // Initialize is set.
            return this.powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.PrintDetail];
        }
        #endregion
        #endregion
    }
}
