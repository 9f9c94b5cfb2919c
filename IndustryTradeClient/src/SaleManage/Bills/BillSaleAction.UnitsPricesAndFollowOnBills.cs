/*
 * Handles the sale bill's grid double-clicks for changing a row's unit, price or tax-inclusive
 * price, keeps the erased-total and real-total boxes consistent with the bill total, and opens
 * follow-on bills built from the current one. Each double-click handler runs the base handler
 * first, then returns early unless the bill state, the user's rights and the selected row allow an
 * edit. The follow-on handlers ask the service for build data keyed by this bill's vchcode and
 * vchtype plus a target bill type. They stamp the source and target types onto that data and pass
 * it to BillInterFace.AllBuildBill.
 */
using System;
using System.Collections;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.SaleManage;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using CommonClient.Selector;
using System.Collections.Generic;
using CommonClient.Bills.Subject;
using CommonClient.CommonBox;
using Carpa.Collections;

namespace IndustryTradeClient.SaleManage.Bills
{
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams,BillFillFuncs
    {
        /// <summary>
        /// Unit double-click on a main-grid row. It stops when the bill is PartVchOtherUsed, when
        /// no row is selected, or when the row has no ptypeid. Otherwise it opens the unit selector
        /// for that product and applies the chosen unit through ChangeUnit.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.PartVchOtherUsed) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The clone is taken before anything changes, so ChangeUnit can pass the pre-change
            // row to the unit recalculation.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<String>("ptypeid"))) return;
           
            // These three locals hold row values looked up by the database names of the Num,
            // BaseUnitQty and IsTravel fields, not field names. A missing value becomes an empty
            // string.
            String numFieldName =rowData.GetValue<String>(FBills.BillMainFields[TBillColumnNumField.Num].szDataBaseName,"");
            String numFieldName2 = rowData.GetValue<String>(FBills.BillMainFields[TBillColumnNumField.BaseUnitQty].szDataBaseName, "");
            String numFieldName3 = rowData.GetValue<String>(FBills.BillMainFields[TBillColumnNumField.IsTravel].szDataBaseName, "");
            // The dialog only opens when the Num value is non-empty and at least one of the
            // BaseUnitQty or IsTravel values is non-empty. For example, Num "5" with both others
            // "" returns here, while Num "5" with BaseUnitQty "1" continues.
            if (numFieldName.Equals(string.Empty) || (numFieldName2.Equals(string.Empty) && numFieldName3.Equals(string.Empty))) return;
            IHashObject hobj = new HashObject();
            hobj["ptypeid"] = rowData.GetValue<String>("ptypeid", "");
            // The selector receives only the product id. Its selection result carries from_unit
            // and to_unit, which Convert.ToInt32 turns into ints (a null value becomes 0).
            SelectUnitAction action = new SelectUnitAction();
            action.PageParams = hobj;
            action.Form.ShowModal();
            action.OnSelected += new SelectorEventHander(
                (IHashObject ihobj) =>
                {
                    IHashObject SelectedData = ihobj;
                    ChangeUnit(rowData, oldData, Convert.ToInt32(SelectedData.GetValue<object>("from_unit")), Convert.ToInt32(SelectedData.GetValue<object>("to_unit")), ihobj);
                });

        }

