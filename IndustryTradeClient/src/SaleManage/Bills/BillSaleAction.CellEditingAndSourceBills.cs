/*
 * Controls main-grid editing on a sale bill and pulls detail lines from sale orders into the bill.
 * Selector init and button handlers fill each selector's PageParams from the selected row and the
 * header editors, and DoCellBeginEdit cancels any edit that ColumnCanModify rejects.
 * DoSelectionColumnChange clears linked ids when a code or name cell is emptied. Loading runs from
 * the button handler through a query form, an order selector and the service callback into
 * LoadBillDataFromOther, which fills the header through SetBillNdx and writes one grid row per new
 * order line. The values written there (OrderOrder, PreFin1, Stock_Amount_OLD) and the shared
 * oldBTypeId and BillSourceInfo are later read by ColumnCanModify and DeleteOrderVchRelation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using CommonClient.CommonBox;
using CommonClient.Bills.BillByVchTypeSelecor;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeClient.SaleManage.Bills.BillSelector;
using System.Windows;


namespace IndustryTradeClient.SaleManage.Bills
{
    //产品销售票
    public partial class BillSaleAction: BillParentAction<BillSaleForm,BillSaleServiceProxy >,ColumnSelectorPageParams,BillFillFuncs
    {
        #region 主表里面的SelectorColumn

        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);

            //过滤sql
            SelectorColumn column = sender as SelectorColumn;
            // The warehouse selector is filtered by the product on the selected row; with no
            // selected row an empty PTypeID is passed.
            IHashObject data = Form.MainGrid.SelectedRowData; 
            column.SelectorPageParams["PTypeID"] = data == null ? string.Empty : data.GetValue<string>("ptypeid");
        }

        //初始化主表货品弹出帮助
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            // The selector object is built on the grid that owns the clicked column, not always on
            // Form.MainGrid.
            BillSaleGridSelector select = new BillSaleGridSelector(((Column)sender).OwningGrid as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid, FBills, Form);
            select.DoPtypColumnSelected(sender);

        }

        //开始弹出物品选择器
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender,e);

            IHashObject mdata = Form.MainGrid.SelectedRowData;
            SelectorColumn Column = sender as SelectorColumn;
            // Product code and name columns get a wider option list only while the row has no
            // product yet; once a product is chosen, only product selection is offered. Both cases
            // then gain barcode and deal selection; other columns offer product selection alone.
            if (Column.DataField == "pusercode" || Column.DataField == "pfullname")
            {
                if (mdata == null || string.IsNullOrEmpty(mdata.GetValue<string>("ptypeid")))
                    Column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.FtypeSelect, BaseSelectOption.PtypeSelect, BaseSelectOption.PtypeBinSelect };
                else
                    Column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeSelect };
                (Column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PbarCodeSelect);
                (Column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PDealSelect);
            }
            else
            {
                Column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeSelect };
            }
            Column.SelectorPageParams["vchtype"] = FBills.vchtype;
            Column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's own warehouse is used only when the grid shows a warehouse column and the
            // row has a ktypeid; otherwise the header warehouse applies. Example: row ktypeid
            // empty, header warehouse K1, so K1 is passed.
            Column.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(Form.MainGrid) && mdata != null && !string.IsNullOrEmpty(mdata.GetValue<string>("ktypeid")) ?
                                                    mdata.GetValue<string>("ktypeid") :
                                                    Form.edtKType.Value;

            Column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // Typed text becomes the filter only when the user changed it, so opening the popup on
            // untouched text shows the unfiltered list.
            Column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";

            Column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            // Both "billDate" and "billdate" keys are filled with the same date text.
            Column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        #endregion

        #region 主表里面的编辑行为
        //主表开始进入编辑状态
        public override void DoCellBeginEdit(object sender, Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid Grid = (XWGrid)sender;
            string columnName = e.Column.DataField;

            IHashObject rowdata = (IHashObject)e.RowData;
            

            //禁止编辑列
            if (!ColumnCanModify(e.Column, e.RowIndex, rowdata))
            {
                e.Cancel = true;
                return;
            }
            
        }

        //主表判断列是否允许修改
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base rules are checked first, and this override can only narrow them, never
            // allow a column the base refused.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;

            string columnName = column.DataField;
            if (columnName == "pusercode"
                || columnName == "pfullname"
                || columnName == "kusercode"
                || columnName == "kfullname")
            {
                // For product code and name, a row whose PreFin1 quantity exceeds 1e-07 while
                // vchOtherUsed is set is locked. The kusercode/kfullname exclusion means warehouse
                // columns never fail this check. Example: PreFin1 = 2 locks the product; PreFin1 =
                // 0 leaves it editable.
                if ((data != null) && vchOtherUsed && columnName != "kusercode" && columnName != "kfullname" && Func.ToQty(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.PreFin1].szDataBaseName)) > 1e-07)
                {
                    return false;
                }
            }
            else
            {
                // Every column other than product and warehouse needs a row that already has a
                // product, so quantity, price and class cells on an empty row are not editable.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            //启用相关参数控制仓位项目是否能改变
            if (GlobalStaticParams.CheckSysCon(147))
            {
                if (columnName.Equals("pusercode") || columnName.Equals("pfullname"))
                    return false;
                if (columnName.Equals("kusercode") || columnName.Equals("kfullname"))
                {
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                        return false;
                }
            }
            
                

            // Auxiliary quantity columns are delegated to BillFunction, which decides from the
            // grid and the row.
            if (columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Stock_Amount1].szDataBaseName))
            {
                //辅助数量输入栏准
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
                
            }

            if (columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Stock_Amount2].szDataBaseName))
            {
                //辅助数量2输入栏准
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            //计价数量输入检查
            if ((columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Stock_JAmount1].szDataBaseName) ||
                columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Stock_JAmount2].szDataBaseName)) &&
                data!=null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsComboItem].szDataBaseName,0) == 0)
            {
                return false;
            }
            else if (columnName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Feistel1].szDataBaseName, 0) == 0)
            {
                return false;
            }
            else if (columnName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Feistel2].szDataBaseName, 0) == 0)
            {
                return false;
            }
            else if (columnName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Cash3].szDataBaseName, 0) == 0)
            {
                return false;
            }
            else if (columnName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Cash4].szDataBaseName, 0) == 0)
            {
                return false;
            }
            else
            {
                //其他单据引用--禁止编辑
                if (data != null && vchOtherUsed && Func.ToQty(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.PreFin1].szDataBaseName)) > 1e-07)
                {
                    if (columnName == "pusercode"
                    || columnName == "pfullname"
                    || columnName == "ct1fullname"
                    || columnName == "ct2fullname"
                    || columnName == "c3typeid"
                    || columnName == "c4typeid"
                    || columnName == FBills.BillMainFields[TBillColumnNumField.Stock_JAmount1].szDataBaseName
                    || columnName == FBills.BillMainFields[TBillColumnNumField.Stock_JAmount2].szDataBaseName)
                        return false;
                }

                //是否允许改价列
                if (columnName == FBills.BillMainFields[TBillColumnNumField.Stock_Price].szDataBaseName || 
                    columnName == FBills.BillMainFields[TBillColumnNumField.Discount_Price].szDataBaseName || 
                    columnName == FBills.BillMainFields[TBillColumnNumField.Disc_Tax_Price].szDataBaseName)
                {
                    if (data == null || Math.Abs(AppUtils.ToDouble(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Stock_Amount_OLD].szDataBaseName, 0.0))) < 1e-07)
                        return false;
                }

               
                return true;
            }

            
        }


        //主表列中选择框数据改变
        public override void DoSelectionColumnChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);

            // A raised isSelector flag absorbs exactly one change event and is reset, so a value
            // just filled by a selector is not treated as a user clearing the cell.
            if (isSelector)
            {
                isSelector = false;
            }
            else
            {
                SelectorColumn column = sender as SelectorColumn;
                XWGrid grid = column.OwningGrid as XWGrid;

                switch (column.DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        // Clearing is triggered only when the row had an id and the cell text is
                        // now empty. An emptied product code or name wipes the whole row, because
                        // passing null to ModifySelectedRowData clears it.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))//（""）时候清空整行
                                grid.ModifySelectedRowData(null);
                        }
                        break;
                    case "kusercode":
                    case "kfullname":
                        // An emptied warehouse cell blanks ktypeid, kusercode and kfullname
                        // together. The row is kept only if it still has a product; otherwise it
                        // is cleared entirely.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))//（""）时候清空仓库的值
                            {
                                IHashObject _rowdata = grid.SelectedRowData;
                                _rowdata["ktypeid"] = "";
                                _rowdata["kusercode"] = "";
                                _rowdata["kfullname"] = "";
                                if (!string.IsNullOrEmpty(_rowdata.GetValue<string>("ptypeid")))
                                {
                                    grid.ModifySelectedRowData(_rowdata);
                                }
                                else
                                    grid.ModifySelectedRowData(null);
                            }
                        }
                        break;
                    case "ct1fullname":
                        // An emptied ct1fullname drops ftypeid with it, and an emptied ct2fullname
                        // drops stypeid, so the hidden id never outlives its visible name.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                IHashObject _rowdata = grid.SelectedRowData;
                                _rowdata["ftypeid"] = "";
                                _rowdata["ct1fullname"] = "";
                                grid.ModifySelectedRowData(_rowdata);
                            }
                        }
                        break;
                    case "ct2fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                IHashObject _rowdata = grid.SelectedRowData;
                                _rowdata["stypeid"] = "";
                                _rowdata["ct2fullname"] = "";
                                grid.ModifySelectedRowData(_rowdata);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 从其他订单加载数据
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // The query condition is seeded from the header: user-defined fields 01 to 13 as text,
            // 14 to 16 as numbers, and the customer, employee and MType ids.
            TBasicParams baseParam = new TBasicParams();
            baseParam.UserDefined01 = this.Form.edtUserDefined01.Text;
            baseParam.UserDefined02 = this.Form.edtUserDefined02.Text;
            baseParam.UserDefined03 = this.Form.edtUserDefined03.Text;
            baseParam.UserDefined04 = this.Form.edtUserDefined04.Text;
            baseParam.UserDefined05 = this.Form.edtUserDefined05.Text;
            baseParam.UserDefined06 = this.Form.edtUserDefined06.Text;
            baseParam.UserDefined07 = this.Form.edtUserDefined07.Text;
            baseParam.UserDefined08 = this.Form.edtUserDefined08.Text;
            baseParam.UserDefined09 = this.Form.edtUserDefined09.Text;
            baseParam.UserDefined10 = this.Form.edtUserDefined10.Text;
            baseParam.UserDefined11 = this.Form.edtUserDefined11.Text;
            baseParam.UserDefined12 = this.Form.edtUserDefined12.Text;
            baseParam.UserDefined13 = this.Form.edtUserDefined13.Text;
            baseParam.UserDefined14 = AppUtils.ToDouble(this.Form.edtUserDefined14.Value);
            baseParam.UserDefined15 = AppUtils.ToDouble(this.Form.edtUserDefined15.Value);
            baseParam.UserDefined16 = AppUtils.ToDouble(this.Form.edtUserDefined16.Value);
            baseParam.CTypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "" : Form.edtBType.Value.ToString();
            baseParam.ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "" : Form.edtEType.Value.ToString();
            // BTypeId repeats the customer id, so both keys filter on the same party.
            baseParam.BTypeId = baseParam.CTypeId;
            baseParam.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            CommonClient.Common.ReportQueryCondition condition = new CommonClient.Common.ReportQueryCondition(baseParam);
            // The final condition comes from CondDateSaleRanges, which builds it from the seeded
            // parameters.
            Condition finalCondition = condition.CondDateSaleRanges();
            BaseQueryFormAction queryform = new BaseQueryFormAction(finalCondition);
            queryform.Form.ShowModal();
            // When the query is confirmed, its PageParams are extended to request sale-order
            // detail lines for the current customer, recording this bill's vchtype as the source
            // type. They are then handed to the order selector.
            queryform.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
                {
                    // 按查询条件选销售订单（同委托销售单、采购单的拉单），再由服务取回所选订单行
                    queryform.Form.PageParams["vchtype"] = VchType.SaleOrderBill;
                    queryform.Form.PageParams["isbuysalevchtype"] = 1;
                    queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                    queryform.Form.PageParams["resulttype"] = ResultType.Detail;
                    queryform.Form.PageParams["BTypeId"] = baseParam.CTypeId;
                    JxcOrderBillAction selectord = new JxcOrderBillAction();
                    selectord.PageParams = queryform.Form.PageParams;
                    selectord.Form.ShowModal();
                    // The selected order's VchCode and SelectList go to the service with the bill
                    // date. The returned lines are loaded with isBuild false, which is the append
                    // path: duplicate skipping and clamping of remaining quantities.
                    selectord.OnSelected += delegate(HashObject result)
                    {
                        Service.LoadOtherBillData(billDateEdit.Text, result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), delegate(IHashObject loadresult)
                        {
                            LoadBillDataFromOther(loadresult, false);
                        });
                    };
                };
        }

        //将订单上数据插入到界面上，并做相应处理
        //如果是生成则清空主表，调用基类BillParentAction中LoadBillDataFromOther方法，退到这里后进行处理
        //流加订单则判断是否有新的订单，在最近的主数据上增加
        public void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            // The current customer and settlement party are recorded before anything changes.
            // SetBillNdx overwrites them again after filling the header from the order.
            oldBTypeId = Form.edtBType.Value.ToString();
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString();

            string validBillName = GlobalStaticParams.GetBillName(151);

            IList details = data.GetValue<IList>("details");
            // Without a details list the method stops here and leaves the grid untouched.
            if (details == null) return;

            int orderorder = -1;

            // When not building and the service reports that selecting additional bills is not in
            // use for this realvchtype, the grid is emptied first and the order replaces the
            // lines. Otherwise new lines join the existing ones.
            if (!isBuild && !Service.SelectBillUseAdditional(FBills.realvchtype))
            {
                Form.MainGrid.Clear();
            }

            // The dlyorder values of lines already on the bill are collected here and passed to
            // AutoSetStockBlockNo after the loop.
            List<int> sourceOrders = new List<int>(); // 作为排除已录入的订单货物

            for (int i = 0; i < details.Count; i++)
            {
                HashObject detailObject = details[i] as HashObject;
                // Only the first detail fills the header and gets the order number prefixed to its
                // summary. This happens even if that same line is then skipped as a duplicate.
                if (i == 0 && !isBuild)
                {
                    detailObject["summary"] = string.Format("订单号：【{0}】{1}", detailObject.GetValue<string>("number"), detailObject.GetValue<string>("summary"));
                    SetBillNdx(detailObject, isBuild);
                }

                // An order line already present on the bill, matched by dlyorder, is not added
                // again.
                if (!isBuild && HasSameSourceBillDetail(billMainGrid, detailObject.GetValue<int>("dlyorder")))
                {
                    sourceOrders.Add(detailObject.GetValue<int>("dlyorder"));
                    continue;
                }

                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString()))
                    detailObject["btypeothercode"] = "";//清空btypeothercode,因为有可能是多个订单合并

                // These fields link the row back to its order line. OrderOrder > 0 is what
                // DeleteOrderVchRelation later uses to recognise order-sourced rows. CaseAmount1
                // takes BillSourceInfo.bsiVchtype, which SetBillNdx set from the first detail.
                detailObject[FBills.BillMainFields[TBillColumnNumField.Sss1].szDataBaseName] = detailObject.GetValue<string>("baseunit");//基本单位名称
                detailObject[FBills.BillMainFields[TBillColumnNumField.OrderOrder].szDataBaseName] = detailObject.GetValue<int>("dlyorder");
                detailObject[FBills.BillMainFields[TBillColumnNumField.PreVchCode].szDataBaseName] = detailObject.GetValue<int>("vchcode");
                detailObject[FBills.BillMainFields[TBillColumnNumField.CaseAmount1].szDataBaseName] = BillSourceInfo.bsiVchtype; //订单vchtype
                detailObject[FBills.BillMainFields[TBillColumnNumField.CaseAmount2].szDataBaseName] = 0;

                double initQty = detailObject.GetValue<double>("qty");
                // The quantity carried over is the part still open: ordered qty minus toqty.
                // Example: qty 10 and toqty 4 give 6. With toqty 12 the result -2 is clamped to 0
                // when appending; when building, a negative value is kept.
                double qty = detailObject.GetValue<double>("qty") - detailObject.GetValue<double>("toqty");
                if (!isBuild && qty < 0)
                    qty = 0;
                double newqty = qty; //记录原始数量

                double price = detailObject.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Stock_Price].szDataBaseName);
                double discktprice = detailObject.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Discount_Price].szDataBaseName);
                double tprice = detailObject.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Disc_Tax_Price].szDataBaseName);
                // With loadptypeprice = 1, the discounted price is price × Stock_NoPrice and the
                // tax price adds Pur_TaxRate percent, each rounded by Func.ToTaxPrice. Example:
                // 100 × 0.9 = 90, then 90 × 1.13 = 101.7. Pur_TaxSet is forced to 1 and both
                // prices are written to the row.
                if (detailObject.GetValue<int>("loadptypeprice") == 1)
                {
                    double ptaxrate = detailObject.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Pur_TaxRate].szDataBaseName);
                    double nodisctprice = detailObject.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Stock_NoPrice].szDataBaseName);
                    discktprice = Func.ToTaxPrice(price * nodisctprice);
                    tprice = Func.ToTaxPrice(discktprice * (1 + ptaxrate / 100));
                    detailObject[FBills.BillMainFields[TBillColumnNumField.Pur_TaxSet].szDataBaseName] = 1;
                    detailObject[FBills.BillMainFields[TBillColumnNumField.Discount_Price].szDataBaseName] = discktprice;
                    detailObject[FBills.BillMainFields[TBillColumnNumField.Disc_Tax_Price].szDataBaseName] = tprice;
                }
                else
                {
                    // Otherwise the unit prices are recovered from the order's totals divided by
                    // its full ordered qty, not the remaining qty. Example: total 1000 over qty 10
                    // gives 100. A zero ordered qty gives prices of 0, which avoids dividing by
                    // zero.
                    if (Math.Abs(initQty) > 0)
                    {
                        price = detailObject.GetValue<double>("total") / initQty;
                        discktprice = detailObject.GetValue<double>("discounttotal") / initQty;
                        tprice = detailObject.GetValue<double>("tax_total") / initQty;
                    }
                    else
                    {
                        price = 0;
                        discktprice = 0;
                        tprice = 0;
                    }
                   
                }
                
                // PreFin1 starts at 0 so the new line counts as unreferenced in ColumnCanModify.
                // The remaining qty becomes the line's original-quantity baseline.
                detailObject[FBills.BillMainFields[TBillColumnNumField.PreFin1].szDataBaseName] = 0;//用于其他单据引用本单据
                detailObject[FBills.BillMainFields[TBillColumnNumField.Stock_Amount_OLD].szDataBaseName] = qty;//原始数量
                detailObject[FBills.BillMainFields[TBillColumnNumField.Stock_Amount2_OLD].szDataBaseName] = qty;//原始数量//同上

                // Totals are computed on the remaining qty. Example: qty 6 at prices 100, 90 and
                // 101.7 gives Total 600, Discount 540 and Tax_Total 610.2. Tax is the difference
                // of the two rounded totals (70.2), so Discount + Tax always equals Tax_Total
                // exactly.
                detailObject[FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName] = Func.ToTotal(qty * price);
                detailObject[FBills.BillMainFields[TBillColumnNumField.Discount].szDataBaseName] = Func.ToTotal(qty * discktprice);
                detailObject[FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName] = Func.ToTotal(qty * tprice) - Func.ToTotal(qty * discktprice);
                detailObject[FBills.BillMainFields[TBillColumnNumField.Tax_Total].szDataBaseName] = Func.ToTotal(qty * tprice);

                // The derived unit prices are written back only for Pur_TaxSet 2 or 3. Other rows
                // keep the price fields they came with, although their totals above used the
                // derived prices.
                if (ExtendFuc.In(detailObject.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Pur_TaxSet].szDataBaseName), new int[] { 2, 3 }))
                {
                    detailObject[FBills.BillMainFields[TBillColumnNumField.Stock_Price].szDataBaseName] = price;
                    detailObject[FBills.BillMainFields[TBillColumnNumField.Discount_Price].szDataBaseName] = discktprice;
                    detailObject[FBills.BillMainFields[TBillColumnNumField.Disc_Tax_Price].szDataBaseName] = tprice;
                }

                ResetUnit(Form.MainGrid, detailObject);
            
                #region 赋一行主数据值
                // The previous index is passed back into each search over the ptypeid and ktypeid
                // fields. An index below RowCount - 1 overwrites that existing row in place;
                // otherwise the line is appended at the end.
                orderorder = billMainGrid.GetNextEmptyRow(orderorder, "ptypeid;ktypeid");
                if (orderorder < Form.MainGrid.RowCount - 1)//增加判断，这里不是append的情况下，替换已有的
                    Form.MainGrid.ModifyRowData(orderorder, detailObject, true);
                else
                    Form.MainGrid.AppendRowData(detailObject);
                #endregion
            }

            // Default batch numbers are applied only when the source is a sale order. Lines that
            // were skipped as duplicates are passed in separately through sourceOrders.
            if (BillSourceInfo.bsiVchtype == VchType.SaleOrderBill)
            {
                AutoSetStockBlockNo(billMainGrid, sourceOrders);//订单默认批次号
            }
            
            // User-defined fields are recalculated after all rows are written, and the
            // batch-generation serial list is emptied.
            this.ResetBillFreedomField();//重计算自定义字段

            //清空批量生成单据的临时变量
            FBillSerialNo.Clear();
        }

        //从订单上取消息设置到界面上
        private void SetBillNdx(HashObject obj, bool isBuild)
        {
            #region 赋主表数据值
            // Customer, employee and project come from the order. The ids and display texts are
            // set separately, so each editor shows the order's names without a lookup.
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");

            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");

            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");

            // When appending, the warehouse comes from the order's ndxktypeid, with its name
            // looked up in local base info. When building, the line's ktypeid and kfullname are
            // used only if ndxktypeid is present; otherwise the warehouse is blanked.
            if (!isBuild)// 流加的话取固定参数的仓库，生成的话取订单上的仓库
            {
                Form.edtKType.Value = obj.GetValue<string>("ndxktypeid", "");
                Form.edtKType.Text = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", obj.GetValue<string>("ndxktypeid", ""));
            }
            else
            {
                if (!string.IsNullOrEmpty(obj.GetValue<string>("ndxktypeid")))
                {
                    Form.edtKType.Value = obj.GetValue<string>("ktypeid");
                    Form.edtKType.Text = obj.GetValue<string>("kfullname");
                }
                else
                {
                     Form.edtKType.Value = "";
                     Form.edtKType.Text = "";
                }
            }



            Form.edtSummary.Text = obj.GetValue<string>("summary");//摘要

            LoadUserDefineData(obj);//自定义

            // The settlement party is fetched from the service for the new customer, and empty
            // strings are used when the result lacks the values.
            IHashObject stype = Service.GetSettleBtype(Form.edtBType.Value.ToString());
            Form.edtSettleBType.Value = stype.GetValue<string>("btypeid", "");
            Form.edtSettleBType.Text = stype.GetValue<string>("bfullname", "");
            #endregion

            // The source order's code and vchtype are recorded here. LoadBillDataFromOther reads
            // bsiVchtype for CaseAmount1 and to decide on default batch numbers.
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = obj.GetValue<int>("vchtype");

            // Recording the new customer as the old one means DeleteOrderVchRelation does not
            // treat a customer change caused by loading as a user change.
            oldBTypeId = Form.edtBType.Value.ToString();
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString();
            // Receivable balance and gathering date are refreshed for the new customer and
            // settlement party as of the bill date.
            IHashObject billArApObj = Service.GetBtypeRaRpDateLimit(Form.edtBType.Value.ToString(), Form.edtSettleBType.Value.ToString(),
                                                                        billDateEdit.Text, HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
            Form.lbArAp.Text = billArApObj.GetValue<string>("artotal");
            string gatedate = billArApObj.GetValue<string>("gatheringdate");
            Form.dtpGatheringDate.Text = gatedate;
        }

        //clearAll 是否清空所有订单相关的引用，否则只在客户改变时清除
        private void DeleteOrderVchRelation(bool clearAll)
        {
            // The loop walks backwards so deleting a row does not shift the indices still to be
            // visited. Rows without a product are skipped.
            for (int index = Form.MainGrid.RecordCount - 1; index >= 0; index--)
            {
                IHashObject rowData = Form.MainGrid.GetRowData(index);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                {
                    continue;
                }
                else
                {
                    // OrderOrder > 0 marks a row loaded from an order. With clearAll every such
                    // row is removed. Without it, rows are removed only when the customer differs
                    // from a non-empty oldBTypeId. Example: old B1 and current B2 deletes the row;
                    // an empty old id keeps it.
                    if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.OrderOrder].szDataBaseName) > 0) //订单单据引用
                    {
                        if (clearAll)
                        {
                            Form.MainGrid.DeleteRow(index);
                        }
                        else
                        {
                            //修改客户则清除和订单相关记录
                            if ((Form.edtBType.Value.ToString() != this.oldBTypeId) && !oldBTypeId.Equals(string.Empty))
                            {
                                Form.MainGrid.DeleteRow(index);
                            }
                        }
                    }
                }
            }
        }


        
        #endregion
    }
}
