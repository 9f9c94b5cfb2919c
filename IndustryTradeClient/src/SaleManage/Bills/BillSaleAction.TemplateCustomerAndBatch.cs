/*
 * Fills and maintains sale-bill rows in response to screen events: it rebuilds the main grid from
 * chosen sales-order templates, reacts to customer and settlement-customer selection, builds
 * product selector parameters, splits a row across chosen stock batches and links a row to a
 * chosen stock-in bill. The template path asks the service for template rows, prices each row
 * through the bill price selector, appends it to Form.MainGrid and then replays quantity and price
 * changes through BillCalc and CalcGridFormula so that derived columns are recomputed. Customer
 * handling depends on oldBTypeId and oldSettleBtypeId, which the selector init handlers capture
 * before a selector opens. It also depends on arlimitCheckBId, which remembers the last settlement
 * customer whose receivable total was fetched. Batch selection passes selectRow and
 * hasRefreshSelectRow by reference between calls, so each later batch is placed after the previous
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Collections;

using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using CommonServer.Report.Template.Proxy;
using CommonClient.Bills;
using CommonClient.Selector;
using CommonClient;
using CommonClient.Report.Template;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;

namespace IndustryTradeClient.SaleManage.Bills
{
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 优质客户模板生成
        /// <summary>
        /// Opens the template picker in mode 0 with empty code, name, product and comment filters
        /// and Custom3 set to 0. Each chosen template carries a dNewQty multiplier that is applied
        /// to the qty of every product line of that template.
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {

            CallTemplateAction action = new CallTemplateAction();
            IHashObject actionParams = new HashObject();
            actionParams["lMode"] = 0;
            actionParams["VchType"] = 140; //销售订单
            actionParams["ModeNum"] = "";
            actionParams["ModeNam"] = "";
            actionParams["PTypeId"] = "";
            actionParams["Comment"] = "";
            actionParams["Custom3"] = 0;    //是否去XX（商品代码前几位的优质客户）
            action.PageParams = actionParams;
            action.Form.Height = 500;
            action.Form.Width = 760;
            action.Form.ShowModal();

            action.OnSelected += delegate(IHashObjectList resultList)
            {
                // The grid is cleared once per selection, so rows from an earlier template load
                // are replaced rather than merged; rows from all templates in resultList are
                // appended in order.
                Form.MainGrid.Clear();

                foreach (IHashObject item in resultList)
                {
                    double dNewQty = item.GetValue<double>("dNewQty");  //生成数量
                    double Qty = 0;
                    // The service receives the bill type, bill date, header warehouse, multiplier,
                    // the template nID and the header customer, and returns one HashObject per
                    // template product line.
                    IList dataList = Service.GetTemplateList(FBills.vchtype, Form.edtBillDate.Text, Form.edtKType.Value.ToString(), dNewQty, item.GetValue<int>("nID"), Form.edtBType.Value.ToString());

                    foreach (HashObject temp in dataList)
                    {
                        IHashObject data = new HashObject();

                        #region 获取销售价
                        // The price lookup starts from the header customer and warehouse, discount
                        // 1 and the template tax, and its answer overwrites price, discount, tax
                        // and the two flags on temp, so every later step reads the looked-up
                        // values instead of the template ones.
                        TBillPtypePriceParam billPtypePriceParam = new TBillPtypePriceParam();
                        billPtypePriceParam.VchType = FBills.vchtype;
                        billPtypePriceParam.ProcName = FBills.BillPtypePriceProcName;
                        billPtypePriceParam.BillDate = Form.edtBillDate.Text;
                        billPtypePriceParam.BtypeId = Form.edtBType.Value.ToString();
                        billPtypePriceParam.KtypeId = Form.edtKType.Value.ToString();
                        billPtypePriceParam.PtypeId = temp.GetValue<string>("ptypeid");
                        billPtypePriceParam.Custom1 = "";
                        billPtypePriceParam.Custom2 = "";
                        billPtypePriceParam.Custom3 = "";
                        billPtypePriceParam.Custom4 = "";
                        billPtypePriceParam.BlockNo = "";
                        billPtypePriceParam.ProDate = "";
                        billPtypePriceParam.Discount = 1;
                        billPtypePriceParam.TaxRate = temp.GetValue<double>("tax",0);
                        // The scaled quantity is passed so quantity-based prices apply; for
                        // example, a multiplier of 3 on a template qty of 2.5 prices 7.5 units.
                        billPtypePriceParam.Qty = dNewQty * temp.GetValue<double>("qty");

                        // A scaled quantity whose magnitude is above 100000000 is reported through
                        // UIUtils.CheckError before any price is fetched.
                        UIUtils.CheckError(Math.Abs(billPtypePriceParam.Qty) > 100000000, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");

                        TBillPtypePriceInfo tBillPtypePriceInfo = new CommonClient.Bills.BillSelector.DataBaseSelector().GetBillPtypePrice(FBills, billPtypePriceParam);
                        temp["price"] = tBillPtypePriceInfo.Price;
                        temp["discount"] = tBillPtypePriceInfo.Discount;
                        temp["tax"] = tBillPtypePriceInfo.TaxRate;
                        temp["isfromqtyorbtype"] = tBillPtypePriceInfo.IsFromQtyOrBtype;  //是否为数量优惠的价格
                        temp["istaxprice"] = tBillPtypePriceInfo.IsTaxPrice;    //是否为含税价模式
                        #endregion

                        // Func.ToQty is applied to the same product, and the result is
                        // range-checked again; when it is out of range, the grid is cleared and
                        // row 0 is selected before the error is reported.
                        Qty = Func.ToQty(dNewQty * temp.GetValue<double>("qty"));

                        if (Qty < -100000000 || Qty > 100000000)
                        {
                            Form.MainGrid.Clear();
                            Form.MainGrid.SelectedRowIndex = 0;
                            UIUtils.CheckError(true, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }

                        // Field names come from FBills.BillMainFields, so the row uses this bill's
                        // configured database names; template unit, unitfz, unit2, unit3,
                        // unitrate1 and unitrate2 feed the unit and rate columns, with unit used
                        // for both the small and the bill-use unit.
                        data["ptypeid"] = temp.GetValue<string>("ptypeid");
                        data[FBills.BillMainFields[TBillColumnNumField.col_KTypeId].szDataBaseName] = temp.GetValue<string>("ktypeid").Trim();
                        data[FBills.BillMainFields[TBillColumnNumField.col_SmallUnit].szDataBaseName] = temp.GetValue<string>("unit");
                        data[FBills.BillMainFields[TBillColumnNumField.col_BillUseUnit].szDataBaseName] = temp.GetValue<string>("unit");
                        data[FBills.BillMainFields[TBillColumnNumField.col_SunitNam].szDataBaseName] = temp.GetValue<string>("unitfz");
                        data[FBills.BillMainFields[TBillColumnNumField.col_BigUnit].szDataBaseName] = temp.GetValue<string>("unit2");
                        data[FBills.BillMainFields[TBillColumnNumField.col_BunitNam].szDataBaseName] = temp.GetValue<string>("unit3");
                        data[FBills.BillMainFields[TBillColumnNumField.col_UCRate].szDataBaseName] = temp.GetValue<double>("unitrate1");
                        data[FBills.BillMainFields[TBillColumnNumField.col_BCRate].szDataBaseName] = temp.GetValue<double>("unitrate2");
                        data[FBills.BillMainFields[TBillColumnNumField.col_CostMode].szDataBaseName] = temp.GetValue<int>("costmode");
                        data[FBills.BillMainFields[TBillColumnNumField.col_Standard].szDataBaseName] = temp.GetValue<string>("standard");
                        data[FBills.BillMainFields[TBillColumnNumField.col_Type].szDataBaseName] = temp.GetValue<string>("type");
                        data[FBills.BillMainFields[TBillColumnNumField.col_Barcode].szDataBaseName] = temp.GetValue<string>("barcode");
                        data[FBills.BillMainFields[TBillColumnNumField.col_Discount].szDataBaseName] = 1;
                        data[FBills.BillMainFields[TBillColumnNumField.col_TaxRate].szDataBaseName] = temp.GetValue<double>("tax",0);
                        data[FBills.BillMainFields[TBillColumnNumField.col_Discount1].szDataBaseName] = temp.GetValue<double>("discount",0);
                        data[FBills.BillMainFields[TBillColumnNumField.col_ManageBlockNo].szDataBaseName] = temp.GetValue<int>("manageblockno");
                        data[FBills.BillMainFields[TBillColumnNumField.col_ManageCustom1].szDataBaseName] = temp.GetValue<int>("managecustom1");
                        data[FBills.BillMainFields[TBillColumnNumField.col_ManageCustom2].szDataBaseName] = temp.GetValue<int>("managecustom2");
                        data[FBills.BillMainFields[TBillColumnNumField.col_ManageCustom3].szDataBaseName] = temp.GetValue<int>("managecustom3");
                        data[FBills.BillMainFields[TBillColumnNumField.col_ManageCustom4].szDataBaseName] = temp.GetValue<int>("managecustom4");
                        data[FBills.BillMainFields[TBillColumnNumField.col_ManageSerialNo].szDataBaseName] = temp.GetValue<int>("manageserialno");
                        // A new GUID gives each generated row its own AutoID, even when two
                        // templates contain the same product.
                        data[FBills.BillMainFields[TBillColumnNumField.col_AutoID].szDataBaseName] = Guid.NewGuid().ToString();

                        data["pusercode"] = temp.GetValue<string>("usercode");
                        data["pfullname"] = temp.GetValue<string>("fullname");
                        // The row warehouse comes from GetAutoDefaultKtype, using the product and
                        // the header warehouse. kusercode and kfullname are then read from local
                        // stock data for that id, so this assignment must come first.
                        data["ktypeid"] = GetAutoDefaultKtype("", temp.GetValue<string>("ptypeid"), Form.edtKType.Value.ToString(), "");
                        data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", data.GetValue<string>("ktypeid"));
                        data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", data.GetValue<string>("ktypeid"));
                        data["parea"] = temp.GetValue<string>("area");
                        data["pname"] = temp.GetValue<string>("pname");
                        data["pnamepy"] = temp.GetValue<string>("pnamepy");
                        data["psafedaycount"] = temp.GetValue<string>("safedaycount");
                        data["pcomment"] = temp.GetValue<string>("pcomment");
                        data["punitother"] = temp.GetValue<string>("unitother");
                        data["pbrandtypename"] = temp.GetValue<string>("pbrandtypename");
                        data["pcostmode"] = temp.GetValue<string>("pcostmode");

                        data[FBills.BillMainFields[TBillColumnNumField.col_RetailPrice].szDataBaseName] = temp.GetValue<decimal>("retailprice");
                        data[FBills.BillMainFields[TBillColumnNumField.col_Discount1].szDataBaseName] = temp.GetValue<decimal>("discount");

                        // The quantity-discount flag is written only when the price lookup marked
                        // the price as quantity or customer based and the grid defines a column
                        // for that flag.
                        if (temp.GetValue<bool>("isfromqtyorbtype", false) && !string.IsNullOrEmpty(Form.MainGrid.CMVchNumbers[TBillColumnNumField.col_IsFromQtyOrBtype].szDataBaseName))
                            data[Form.MainGrid.CMVchNumbers[TBillColumnNumField.col_IsFromQtyOrBtype].szDataBaseName] = 1;   //赋值为数量优惠的价格

                        // The clone is taken before the quantity is written, so oldData keeps the
                        // row as it was before the change. BillCalc receives it as the old values
                        // for the quantity-change recalculation.
                        IHashObject oldData = data.Clone();

                        // The quantity is set after the clone above, so oldData still holds the
                        // row without it.
                        data[FBills.BillMainFields[TBillColumnNumField.col_Qty].szDataBaseName] = Qty;
                        Form.MainGrid.AppendRowData(data);

                        #region 计算数量折扣价

                        // Passes row index -1 with oldData, so the quantity discount price is worked
                        // out on the row data instead of on the selected grid row.
                        BillCalc.GridQtyColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.col_Qty].szDataBaseName), null, -1, true, oldData);

                        #endregion

                        #region 计算价格税率折扣金额

                        // A tax-inclusive looked-up price goes into the tax price column and a
                        // plain one goes into the price column; the matching BillCalc handler then
                        // derives the remaining price, discount and amount fields from that
                        // column.
                        string priceColField;

                        if (temp.GetValue<bool>("istaxprice", false))
                            priceColField = Form.MainGrid.CMVchNumbers[TBillColumnNumField.col_TaxPrice].szDataBaseName;
                        else
                            priceColField = Form.MainGrid.CMVchNumbers[TBillColumnNumField.col_Price].szDataBaseName;

                        // This clone is taken after the quantity step and serves as the old state
                        // for the price change; the event args carry the new price and the
                        // previous value of the chosen price column.
                        oldData = data.Clone();
                        Column column = Form.MainGrid.FindColumn(priceColField);
                        ColumnChangeEventArgs columnChangeEventArgs = new ColumnChangeEventArgs(data, Form.MainGrid.SelectedRowIndex, column, temp.GetValue<decimal>("price"), oldData.GetValue<double>(priceColField));

                        data[priceColField] = temp.GetValue<decimal>("price");

                        if (temp.GetValue<bool>("istaxprice", false))
                            BillCalc.GridTaxPriceColumnChange(column, columnChangeEventArgs, Form.MainGrid.SelectedRowIndex, true, oldData);
                        else
                            BillCalc.GridPriceColumnChange(column, columnChangeEventArgs, Form.MainGrid.SelectedRowIndex, true, oldData);
                        #endregion

                        // Formulas for the quantity column are run twice on the selected row,
                        // first with the last argument true and then false.
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.col_Qty].szDataBaseName, Form.MainGrid.SelectedRowIndex, true);
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.col_Qty].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
                    }
                }

                // Runs once, after rows from all selected templates have been appended.
                RefreshBtypeOtherCode(billMainGrid);
            };
        }
        #endregion

        /// <summary>
        /// After the base handling, updates lbArAp with the settlement customer's receivable total.
        /// The service is queried only when the settlement customer is non-empty and differs from
        /// both arlimitCheckBId and oldSettleBtypeId; otherwise a non-empty settlement customer is
        /// shown through GetBtypeCurrentARAP.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            base.DoBTypeSelected(sender, e);

            string BTypeId = Form.edtBType.Value.ToString().Trim();
            string SettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            // For example, if settlement customer S was fetched earlier, arlimitCheckBId equals S,
            // so choosing S again takes the else branch and skips the service call.
            if (!SettleBtypeId.Equals(string.Empty) && !arlimitCheckBId.Equals(SettleBtypeId) && !SettleBtypeId.Equals(oldSettleBtypeId))
            {
                DoDataChange(sender, e);

                IHashObject result = Service.GetBtypeSettleARAP(SettleBtypeId, HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
                // A negative retcode means the service reported an error; its errmessage is shown
                // and lbArAp keeps its previous text.
                if (result.GetValue<int>("retcode") < 0)
                {
                    string message = result.GetValue<string>("errmessage");
                    Galbenia.Windows.Common.MessageBox.Show(message, delegate { });
                }
                else
                    Form.lbArAp.Text = result.GetValue<string>("artotal");

                // Updated even after an error, so the same settlement customer is not queried
                // again until a different one has been fetched.
                arlimitCheckBId = SettleBtypeId;
            }
            else if (!SettleBtypeId.Equals(string.Empty))
                Form.lbArAp.Text = GetBtypeCurrentARAP(SettleBtypeId).ToString();

            // oldBTypeId is captured by DoBtypeSelectorInit; when the customer has changed, the
            // data is marked as changed and the gathering date is recomputed from the new customer
            // and the bill date.
            if (!BTypeId.Equals(oldBTypeId))
            {
                DoDataChange(sender, e);

                // Only a sale-order source with a positive vchcode is unlinked; the source fields
                // are reset before DeleteOrderVchRelation(true) runs.
                if (BillSourceInfo.bsiVchtype == VchType.SaleOrderBill)
                    if (BillSourceInfo.bsiVchCode > 0)  //当客户变更时，删除与销售订单的关联
                    {
                        BillSourceInfo.bsiVchCode = 0;
                        BillSourceInfo.bsiVchtype = 0;
                        DeleteOrderVchRelation(true);
                    }

                Form.dtpGatheringDate.Text = Service.GetBtypeRpDate(BTypeId, billDateEdit.Text);
            }
        }

        /// <summary>
        /// Captures the current customer and settlement customer before the selector opens, so the
        /// selected handlers can tell whether the choice changed; an empty value is stored as an
        /// empty string.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string BTypeId = Form.edtBType.Value.ToString().Trim();
            if (string.IsNullOrEmpty(BTypeId))
                oldBTypeId = "";
            else
                oldBTypeId = BTypeId;

            oldSettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        }

        /// <summary>
        /// Captures the settlement customer before its own selector opens; DoSettleBTypeSelected
        /// and DoBTypeSelected compare against this value.
        /// </summary>
        internal void DoSettleBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        }

        /// <summary>
        /// Marks the data as changed first. The receivable total is refetched only when the bill is
        /// being modified or copied and the settlement customer differs from both the snapshot and
        /// the last fetched id.
        /// </summary>
        internal void DoSettleBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);

            string SettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            if ((BillState == TBillState.tbsModify || BillModifyState == TBillModifyState.tbmCopy) && !arlimitCheckBId.Equals(SettleBtypeId) && !SettleBtypeId.Equals(oldSettleBtypeId))
            {   
                IHashObject result = Service.GetBtypeSettleARAP(SettleBtypeId, HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
                if (result.GetValue<int>("retcode") < 0)
                {
                    string message = result.GetValue<string>("errmessage");
                    Galbenia.Windows.Common.MessageBox.Show(message, delegate { });
                }
                else
                    Form.lbArAp.Text = result.GetValue<string>("artotal");

                // Remembering the fetched id keeps a repeated selection of the same settlement
                // customer from calling the service again.
                arlimitCheckBId = SettleBtypeId;
            }

        }

        #region ColumnSelectorPageParams Members

        /// <summary>
        /// Builds selector options for a grid column. The product code and name columns get filter,
        /// product and current-warehouse options when the selected row has no product yet, and only
        /// the product option when it has one; both then gain the max-parameter and sort options,
        /// while any other column gets only the product option.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // When the column already has SelectorPageParams, that same object is filled in and
            // returned, so its SelectOption and other keys are overwritten on every call.
            IHashObject result = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BSO_Filter, BaseSelectOption.BSO_CanSelectPType, BaseSelectOption.BSO_GoodsInCurKtype };
                else
                    result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BSO_CanSelectPType };

                (result["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.BSO_SelectInMaxPara);
                (result["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.BSO_GoodsSort);
            }
            else
                result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BSO_CanSelectPType };

            result["vchtype"] = FBills.vchtype;
            // The row warehouse is preferred; the header warehouse is used when no row is selected
            // or the row has no ktypeid.
            result["ktypeid"] = rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? Form.edtKType.Value : rowData.GetValue<string>("ktypeid");
            result["btypeid"] = Form.edtBType.Value;
            // The edit text is sent as a filter only when the user has typed in the edit.
            result["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return result;
        }
        #endregion

        /// <summary>
        /// After the base behaviour, opens the stock batch selector for the row, but only when the
        /// bill is not in browse mode, the row has a product and that product's ManageBlockNo value
        /// is non-zero.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol,isAuto);

            if (BillModifyState == TBillModifyState.tbmBrowse)
                return;

            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;

            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.col_ManageBlockNo].szDataBaseName) == 0)
                return;

            int AOldRow;
            AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;

            // The row warehouse is used when the grid has a warehouse column and the row has a
            // value; otherwise the header warehouse is used.
            string ktypeId = Form.edtKType.Value.ToString();
            bool ktypeColExists = BillFunction.CheckKtypeColExists(AGrid);
            if (ktypeColExists)
                ktypeId = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeId : data.GetValue<string>("ktypeid");

            IHashObject pageParams = new HashObject();
            pageParams["style"] = TSelectPStyle.stsPQt;
            pageParams["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.col_PTypeId].szDataBaseName);
            pageParams["ktypeid"] = ktypeId;
            pageParams["btypeid"] = "";
            pageParams["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.col_Custom1].szDataBaseName);
            pageParams["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.col_Custom2].szDataBaseName);
            pageParams["custom3"] = data.GetValue<string>("c3typeid", "");
            pageParams["custom4"] = data.GetValue<string>("c4typeid", "");
            // When Service.GetSysCon(177) returns true, the bill date is passed as maxprodate;
            // otherwise an empty string is passed.
            pageParams["maxprodate"] = Service.GetSysCon(177) ? billDateEdit.Text : string.Empty;
            pageParams["pstypeid"] = "";
            pageParams["isAuto"] = isAuto;
            // The row's baseqty is passed as the quantity to select against.
            pageParams["qty"] = data.GetValue<double>("baseqty");
            pageParams["vchtype"] = FBills.realvchtype;
            pageParams["billdate"] = billDateEdit.Text;

            StocksGoodsAction selectorAction = new StocksGoodsAction();
            selectorAction.PageParams = pageParams;
            selectorAction.Form.ShowModal();
            selectorAction.OnSelected += delegate(HiddenField result)
            {
                // 选择器一次返回所选的全部批次，逐个交给 DoGridColumnSelected3，最后一个结束选择
                HashObjectList selectList = (HashObjectList)result.Value;
                // AOldRow stays fixed as the row that is copied, while selectRow starts at that
                // row and hasRefreshSelectRow starts false; for example, three batches chosen on
                // row 4 end up in rows 4, 5 and 6.
                for (int i = 0; i < selectList.Count; i++)
                    DoGridColumnSelected3(selectList[i], AGrid, AOldRow, ref selectRow, ref hasRefreshSelectRow, ASelectNextCol, i == selectList.Count - 1);
            };
        }

        /// <summary>
        /// 选中一个批次：第一个批次填入当前行，其后的批次复制当前行插在上一行之后；选择结束时跳到下一个可编辑列
        /// </summary>
        private void DoGridColumnSelected3(IHashObject result, CMXWGrid AGrid, int AOldRow, ref int selectRow, ref bool hasRefreshSelectRow, bool ASelectNextCol, bool selectFinished)
        {
            // Each copy is cloned from AOldRow after the first batch has been written to it, so
            // extra batch rows keep its product and other fields; dlyorder 0 and a new AutoID make
            // the copy a separate row.
            IHashObject rowData = AGrid.GetRowData(AOldRow).Clone();
            if (hasRefreshSelectRow)
            {
                rowData["dlyorder"] = 0;
                rowData[AGrid.CMVchNumbers[TBillColumnNumField.col_AutoID].szDataBaseName] = Guid.NewGuid().ToString();
                AGrid.InsertForceRowData(selectRow, rowData);
                selectRow++;
            }
            // Warehouse, Custom1 and Custom2 values from the batch are copied only when the grid
            // has the matching columns.
            if (BillFunction.CheckKtypeColExists(AGrid))
            {
                rowData["ktypeid"] = result.GetValue<string>("ktypeid");
                rowData["kusercode"] = result.GetValue<string>("ktypeid_kusercode");
                rowData["kfullname"] = result.GetValue<string>("ktypeid_kfullname");
            }
            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.col_Custom1].szDataBaseName))
            {
                rowData["ftypeid"] = result.GetValue<string>("ftypeid");
                rowData["ct1fullname"] = result.GetValue<string>("ftypeid_ffullname");
            }
            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.col_Custom2].szDataBaseName))
            {
                rowData["stypeid"] = result.GetValue<string>("stypeid");
                rowData["ct2fullname"] = result.GetValue<string>("stypeid_sfullname");
            }
            rowData[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = result.GetValue<string>("blockno");
            rowData[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = result.GetValue<string>("prodate");

            IHashObject oldData = rowData.Clone();
            // inputqty counts only when its magnitude exceeds 0.00001; for example, an inputqty of
            // 0 leaves the copied row quantity unchanged.
            bool qtyChanged = Math.Abs(result.GetValue<double>("inputqty")) > 0.00001;
            if (qtyChanged) rowData[AGrid.CMVchNumbers[TBillColumnNumField.col_Qty].szDataBaseName] = result.GetValue<double>("inputqty");
            AGrid.ModifyRowData(selectRow, rowData, true);
            hasRefreshSelectRow = true;

            Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.col_Qty].szDataBaseName);
            // The quantity recalculation runs only when the quantity column exists and the new
            // value really differs from the snapshot; it updates base-quantity fields, reprices by
            // quantity through SetPriceByQty and reruns the quantity formulas.
            if (qtyChanged && column != null && rowData.GetValue<double>(column.DataField) != oldData.GetValue<double>(column.DataField))
            {
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(rowData, selectRow, column, rowData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                BillCalc.GridBaseQtyColumnChange(column, e, selectRow, true, oldData);
                SetPriceByQty(AGrid, selectRow);
                CalcGridFormula(AGrid, column.DataField, selectRow);
            }
            // Batch number and production date formulas run for every batch row, whether or not
            // its quantity changed.
            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, selectRow);
            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, selectRow);

            // Focus moves to the next editable column only after the last batch, and only when the
            // caller asked to move on.
            if (selectFinished && ASelectNextCol)
            {
                Column nextColumn = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                if (nextColumn != null)
                    nextColumn.Focus();
            }
        }

        /// <summary>
        /// After the base behaviour, lets the user pick a stock-in bill for the selected row. This
        /// happens only when the bill is not in browse mode and the row has a product with a
        /// non-zero cost mode; the query uses the bill date, bill type and code, the product and a
        /// warehouse.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            base.DoMainGridInNumberDblClick(sender, e);

            if (BillModifyState == TBillModifyState.tbmBrowse)
                return;

            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.col_CostMode].szDataBaseName, 0) == 0)
                return;

            bool ktypeColExists = BillFunction.CheckKtypeColExists(Form.MainGrid);
            IHashObject pageParams = new HashObject();
            pageParams["billDate"] = billDateEdit.Text;
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["vchcode"] = FBills.vchcode;
            pageParams["PTypeId"] = rowData.GetValue<string>("ptypeid");

            // The row warehouse is used when the grid has a warehouse column and the row has a
            // value; otherwise the header warehouse is used.
            if (ktypeColExists)
                pageParams["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            else
                pageParams["KTypeId"] = Form.edtKType.Value.ToString();

            GetBookBillByStockNumberAction action = new GetBookBillByStockNumberAction();
            action.PageParams = pageParams;
            action.ShowQueryModal();
            action.OnSelected += delegate(HashObject result)
            {
                // 所选入库单据作为该行的来源单据（同销售退货单）
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSoruceRowVchcode].szDataBaseName] = result.GetValue<int>("vchcode");
                // The source vchcode, vchtype, dlyorder and number are all taken from the selected
                // result and written to the row's source fields.
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSoruceRowVchtype].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSourceRowDlyorder].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSourceRowBillCode].szDataBaseName] = result.GetValue<string>("number");
                // rowData was captured when the lookup opened, and it is written back as the
                // selected row.
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }
    }
}
