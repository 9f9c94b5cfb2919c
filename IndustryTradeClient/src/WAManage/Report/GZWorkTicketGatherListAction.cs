/*
 * Drives a work-ticket gather report whose grouping is chosen by an index, nShowType, read from
 * page parameters at start-up and from the query parameters after each query dialog. InitData maps
 * that index to the field names the base class uses for drill-down. MainRun then reshapes the grid
 * columns and the row double-click handler to match, and it runs on form load and after each
 * query. Double-clicking a row moves down one level when CheckSonnum accepts it. The detail button
 * first checks a permission, then opens the detail page filtered by the selected row.
 */
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.WAManage.Report.Proxy;
using System;
using System.Collections.Generic;

namespace IndustryTradeClient.WAManage.Report
{
    /// <summary>
    /// 工艺作业工票汇总表
    /// </summary>
	public class GZWorkTicketGatherListAction : GatherReportParentAction<GZWorkTicketGatherListForm, GZWorkTicketGatherListServiceProxy>
	{
        /// <summary>
        /// One column instance is kept for the life of the action. MainRun removes any "number"
        /// column before it may insert this one again, so the grid never holds it twice.
        /// </summary>
        TextColumn col = new TextColumn { DataField = "number", Caption = "任务单号" };
        /// <summary>
        /// 0-按工作组类型 1-按工时类型 2-按任务 3-按工序类型 4-按员工类型 5-按工序项目
        /// </summary>
        int nShowType;
        public override void Initialize()
        {
            // The index is read before InitData and base.Initialize, so the field names are
            // already set when the base initialisation runs.
            nShowType = PageParams.GetValue<int>("SelectIndex");
            InitData();
            this.isShowListView = true;
            this.isshowAllType = false;
            base.Initialize();
        }

        private void InitData()
        {
            // Clearing szTypeId puts the drill-down back at the top level, and parIdName is set to
            // name that same key.
            this.queryParams["szTypeId"] = "";
            parIdName = "szTypeId";
            // Both names are cleared first, so any index the switch does not handle, such as 2 or
            // 5, leaves them empty. Case 0 sets no child-count field, so sonnumname stays empty
            // for it.
            typeidFieldName = sonnumname = "";
            switch (nShowType)
            {
                case 0://按工作组类型
                    typeidFieldName = "gztypeid";
                    break;
                case 1://按工时类型
                    typeidFieldName = "wtypeid";
                    sonnumname = "wtypeid_wsonnum";
                    break;
                case 3://按工序类型
                    typeidFieldName = "gxtypeid";
                    sonnumname = "gxtypeid_gxsonnum";
                    break;
                case 4://按员工
                    typeidFieldName = "etypeid";
                    sonnumname = "etypeid_esonnum";
                    break;
            }
        }

        private void MainRun()
        {
            // Every type column is hidden first, and the switch then shows only the one for the
            // current grouping.
            Form.grid.AllowResetConfig = false;
            Form.grid.FindColumn("gztypeid").DesignVisible = false;
            Form.grid.FindColumn("wtypeid").DesignVisible = false;
            // Only "number" gets a null check, because it exists only after an earlier run of
            // MainRun inserted it.
            if (Form.grid.FindColumn("number") != null)
                Form.grid.Columns.Remove(Form.grid.FindColumn("number"));
            Form.grid.FindColumn("gxtypeid").DesignVisible = false;
            Form.grid.FindColumn("etypeid").DesignVisible = false;
            //0-按工作组类型 1-按工时类型 2-按任务 3-按工序类型 4-按员工类型 5-按工序项目
            Form.grid.RowDoubleClick -= new EventHandler(DoRowDblClick);
            switch (nShowType)
            {
                case 0:
                    Form.grid.FindColumn("gztypeid").DesignVisible = true;
                    Form.grid.RowDoubleClick -= new EventHandler(DoRowDblClick);
                    break;
                case 1:
                    Form.grid.FindColumn("wtypeid").DesignVisible = true;
                    Form.btnListView.IsEnabled = true;
                    // Removing a handler that is not attached does nothing, but adding one that
                    // already is attaches it twice, so the handler is removed before the switch
                    // and added here only once.
                    Form.grid.RowDoubleClick += new EventHandler(DoRowDblClick);
                    break;
                case 2:
                    //按任务时需要显示任务单号
                    Form.grid.Columns.Insert(0, col);
                    Form.grid.RowDoubleClick -= new EventHandler(DoRowDblClick);
                    break;
                case 3:
                    Form.grid.FindColumn("gxtypeid").DesignVisible = true;
                    Form.btnListView.IsEnabled = true;
                    Form.grid.RowDoubleClick += new EventHandler(DoRowDblClick);
                    break;
                case 4:
                    Form.grid.FindColumn("etypeid").DesignVisible = true;
                    Form.btnListView.IsEnabled = true;
                    Form.grid.RowDoubleClick += new EventHandler(DoRowDblClick);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取任意条件的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.WorkTicketGatherReportQueryCondition();
        }

        /// <summary>
        /// 以下的操作都是在重新执行了QueryConditionOk()后进行的
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            //传递额外变量
            this.queryParams["IsGroup"] = true;
            // The query dialog can change the grouping, so the index is read again, then InitData
            // and MainRun rebuild the names and grid before the base refresh.
            nShowType = queryParams.GetValue<int>("SelectIndex");
            InitData();
            MainRun();
            base.AfterQueryConditonClick();
        }

