/*
 * Partial buy-bill action that fills and edits the main detail grid from several dialogs: a saved
 * template, a stock-number bill lookup, a stock batch picker and a unit picker. Each dialog gets a
 * parameter hash built from the header warehouse, counterparty, bill date and voucher type, with
 * the row's own warehouse taking precedence when the grid has a warehouse column and it is filled.
 * Each OnSelected handler writes the picked values into grid rows and then reruns BillCalc and
 * CalcGridFormula so dependent columns follow. DoBtypeSelectorInit records the counterparty before
 * the selector changes it, and DeleteOrderVchRelation compares against that value to drop
 * order-linked rows. Further handlers build selector-page parameters, open the receipt/payment
 * process report and block deleting rows already used by a return bill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using CommonClient.Report.Template;
using IndustryTradeClient.BuyManage;
using IndustryTradeClient.BuyManage.Bills;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using IndustryTradeClient.SaleManage.Bills;
using CommonClient;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 购货单功能处理。
    /// </summary>
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 供应链业务
        /// <summary>
        /// Removes detail rows that came from a purchase order (order ID above zero). With clearAll
        /// every such row goes; otherwise they go only when the header counterparty now differs
        /// from oldBTypeId, the value DoBtypeSelectorInit stored, and that stored value is not
        /// empty.
        /// </summary>
        public void DeleteOrderVchRelation(bool clearAll)
        {
            // Walks from the last row to the first so that deleting row i does not shift the
            // indices of rows still to be visited.
            for (int i = this.Form.MainGrid.RecordCount - 1; i >= 0; i--)
            {
                IHashObject data = this.Form.MainGrid.GetRowData(i);
                // Blank rows and rows without a product are never order-linked and are skipped.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    continue;
                // A positive order ID marks a row copied from an order; rows typed in by hand have
                // zero here and are kept.
                if (data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ilOrderID].szDataBaseName) > 0)
                {
                    if (clearAll)
                        this.Form.MainGrid.DeleteRow(i);
                    else
                    {
                        // An empty oldBTypeId means no counterparty was chosen before, so a first
                        // choice never deletes order rows.
                        if (this.Form.edtBType.Value.ToString() != oldBTypeId && !oldBTypeId.Equals(string.Empty))
                            this.Form.MainGrid.DeleteRow(i);
                    }
                }
            }
        }
        #endregion

        #region 从模板载入事件
        /// <summary>
        /// Opens the template picker for buy bills and, on selection, replaces the whole grid with
        /// the chosen templates' lines, each scaled by the multiplier entered for its template and
        /// repriced for the current counterparty, warehouse and date.
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {
            CallTemplateAction action = new CallTemplateAction();
            IHashObject param = new HashObject();
            // Mode 0 and empty number, name, product and comment filters open the picker
            // unfiltered for the buy-bill voucher type.
            param["lMode"] = 0;
            param["VchType"] = (int)TBillVchType.BuyBill;
            param["ModeNum"] = "";
            param["ModeNam"] = "";
            param["PTypeId"] = "";
            param["Comment"] = "";
            param["Custom3"] = 0;
            action.PageParams = param;
            action.Form.Height = 500;
            action.Form.Width = 760;
            // The handler is attached after ShowModal returns, on the same action object.
            action.Form.ShowModal();
            action.OnSelected += delegate(IHashObjectList resultList)
            {
                // Existing rows are dropped first, so loading a template replaces the bill's lines
                // and does not add to them.
                this.Form.MainGrid.Clear();
                double qty, dataqty;
                //按模板加载时数量按倍数增加
                foreach (IHashObject pTplyData in resultList)
                {
                    // dNewQty is the multiplier the user entered for this template; every template
                    // line quantity is multiplied by it.
                    qty = pTplyData.GetValue<double>("dNewQty");
                    dataqty = 0;
                    // The server returns this template's lines for the current bill date, header
                    // warehouse, counterparty and multiplier.
                    IList tempDataList = Service.GetTemplateList(FBills.vchtype, this.Form.edtBillDate.Text.ToString(), this.Form.edtKType.Value.ToString(), qty, pTplyData.GetValue<int>("nID"), this.Form.edtBType.Value.ToString());
                    foreach (HashObject tempData in tempDataList)
                    {                        
                        IHashObject rowdata = new HashObject();
                        //重新取得单价金额
                        TBillPtypePriceParam param1 = new TBillPtypePriceParam();
                        param1.VchType = FBills.vchtype;
                        param1.ProcName = FBills.BillPtypePriceProcName;
                        param1.BillDate = this.Form.edtBillDate.Text;
                        param1.BtypeId = this.Form.edtBType.Value.ToString();
                        param1.KtypeId = this.Form.edtKType.Value.ToString();
                        param1.PtypeId = tempData.GetValue<string>("ptypeid");
                        param1.Custom1 = "";
                        param1.Custom2 = "";
                        param1.Custom3 = "";
                        param1.Custom4 = "";
                        param1.BlockNo = "";
                        param1.ProDate = "";
                        param1.Discount = 1.0;
                        param1.TaxRate = tempData.GetValue<double>("tax", 0.0);
                        // Example: multiplier 3 and a template line quantity of 2.5 price the row
                        // for a quantity of 7.5.
                        param1.Qty = qty * tempData.GetValue<double>("qty");
                        // Quantities above 100,000,000 in magnitude stop the load before any price
                        // lookup is made for this line.
                        UIUtils.CheckError(Math.Abs(param1.Qty) > 100000000, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        param1.BillUnit = 1;
                        // The price lookup uses the base unit (BillUnit 1), discount 1.0 and empty
                        // batch, date and custom items, so the price is the plain base-unit price
                        // for this counterparty and warehouse.
                        TBillPtypePriceInfo priceInfo =  new CommonClient.Bills.BillSelector.DataBaseSelector().GetBillPtypePrice(this.FBills, param1);
                        // The looked-up price, discount and tax rate overwrite the template's
                        // stored values, so the rows below take current prices rather than those
                        // saved with the template.
                        tempData["price"] = priceInfo.Price;
                        tempData["discount"] = priceInfo.Discount;
                        tempData["tax"] = priceInfo.TaxRate;

                        // The scaled quantity is rounded with ToQty before the range check; this
                        // rounded value is what goes into the grid.
                        dataqty = ((qty * tempData.GetValue<double>("qty")).ToQty());
                        // On overflow the partly filled grid is cleared and the selection reset
                        // before the error is thrown, so no half-loaded template is left behind.
                        if (dataqty < -100000000 || dataqty > 100000000)
                        {
                            this.Form.MainGrid.Clear();
                            this.Form.MainGrid.SelectedRowIndex = 0;
                            CommonFunc.ThrowErrorMsg("模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }
                        // The row keys come from the bill's column map
                        // (BillMainFields[...].szDataBaseName), so these assignments follow
                        // whatever database names the bill layout defines.
                        rowdata["ptypeid"] = tempData.GetValue<string>("ptypeid");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilKTypeID].szDataBaseName] = tempData.GetValue<string>("ktypeid").Trim();
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iUnit].szDataBaseName] = tempData.GetValue<string>("unit");
                        rowdata[this.FBills.BillMainFields[TBillColumnNumField.bkUnitBase].szDataBaseName] = tempData.GetValue<string>("unit");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.bkFzPtypeUnit].szDataBaseName] = tempData.GetValue<string>("unitfz");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.bkUnit2].szDataBaseName] = tempData.GetValue<string>("unit2");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.bkUnit3].szDataBaseName] = tempData.GetValue<string>("unit3");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iUnitRate1].szDataBaseName] = tempData.GetValue<double>("unitrate1");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.bkFsUnitRate1].szDataBaseName] = tempData.GetValue<double>("unitrate2");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iCostMode].szDataBaseName] = tempData.GetValue<int>("costmode");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilStandard].szDataBaseName] = tempData.GetValue<string>("standard");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilType].szDataBaseName] = tempData.GetValue<string>("type");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilBarCode].szDataBaseName] = tempData.GetValue<string>("barcode");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.bkFsUnitPrice].szDataBaseName] = 1;
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iTaxRate].szDataBaseName] = tempData.GetValue<double>("tax", 0.0);
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iDiscount].szDataBaseName] = tempData.GetValue<double>("discount", 0.0);
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iByUnits].szDataBaseName] = tempData.GetValue<int>("manageblockno");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilFree1].szDataBaseName] = tempData.GetValue<int>("managecustom1");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilFree2].szDataBaseName] = tempData.GetValue<int>("managecustom2");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilFree3].szDataBaseName] = tempData.GetValue<int>("managecustom3");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.ilFree4].szDataBaseName] = tempData.GetValue<int>("managecustom4");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iSNManageId].szDataBaseName] = tempData.GetValue<int>("manageserialno");
                        // Each row gets a fresh GUID string as its line key.
                        rowdata[FBills.BillMainFields[TBillColumnNumField.bkStrGuid].szDataBaseName] = Guid.NewGuid().ToString();

                        rowdata["pusercode"] = tempData.GetValue<string>("usercode");
                        rowdata["pfullname"] = tempData.GetValue<string>("fullname");
                        // The row's warehouse is resolved by GetAutoDefaultKtype from the product
                        // and the header warehouse, and its code and name are then read from the
                        // local stock cache under that id.
                        rowdata["ktypeid"] =  this.GetAutoDefaultKtype("", tempData.GetValue<string>("ptypeid"), this.Form.edtKType.Value.ToString(), "");
                        rowdata["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", rowdata.GetValue<string>("ktypeid"));
                        rowdata["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", rowdata.GetValue<string>("ktypeid"));

                        rowdata["parea"] = tempData.GetValue<string>("area");
                        rowdata["pname"] = tempData.GetValue<string>("pname");
                        rowdata["pnamepy"] = tempData.GetValue<string>("pnamepy");
                        rowdata["psafedaycount"] = tempData.GetValue<string>("safedaycount");
                        rowdata["pcomment"] = tempData.GetValue<string>("pcomment");
                        rowdata["punitother"] = tempData.GetValue<string>("unitother");
                        rowdata["pbrandtypename"] = tempData.GetValue<string>("pbrandtypename");
                        rowdata["pcostmode"] = tempData.GetValue<string>("pcostmode");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iRetailPrice].szDataBaseName] = tempData.GetValue<Decimal>("retailprice");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iDiscount].szDataBaseName] = tempData.GetValue<Decimal>("discount");
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iTaxUnitPrice].szDataBaseName] = tempData.GetValue<Decimal>("price");

                        // The clone is taken before the quantity is written, so
                        // GridQtyColumnChange sees the row without the new quantity as its
                        // previous state and can derive amounts from the change.
                        IHashObject oldData = rowdata.Clone();
                        // The quantity is written last, after every unit, rate, price, tax and
                        // discount field is in place.
                        rowdata[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = dataqty;
                        this.Form.MainGrid.AppendRowData(rowdata);
                        // The row is appended before this call, and -1 is passed as the row
                        // argument here, as ChangeUnit also does, together with the pre-quantity
                        // snapshot.
                        BillCalc.GridQtyColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName), null, -1, true, oldData);                        
                        // Formulas keyed on the quantity column run twice for the selected row,
                        // once with the extra true flag and once without it.
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName, this.Form.MainGrid.SelectedRowIndex, true);
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName, this.Form.MainGrid.SelectedRowIndex);
                    }
                }
                // After all template lines are in, the counterparty's own goods codes are
                // refreshed once for the whole grid.
                RefreshBtypeOtherCode(billMainGrid);
            };
        }
        #endregion

        #region 库存账号选择双击
        /// <summary>
        /// Double-clicking the stock-number cell lets the user pick a stock-number bill for the
        /// row's product and warehouse and links the row to it as its third source bill.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            // The base handler runs first, and its work is not undone when this method returns
            // early.
            base.DoMainGridInNumberDblClick(sender, e);

            // Bills opened only for viewing are never modified.
            if (this.BillModifyState == TBillModifyState.bmsVeiw)
                return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The picker opens only for rows that hold a product with a nonzero cost mode; other
            // rows return here.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))
                || rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.iCostMode].szDataBaseName, 0) == 0)
                return;

            // When the grid has a per-row warehouse column, the row's warehouse is used if filled;
            // otherwise the header warehouse is used.
            bool isKtypIDCol = ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(this.Form.MainGrid);

            IHashObject result = new HashObject();
            result["billDate"] = this.billDateEdit.Text;
            result["vchtype"] = this.FBills.vchtype;
            result["vchcode"] = this.FBills.vchcode;
            result["PTypeId"] = rowData.GetValue<string>("ptypeid");
            if (isKtypIDCol)
                result["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? this.Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            else
                result["KTypeId"] = this.Form.edtKType.Value.ToString();

            CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberAction action = new CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberAction();
            action.PageParams = result;
            // The lookup is shown as a query dialog with the bill date, voucher type and code,
            // product and warehouse as parameters.
            action.ShowQueryModal();
            action.OnSelected += delegate(HashObject selected)
            {
                // The picked stock-number bill becomes the row's source bill, as in
                // BillBuyBackAction.DoMainGridInNumberDblClick (the form has no lookup grid).
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchCode3].szDataBaseName] = selected.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchType3].szDataBaseName] = selected.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourcesDlyorder3].szDataBaseName] = selected.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchNumber3].szDataBaseName] = selected.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
                // Recalculating from the product column lets formulas that depend on the row's
                // source bill pick up the new link.
                CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.ilPtypeID].szDataBaseName, Form.MainGrid.SelectedRowIndex);
            };
        }
        #endregion

        #region 供应链业务
        /// <summary>
        /// After the base batch selection, lets the user pick stock batches for a batch-managed row
        /// and fills one grid row per picked batch, starting at ARow and appending rows past the
        /// end of the grid when needed.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);

            if (this.BillModifyState == TBillModifyState.bmsVeiw)
                return;

            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;

            // A zero in the by-units column means the product is not batch-managed, so no batch
            // picker opens.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.iByUnits].szDataBaseName) == 0)
                return;

            // AOldRow and ARow start equal and are both advanced once per picked item, so they
            // always point at the row being filled; selectRow keeps the original row for the final
            // recalculation.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            // hasRefreshSelectRow is shared with the handler below and records whether the row
            // position for the current item has been settled.
            bool hasRefreshSelectRow = false;

            string ktypeid = this.Form.edtKType.Value.ToString();
            bool isKtypIDCol = ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid);

            // The row's warehouse takes precedence over the header warehouse only when the grid
            // shows a warehouse column and the row's value is not empty.
            if (isKtypIDCol)
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            IHashObject result = new HashObject();
            // The picker opens in position style for this product, warehouse and custom items;
            // counterparty and pstypeid are left empty, and the row's base quantity is passed as
            // the requested quantity.
            result["style"] = TSelectPStyle.stPosition;
            result["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilPtypeID].szDataBaseName);
            result["ktypeid"] = ktypeid;
            result["btypeid"] = "";
            result["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilFree1].szDataBaseName);
            result["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilFree2].szDataBaseName);
            result["custom3"] = data.GetValue<string>("c3typeid", "");
            result["custom4"] = data.GetValue<string>("c4typeid", "");
            result["pstypeid"] = "";
            result["vchtype"] = this.FBills.realvchtype;
            result["billdate"] = this.billDateEdit.Text;
            result["qty"] = data.GetValue<double>("baseqty", 0.0);
            CommonClient.Selector.StocksGoodsAction action = new CommonClient.Selector.StocksGoodsAction();
            action.PageParams = result;
            action.Form.ShowModal();

            // Item i goes into row ARow + i. Example: clicking row 4 of a five-row grid and
            // picking three batches fills row 4, then appends and fills rows 5 and 6.
            action.OnSelected += delegate(HiddenField result)
            {
                IList selectItems = (HashObjectList)result.Value;
                // curRow runs in step with ARow and is compared with RecordCount to tell when the
                // next item would fall past the last row.
                int curRow = ARow;
                for (int i = 0; i < selectItems.Count; i++)
                {
                    IHashObject productData = selectItems[i] as IHashObject;

                    // On the first pass, when curRow is inside the grid, ARow is set to curRow;
                    // both are already equal at that point.
                    if (!hasRefreshSelectRow)
                    {
                        if (curRow >= AGrid.RecordCount)
                            hasRefreshSelectRow = true;
                        else
                        {
                            ARow = curRow;
                            hasRefreshSelectRow = true;
                        }
                    }

                    // Past the end, a blank row is appended only when the originally clicked row
                    // (data) holds a product and a quantity that is nonzero after ToQty rounding.
                    if (curRow >= AGrid.RecordCount)//说明最后一行已有数据
                    {
                        // RecordCount grows with each append, so the next item's check compares
                        // against the enlarged grid.
                        if (!string.IsNullOrEmpty(data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilPtypeID].szDataBaseName)) &&
                            ClientCommonLibrary.Common.Func.ToQty((object)data.GetValue<double>(AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName)) != 0)
                        {
                            AGrid.AppendRowData(AGrid.CreateRowData());
                            hasRefreshSelectRow = false;
                        }
                    }
                    // The target row is read, filled field by field and written back with
                    // ModifyRowData further down.
                    IHashObject tData = AGrid.GetRowData(ARow);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilPtypeID].szDataBaseName] = productData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilPtypeID].szDataBaseName);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilPName].szDataBaseName] = productData.GetValue<string>("pname");
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilPNameSpell].szDataBaseName] = productData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilPNameSpell].szDataBaseName);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.iHsUnit].szDataBaseName] = productData.GetValue<string>("unit");
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilStandard].szDataBaseName] = productData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilStandard].szDataBaseName);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilType].szDataBaseName] = productData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilType].szDataBaseName);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilBarCode].szDataBaseName] = productData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ilBarCode].szDataBaseName);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilSoCode].szDataBaseName] = productData.GetValue<string>("tsocode");
                    // Every filled row gets a new GUID line key, including the originally clicked
                    // row, whose previous key is replaced.
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.bkStrGuid].szDataBaseName] = Guid.NewGuid().ToString();
                    // The line takes the resolved warehouse, its code and name from the local
                    // base-information cache (as BillBuyGridSelector.SetPtypeColumn does).
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.ilKTypeID].szDataBaseName] = ktypeid;
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.bkKusercode].szDataBaseName] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeid);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.bkKfullname].szDataBaseName] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeid);
                    tData[AGrid.CMVchNumbers[TBillColumnNumField.iCostMode].szDataBaseName] = productData.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.iCostMode].szDataBaseName);

                    // Units are set before SetAfterSelectPtypeInit, which may write an entered
                    // quantity that is then read in those base units.
                    UnitInit(tData, productData);
                    // Custom items, batch, production date and any entered quantity are copied
                    // from the picked item.
                    this.SetAfterSelectPtypeInit(tData, productData);
                    AGrid.ModifyRowData(ARow, tData);

                    //回滚到选单之前的行
                    AGrid.SetSelectedRowIndex(AOldRow);

                    //发生了批次、保质期和有效期变化
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.iByUnits].szDataBaseName, ARow);

                    // Both counters move to the next row; after the loop AOldRow points just past
                    // the last filled row.
                    AOldRow += 1;
                    ARow += 1;

                    // When the item just handled was past the last row and no row was appended for
                    // it, the flag stays settled for the next pass.
                    if (!hasRefreshSelectRow && curRow >= AGrid.RecordCount)
                        hasRefreshSelectRow = true;
                    curRow += 1;
                }
                //选择完存货后，选择当前行
                AGrid.SetSelectedRowIndex(AOldRow);
                // Only the originally clicked row goes through the full quantity recalculation and
                // goods-code refresh; rows filled after it get only the batch-column formulas run
                // inside the loop.
                this.SetAfterSelectPtype(selectRow, selectRow);
                // Any pick marks the bill as edited (BillBuyBackAction.SelectGridBlockNo ends the same way).
                DoDataChange(AGrid, EventArgs.Empty);
            };
        }

        /// <summary>
        /// A picked stock line is counted in its product's base unit: the row takes the product's
        /// units and rates from the local base-information cache under the keys BillCalc reads.
        /// </summary>
        private static void UnitInit(IHashObject row, IHashObject product)
        {
            // Units and rates are looked up by the picked item's product id in the local product
            // cache, not taken from the picked item.
            string ptypeid = product.GetValue<string>("ptypeid");
            row["unit1"] = row["baseunit"] = row["billunit"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit1", ptypeid);
            row["billunitfz"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit2", ptypeid);
            row["billunitfz2"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit3", ptypeid);
            row["unitrate1"] = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate1", ptypeid);
            row["unitrate2"] = LocalBaseInfo.GetBasicLocalValueByDouble("ptype", "unitrate2", ptypeid);
            // 1 selects the first, base unit; ChangeUnit writes the picked unit number to the same
            // key.
            row["unit"] = 1;
        }

        /// <summary>
        /// The row takes the picked stock line's custom items, batch, production date and entered
        /// quantity, as BillBuyBackAction.SelectGridBlockNo takes them from each picked batch.
        /// </summary>
        private void SetAfterSelectPtypeInit(IHashObject row, IHashObject product)
        {
            // The two custom-item ids and the c3/c4 type ids are copied under the same key names
            // the picked item uses.
            foreach (string field in new string[] { "ftypeid", "stypeid", "c3typeid", "c4typeid" })
                row[field] = product.GetValue<string>(field);
            row["ct1fullname"] = product.GetValue<string>("ftypeid_ffullname");
            row["ct2fullname"] = product.GetValue<string>("stypeid_sfullname");
            row[FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName] = product.GetValue<string>("blockno");
            row[FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName] = product.GetValue<string>("prodate");
            // SetProduceDate runs after the batch and production date are written, so it works
            // from the picked values.
            SetProduceDate(Form.MainGrid, row);
            // An entered quantity within 0.00001 of zero counts as none: the row keeps its own.
            if (Math.Abs(product.GetValue<double>("inputqty")) > 0.00001)
                row[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = product.GetValue<double>("inputqty");
        }

        /// <summary>
        /// The rows fromRow..toRow are recalculated from their quantity and the counterparty's goods
        /// codes refreshed, as the template rows are finished in DobtnLoadTemplateClick.
        /// </summary>
        private void SetAfterSelectPtype(int fromRow, int toRow)
        {
            // Each row in the range is recalculated with a snapshot of itself taken at this point
            // as its previous state, then the quantity formulas run with and without the extra
            // flag.
            string qtyField = FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName;
            for (int row = fromRow; row <= toRow; row++)
            {
                BillCalc.GridQtyColumnChange(Form.MainGrid.FindColumn(qtyField), null, row, true, Form.MainGrid.GetRowData(row).Clone());
                CalcGridFormula(Form.MainGrid, qtyField, row, true);
                CalcGridFormula(Form.MainGrid, qtyField, row);
            }
            // The goods-code refresh runs once after the loop, not once per row.
            RefreshBtypeOtherCode(billMainGrid);
        }
        #endregion

        #region 基本单位双击 修改
        /// <summary>
        /// 购货单量方等单位选择时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // The base handler always runs; the checks below only decide whether the unit picker
            // opens.
            base.DoMainGridBaseUnitDblClick(sender, e);

            if (this.BillModifyState == TBillModifyState.bmsVeiw)
                return;

            // A finished bill whose source is a stock-check bill keeps its units, so the picker
            // does not open.
            if (this.BillSourceInfo.bsiVchtype == TBillVchType.CheckBill && this.BillSourceInfo.bsiVchCode > 0 && this.BillState == TBillState.bsEnd)
                return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The snapshot is taken here, before the dialog, and is later passed to
            // GridUnitColumnChange as the row's state before the unit change.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;

            // Choosing a unit needs a base unit and at least one of the second or third units;
            // with only a base unit there is nothing to choose and the method returns.
            string Unit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bkUnitBase].szDataBaseName, "");
            string RateUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bkUnit2].szDataBaseName, "");
            string UnitOther3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bkUnit3].szDataBaseName, "");
            if (Unit.Equals(string.Empty) || (RateUnit.Equals(string.Empty) && UnitOther3.Equals(string.Empty)))
                return;

            IHashObject pageparam = new HashObject();
            pageparam["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            CommonClient.Selector.SelectUnitAction action = new CommonClient.Selector.SelectUnitAction();
            action.PageParams = pageparam;
            action.Form.ShowModal();

            // An empty or null selection leaves the row untouched.
            action.OnSelected += delegate(IHashObject selectItem)
            {
                if (null == selectItem || selectItem.Count == 0)
                    return;
                // The quantity is rounded before the unit change, so the conversion starts from
                // the rounded figure.
                rowData[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = ClientCommonLibrary.Common.Func.ToQty(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName, 0.0));

                // The new unit number comes from the picked item under the bill's unit column
                // name; the old one is read from the row's "unit" key.
                int newUnit = Convert.ToInt32(selectItem[FBills.BillMainFields[TBillColumnNumField.iUnit].szDataBaseName]);
                int oldUnit = rowData.GetValue<int>("unit");
                ChangeUnit(rowData, oldData, oldUnit,newUnit, selectItem);
            };
        }

        /// <summary>
        /// Writes the new unit number into the row, lets BillQtyZeroCalc convert the row from the
        /// pre-dialog snapshot, runs AfterChangeUnit and only then writes the row back to the
        /// selected grid row.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit,IHashObject result)
        {
            rowData[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = ClientCommonLibrary.Common.Func.ToQty(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName, 0.0));
            // The unit is set before GridUnitColumnChange runs, so the recalculation sees the new
            // unit against the snapshot's old one.
            rowData["unit"] = newUnit;

            // The unit-price column is passed as the changed column, with -1 as the row argument
            // and the snapshot as the previous state.
            BillQtyZeroCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bkFsUnitPrice].szDataBaseName), null, -1, true, oldData);

            // The row is written back to the grid only after AfterChangeUnit, so the grid gets the
            // recalculated values in one update.
            AfterChangeUnit(Form.MainGrid, rowData, false);
            this.Form.MainGrid.ModifySelectedRowData(rowData);
        }
        #endregion

        #region 赋值选择页调转参数
        /// <summary>
        /// Builds the parameters for a selector column on the main grid: which sources the picker
        /// offers, the warehouse and counterparty to filter by, and the text typed so far.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;

            // When the column has its own parameter object, that object is filled in and returned,
            // so its keys are overwritten on every call.
            IHashObject result = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // For the product code and name columns an empty row also offers frequent products and
            // past vouchers, while a filled row offers base information only; both then get PSJ
            // and ChainStore added.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (null == rowData || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OftenProduct, BaseSelectOption.BaseInfo, BaseSelectOption.HistoryVch };
                else
                    result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BaseInfo };

                ((List<BaseSelectOption>)result["SelectOption"]).Add(BaseSelectOption.PSJ);
                ((List<BaseSelectOption>)result["SelectOption"]).Add(BaseSelectOption.ChainStore);
            }
            else
                result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BaseInfo };

            result["vchtype"] = this.FBills.vchtype;
            // The row's warehouse is used when the row exists and has one; otherwise the header
            // warehouse value is passed as it stands.
            result["ktypeid"] = !(null != rowData && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? this.Form.edtKType.Value : rowData.GetValue<string>("ktypeid");
            result["btypeid"] = this.Form.edtBType.Value;
            // The filter text is sent only when the user changed the edit text, so opening the
            // selector on an unchanged cell shows an unfiltered list.
            result["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            return result;
        }
        #endregion

        #region IBillLocalReportSelecter
        //设置报表查询参数
        internal void DobtnRPProcessClick(object sender, EventArgs e)
        {
            // Without the money-detail permission the report is refused with an error naming the
            // menu item.
            UIUtils.CheckError(!this.PowerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.fdpMoneyDetail], string.Format("你没有金额明细权限，不能使用{0}。", this.Form.meRPProcess.Text));

            IHashObject parms = new HashObject();
            parms["vchcode"] = this.FBills.vchcode;
            parms["vchtype"] = this.FBills.vchtype;
            // The hook receives the parameter hash and may add or change entries for this voucher
            // type before the page opens.
            ClientCommonLibrary.Common.HookObject.HookBillRPProcessQueryParams(FBills.vchtype, parms);
            PageManager.ShowPage(string.Format("{0}/CAManage/Report/RPProcess.gaml", "IndustryTrade"), parms);
        }
        #endregion

        #region 是否已选用
        /// <summary>
        /// 明细行是否已选用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoDeleteOneRow(object sender, EventArgs e)
        {
            // The row is taken from whichever grid holds the active control, which may not be the
            // main grid.
            DataGrid dg = this.Form.GetControl<DataGrid>(this.Form.ActiveControl);
            IHashObject rowData = dg.SelectedRowData;
            // When the bill is used by another bill and the row's checked quantity, rounded with
            // ToQty, is above 0.0000001, the delete is refused; otherwise the base delete runs.
            UIUtils.CheckError(vchOtherUsed && rowData != null && (rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.iCheckQty].szDataBaseName)).ToQty() > 0.0000001, "该行存货已经被退货单选用，不能删除。");
            base.DoDeleteOneRow(sender, e);
        }
        #endregion

        #region 客户往来单位过滤
        /// <summary>
        /// Called as the counterparty selector opens: it stores the current counterparty and
        /// settlement counterparty so DeleteOrderVchRelation can later tell whether the
        /// counterparty changed.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // The value is trimmed so that a blank counterparty is stored as an empty string,
            // which DeleteOrderVchRelation treats as no earlier choice.
            string his = this.Form.edtBType.Value.ToString().Trim();
            if (string.IsNullOrEmpty(his))
                oldBTypeId = "";
            else
                oldBTypeId = his;

            // The settlement counterparty is stored the same way, trimmed to an empty string when
            // blank.
            oldSettleBtypeId = this.Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        }
        #endregion
    }

}
