/*
 * Runs the piece-work wage entry page for one accounting period. It lists records in a grid, opens
 * dialogs to add, add by template or edit them, deletes them, re-queries with new filters and
 * prepares data for printing. nPeriod and basicParams are set in Initialize and shared by all
 * handlers; basicParams holds the current date range and employee filter, and every refresh after
 * a change calls GetList with its BeginDate, EndDate and ETypeId. Actions that change data first
 * check that the account set is formal, that wages for nPeriod are not yet allotted, and that
 * nPeriod is not before the service's GetCWPeriod. For printing, DoBeforePrint fills the header
 * fields, then the detail rows for the report style, and finally calls DoReport.
 */
namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    using System;
    using Carpa.Collections;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.CommonBox;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeServer.WAManage.BusinessManage.Data.Proxy;

    /// <summary>
    /// 计件工资录入Action添加 打印功能
    /// </summary>
    public class GZPieceWorkInputAction : PageAction<GZPieceWorkInputForm, GZPieceWorkInputServiceProxy>, IPrintReportInterceptor
    {
        #region 私有属性

        /// <summary>
        /// 当前会计期间
        /// </summary>
        private int nPeriod;

        /// <summary>
        /// Current query filter, loaded from the form's hidden "queryParams" field and replaced
        /// after each successful query; refreshes and print headers read from it.
        /// </summary>
        private TBasicParams basicParams = new TBasicParams();

        #endregion

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            // The period index arrives as page parameter "SelectIndex" and is used in every guard,
            // every dialog and the print header.
            nPeriod = PageParams.GetValue<int>("SelectIndex");

            bool temp = (bool)ServerContext["Allot"];

            // If the hidden field holds no IHashObject, basicParams keeps its default values.
            Carpa.Collections.IHashObject myParams = Form.FindControl<Galbenia.Windows.Controls.HiddenField>("queryParams").Value as Carpa.Collections.IHashObject;
            if (myParams != null)
            {
                basicParams.FromHash(myParams);
            }
        }
        #endregion

        #region 公共方法


        #region 添加打印提示
        /// <summary>
        /// 首次初始化打印主表数据。在此方法可添加条件以关闭报表打印。
        /// 原型:protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        /// </summary>
        /// <param name="e">打印预处理拦截器事件参数</param>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Common master data is loaded first; each extra header field is then added both to
            // MasterFields and, under the same name, to MasterData.
            PrintCommon.LoadPrintMasterData(ref e);
            MasterFieldData masterFild = new MasterFieldData();
            masterFild.name = "开始日期";
            masterFild.dataField = masterFild.name;
            masterFild.value = basicParams.BeginDate;
            e.MasterFields.Add(masterFild);
            e.MasterData.Add(masterFild.name, masterFild.value);
            masterFild = new MasterFieldData();
            masterFild.name = "结束日期";
            masterFild.dataField = masterFild.name;
            masterFild.value = basicParams.EndDate;
            e.MasterFields.Add(masterFild);
            e.MasterData.Add(masterFild.name, masterFild.value);
            masterFild = new MasterFieldData();
            masterFild.name = "会计期间";
            masterFild.dataField = masterFild.name;
            // The period is printed as its plain number; for example, 3 becomes "3".
            masterFild.value = nPeriod.ToString();
            e.MasterFields.Add(masterFild);
            e.MasterData.Add(masterFild.name, masterFild.value);

            if (basicParams.queryFields != null)
            {
                // Only labelled, non-range query fields are considered, and of those only the one
                // labelled "内部职员" is printed, with the text chosen in the query.
                foreach (QueryFields query in basicParams.queryFields)
                {
                    if (string.IsNullOrEmpty(query.label))
                        continue;
                    if (query.labelQueryType == LabelQueryType.Range)
                        continue;
                    if (query.label == "内部职员")
                    {
                        masterFild = new MasterFieldData();
                        masterFild.name = query.label;
                        masterFild.dataField = masterFild.name;
                        masterFild.value = query.text;
                        e.MasterFields.Add(masterFild);
                        // Set through the indexer rather than Add, so an existing entry with that
                        // name is overwritten.
                        e.MasterData[masterFild.name] = masterFild.value;
                    } 
                }
            }



        }
        #endregion

        #region 旧报表打印
        /// <summary>
        /// 旧报表设计格式打印。在此方法重载可重新定义部分数据明细再打印(注：当IsUsingCarpaReport为False时执行此方法，否则执行Carpa标准报表打印方式)
        /// 原型:protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        /// </summary>
        /// <param name="e">打印预处理拦截器事件参数</param>
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Both print styles take their detail rows from GetPrintDataGrid.
            PrintCommon.LoadOldPrintDetailData(ref e, this.GetPrintDataGrid());
        }
        #endregion

        #region Carpa标准报表打印
        /// <summary>
        /// 报表有标准打印格式打印。当IsUsingCarpaReport属性为True时执行此方法
        /// 原型:protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        /// </summary>
        /// <param name="e">打印预处理拦截器事件参数</param>
        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e, this.GetPrintDataGrid());
        }
        #endregion

        /// <summary>
        /// Walks every grid row and lets CommonFunc.SetBaseLocalRowData fill "gxtype" from the
        /// row's "gxtypeid" (an empty string when absent); rows it reports as changed are written
        /// back. The returned grid is Form.grid itself, so those changes also stay on screen.
        /// </summary>
        private CMXWGrid GetPrintDataGrid()
        {
            CMXWGrid printGrid = Form.grid;
            for (int i = 0; i < printGrid.RecordCount; i++)
            {
                IHashObject rData = printGrid.GetRowData(i);
                if (CommonFunc.SetBaseLocalRowData(rData, "gxtype", "gxtypeid", rData.GetValue<string>("gxtypeid", "")))
                    printGrid.ModifyRowData(i, rData, true);
            }
            return printGrid;
        }

        /// <summary>
        /// 打印预处理拦截器(绑定及预处理打印数据)
        /// 原型:void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        /// </summary>        
        /// <param name="e">打印预处理拦截器事件参数</param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            //首次初始化打印主表数据。在此方法可添加条件以关闭报表打印。
            this.LoadPrintMasterData(ref e);

            // The report's IsUsingCarpaReport flag picks the detail loader. Master fields are
            // always loaded before it, and DoReport always runs last.
            if (e.Sender.IsUsingCarpaReport)
            {
                //报表有标准打印格式打印。当IsUsingCarpaReport属性为True时执行此方法
                this.LoadCarpaPrintDetailData(ref e);
            }
            else
            {
                //旧报表设计格式打印。在此方法重载可重新定义部分数据明细再打印(注：当IsUsingCarpaReport为False时执行此方法，否则执行Carpa标准报表打印方式)
                this.LoadOldPrintDetailData(ref e);
            }
            e.DoReport();
        }

        /// <summary>
        /// 打印后处理拦截器
        /// 原型:void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        /// </summary>
        /// <param name="e">打印后处理拦截器事件参数</param>
        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        #endregion

        #region gui 主界面
        internal void btnAddByTemplateClick(object sender, EventArgs e)
        {
            // The guards run in order: a formal account set, wages for nPeriod not allotted, and
            // nPeriod not before the financial period. For example, nPeriod 3 with GetCWPeriod 5
            // is rejected, while 5 with 5 passes.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(this.Service.CheckAllot(this.nPeriod), "当月工资已分配，不允许按模板添加操作。");
            UIUtils.CheckError(nPeriod < this.Service.GetCWPeriod(), "当前期间财务已结账，不允许按模板添加计件工资。");

            GZPieceWorkAddByTemplateAction dlg = new GZPieceWorkAddByTemplateAction();
            // The template dialog receives the period number and the period bounds from
            // ServerContext "Begin" and "End".
            dlg.PageParams["Period"] = this.nPeriod;
            dlg.PageParams["PeriodStartDate"] = ServerContext["Begin"];
            dlg.PageParams["PeriodEndDate"] = ServerContext["End"];
            dlg.ExecuteModal();
            // When the dialog confirms, the grid is reloaded with the filter held in basicParams,
            // not with the dialog's values.
            dlg.Form.Ok += (se, ea) =>
            {
                this.Service.GetList(basicParams.BeginDate, basicParams.EndDate, basicParams.ETypeId, list =>
                {
                    this.Form.grid.DataSource = list;
                });
            };
        }

        internal void btnQueryClick(object sender, EventArgs e)
        {
            #region 普通条件查询
            ReportQueryCondition report_query = new ReportQueryCondition(basicParams);
            Condition query_condition = report_query.PieceWorkInputCondition();
            BaseQueryFormAction queryform = new BaseQueryFormAction(query_condition);
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sa, ea) =>
            {
                #region 会计间判断
                // After the dialog's Ok, the begin date must not be after the end date, and both
                // dates must lie within the period bounds from ServerContext, inclusive. For
                // example, with bounds from day 1 to day 31, a begin of 5 and an end of 2 fails
                // the first check. Each failure shows a message and reopens the query by calling
                // btnQueryClick again.
                DateTime indate_ben = (DateTime)ServerContext["Begin"];
                DateTime indate_end = (DateTime)ServerContext["End"];

                // Both dates are parsed from the dialog's string parameters with DateTime.Parse,
                // which throws on text it cannot read.
                DateTime begindate = DateTime.Parse(queryform.PageParams.GetValue<string>("BeginDate"));
                DateTime enddate = DateTime.Parse(queryform.PageParams.GetValue<string>("EndDate"));

                if (begindate.CompareTo(enddate) > 0)
                {
                    MessageBox.Show("结束日期不能小于开始日期。", () => { this.btnQueryClick(sender, e); });
                }
                else if (begindate.CompareTo(indate_ben) < 0 || begindate.CompareTo(indate_end) > 0)
                {
                    MessageBox.Show("开始日期不能在所选会计期间之外。", () => { this.btnQueryClick(sender, e); });
                }
                else if (enddate.CompareTo(indate_ben) < 0 || enddate.CompareTo(indate_end) > 0)
                {
                    MessageBox.Show("结束日期不能在所选会计期间之外。", () => { this.btnQueryClick(sender, e); });
                }
                else
                {
                    // The list is fetched with the dialog's values rather than with basicParams.
                    this.Service.GetList(queryform.PageParams.GetValue<string>("BeginDate"), queryform.PageParams.GetValue<string>("EndDate"), queryform.PageParams.GetValue<string>("ETypeId"), list =>
                    {
                        this.Form.grid.DataSource = list;
                        // The caption combines the dialog's QueryParamStr with the formatted
                        // period.
                        this.Form.txtPeriod.Text = queryform.PageParams.GetValue<string>("QueryParamStr") + "  会计期间：" + CommonFunc.FormatSimplePeriod(this.nPeriod);
                        if (queryform.PageParams != null)
                        {
                            // basicParams is replaced only after the list arrives, so later
                            // refreshes and printing use this filter.
                            basicParams.FromHash(queryform.PageParams);
                        }
                    });
                }
                #endregion
            };
            #endregion
        }

        internal void btnUpdateClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(this.Service.CheckAllot(this.nPeriod), "当月工资已分配，不允许修改操作。");
            UIUtils.CheckError(nPeriod < this.Service.GetCWPeriod(), "当前期间财务已结账，不允许修改计件工资。");

            // Nothing happens without a selected row, or when its id is not positive (a missing id
            // counts as 0).
            if (this.Form.grid.SelectedRowData != null)
            {
                int id = this.Form.grid.SelectedRowData.GetValue<int>("id", 0);
                // The selection index is captured now so it can be restored after the reload.
                int selectedIndex = this.Form.grid.SelectedRowIndex;
                if (id > 0)
                {
                    // A row with a non-empty "number" came from a work ticket and is rejected.
                    UIUtils.CheckError(!string.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("number")), "从工票读取的工序工资不允许修改操作。");
                    GZPieceWorkEditAction dlg = new GZPieceWorkEditAction();
                    dlg.PageParams["Period"] = this.nPeriod;
                    dlg.PageParams["PeriodBeginDate"] = ServerContext["Begin"];
                    dlg.PageParams["PeriodEndDate"] = ServerContext["End"];
                    // Unlike BtnAddClick, which opens the same dialog, this call passes the
                    // selected id as PieceWorkId.
                    dlg.PageParams["PieceWorkId"] = id;
                    dlg.ExecuteModal();
                    dlg.Form.Ok += (se, ea) =>
                    {
                        this.Service.GetList(basicParams.BeginDate, basicParams.EndDate, basicParams.ETypeId, list =>
                        {
                            this.Form.grid.DataSource = list;
                            this.Form.grid.SelectedRowIndex = selectedIndex;
                        });
                    };
                }
            }
        }

        internal void btnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            // The account-set check runs before the selection check, and an empty selection
            // returns silently before any service call is made.
            if (this.Form.grid.SelectedRowIndex < 0)
                return;
            UIUtils.CheckError(this.Service.CheckAllot(this.nPeriod), "当月工资已分配，不允许删除操作。");
            UIUtils.CheckError(nPeriod < this.Service.GetCWPeriod(), "当前期间财务已结账，不允许删除计件工资。");

            MessageBox.ConfirmOk("是否确定删除当前选中的数据？", () =>
            {
                // The id is read when the user confirms, from whichever row is selected at that
                // moment.
                int id = this.Form.grid.SelectedRowData.GetValue<int>("id");
                // After the server deletes the record, the grid is reloaded with the basicParams
                // filter.
                this.Service.DelSalaryPiece(id, () =>
                {
                    this.Service.GetList(basicParams.BeginDate, basicParams.EndDate, basicParams.ETypeId, list =>
                    {
                        this.Form.grid.DataSource = list;
                    });
                });
            });
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(this.Service.CheckAllot(this.nPeriod), "当月工资已分配，不允许增加操作。");
            UIUtils.CheckError(nPeriod < this.Service.GetCWPeriod(), "当前期间财务已结账，不允许添加计件工资。");

            GZPieceWorkEditAction dlg = new GZPieceWorkEditAction();
            dlg.PageParams["Period"] = this.nPeriod;
            dlg.PageParams["PeriodBeginDate"] = ServerContext["Begin"];
            dlg.PageParams["PeriodEndDate"] = ServerContext["End"];
            dlg.ExecuteModal();

            // This dialog reports a saved record through OnUpdateListAfterAdd rather than Form.Ok,
            // and each time it fires, the grid is reloaded.
            dlg.OnUpdateListAfterAdd += () =>
            {
                this.Service.GetList(basicParams.BeginDate, basicParams.EndDate, basicParams.ETypeId, list =>
                {
                    this.Form.grid.DataSource = list;
                });
            };
        }

        internal void btnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// 无参数
        /// 原 型:void btnHelp_Click(object sender, EventArgs e)
        /// </summary>
        /// <param name="sender">发送器</param>
        /// <param name="e">事件参数</param>
        internal void btnHelp_Click(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资录入/工资录入", false);
        }
        #endregion

        /// <summary>
        /// 初始化一个新的实例
        /// </summary>
        /// <param name="form">所属窗体</param>
        public GZPieceWorkInputAction(GZPieceWorkInputForm form)
            : base(form)
        {
        }

        public GZPieceWorkInputAction()
        {
        }

        protected override GZPieceWorkInputForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<GZPieceWorkInputForm>("WAManage/BusinessManage/Data/GZPieceWorkInput.gaml");
        }
    }
}