        #region event

        /// <summary>
        /// Handles the Click event of the btnHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工票工资汇总表", false);
        }

        /// <summary>
        /// Handles the Click event of the btnDetail control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal override void DoBtnDetailClick(object sender, EventArgs e) 
        {
            //确保选中行不为空
            if (Form.grid.SelectedRowData == null)
                return;
            //权限检查
            Service.GetLimit(2019, (ok) =>
            {
                // This check runs inside the callback, so it uses the server's answer for
                // permission 2019 before the page parameters are built.
                UIUtils.CheckError(!ok, "没有使用工票工资明细表的权限，不能打开明细账。");

                // "00000" is the default for each type id, and the switch below overwrites only
                // the one that matches the grouping.
                IHashObject para = new HashObject();
                para["GZTypeId"] = "00000";
                para["ETypeId"] = "00000";
                para["PTypeId"] = "00000";
                para["GXTypeId"] = "00000";
                para["BillNumber1"] = "";
                para["BillNumber2"] = "";
                para["CMode"] = "0";
                para["BeginDate"] = queryParams["BeginDate"];
                para["EndDate"] = queryParams["EndDate"];

                //标签条件
                TBasicParams basicParam = new TBasicParams();
                // The begin and end dates of the current query become date label fields, so the
                // detail page's label text carries the same range.
                QueryFields qf = new QueryFields
                {
                    baseType = BasicType.GZDate,
                    labelQueryType = LabelQueryType.dayBeg,
                    text = basicParams.BeginDate
                };
                basicParam.queryFields.Add(qf);

                QueryFields qf1 = new QueryFields
                {
                    baseType = BasicType.GZDate,
                    labelQueryType = LabelQueryType.dayEnd,
                    text = basicParams.EndDate
                };
                basicParam.queryFields.Add(qf1);

                String value = "";
                string text = "";
                // Grouping by work hours adds no filter. Grouping by task filters only by bill
                // number and adds no label. The other handled groupings set both an id filter and
                // a label.
                switch (nShowType)
                {
                    case 0://工作组
                        value = Form.grid.SelectedRowData[typeidFieldName].ToString();
                        text = Form.grid.SelectedRowData["gztypeid_gzfullname"].ToString();
                        para["GZTypeId"] = value;
                        SetLabelQuery(basicParam, BasicType.GZTeam, value, text, "工 作 组");
                        break;
                    case 1://工时
                        break;
                    case 2://任务单
                        value = Form.grid.SelectedRowData["number"].ToString();
                        para["BillNumber1"] = value;
                        break;
                    case 3://工序
                        value = Form.grid.SelectedRowData[typeidFieldName].ToString();
                        text = Form.grid.SelectedRowData["gxtypeid_gxfullname"].ToString();
                        para["GXTypeId"] = value;
                        SetLabelQuery(basicParam, BasicType.GZGongXu, value, text, "工    序");
                        break;
                    case 4://员工
                        value = Form.grid.SelectedRowData[typeidFieldName].ToString();
                        text = Form.grid.SelectedRowData["etypeid_efullname"].ToString();
                        para["ETypeId"] = value;
                        SetLabelQuery(basicParam, BasicType.GZEmployee, value, text, "操 作 工");
                        break;
                    default:
                        break;
                }
                // The label query string is built from every field collected above, which are the
                // two dates plus any label added by the switch.
                basicParam.QueryParamStr = CommonFunc.GetQueryCond(basicParam.queryFields);
                para["QueryParamStr"] = basicParam.QueryParamStr;
                // With the "IndustryTrade" prefix this formats to
                // "IndustryTrade/WAManage/Report/GZWorkTicketDetail.gaml".
                PageManager.ShowPage(string.Format("{0}/WAManage/Report/GZWorkTicketDetail.gaml", "IndustryTrade"), para);
            });
            
        }

