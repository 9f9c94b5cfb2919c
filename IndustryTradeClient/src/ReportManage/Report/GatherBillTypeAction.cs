/*
 * Builds a grouped bill-statistics report whose grid columns, query condition and grid config
 * depend on the integer ChoiceType carried in the query parameters. CreateForm loads the form
 * layout; Initialize then sets the grouping field names used by the base report action and calls
 * SetColumn, which appends the columns for the chosen bill kind. GetQueryCondition maps the same
 * ChoiceType onto one of the ReportQueryCondition builders when data is fetched. The button
 * handlers each clone queryParams and open either a list page for a whole or a partial category,
 * or a detail page for the selected row, so the report's own parameters stay unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using IndustryTradeServer;
using IndustryTradeServer.ReportManage.Report.Proxy;
using Galbenia.Windows.Common;



namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// 类表
    /// </summary>
    /// <remarks></remarks>
    public class GatherBillTypeAction : CommonClient.Report.GatherReportParentAction<GatherBillTypeForm, GatherBillTypeServiceProxy>
    {

        /// <summary>
        /// 方案和表头的列定义
        /// </summary>
        /// <remarks></remarks>
        XWNumberColumn col = new XWNumberColumn();
        /// <summary>
        /// Every SetColumn case replaces col and col1 with new instances before configuring them.
        /// After Initialize they point at the last numeric and text column added, or still hold
        /// these initial instances when ChoiceType matches no case.
        /// </summary>
        TextColumn col1 = new TextColumn();
        #region 构造函数
        ///<summary>
        /// 构造函数
        ///</summary>
        public GatherBillTypeAction(GatherBillTypeForm form)
            : base(form)
        {
        }


        ///<summary>
        /// 构造函数
        ///</summary>
        public GatherBillTypeAction()
        {
        }
        #endregion
        /// <summary>
        /// The form is read from the GAML layout file rather than constructed in code, so grid and
        /// button wiring live in that file.
        /// </summary>
        protected override GatherBillTypeForm CreateForm()
        {
            return GamlReader.LoadForm<GatherBillTypeForm>("ReportManage/Report/GatherBillType.gaml");
        }

        public override void Initialize()
        {
            // The grouping fields below are assigned after the base initialisation, so these
            // values are the ones in effect once Initialize returns.
            base.Initialize();

            //分组中，如果2条分录的主表id不一样，用此字段比较
            parIdName = "PTypeId";
            //表格分组字段
            typeidFieldName = "ptypeid";
            //子表数量字段
            sonnumname = "ptypeid_psonnum";

            //需要显示期初值的列
            needStartCol = new System.Collections.Generic.List<string>() { "total", "totalin", "totalout", "totalback", "totaldifference" };
            // ChoiceType is read from queryParams here, so those parameters must already be filled
            // when Initialize runs. The same key is read again in GetQueryCondition and
            // BtnDetailView, so all three see the same bill kind.
            int ChoiceType = queryParams.GetValue<int>("ChoiceType");
            SetColumn(ChoiceType);
        }

        /// <summary>
        /// Each case appends columns to the end of the grid's existing columns, in the order
        /// written. A ChoiceType with no case adds nothing. Nothing removes earlier columns, so
        /// calling this twice would add the columns twice.
        /// </summary>
        private void SetColumn(int ChoiceType)
        {
            switch (ChoiceType)
            {
                // Cases 34, 45 and 140 add the same three columns: an inbound quantity bound to
                // qtyin, its auxiliary-unit text from fzqty, and an inbound amount bound to
                // totalin. The numeric columns hide zeros and are read-only.
                case 34:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                     Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "入库数量（辅助单位）";
                    col1.DataField = "fzqty"; col1.IsReadOnly = true;
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.DataField = "totalin"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Cases 6 and 11 are identical: an outbound quantity bound to qtyout, the
                // auxiliary-unit text from fzqty, and an outbound amount bound to totalout.
                case 6:
                    col = new XWNumberColumn();
                    col.Caption = "出库数量";
                    col.DataField = "qtyout"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; 

                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "出库数量（辅助单位）";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqty"; 
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.DataField = "totalout"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                case 11:
                    col = new XWNumberColumn();
                    col.Caption = "出库数量";
                    col.DataField = "qtyout"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "出库数量（辅助单位）";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.DataField = "totalout"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                case 45:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "入库数量（辅助单位）";
                    col1.DataField = "fzqty"; 
                    col1.IsReadOnly = true;
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.DataField = "totalin"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true; 
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Case 9 and case 14 bind the same qtyin, fzqty and totalin fields as the inbound
                // cases and differ only in their captions.
                case 9:
                    col = new XWNumberColumn();
                    col.Caption = "报损数量";
                    col.DataField = "qtyin"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.IsReadOnly = true;
                    col1.Caption = "报损数量（辅助单位）";
                    col1.DataField = "fzqty"; 
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "报损金额";
                    col.DataField = "totalin"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true; 
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                case 14:
                    col = new XWNumberColumn();
                    col.Caption = "报溢数量";
                    col.DataField = "qtyin"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.IsReadOnly = true;
                    col1.Caption = "报溢数量（辅助单位）";
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "报溢金额";
                    col.DataField = "totalin"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Cases 21 and 16 show both directions in six columns. Unlike the single-direction
                // cases, the auxiliary-unit text is split into fzqtyin and fzqtyout. The order is
                // inbound quantity, outbound quantity, then both amounts.
                case 21:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.IsReadOnly = true;
                    col1.Caption = "入库数量（辅助单位）";
                    col1.DataField = "fzqtyin"; 
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "出库数量";
                    col.DataField = "qtyout"; col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "出库数量（辅助单位）";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqtyout"; 
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.DataField = "totalin"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.DataField = "totalout"; col.TypeName = "total";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                case 16:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin"; 
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.IsReadOnly = true;
                    col1.Caption = "入库数量（辅助单位）";
                    col1.DataField = "fzqtyin";
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "出库数量";
                    col.DataField = "qtyout"; 
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true; 
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "出库数量（辅助单位）";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqtyout";
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.DataField = "totalin";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true; 
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.TypeName = "total";col.DataField = "totalout";
                    col.DisplayEmptyForZero = true; 
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Case 57 adds only one amount column, bound to total, and has no quantity or
                // auxiliary-unit column.
                case 57:
                    col = new XWNumberColumn();
                    col.Caption = "调价金额";
                    col.DataField = "total";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true; 
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                case 140:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "入库数量（辅助单位）";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.DataField = "totalin";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Case 141 uses outbound captions but binds qtyin, fzqty and totalin, the same
                // fields as case 140.
                case 141:
                    col = new XWNumberColumn();
                    col.Caption = "出库数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    col1 = new TextColumn();
                    col1.Caption = "出库数量（辅助单位）";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);
                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.TypeName = "total"; 
                    col.DataField = "totalin"; 
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
            }
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // ChoiceType values are paired onto builders: 34/6 to the base condition, 11/45 to 1,
            // 9/14 to 2, 21/16 to 3, and 57 to 5. Every other value, including 140 and 141, falls
            // through to builder 4.
            int ChoiceType = queryParams.GetValue<int>("ChoiceType");
            if (ChoiceType == 34 || ChoiceType == 6)
                return queryCondition.GatherBillTypeCondition();
            else if (ChoiceType == 11 || ChoiceType == 45)
                return queryCondition.GatherBillTypeCondition1();
            else if (ChoiceType == 9 || ChoiceType == 14)
                return queryCondition.GatherBillTypeCondition2();
            else if (ChoiceType == 21 || ChoiceType == 16)
                return queryCondition.GatherBillTypeCondition3();
            else if (ChoiceType == 57)
                return queryCondition.GatherBillTypeCondition5();
            else
              return queryCondition.GatherBillTypeCondition4();
        }

        internal void BtnListViewClick(object sender, EventArgs e)
        {
         // This offers two choices. A result of 0 opens the full list, and 1 opens a partial list
         // for the selected category.
         var queryForm2 = new CommonClient.CommonBox.MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
            queryForm2.ExecuteModal();
            int select = 0;
            // The choice is read from the box's page parameters inside its Ok handler. Any other
            // result value opens nothing.
            queryForm2.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                select = queryForm2.Form.PageParams.GetValue<int>("result");
                if (select == 0)
                {
                    var listParams = queryParams.Clone();
                    // The fixed PTypeId value stands for the full list request; cloning keeps it
                    // out of this report's own query parameters.
                    listParams["PTypeId"] = "00000";
                    PageManager.ShowPage(string.Format("{0}/ReportManage/Report/GatherBillTypeList.gaml", "IndustryTrade"), listParams);
                   
                }
                if (select == 1)
                {
                    // A partial list needs a selected row whose child count in sonnumname is above
                    // zero. With no selection, or a count of zero or less, the same message is
                    // shown and no page opens.
                    var rowData = Form.grid.SelectedRowData;
                    if (rowData == null)
                        Galbenia.Windows.Common.MessageBox.Show("只能对一类存货进行部分列表。");
                    else
                        if (rowData.GetValue<int>(sonnumname) > 0)
                        {
                            var partParams = queryParams.Clone();
                            partParams["PTypeId"] = rowData.GetValue<string>("ptypeid");
                            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/GatherBillTypeList.gaml", "IndustryTrade"), partParams);
                        }
                        else
                            Galbenia.Windows.Common.MessageBox.Show("只能对一类存货进行部分列表。");

                }
            };

        }


        internal void BtnDetailView(object sender, EventArgs e)
        {
            var detailParams = queryParams.Clone();
            // ATypeId is always overwritten with this fixed value, whatever the report's query
            // held.
            detailParams["ATypeId"] = "0000300001";

            int ChoiceType = queryParams.GetValue<int>("ChoiceType");
            if (ChoiceType == 34||ChoiceType==6)
                detailParams["cMode"] = "I";
            if (ChoiceType == 11 || ChoiceType == 45)
                detailParams["cMode"] = "S";
            detailParams["lMode"] = "";

            detailParams["ZTypeId"] =null;
            var rowData = Form.grid.SelectedRowData;
            // The method returns without a message when no row is selected, when the row has no
            // ptypeid, or when the row is a grouping summary row, so only real category rows open
            // details.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, rowData))
                return;

            detailParams["PTypeId"] = rowData.GetValue<string>("ptypeid");
            // The service check runs on the report's own queryParams, not on the clone, after the
            // row checks and before the dates and query string are copied over.
            UIUtils.CheckError(!Service.CheckIsClass(queryParams), "查询条件中含有类，不能查看明细账。");
            detailParams["BeginDate"] = queryParams.GetValue<string>("BeginDate");
            detailParams["EndDate"] = queryParams.GetValue<string>("EndDate");
            detailParams["QueryParamStr"] = queryParams.GetValue<string>("QueryParamStr");
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/GatherBillTypeDetail.gaml", "IndustryTrade"), detailParams);
        }
        internal void OnAfterDataBind1(object sender, EventArgs e)
        {
            // This only forwards to the base after-bind handling, which lets the form's event be
            // wired to this handler.
            base.OnAfterDataBind(sender, e);


        }
        internal void DoLoading(object sender, EventArgs e)
        {
            int ChoiceType = PageParams.GetValue<int>("ChoiceType");
            // Each bill kind gets its own grid configuration ID. For example, ChoiceType 34 gives
            // 162400 + 34 + 1 = 162435. The value comes from PageParams, not queryParams.
            Form.grid.ConfigID = 162400 + ChoiceType + 1;


        }
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Refreshing reloads the grid through the base action without rebuilding the columns
            // added in Initialize.
            RefreshGridData();
        }
        internal void HOnClick(object sender, EventArgs e)
        {
            // Opens the help topic given by this path string, passing false as the second
            // argument.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/单据统计", false);
        }
    }
}
