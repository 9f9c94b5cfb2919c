/*
 * Builds a print grid that folds a bill's detail rows into grouped rows and hands them, with title
 * fields, to the report printer. Initialize runs the steps in order: read page parameters, fetch
 * column definitions, fetch grouping fields, build columns, group the rows and compute derived
 * values, then gate printing. GroupFields is shared by grouping, row calculation and the settings
 * dialog, and changing it in that dialog reloads the data. The print interceptor members may
 * require a print password depending on bill state. They then load master and detail data, and
 * after an actual print they update the print count on the service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonServer.PtypeBatchPrint.Proxy;
using Grasp.IndustryTrade.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using System.Windows.Controls;


namespace CommonClient.PtypeBatchPrint
{
    /// <summary>
    /// The members of the three print interfaces are grouped in the regions near the end. The rest
    /// of the class prepares the grid whose rows become the printed detail.
    /// </summary>
    public class PtypeBatchPrintAction : PageAction<PtypeBatchPrintForm, PtypeBatchPrintServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight, IPrintSetReportName
    {
        /// <summary>
        /// Set by InitFormCtrls. InitGrid, LoadGridData, CalcGridData and AfterGridLoadData all use
        /// it, so InitFormCtrls must run before them.
        /// </summary>
        protected CMXWGrid grid;
        /// <summary>
        /// Column definition rows returned by the service for the Vchtype page parameter. InitGrid
        /// reads cmxwcolumnno, fieldname, columnname, customcaption, display and visible from each
        /// row.
        /// </summary>
        protected IList GridColumns;
        /// <summary>
        /// Read from page parameters in InitFormCtrls. Supplies the bill state and codes, the
        /// default stock id, the source column names used when grouping, and the print title
        /// fields.
        /// </summary>
        protected PtypeBatchPrintParams BatchParams;
        protected IHashObject queryParams = new HashObject();
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();
        /// <summary>
        /// When built by GetGroupSetting, this is a lowercase list of field names, each enclosed in
        /// ';', for example ";ktypeid;nunit;". ColumnInGroupFields relies on those delimiters.
        /// </summary>
        protected string  GroupFields = string.Empty;
        /// <summary>
        /// Lowercase field names of the price columns added by InitGrid. The list is cleared at the
        /// start of each InitGrid, and SetPriceColSummaryText walks it after data is loaded.
        /// </summary>
        protected List<string> PriceCols = new List<string>();
        
        /// <summary>
        /// Bill type with any bill-specific suffix removed. InitGrid uses it only to choose the
        /// decimal scale of price columns.
        /// </summary>
        private int parVchtype;

        public PtypeBatchPrintAction(PtypeBatchPrintForm form)
            : base(form)
        {
 
        }

        public PtypeBatchPrintAction()
        { }

        /// <summary>
        /// Loads the form layout from the gaml path given here instead of building controls in
        /// code.
        /// </summary>
        protected override PtypeBatchPrintForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PtypeBatchPrintForm>("PtypeBatchPrint/PtypeBatchPrint.gaml");
        }
        
        /// <summary>
        /// 查看字段成本
        /// </summary>
        protected bool ViewCost
        {
            // Missing parameter means false. In that case InitGrid puts every price and total
            // column under a field limit through DynamicColumn.
            get { return PageParams.GetValue<bool>("ViewCost", false); }
        }

        /// <summary>
        /// The order matters. InitFormCtrls sets grid, BatchParams and parVchtype, and InitGrid
        /// needs GridColumns. LoadGridData needs both GroupFields and the built columns, because
        /// totals are accumulated only for columns that exist. SetRight runs last.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            InitFormCtrls();
            // Uses the Vchtype page parameter (default 0), not BatchParams.Vchtype. The same
            // parameter drives GetGroupSetting and DoFormLoading.
            GridColumns = Service.GetBillColumns(PageParams.GetValue<int>("Vchtype", 0));//获取表格列
            GroupFields = GetGroupSetting();//获取分组字段                    
            InitGrid();
            LoadGridData();
            SetRight();
        }

        protected void InitFormCtrls()
        {
            grid = Form.FindControl<CMXWGrid>("grid");
            BatchParams = PageParams.GetValue<PtypeBatchPrintParams>("BatchParams");
            //单据类型的后4位是具体到单据,业务查询里有可能传过来
            parVchtype = (BatchParams.Vchtype > 10000) ? (BatchParams.Vchtype / 10000) : (BatchParams.Vchtype);

        }

        /// <summary>
        /// 将需要求和的价格列，求和文本设置为空
        /// </summary>
        protected void SetPriceColSummaryText()
        {
            // Names whose column is no longer in the grid are skipped. Only columns that exist get
            // an empty summary text.
            foreach (string col in PriceCols)
            {
                if (grid.FindColumn(col) != null)
                {
                    grid.FindColumn(col).SummaryText = "";
                }
            }
        }
        
        /// <summary>
        /// 获取分组字段
        /// </summary>
        /// <returns></returns>
        protected string GetGroupSetting()
        {
            // Starting with ";" and appending name plus ";" encloses every name. Groups ktypeid
            // and nunit give ";ktypeid;nunit;". An empty group list gives just ";", which matches
            // no field.
            string groupFields = ";";
            IList groups = Service.GetGroupSetting(PageParams.GetValue<int>("Vchtype", 0));

            foreach (IHashObject grp in groups)
            {
                groupFields = groupFields + grp.GetValue<string>("fieldname", "") + ";";
            }

            // Lowercased so it matches the lowercase names passed to ColumnInGroupFields.
            return groupFields.ToLower();
        }

        /// <summary>
        /// 设置权限
        /// </summary>
        protected virtual void SetRight()
        {
            //参数设置：要求单证打印后审核否
            bool BatchPrintAfterAudit = GlobalStaticParams.CheckSysCon(10)
                && (BatchParams.BillModifyState == TBillModifyState.Audit || BatchParams.BillModifyState == TBillModifyState.ModifiedAudit || BatchParams.BillState == TBillState.MonthClose);
            //参数设置：终审后不可打印
            bool PrintAfterFinalAudit = GlobalStaticParams.CheckSysCon(41)
                && ((BatchParams.BillState == TBillState.Paused 
                    || BatchParams.BillState == TBillState.Cancel 
                    || BatchParams.BillState == TBillState.Audit 
                    || BatchParams.BillState == TBillState.Handle
                    || BatchParams.BillState == TBillState.AlreadyManiFestWeighingFinishWare 
                    || BatchParams.BillState == TBillState.AlreadyWeighingFinishWare 
                    || BatchParams.BillState == TBillState.AlreadyManiFestWeighingWare) && BatchParams.BillModifyState == TBillModifyState.FinalAudit);

            // Printing is enabled only when the "print" page parameter is true and neither
            // system-setting rule blocks it for the bill's current state.
            this.Form.btnPrint.IsEnabled = PageParams.GetValue<bool>("print") && !PrintAfterFinalAudit && !BatchPrintAfterAudit;
            // Export follows the print button. This runs after AfterGridLoadData, which may
            // already have set export off for an empty grid.
            Form.grid.AllowExport = Form.btnPrint.IsEnabled;
        }

        /// <summary>
        /// 列是否在分组字段中
        /// </summary>
        /// <returns></returns>
        protected bool ColumnInGroupFields(string fieldName)
        {
            // An empty or null setting means no field is grouped. Every optional key is then left
            // out of grouping in LoadGridData.
            if (string.IsNullOrEmpty(GroupFields)) return false;
            // Matching on ";name;" keeps partial names from matching. For example, "typeid" does
            // not match ";ktypeid;". Both sides are lowercased, so case does not matter.
            return GroupFields.ToLower().Contains(";" + fieldName.ToLower() + ";");
        }

        /// <summary>
        /// 初始化列
        /// </summary>
        protected virtual void InitGrid()
        {
            // Everything is cleared first, including PriceCols, so repeated calls from DoGridReset
            // rebuild the columns instead of adding duplicates.
            grid.ClearReplaceBaseInfoCaption();
            grid.Clear();
            grid.Columns.Clear();
            PriceCols.Clear();

            // Collects fields to be limited. The price and total cases register their field here
            // when ViewCost is false.
            ClientCommonLibrary.Common.DynamicColumn dynamicColumn = new ClientCommonLibrary.Common.DynamicColumn(grid, false);
            bool showQtyFooter = Service.IsShowQtyFooter();//数量列是否显示合计行
            bool showAssistantQtyFooter = Service.IsShowAssistantQtyFooter();//辅计量数量列是否显示合计行


            foreach (IHashObject column in GridColumns)
            {
                // Each definition row maps to one case by its column number. A number matching no
                // listed case falls to default and adds no column.
                TBillColumnNumField col = (TBillColumnNumField)column.GetValue<int>("cmxwcolumnno", 0);
                // The lowercased name becomes DataField for the id and numeric columns. Grouped
                // rows use lowercase keys such as qty and total.
                string columnName = column.GetValue<string>("fieldname", "").ToLower();//获取字段名
                bool customCaption = column.GetValue<bool>("customcaption", false);

                switch (col)
                {
                    // Adds a hidden id column bound to the definition's field, then code and name
                    // columns bound to kusercode and kfullname. LoadGridData fills those two only
                    // when ktypeid is a grouping field.
                    case TBillColumnNumField.Stock://仓库编号
                        TextColumn KtypeidCol = new TextColumn();
                        KtypeidCol.DataField = columnName; //'仓库内码'
                        KtypeidCol.IsVisible = false;
                        KtypeidCol.IsReadOnly = true;
                        KtypeidCol.DesignVisible = false;
                        KtypeidCol.ReportVisible = false;
                        grid.Columns.Add(KtypeidCol);

                        TextColumn kusercodeCol = new TextColumn();
                        kusercodeCol.DataField = "kusercode"; 
                        // A custom caption replaces the default text. Both the code and name
                        // columns then show the same configured caption.
                        kusercodeCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "仓库编号";
                        kusercodeCol.IsReadOnly = true;
                        kusercodeCol.IsVisible = column.GetValue<bool>("display", false);
                        kusercodeCol.DesignVisible = column.GetValue<bool>("visible", false);
                        kusercodeCol.ReportVisible = true;
                        kusercodeCol.SaveInitConfig = true;
                        kusercodeCol.SaveInitVisible = true;
                        // A column allowed at design time but not displayed by default is recorded
                        // in the grid's default-hidden list.
                        if (!kusercodeCol.IsVisible && kusercodeCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(kusercodeCol.DataField);
                        grid.Columns.Add(kusercodeCol);

                        TextColumn kfullnameCol = new TextColumn();
                        kfullnameCol.DataField = "kfullname";
                        kfullnameCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "仓库全名";
                        kfullnameCol.IsReadOnly = true;
                        kfullnameCol.IsVisible = column.GetValue<bool>("display", false);
                        kfullnameCol.DesignVisible = column.GetValue<bool>("visible", false);
                        kfullnameCol.ReportVisible = true;
                        kfullnameCol.SaveInitConfig = true;
                        kfullnameCol.SaveInitVisible = true;
                        if (!kfullnameCol.IsVisible && kfullnameCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(kfullnameCol.DataField);
                        grid.Columns.Add(kfullnameCol);
                        break;
                    // Same three-column pattern as stock: a hidden id, then pusercode and
                    // pfullname. Here the code and name columns are never added to the
                    // default-hidden list.
                    case TBillColumnNumField.Ptype:      //存货编号，存货全名
                        TextColumn KtypeidCol2 = new TextColumn();
                        KtypeidCol2.DataField = columnName; //'存货内码'
                        KtypeidCol2.IsVisible = false;
                        KtypeidCol2.IsReadOnly = true;
                        KtypeidCol2.DesignVisible = false;
                        KtypeidCol2.ReportVisible = false;
                        grid.Columns.Add(KtypeidCol2);

                        TextColumn pusercodeCol = new TextColumn();
                        pusercodeCol.DataField = "pusercode";
                        pusercodeCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "存货编号";
                        pusercodeCol.IsReadOnly = true;
                        pusercodeCol.IsVisible = column.GetValue<bool>("display", false);
                        pusercodeCol.DesignVisible = column.GetValue<bool>("visible", false);
                        pusercodeCol.ReportVisible = true;
                        pusercodeCol.SaveInitConfig = true;
                        pusercodeCol.SaveInitVisible = true;
                        grid.Columns.Add(pusercodeCol);

                        TextColumn pfullnameCol = new TextColumn();
                        pfullnameCol.DataField = "pfullname";
                        pfullnameCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "存货全名";
                        pfullnameCol.IsReadOnly = true;
                        pfullnameCol.IsVisible = column.GetValue<bool>("display", false);
                        pfullnameCol.DesignVisible = column.GetValue<bool>("visible", false);
                        pfullnameCol.ReportVisible = true;
                        pfullnameCol.SaveInitConfig = true;
                        pfullnameCol.SaveInitVisible = true;
                        grid.Columns.Add(pfullnameCol);
                        break;
                    // The position code and name start hidden. They join the default-hidden list
                    // whenever the definition marks them visible at design time. They are filled
                    // only when pstypeid is grouped.
                    case TBillColumnNumField.Position:   //货位编码，全名
                        TextColumn ftypeidCol2 = new TextColumn();
                        ftypeidCol2.DataField = columnName; //'货位内码'
                        ftypeidCol2.IsVisible = false;
                        ftypeidCol2.IsReadOnly = true;
                        ftypeidCol2.DesignVisible = false;
                        ftypeidCol2.ReportVisible = false;
                        grid.Columns.Add(ftypeidCol2);

                        TextColumn psusercodeCol = new TextColumn();
                        psusercodeCol.DataField = "psusercode";
                        psusercodeCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "货位编号";
                        psusercodeCol.IsReadOnly = true;
                        psusercodeCol.IsVisible = false;
                        psusercodeCol.DesignVisible = column.GetValue<bool>("visible", false);
                        psusercodeCol.ReportVisible = true;
                        psusercodeCol.SaveInitConfig = true;
                        psusercodeCol.SaveInitVisible = true;
                        if (!psusercodeCol.IsVisible && psusercodeCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(psusercodeCol.DataField);
                        grid.Columns.Add(psusercodeCol);

                        TextColumn psfullnameCol = new TextColumn();
                        psfullnameCol.DataField = "psfullname";
                        psfullnameCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "货位全名";
                        psfullnameCol.IsReadOnly = true;
                        psfullnameCol.IsVisible = false;
                        psfullnameCol.DesignVisible = column.GetValue<bool>("visible", false);
                        psfullnameCol.ReportVisible = true;
                        psfullnameCol.SaveInitConfig = true;
                        psfullnameCol.SaveInitVisible = true;
                        if (!psfullnameCol.IsVisible && psfullnameCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(psfullnameCol.DataField);
                        grid.Columns.Add(psfullnameCol);
                        break;
                    // Besides the hidden id, the code and name columns are tagged as Custom1 with
                    // Code and Name caption types. They start hidden and are filled only when
                    // ftypeid is grouped.
                    case TBillColumnNumField.Custom1://自定义1编号、全名
                        TextColumn ftypeidCol = new TextColumn();
                        ftypeidCol.DataField = columnName; //'自定义1内码'
                        ftypeidCol.IsVisible = false;
                        ftypeidCol.IsReadOnly = true;
                        ftypeidCol.DesignVisible = false;
                        ftypeidCol.ReportVisible = false;
                        grid.Columns.Add(ftypeidCol);

                        TextColumn fusercodeCol = new TextColumn();
                        fusercodeCol.DataField = "fusercode";
                        fusercodeCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "自定义1编号";
                        fusercodeCol.ColumnCustomType = CustomType.Custom1;
                        fusercodeCol.ColumnCustomCaptionType = CustomCaptionType.Code;
                        fusercodeCol.IsReadOnly = true;
                        fusercodeCol.IsVisible = false;
                        fusercodeCol.DesignVisible = column.GetValue<bool>("visible", false);
                        fusercodeCol.ReportVisible = true;
                        fusercodeCol.SaveInitConfig = true;
                        fusercodeCol.SaveInitVisible = true;
                        if (!fusercodeCol.IsVisible && fusercodeCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(fusercodeCol.DataField);
                        grid.Columns.Add(fusercodeCol);

                        TextColumn ffullnameCol = new TextColumn();
                        ffullnameCol.DataField = "ffullname";
                        ffullnameCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "自定义1全名";
                        ffullnameCol.ColumnCustomType = CustomType.Custom1;
                        ffullnameCol.ColumnCustomCaptionType = CustomCaptionType.Name;
                        ffullnameCol.IsReadOnly = true;
                        ffullnameCol.IsVisible = false;
                        ffullnameCol.DesignVisible = column.GetValue<bool>("visible", false);
                        ffullnameCol.ReportVisible = true;
                        ffullnameCol.SaveInitConfig = true;
                        ffullnameCol.SaveInitVisible = true;
                        if (!ffullnameCol.IsVisible && ffullnameCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(ffullnameCol.DataField);
                        grid.Columns.Add(ffullnameCol);
                        break;
                    // Same as Custom1, tagged Custom2. LoadGridData fills susercode and sfullname
                    // only when stypeid is grouped.
                    case TBillColumnNumField.Custom2:   //自定义2编号、全名
                        TextColumn stypeidCol = new TextColumn();
                        stypeidCol.DataField = columnName; //'自定义2内码'
                        stypeidCol.IsVisible = false;
                        stypeidCol.IsReadOnly = true;
                        stypeidCol.DesignVisible = false;
                        stypeidCol.ReportVisible = false;
                        grid.Columns.Add(stypeidCol);

                        TextColumn susercodeCol = new TextColumn();
                        susercodeCol.DataField = "susercode";
                        susercodeCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "自定义2编号";
                        susercodeCol.ColumnCustomType = CustomType.Custom2;
                        susercodeCol.ColumnCustomCaptionType = CustomCaptionType.Code;
                        susercodeCol.IsReadOnly = true;
                        susercodeCol.IsVisible = false;
                        susercodeCol.DesignVisible = column.GetValue<bool>("visible", false);
                        susercodeCol.ReportVisible = true;
                        susercodeCol.SaveInitConfig = true;
                        susercodeCol.SaveInitVisible = true;
                        if (!susercodeCol.IsVisible && susercodeCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(susercodeCol.DataField);
                        grid.Columns.Add(susercodeCol);

                        TextColumn sfullnameCol = new TextColumn();
                        sfullnameCol.DataField = "sfullname";
                        sfullnameCol.Caption = customCaption ? column.GetValue<string>("columnname", "") : "自定义2全名";
                        sfullnameCol.ColumnCustomType = CustomType.Custom2;
                        sfullnameCol.ColumnCustomCaptionType = CustomCaptionType.Name;
                        sfullnameCol.IsReadOnly = true;
                        sfullnameCol.IsVisible = false;
                        sfullnameCol.DesignVisible = column.GetValue<bool>("visible", false);
                        sfullnameCol.ReportVisible = true;
                        sfullnameCol.SaveInitConfig = true;
                        sfullnameCol.SaveInitVisible = true;
                        if (!sfullnameCol.IsVisible && sfullnameCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(sfullnameCol.DataField);
                        grid.Columns.Add(sfullnameCol);
                        break;
                    // Integer column whose caption always comes from the definition. Its report
                    // visibility follows design visibility.
                    case TBillColumnNumField.nUnitPrecision://计量单位精度
                        NumberColumn nUnitPrecisionCol = new NumberColumn();
                        nUnitPrecisionCol.DataField = columnName;
                        nUnitPrecisionCol.NumberType = NumberType.Integer;
                        nUnitPrecisionCol.Caption = column.GetValue<string>("columnname", "");
                        nUnitPrecisionCol.IsReadOnly = true;
                        nUnitPrecisionCol.IsVisible = column.GetValue<bool>("display", false);
                        nUnitPrecisionCol.DesignVisible = column.GetValue<bool>("visible", false);
                        nUnitPrecisionCol.SaveInitConfig = true;
                        nUnitPrecisionCol.SaveInitVisible = true;
                        nUnitPrecisionCol.ReportVisible = nUnitPrecisionCol.DesignVisible;
                        if (!nUnitPrecisionCol.IsVisible && nUnitPrecisionCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(nUnitPrecisionCol.DataField);
                        grid.Columns.Add(nUnitPrecisionCol);
                        break;
                    // All five kinds share one read-only text column. Only Unit1 and Unit2 get a
                    // custom type tag, and Unit3, nUnit and AssemblageQty stay untagged.
                    case TBillColumnNumField.Unit1: //开单单位1、开单单位2、开单单位3
                    case TBillColumnNumField.Unit2:
                    case TBillColumnNumField.Unit3:
                    case TBillColumnNumField.nUnit:   //开单数量1、开单数量2、开单数量3
                    case TBillColumnNumField.AssemblageQty://辅计量数量
                        TextColumn unit1Column = new TextColumn();
                        unit1Column.DataField = columnName;
                        unit1Column.Caption = column.GetValue<string>("columnname", "");

                        if (col == TBillColumnNumField.Unit1)
                        {
                            unit1Column.ColumnCustomType = Galbenia.Windows.Controls.CustomType.Unit1;
                            unit1Column.ColumnCustomCaptionType = CustomCaptionType.Name;
                        }
                        else if (col == TBillColumnNumField.Unit2)
                        {
                            unit1Column.ColumnCustomType = Galbenia.Windows.Controls.CustomType.Unit2;
                            unit1Column.ColumnCustomCaptionType = CustomCaptionType.Name;
                        }

                        unit1Column.IsReadOnly = true;
                        unit1Column.IsVisible = column.GetValue<bool>("display", false);
                        unit1Column.DesignVisible = column.GetValue<bool>("visible", false);
                        unit1Column.SaveInitConfig = true;
                        unit1Column.SaveInitVisible = true;
                        unit1Column.ReportVisible = unit1Column.DesignVisible;
                        if (!unit1Column.IsVisible && unit1Column.DesignVisible)
                            grid.AllDefaultHideColumn.Add(unit1Column.DataField);
                        grid.Columns.Add(unit1Column);
                        break;
                    // Conversion rates use the price8 number type and show blank for zero.
                    case TBillColumnNumField.UnitRate1: //换算率1、换算率2单位的换算分子
                    case TBillColumnNumField.UnitRate2:
                        XWNumberColumn NumberColumn1 = new XWNumberColumn();
                        NumberColumn1.DataField = columnName;
                        NumberColumn1.Caption = column.GetValue<string>("columnname", "");

                        NumberColumn1.TypeName = "price8";
                        NumberColumn1.IsReadOnly = true;
                        NumberColumn1.TextAlign = HorizontalAlignment.Right;
                        NumberColumn1.DisplayEmptyForZero = true;
                        NumberColumn1.IsVisible = column.GetValue<bool>("display", false);
                        NumberColumn1.DesignVisible = column.GetValue<bool>("visible", false);
                        NumberColumn1.SaveInitConfig = true;
                        NumberColumn1.SaveInitVisible = true;
                        NumberColumn1.ReportVisible = NumberColumn1.DesignVisible;
                        if (!NumberColumn1.IsVisible && NumberColumn1.DesignVisible)
                            grid.AllDefaultHideColumn.Add(NumberColumn1.DataField);
                        grid.Columns.Add(NumberColumn1);
                        break;
                    // Quantity columns are summed. The footer switch comes from the quantity
                    // setting, but FzQty and FzQty2 then take the assistant-quantity setting
                    // instead.
                    case TBillColumnNumField.Qty:   //开单数量、基本数量
                    case TBillColumnNumField.BaseQty:
                    case TBillColumnNumField.FzQty:   //辅计量数量
                    case TBillColumnNumField.FzQty2:  //辅计量数量2
                    case TBillColumnNumField.QtyOther://其他单位数量
                        XWNumberColumn QtyColumn = new XWNumberColumn();
                        QtyColumn.DataField = columnName;
                        QtyColumn.Caption = column.GetValue<string>("columnname", "");

                        QtyColumn.TypeName = "qty";
                        QtyColumn.IsReadOnly = true;
                        QtyColumn.TextAlign = HorizontalAlignment.Right;
                        QtyColumn.DisplayEmptyForZero = true;
                        QtyColumn.SummaryKind = ColumnSummaryKind.Sum;
                        //数量合计行是否显示由参数控制
                        QtyColumn.AllowSummary = showQtyFooter;
                        //辅计量数量合计行是否显示由参数控制
                        if ((col == TBillColumnNumField.FzQty || col == TBillColumnNumField.FzQty2))
                        {
                            QtyColumn.AllowSummary = showAssistantQtyFooter;
                        }

                        QtyColumn.IsVisible = column.GetValue<bool>("display", false);
                        QtyColumn.DesignVisible = column.GetValue<bool>("visible", false);
                        QtyColumn.SaveInitConfig = true;
                        QtyColumn.SaveInitVisible = true;
                        QtyColumn.ReportVisible = QtyColumn.DesignVisible;
                        if (!QtyColumn.IsVisible && QtyColumn.DesignVisible)
                            grid.AllDefaultHideColumn.Add(QtyColumn.DataField);
                        grid.Columns.Add(QtyColumn);
                        break;
                    case TBillColumnNumField.price:         //单价
                    case TBillColumnNumField.discountprice: //折扣单价
                    case TBillColumnNumField.taxprice:      //含税单价
                        // Recorded so AfterGridLoadData can blank this column's summary text
                        // later.
                        PriceCols.Add(columnName);
                        XWNumberColumn priceCol = new XWNumberColumn();
                        priceCol.DataField = columnName;
                        priceCol.Caption = column.GetValue<string>("columnname", "");

                        //判断单价是否使用6位小数
                        if (ClientCommonLibrary.Bills.Common.BillBasicConfig.DynamicPriceBitVchtypes.Contains(parVchtype))
                        {
                            priceCol.TypeName = "price6";
                            priceCol.DecimalScale = 6;
                            priceCol.DecimalPrecision = 15;
                        }
                        else
                        {
                            priceCol.TypeName = "price4";
                            priceCol.DecimalScale = 4;
                            priceCol.DecimalPrecision = 13;
                        }

                        priceCol.IsReadOnly = true;
                        priceCol.TextAlign = HorizontalAlignment.Right;
                        priceCol.DisplayEmptyForZero = true;
                        priceCol.IsVisible = column.GetValue<bool>("display", false);
                        priceCol.DesignVisible = column.GetValue<bool>("visible", false);
                        priceCol.SaveInitConfig = true;
                        priceCol.SaveInitVisible = true;
                        priceCol.ReportVisible = priceCol.DesignVisible;
                        if (!priceCol.IsVisible && priceCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(priceCol.DataField);
                        grid.Columns.Add(priceCol);

                        // When cost viewing is off, this price field is limited through
                        // DynamicColumn.
                        if (!ViewCost)
                            dynamicColumn.AddFieldLimit(columnName);
                        break;
                    // Totals are summed in the footer. LoadGridData only accumulates total,
                    // discounttotal and taxtotal when the grid has a column of that exact name.
                    case TBillColumnNumField.total:           //金额
                    case TBillColumnNumField.discounttotal:   //折扣金额
                    case TBillColumnNumField.taxtotal:        //含税金额
                        XWNumberColumn totalCol = new XWNumberColumn();
                        totalCol.DataField = columnName;
                        totalCol.Caption = column.GetValue<string>("columnname", "");
                        totalCol.TypeName = "total";
                        totalCol.IsReadOnly = true;
                        totalCol.TextAlign = HorizontalAlignment.Right;
                        totalCol.DisplayEmptyForZero = true;
                        totalCol.SummaryKind = ColumnSummaryKind.Sum;
                        totalCol.IsVisible = column.GetValue<bool>("display", false);
                        totalCol.DesignVisible = column.GetValue<bool>("visible", false);
                        totalCol.SaveInitConfig = true;
                        totalCol.SaveInitVisible = true;
                        totalCol.ReportVisible = totalCol.DesignVisible;
                        if (!totalCol.IsVisible && totalCol.DesignVisible)
                            grid.AllDefaultHideColumn.Add(totalCol.DataField);
                        grid.Columns.Add(totalCol);

                        if (!ViewCost)
                            dynamicColumn.AddFieldLimit(columnName);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 加载表格
        /// </summary>
        protected void LoadGridData()
        {
            // Detail rows of the bill to print. Their quantity and amount columns are read under
            // names taken from BatchParams.
            IList billGridData = PageParams.GetValue<IList>("griddata");//待打印数据

            // Checked once for the whole list, using only the first row.
            bool ktypeExists = CheckKtypeColExists(billGridData);
            IHashObjectList groupList = new HashObjectList();

            foreach (IHashObject list in billGridData)
            {
                // Rows that are null or have no product id are dropped and never reach a group.
                if (list == null || string.IsNullOrEmpty(list.GetValue<string>("ptypeid", ""))) continue;

                bool hasSameGrp = false;

                string curKtypeid = string.Empty;
                // A stock id is read only when stock is grouped. If the rows lack a ktypeid
                // column, or the value is empty, the bill-level KtypeId is used instead.
                if (ColumnInGroupFields("ktypeid"))
                {
                    if (ktypeExists)
                        curKtypeid = list.GetValue<string>("ktypeid");
                    if (string.IsNullOrEmpty(curKtypeid))
                        curKtypeid = BatchParams.KtypeId;
                }

                // Linear search through the groups built so far. The first group matching on
                // product id and every grouped key absorbs the row.
                foreach (IHashObject group in groupList)
                {
                    IHashObject grp = group;

                    // Each "not grouped ||" guard skips a key that is not in GroupFields, so a
                    // group never reads a key it was not given. Block number, c3typeid and
                    // c4typeid are trimmed and compared ignoring case. Other keys compare exactly,
                    // and nunit defaults to 1.
                    if (grp.GetValue<string>("ptypeid").Equals(list.GetValue<string>("ptypeid", ""))
                        && (!ColumnInGroupFields("ktypeid") || grp.GetValue<string>("ktypeid").Equals(curKtypeid))
                        && (!ColumnInGroupFields("pstypeid") || grp.GetValue<string>("pstypeid").Equals(list.GetValue<string>("position", "")))
                        && (!ColumnInGroupFields("nunit") || grp.GetValue<int>("nunit") == list.GetValue<int>(BatchParams.nUnitColName, 1))
                        && (!ColumnInGroupFields("blockno") || grp.GetValue<string>("blockno").Equals(list.GetValue<string>(BatchParams.BlockNoColName, "").Trim(), StringComparison.OrdinalIgnoreCase))
                        && (!ColumnInGroupFields("prodate") || grp.GetValue<string>("prodate").Equals(list.GetValue<string>(BatchParams.ProDateColName, "")))
                        && (!ColumnInGroupFields("ftypeid") || grp.GetValue<string>("ftypeid").Equals(list.GetValue<string>("ftypeid", "")))
                        && (!ColumnInGroupFields("stypeid") || grp.GetValue<string>("stypeid").Equals(list.GetValue<string>("stypeid", "")))
                        && (!ColumnInGroupFields("c3typeid") || grp.GetValue<string>("c3typeid").Equals(list.GetValue<string>("c3typeid", "").Trim(), StringComparison.OrdinalIgnoreCase))
                        && (!ColumnInGroupFields("c4typeid") || grp.GetValue<string>("c4typeid").Equals(list.GetValue<string>("c4typeid", "").Trim(), StringComparison.OrdinalIgnoreCase)))
                    {
                        //找到单据列表中已有的存货，用其他相关数量和金额累计
                        hasSameGrp = true;
                        // Quantities always accumulate. For example, two rows for the same product
                        // and grouped stock with quantities 2 and 3 give one group with qty 5.
                        grp["qty"] = grp.GetValue<double>("qty", 0) + list.GetValue<double>(BatchParams.QtyColName, 0);
                        grp["baseqty"] = grp.GetValue<double>("baseqty", 0) + list.GetValue<double>(BatchParams.BaseQtyColName, 0);
                        grp["fzqty"] = grp.GetValue<double>("fzqty", 0) + list.GetValue<double>(BatchParams.FzQtyColName, 0);
                        grp["fzqty2"] = grp.GetValue<double>("fzqty2", 0) + list.GetValue<double>(BatchParams.FzQtyColName2, 0);
                        grp["qtyother"] = grp.GetValue<double>("qtyother", 0) + list.GetValue<double>(BatchParams.QtyOtherColName, 0);
                        // Amounts accumulate only when the grid has the matching column, so
                        // InitGrid must have run with the current definitions.
                        if (grid.FindColumn("total") != null)
                            grp["total"] = grp.GetValue<double>("total", 0) + list.GetValue<double>(BatchParams.TotalColName, 0);
                        if (grid.FindColumn("discounttotal") != null)
                            grp["discounttotal"] = grp.GetValue<double>("discounttotal", 0) + list.GetValue<double>(BatchParams.DiscountTotalColName, 0);
                        if (grid.FindColumn("taxtotal") != null)
                            grp["taxtotal"] = grp.GetValue<double>("taxtotal", 0) + list.GetValue<double>(BatchParams.TaxTotalColName, 0);
                        break;
                    }
                }

                // A new group stores product id plus only the grouped keys. Codes and names are
                // looked up from local base info by id.
                if (!hasSameGrp)
                {
                    IHashObject grp = new HashObject();
                    if (ColumnInGroupFields("ktypeid"))
                    {
                        grp["ktypeid"] = curKtypeid;
                        grp["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", curKtypeid);
                        grp["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", curKtypeid);
                    }

                    grp["ptypeid"] = list.GetValue<string>("ptypeid", "");
                    grp["pusercode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pusercode", grp.GetValue<string>("ptypeid"));
                    grp["pfullname"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", grp.GetValue<string>("ptypeid"));

                    // Unit rates and unit names come from the first row of the group only. Later
                    // rows never change them.
                    grp["unitrate1"] = list.GetValue<double>(BatchParams.UnitRateColName, 0);
                    grp["unitrate2"] = list.GetValue<double>(BatchParams.UnitRateColName2, 0);
                    grp["unitname1"] = list.GetValue<string>(BatchParams.BillUnitColName, "").Trim();
                    grp["unitname2"] = list.GetValue<string>(BatchParams.BillUnitFZColName, "").Trim();
                    grp["unitname3"] = list.GetValue<string>(BatchParams.BillUnitFZColName2, "").Trim();

                    if (ColumnInGroupFields("pstypeid"))
                    {
                        grp["pstypeid"] = list.GetValue<string>("position", "");
                        grp["psusercode"] = LocalBaseInfo.GetBasicLocalValueByString("position", "psusercode", grp.GetValue<string>("pstypeid"));
                        grp["psfullname"] = LocalBaseInfo.GetBasicLocalValueByString("position", "psfullname", grp.GetValue<string>("pstypeid"));
                    }

                    // nunit defaults to 1 when the source column is missing, matching the default
                    // used when comparing groups.
                    if (ColumnInGroupFields("nunit"))
                        grp["nunit"] = list.GetValue<int>(BatchParams.nUnitColName, 1);
                    if (ColumnInGroupFields("blockno"))
                        grp["blockno"] = list.GetValue<string>(BatchParams.BlockNoColName, "").Trim();
                    if (ColumnInGroupFields("prodate"))
                        grp["prodate"] = list.GetValue<string>(BatchParams.ProDateColName, "");
                    if (ColumnInGroupFields("ftypeid"))
                    {
                        grp["ftypeid"] = list.GetValue<string>("ftypeid", "");
                        grp["fusercode"] = LocalBaseInfo.GetBasicLocalValueByString("custom1", "fusercode", grp.GetValue<string>("ftypeid"));
                        grp["ffullname"] = LocalBaseInfo.GetBasicLocalValueByString("custom1", "ffullname", grp.GetValue<string>("ftypeid"));
                    }

                    if (ColumnInGroupFields("stypeid"))
                    {
                        grp["stypeid"] = list.GetValue<string>("stypeid", "");
                        grp["susercode"] = LocalBaseInfo.GetBasicLocalValueByString("custom2", "susercode", grp.GetValue<string>("stypeid"));
                        grp["sfullname"] = LocalBaseInfo.GetBasicLocalValueByString("custom2", "sfullname", grp.GetValue<string>("stypeid"));
                    }

                    if (ColumnInGroupFields("c3typeid"))
                        grp["c3typeid"] = list.GetValue<string>("c3typeid", "").Trim();
                    if (ColumnInGroupFields("c4typeid"))
                        grp["c4typeid"] = list.GetValue<string>("c4typeid", "").Trim();

                    // Starting values for accumulation. Amount keys are created under the same
                    // column-exists conditions used when accumulating.
                    grp["qty"] = list.GetValue<double>(BatchParams.QtyColName, 0);
                    grp["baseqty"] = list.GetValue<double>(BatchParams.BaseQtyColName, 0);
                    grp["fzqty"] = list.GetValue<double>(BatchParams.FzQtyColName, 0);
                    grp["fzqty2"] = list.GetValue<double>(BatchParams.FzQtyColName2, 0);
                    grp["qtyother"] = list.GetValue<double>(BatchParams.QtyOtherColName, 0);
                    if (grid.FindColumn("total") != null)
                        grp["total"] = list.GetValue<double>(BatchParams.TotalColName, 0);
                    if (grid.FindColumn("discounttotal") != null)
                        grp["discounttotal"] = list.GetValue<double>(BatchParams.DiscountTotalColName, 0);
                    if (grid.FindColumn("taxtotal") != null)
                        grp["taxtotal"] = list.GetValue<double>(BatchParams.TaxTotalColName, 0);

                    groupList.Add(grp);
                }
            }

            // The grid is bound before CalcGridData runs, because the calculation reads and writes
            // rows through the grid.
            grid.DataSource = groupList;
            CalcGridData();
            AfterGridLoadData();
        }

        /// <summary>
        /// 计算表格数据,分组后计算有关字段
        /// </summary>
        protected void CalcGridData()
        {
            // Every non-empty row is recomputed by CalcGridDataByRow and written back with
            // ModifyRowData.
            for (int r = 0; r <= grid.RowCount - 1; r++)
            {
                if (grid.IsEmptyRow(r)) continue;

                grid.ModifyRowData(r, CalcGridDataByRow(r), true);
            }
        }

        /// <summary>
        /// 计算传入行的数据的指定字段
        /// </summary>
        protected virtual IHashObject CalcGridDataByRow(int row)
        {
            // A row the grid cannot return is passed back as null without calculation.
            IHashObject dataRow = grid.CMGetRowData(row);
            if (dataRow == null) return dataRow;

            //辅计量数量
            dataRow["assemblageqty"] = CommonFunc.ComputeFz2(dataRow.GetValue<string>("unitname1"), dataRow.GetValue<string>("unitname2"), dataRow.GetValue<string>("unitname3"),
                dataRow.GetValue<double>("baseqty"), dataRow.GetValue<double>("unitrate1"), dataRow.GetValue<double>("unitrate2"));
            // When the unit is grouped, the displayed unit name follows the group's unit number
            // through GetUnitName.
            if (ColumnInGroupFields("nunit"))
            {
                dataRow["unitname"] = GetUnitName(dataRow.GetValue<int>("nunit"), dataRow.GetValue<string>("unitname1"), dataRow.GetValue<string>("unitname2"), dataRow.GetValue<string>("unitname3"));
            }
            else
            {
                // Without unit grouping, the quantity is replaced by the base quantity and shown
                // with the first unit's name. Rows bought in different units then still add up in
                // one unit.
                dataRow["unitname"] = dataRow.GetValue<string>("unitname1");
                dataRow["qty"] = dataRow.GetValue<double>("baseqty");
            }

            // Prices are derived from the grouped amount and quantity, for example total 100 and
            // qty 4 gives price 25. This is done only when both the price column and its amount
            // column exist.
            if (grid.FindColumn("price") != null && grid.FindColumn("total") != null)
                dataRow["price"] = Func.GetDivisionValue(dataRow.GetValue<double>("total"), dataRow.GetValue<double>("qty"), 0);
            if (grid.FindColumn("discountprice") != null && grid.FindColumn("discounttotal") != null)
                dataRow["discountprice"] = Func.GetDivisionValue(dataRow.GetValue<double>("discounttotal"), dataRow.GetValue<double>("qty"), 0);
            if (grid.FindColumn("taxprice") != null && grid.FindColumn("taxtotal") != null)
                dataRow["taxprice"] = Func.GetDivisionValue(dataRow.GetValue<double>("taxtotal"), dataRow.GetValue<double>("qty"), 0);

            return dataRow;
        }

        /// <summary>
        /// 判单据列表是否有'仓库内码'列
        /// </summary>
        protected bool CheckKtypeColExists(IList billGridData)
        {
            // Returns false for an empty list or when BatchParams says the detail grid has no
            // stock column.
            if (billGridData.Count == 0 || !BatchParams.GridContainKtype) return false;

            // Only the first row is inspected. A row that is not a HashObject yields null and so
            // false.
            IHashObject row = billGridData[0] as HashObject;
            return row != null && row.ContainsKey("ktypeid");
        }

        protected string GetUnitName(int unit, string unitName1, string unitName2, string unitName3)
        {
            // Unit numbers 1 to 3 pick the matching name. For example, nunit 3 returns unitName3,
            // and any other number such as 0 falls back to unitName1.
            switch(unit)
            {
                case 1:
                    return unitName1;
                case 2:
                    return unitName2;
                case 3:
                    return unitName3;
                default:
                    return unitName1;
            }
        }

        /// <summary>
        /// 判断当前主表的数据是否为空
        /// </summary>
        /// <returns></returns>
        protected bool MainGridIsBlank()
        {
            // Returns false at the first non-empty row. Zero rows, or only empty rows, mean blank.
            for (int r = 0; r <= grid.RowCount - 1; r++)
            {
                if (grid.IsEmptyRow(r)) continue;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 方法被调为虚方法，是为了让销售订单打印可以重写方法来处理打印
        /// </summary>
        protected virtual void AfterGridLoadData()
        {
            // An empty grid cannot be exported. Otherwise the price summaries are blanked, since
            // the footer total of unit prices is not shown.
            if (MainGridIsBlank())
                grid.AllowExport = false;
            else
                SetPriceColSummaryText();
        }

        /// <summary>
        /// 加载打印数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {            
            // Virtual so derived pages can supply their own detail data. LoadPrintData calls this
            // for the older report engine.
            ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData(ref e);
        }


        /// <summary>
        /// 加载carpa报表打印数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Called by LoadPrintData instead of LoadOldPrintDetailData when the report uses the
            // Carpa engine.
            ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData(ref e);
        }


        #region IPrintReportInterceptor 成员

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            //已完成打印服务，已完成出库审核则判断是否需要输入打印口令
            if (BatchParams.BillState !=  TBillState.Save &&
                BatchParams.BillState != TBillState.WaitAudit &&
                BatchParams.BillState != TBillState.WaitMaterial &&
                BatchParams.BillState != TBillState.WaitPack && 
                Service.CheckPrintPass(BatchParams.Vchtype, BatchParams.Vchcode))
            {
                // With a password required, loading and printing run only inside the OnSuccessed
                // handler of the password action.
                InputPrintPassAction inputPassAction = new InputPrintPassAction();
                inputPassAction.Form.ShowModal();
                inputPassAction.OnSuccessed += delegate
                {
                    LoadPrintData(ref e);
                    e.DoReport();
                };
            }
            else
            {
                // No password needed, so the data is loaded and the report runs at once.
                LoadPrintData(ref e);
                e.DoReport();
            }
        }
       
        private void LoadPrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master fields are loaded first. The detail then comes from the loader that matches
            // the report engine in use.
            LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
        }

        /// <summary>
        /// 加载打印表头数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Both master collections are rebuilt from scratch, so nothing from an earlier print
            // remains.
            e.MasterFields.Clear();
            e.MasterData = new HashObject();

            // Each title field is copied with dataField set to its name. The value is also stored
            // in MasterData under that name, so the report can bind by name.
            foreach (MasterFieldData field in BatchParams.PrintTitle)
            {
                MasterFieldData fiexedField = new MasterFieldData();
                fiexedField.name = field.name;
                fiexedField.dataField = fiexedField.name;
                fiexedField.value = field.value;
                fiexedField.hasValue = field.hasValue;
                fiexedField.imageInfo = field.imageInfo;

                e.MasterFields.Add(fiexedField);
                e.MasterData.Add(fiexedField.name, fiexedField.value);
            }
        }

        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
            // Only an actual print, not any other report action, increments the bill's print count
            // on the service.
            bool isPrint = e.ExecuteAction == ReportExecuteAction.Print;
            if (isPrint)
            {
                //更新当前打印次数
                Service.UpdatePrintCount(BatchParams.Vchtype, BatchParams.Vchcode);
            }
        }
        #endregion

        #region IPrintReportCheckRight 成员

        public bool HasPrintRight()
        {
            // Uses the same "print" page parameter that SetRight uses for the print button.
            return PageParams.GetValue<bool>("print");
        }

        #endregion

        #region IPrintSetReportName 成员
        
        //报表名称
        protected virtual void SetReportTitle(CMReportAction action)
        {
            // The report name is taken from the form title, and nothing is set when there is no
            // form.
            if (Form != null)
                action.CMReportName = Form.Title;
        }
       
        public void SetReportName(CMReportAction action)
        {
            SetReportTitle(action);
        }
        #endregion
        
        #region 事件响应函数

        /// <summary>
        /// 设置
        /// </summary>
        internal void btnSettingClick(object sender, EventArgs e)
        {
            // The settings page gets the same Vchtype page parameter, so it edits the grouping for
            // this bill type.
            PtypeBatchPrintSettingAction settingForm = new PtypeBatchPrintSettingAction();
            settingForm.PageParams["Vchtype"] = this.PageParams["Vchtype"];
            settingForm.Form.ShowModal();
			settingForm.Form.Ok += (sender1, e1) =>
            {
                // Lowercased to match ColumnInGroupFields. LoadGridData then regroups with the
                // existing columns, because InitGrid is not rerun here.
                GroupFields = settingForm.PageParams.GetValue<string>("GroupFields", "").ToLower();
                LoadGridData();
            };
        }

        /// <summary>
        /// 关闭
        /// </summary>
        internal void btnCloseClick(object sender, EventArgs e)
        {
            // Closes the page through the form's cancel path.
            this.Form.DoCancel();
        }

        internal void DoGridReset(object sender, EventArgs e)
        {
            // Columns are rebuilt before the data reload, because amounts are accumulated only for
            // columns present in the grid.
            InitGrid();
            LoadGridData();
        }

        internal void DoFormLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("Vchtype", 0);
            // The grid configuration id is computed from the Vchtype page parameter. For example,
            // Vchtype 11 gives 11 * 1000 + 1 = 11001.
            Form.grid.ConfigID = vchtype * 1000 + 1;
        }
        #endregion
    }
}