        /// <summary>
        /// Applies a unit switch to one row. The quantity is first normalised through Func.ToQty
        /// and the new unit is written, and only then is the unit-column recalculation run with the
        /// old row snapshot. AfterChangeUnit follows, and the row is pushed back to the grid last.
        /// The unit has to be in the row before the recalculation reads it, and the grid is
        /// refreshed only after both calculation steps have updated the row.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, Int32 oldUnit, Int32 newUnit,IHashObject result)
        {
            rowData[FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName] = Func.ToQty(rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName, 0));
            rowData["unit"] = newUnit;
            BillQtyZeroCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName),null,-1,true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData, false);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Price double-click. It opens the price selector for the row and writes the chosen price
        /// into the row's Price field. It returns early for these cases: a PartVchOtherUsed bill,
        /// no amount-view right, no row or product, an InvTagOther value of 1, a zero quantity on
        /// bill types that allow zero quantity, or a price-restricted bill type without the
        /// modifyJxcPrice right.
        /// </summary>
        public override void DoMainGridPriceDblClick(object sender, EventArgs e)
        {
            base.DoMainGridPriceDblClick(sender, e);
            if (BillModifyState == TBillModifyState.PartVchOtherUsed) return;
            if (!PowerDetail.Detail[FuncDetailPowers.CanViewAmount])
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<String>("ptypeid"))) return;
            
            if (rowData.GetValue<Int32>(FBills.BillMainFields[TBillColumnNumField.InvTagOther].szDataBaseName, 0) == 1) return;
            // When the row has no warehouse of its own, the header warehouse box supplies it.
            String cKTypeID = rowData.GetValue<String>("ktypeid");
            if (String.IsNullOrEmpty(cKTypeID)) cKTypeID = Form.edtKType.Value.ToString();
            // A quantity counts as zero when its absolute value is below 1e-07. For example,
            // 0.00000005 is treated as zero and blocks the dialog, while 0.001 does not.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) &&
                 Math.Abs(rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName , 0)) < 1e-07)
                return;
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice) return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.CanViewAmount])
            {
                return;
            }
            // Selector inputs come from the header (bill type and code, date, partner, warehouse)
            // and from the row (product, custom fields, block number, production date, quantity,
            // discount, tax rate, unit). PriceCol is 1 here and 0 in the tax-price handler, which
            // is the only input that differs between the two.
            IHashObject hobj = new HashObject();
            hobj["cMode"] = "P";//采购P销售S
            hobj["Vchtype"] = FBills.vchtype; //单据类型
            hobj["Vchcode"] = FBills.vchcode; //单据内码
            hobj["BillDate"] = this.Form.edtBillDate.Text;//date;   //单据日期       
            hobj["BtypeId"] = Form.edtBType.Value.ToString(); //供应商/客户                       
            hobj["PTypeId"] = rowData.GetValue<String>("ptypeid"); //商品编号                                       
            hobj["KTypeId"] = cKTypeID;//仓库,"ltypeid"
            hobj["Custom1"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName);
            hobj["Custom2"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName);
            hobj["Custom3"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName);
            hobj["Custom4"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName);
            hobj["BlockNo"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName);
            hobj["ProDate"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName);
            hobj["Qty"] = rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName); //商品数量
            hobj["Discount"] = rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.DisCountValue].szDataBaseName); //折扣
            hobj["TaxRate"] = rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName); //税率
            hobj["Unit"] = rowData.GetValue<Int32>(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName);//单位
            hobj["PriceCol"] = 1; //单价方案
            hobj["IsCalc"] = 1;
            SelectPriceAction selectPriceForm = new SelectPriceAction(this.FBills);
            selectPriceForm.PageParams = hobj;
            selectPriceForm.Form.ShowModal();
            // On Ok, the value the selector left in PageParams["Price"] replaces the row's Price
            // field, and the grid row is refreshed with it.
            selectPriceForm.Form.Ok += (object sender1, System.ComponentModel.CancelEventArgs e1) =>
            {
                object newValue = selectPriceForm.PageParams["Price"];
                object oldValue = rowData.GetValue<object>(FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName);
                rowData[FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName] = newValue;
               
                base.Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        /// <summary>
        /// Tax-price double-click. It runs the same checks and builds the same selector inputs as
        /// the price handler, except that PriceCol is 0. The chosen value goes into the row's
        /// TaxPrice field instead of Price.
        /// </summary>
        public override void DoMainGridTaxPriceDblClick(object sender, EventArgs e)
        {
            base.DoMainGridTaxPriceDblClick(sender, e);
            if (BillModifyState == TBillModifyState.PartVchOtherUsed) return;
            if (!PowerDetail.Detail[FuncDetailPowers.CanViewAmount])
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<String>("ptypeid"))) return;
            if (rowData.GetValue<Int32>(FBills.BillMainFields[TBillColumnNumField.InvTagOther].szDataBaseName, 0)
             == 1) return;
            String cKTypeID = rowData.GetValue<String>("ktypeid");
            if (String.IsNullOrEmpty(cKTypeID)) cKTypeID = Form.edtKType.Value.ToString();
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) &&
                 Math.Abs(rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName , 0)) < 1e-07)
                return;
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice) return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.CanViewAmount])
            {
                return;
            }
            IHashObject hobj = new HashObject();
            hobj["cMode"] = "P";//采购P销售S
            hobj["Vchtype"] = FBills.vchtype; //单据类型
            hobj["Vchcode"] = FBills.vchcode; //单据内码
            hobj["BillDate"] = this.Form.edtBillDate.Text;//date;   //单据日期       
            hobj["BtypeId"] = Form.edtBType.Value.ToString(); //供应商/客户                       
            hobj["PTypeId"] = rowData.GetValue<String>("ptypeid"); //商品编号                                       
            hobj["KTypeId"] = cKTypeID;//仓库,"ltypeid"
            hobj["Custom1"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName);
            hobj["Custom2"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName);
            hobj["Custom3"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName);
            hobj["Custom4"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName);
            hobj["BlockNo"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName);
            hobj["ProDate"] = rowData.GetValue<String>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName);
            hobj["Qty"] = rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName); //商品数量
            hobj["Discount"] = rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.DisCountValue].szDataBaseName); //折扣
            hobj["TaxRate"] = rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName); //税率
            hobj["Unit"] = rowData.GetValue<Int32>(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName);//单位
            hobj["PriceCol"] = 0; //含税单价
            hobj["IsCalc"] = 1;
            SelectPriceAction selectPriceForm = new SelectPriceAction();
            selectPriceForm.PageParams = hobj;
            selectPriceForm.Form.ShowModal();
            // The selector still returns its choice under the "Price" key. Only the destination
            // field differs from the price handler.
            selectPriceForm.Form.Ok += (object sender1, System.ComponentModel.CancelEventArgs e1) =>
            {
                object newValue = selectPriceForm.PageParams["Price"];
                object oldValue = rowData.GetValue<object>(FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName);
                rowData[FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName] = newValue;
                base.Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        /// <summary>
        /// Real total is recomputed as the bill tax total minus the erased amount. For example, a
        /// total of 1000 with 20 erased shows 980.
        /// </summary>
        internal void DoSummaryChanged(object sender, EventArgs e)
        {
            Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();
        }

        /// <summary>
        /// Same formula as DoSummaryChanged, run when the erased-amount box loses focus. Editing
        /// the erased amount therefore drives the real total.
        /// </summary>
        internal void DoLostRasureTotal(object sender, EventArgs e)
        {
            Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();
        }
        /// <summary>
        /// The inverse direction: editing the real total derives the erased amount. For example, a
        /// total of 1000 with a real total of 980 gives 20. Whichever box was edited last
        /// determines the other.
        /// </summary>
        internal void DoLostRealTotal(object sender, EventArgs e)
        {
            Form.edtRasureTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRealTotal.Text)).ToString();
        }


        /// <summary>
        /// Opens the receivable/payable process report for this bill, with the check on the
        /// amount-view right raised first. The hook can add to or change the vchcode/vchtype query
        /// parameters before the page opens.
        /// </summary>
        internal void DobtnRPProcessClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.CanViewAmount],
                               String.Format("你没有金额明细权限，不能使用{0}。", Form.meRPProcess.Text));
            IHashObject bosData = new HashObject();
            bosData["vchcode"] = FBills.vchcode;
            bosData["vchtype"] = FBills.vchtype;
            HookObject.HookBillRPProcessQueryParams(FBills.vchtype, bosData);
            PageManager.ShowPage(
                String.Format("{0}/CAManage/Report/RPProcess.gaml", "IndustryTrade"),
                bosData);
        }

        /// <summary>
        /// Row deletion on the active grid is refused when the bill has been used by other bills
        /// and the row's ODID value, after ToQty, exceeds 1e-07. That check applies only when a row
        /// is selected; the base deletion runs in every other case.
        /// </summary>
        public override void DoDeleteOneRow(object sender, EventArgs e)
        {
            DataGrid gridRow = Form.GetControl<DataGrid>(Form.ActiveControl);
            IHashObject rowData = gridRow.SelectedRowData;
            UIUtils.CheckError(vchOtherUsed && rowData != null &&
                               Func.ToQty(rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.ODID].szDataBaseName)) > 1e-07, "该行存货已经被退货单选用，不能删除。");
            base.DoDeleteOneRow(sender, e);
        }

        /// <summary>
        /// Fixes the bill type to XSCK and hands the form's grids, serial-number buttons and
        /// previous/next menu items to the shared fields. All of this happens before the base
        /// loading runs, so those fields are already set while base loading executes.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            this.FBills.vchtype = (Int32)TBillTypeNumber.XSCK;
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// Opens the multi-settlement dialog with the current settlement records and bill state,
        /// after the amount-right check. OnSettled stores the returned records and modify state
        /// back on this action.
        /// </summary>
        internal void DobtnAccountClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(PowerDetail.Detail[FuncDetailPowers.CanViewAmount] == false, "你没有单据金额权限，不能使用该功能。");

            MultiSettledAction action = new MultiSettledAction();
            action.PageParams["vchtype"] = FBills.vchtype;
            action.PageParams["BillState"] = BillState;
            action.PageParams["BillModifyState"] = BillModifyState;
            action.PageParams["MulSettledRecord"] = FMulSettledData;
            action.Form.ShowModal();
            action.OnSettled += result =>
            {
                FMulSettledData = result.GetValue<IList>("MulSettledRecord");
                BillModifyState = result.GetValue<TBillModifyState>("BillModifyState");
            };
            // On close, the first settled data is reloaded unless the modify state is
            // PartVchOtherUsed. That state may be the one just written back by OnSettled.
            action.Form.Closed += (s1, e1) =>
            {
                if (BillModifyState != TBillModifyState.PartVchOtherUsed)
                {
                    this.LoadFirstSettledData(true);
                }
            };
        }

        /// <summary>
        /// Decides whether a grid row counts as empty. When checkFocusColumn is set and focus sits
        /// on the code, name or full-name column, a row with a zero quantity (absolute value below
        /// 1e-07) counts as empty even if it has a product. In every other case, only a null row or
        /// a row without a PtypeId is empty. For example, a product row with quantity 0 is empty
        /// while the name column is focused, and not empty while the price column is focused.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            if (checkFocusColumn && grid.FocusedColumn != null)
            {
                String fieldName = grid.FocusedColumn.DataField;
                if (fieldName == FBills.BillMainFields[TBillColumnNumField.ICode].szDataBaseName
                    || fieldName == FBills.BillMainFields[TBillColumnNumField.IName].szDataBaseName
                    || fieldName == FBills.BillMainFields[TBillColumnNumField.IFullName].szDataBaseName)
                {
                    if (rowData == null || Math.Abs(rowData.GetValue<Double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName, 0D)) < 1e-07)
                        return true;
                }
            }
            return rowData == null || String.IsNullOrEmpty(rowData.GetValue<String>(FBills.BillMainFields[TBillColumnNumField.PtypeId].szDataBaseName));
        }

        /// <summary>
        /// 计算单行数据
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="column"></param>
        /// <param name="e"></param>
        /// <param name="oldData"></param>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            BillQtyZeroCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// Builds a sales return (XSTH) from this bill in build mode 0, with the service result
        /// handled in the callback. An empty details list raises the "nothing to generate" error
        /// before the hook runs. The hook receives the first entry of ndxData, so at least one
        /// entry there is expected.
        /// </summary>
        internal void DopmiToBillSaleBackClick(object sender, EventArgs e)
        {
            base.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (Int32)TBillTypeNumber.XSTH, 0, result =>
            {
                IHashObject buildBillProperty = result;
                buildBillProperty["sourcevchtype"] = FBills.vchtype;
                buildBillProperty["sourcevchcode"] = FBills.vchcode;
                buildBillProperty["dvchtype"] = (Int32)TBillTypeNumber.XSTH;
                IList ndata = result.GetValue<IList>("details");
                UIUtils.CheckError(ndata.Count == 0, String.Format("没有可以生成{0}的明细数据。", ClientCommonLibrary.Common.GlobalStaticParams.GetBillName((Int32)TBillTypeNumber.XSTH)));
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype, (Int32)TBillTypeNumber.XSTH, 0,
                    (result.GetValue<IList>("ndxData") as IList)[0] as IHashObject, result.GetValue<IList>("details"));
                BillInterFace form = new BillInterFace();
                form.AllBuildBill(buildBillProperty);
            });
        }


        /// <summary>
        /// Builds a sales invoice (XSFP) after checking the user's rights on the settlement
        /// partner. The user first picks an invoicing mode, and the selected index becomes the
        /// build mode passed to LoadBuildData.
        /// </summary>
        internal void DopmiToBillInvoiceClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.CheckUserBRights(this.Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成销售开票。");
            var action = new MultiRadioBoxAction(new[] { "按单据", "按存货" });
            action.PageParams["title"] = "请选择开票方式";
            action.Form.ShowModal();
            action.Form.Ok += (object sender1, System.ComponentModel.CancelEventArgs e1) =>
            {
                object[] valss1 = new object[] { action.PageParams["result"] };
                // Option 0 invoices the whole document in one step; option 1 builds the invoice
                // by goods (billtypemode).
                Int32 nBuildModel = Convert.ToInt32(valss1[0]);
                base.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (Int32)TBillTypeNumber.XSFP, nBuildModel, result =>
                {
                    IHashObject buildBillProperty = result;
                    buildBillProperty["sourcevchtype"] = FBills.vchtype;
                    buildBillProperty["sourcevchcode"] = FBills.vchcode;
                    buildBillProperty["dvchtype"] = (Int32)TBillTypeNumber.XSFP;
                    // 按存货开票（同销售退货单、采购单）带上开票方式
                    if (nBuildModel != 0) buildBillProperty["billtypemode"] = nBuildModel;
                    IList ndata = result.GetValue<IList>("details");
                    UIUtils.CheckError(ndata.Count == 0, "该单据已全部生成销售开票。");
                    BillInterFace form = new BillInterFace();
                    form.AllBuildBill(buildBillProperty);
                });
            };
        }

        /// <summary>
        /// Builds a gathering bill using the synchronous path. The hook may supply the build data
        /// itself, and the service is queried only when the hook returns false. An empty details
        /// list stops the build with the "already fully settled" error.
        /// </summary>
        internal void DopmiBillGatheringClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.CheckUserBRights(this.Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成收款单。");
            IHashObject outResult;
            if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, (Int32)TBillTypeNumber.Gathering, 0, out outResult))
                outResult = base.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (Int32)TBillTypeNumber.Gathering, 0);

            IHashObject buildBillProperty = outResult;
            buildBillProperty["sourcevchtype"] = FBills.vchtype;
            buildBillProperty["sourcevchcode"] = FBills.vchcode;
            buildBillProperty["dvchtype"] = (Int32)TBillTypeNumber.Gathering;
            IList ndata = outResult.GetValue<IList>("details");
            UIUtils.CheckError(ndata.Count == 0, "该单据已全部结清。");
            BillInterFace form = new BillInterFace();
            form.AllBuildBill(buildBillProperty);
        }

        /// <summary>
        /// Builds an XSCKIN bill. It requires at least one detail with a quantity above zero, but
        /// all details, including zero ones, are passed on unchanged. For example, details with qty
        /// 0 and -2 raise the error, while 0 and 3 proceed.
        /// </summary>
        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            base.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (Int32)TBillTypeNumber.XSCKIN, 0, result =>
            {
                IHashObject buildBillProperty = result;
                buildBillProperty["sourcevchtype"] = FBills.vchtype;
                buildBillProperty["sourcevchcode"] = FBills.vchcode;
                buildBillProperty["dvchtype"] = (Int32)TBillTypeNumber.XSCKIN;
                IList ndata = result.GetValue<IList>("details");
                bool flage = false;
                // The loop stops at the first positive quantity, since one is enough to allow the
                // build.
                foreach (HashObject oneData in ndata)
                {
                    if (oneData.GetValue<Double>("qty") > 0)
                    {
                        flage = true;
                        break;
                    }
                }
                UIUtils.CheckError(!flage, String.Format("没有可以生成{0}的明细数据。", ClientCommonLibrary.Common.GlobalStaticParams.GetBillName((Int32)TBillTypeNumber.XSCKIN)));
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype, (Int32)TBillTypeNumber.XSCKIN, 0,
                    (result.GetValue<IList>("ndxData") as IList)[0] as IHashObject, result.GetValue<IList>("details"));
                BillInterFace form = new BillInterFace();
                form.AllBuildBill(buildBillProperty);
            });
        }

        /// <summary>
        /// Same flow as DopmiToFactStockInLibClick, with XSCKOUT as the target bill type. It needs
        /// at least one detail with a positive quantity and also passes the first ndxData entry to
        /// the hook.
        /// </summary>
        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            base.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (Int32)TBillTypeNumber.XSCKOUT, 0, result =>
            {
                IHashObject buildBillProperty = result;
                buildBillProperty["sourcevchtype"] = FBills.vchtype;
                buildBillProperty["sourcevchcode"] = FBills.vchcode;
                buildBillProperty["dvchtype"] = (Int32)TBillTypeNumber.XSCKOUT;
                IList ndata = result.GetValue<IList>("details");
                Boolean flage = false;
                foreach (HashObject oneData in ndata)
                {
                    if (oneData.GetValue<Double>("qty") > 0)
                    {
                        flage = true;
                        break;
                    }
                }
                UIUtils.CheckError(!flage, String.Format("没有可以生成{0}的明细数据。", ClientCommonLibrary.Common.GlobalStaticParams.GetBillName((Int32)TBillTypeNumber.XSCKOUT)));
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype, (Int32)TBillTypeNumber.XSCKOUT, 0,
                    (result.GetValue<IList>("ndxData") as IList)[0] as IHashObject, result.GetValue<IList>("details"));
                BillInterFace form = new BillInterFace();
                form.AllBuildBill(buildBillProperty);
            });
        }

        /// <summary>
        /// Turns the selected account into a settlement record stored on the account box's Tag.
        /// Only the first BaseInfo in the selector's hidden-field list is used, so the list must
        /// hold at least one entry.
        /// </summary>
        internal void DoAccountSelected(object sender, SelectorSelectedEventArgs e)
        {
            TSettledRecord recordAccount = new TSettledRecord();
            ClientCommonLibrary.Common.BaseInfo baseInfo = ((this.Form.edtAccount.Selector.SelectedData as HiddenField).Value as List<BaseInfo>)[0];
            recordAccount.ATypeId = baseInfo.TypeId;
            recordAccount.AFullName = baseInfo.FullName;
            recordAccount.AComment = baseInfo.Comment;
            recordAccount.ANamePy = baseInfo.NamePy;
            recordAccount.AUserCode = baseInfo.UserCode;
            this.Form.edtAccount.Tag = recordAccount;
        }
    }
}
