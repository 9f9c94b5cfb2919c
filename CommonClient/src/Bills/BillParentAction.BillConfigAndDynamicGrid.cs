/*
 * Applies the per-title settings in FBills.BillTitles to the bill header's editor controls and
 * then builds the main, other and process detail grids from the field definitions in FBills.
 * SetBillConfig is the full path. It sets each header control's state, label, label colour and
 * selector options, and hooks the selector and user-defined handlers. It then calls
 * CreateDynamicGrid and SetBillFormula. CreateBillDynamicGrid is a shorter entry that sets
 * vchtype, the power details and the three grids, loads the grid config from the service and
 * builds the grids without touching header titles. The private column factories build warehouse,
 * stock and supplier selector columns for the other grid. Their SelectorSelected handlers push
 * each picked row into the grid through DoColumnChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using System.Collections;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据公共检查父窗口
    /// </summary>
    /// <typeparam name="TForm">窗口类型</typeparam>
    /// <typeparam name="TService">服务类型</typeparam>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm,
        IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify,
        IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen where TForm : Form where TService : BillParentServiceProxy
    {
        #region 单据配置获取和设置

        /// <summary>
        /// 设置单据属性
        /// </summary>
        protected virtual void SetBillConfig()
        {
            // The loop steps the enum by one, so it visits every value numerically between
            // btpBillNumID and btpSignNum inclusive; a title declared outside that range receives
            // none of the settings below.
            for (TBillTitleProperty titleCode = TBillTitleProperty.btpBillNumID; titleCode <= TBillTitleProperty.btpSignNum; titleCode++)
            {
                // Titles with no bound control are skipped, so settings for controls this form
                // does not have are ignored.
                if (FBills.BillTitles[titleCode].Controls != null)
                {
                    // The is-checks run in order and only the first matching branch applies, so a
                    // control that matches more than one of these types gets the settings of the
                    // earliest branch.
                    if (FBills.BillTitles[titleCode].Controls is XWSelectorEdit)
                    {
                        ((FBills.BillTitles[titleCode].Controls as XWSelectorEdit)).IsEnabled = FBills.BillTitles[titleCode].enabled;
                        ((FBills.BillTitles[titleCode].Controls as XWSelectorEdit)).IsVisible = FBills.BillTitles[titleCode].visible;
                        ((FBills.BillTitles[titleCode].Controls as XWSelectorEdit)).IsReadOnly = FBills.BillTitles[titleCode].readOnly;
                        // An empty or null displayName leaves the control's existing label
                        // unchanged; the same rule holds in each branch below.
                        if (!string.IsNullOrEmpty(FBills.BillTitles[titleCode].displayName))
                            ((FBills.BillTitles[titleCode].Controls as XWSelectorEdit)).Label = FBills.BillTitles[titleCode].displayName;
                        // Every XWSelectorEdit gets its own new SelectOption list: one holding
                        // Contract, or an empty list when TypeName is "btype" or "vchname".
                        // Because each list is a separate instance, the later Add of Special
                        // changes only that one control's options.
                        if ((FBills.BillTitles[titleCode].Controls as XWSelectorEdit).TypeName != "btype"
                            && (FBills.BillTitles[titleCode].Controls as XWSelectorEdit).TypeName != "vchname")
                            (FBills.BillTitles[titleCode].Controls as XWSelectorEdit).SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Contract };
                        else
                            (FBills.BillTitles[titleCode].Controls as XWSelectorEdit).SelectorPageParams["SelectOption"] = new List<BaseSelectOption>();
                        // btpKdpTypeValue gets no KeyDown or ButtonClick handler. Handlers here
                        // are added with +=, so each further call of SetBillConfig adds another
                        // subscription and the handler then runs once per subscription.
                        if (!titleCode.Equals(TBillTitleProperty.btpKdpTypeValue))
                        {
                            (FBills.BillTitles[titleCode].Controls as XWSelectorEdit).KeyDown += DoSelectorKeyDown;
                            (FBills.BillTitles[titleCode].Controls as XWSelectorEdit).ButtonClick += DoSelectorButtonClick;
                        }

                        // Required titles are shown by blue label text; nothing else about the
                        // control changes.
                        if (FBills.BillTitles[titleCode].required)
                            (FBills.BillTitles[titleCode].Controls as XWSelectorEdit).LabelTextColor = "Blue";
                    } 
                    else if (FBills.BillTitles[titleCode].Controls is SelectorEdit)
                    {
                        ((FBills.BillTitles[titleCode].Controls as SelectorEdit)).IsEnabled = FBills.BillTitles[titleCode].enabled;
                        ((FBills.BillTitles[titleCode].Controls as SelectorEdit)).IsVisible = FBills.BillTitles[titleCode].visible;
                        ((FBills.BillTitles[titleCode].Controls as SelectorEdit)).IsReadOnly = FBills.BillTitles[titleCode].readOnly;
                        if (!string.IsNullOrEmpty(FBills.BillTitles[titleCode].displayName))
                            ((FBills.BillTitles[titleCode].Controls as SelectorEdit)).Label = FBills.BillTitles[titleCode].displayName;
                        if (FBills.BillTitles[titleCode].required)
                            (FBills.BillTitles[titleCode].Controls as SelectorEdit).LabelTextColor = "Blue";
                    }
                    else if (FBills.BillTitles[titleCode].Controls is ButtonEdit)
                    {
                        ((FBills.BillTitles[titleCode].Controls as ButtonEdit)).IsEnabled = FBills.BillTitles[titleCode].enabled;
                        ((FBills.BillTitles[titleCode].Controls as ButtonEdit)).IsVisible = FBills.BillTitles[titleCode].visible;
                        ((FBills.BillTitles[titleCode].Controls as ButtonEdit)).IsReadOnly = FBills.BillTitles[titleCode].readOnly;
                        if (!string.IsNullOrEmpty(FBills.BillTitles[titleCode].displayName))
                            ((FBills.BillTitles[titleCode].Controls as ButtonEdit)).Label = FBills.BillTitles[titleCode].displayName;

                        // Unlike the selector and text branches, a required ButtonEdit keeps its
                        // default label colour when its titleOrder (not the loop's titleCode) is
                        // btpBillNumID or btpBillRdpriceTax.
                        if (FBills.BillTitles[titleCode].required
                            && !FBills.BillTitles[titleCode].titleOrder.Equals(TBillTitleProperty.btpBillNumID)
                            && !FBills.BillTitles[titleCode].titleOrder.Equals(TBillTitleProperty.btpBillRdpriceTax))
                            (FBills.BillTitles[titleCode].Controls as ButtonEdit).LabelTextColor = "Blue";
                    }
                    else if (FBills.BillTitles[titleCode].Controls is DateEdit)
                    {
                        ((FBills.BillTitles[titleCode].Controls as DateEdit)).IsEnabled = FBills.BillTitles[titleCode].enabled;
                        ((FBills.BillTitles[titleCode].Controls as DateEdit)).IsVisible = FBills.BillTitles[titleCode].visible;
                        ((FBills.BillTitles[titleCode].Controls as DateEdit)).IsReadOnly = FBills.BillTitles[titleCode].readOnly;
                        if (!string.IsNullOrEmpty(FBills.BillTitles[titleCode].displayName))
                            ((FBills.BillTitles[titleCode].Controls as DateEdit)).Label = FBills.BillTitles[titleCode].displayName;

                        // Same exception as for ButtonEdit: a required DateEdit whose titleOrder
                        // is btpBillNumID or btpBillRdpriceTax is not coloured blue.
                        if (FBills.BillTitles[titleCode].required
                            && !FBills.BillTitles[titleCode].titleOrder.Equals(TBillTitleProperty.btpBillNumID)
                            && !FBills.BillTitles[titleCode].titleOrder.Equals(TBillTitleProperty.btpBillRdpriceTax))
                            (FBills.BillTitles[titleCode].Controls as DateEdit).LabelTextColor = "Blue";
                    }
                    else if (FBills.BillTitles[titleCode].Controls is TextEdit)
                    {
                        ((FBills.BillTitles[titleCode].Controls as TextEdit)).IsEnabled = FBills.BillTitles[titleCode].enabled;
                        ((FBills.BillTitles[titleCode].Controls as TextEdit)).IsVisible = FBills.BillTitles[titleCode].visible;
                        ((FBills.BillTitles[titleCode].Controls as TextEdit)).IsReadOnly = FBills.BillTitles[titleCode].readOnly;
                        if (!string.IsNullOrEmpty(FBills.BillTitles[titleCode].displayName))
                            ((FBills.BillTitles[titleCode].Controls as TextEdit)).Label = FBills.BillTitles[titleCode].displayName;
                        if (FBills.BillTitles[titleCode].required)
                            (FBills.BillTitles[titleCode].Controls as TextEdit).LabelTextColor = "Blue";
                    }
                    else if (FBills.BillTitles[titleCode].Controls is NumberEdit)
                    {
                        (FBills.BillTitles[titleCode].Controls as NumberEdit).IsVisible = FBills.BillTitles[titleCode].visible;

                        // For a NumberEdit only visibility and the required colour are applied;
                        // enabled, readOnly and displayName from the title settings are not used.
                        if (FBills.BillTitles[titleCode].required)
                            (FBills.BillTitles[titleCode].Controls as NumberEdit).LabelTextColor = "Blue";
                    }
                }
            }

            // Builds the names "BtpUserDefined01" through "BtpUserDefined10": the "00" format pads
            // i, so 1 becomes "01" and 10 stays "10". Each name is turned into its title property.
            // The cast and event hookup run with no null check, so all ten titles must be bound to
            // SelectorEdit controls when this runs.
            for (int i = 1; i <= 10; i++)
            {
                TBillTitleProperty btp = StringToBillTitleProperty("BtpUserDefined" + i.ToString("00"));

                ((FBills.BillTitles[btp].Controls as SelectorEdit)).EnterPress += DoUserDefinedSelectorEnterPress;
                ((FBills.BillTitles[btp].Controls as SelectorEdit)).DoubleClick += DoUserDefinedSelectorDoubleClick;
                ((FBills.BillTitles[btp].Controls as SelectorEdit)).ButtonClick += DouserDefinedButtonClick;
            }

            // These four controls get fixed enum markers in Tag, whatever the title settings above
            // say.
            lbAuditor.Tag = TLabelWordColor.lwcActive;
            lbPrintCount.Tag = TLabelWordColor.lwcActive;
            billDateEdit.Tag = TLabelWordColor.lwcActive;
            ckShowPopTip.Tag = TCheckBoxReadOnly.cboRead;

            // These Adds extend the SelectOption list created in the first loop. Each control must
            // therefore be a SelectorEdit that went through the XWSelectorEdit branch, or the list
            // is missing. Example: a selector with TypeName "btype" ends with just [Special]; any
            // other TypeName ends with [Contract, Special].
            if (FBills.BillTitles[TBillTitleProperty.BtpPtypes].Controls != null)
                ((FBills.BillTitles[TBillTitleProperty.BtpPtypes].Controls as SelectorEdit).SelectorPageParams["SelectOption"]
                    as List<BaseSelectOption>).Add(BaseSelectOption.Special);
            if (FBills.BillTitles[TBillTitleProperty.BtpCname].Controls != null)
                ((FBills.BillTitles[TBillTitleProperty.BtpCname].Controls as SelectorEdit).SelectorPageParams["SelectOption"]
                    as List<BaseSelectOption>).Add(BaseSelectOption.Special);
            if (FBills.BillTitles[TBillTitleProperty.BtpKeeperForm].Controls != null)
                ((FBills.BillTitles[TBillTitleProperty.BtpKeeperForm].Controls as SelectorEdit).SelectorPageParams["SelectOption"]
                    as List<BaseSelectOption>).Add(BaseSelectOption.Special);
            if (FBills.BillTitles[TBillTitleProperty.BtpETypeForm].Controls != null)
                ((FBills.BillTitles[TBillTitleProperty.BtpETypeForm].Controls as SelectorEdit).SelectorPageParams["SelectOption"]
                    as List<BaseSelectOption>).Add(BaseSelectOption.Special);

            // The btpBillForm editor is limited to the range −100,000,000 to 100,000,000; the cast
            // assumes that title is bound to a NumberEdit.
            if (FBills.BillTitles[TBillTitleProperty.btpBillForm].Controls != null)
            {
                (FBills.BillTitles[TBillTitleProperty.btpBillForm].Controls as NumberEdit).MaxValue = 100000000;
                (FBills.BillTitles[TBillTitleProperty.btpBillForm].Controls as NumberEdit).MinValue = -100000000;
            }

            // For any vchtype outside the listed five, the btpKdpTypeValue selector is made
            // select-only. For those five, IsSelectOnly keeps whatever value it already had.
            // Example: vchtype 6 matches 06 and is left alone, while vchtype 7 becomes
            // select-only.
            if ((FBills.BillTitles[TBillTitleProperty.btpKdpTypeValue].Controls != null)
                && !FBills.vchtype.In(new int[] { 06, 11, 34, 45, 26 }))
                (FBills.BillTitles[TBillTitleProperty.btpKdpTypeValue].Controls as SelectorEdit).IsSelectOnly = true;

            // Sets a fixed earliest allowed value on the bill date editor; later dates are not
            // limited here.
            if (FBills.BillTitles[TBillTitleProperty.btpBillDate].Controls != null)
                (FBills.BillTitles[TBillTitleProperty.btpBillDate].Controls as DateEdit).MinValue = new DateTime(1989, 12, 30);

            // Grids are built only after every header setting is applied, and SetBillFormula runs
            // last, once the grid columns exist.
            CreateDynamicGrid();
            SetBillFormula();
        }

        /// <summary>
        /// 创建动态表格,在设置完单据配置后执行此代码
        /// </summary>
        protected virtual void CreateDynamicGrid()
        {
            // Each of the 140 field slots is re-keyed by its columnOrder, so Columns[k] ends up
            // holding the field whose columnOrder is k. Example: if field 5 has columnOrder 2,
            // then Columns[2] = Fields[5]. When two fields share a columnOrder, the higher field
            // index overwrites the lower one.
            for (int i = 0; i < 140; i++)
            {
                FBills.BillMainColumns[FBills.BillMainFields[(TBillColumnNumField)i].columnOrder] =
                    FBills.BillMainFields[(TBillColumnNumField)i];
                FBills.BillOtherColumns[FBills.BillOtherFields[(TBillColumnNumField)i].columnOrder] =
                    FBills.BillOtherFields[(TBillColumnNumField)i];
                FBills.BillProcessColumns[FBills.BillProcessFields[(TBillColumnNumField)i].columnOrder] =
                    FBills.BillProcessFields[(TBillColumnNumField)i];
            }

            // For invoice vchtypes in billTypeMode 1, the main field and column sets are replaced
            // by the other-grid ones, so CreateMainGrid builds from the other grid's definitions.
            // This has to follow the re-keying loop and come before CreateMainGrid.
            if (BillBasicConfig.InvoiceVchtypes.Contains(FBills.vchtype) && billTypeMode == 1)
            {
                FBills.BillMainFields = FBills.BillOtherFields;
                FBills.BillMainColumns = FBills.BillOtherColumns;
            }

            // noCostPower is true only when the vchtype is in CostViewVchTypes and the user lacks
            // fdpViewBillCost. Vchtypes outside that list always build the grids with cost columns
            // allowed.
            bool noCostPower = false;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) &&
                !powerDetail.Detail[FuncDetailPowers.fdpViewBillCost])
                noCostPower = true;
            CreateMainGrid(noCostPower);
            CreateOtherGrid(noCostPower);
            CreateProcessGrid(noCostPower);
        }

        /// <summary>
        /// 创建动态表格
        /// </summary>        
        public void CreateBillDynamicGrid(int VchType, string powerdetail, CMXWGrid MainGrid, CMXWGrid OtherGrid, CMXWGrid ProcessGrid)
        {
            // Values above 10000 are divided down to the base vchtype by integer division, for
            // example 110005 becomes 11, while 11 or exactly 10000 stay as they are. realvchtype
            // keeps the full value, and the service config below is requested with the full value
            // too.
            FBills.vchtype = VchType > 10000 ? VchType / 10000 : VchType;
            powerDetail = CommonFunc.GetDetailLimit(powerdetail);
            FBills.realvchtype = VchType;
            billMainGrid = MainGrid;
            billOtherGrid = OtherGrid;
            billProcessGrid = ProcessGrid;

            // This local hides the BillBasicConfig member, which CreateDynamicGrid reads; the
            // member only gets what InternalLoadBillConfig stores. This path skips SetBillConfig,
            // so header title settings and SetBillFormula are not applied here.
            IHashObject BillBasicConfig = Service.GetBillGridConifg(VchType);
            InternalLoadBillConfig(BillBasicConfig);
            CreateDynamicGrid();

        }

        /// <summary>
        /// 构造其他DataGrid仓库编码列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn OtherGridKtypeCodeColumn()
        {
            // Builds the other grid's warehouse code selector. It shares the change, init and
            // Enter handlers with the warehouse full-name column, so picking by either column runs
            // the same selection logic.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
                                                {
                                                    DataField = "kusercode",
                                                    Caption = "仓库编号",
                                                    TypeName = "ktypecolumn",
                                                    ReportVisible = true,
                                                    ReportField = "仓库编号"
                                                };
            xwSelColumn.Change += this.DoSelectionColumnChange;
            xwSelColumn.SelectorInit += this.DoOtherGridKtypeSelectorColumnInit;
            xwSelColumn.EnterPress += this.DoOtherGridSelectorEnterPress;
            // For vchtype 16, the caption and report field switch to the incoming-warehouse
            // wording; the data field stays "kusercode".
            if (FBills.vchtype == 16) //调拨单
            {
                xwSelColumn.Caption = "入库仓库编号";
                xwSelColumn.ReportField = "入库仓库编号";
            }
            // The column starts hidden but stays available in column design, and is saved with the
            // initial config. It is also listed under its data field in AllDefaultHideColumn, so
            // the grid treats it as hidden by default.
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            billOtherGrid.AllDefaultHideColumn.Add("kusercode");
            // The handler has two cases: vchtype 09, which expands each picked stock row into grid
            // edits, and vchtype above 18, which only applies warehouse codes. Any other vchtype
            // does nothing extra on selection.
            xwSelColumn.SelectorSelected += (sender, e) =>
            {
                if (FBills.vchtype == 09)//盘点单
                {
                    // Only runs when the selection returned data, FBills.PType is set and the bill
                    // is not new.
                    if (e.Component.Data != null && FBills.PType && !FBills.IsNew)
                    {
                        string BtpKusercode = FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls.Value.ToStr();
                        object[] data = e.Component.Data as object[];
                        // A non-empty header warehouse code overwrites slot tbtPtypeCode16 of the
                        // selection data before SourceDataOnlyOnly receives it; an empty header
                        // code leaves the slot as the selector returned it.
                        data[(int)TBillTitleColumnField1.tbtPtypeCode16] = BtpKusercode.IsNullOrEmptyEx() ? data[(int)TBillTitleColumnField1.tbtPtypeCode16] : BtpKusercode;
                        this.SourceDataOnlyOnly(data);
                        IList<Carpa.Collections.IReadOnlyHashObject> ptypeList =
                            data[(int)TBillTitleColumnField1.tbtPtypetemp19] as IList<Carpa.Collections.IReadOnlyHashObject>;
                        string barCode = string.Empty;
                        // Each returned row is applied through DoColumnChange, keyed by that row's
                        // barcode, so every row edits its own grid line.
                        foreach (IReadOnlyHashObject row in ptypeList)
                        {
                            int pid = row.GetValue<int>("pid");
                            barCode = row.GetValue<string>("barcode");
                            string unitCode = row.GetValue<string>("unitcode");
                            string ktypeCode = row.GetValue<string>("ktypecode");
                            string batchNo = row.GetValue<string>("batchno");
                            // Rows with no batch number are kept only when they carry an
                            // emptystockbatchno. Rows with no warehouse code are always skipped.
                            if (batchNo.IsNullOrEmptyEx() && FBills.vchtype == 09) //盘点单
                            {
                                string emptyStockBatchNo = row.GetValue<string>("emptystockbatchno");
                                if (emptyStockBatchNo.IsNullOrEmptyEx()) //无库存商品
                                    continue;
                            }
                            if (ktypeCode.IsNullOrEmptyEx()) //无仓库
                                continue;
                            // The edits run in a fixed order: warehouse, then stock item, then
                            // unit, then batch. The first two pass row −1 and no pid. Unit and
                            // batch pass the row's pid and the grid's current row index, so they
                            // depend on the line already set up by the earlier edits.
                            FieldProperties fpks = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfkUsercode]);
                            this.DoColumnChange(fpks, new GridCellDataChangeEventArgs(barCode, ktypeCode, 0, -1, 0));
                            FieldProperties fpp = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfPUsercode]);
                            this.DoColumnChange(fpp, new GridCellDataChangeEventArgs(barCode, pid, 0, -1, 0));
                            FieldProperties fpu = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfUsercode]);
                            this.DoColumnChange(fpu, new GridCellDataChangeEventArgs(barCode, unitCode, pid, billOtherGrid.GetCurrentRowIndex(), 0));

                            FieldProperties fpb = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfBatch]);
                            this.DoColumnChange(fpb, new GridCellDataChangeEventArgs(barCode, batchNo, pid, billOtherGrid.GetCurrentRowIndex(), 0));

                        }
                    }
                }
                else if (FBills.vchtype > 18)
                {
                    // Requires a bound header warehouse control with a non-null value. Its string
                    // form may still be empty, and that case is handled in the edit below.
                    if (FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls != null
                        && FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls.Value != null)
                    {
                        string BtpKusercode = FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls.Value.ToStr();
                        IList<Carpa.Collections.IReadOnlyHashObject> ptypeList =
                                (e.Component.Data as object[])[(int)TBillTitleColumnField1.tbtPtypetemp19] as IList<Carpa.Collections.IReadOnlyHashObject>;
                        // Nothing happens unless the selection returned at least two rows.
                        // Example: a single row skips the loop, while two rows produce two
                        // warehouse edits, one per pid.
                        if (ptypeList.Count >= 2)
                            foreach (IReadOnlyHashObject row in ptypeList)
                            {
                                int pid = row.GetValue<int>("pid");

                                FieldProperties fpks = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfkUsercode]);
                                // With an empty header warehouse code, the edit uses the grid's
                                // BtfBatch cell as the key and an empty value. Otherwise it uses
                                // an empty key and the header code as the value, passing the row's
                                // pid and row −1 in both cases.
                                this.DoColumnChange(fpks, new GridCellDataChangeEventArgs(
                                    BtpKusercode.IsNullOrEmptyEx() ? billOtherGrid[TBillColumnField.BtfBatch] : string.Empty,
                                    BtpKusercode.IsNullOrEmptyEx() ? string.Empty : BtpKusercode, pid, -1, 0));
                            }

                    }
                }
            };
            return xwSelColumn;
        }

        /// <summary>
        /// 构造其他DataGrid仓库全名列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn OtherGridKtypeFullNameColumn()
        {
            // Full-name counterpart of the warehouse code column, with the same handlers and
            // selection logic. It does not set the hidden, design and default-hide options, so it
            // keeps the column defaults and is not added to AllDefaultHideColumn.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn
                                                {
                                                    DataField = "kfullname",
                                                    Caption = "仓库全名",
                                                    TypeName = "ktypecolumn",
                                                    ReportVisible = true,
                                                    ReportField = "仓库全名"
                                                };
            xwSelColumn.Change += this.DoSelectionColumnChange;
            xwSelColumn.SelectorInit += this.DoOtherGridKtypeSelectorColumnInit;
            xwSelColumn.EnterPress += this.DoOtherGridSelectorEnterPress;
            if (FBills.vchtype == 16) //调拨单
            {
                xwSelColumn.Caption = "入库仓库全名";
                xwSelColumn.ReportField = "入库仓库全名";
            }
            // Same two-case selection handling as the warehouse code column: vchtype 09 expands
            // picked stock rows, and vchtype above 18 applies the header warehouse code per pid
            // when two or more rows come back.
            xwSelColumn.SelectorSelected += (sender, e) =>
            {
                if (FBills.vchtype == 09)//盘点单
                {
                    if (e.Component.Data != null && FBills.PType && !FBills.IsNew)
                    {
                        string BtpKusercode = FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls.Value.ToStr();
                        object[] data = e.Component.Data as object[];
                        data[(int)TBillTitleColumnField1.tbtPtypeCode16] = BtpKusercode.IsNullOrEmptyEx() ? data[(int)TBillTitleColumnField1.tbtPtypeCode16] : BtpKusercode;
                        this.SourceDataOnlyOnly(data);
                        IList<Carpa.Collections.IReadOnlyHashObject> ptypeList =
                            data[(int)TBillTitleColumnField1.tbtPtypetemp19] as IList<Carpa.Collections.IReadOnlyHashObject>;
                        string barCode = string.Empty;
                        foreach (IReadOnlyHashObject row in ptypeList)
                        {
                            int pid = row.GetValue<int>("pid");
                            barCode = row.GetValue<string>("barcode");
                            string unitCode = row.GetValue<string>("unitcode");
                            string ktypeCode = row.GetValue<string>("ktypecode");
                            string batchNo = row.GetValue<string>("batchno");
                            if (batchNo.IsNullOrEmptyEx() && FBills.vchtype == 09) //盘点单
                            {
                                string emptyStockBatchNo = row.GetValue<string>("emptystockbatchno");
                                if (emptyStockBatchNo.IsNullOrEmptyEx()) //无库存商品
                                    continue;
                            }
                            if (ktypeCode.IsNullOrEmptyEx()) //无仓库
                                continue;
                            FieldProperties fpks = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfkUsercode]);
                            this.DoColumnChange(fpks, new GridCellDataChangeEventArgs(barCode, ktypeCode, 0, -1, 0));
                            FieldProperties fpp = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfPUsercode]);
                            this.DoColumnChange(fpp, new GridCellDataChangeEventArgs(barCode, pid, 0, -1, 0));
                            FieldProperties fpu = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfUsercode]);
                            this.DoColumnChange(fpu, new GridCellDataChangeEventArgs(barCode, unitCode, pid, billOtherGrid.GetCurrentRowIndex(), 0));

                            FieldProperties fpb = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfBatch]);
                            this.DoColumnChange(fpb, new GridCellDataChangeEventArgs(barCode, batchNo, pid, billOtherGrid.GetCurrentRowIndex(), 0));

                        }
                    }
                }
                else if (FBills.vchtype > 18)
                {
                    if (FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls != null
                        && FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls.Value != null)
                    {
                        string BtpKusercode = FBills.BillTitles[TBillTitleProperty.BtpKusercode].Controls.Value.ToStr();
                        IList<Carpa.Collections.IReadOnlyHashObject> ptypeList =
                                (e.Component.Data as object[])[(int)TBillTitleColumnField1.tbtPtypetemp19] as IList<Carpa.Collections.IReadOnlyHashObject>;
                        if (ptypeList.Count >= 2)
                            foreach (IReadOnlyHashObject row in ptypeList)
                            {
                                int pid = row.GetValue<int>("pid");

                                FieldProperties fpks = new FieldProperties(FBills.BillOtherFields[TBillColumnNumField.btfkUsercode]);
                                this.DoColumnChange(fpks, new GridCellDataChangeEventArgs(
                                    BtpKusercode.IsNullOrEmptyEx() ? billOtherGrid[TBillColumnField.BtfBatch] : string.Empty,
                                    BtpKusercode.IsNullOrEmptyEx() ? string.Empty : BtpKusercode, pid, -1, 0));
                            }

                    }
                }
            };
            return xwSelColumn;
        }

        /// <summary>
        /// 构造其他DataGrid存货编码列
        /// </summary>
        /// <returns></returns>
        private SelectorColumn OtherGridPtypeCodeColumn()
        {
            // Stock code column on the plain SelectorColumn type, with the stock selector init and
            // a button-click handler. It has no SelectorSelected handler, so picks reach the grid
            // only through the Change and Enter handlers.
            SelectorColumn xwSelColumn = new SelectorColumn();
            xwSelColumn.DataField = "pusercode";
            xwSelColumn.Caption = "存货编号";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "存货编号";
            xwSelColumn.SelectorInit += this.DoOtherGridPtypeSelectorColumnInit;
            xwSelColumn.Change += this.DoSelectionColumnChange;
            xwSelColumn.ButtonClick += this.DoOtherGridPtypeColumnButtonClick;
            xwSelColumn.EnterPress += this.DoOtherGridSelectorEnterPress;
            return xwSelColumn;
        }

        /// <summary>
        /// 构造其他DataGrid存货全名列
        /// </summary>
        /// <returns></returns>
        private SelectorColumn OtherGridPtypeFullNameColumn()
        {
            // Same setup as the stock code column, but with AllowHide turned off so the user
            // cannot hide the stock full-name column.
            SelectorColumn xwSelColumn = new SelectorColumn();
            xwSelColumn.DataField = "pfullname";
            xwSelColumn.Caption = "存货全名";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "存货全名";
            xwSelColumn.SelectorInit += this.DoOtherGridPtypeSelectorColumnInit;
            xwSelColumn.Change += this.DoSelectionColumnChange;
            xwSelColumn.ButtonClick += this.DoOtherGridPtypeColumnButtonClick;
            xwSelColumn.EnterPress += this.DoOtherGridSelectorEnterPress;
            xwSelColumn.AllowHide = false;
            return xwSelColumn;
        }

        /// <summary>
        /// 构造转辅供应商列
        /// </summary>
        /// <returns></returns>
        private XWSelectorColumn OtherGridZFFullNameColumn(bool visible)
        {
            // Supplier column whose visibility comes from the caller. It is marked as an OtherCol
            // custom column with a normal caption type and uses the custom selector init instead
            // of a stock or warehouse one.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.IsVisible = visible;
            xwSelColumn.DataField = "ct1fullname";
            xwSelColumn.TypeName = "ct1typecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ColumnCustomType = CustomType.OtherCol;
            xwSelColumn.ColumnCustomCaptionType = CustomCaptionType.ByNormal;
            xwSelColumn.SelectorInit += this.DoCustomSelectorColumnInit;
            xwSelColumn.Change += this.DoSelectionColumnChange;
            xwSelColumn.SelectorSelected += (sender, e) =>
            {
                // When the pick returns more than one supplier row, one new other-grid row is
                // created holding the first row's ctypefullname. A single-row pick adds nothing
                // here and is left to the Change handler.
                if (e.Component.Data != null)
                {
                    IList<Carpa.Collections.IReadOnlyHashObject> ptypeList =
                                (e.Component.Data as object[])[(int)TBillTitleColumnField.tbtCustomTemp71] as IList<Carpa.Collections.IReadOnlyHashObject>;
                    if (ptypeList.Count > 1)
                    {
                        BillOtherGridRow newRow = new BillOtherGridRow();
                        // A fresh Guid string is used as the barcode so the new row has a key that
                        // no existing row shares. The row is then initialized, passed through
                        // DoColumnChange and only after that appended to the grid.
                        newRow.BarCode = Guid.NewGuid().ToString();
                        newRow.FieldName = "ct1fullname";
                        newRow.Value = ptypeList[0]["ctypefullname"];
                        billOtherGrid.BeforeInitRowData(newRow, null);
                        this.DoColumnChange(newRow);
                        billOtherGrid.AddOtherEditRow(newRow.GetRowMainData());
                    }
                }
            };
            // The returned column is not yet attached to any grid; the caller decides where it is
            // added.
            return xwSelColumn;

        }
        #endregion
    }
  }
