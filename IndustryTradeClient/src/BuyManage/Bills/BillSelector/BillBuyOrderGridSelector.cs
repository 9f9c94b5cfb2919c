/*
 * Column selector for the purchase-order grid that turns chosen product records into grid rows.
 * For each record it first tries to merge into an existing row: a serial-number-filtered product
 * matching a row, or a scanned product (cost mode not 3) matching on product and default unit,
 * only adds 1 to that row's quantity and recalculates it. Otherwise it picks a target row,
 * rebuilds the row from the product, fetches price and custom-column values, writes it and reruns
 * amount and formula calculation. The needFocusNextRow and needFocusNextColumn flags set along the
 * way decide where the cursor goes once all records are handled.
 */
using System;
using System.Collections.Generic;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;

using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.BuyManage.Bills.BillSelector {
    //表格的列选择器
    public class BillBuyOrderGridSelector : GridColumnSelector {
        /// <summary>
        /// Supplies the bill action, warehouse, supplier and bill-date editors read while filling
        /// rows; the constructor replaces this default instance.
        /// </summary>
        private BillBuyOrderForm form = new BillBuyOrderForm();

        public BillBuyOrderGridSelector(CMXWGrid grid, TBills fbills, BillBuyOrderForm form)
            : base(grid, fbills) {
            this.form = form;
        }

        /// <summary>
        /// 设置商品列方法
        /// </summary>
        /// <param name="records"></param>
        protected override void SetPtypeColumn(List<BaseInfo> records) {
            // Only the row flag is reset here; needFocusNextColumn keeps its value on entry and
            // can only be cleared inside the loop.
            needFocusNextRow = false;
           
            // For the first record without auto-append, this selected row is the target that gets
            // cleared and refilled.
            IHashObject rowData = ((DataGrid)grid).SelectedRowData;
            string ktypeId = "";            

            for (int i = 0; i < records.Count; i++) {
                Ptype ptype = (Ptype)records[i];

                if (ptype.IsFitlerSN) {
                    // A non-negative index means a row already holds this product for the serial
                    // lookup, so the record is merged instead of added.
                    int rowIndex = FindSerialNoSame("ptypeid", ptype, false);

                    if (rowIndex >= 0) {
                        rowData = ((DataGrid)grid).FindRowData(rowIndex);
                        // The copy is taken before the quantity changes so the recalculation gets
                        // the pre-edit row.
                        IHashObject oldRowData = rowData.Clone();

                        //更新数量
                        rowData[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;
                        ((DataGrid)grid).ModifyRowData(rowIndex, rowData, true);

                        //更新金额 备注被修改
                        Column tmpColumn = ((DataGrid)grid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);
                        // Read after the increment, so this is the new quantity; e.g. a row going
                        // from 3 to 4 builds the args with 4 as oldValue and 3 as newValue.
                        double oldValue = rowData.GetValue<double>(tmpColumn.DataField);
                        double newValue = oldValue - 1;
                        ColumnChangeEventArgs args = new ColumnChangeEventArgs(rowData, rowIndex, tmpColumn,
                                                                           oldValue, newValue);
                        BillCalc.GridQtyColumnChange(tmpColumn, args, rowIndex, true, oldRowData);

                        //检测
                        (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, rowIndex, false);

                        //按回车填充下列
                        needFocusNextColumn = false;
                        // A merged record skips building a row and clears next-column focus.
                        continue;
                    }
                }
           
                bool autoAppendRow = false;

                // Scanned products with cost mode 3 are never merged and always get a row of their
                // own.
                if ((ptype.isScan) && (ptype.CostMode != 3)) {
                    // Matches on product id plus default unit, so the same product in another unit
                    // gets a new row.
                    int rowIndex = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);

                    if (rowIndex >= 0) {
                        rowData = ((DataGrid)grid).FindRowData(rowIndex);
                        // Copy taken before the increment, for the same recalculation as the
                        // serial-number branch.
                        IHashObject oldRowData = rowData.Clone();

                        //更新数量
                        rowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName) + 1;
                        ((DataGrid)grid).ModifyRowData(rowIndex, rowData, true);

                        //更新金额 备注被修改
                        Column tmpColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                        // Read after the increment, so quantity 5 to 6 passes 6 as oldValue and 5
                        // as newValue.
                        double oldValue = rowData.GetValue<double>(tmpColumn.DataField);
                        double newValue = oldValue - 1;
                        ColumnChangeEventArgs args = new ColumnChangeEventArgs(rowData, rowIndex, tmpColumn,
                                                                           oldValue, newValue);
                        BillCalc.GridQtyColumnChange(tmpColumn, args, rowIndex, true, oldRowData);

                        //检测
                        (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, rowIndex, false);

                        //按回车填充下列
                        needFocusNextColumn = false;
                        // Skips building a new row for this scanned record.
                        continue;

                    } else {
                        // If the selected row already holds a product, the scanned product goes to
                        // an empty row instead of overwriting it.
                        if ((((DataGrid)grid).SelectedRowData != null) &&
                            (((DataGrid)grid).SelectedRowData.ContainsKey("ptypeid")) &&
                            (!string.IsNullOrEmpty(((DataGrid)grid).SelectedRowData["ptypeid"].ToString())))
                            autoAppendRow = true;
                    }
                }

                //表格获取可用行
                int rowIndex1 = 0;
                // The first record goes into the selected row unless auto-append is set; later
                // records go to the next empty row after the selected index.
                if ((i > 0) || autoAppendRow) {
                    rowIndex1 = grid.GetNextEmptyRow(((DataGrid)grid).SelectedRowIndex, "ptypeid");

                    rowData = grid.CMGetRowData(rowIndex1);
                }

                //实例化行信息
                if (rowData == null) rowData = new HashObject();

                // Warehouse is chosen from the row's current warehouse, the form's warehouse
                // editor and the product's default; if that yields an empty id, the product's own
                // warehouse is used.
                ktypeId = GetAutoDefaultKtype(rowData.GetValue<string>("ktypeid"), ptype.TypeId,
                                              form.edtKType.Value.ToString(), ptype.KtypeId);
                if (ktypeId.Equals(string.Empty)) ktypeId = ptype.KtypeId;

                //取行关联数据
                int detailsign = rowData.GetValue<int>("detailsign", 0);

                // Clearing drops every old value on the target row; detailsign was read just
                // before so it can be put back.
                rowData.Clear();
                rowData["ktypeid"] = ktypeId;
                // Warehouse code and name are looked up in the local "stock" cache by the chosen
                // id.
                rowData["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
                rowData["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
                rowData["detailsign"] = detailsign;
                rowData["ptypeid"] = ptype.TypeId;
                rowData["pfullname"] = ptype.FullName;
                rowData["pusercode"] = ptype.UserCode;
                rowData["type"] = ptype.Type;
                rowData["standard"] = ptype.Standard;
                rowData["barcode"] = ptype.Barcode;
                rowData["parea"] = ptype.Area;
                rowData["unit1"] = ptype.Unit;
                rowData["unitrate1"] = ptype.UnitRate1;
                rowData["unitrate2"] = ptype.UnitRate2;
                rowData["pname"] = ptype.Name;
                rowData["pnamepy"] = ptype.NamePy;
                rowData["comment1"] = ptype.Comment1;
                rowData["comment2"] = ptype.Comment2;
                rowData["comment3"] = ptype.Comment3;
                rowData["comment4"] = ptype.Comment4;
                rowData["comment5"] = ptype.Comment5;
                rowData["comment6"] = ptype.Comment6;
                rowData["comment7"] = ptype.Comment7;
                rowData["comment8"] = ptype.Comment8;
                rowData["pcostmode"] = ptype.pCostModeName;
                rowData["parea"] = ptype.Area;
                rowData["psafedaycount"] = ptype.Safedaycount;
                rowData["pcomment"] = ptype.Comment;
                rowData["punitother"] = ptype.UnitOther;
                rowData["billunit"] = ptype.DefaultUnit;
                rowData["unitfz"] = ptype.UnitFz;
                rowData["baseunit"] = ptype.Unit;
                rowData["billunitfz"] = ptype.Unit2;
                rowData["billunitfz2"] = ptype.Unit3;
                rowData["pbrandtypename"] = ptype.BrandName;
                rowData["unit"] = ptype.DefaultUnitId;
                // New rows start with discount 1; the price lookup below may replace it when
                // detailsign is 0.
                rowData["discount"] = 1;
                // Each new row gets a new GUID; merged rows above keep their existing one.
                rowData["serialguid"] = Guid.NewGuid().ToString();                
                rowData["btypeothercode"] = ptype.BtypeOtherCode;
                rowData["manageblockno"] = ptype.ManageBlockNo;
                rowData["managecustom1"] = ptype.ManageCustom1;
                rowData["managecustom2"] = ptype.ManageCustom2;
                rowData["managecustom3"] = ptype.ManageCustom3;
                rowData["managecustom4"] = ptype.ManageCustom4;
                // Batch number and production date are copied only when the product manages
                // batches (flag 1); the four custom fields follow the same rule.
                if (ptype.ManageBlockNo == 1) {
                    rowData["blockno"] = ptype.BlockNo;
                    rowData["prodate"] = ptype.ProDate;
                }
                if (ptype.ManageCustom1 == 1) {
                    rowData["ftypeid"] = ptype.ftypeid;
                    rowData["ct1fullname"] = ptype.CustomName1;
                }
                if (ptype.ManageCustom2 == 1) {
                    rowData["stypeid"] = ptype.stypeid;
                    rowData["ct2fullname"] = ptype.CustomName2;
                }
                if (ptype.ManageCustom3 == 1) rowData["c3typeid"] = ptype.CustomName3;
                if (ptype.ManageCustom4 == 1) rowData["c4typeid"] = ptype.CustomName4;

                if (FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName != "")
                    rowData[FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName] = ptype.TaxRate;
                else
                    rowData[FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName] = 0;


                // Quantity is 1 for a serial-filtered product or for a scanned product with cost
                // mode other than 3; otherwise the record's input quantity is used.
                double qty = 0;

                if (ptype.IsFitlerSN) {
                    qty = 1;

                    // The scanned serial number and its note are attached to the new row.
                    AddOneSerialNo(rowData, ptype.FitlerSN, ptype.FitlerSNComment);
                } else if ((ptype.isScan) && (ptype.CostMode != 3))
                    qty = 1;
                else
                    qty = ptype.InputQty;
                
                rowData[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = qty;
                // Actual price starts from PrePrice4, before any price lookup.
                rowData[grid.CMVchNumbers[TBillColumnNumField.ActPrice].szDataBaseName] = ptype.PrePrice4;

                // Price, discount and tax rate are fetched only when the row's detailsign is 0;
                // otherwise the values written above stay.
                if (detailsign == 0) {
                    //获取商品价格
                    TBillPtypePriceParam param = new TBillPtypePriceParam();
                    param.VchType = FBills.vchtype;
                    param.ProcName = FBills.BillPtypePriceProcName;
                    param.BillDate = form.edtBillDate.Text;
                    param.BtypeId = form.edtBType.Value.ToString();
                    param.KtypeId = rowData.GetValue<string>("ktypeid", "");
                    param.PtypeId = ptype.TypeId;
                    param.Custom1 = rowData.GetValue<string>("ftypeid", "");
                    param.Custom2 = rowData.GetValue<string>("stypeid", "");
                    param.Custom3 = rowData.GetValue<string>("c3typeid", "");
                    param.Custom4 = rowData.GetValue<string>("c4typeid", "");
                    param.BlockNo = rowData.GetValue<string>("blockno", "");
                    param.ProDate = rowData.GetValue<string>("prodate", "");
                    param.Discount = 1;
                    // The tax rate is read from the "tax" key, with 0 when it is missing.
                    param.TaxRate = rowData.GetValue<double>("tax", 0);
                    param.Qty = qty;
                    param.BillUnit = rowData.GetValue<int>("unit", 1);
                    // The result replaces the discount, tax rate and price written earlier.
                    TBillPtypePriceInfo info = GetBillPtypePrice(FBills, param);

                    rowData[grid.CMVchNumbers[TBillColumnNumField.Discount].szDataBaseName] = info.Discount;
                    rowData[grid.CMVchNumbers[TBillColumnNumField.TaxRate].szDataBaseName] = info.TaxRate;

                    rowData[grid.CMVchNumbers[TBillColumnNumField.Price].szDataBaseName] = info.Price;
                }

                //获取自定义列数据
                TBillFreeDomParam param2 = new TBillFreeDomParam();

                // Custom-column values are fetched for every new row, whatever detailsign holds.
                param2.VchType = FBills.vchtype;
                param2.ProcNames = FBills.BillFreeDomProcNames;
                param2.BillDate = form.edtBillDate.Text;
                param2.BtypeId = form.edtBType.Value.ToString();
                param2.KtypeId = rowData.GetValue<string>("ktypeid", "");
                param2.PtypeId = ptype.TypeId;
                param2.Custom1 = rowData.GetValue<string>("ftypeid", "");
                param2.Custom2 = rowData.GetValue<string>("stypeid", "");
                param2.Custom3 = rowData.GetValue<string>("c3typeid", "");
                param2.Custom4 = rowData.GetValue<string>("c4typeid", "");
                param2.BlockNo = rowData.GetValue<string>("blockno", "");
                param2.ProDate = rowData.GetValue<string>("prodate", "");
                param2.BillUnit = rowData.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, rowData, param2);

                // Later steps use the row returned by FormatRowData.
                rowData = FormatRowData(grid, rowData);

                //更新行关联属性及插入数据
                if ((i == 0) && (!autoAppendRow))
                    grid.ModifySelRowDataAndAppendRow(rowData);
                else
                    grid.ModifyRowDataAndAppendRow(rowIndex1, rowData);

                // Copied after the write, so the old and current rows hold the same values for
                // this recalculation.
                IHashObject oldRowData1 = rowData.Clone();
                Column tmpColumn1 = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                int tmpRowIndex = rowIndex1;
                // A row index of 0 means the first-record case, which wrote the selected row, so
                // the selected index is used instead.
                if (tmpRowIndex == 0) tmpRowIndex = ((DataGrid)grid).SelectedRowIndex;

                // The args carry the current quantity and 0 as the new value.
                ColumnChangeEventArgs args1 = new ColumnChangeEventArgs(rowData, tmpRowIndex, tmpColumn1,
                                                                        rowData.GetValue<double>(tmpColumn1.DataField), 0);
                // The formula pass runs twice after the amount recalculation, first with false and
                // then with true as the last flag.
                BillCalc.GridQtyColumnChange(tmpColumn1, args1, tmpRowIndex, true, oldRowData1);

                //检测
                (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, tmpRowIndex, false);
                //再检测
                (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, tmpRowIndex, true);

                // If system setting 151 is on for a serial-filtered product, or 129 for a scanned
                // one, the cursor moves to the next empty row rather than the next column.
                if ((ptype.IsFitlerSN && (GlobalStaticParams.CheckSysCon(151))) || ((ptype.isScan) && (GlobalStaticParams.CheckSysCon(129)))) {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }

            //处理行光标
            if (needFocusNextRow)
                ((DataGrid)grid).SelectedRowIndex = grid.GetNextEmptyRow();

            // The serial-number grid is refreshed once, after all records are handled.
            RefreshSerialNoGrid(grid);

            if (needFocusNextColumn) {
                // Finds the next editable column after the focused one; when there is none, focus
                // stays where it is.
                Column tmpColumn = FindNextEditColumn(grid, ((DataGrid)grid).FocusedColumn.DataField);
                if (tmpColumn != null) tmpColumn.Focus();
            }
        }
    }
}
