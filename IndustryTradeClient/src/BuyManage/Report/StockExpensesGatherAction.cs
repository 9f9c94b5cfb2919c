/*
 * Runs the supplier expense gather report: a grouped grid of suppliers with transport, loading,
 * insurance, other-fee, input-tax and total columns. The user can drill down class by class and
 * open a per-supplier detail page. Drill-down state is shared across the handlers.
 * queryParams["STypeId"] holds the parent class being listed, CurTypeIdValue and CurTypeIdText
 * hold the current class, and selectedTypeIdTexts is a stack of class names that DoRowDblClick
 * pushes and DoBtnPreLevelClick pops. Each move rebuilds the supplier label in basicParams, writes
 * it to lblCondition, then refreshes the grid pager with queryParams. Opening the detail page
 * first asks the server for the detail right, and the page parameters are built only in that
 * callback.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class StockExpensesGatherAction :
        GatherReportParentAction<StockExpensesGatherForm, StockExpensesGatherServiceProxy>
    {
        /// <summary>
        /// 初始化模块
        /// </summary>
        public override void Initialize()
        {
            isshowAllType = false;//指明以分组形式显示时不显示全部按钮
            base.Initialize();
            // These names, set after base.Initialize, tie the drill-down to the supplier columns.
            // STypeId is the query key for the parent class, bvtypeid is the row's class id,
            // bvtypeid_bvbsonnum is its sonnum column and bvtypeid_bvbfullname is its display
            // name. AddQueryField runs only once all of them are set.
            parIdName = "STypeId";
            typeidFieldName = "bvtypeid";
            sonnumname = "bvtypeid_bvbsonnum";
            typeidTextName = "bvtypeid_bvbfullname";
            AddQueryField();
        }

        /// <summary>
        /// 重载虚拟方法,初始化默认显示列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {

            // The captions listed here are the columns shown by default, and bvtypeid is the
            // base-info field shown by default.
            defaultShowCaptions.Add("运输费");
            defaultShowCaptions.Add("装卸费");
            defaultShowCaptions.Add("保险费");
            defaultShowCaptions.Add("其他费用");
            defaultShowCaptions.Add("进项税额");
            defaultShowCaptions.Add("费用合计");
            defaultShowBaseInfoFields.Add("bvtypeid");
        }

        /// <summary>
        /// 列表视图按钮事件响应
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void btnListViewClick(object sender, EventArgs e)
        {
            ListBase(Form.grid.Name, "");
        }

        /// <summary>
        /// 明细视图按钮事件响应
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // A detail view needs a selected supplier row, so with none the click does nothing.
            if (Form.grid.SelectedRowData == null) return;
            int psledetail = 0;
            string message = "";
            // The right code and the denial message are fixed for this report; the code is sent to
            // GetDetailRight as it stands.
            psledetail = 1969;
            message = "没有使用应付费用明细表的权限。";
            // Everything after the server reply happens in this callback. A false Limit flag makes
            // the CheckError condition true, with the message above. The detail page parameters
            // are then built from CallPage, plus the selected supplier id, the detailLimit string
            // (empty when absent) and a caption naming the supplier.
            Service.GetDetailRight(psledetail, data =>
            {
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), message);
                Carpa.Collections.IHashObject pageParams = CallPage();

                pageParams["STypeId"] = Form.grid.SelectedRowData.GetValue<string>("bvtypeid");

                Carpa.Collections.IHashObject Limit = data.GetValue<Carpa.Collections.IHashObject>("LimitDetail");
                pageParams["powerdetail"] = Limit.GetValue<string>("detailLimit", "");
                pageParams["name"] = string.Format("供应商: {0}", Form.grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname"));
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/StockExpensesDetail.gaml", "IndustryTrade"), pageParams);
            });
        }

        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.EstimatePriceGatherCondition();
        }


        /// <summary>
        /// 刷新按钮事件响应
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 分组显示刷完数据后再做的特殊处理
        /// </summary>
        protected override void RefreshDataAfterGroup()
        {
            // The selected row supplies the supplier only when selectlist is 1; in any other state
            // the supplier part of the label is cleared, with an empty id and name.
            IHashObject childHash = grid.SelectedRowData;
            if (selectlist == 1)
            {
                string btypeid = childHash.GetValue<string>("bvtypeid", "");
                // The full name is looked up by id in local base info rather than read from the
                // row.
                string fullname = LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", btypeid);
                SetLabelQuery(basicParams, BasicType.Supplier, btypeid, fullname, "供应商");
                Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            }
            else
            {
                SetLabelQuery(basicParams, BasicType.Supplier, "", "", "供应商");
                Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            }

            //显示所有选项btnPreLevel
            Form.btnPreLevel.IsEnabled = queryParams[this.parIdName].ToString() != "00000" && CurTypeIdValue != "00000" && isGroup;
            grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 通过查询条件查出数据后的操作
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            grid.Pager.Refresh(this.queryParams);
        }

        /// <summary>
        /// 应付费用明细表
        /// </summary>
        /// <returns></returns>
        private Carpa.Collections.IHashObject CallPage()
        {
            // The detail page parameters start from basicParams' hash, loaded into a new
            // TBasicParams. The supplier label set below therefore goes onto that object, not onto
            // this report's basicParams.
            Carpa.Collections.IHashObject pageParams = basicParams.ToHash().Clone();
            TBasicParams tbasicparams = new TBasicParams();
            QueryFields queryFields = new QueryFields();
            // A row without bvtypeid yields "%" as the supplier id.
            string sttypeId = Form.grid.SelectedRowData.GetValue<string>("bvtypeid", "%");
            tbasicparams.SetDetailData(pageParams);
            queryFields = SetLabelQuery(tbasicparams, BasicType.Supplier, sttypeId, Form.grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname", ""), "供 应 商");
            tbasicparams.QueryParamStr = CommonFunc.GetQueryCond(tbasicparams.queryFields);
            tbasicparams.STypeId = sttypeId;
            // The returned hash carries the query text and STypeId for the detail page, and
            // btnDetailViewClick then adds further keys to it.
            return tbasicparams.ToHash();
        }

        /// <summary>
        /// 上一级按钮响应
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal override void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            // Both field names must be set before the parent id can be read from queryParams.
            UIUtils.CheckError(string.IsNullOrEmpty(this.typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(this.parIdName), "未指定查询条件中的parId字段parIdName");
            // Class ids grow by five characters per level, so dropping the last five moves up one
            // level. For example, "0000100002" becomes "00001", a five-character id such as
            // "00001" becomes the top level "00000", and "00000" stays as it is.
            string parid = queryParams[this.parIdName].ToString();
            //如果不是最高分类,则转到上一级分类显示列表数据
            if (parid.Length > 5)
                parid = parid.Substring(0, parid.Length - 5);
            else if (parid != "00000")
                parid = "00000";
            queryParams[this.parIdName] = parid;
            // The class name pushed last is taken off the stack, matching the push in
            // DoRowDblClick.
            if (selectedTypeIdTexts.Count != 0)
                selectedTypeIdTexts.Remove(selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString());

            CurTypeIdValue = parid;
            basicParams.PTypeId = CurTypeIdValue;

            // The text is empty when the stack is empty or the new class is the top level;
            // otherwise it is the name now on top of the stack.
            CurTypeIdText = (selectedTypeIdTexts.Count == 0) ? "" : (CurTypeIdValue == "00000" ? "" : selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString());
            SetLabelQuery(basicParams, BasicType.Supplier, CurTypeIdValue, CurTypeIdText, "供 应 商");
            Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            Form.grid.Pager.Refresh(queryParams);
            // The button stays enabled until the top level is reached.
            SetPreLevelEnable(queryParams[this.parIdName].ToString() != "00000");
        }


        /// <summary>
        /// 行双击响应动作
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(this.typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(this.parIdName), "未指定查询条件中的parId字段parIdName");
            //确保初始化有一个值[方便做删除的操作]
            if (selectedTypeIdTexts.Count == 0)
                selectedTypeIdTexts.Add("");

            // In the 分组 view, CurTypeIdValue is not taken from the row, so the PTypeId set below
            // keeps its earlier value.
            Carpa.Collections.IHashObject dataRow = grid.SelectedRowData;
            if (dataRow != null)
            {
                //更新参数
                if (GetListViewText() != "分组")
                    CurTypeIdValue = dataRow[typeidFieldName].ToString();
                // Rows that CheckSonnum accepts are drilled into: the row's name is pushed, the
                // label names this supplier, and the grid reloads with the row's id as the new
                // parent. Any other row opens the detail view instead.
                if (CheckSonnum(dataRow))
                {

                    // When no name column is configured, an empty string is pushed, so the stack
                    // still gains one entry per level.
                    selectedTypeIdTexts.Add(typeidTextName.Trim() == "" ? "" : dataRow[typeidTextName].ToString());//名称列为空表示没有名称
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    SetLabelQuery(basicParams, BasicType.Supplier, dataRow.GetValue<string>("bvtypeid", ""), dataRow.GetValue<string>("bvtypeid_bvbfullname", ""), "供 应 商");
                    Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);

                    basicParams.PTypeId = CurTypeIdValue;
                    queryParams[this.parIdName] = dataRow[typeidFieldName].ToString();
                    Form.grid.Pager.Refresh(this.queryParams);
                    SetPreLevelEnable(queryParams[this.parIdName].ToString() != "00000");
                }
                else
                {
                    // DoBtnDetailClick receives the same sender and event arguments.
                    DoBtnDetailClick(sender, e);
                }
            }
        }
        /// <summary>
        /// 从前一级界面进入时初始化界面和查询数据
        /// </summary>
        public override void RefreshAfterShowGroup()
        {
            // Used when the report is opened from an earlier page: the supplier id arrives in
            // queryParams under STypeId, and its name comes from local base info.
            string btypeid = queryParams.GetValue<string>("STypeId");
            string fullname = LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", btypeid);
            SetLabelQuery(basicParams, BasicType.Supplier, btypeid, fullname, "供 应 商");
            Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            grid.Pager.Refresh(queryParams);
        }
        /// <summary>
        /// 在线帮助
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/应付费用汇总表", false);
        }
        #region Form事件
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // A report field name is set only on columns the grid actually has, and missing
            // columns are skipped.
            Column col = Form.grid.FindColumn("bvtypeid_bvbusercode");//供应商编号
            if (col != null)
                col.ReportField = "供应商编号";
            col = Form.grid.FindColumn("bvtypeid_bvbfullname");//供应商全名
            if (col != null)
                col.ReportField = "供应商全名";
        }

        public StockExpensesGatherAction()
        {
        }

        public StockExpensesGatherAction(StockExpensesGatherForm form)
            : base(form)
        {
        }

        protected override StockExpensesGatherForm CreateForm()
        {
            return GamlReader.LoadForm<StockExpensesGatherForm>("BuyManage/Report/StockExpensesGather.gaml");
        }
        #endregion
    }
}
