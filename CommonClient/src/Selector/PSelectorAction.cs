/*
 * Runs the item selector dialog and turns the rows the user picks into Ptype records in
 * retRecords. Initialize and OnFormLoaded set up panel visibility and grid sizes from the
 * selectOption flags and saved settings. Checking rows adds them to crossSelectedList and
 * crossSelectedListKeys and adds a matching row to gridSelect; the popup delete item and
 * unchecking remove them again. DoBtnSelectClick clears retRecords and dLoadBaseList, then fills
 * them through AddOneBaseInfo, AddClassBaseInfo or AddMultiSelectData. Each of these builds
 * records with AddPTypeInfo or AddClassOneBaseInfo, which pick the default unit, barcode and
 * retail price from the page's vchtype. ReturnSelectedRecords then adds serial-number details
 * before the base class hands the records back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;

namespace CommonClient.Selector
{
    /// <summary>
    /// Binds the generic selector to PSelectorForm and the P selector service proxy. Most members
    /// read or write the inherited retRecords, dLoadBaseList, selectOption, PageParams and
    /// queryParams, so the selection state lives in the base class.
    /// </summary>
    public class PSelectorAction : BaseSelectorAction<PSelectorForm, CommonServer.Selector.Proxy.PSelectorServiceProxy>
    {
        #region 交叉选择
        //交叉选择Dictionary
        private Dictionary<string, IHashObject> crossSelectedList = new Dictionary<string, IHashObject>();
        /// <summary>
        /// Keeps the cross-selected ptypeids in the order they were checked, because
        /// AddMultiSelectData walks this list rather than the dictionary. DoSelectChange and the
        /// delete handler ww always add to or remove from the dictionary and this list together, so
        /// the two stay in step.
        /// </summary>
        private List<string> crossSelectedListKeys = new List<string>();
        //是否是交叉选择存货
        private bool FMultiSelect = false;
        #endregion

        /// <summary>
        /// 是否是显示右侧选中存货
        /// </summary>
        private bool FIsShowSelectGrid = false;


        /// <summary>
        /// Unit ids used across the class: 1 selects Unit, Barcode and RetailPriceUnit1; 2 selects
        /// Unit2, Barcode1 and RetailPriceUnit2; 3 selects Unit3, Barcode2 and RetailPriceUnit3.
        /// </summary>
        private const int baseUnitId = 1;
        private const int assUnit1Id = 2;
        private const int assUnit2Id = 3;



        public PSelectorAction(PSelectorForm form)
            : base(form)
        {
        }
        public PSelectorAction()  
            :base()
        {

        }

        protected override PSelectorForm CreateForm()
        {
            // The dialog layout comes from the Selector/PSelector.gaml resource and is loaded each
            // time a form is created.
            return GamlReader.LoadForm<PSelectorForm>("Selector/PSelector.gaml");
        }

        public override void Initialize()
        {
            // These selector fields are set before base.Initialize runs. The remaining setup reads
            // selectOption, grid and treeView, and it comes after the base call.
            editorUrl = string.Format("{0}/BaseTypeInfo/PtypeInfo.gaml", CommonFunc.StandardPath);
            hashKey = "P";
            sonNumField = "ptypeid_psonnum";
            fullNameField = "ptypeid_pfullname";
            TypeInfoFunction = (int)FuncID.StockInfo;

            base.Initialize();

            // Cross-selection is on exactly when FastKeySelect is passed. The checkbox shows that
            // state but is always hidden here, so the user cannot switch it off.
            FMultiSelect = selectOption.Contains(BaseSelectOption.FastKeySelect);
            Form.chkCrossSelect.IsChecked = FMultiSelect;
            Form.chkCrossSelect.IsVisible = false;
            // Because chkCrossSelect is hidden, pnlPlaceHolder is visible exactly when the
            // quantity filter is hidden, and the same holds for lblFilterPlaceHolder.
            // pnlPathPlaceHolder then works out to (!filter || filter), so it is always visible.
            Form.edtFilterByQty.IsVisible = selectOption.Contains(BaseSelectOption.FilterByQty);
            Form.lblFilterPlaceHolder.IsVisible = !Form.edtFilterByQty.IsVisible;
            Form.btnCustomNumber.IsVisible = !selectOption.Contains(BaseSelectOption.NoStock) && !selectOption.Contains(BaseSelectOption.NoGoodClass);
            Form.pnlPlaceHolder.IsVisible = !Form.chkCrossSelect.IsVisible && !Form.edtFilterByQty.IsVisible;
            Form.pnlPathPlaceHolder.IsVisible = Form.pnlPlaceHolder.IsVisible || Form.chkCrossSelect.IsVisible || Form.edtFilterByQty.IsVisible;
            if (Form.pnlPlaceHolder.IsVisible) Form.pnlPlaceHolder.Height = 25d;
            if (Form.pnlPathPlaceHolder.IsVisible) Form.pnlPathPlaceHolder.Height = 25d;
            // NoStock without NoGoodClass turns on NoGoodClassEx. With NoGoodClassEx,
            // AddClassBaseInfo expands a chosen class into its child items.
            if (!selectOption.Contains(BaseSelectOption.NoGoodClass) && selectOption.Contains(BaseSelectOption.NoStock))
                selectOption.Add(BaseSelectOption.NoGoodClassEx);
                // Only the Add call above is guarded by the if; this sizing runs on every
                // Initialize. For example, an MdiHeight of 700 gives a grid height of 420, and the
                // select grid, image button and tree use the same height.
                grid.Height = Math.Round(CommonFunc.MdiHeight * 0.6, 0);
                grid.Width  = CommonFunc.MdiWidth * 0.5;
                
                Form.gridSelect.Height  = Math.Round(CommonFunc.MdiHeight * 0.6, 0);
                Form.btnImage.Height = Form.gridSelect.Height;
                treeView.Height = grid.Height;
            // After each bind, rows that are already cross-selected are marked selected again, so
            // paging or filtering does not lose them visually.
            grid.AfterDataBind += LoadSelectedPtype;
            SetClassPathWidth();
            Form.edtFilterByQty.DropDownStyle = DropDownStyle.DropDownList;

            // The right-hand selection column starts visible only in cross-select mode when the
            // saved "显示选择栏" setting is "1", which is also its default.
            FIsShowSelectGrid = FMultiSelect && GetBaseConfig("显示选择栏", "1") == "1";
            this.Form.gridSelect.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(Grid_PopopMenuLoading);
            this.Form.gridSelect.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(Grid_PopopMenuLoaded);
        }

        /// <summary>
        /// Adds a delete-row item to the selection grid's popup menu. The item is tagged
        /// cmPopupDelSelSelctorRow so the Loaded handler can find it, and clicking it runs ww.
        /// </summary>
        void Grid_PopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem mi = new MenuItem();
            mi.Text = TXTextControl.delrow;
            mi.Tag = TBillPopupItem.cmPopupDelSelSelctorRow;
            mi.Click += new EventHandler(ww);
            e.PopupMenu.Items.Add(mi);
        }

        void Grid_PopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e) {
            foreach (MenuItem m in e.PopupMenu.Items) {
                if (m.Tag is TBillPopupItem) {
                    TBillPopupItem titem = (TBillPopupItem)(m.Tag);
                    switch (titem) {

                        case TBillPopupItem.cmPopupDelSelSelctorRow:
                            // Deleting is enabled only while at least one item is cross-selected.
                            m.IsEnabled = this.crossSelectedList.Count > 0;
                            break;
                    }
                }
            }
        }


        protected override string GetBaseHashKey()
        {
            return "P";
        }



        /// <summary>
        /// 加载已经选择的存货列表
        /// </summary>
        private void LoadSelectedPtype(object sender, EventArgs e)
        {
            // Runs only in cross-select mode, and only for the rows currently bound to grid.
            if (Form.chkCrossSelect.IsChecked)
            {
                for (int i = 0; i < grid.RowCount; i++)
                {
                    IHashObject row = grid.GetRowData(i);
                    if(this.crossSelectedList.ContainsKey(row.GetValue<string>("ptypeid")))
                        grid.SetRowSelected(i, true);
                }
            }
        }


        /// <summary>
        /// Inbound voucher types. ProcessDefaultUnit, ProcessDefaultBarcode and
        /// ProcessDefaultUnitByFilter use DefInUnit for these types.
        /// </summary>
        private bool IsInStockVchtypes(int vchtype)
        {
            //实物单据入库类型
            return (vchtype == (int)VchType.OpenInventory ||
                vchtype == (int)VchType.OpenInventoryEx ||
                vchtype == (int)VchType.StockCheckPlus ||
                vchtype == (int)VchType.Purchase ||
                vchtype == (int)VchType.ServPurchase ||
                vchtype == (int)VchType.EntrustProdIn ||
                vchtype == (int)VchType.ProductRetreat ||
                vchtype == (int)VchType.Produce ||
                vchtype == (int)VchType.Other ||
                vchtype == (int)VchType.Complie ||
                vchtype == (int)VchType.Process ||
                vchtype == (int)VchType.Dismount ||
                vchtype == (int)VchType.InAllotment);
        }
        /// <summary>
        /// Outbound voucher types. The same methods use DefOutUnit for these types; a type found in
        /// neither list falls back to the base unit, or keeps the base barcode.
        /// </summary>
        private bool IsOutStockVchtypes(int vchtype)
        {
            //实物单据出库类型
            return (vchtype == (int)VchType.Sale ||
                vchtype == (int)VchType.ServSale ||
                vchtype == (int)VchType.RequestPurchase ||
                vchtype == (int)VchType.PurchaseRetreat ||
                vchtype == (int)VchType.StockCheckMinus ||
                vchtype == (int)VchType.RequestSale ||
                vchtype == (int)VchType.SaleRetreat ||
                vchtype == (int)VchType.Decompose ||
                vchtype == (int)VchType.RequestEntrustProdIn ||
                vchtype == (int)VchType.OutAllotment);
        }

        /// <summary>
        /// LoadSerialNoInfo asks the service for serial-number details only for these voucher
        /// types.
        /// </summary>
        private bool IsGetSerialNoInfoVchtypes(int vchtype)
        {
            return ExtendFuc.In(vchtype, (int)VchType.Sale,
                (int)VchType.SaleRetreat,
                (int)VchType.RequestSale,
                (int)VchType.RequestPurchase,
                (int)VchType.Purchase,
                (int)VchType.OpenInventory,
                (int)VchType.EntrustProdOut,
                (int)VchType.OutAllotment,
                (int)VchType.InAllotment);
        }

        /// <summary>
        /// Maps a unit id to its name. 3 gives Unit3 and 2 gives Unit2; any other value, such as 0,
        /// 1 or 7, gives the base Unit.
        /// </summary>
        private string GetDefaultUnit(int unitId, Ptype ptypeInfo )
        {
            if (unitId == assUnit2Id)
            {
                return ptypeInfo.Unit3;
            }
            else if (unitId == assUnit1Id)
            {
                return ptypeInfo.Unit2;
            }
            else
            {
                return ptypeInfo.Unit;
            }
        }

        /// <summary>
        /// Same mapping for barcodes. 3 gives Barcode2 and 2 gives Barcode1; any other value gives
        /// Barcode.
        /// </summary>
        private string GetBarcodeByUnit(int unitId, Ptype ptypeInfo)
        {
            if (unitId == assUnit2Id)
            {
                return ptypeInfo.Barcode2;
            }
            else if (unitId == assUnit1Id)
            {
                return ptypeInfo.Barcode1;
            }
            else
            {
                return ptypeInfo.Barcode;
            }
        }

        /// <summary>
        /// Overwrites Barcode with the barcode of the default in or out unit, so the base barcode
        /// is lost from this record. For voucher types in neither list, Barcode is left unchanged.
        /// </summary>
        private void ProcessDefaultBarcode(Ptype ptypeInfo)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            if (IsInStockVchtypes(vchtype))
            {
                ptypeInfo.Barcode = GetBarcodeByUnit(ptypeInfo.DefInUnit, ptypeInfo);
            }
            else if (IsOutStockVchtypes(vchtype))
            {
                ptypeInfo.Barcode = GetBarcodeByUnit(ptypeInfo.DefOutUnit, ptypeInfo);
            }
        }

        private void ProcessDefaultUnit(Ptype ptypeInfo)
        {
            // DefInUnit and DefOutUnit are raised to at least 1 first, so the ternaries below
            // always keep the stored value. For example, a DefInUnit of 0 becomes 1, which gives
            // DefaultUnitId 1 and DefaultUnit Unit.
            if (ptypeInfo.DefInUnit < baseUnitId)
            {
                ptypeInfo.DefInUnit = baseUnitId;
            }

            if (ptypeInfo.DefOutUnit < baseUnitId)
            {
                ptypeInfo.DefOutUnit = baseUnitId;
            }

            // A missing vchtype reads as 0, which is in neither list, so the else branch picks the
            // base unit.
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            if (IsInStockVchtypes(vchtype))
            {
                ptypeInfo.DefaultUnitId = ptypeInfo.DefInUnit <  baseUnitId ? baseUnitId : ptypeInfo.DefInUnit;
                ptypeInfo.DefaultUnit = GetDefaultUnit(ptypeInfo.DefInUnit, ptypeInfo);
            }
            else if (IsOutStockVchtypes(vchtype))
            {
                ptypeInfo.DefaultUnitId = ptypeInfo.DefOutUnit < baseUnitId ? baseUnitId : ptypeInfo.DefOutUnit;
                ptypeInfo.DefaultUnit = GetDefaultUnit(ptypeInfo.DefOutUnit, ptypeInfo);
            }
            else
            {
                ptypeInfo.DefaultUnitId = baseUnitId;
                ptypeInfo.DefaultUnit = ptypeInfo.Unit;
            }
        }

        /// <summary>
        /// Picks the default unit from the scanned or typed text and returns at once when the text
        /// is empty. A configured server plugin is tried first. Next, the default unit for the
        /// voucher direction is kept if its barcode matches. Otherwise Barcode, Barcode1 and
        /// Barcode2 are compared in that order, ignoring case.
        /// </summary>
        private void ProcessDefaultUnitByFilter(string search, Ptype ptypeInfo)
        {
            if (string.IsNullOrEmpty(search))
            {
                return;
            }


            if (!string.IsNullOrEmpty(ServerContext["PlugInLoadBarCodeUnitProcName"].ToString()))
            {
                // When the plugin reports HasLoadUnit = 1, its DefaultUnitId decides the unit name
                // and barcode and ends the method; any other result falls through to the barcode
                // checks.
                var hashObj = Service.PlugInLoadBarCode(ServerContext["PlugInLoadBarCodeUnitProcName"].ToString(), ptypeInfo.TypeId, search);
                if (hashObj.GetValue<int>("HasLoadUnit") == 1)
                {

                    ptypeInfo.DefaultUnitId = hashObj.GetValue<int>("DefaultUnitId");
                    ptypeInfo.DefaultUnit = GetDefaultUnit(ptypeInfo.DefaultUnitId, ptypeInfo);
                    ptypeInfo.Barcode = GetBarcodeByUnit(ptypeInfo.DefaultUnitId, ptypeInfo);
                    return;
                }
            }
            
            
            // The direction-based unit set here is kept even when no barcode matches later. For
            // example, an outbound voucher with DefOutUnit 3 keeps unit 3 if nothing matches.
            bool hasSetDefaultUnit = false;
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            if (IsInStockVchtypes(vchtype))
            {
                ptypeInfo.DefaultUnitId = ptypeInfo.DefInUnit < baseUnitId ? baseUnitId : ptypeInfo.DefInUnit;
                ptypeInfo.DefaultUnit = GetDefaultUnit(ptypeInfo.DefInUnit, ptypeInfo);
                hasSetDefaultUnit = true;
            }
            else if (IsOutStockVchtypes(vchtype))
            {
                ptypeInfo.DefaultUnitId = ptypeInfo.DefOutUnit < baseUnitId ? baseUnitId : ptypeInfo.DefOutUnit;
                ptypeInfo.DefaultUnit = GetDefaultUnit(ptypeInfo.DefOutUnit, ptypeInfo);
                hasSetDefaultUnit = true;
            }

            if (hasSetDefaultUnit)
            {
                // A DefaultUnitId outside 1 to 3 leaves barcode empty. Since search is known to be
                // non-empty, that cannot match, and the checks below run.
                string barcode = "";
                if (ptypeInfo.DefaultUnitId == baseUnitId)
                {
                    barcode = ptypeInfo.Barcode;
                }
                else if (ptypeInfo.DefaultUnitId == assUnit1Id)
                {
                    barcode = ptypeInfo.Barcode1;
                }
                else if (ptypeInfo.DefaultUnitId == assUnit2Id)
                {
                    barcode = ptypeInfo.Barcode2;
                }

                // Worked case: search "ab12", an inbound voucher, DefInUnit 2 and Barcode1 "AB12".
                // DefaultUnitId becomes 2, Barcode becomes "AB12", and the method returns.
                if (barcode != null && barcode.ToLower() == search.ToLower())
                {
                    ptypeInfo.Barcode = barcode;
                    return;
                }
            }


            //search条件指定的条码
            if (ptypeInfo.Barcode != null && ptypeInfo.Barcode.ToLower() == search.ToLower())
            {
                // A match on the base barcode resets the unit to base. Barcode already equals the
                // search text here, so it is not reassigned.
                ptypeInfo.DefaultUnitId = baseUnitId;
                ptypeInfo.DefaultUnit = ptypeInfo.Unit;
            }
            else if (ptypeInfo.Barcode1 != null && ptypeInfo.Barcode1.ToLower() == search.ToLower())
            {
                // A match on an auxiliary barcode sets the unit and copies that barcode into
                // Barcode, so later code reads the scanned code from Barcode.
                ptypeInfo.DefaultUnitId = assUnit1Id;
                ptypeInfo.DefaultUnit = ptypeInfo.Unit2;
                ptypeInfo.Barcode = ptypeInfo.Barcode1;
            }
            else if (ptypeInfo.Barcode2 != null && ptypeInfo.Barcode2.ToLower() == search.ToLower())
            {
                ptypeInfo.DefaultUnitId = assUnit2Id;
                ptypeInfo.DefaultUnit = ptypeInfo.Unit3;
                ptypeInfo.Barcode = ptypeInfo.Barcode2;
            }
        }
        protected override void AddOneBaseInfo(IHashObject row)
        {
            // A ptypeid already in dLoadBaseList is not added again; its record moves to the end
            // of retRecords, so the list order follows the most recent pick.
            if (!dLoadBaseList.Contains(row.GetValue<string>("ptypeid", "")))
                AddPTypeInfo(row);
            else
                MoveToLast(row.GetValue<string>("ptypeid", ""));
        }

        /// <summary>
        /// Builds a Ptype from a grid or detail row, appends it to retRecords, records its id in
        /// dLoadBaseList and returns it so the caller can adjust quantities. keepStock keeps the
        /// row's warehouse and turns off scan handling. isLoadCustom copies the custom1 to custom4
        /// fields instead of blanking them.
        /// </summary>
        private Ptype AddPTypeInfo(IHashObject row, bool keepStock = false,bool isLoadCustom=false)
        {
            int sonnum = row.GetValue<int>(sonNumField, 0);
            // A class row (sonnum > 0) is reported through UIUtils.CheckError with "不能选择一类基础资料。".
            // This does not happen when cross-select is checked in multi-select mode, or when
            // NoStock or NoGoodClassEx is set.
            UIUtils.CheckError(((!useMutiSelect || !Form.chkCrossSelect.IsChecked) &&
                (!selectOption.Contains(BaseSelectOption.NoStock)&&!selectOption.Contains(BaseSelectOption.NoGoodClassEx)))
                && sonnum > 0, "不能选择一类基础资料。");
            Ptype @record = new Ptype();
            @record.SetInitialValue(row);
            @record.TypeId = row.GetValue<string>("ptypeid", "");
            // Each GetValue falls back to the value that SetInitialValue put on the record, so a
            // column missing from the row does not clear that field.
            @record.Unit = row.GetValue<string>("unit1", @record.Unit);
            @record.Unit2 = row.GetValue<string>("unit2", @record.Unit2);
            @record.Unit3 = row.GetValue<string>("unit3", @record.Unit3);
            @record.BrandName = row.GetValue<string>("brfullname", @record.BrandName);

            if (isLoadCustom)
            {
                @record.ftypeid = row.GetValue<string>("custom1", @record.ftypeid);
                @record.stypeid = row.GetValue<string>("custom2", @record.stypeid);
                @record.c3typeid = row.GetValue<string>("custom3", @record.c3typeid);
                @record.c4typeid = row.GetValue<string>("custom4", @record.c4typeid);
                @record.CustomName1 = row.GetValue<string>("custom1name", @record.CustomName1);
                @record.CustomName2 = row.GetValue<string>("custom2name", @record.CustomName2);
                @record.CustomName3 = row.GetValue<string>("custom3name", @record.CustomName3);
                @record.CustomName4 = row.GetValue<string>("custom4name", @record.CustomName4);
            }
            else
            {
                @record.ftypeid = "";
                @record.stypeid = "";
                @record.c3typeid = "";
                @record.c4typeid = "";
                @record.CustomName1 = "";
                @record.CustomName2 = "";
                @record.CustomName3 = "";
                @record.CustomName4 = "";
            }
            @record.Barcode = row.GetValue<string>("barcode", @record.Barcode);
            @record.Barcode1 = row.GetValue<string>("barcode1", @record.Barcode1);
            @record.Barcode2 = row.GetValue<string>("barcode2", @record.Barcode2);
            @record.CostMode = row.GetValue<int>("costmode", @record.CostMode);
            @record.ManageBlockNo = row.GetValue<int>("bblockno", @record.ManageBlockNo);
            @record.ManageCustom1 = row.GetValue<int>("bcustom1", @record.ManageCustom1);
            @record.ManageCustom2 = row.GetValue<int>("bcustom2", @record.ManageCustom2);
            @record.ManageCustom3 = row.GetValue<int>("bcustom3", @record.ManageCustom3);
            @record.ManageCustom4 = row.GetValue<int>("bcustom4", @record.ManageCustom4);
            @record.SonNum = row.GetValue<int>(sonNumField, @record.SonNum);
            @record.KtypeId = row.GetValue<string>("ktypeid", @record.KtypeId);
            @record.KFullName = row.GetValue<string>("kfullname", @record.KFullName);
            // With no warehouse on the row, the page's ktypeid and the ServerContext kfullname are
            // used. The vchtype check below may still clear them.
            if (string.IsNullOrEmpty(@record.KtypeId))
            {
                @record.KtypeId = PageParams.GetValue<string>("ktypeid");
                @record.KFullName = ServerContext["kfullname"].ToString();
            }
            @record.ProDate = row.GetValue<string>("prodate", @record.ProDate);
            @record.Position = row.GetValue<string>("position", @record.Position);
            @record.Btypeid = row.GetValue<string>("btypeid", @record.Btypeid);
            @record.PSTypeID = row.GetValue<string>("position", @record.PSTypeID);
            @record.PSUserCode = row.GetValue<string>("psusercode", @record.PSUserCode);
            @record.PSFullName = row.GetValue<string>("psfullname", @record.PSFullName);
            @record.ManagePosition = row.GetValue<int>("bposition", @record.ManagePosition);
            @record.Qty = row.GetValue<double>("qty", @record.Qty);
            @record.OtherQty = row.GetValue<double>("otherqty", @record.OtherQty);
            @record.InputQty = row.GetValue<double>("inputqty", @record.InputQty);
            @record.UnitRate1 = row.GetValue<double>("unitrate1", @record.UnitRate1);
            @record.UnitRate2 = row.GetValue<double>("unitrate2", @record.UnitRate2);
            @record.DefInUnit = row.GetValue<int>("definunit", @record.DefInUnit);
            @record.DefOutUnit = row.GetValue<int>("defoutunit", @record.DefOutUnit);
            @record.UnitFz = row.GetValue<string>("unitfz", @record.UnitFz);
            @record.pCostModeName = GetCostModeName(@record.CostMode);
            @record.Comment1 = row.GetValue<string>("comment1", @record.Comment1);
            @record.Comment2 = row.GetValue<string>("comment2", @record.Comment2);
            @record.Comment3 = row.GetValue<string>("comment3", @record.Comment3);
            @record.Comment4 = row.GetValue<string>("comment4", @record.Comment4);
            @record.Comment5 = row.GetValue<string>("comment5", @record.Comment5);
            @record.Comment6 = row.GetValue<string>("comment6", @record.Comment6);
            @record.Comment7 = row.GetValue<string>("comment7", @record.Comment7);
            @record.Comment8 = row.GetValue<string>("comment8", @record.Comment8);
            // int.Parse throws if the locally stored safedaycount for this item is not an integer
            // string.
            @record.Safedaycount = int.Parse(LocalBaseInfo.GetBasicLocalValueByString("ptype", "safedaycount", @record.TypeId));
            @record.TaxRate = row.GetValue<double>("tax", @record.TaxRate);

            // Retail prices fall back to 0 rather than to the record's existing value;
            // GetRetailPrice later picks one of them for PrePrice4.
            @record.RetailPriceUnit1 = row.GetValue<double>("retailprice1", 0.00);
            @record.RetailPriceUnit2 = row.GetValue<double>("retailprice2", 0.00);
            @record.RetailPriceUnit3 = row.GetValue<double>("retailprice3", 0.00);

            @record.ManageSerialNo = row.GetValue<int>("bserialnum", @record.ManageSerialNo);
            @record.BtypeOtherCode = row.GetValue<string>("othercode", @record.BtypeOtherCode);

            // A filtertype of 1 marks a serial-number match. A filtertype of 2 marks a scan, but
            // only when keepStock is false.
            @record.IsFitlerSN = row.GetValue<int>("filtertype", 0) == 1;

            @record.isScan = (!keepStock && row.GetValue<int>("filtertype", 0) == 2);

            var vchtype = PageParams.GetValue<int>("vchtype", 0);
            // For vchtype 1 to 499 the warehouse is cleared, including the page fallback above.
            // This does not happen for serial-number rows or for rows from the custom-number
            // dialog.
            if (vchtype > 0 && vchtype < 500 && !@record.IsFitlerSN && !keepStock)
            {
                    @record.KtypeId = "";
                    @record.KFullName = "";
            }


            // Serial-number rows always use the base unit. Their warehouse is cleared except for
            // stock-check types, EntrustProdOut, Complie, and Process on the main grid;
            // LoadSerialNoInfo can fill it from the serial number later.
            if (@record.IsFitlerSN)
            {
                @record.FitlerSN = PageParams.GetValue<string>("filterStr", "");
                //根据序列号加载default单位时，都是以基本单位为默认。
                @record.DefaultUnitId = baseUnitId;
                @record.DefaultUnit = @record.Unit;
                if (@record.DefInUnit < 1) @record.DefInUnit = baseUnitId;
                if (@record.DefOutUnit < 1) @record.DefOutUnit = baseUnitId;



                if (!ExtendFuc.In(vchtype, (int)VchType.StockCheck,
                     (int)VchType.StockCheckMinus,
                     (int)VchType.StockCheckPlus,
                     (int)VchType.EntrustProdOut,
                     (int)VchType.Complie) && !(vchtype == (int)VchType.Process && PageParams.GetValue<bool>("isMainGrid", false)))
                {
                    @record.KtypeId="";
                    @record.KFullName="";
                    @record.KUserCode="";
                }//盘点时，不会设置仓库。必须需要序列号对应的仓库
            }
            else
            {
                // The default unit comes from the voucher direction, and a scan may override it
                // from the filter text. Barcode is then lined up with the chosen unit; for the
                // base unit it keeps the value already set.
                ProcessDefaultUnit(@record);

                if (@record.isScan)
                {
                    var filter = PageParams.ContainsKey("filterStr") ? PageParams.GetValue<string>("filterStr") : "";
                    ProcessDefaultUnitByFilter(filter, @record);
                }
                if (@record.DefaultUnitId == assUnit2Id)
                {
                    @record.Barcode = @record.Barcode2;
                }
                else if (@record.DefaultUnitId == assUnit1Id)
                {
                    @record.Barcode = @record.Barcode1;
                }
            }

            // PrePrice4 takes the retail price of the chosen default unit. Adding the id to
            // dLoadBaseList lets AddOneBaseInfo skip this item if it is picked again.
            @record.PrePrice4 = GetRetailPrice(@record);
            retRecords.Add(@record);
            dLoadBaseList.Add(@record.TypeId);

            return @record;
        }

        /// <summary>
        /// Unit 2 gives RetailPriceUnit2 and unit 3 gives RetailPriceUnit3; any other id, including
        /// 1, gives RetailPriceUnit1.
        /// </summary>
        private double GetRetailPrice(Ptype @record)
        {
            if (@record.DefaultUnitId == assUnit1Id)
            {
                return @record.RetailPriceUnit2;
            }
            else if (@record.DefaultUnitId == assUnit2Id)
            {
                return @record.RetailPriceUnit3;
            }
            return  @record.RetailPriceUnit1;
        }
        /// <summary>
        /// Cost mode 0, 1 and 3 have their own names. Every other value, including 2 and negative
        /// numbers, returns "全月平均法".
        /// </summary>
        private string GetCostModeName(int costmode)
        {
            if (costmode == 0)
            {
                return "移动平均法";
            }
            else if (costmode == 1)
            {
                return "先进先出法";
            }
            else if (costmode == 3)
            {
                return "个别计价法";
            }

            return "全月平均法";
        }
        /// <summary>
        /// Builds a record for a child item returned by GetSonData. Unlike AddPTypeInfo, it has no
        /// class check, blanks the custom fields, never treats the row as a serial-number match,
        /// and does not read qty or the warehouse from the row. The barcode comes from
        /// ProcessDefaultBarcode rather than from a filter.
        /// </summary>
        private void AddClassOneBaseInfo(HashObject row)
        {
            Ptype @record = new Ptype();
            @record.SetInitialValue(row);
            @record.TypeId = row.GetValue<string>("ptypeid", "");
            @record.Unit = row.GetValue<string>("unit1", @record.Unit);
            @record.Unit2 = row.GetValue<string>("unit2", @record.Unit2);
            @record.Unit3 = row.GetValue<string>("unit3", @record.Unit3);
            @record.BrandName = row.GetValue<string>("brfullname", @record.BrandName);
            @record.ftypeid = "";
            @record.stypeid = "";
            @record.c3typeid = "";
            @record.c4typeid = "";
            @record.CustomName1 = "";
            @record.CustomName2 = "";
            @record.CustomName3 = "";
            @record.CustomName4 = "";
            @record.Barcode = row.GetValue<string>("barcode", @record.Barcode);
            @record.Barcode1 = row.GetValue<string>("barcode1", @record.Barcode1);
            @record.Barcode2 = row.GetValue<string>("barcode2", @record.Barcode2);
            @record.CostMode = row.GetValue<int>("costmode", @record.CostMode);
            @record.ManageBlockNo = row.GetValue<int>("bblockno", @record.ManageBlockNo);
            @record.ManageCustom1 = row.GetValue<int>("bcustom1", @record.ManageCustom1);
            @record.ManageCustom2 = row.GetValue<int>("bcustom2", @record.ManageCustom2);
            @record.ManageCustom3 = row.GetValue<int>("bcustom3", @record.ManageCustom3);
            @record.ManageCustom4 = row.GetValue<int>("bcustom4", @record.ManageCustom4);
            @record.ManagePosition = row.GetValue<int>("bposition", @record.ManagePosition);
            @record.SonNum = row.GetValue<int>(sonNumField, @record.SonNum);
            @record.UnitRate1 = row.GetValue<double>("unitrate1", @record.UnitRate1);
            @record.UnitRate2 = row.GetValue<double>("unitrate2", @record.UnitRate2);
            @record.DefInUnit = row.GetValue<int>("definunit", @record.DefInUnit);
            @record.DefOutUnit = row.GetValue<int>("defoutunit", @record.DefOutUnit);
            @record.UnitFz = row.GetValue<string>("unitfz", @record.UnitFz);
            @record.pCostModeName = GetCostModeName(@record.CostMode);
            @record.Comment1 = row.GetValue<string>("comment1", @record.Comment1);
            @record.Comment2 = row.GetValue<string>("comment2", @record.Comment2);
            @record.Comment3 = row.GetValue<string>("comment3", @record.Comment3);
            @record.Comment4 = row.GetValue<string>("comment4", @record.Comment4);
            @record.Comment5 = row.GetValue<string>("comment5", @record.Comment5);
            @record.Comment6 = row.GetValue<string>("comment6", @record.Comment6);
            @record.Comment7 = row.GetValue<string>("comment7", @record.Comment7);
            @record.Comment8 = row.GetValue<string>("comment8", @record.Comment8);
            @record.TaxRate = row.GetValue<double>("tax", @record.TaxRate);
            @record.RetailPriceUnit1 = row.GetValue<double>("retailprice1", 0.00);
            @record.RetailPriceUnit2 = row.GetValue<double>("retailprice2", 0.00);
            @record.RetailPriceUnit3 = row.GetValue<double>("retailprice3", 0.00);

            @record.ManageSerialNo = row.GetValue<int>("bserialnum", @record.ManageSerialNo);
            @record.BtypeOtherCode = row.GetValue<string>("othercode", @record.BtypeOtherCode);

            @record.IsFitlerSN = false;
            @record.Safedaycount = int.Parse(LocalBaseInfo.GetBasicLocalValueByString("ptype", "safedaycount", @record.TypeId));

            ProcessDefaultUnit(@record);
            ProcessDefaultBarcode(@record);
            @record.PrePrice4 = GetRetailPrice(@record);

            var vchtype = PageParams.GetValue<int>("vchtype", 0);
            // The warehouse is cleared for vchtype 1 to 499; for other types it stays as
            // SetInitialValue left it.
            if (vchtype > 0 && vchtype < 500)
            {
                @record.KtypeId = "";
                @record.KFullName = "";
            }

            retRecords.Add(@record);
            dLoadBaseList.Add(@record.TypeId);
        }



        public override void ReturnSelectedRecords()
        {
            // Serial-number details are loaded before the base call so that the records handed
            // back already carry them.
            LoadSerialNoInfo();
            base.ReturnSelectedRecords();
        }


        /// <summary>
        /// For each serial-number record, makes one GetSerialNoInfo call. The warehouse changes
        /// only when HasKtypeRight allows the returned warehouse. The custom fields, block number,
        /// production date and comment are always overwritten, and become empty when the service
        /// omits them.
        /// </summary>
        private void LoadSerialNoInfo()
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            if (!IsGetSerialNoInfoVchtypes(vchtype))
                return;

            // For EntrustProdOut, details are loaded only when the page sets isMainGrid.
            if (vchtype == (int)VchType.EntrustProdOut && !PageParams.GetValue<bool>("isMainGrid", false))
                return;
            foreach (Ptype @record in retRecords)
            {
                if (!@record.IsFitlerSN)
                    continue;

                IHashObject row = Service.GetSerialNoInfo(vchtype, @record.FitlerSN);
                if (row != null)
                {
                    if (Service.HasKtypeRight(row.GetValue<string>("ktypeid", "")))
                    {
                        @record.KtypeId = row.GetValue<string>("ktypeid", "");
                        @record.KUserCode = row.GetValue<string>("kusercode", "");
                        @record.KFullName = row.GetValue<string>("kfullname", "");
                    }
                    
                    @record.ftypeid = row.GetValue<string>("custom1", "");
                    @record.CustomName1 = row.GetValue<string>("c1fullname", "");
                    @record.stypeid = row.GetValue<string>("custom2", "");
                    @record.CustomName2 =  row.GetValue<string>("c2fullname", "");
                    @record.c3typeid = row.GetValue<string>("custom3", "");
                    @record.CustomName3 =  row.GetValue<string>("custom3", "");
                    @record.c4typeid = row.GetValue<string>("custom4", "");
                    @record.CustomName4 =  row.GetValue<string>("custom4", "");
                    @record.BlockNo = row.GetValue<string>("blockno", "");
                    @record.ProDate = row.GetValue<string>("prodate", "");
                    @record.FitlerSNComment = row.GetValue<string>("comment", "");

                    // Storage position is copied only for out and in allotment vouchers.
                    if (ExtendFuc.In(vchtype,
                        (int)VchType.OutAllotment, (int)VchType.InAllotment))
                    {
                        @record.PSTypeID = row.GetValue<string>("position", "");
                        @record.PSUserCode = row.GetValue<string>("psusercode", "");
                        @record.PSFullName = row.GetValue<string>("psfullname", "");
                    }
                }
            }
        }
        protected override void DoSelectAll()
        {
            // Select-all returns a single Ptype with a fixed id and the name "全部存货" instead of
            // real items.
            BaseInfo @base = new Ptype();
            @base.TypeId = "00000";
            @base.FullName = "全部存货";
            retRecords.Add(@base);
        }
        protected override void AddClassBaseInfo(IHashObject row)
        {
            // Uses the same class check as AddPTypeInfo, without the sonnum test, because every
            // caller passes a class row.
            UIUtils.CheckError((!useMutiSelect || !Form.chkCrossSelect.IsChecked) && (!selectOption.Contains(BaseSelectOption.NoStock)&&!selectOption.Contains(BaseSelectOption.NoGoodClassEx)), "不能选择一类基础资料。");
            if (selectOption.Contains(BaseSelectOption.NoGoodClassEx))
            {
                // The child query passes the class ptypeid, the warehouse (read from "ktypeid"
                // first, then "KtypeID"), vchtype and CodeBtypeID. Each child is tagged with the
                // class id as parid.
                var hash = new HashObject();
                hash["ptypeid"] = row.GetValue<string>("ptypeid", "");
                hash["ktypeid"] = queryParams.GetValue<string>("ktypeid", queryParams.GetValue<string>("KtypeID", ""));
                hash["vchtype"] = queryParams.GetValue<string>("vchtype", "");
                hash["CodeBtypeID"] = queryParams.GetValue<string>("CodeBtypeID", "");
                var arr = Service.GetSonData(hash);
                foreach (HashObject one in arr)
                {
                    one["parid"] = hash["ptypeid"];
                    // Children already loaded are moved to the end instead of being added twice.
                    if (dLoadBaseList.Contains(one.GetValue<string>("typeid", "")))
                    {
                        
                        MoveToLast(one.GetValue<string>("typeid", ""));
                    }
                    else
                        AddClassOneBaseInfo(one);
                }
            }
            else if (selectOption.Contains(BaseSelectOption.NoStock))
            {
                // With NoStock but not NoGoodClassEx, the class row itself is added as one item.
                AddOneBaseInfo(row);
            }
        }

    

        internal void DoBtnCustomNumberClick(object sender, EventArgs e)
        {
            // Does nothing when no row is selected, when the selected row is a class, or when the
            // grid is empty.
            if (grid.SelectedRowData == null)
                return;
            if (grid.SelectedRowData.GetValue<int>(sonNumField) > 0)
                return;

            if (grid.DataSource.Count == 0)
                return;

            HashObject hash = new HashObject();
            hash["ptypeid"] = grid.SelectedRowData.GetValue<string>("ptypeid"); //查询的货物id
            hash["ktypeid"] = PageParams.GetValue<string>("ktypeid", "00000");
            hash["btypeid"] = PageParams.GetValue<string>("btypeid", "00000");
            hash["selectOption"] = selectOption;
            // Input quantity is hidden for DeliveOrder, SalesReturnApply and FactGoods pages.
            hash["ShowInputQty"] = !(PageParams.GetValue<int>("vchtype", 0) == (int)VchType.DeliveOrder
                                     || PageParams.GetValue<int>("vchtype", 0) == (int)VchType.SalesReturnApply
                                     || PageParams.GetValue<int>("vchtype", 0) == (int)VchType.FactGoods);
            // Missing realvchtype or billdate values are sent as 0 and "".
            if (PageParams.ContainsKey("realvchtype")) hash["vchtype"] = PageParams.GetValue<int>("realvchtype", 0);
            else hash["vchtype"] = 0;
            if (PageParams.ContainsKey("billdate"))
                hash["billdate"] = PageParams.GetValue<string>("billdate", "");
            else
                hash["billdate"] = "";

            PageAction pa = null;
            // Later matches overwrite earlier ones, so if several flags are set, scStockGoods wins
            // over weiStockGoods, which wins over CommissionGoods, which wins over DeliveGoods.
            // StocksGoodsAction is used when none of them is set.
            if (selectOption.Contains(BaseSelectOption.DeliveGoods)) {
                pa = new FactGoodsAction();
            }
            
            if (selectOption.Contains(BaseSelectOption.CommissionGoods)) {
                pa = new CommissionGoodsAction();
            }

            if (selectOption.Contains(BaseSelectOption.weiStockGoods)) {
                pa = new WeiWaiGoodsInfoAction();
            }
            
            if (selectOption.Contains(BaseSelectOption.scStockGoods)) {
                pa = new ScGoodsInfoAction();
            }

            if (!selectOption.Contains(BaseSelectOption.DeliveGoods)
                && !selectOption.Contains(BaseSelectOption.CommissionGoods)
                && !selectOption.Contains(BaseSelectOption.weiStockGoods)
                && !selectOption.Contains(BaseSelectOption.scStockGoods)) {
                pa = new StocksGoodsAction();
            }

            if (pa != null) {
                pa.PageParams = hash;
                pa.Form.ShowModal();
                pa.Form.Ok += (formObject, eventArgs) => {
                        // On Ok, each detail row in the hidden retRecords field becomes a copy of
                        // the selected grid row with the detail values written over it. The tax
                        // rate is fetched from the service for each item.
                        HiddenField ke = pa.Form.FindControl<HiddenField>("retRecords");
                        if (ke.Value != null)
                        {
                            foreach (HashObject ho in (IList)ke.Value)
                            {
                                IHashObject h = grid.SelectedRowData.Clone();
                                h["ptypeid"] = ho.GetValue<string>("ptypeid");
                                h["fullname"] = ho.GetValue<string>("pfullname");
                                h["usercode"] = ho.GetValue<string>("usercode");
                                h["namepy"] = ho.GetValue<string>("namepy");
                                h["name"] = ho.GetValue<string>("name");
                                h["brfullname"] = ho.GetValue<string>("brfullname");
                                h["ktypeid"] = ho.GetValue<string>("ktypeid", "");
                                h["kfullname"] = ho.GetValue<string>("ktypeid_kfullname", "");
                                h["btypeid"] = ho.GetValue<string>("btypeid", "");
                                h["bfullname"] = ho.GetValue<string>("btypeid_bfullname", "");
                                h["blockno"] = ho.GetValue<string>("blockno", "");
                                h["prodate"] = ho.GetValue<string>("prodate", "");
                                h["qty"] = ho.GetValue<double>("qty");
                                h["otherqty"] = ho.GetValue<double>("otherqty");

                                h["custom1"] = ho.GetValue<string>("ftypeid");
                                h["custom2"] = ho.GetValue<string>("stypeid");
                                h["custom3"] = ho.GetValue<string>("c3typeid");
                                h["custom4"] = ho.GetValue<string>("c4typeid");

                                h["custom1name"] = ho.GetValue<string>("ftypeid_ffullname");
                                h["custom2name"] = ho.GetValue<string>("stypeid_sfullname");
                                h["custom3name"] = ho.GetValue<string>("c3typeid");
                                h["custom4name"] = ho.GetValue<string>("c4typeid");

                                h["inputqty"] = ho.GetValue<double>("inputqty");
                                h["costmode"] = ho.GetValue<int>("costmode");

                                h["bblockno"] = ho.GetValue<int>("manageblockno", 0);//是否启用批次管理
                                h["bcustom1"] = ho.GetValue<int>("managecustom1", 0);
                                h["bcustom2"] = ho.GetValue<int>("managecustom2", 0);//是否启用自定义项一管理
                                h["bcustom3"] = ho.GetValue<int>("managecustom3", 0);//是否启用自定义项二管理
                                h["bcustom4"] = ho.GetValue<int>("managecustom4", 0);
                                h["manageposition"] = ho.GetValue<int>("manageposition", 0);
                                h["pstypeid"] = ho.GetValue<string>("pstypeid");
                                h["psfullname"] = ho.GetValue<string>("psfullname");
                                h["psusercode"] = ho.GetValue<string>("psusercode");
                                h["tax"] = Service.GetPtypeTaxRate(ho.GetValue<string>("ptypeid"));
                                h["retailprice1"] = ho.GetValue<double>("retailprice1", 0.00);
                                h["retailprice2"] = ho.GetValue<double>("retailprice2", 0.00);
                                h["retailprice3"] = ho.GetValue<double>("retailprice3", 0.00);
                                // keepStock keeps the detail's warehouse and skips scan handling,
                                // and isLoadCustom keeps its custom fields.
                                var tp = AddPTypeInfo(h, true, true);

                                // The detail quantity is divided by the unit rate of the chosen
                                // unit and passed through ToQty. For example, a qty of 24 with
                                // UnitRate1 12 and DefaultUnitId 2 gives 2.
                                if (tp.DefaultUnitId == assUnit1Id)
                                {
                                    tp.Qty = (tp.Qty / tp.UnitRate1).ToQty();
                                    tp.InputQty = (tp.InputQty / tp.UnitRate1).ToQty();
                                }
                                else if (tp.DefaultUnitId == assUnit2Id)
                                {
                                    tp.Qty = (tp.Qty / tp.UnitRate2).ToQty();
                                    tp.InputQty = (tp.InputQty / tp.UnitRate2).ToQty();
                                }
                            }
                        }
                        // Confirming the detail dialog returns every selected record at once,
                        // without a further click on the select button.
                        ReturnSelectedRecords();
                    };
            }
        }

        /// <summary>
        /// 加载grid
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            // Reads the option list from PageParams, not from the selectOption field.
            List<BaseSelectOption> SelectOption = PageParams.GetValue<List<BaseSelectOption>>("SelectOption");

            hashKey = "P";
            OnFormLoading(sender, e);
            var col = (Form.grid.FindColumn("ptypeid") as XWBaseInfoColumn);

            bool bStockUnActionfg = SelectOption.Contains(BaseSelectOption.NoStock);
            bool bDeliveGoodsfg =   SelectOption.Contains(BaseSelectOption.DeliveGoods);
            bool bweiStockfg    =   !SelectOption.Contains(BaseSelectOption.CommissionGoods)
                                                 && !SelectOption.Contains(BaseSelectOption.scStockGoods)
                                                 && !SelectOption.Contains(BaseSelectOption.weiStockGoods);
            if (SelectOption.Contains(BaseSelectOption.CommissionGoods) ||
                 bDeliveGoodsfg)
            {
                // For commission or delivery goods, the item column shows the user code and full
                // name.
                col.DisplayFields = "pusercode,pfullname";
                col.DisableFields = "flpunitother";
            }


            // The grid layout id is built by appending digits. FastKeySelect appends 2.
            // FilterByQty appends 3 unless commission, sc, wei or delivery goods are set.
            // DeliveGoods appends 4. For example, FastKeySelect with DeliveGoods and FilterByQty
            // gives 600212, then 6002124.
            int configID = 60021;
            if (SelectOption.Contains(BaseSelectOption.FastKeySelect))
            {
                configID= configID*10+ 2;
            }
            if (SelectOption.Contains(BaseSelectOption.FilterByQty))
            {
                if (
                    !(SelectOption.Contains(BaseSelectOption.CommissionGoods)
                           || SelectOption.Contains(BaseSelectOption.scStockGoods)
                           || SelectOption.Contains(BaseSelectOption.weiStockGoods)
                           || bDeliveGoodsfg)
                    )
                {
                    configID = configID*10 + 3;
                }
            }
            if (bDeliveGoodsfg)
            {
                configID= configID*10+ 4;
            }

            Form.grid.ConfigID = configID;
        }


        // 新增存货
        internal void DoAddClick(object sender, EventArgs e)
        {
            // Adding is refused on a query account. The permission check runs asynchronously, and
            // the callback also requires GetDetailLimit.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            Service.GetLimit(TypeInfoFunction, (result) =>
            {
                UIUtils.CheckError(!result || !Service.GetDetailLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");
                PtypeInfoAction facrAction = new PtypeInfoAction();
                facrAction.PageParams["cMode"] = OperationMode.新增;
                // The selected row's "typeid" serves as both typeId and copyId, so the new item
                // starts as a copy of it; with no selection, "00000" is passed.
                var id = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                facrAction.PageParams["typeId"] = id;
                facrAction.PageParams["copyId"] = id;
                facrAction.PageParams["parId"] = queryParams["parID"].ToString();
                facrAction.PageParams["baseData"] = grid.SelectedRowData;
                facrAction.PageParams["BaseMode"] = "P";
                facrAction.PageParams["isAddChild"] = false;
                facrAction.PageParams["IsSelector"] = true;
                facrAction.PageParams["IsCopy"] = true;   //复制本对象
                facrAction.PageParams["BlankData"] = false;
                // After a successful add, the grid is refreshed and positioned on the new item's
                // id.
                facrAction.OnUpdateListAfterAdd += (addChild, newTypeID) => DoRefreshGrid(newTypeID, false);
                facrAction.ExecuteModal();
            });
        }

        internal void DoBtnPFilterClick(object sender, EventArgs e)
        {
            // Uses the same forced refresh as DoFilterByQtyChange before filtering.
            queryParams["vchtype"] = "-1";
            DoBtnFilterClick(sender, e);
        }




        #region 交叉选择区域
        /// <summary>
        /// 交叉选择事件
        /// </summary>
        internal void DoCrossSelectClick(object sender, EventArgs e)
        {
            if (!(sender is CheckBox))
                return;

            // Saves the checkbox state under "跨类选择" as "1" or "0".
            SetBaseConfig("跨类选择", ((sender as CheckBox).IsChecked).ToInt().ToString());
        }

        protected override void CheckSelectedItemSonnum(ref int nSelCount)
        {
            // In cross-select mode the count is the number of cross-selected items in
            // multi-select, and 1 otherwise.
            if (!Form.chkCrossSelect.IsChecked)
                base.CheckSelectedItemSonnum(ref nSelCount);
            else
            {
                //交叉选择
                if (useMutiSelect)
                    nSelCount = this.crossSelectedList.Count;
                else
                    nSelCount = 1;
            }
        }
        protected override void AddMultiSelectData()
        {
            //复选才有dLoadBaseList
            for (int i = 0; i < retRecords.Count; i++)
            {
                if (!dLoadBaseList.Contains(retRecords[i].TypeId))
                    dLoadBaseList.Add(retRecords[i].TypeId);
            }
            string ptypeid;

            if (Form.chkCrossSelect.IsChecked)
            {
                // In cross-select mode the records follow gridSelect's row order. Each row's full
                // data is looked up in crossSelectedList, which DoSelectChange and ww keep in step
                // with gridSelect.
                for (int i = 0; i < Form.gridSelect.RowCount; i++)
                {
                    ptypeid = Form.gridSelect.CMGetRowData(i).GetValue<string>("ptypeid");
                    IHashObject row = this.crossSelectedList[ptypeid];
                    // A class row is expanded under NoGoodClassEx or added as one item under
                    // NoStock; with neither option it is skipped.
                    if (row.GetValue<int>("sonnum", 0) > 0)
                    {
                        if (selectOption.Contains(BaseSelectOption.NoGoodClassEx))
                            AddClassBaseInfo(row);
                        else if (selectOption.Contains(BaseSelectOption.NoStock))
                            AddOneBaseInfo(row);
                    }
                    else
                        AddOneBaseInfo(row);
                }
            }
            else
            {
                //非跨类
                foreach (string key in this.crossSelectedListKeys)
                {
                    ptypeid=  key ;
                    for (int i = 0; i < grid.SelectedItems.Count; i++ )
                        if (ptypeid == grid.SelectedItems[i].GetValue<string>("ptypeid"))
                            AddOneBaseInfo(grid.SelectedItems[i]);
                }
            }
        }
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            if (Form.grid.SelectedRowData == null)
                return;

            var row = Form.grid.SelectedRowData;
            // Checking a row adds it once per ptypeid to the dictionary, the key list and
            // gridSelect. Unchecking removes it from all three.
            bool ch = row.GetValue<bool>("checked", false);
            string ptypeId = row.GetValue<string>("ptypeid", string.Empty);
            if (ch)
            {
                int sonnum = row.GetValue<int>("sonnum", 0);
                // A class row is refused unless cross-select is checked or NoStock or
                // NoGoodClassEx is set. The checkbox is reset in the grid before the error is
                // reported, so the row does not stay checked.
                bool useerror1 = sonnum > 0 && 
                    (!Form.chkCrossSelect.IsChecked && (!selectOption.Contains(BaseSelectOption.NoStock)&&!selectOption.Contains(BaseSelectOption.NoGoodClassEx)));
                if (useerror1)
                {
                    row["checked"] = false;
                    Form.grid.ModifyRowData(e.RowIndex, row, true);
                }
                UIUtils.CheckError(useerror1, "不能选择一类基础资料。");

                if (!this.crossSelectedList.ContainsKey(ptypeId))
                {
                    //加入grid
                    this.crossSelectedList.Add(ptypeId, row);
                    this.crossSelectedListKeys.Add(ptypeId);
                    IHashObject hash = new HashObject();
                    hash["pusercode"] = row.GetValue<string>("usercode");
                    hash["pfullname"] = row.GetValue<string>("fullname");
                    hash["ptypeid"] = ptypeId;
                    // The class count is stored under the same key as sonNumField,
                    // "ptypeid_psonnum".
                    hash["ptypeid_psonnum"] = row.GetValue<int>("sonnum");
                    Form.gridSelect.AppendRowData(hash);
                }
            }
            else
            {
                this.crossSelectedList.Remove(ptypeId);
                this.crossSelectedListKeys.Remove(ptypeId);
                //从右侧的grid中删除
                for (int i = 0; i < Form.gridSelect.RowCount; i++)
                {
                    IHashObject gridData = Form.gridSelect.CMGetRowData(i);
                    if (gridData.GetValue<string>("ptypeid") == ptypeId)
                    {
                        Form.gridSelect.DeleteRow(i);
                        break;
                    }
                }
            }
        }
        #endregion


        internal override void DoBtnFilterClick(object sender, EventArgs e)
        {
            // The quantity filter index, the trimmed text, isFilter and the match flag go into
            // queryParams for the pager. Empty text also sets parID to "00000".
            queryParams["FilterByQty"] = Form.edtFilterByQty.SelectedIndex;
            string filter = edtFilter.Text.Trim();
            queryParams["filterStr"] = filter;
            if (string.IsNullOrEmpty(filter))
                queryParams["parID"] = "00000";
            bool isNotFilter = string.IsNullOrEmpty(filter);
            queryParams["isFilter"] = !isNotFilter;
            queryParams["IsMatch"] = Form.chkMatch.IsChecked.ToInt();
            grid.Pager.Refresh(queryParams, () =>
                {
                    // The previous-level button is enabled only when parID is not "00000", no text
                    // filter is active, and the quantity filter is at index 0.
                    if (btnPreLevel != null) btnPreLevel.IsEnabled = ((queryParams["parID"]).ToString() != "00000") && !queryParams.GetValue<bool>("isFilter", false) && Form.edtFilterByQty.SelectedIndex == 0;
                    // The add button is hidden while any filter is active; otherwise it is shown
                    // only with AllDataControl.
                    if (filter != "" || Form.edtFilterByQty.SelectedIndex > 0)
                        Form.btnAdd.IsVisible = false;
                    else
                        Form.btnAdd.IsVisible = selectOption.Contains(BaseSelectOption.AllDataControl);
                    // Filtered results span several classes, so the path label is cleared instead
                    // of being rebuilt from the selected row.
                    if (queryParams.GetValue<bool>("isFilter", false))
                        Form.lblClassPath.Text = string.Empty;
                    else
                        GetFullPath(grid.SelectedRowData);
                    // When nothing is found, focus returns to the filter box.
                    if (grid.DataSource.Count == 0)
                        Form.edtFilter.Focus();
                });
        }
                /// <summary>
        /// 筛选数量变化事件
        /// </summary>
        internal void DoFilterByQtyChange(object sender, EventArgs e)
        {
            //此处是强制刷新,设置一个单据号，使条件不满足点击"过滤"按钮一次
            queryParams["vchtype"] = "-1";
            DoBtnFilterClick(sender, e);
        }


        #region 快速引导
        internal void DoFilterDoubleClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling stops the default double-click action on the filter box.
            e.Cancel = true;
        }

        #endregion






        /// <summary>
        /// 将选择的存货,移到集合的最后
        /// </summary>
        /// <param name="typeid"></param>
        private void MoveToLast(string typeid)
        {
            // Moves the first record with this TypeId to the end and leaves the list unchanged
            // when there is no match. For example, [A,B,C] with "A" becomes [B,C,A].
            for (int i = 0; i < retRecords.Count; i++)
            {
                if (retRecords[i].TypeId == typeid)
                {
                    BaseInfo bi = retRecords[i];
                    retRecords.Remove(bi);
                    retRecords.Add(bi);
                    break;
                }
            }
        }




        #region 显示selectgrid
        internal void DoImageClick(object sender, EventArgs e)
        {
            // Toggles the selection column, updates the layout, and saves the choice as "1" or "0"
            // for the next Initialize.
            this.FIsShowSelectGrid = !this.FIsShowSelectGrid;
            ChangeSJImgae();
            SetBaseConfig("显示选择栏", this.FIsShowSelectGrid.ToInt().ToString());
        }


        #region 改变箭头图片

        private void ChangeSJImgae()
        {
            // The arrow image shows whether the selection column is open.
            if (FIsShowSelectGrid)
            {
                Form.btnImage.Image = @"/ClientCommonLibrary;component/Images/CMImages/SJ1.png";
            }
            else
            {
                Form.btnImage.Image = @"/ClientCommonLibrary;component/Images/CMImages/SJ2.png";
            }
            if (!FIsShowSelectGrid)
            {
                Form.gridSelect.IsVisible = false;
                this.grid.Width = CommonFunc.MdiWidth * 0.5;
            }
            else
            {
                // The main grid gives up 200 units for the selection column only when half the MDI
                // width is more than 200. With MdiWidth 1000 it becomes 300; with 300 it keeps its
                // current width.
                if (CommonFunc.MdiWidth * 0.5 - 200 > 0)
                    grid.Width = CommonFunc.MdiWidth * 0.5 - 200;
                Form.gridSelect.Width = 200;
                Form.gridSelect.IsVisible = true;
            }
        }
        #endregion

        #region gridselect显示
        internal void DoSelectGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            // Selection-grid rows that CheckSonnum reports true for get a star after the row
            // number, for example "3" becomes "3*".
            IHashObject row = Form.gridSelect.CMGetRowData(e.RowIndex);
            if (row == null)
                return;
            if (CheckSonnum(row))
            {
                e.RowNo = string.Format("{0}*", e.RowNo);
            }
        }
        #endregion


        internal override void DoBtnSelectClick(object sender, EventArgs e)
        {
            // Nothing happens when both grids are empty.
            if (grid.RecordCount == 0 && Form.gridSelect.RecordCount == 0)
                return;

            int nSelCount = 0;
            CheckSelectedItemSonnum(ref nSelCount);
            // Each confirm starts from empty lists, so records from an earlier confirm are not
            // returned again.
            retRecords = new List<BaseInfo>();
            dLoadBaseList.Clear();
            // When exactly one class row is chosen under NoGoodClassEx, that class is expanded
            // into its children.
            if (selectOption.Contains(BaseSelectOption.NoGoodClassEx) && nClassCount == 1 && nSelCount == 1)
            {
                AddClassBaseInfo(useMutiSelect ? (HashObject)grid.SelectedItems[0] : grid.SelectedRowData);
            }
            else
            {
                if (useMutiSelect)
                {
                    // In multi-select with nothing counted, the current row is still used, as a
                    // class if CheckSonnum says so and otherwise as one item.
                    if (nSelCount > 0)
                    {
                        AddMultiSelectData();
                    }
                    else
                    {
                        if (CheckSonnum(grid.SelectedRowData))
                        {
                            AddClassBaseInfo(grid.SelectedRowData);
                        }
                        else
                            AddOneBaseInfo(grid.SelectedRowData);
                    }
                }
                else
                    AddOneBaseInfo(grid.SelectedRowData);
            }
            ReturnSelectedRecords();
        }


        public override void OnFormLoaded(object sender, EventArgs e)
        {
            base.OnFormLoaded(sender, e);
            // Without cross-select the selection column and its toggle button are hidden.
            // FIsShowSelectGrid is then false, so ChangeSJImgae also restores the full half-width
            // grid.
            if (!FMultiSelect)
            {
                this.Form.gridSelect.IsVisible = false;
                this.Form.btnImage.IsVisible = false;
            }
            else
            {
                if (CommonFunc.MdiWidth * 0.5 - 200 > 0)
                    grid.Width = CommonFunc.MdiWidth * 0.5 - 200;
            }

            // Applies the saved show or hide state of the selection column after the base load.
            ChangeSJImgae();
        }

        void ww(object s1, EventArgs e1)
        {
            // Removes the selected selection-grid row from both cross-select collections and from
            // the grid. It then clears the selection on the first main-grid row with the same
            // ptypeid, searching only the rows currently loaded.
            string ptypeid = Form.gridSelect.SelectedRowData.GetValue<string>("ptypeid");
            this.crossSelectedList.Remove(ptypeid);
            this.crossSelectedListKeys.Remove(ptypeid);
            this.Form.gridSelect.CMDeleteSelectRow();
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject h = grid.GetRowData(i);
                if (h.GetValue<string>("ptypeid") == ptypeid)
                {
                    grid.SetRowSelected(i, false);
                    break;
                }
            }
        }
        #endregion
    }
}