        /// <summary>
        /// Handles the Loaded event of the Form control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void DoLoaded(object sender, EventArgs e)
        {
            // The grid layout is applied here, using the nShowType read in Initialize.
            MainRun();
        }

        //按下列表查询时的响应方法
        internal void BtnListViewClick(object sender, EventArgs e)
        {
            // The "grid" control name and an empty second argument are passed to the base list
            // view.
            this.ListBase("grid", "");
        }

        /// <summary>
        /// Does the row DBL click.
        /// 进入下一级
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // A root entry is seeded so the list of level captions always has an item, even before
            // the first drill-down.
            if (selectedTypeIdTexts.Count == 0)
                selectedTypeIdTexts.Add("");
            IHashObject item = (sender as XWGrid).SelectedRowData;
            if (item != null)
            {
                // When the list view text is "分组", the current type id is left unchanged.
                if (GetListViewText() != "分组")
                    CurTypeIdValue = item[typeidFieldName].ToString();
                // The report descends only when CheckSonnum accepts the row. Otherwise the
                // double-click changes at most CurTypeIdValue.
                if (CheckSonnum(item))
                {
                    // When typeidTextName is blank, an empty caption is pushed, so the caption
                    // list still grows by one for each level.
                    selectedTypeIdTexts.Add(typeidTextName.Trim() == "" ? "" : item[typeidTextName].ToString());
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    // For example, double-clicking a row whose type id is "00012" sets the parent
                    // key to "00012", reloads its children, and enables the previous-level button
                    // because it is not "00000".
                    queryParams[parIdName] = item[typeidFieldName].ToString();
                    this.RefreshGridData();
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");
                }
            }
        }

        /// <summary>
        /// 查询条件确定单击响应
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            //点击查询条件的确认按钮后的触发事务
            if (!this.BeforeQueryConditonClick())
                return;
            // The condition dialog is built from the current basicParams, so it opens with the
            // values of the last query.
            Condition queryCondition = GetQueryCondition(new ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(queryCondition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (sender1, e1) =>
            {
                //为Query添加需要的参数
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    // Every key returned by the dialog overwrites the key of the same name in
                    // queryParams, and any other keys are kept.
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                if (string.IsNullOrEmpty(parIdName))
                    queryParams[parIdName] = "00000";
                // A new query always starts again from the top level "00000".
                CurTypeIdValue = "00000";
                // SetBasicParams runs before AfterQueryConditonClick, so the grid is rebuilt after
                // the new parameters are in place.
                base.SetBasicParams();
                AfterQueryConditonClick();
            };
        }
		#endregion event

		/// <summary>
		/// Initializes a new instance of the <see cref="GZWorkTicketGatherListAction"/> class.
		/// </summary>
		/// <param name="form">The form.</param>
		public GZWorkTicketGatherListAction(GZWorkTicketGatherListForm form)
            : base(form)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GZWorkTicketGatherListAction"/> class.
		/// </summary>
		public GZWorkTicketGatherListAction()
			: base()
		{
		}
		
		/// <summary>
		/// Creates the form.
		/// </summary>
		/// <returns>Form</returns>
		protected override GZWorkTicketGatherListForm CreateForm()
		{
			// The form layout is loaded from this gaml resource path.
			return GamlReader.LoadForm<GZWorkTicketGatherListForm>("WAManage/Report/GZWorkTicketGatherList.gaml");
		}
	}
}
