/*
 * Builds the client side of a bill-type summary report whose grid layout depends on a ChoiceType
 * query value. Initialize sets the base class's key names and start-column list, then SetColumn
 * appends ChoiceType-specific quantity, auxiliary-unit quantity and amount columns to the grid of
 * the form that CreateForm loads from GatherBillTypeList.gaml. OnLoading separately picks a grid
 * ConfigID for the same eleven ChoiceType values, reading them from PageParams. From a selected
 * row, BtnDetailView, which a double click also reaches, builds a new parameter set from the query
 * and opens the GatherBillTypeDetail page for that row's ptypeid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

using CommonClient.Report;
using CommonServer.Report;
using CommonServer.Report.Proxy;
using ClientCommonLibrary.Common;
using IndustryTradeServer.ReportManage.Report.Proxy;


namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// The generic base supplies queryParams, PageParams, Form, Service, grid and the shared fields
    /// that Initialize fills; this class adds only the ChoiceType-specific columns, grid
    /// configuration and detail navigation.
    /// </summary>
    public class GatherBillTypeListAction : GatherReportParentAction<GatherBillTypeListForm, GatherBillTypeListServiceProxy>
    {
        public GatherBillTypeListAction() {}

        public GatherBillTypeListAction(GatherBillTypeListForm form) : base(form){}

        /// <summary>
        /// Scratch references reused by SetColumn; every column added to the grid is a fresh
        /// instance, so reassigning these never alters a column already in the grid.
        /// </summary>
        XWNumberColumn col = new XWNumberColumn();
        TextColumn col1 = new TextColumn();
        public override void Initialize()
        {
            // base.Initialize() runs first, so the four assignments below replace whatever the
            // base sets for parIdName, typeidFieldName, sonnumname and needStartCol, rather than
            // being replaced by it.
            base.Initialize();
            
            // parIdName is the key FormLoad reads from queryParams, so the previous-level button
            // follows the PTypeId query value; typeidFieldName matches the lower-case ptypeid row
            // field that BtnDetailView reads.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "bvtypeid_psonnum";
            // Of these names, SetColumn binds columns only to total, totalin and totalout;
            // totalback and totaldifference are not bound by any column built in this class.
            needStartCol = new List<string>() { "total", "totalin", "totalout", "totalback", "totaldifference" };

            // ChoiceType is read from queryParams here, while OnLoading reads the same name from
            // PageParams; both switches handle the same eleven values.
            int ChoiceType = queryParams.GetValue<int>("ChoiceType");
            SetColumn(ChoiceType);
        }

        /// <summary>
        /// Appends columns to the end of Form.grid.Columns, after any columns the grid already has,
        /// according to ChoiceType. Types 34, 6, 11, 45, 9, 14, 140 and 141 add three columns: a
        /// quantity, its auxiliary-unit quantity and an amount. Types 21 and 16 add six, covering
        /// both the in and out sides. Type 57 adds one amount column, and any other value adds
        /// none. Every column is read-only.
        /// </summary>
        private void SetColumn(int ChoiceType)
        {
            switch (ChoiceType)
            {
                // Quantity and amount are XWNumberColumn with TypeName qty or total and
                // DisplayEmptyForZero set; the auxiliary-unit quantity is a TextColumn bound to
                // fzqty, so it is shown as text with no zero handling.
                case 34:
                    // A new instance is created before each add; setting properties on the
                    // previous col instead would change the column already placed in the grid.
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);

                    
                    col1 = new TextColumn();
                    col1.Caption = "入库数量（辅助单位）";
                    col1.DataField = "fzqty";
                    col1.IsReadOnly = true;
                    Form.grid.Columns.Add(col1);
                             

                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.DataField = "totalin";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Types 6 and 11 build identical columns (qtyout, fzqty, totalout); only their
                // ConfigID in OnLoading and their cMode in BtnDetailView tell them apart.
                case 6:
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
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);

                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.DataField = "totalout";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                case 11:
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
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);

                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.TypeName = "total";
                    col.DataField = "totalout";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Same fields and stock-in captions as type 34: qtyin, fzqty and totalin.
                case 45:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);

                    col1 = new TextColumn();
                    col1.IsReadOnly = true;
                    col1.Caption = "入库数量（辅助单位）";
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);
                              

                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.TypeName = "total";
                    col.DataField = "totalin";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Loss-report captions over the same qtyin, fzqty and totalin fields that the
                // stock-in types use.
                case 9:
                    col = new XWNumberColumn();
                    col.Caption = "报损数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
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
                    col.DataField = "totalin";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Overflow-report captions, again over qtyin, fzqty and totalin.
                case 14:
                    col = new XWNumberColumn();
                    col.Caption = "报溢数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);

                    col1 = new TextColumn();
                    col1.IsReadOnly = true;
                    col1.Caption = "报溢数量（辅助单位）";
                    col1.DataField = "fzqty";
                    Form.grid.Columns.Add(col1);

                    col = new XWNumberColumn();
                    col.Caption = "报溢金额";
                    col.DataField = "totalin";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Example: with ChoiceType 21 the grid gains six columns in this order: qtyin,
                // fzqtyin, qtyout, fzqtyout, totalin, totalout. The auxiliary quantities here use
                // the separate fzqtyin and fzqtyout fields instead of the single fzqty.
                case 21:
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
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
                    col.IsReadOnly = true;
                    col.DisplayEmptyForZero = true;
                    Form.grid.Columns.Add(col);

                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.DataField = "totalout";
                    col.TypeName = "total";
                    col.IsReadOnly = true;
                    col.DisplayEmptyForZero = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Same six fields and order as type 21; in addition, the two auxiliary-unit
                // columns set ReportField, to 入库数量辅助单位 and 出库数量辅助单位.
                case 16:                                  
                    col = new XWNumberColumn();
                    col.Caption = "入库数量";
                    col.DataField = "qtyin";
                    col.TypeName = "qty";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);

                    col1 = new TextColumn();
                    col1.Caption = "入库数量（辅助单位）";
                    col1.ReportField = "入库数量辅助单位";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqtyin";
                    Form.grid.Columns.Add(col1);

                    col = new XWNumberColumn();
                    col.Caption = "出库数量";
                    col.TypeName = "qty";
                    col.DataField = "qtyout";
                    col.IsReadOnly = true;
                    col.DisplayEmptyForZero = true;
                    Form.grid.Columns.Add(col);

                    col1 = new TextColumn();
                    col1.Caption = "出库数量（辅助单位）";
                    col1.ReportField = "出库数量辅助单位";
                    col1.IsReadOnly = true;
                    col1.DataField = "fzqtyout";
                    Form.grid.Columns.Add(col1);

                    col = new XWNumberColumn();
                    col.Caption = "入库金额";
                    col.TypeName = "total";
                    col.DataField = "totalin";
                    col.IsReadOnly = true;
                    col.DisplayEmptyForZero = true;
                    Form.grid.Columns.Add(col);

                    col = new XWNumberColumn();
                    col.Caption = "出库金额";
                    col.TypeName = "total";
                    col.DataField = "totalout";
                    col.IsReadOnly = true;
                    col.DisplayEmptyForZero = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Same three fields and captions as type 34.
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
                // Only one column, bound to total with the total type; this type gets no quantity
                // or auxiliary-unit column.
                case 57:
                    col = new XWNumberColumn();
                    col.Caption = "调价金额";
                    col.DataField = "total";
                    col.TypeName = "total";
                    col.DisplayEmptyForZero = true;
                    col.IsReadOnly = true;
                    Form.grid.Columns.Add(col);
                    break;
                // Any unlisted ChoiceType leaves the grid with only the columns it already had.
                default: break;
            }
        }

        /// <summary>
        /// Loads the form layout from the GatherBillTypeList.gaml resource through GamlReader.
        /// </summary>
        protected override GatherBillTypeListForm CreateForm()
        {
            return GamlReader.LoadForm<GatherBillTypeListForm>("ReportManage/Report/GatherBillTypeList.gaml");
        }

        /// <summary>
        /// Opens the detail page for the selected row. The parameters start from
        /// queryParams.Clone() and are then overridden: ATypeId gets a fixed id, cMode depends on
        /// ChoiceType, lMode is cleared, ZTypeId is set to null and PTypeId becomes the row's
        /// ptypeid. Nothing happens when no row is selected, when the row's ptypeid is empty, or
        /// when the row is a grouping summary row.
        /// </summary>
        internal void BtnDetailView(object sender, EventArgs e)
        {
            IHashObject pageParams = queryParams.Clone();
            pageParams["ATypeId"] = "0000300001";
            int ChoiceType = queryParams.GetValue<int>("ChoiceType");
            if (ChoiceType == 34 || ChoiceType == 6)
                pageParams["cMode"] = "I";
            if (ChoiceType == 11 || ChoiceType == 45)
                pageParams["cMode"] = "S";
            pageParams["lMode"] = "";
            pageParams["ZTypeId"] = null;

            // These early returns come before the Service.CheckIsClass call, so a click on an
            // empty selection or a summary row never calls the service.
            IHashObject currentData = Form.grid.SelectedRowData;
            if (currentData == null || string.IsNullOrEmpty(currentData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, currentData))
                return;
            pageParams["PTypeId"] = currentData.GetValue<string>("ptypeid");

            // The check is given the full queryParams, not pageParams, so it sees the user's query
            // conditions without the overrides made above.
            UIUtils.CheckError(!Service.CheckIsClass(queryParams), "查询条件中含有类，不能查看明细账。");

            // The date range and QueryParamStr are read back from queryParams and written into
            // pageParams after all the overrides.
            pageParams["BeginDate"] = queryParams.GetValue<string>("BeginDate");
            pageParams["EndDate"] = queryParams.GetValue<string>("EndDate");
            pageParams["QueryParamStr"] = queryParams.GetValue<string>("QueryParamStr");

            // The format yields IndustryTrade/ReportManage/Report/GatherBillTypeDetail.gaml, which
            // PageManager opens with the assembled parameters.
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/GatherBillTypeDetail.gaml", "IndustryTrade"), pageParams);
        }


        /// <summary>
        /// Adds nothing to the base OnAfterDataBind; it passes the same sender and arguments
        /// through.
        /// </summary>
        internal void OnAfterDataBind1(object sender, EventArgs e)
        {
            base.OnAfterDataBind(sender, e);
        }


        /// <summary>
        /// Chooses Form.grid.ConfigID from ChoiceType, giving each of the eleven types that
        /// SetColumn handles its own id between 162401 and 162411; for example, type 21 gets
        /// 162407. Any other value leaves ConfigID as it was.
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            int ChoiceType = PageParams.GetValue<int>("ChoiceType");
            switch (ChoiceType)
            {
                case 6:
                    Form.grid.ConfigID = 162402;
                    break;
                case 9:
                    Form.grid.ConfigID = 162405;
                    break;
                case 11:
                    Form.grid.ConfigID = 162403;
                    break;
                case 14:
                    Form.grid.ConfigID = 162406;
                    break;
                case 16:
                    Form.grid.ConfigID = 162408;
                    break;
                case 21:
                    Form.grid.ConfigID = 162407;
                    break;
                case 34:
                    Form.grid.ConfigID = 162401;
                    break;
                case 45:
                    Form.grid.ConfigID = 162404;
                    break;
                case 57:
                    Form.grid.ConfigID = 162411;
                    break;
                case 140:
                    Form.grid.ConfigID = 162409;
                    break;
                case 141:
                    Form.grid.ConfigID = 162410;
                    break;
                default: break;
            }
        }


        /// <summary>
        /// The list opens under the class it was asked for (PTypeId "00000" for the whole list);
        /// the previous-level button follows that class.
        /// </summary>
        internal void FormLoad(object sender, EventArgs e)
        {
            // After Initialize, parIdName is PTypeId; a missing key yields an empty string rather
            // than null, and isGroup comes from the base.
            CheckPrevButton(queryParams.GetValue<string>(parIdName, ""), isGroup);
        }

        /// <summary>
        /// A double click on a row without sub-classes opens its detail, as the detail button does.
        /// </summary>
        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            // All the row checks live in BtnDetailView, so a double click on a summary row, or on
            // a row without a ptypeid, does nothing.
            BtnDetailView(sender, e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic 业务查询/单据统计 through AppUtils.ExecHelp, with its second argument
            // false.
            AppUtils.ExecHelp("业务查询/单据统计", false);
        }

    }
}
