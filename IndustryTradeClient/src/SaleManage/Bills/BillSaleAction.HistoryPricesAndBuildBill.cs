/*
 * Part of the sale bill action that reacts to detail-grid edits and starts follow-on bills. A unit
 * change on a row is routed into ChangeOneToMultiUnit, which recomputes base quantity, amounts and
 * unit prices from the inventory unit ratios, then clears the row's ischanged flag. The two
 * history-price pickers open a SelectPriceAction popup. On confirm they either copy a historic
 * line through SetHistoryPrice, or write the chosen price, rerun the grid formulas and mark the
 * row modified. AllBuildBill refuses while the bill is new or has row edits, then asks for a build
 * mode and passes the loaded build data to BillInterFace; BuildReturnBill seeds DataStore and
 * opens the return page.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using System.Windows.Controls.Primitives;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;
using CommonClient.Selector;
using CommonClient.CommonBox;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 销货单操作类
    /// </summary>
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region override

        /// <summary>
        /// 明细列选择后
        /// </summary>
        /// <param name="e"></param>
        protected override void ColumnSelected(object sender, ColumnSelectedEventArgs e)
        {
            // The base handler runs first; the extra handling below only applies when the event
            // carries row data from a DataGrid.
            base.ColumnSelected(sender, e);
            if (e == null) return;
            if (e.RowData != null && e.Sender is DataGrid)
            {
                DataGrid grd = e.Sender as DataGrid;
                IHashObject rowData = e.RowData as IHashObject;
                if (rowData != null)
                {
                    // Only selections already processed by a hook are handled here: combo columns
                    // go to SelectTrans, and a text-lookup selection on the ptypeid column goes to
                    // SelectOnNotice for multi-row selection.
                    if (e.HookProcessed) switch (e.SelectColumn.FieldType)
                        {
                            case TColumnFieldTypes.tcfCombo: SelectTrans(rowData); break;
                            case TColumnFieldTypes.tcfTextLook:
                                //存货到货通知单选单
                                if (e.SelectColumn.FieldName == "ptypeid")
                                {
                                    SelectOnNotice.SelectMultiData(rowData);
                                }
                                break;
                        }
                }
            }
        }

        /// <summary>
        /// 转换单位（基本单位与非基本单位）
        /// </summary>
        /// <param name="rowData">行数据</param>
        /// <param name="oldData">单元格行数据</param>
        /// <param name="oldUnit">原单位</param>
        /// <param name="newUnit">新单位</param>
        public override void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject invArchiveUnitRatio)
        {
            // Every listed old unit state takes the same conversion, driven by the newUnit
            // argument; an oldUnit outside these four leaves the row untouched.
            switch (oldUnit)
            {
                //基本单位
                case (int)TUnitState.basic:
                    ChangeOneToMultiUnit(rowData, oldData, newUnit, invArchiveUnitRatio);
                    break;
                //辅计量单位
                case (int)TUnitState.auxiliary:
                    ChangeOneToMultiUnit(rowData, oldData, newUnit, invArchiveUnitRatio);
                    break;
                //零售单位
                case (int)TUnitState.retail:
                    ChangeOneToMultiUnit(rowData, oldData, newUnit, invArchiveUnitRatio);
                    break;
                //辅助二单位
                case (int)TUnitState.auxiliaryq:
                    ChangeOneToMultiUnit(rowData, oldData, newUnit, invArchiveUnitRatio);
                    break;
            }

        }
        ///<summary>
        ///改变行数据的单位显示方式
        ///</summary>
        ///<param name="rowData">行数据IHashObject</param> 
        ///<param name="oldData">原来的数据</param> 
        ///<param name="iUnitState">改变的单位显示方式0基本一辅助1</param>
        ///<param name="invArchiveUnitRatio">存货档案信息</param>
        private void ChangeOneToMultiUnit(IHashObject rowData, IHashObject oldData, int iUnitState, IHashObject invArchiveUnitRatio)
        {
            //存货数据项
            bool IsInvRatioNULL = (invArchiveUnitRatio == null) || (invArchiveUnitRatio == null);
            //考虑税
            var isTaxType = FBills.istaxtype.Equals("1");

            // The retail point defaults to 1 when the ratio object is missing. A stored 0 is
            // treated as 2.
            int retailPoint = IsInvRatioNULL ? 1 : invArchiveUnitRatio.GetValue<int>("retailpoint", 1);
            if (retailPoint == 0)
            {
                retailPoint = 2;
            }
            // Ratios fall back to 0 (calculation ratio to 1) when no ratio object is given. Note
            // that invFzRatio2 is read from the archive key invFzRatio1.
            double invFzRatio0 = Func.ToNumber(IsInvRatioNULL ? "0" : invArchiveUnitRatio.GetValue("invFzRatio0"), 0);
            double invFzRatio2 = Func.ToNumber(IsInvRatioNULL ? "0" : invArchiveUnitRatio.GetValue("invFzRatio1"), 0);//数量辅单位与基本单位换算率
            var invFzCalcRatio2 = Func.ToNumber(IsInvRatioNULL ? "1" : invArchiveUnitRatio.GetValue("invfzratioq"), 1);//数量辅单位与基本单位之间的计算汇率
            double invFzRatioTail = Func.ToNumber(IsInvRatioNULL ? "0" : invArchiveUnitRatio.GetValue("invtail0"), 0);
            // Current row values are captured before any write, so every branch computes from the
            // pre-change quantities and prices even after it overwrites the row.
            var qty = rowData.GetValue<double>("qty"); //基本数量
            var qtyFz = rowData.GetValue<double>("fzqty");//辅数量
            var qtyFz2 = rowData.GetValue<double>("fzqty2");//辅数量2

            var price = Func.ToNumber(rowData.GetValue<double>("freedom11"));//原币单价
            var total = rowData.GetValue<double>("amount");//原币金额

            var taxPrice = rowData.GetValue<double>("taxprice");//含税单价
            var taxtotal = rowData.GetValue<double>("taxtotal");//原币含税合计

            var freedom01 = rowData.GetValue<double>("freedom01");//本币单价
            var freedom02 = rowData.GetValue<double>("freedom02");//本币金额
            var freedom05 = rowData.GetValue<double>("freedom05");//本币价税合计
            var IsChanged = rowData.GetValue<int>("ischanged", 0) == 1;//是否被更改
            var oldQty = oldData.GetValue<double>("qty", 0);//基本数量更改前
            var oldQtyFz = oldData.GetValue<double>("fzqty", 0);//辅计量单位更改前
            var oldQtyFz2 = oldData.GetValue<double>("fzqty2", 0);//辅二计量单位更改前
            var oldPrice = oldData.GetValue<double>("freedom11", 0);//原币单价更改前
            var oldTotal = oldData.GetValue<double>("amount", 0);//原币金额更改前  

            var oldTaxPrice = oldData.GetValue<double>("taxprice", 0);//含税单价更改前
            var oldTaxtotal = oldData.GetValue<double>("taxtotal", 0);//原币含税合计更改前 

            var oldFreedom01 = oldData.GetValue<double>("freedom01", 0);//本币单价更改前
            var oldFreedom02 = oldData.GetValue<double>("freedom02", 0);//本币金额更改前
            var oldFreedom05 = oldData.GetValue<double>("freedom05", 0);//本币税价合计更改前

            // Each branch sets qty for the chosen unit, then recomputes amount, taxtotal,
            // freedom02 and freedom05 from that quantity, and resets the auxiliary fields the unit
            // does not use.
            double value;
            switch (iUnitState)
            {
                //0表示选择的是基本单位
                case (int)TUnitState.basic:
                    // For the base unit the amount comes from BillCalc.InputQty with the untaxed
                    // price, the current amount and the unchanged base quantity.
                    value = Func.ToNumber<double>(BillCalc.InputQty(price, total, qty), 2);
                    //金额
                    rowData["amount"] = value;
                    rowData["taxtotal"] = Func.ToMoney(taxPrice * qty);
                    rowData["freedom02"] = Func.ToMoney(qty * freedom01);
                    // Example: qty 2, freedom01 50, taxrate 13. With istaxtype "1" the result is 2
                    // × 50 × 1.13 = 113; with "0" the multiplier drops to 1 and the result is 100.
                    rowData["freedom05"] = Func.ToMoney(qty * freedom01 * (1 + FBills.istaxtype.ToInt() * rowData.GetValue<double>("taxrate") / 100));
                    rowData["fzqty"] = 0;
                    rowData["invfzrate"] = 0;
                    if (!IsInvRatioNULL && !invArchiveUnitRatio.Empty)
                    {
                        rowData["qty"] = qty;
                        //冗余字段
                        rowData["fzqty2"] = 0;
                        rowData["invtail"] = 0;
                        // In tax mode the untaxed price is derived from the tax-inclusive one,
                        // e.g. taxPrice 113 at taxrate 13 gives freedom11 100. freedom01 is
                        // reduced the same way, but only after freedom02 and freedom05 were
                        // computed from the original value.
                        if (FBills.istaxtype == "1")
                        {
                            rowData["freedom11"] = Func.ToNumber(taxPrice / (1 + rowData.GetValue<double>("taxrate") / 100));
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                            rowData["freedom01"] = Func.ToNumber(freedom01 / (1 + rowData.GetValue<double>("taxrate") / 100));
                        }
                        else
                        {
                            rowData["freedom11"] = price;
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                        }
                    }
                    // A row flagged as edited keeps its captured price, overriding the derived
                    // tax-mode price written just above; this must stay after that block.
                    if (IsChanged)
                    {
                        rowData["freedom11"] = price;
                    }
                    rowData["freedomtype"] = 0;
                    rowData["fzqty"] = 0;
                    rowData["invfzrate"] = 0;
                    break;

                //选择的是辅计量单位（1）
                case (int)TUnitState.auxiliary:

                    // Base quantity is the auxiliary quantity times the ratio, e.g. 3 cartons at a
                    // ratio of 12 gives qty 36.
                    var newQty = Func.ToNumber<double>(invFzRatio0 * qtyFz);
                    // This branch only runs when the ratio is zero or negative; the current base
                    // quantity is kept instead of converting with an invalid ratio.
                    if (invFzRatio0 <= 0)
                    {
                        //如果转换率<=0   除数不能为0
                        //改变基本单位值的时候使用的值
                        newQty = qty;//如果转换率<=0   除数不能为0
                    }
                    rowData["qty"] = newQty;
                    // Unlike the base-unit branch, tax mode passes the tax-inclusive price to
                    // BillCalc.InputQty here.
                    value = Func.ToNumber(BillCalc.InputQty((isTaxType ? taxPrice : price), total, newQty), 2);
                    //辅助单位
                    rowData["fzqty"] = qtyFz;
                    //冗余字段
                    rowData["fzqty2"] = 0;
                    rowData["invtail"] = 0;
                    rowData["amount"] = value;
                    rowData["taxtotal"] = Func.ToMoney(taxPrice * newQty);
                    rowData["freedom02"] = Func.ToMoney(newQty * freedom01);
                    rowData["freedom05"] = Func.ToMoney(newQty * freedom01 * (1 + FBills.istaxtype.ToInt() * rowData.GetValue<double>("taxrate") / 100));
                    rowData["freedomtype"] = 1;
                    // The ratio used is stored on the row, even when it was zero or negative and
                    // the quantity was left unchanged.
                    rowData["invfzrate"] = invFzRatio0;
                    // For an edited row the amount is recomputed with the same inputs, but
                    // Func.ToNumber is called without the second argument 2.
                    if (IsChanged)
                    {

                        //如果被更改过  则金额不变固定越少计算
                        value = Func.ToNumber(BillCalc.InputQty(isTaxType ? taxPrice : price, total, newQty));
                        rowData["amount"] = value;
                        rowData["taxtotal"] = Func.ToMoney(taxPrice * newQty);
                        rowData["freedom02"] = Func.ToMoney(newQty * freedom01);
                        rowData["freedom05"] = Func.ToMoney(newQty * freedom01 * (1 + FBills.istaxtype.ToInt() * rowData.GetValue<double>("taxrate") / 100));
                    }
                    if (!IsInvRatioNULL && !invArchiveUnitRatio.Empty)
                    {
                        if (FBills.istaxtype == "1")
                        {
                            rowData["freedom11"] = Func.ToNumber(taxPrice / (1 + rowData.GetValue<double>("taxrate") / 100));
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                            rowData["freedom01"] = Func.ToNumber(freedom01 / (1 + rowData.GetValue<double>("taxrate") / 100));
                        }
                        else
                        {
                            rowData["freedom11"] = price;
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                        }
                    }
                    break;
                //辅计量单位2（9）
                case (int)TUnitState.auxiliaryq:
                    double newQty2;
                    // When the calculation ratio is zero or negative it is left out instead of
                    // dividing by it.
                    if (invFzCalcRatio2 <= 0)
                    {
                        //如果存货规格汇率为0 则不需要除以辅助二汇率
                        newQty2 = Func.ToNumber<double>(invFzRatio2 * qtyFz2);
                    }
                    else
                    {
                        // Example: invFzRatio2 500, fzqty2 4, invFzCalcRatio2 1000 gives 500 × 4 /
                        // 1000 = 2 base units.
                        newQty2 = invFzRatio2 * qtyFz2 / invFzCalcRatio2;//基本数量=辅助二数量*规格量/规格转换率
                    }

                    rowData["qty"] = newQty2;
                    value = Func.ToNumber(BillCalc.InputQty(isTaxType ? taxPrice : price, total, newQty2), 2);

                    rowData["fzqty2"] = qtyFz2;
                    rowData["amount"] = value;
                    rowData["taxtotal"] = Func.ToMoney(taxPrice * newQty2);
                    rowData["freedom02"] = Func.ToMoney(newQty2 * freedom01);
                    rowData["freedom05"] = Func.ToMoney(newQty2 * freedom01 * (1 + FBills.istaxtype.ToInt() * rowData.GetValue<double>("taxrate") / 100));
                    rowData["freedomtype"] = 1;
                    rowData["fzqty"] = 0;
                    if (!IsInvRatioNULL && !invArchiveUnitRatio.Empty)
                    {
                        if (FBills.istaxtype == "1")
                        {
                            rowData["freedom11"] = Func.ToNumber(taxPrice / (1 + rowData.GetValue<double>("taxrate") / 100));
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                            rowData["freedom01"] = Func.ToNumber(freedom01 / (1 + rowData.GetValue<double>("taxrate") / 100));
                        }
                        else
                        {
                            rowData["freedom11"] = price;
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                        }
                    }
                    break;
                case (int)TUnitState.retail:
                    // Retail quantity is fzqty × invtail0 × the invFzRatio1 value, e.g. 5 × 2 × 6
                    // = 60; the entered count is kept in invtail further down.
                    double newQty3 = Func.ToNumber<double>(qtyFz * invFzRatioTail * invFzRatio2);

                    if (retailPoint == 1 && invFzRatioTail > 0 && invFzRatio2 > 0)
                        newQty3 = Func.ToNumber<double>(qtyFz * invFzRatioTail * invFzRatio2);

                    // Bad ratios only raise a message box; the quantity computed above, possibly
                    // 0, is still written to the row.
                    if (retailPoint == 1 && (invFzRatioTail <= 0 || invFzRatio2 <= 0))
                        BaseMessageBox.Show(String.Format("零售点数据错误,此存货档案的零售点为[1]时,换算率tail:[{0}]和换算率invfz之一小于等于0", invFzRatioTail), "错误提示");

                    if (retailPoint == 2 && invFzRatioTail <= 0)
                        BaseMessageBox.Show(String.Format("零售点数据错误,此存货档案的零售点为[2]时,换算率tail:[{0}]小于等于0", invFzRatioTail), "错误提示");

                    rowData["qty"] = newQty3;
                    value = Func.ToNumber(BillCalc.InputQty(isTaxType ? taxPrice : price, total, newQty3), 2);

                    rowData["fzqty2"] = 0;
                    rowData["amount"] = value;
                    rowData["taxtotal"] = Func.ToMoney(taxPrice * newQty3);
                    rowData["freedom02"] = Func.ToMoney(newQty3 * freedom01);
                    rowData["freedom05"] = Func.ToMoney(newQty3 * freedom01 * (1 + FBills.istaxtype.ToInt() * rowData.GetValue<double>("taxrate") / 100));
                    rowData["invtail"] = qtyFz;
                    rowData["freedomtype"] = 1;
                    rowData["fzqty"] = 0;
                    rowData["invfzrate"] = 0;
                    if (!IsInvRatioNULL && !invArchiveUnitRatio.Empty)
                    {
                        if (FBills.istaxtype == "1")
                        {
                            rowData["freedom11"] = Func.ToNumber(taxPrice / (1 + rowData.GetValue<double>("taxrate") / 100));
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                            rowData["freedom01"] = Func.ToNumber(freedom01 / (1 + rowData.GetValue<double>("taxrate") / 100));
                        }
                        else
                        {
                            rowData["freedom11"] = price;
                            //含税单价
                            rowData["taxprice"] = taxPrice;
                        }
                    }
                    break;
            }
            // Clearing the flag means the next unit change takes the normal path instead of the
            // edited-row handling in the base and auxiliary branches.
            rowData["ischanged"] = 0;

        }
        /// <summary>
        /// 设置历史采购价（除入库单）
        /// </summary>
        /// <param name="grid">表体网格</param>
        /// <param name="rowData">行数据</param>
        public override void SetHistoryPrice(IHashObject rowData, IHashObject hashpageparams)
        {
            // The history popup's page parameters supply untaxed and tax-inclusive prices; both
            // amounts are quantity times price rounded to SystemParams.AmountDigits, e.g. 3 × 2.5
            // gives 7.5.
            rowData[FBills.BillMainFields[(int)TBillColumnNumField.cBillRowPrice_1].szDataBaseName] = hashpageparams.GetValue("vchprice");
            rowData[FBills.BillMainFields[(int)TBillColumnNumField.cBillRowTaxPrice_1].szDataBaseName] = hashpageparams.GetValue("vchtaxprice");
            rowData[FBills.BillMainFields[(int)TBillColumnNumField.cBillRowMoney_1].szDataBaseName] = Math.Round(hashpageparams.GetValue<double>("vchqty") * hashpageparams.GetValue<double>("vchprice"), ClientCommonLibrary.Common.SystemParams.AmountDigits);
            rowData[FBills.BillMainFields[(int)TBillColumnNumField.cBillRowTaxTotal_1].szDataBaseName] = Math.Round(hashpageparams.GetValue<double>("vchqty") * hashpageparams.GetValue<double>("vchtaxprice"), ClientCommonLibrary.Common.SystemParams.AmountDigits);
            //双计量
            rowData[FBills.BillMainFields[(int)TBillColumnNumField.cInvT0BarType_107].szDataBaseName] = hashpageparams.GetValue<int>("fzqty", 0);
            // The popup's fzqty and fzqty2 go into the columns at indices cInvT0BarType_107 and
            // cInvT0BarCode_108, read as integers defaulting to 0; the row is then passed to the
            // main grid's ModifySelectedRowData.
            rowData[FBills.BillMainFields[(int)TBillColumnNumField.cInvT0BarCode_108].szDataBaseName] = hashpageparams.GetValue<int>("fzqty2", 0);
            ((XWGrid)Form.MainGrid).ModifySelectedRowData(rowData);
        }
        #endregion

        #region 接收销售明细表选择的记录
        private void SelectTrans(IHashObject rowData)
        {
        }


        #endregion

        #region FillParams

        /// <summary>
        /// Adds brand and inventory ids from the grid's current values to the query parameters only
        /// when the bill's main table id matches; the CMXWGrid overload below does the same for a
        /// different id.
        /// </summary>
        public void FillParams(IHashObject d, DataGrid grid, IHashObject rowData)
        {
            //报价品牌
            if (FBills.MainTableInf.Tid == 901669)
            {
                d.SetValue("v_brandid", grid.ColumnValue("brandid"));
                d.SetValue("v_invid", grid.ColumnValue("ptypeid"));
            }
        }

        public void FillParams(IHashObject d, CMXWGrid grid, IHashObject rowData)
        {
            //报价品牌
            if (FBills.MainTableInf.Tid == 901670)
            {
                d.SetValue("v_brandid", grid.ColumnValue("brandid"));
                d.SetValue("v_invid", grid.ColumnValue("ptypeid"));
            }
        }

        #endregion

        #region 历史销售价

        /// <summary>
        /// 选择历史销售价
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="oldData"></param>
        public void HistorySalePriceSelect(IHashObject rowData, IHashObject oldData)
        {
            // The popup is loaded in "sale" mode with 1 as its fourth argument; nothing changes on
            // the row until the OK handler below runs.
            SelectPriceAction selectPriceForm = new SelectPriceAction();
            selectPriceForm.GetLocalDragData(
                Service,
                this,
                rowData,
                1,
                "sale",
                Galbenia.Windows.Dragging.DataDragPopup.GetPickBeforeQueryEvent(Form)
                );
            // The handler captures rowData and oldData, so it acts on the row that was current
            // when the picker opened.
            selectPriceForm.OnOKButtonClick += (sendero, eo) =>
            {
                // A line picked from history is copied whole through SetHistoryPrice; otherwise
                // only the chosen price is applied and recalculated.
                if (selectPriceForm.Form.PageParams.GetValue<bool>("isfromhistory", false))
                {
                    SetHistoryPrice(rowData, selectPriceForm.Form.PageParams);
                }
                else
                {
                    int ptypeid = rowData.GetValue<int>(FBills.BillMainFields[(int)TBillColumnNumField.cInvTypeId_24].szDataBaseName);

                    // The chosen price passes through the hook before it is written, so the hook
                    // can replace it.
                    double price = HookObject.HookBillSelectPrice(
                            FBills,
                            selectPriceForm.Form.PageParams.GetValue<double>("price"));

                    rowData[FBills.BillMainFields[(int)TBillColumnNumField.cBillRowPrice_1].szDataBaseName]
                        = Func.ToTaxPrice(price);

                    // The price-column change is run with oldData so dependent values are derived
                    // from the pre-edit row, then the row is written back to the grid.
                    BillCalc.GridPriceColumnChange(
                        Form.MainGrid.FindColumn(FBills.BillMainFields[(int)TBillColumnNumField.cBillRowPrice_1].szDataBaseName),
                            null,
                            -1,
                            true,
                            oldData);
                    //进行重算
                    Form.MainGrid.ModifySelectedRowData(rowData);
                    // Marking the row modified makes AllBuildBill refuse to build until the bill
                    // is saved.
                    BillModifyState = TBillModifyState.mdsRowModify;

                    // Grid formulas are recalculated from the price column for the selected row
                    // only.
                    CalcGridFormula(
                        Form.MainGrid,
                        Form.MainGrid.CMVchNumbers[(int)Grasp.IndustryTrade.Controls.TBillColumnNumField.cBillRowPrice_1].szDataBaseName,
                        //处理当前行
                        Form.MainGrid.SelectedRowIndex,
                        false);
                }
            };
        }

        /// <summary>
        /// 选择历史含税销售价
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="oldData"></param>
        public void HistoryTaxSalePriceSelect(IHashObject rowData, IHashObject oldData)
        {
            // Same flow as HistorySalePriceSelect, but the chosen price goes into the
            // tax-inclusive price column and the recalculation starts from that column.
            SelectPriceAction selectPriceForm = new SelectPriceAction();
            selectPriceForm.GetLocalDragData(
                Service,
                this,
                rowData,
                1,
                "sale",
                Galbenia.Windows.Dragging.DataDragPopup.GetPickBeforeQueryEvent(Form)
                );
            selectPriceForm.OnOKButtonClick += (sendero, eo) =>
            {
                if (selectPriceForm.Form.PageParams.GetValue<bool>("isfromhistory", false))
                {
                    SetHistoryPrice(rowData, selectPriceForm.Form.PageParams);
                }
                else
                {
                    int ptypeid = rowData.GetValue<int>(FBills.BillMainFields[(int)TBillColumnNumField.cInvTypeId_24].szDataBaseName);

                    double price = HookObject.HookBillSelectPrice(
                            FBills,
                            selectPriceForm.Form.PageParams.GetValue<double>("price"));

                    rowData[FBills.BillMainFields[(int)TBillColumnNumField.cBillRowTaxPrice_1].szDataBaseName]
                        = Func.ToTaxPrice(price);

                    // The tax-inclusive price change routine is used here so the untaxed price and
                    // amounts are derived from the value just written.
                    BillCalc.GridTaxPriceColumnChange(
                        Form.MainGrid.FindColumn(FBills.BillMainFields[(int)TBillColumnNumField.cBillRowTaxPrice_1].szDataBaseName),
                            null,
                            -1,
                            true,
                            oldData);
                    //进行重算
                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.mdsRowModify;

                    CalcGridFormula(
                        Form.MainGrid,
                        Form.MainGrid.CMVchNumbers[(int)Grasp.IndustryTrade.Controls.TBillColumnNumField.cBillRowTaxPrice_1].szDataBaseName,
                        //处理当前行
                        Form.MainGrid.SelectedRowIndex,
                        false);
                }
            };
        }
        #endregion

        #region 建单
        private void AllBuildBill()
        {
            // Building needs a saved, unmodified bill; otherwise a warning is shown and nothing
            // else runs.
            if (BillStatus == ClientCommonLibrary.Bills.Common.TBillStatus.New || BillModifyState == TBillModifyState.mdsRowModify)
            {
                BaseMessageBox.Show(GlobalShareText.BillIsModified_Build, GlobalShareText.WaringText);
                return;
            }

            // The bill's database name is placed in the shared DataStore before the radio box
            // opens.
            ClientCommonLibrary.Common.DataStore.Data["IndustryTradeServer.ChainRetail.BillDali"] = FBills.szDataBaseName;

            CommonClient.CommonBox.MultiRadioBoxAction queryform = new CommonClient.CommonBox.MultiRadioBoxAction();
            // The user picks between two build options; the index returned in "result" is passed
            // on unchanged as the build mode.
            queryform.Params.SetValue("options", new string[] { "发货单(1)", "地磅单(2)" });
            queryform.Permission = ClientCommonLibrary.Proxy.SysServerModule.GetClientDataForPermission(
                            Form.Tid,
                            Form.PermissionMode);
            // All work below happens only after the radio box is confirmed: a pre-build check,
            // then loading build data, then handing it to BillInterFace.
            queryform.OpenBox(
                (se, sa) =>
                {
                    //生成前检查合法性
                    Service.CheckBeforeInvoice(FBills.vchtype, FBills.vchcode, queryform.Form.PageParams.GetValue<int>("result"));

                    IHashObject mr;
                    // If the hook returns false, the build data is loaded from the service for a
                    // sale-out-warehouse target with the chosen mode.
                    if (!HookObject.HookBillBuildBillGetData(
                        FBills.vchtype,
                        FBills.vchcode,
                        (int)TBillTypeCode.btSaleOutWarehouse,
                        queryform.Form.PageParams.GetValue<int>("result"), out mr))
                        mr = Service.LoadBuildData(FBills.vchcode,
                                                       FBills.vchtype,
                                                       (int)TBillTypeCode.btSaleOutWarehouse,
                                                       queryform.Form.PageParams.GetValue<int>("result"));
                    var hobj = mr;
                    // Source bill type, code, target type and mode are stamped onto the loaded
                    // data so the built bill can refer back to this one.
                    hobj["sourcevchtype"] = FBills.vchtype;
                    hobj["sourcevchcode"] = FBills.vchcode;
                    hobj["dvchtype"] = (int)TBillTypeCode.btSaleOutWarehouse;
                    hobj["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");

                    BillInterFace billInterFace = new BillInterFace();
                    billInterFace.AllBuildBill(hobj);
                }
                );

        }

        /// <summary>
        /// 生成标准销货单
        /// </summary>
        public void BuildNormalSaleBill()
        {
            // The standard sale bill build uses the same path as AllBuildBill.
            AllBuildBill();
        }
        #endregion

        public void BuildReturnBill()
        {
            // The active grid's dlyorder value is stored as a boolean, defaulting to false,
            // together with the "readSale" type, before ShowReturnPage is called.
            ClientCommonLibrary.Common.DataStore.Data["SaleManage.ReturnSale"] = Func.ToBoolean<bool>(Form.MainGrid.ActiveGrdMain.ColumnValue("dlyorder"), false);
            ClientCommonLibrary.Common.DataStore.Data["DlyorderType"] = "readSale";
             Form.ShowReturnPage();
        }
    }
}
