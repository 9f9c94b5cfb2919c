/*
 * Fills sales-order grid rows from a list of chosen products, one product at a time.
 * SetPtypeColumn starts RecursionSetPtype. For each record, that method either adds 1 to the
 * quantity of a matching row or writes the product into a row through SetColumnData. Serial-number
 * products are matched by product id and scanned products by product and unit. It then removes the
 * record and calls itself on the rest. SetColumnData fills the row, writes it to the grid and
 * reruns quantity, price and formula calculations through BillCalc and the form's Action; the
 * inherited flags needFocusNextRow and needFocusNextColumn, set along the way, decide where focus
 * goes once the list is empty.
 */
#region 命名空间引用
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using System.Windows.Controls;
using System.Windows;
using Galbenia.Windows.Controls.Extensions;
#endregion

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    /// <summary>
    /// 销售订单商品选择器
    /// </summary>
    public class BillSaleOrderGridSelector :GridColumnSelector
    {
        /// <summary>
        /// Replaced by the form passed to the constructor. The form supplies header values (bill
        /// date, customer, warehouse) and the Action object used for price-by-quantity and formula
        /// recalculation.
        /// </summary>
        BillSaleOrderForm form = new BillSaleOrderForm();

        /// <summary>
        /// 调出商品选择器
        /// </summary>
        public BillSaleOrderGridSelector(CMXWGrid grid, TBills fbills, BillSaleOrderForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// 设置商品
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
         
            // Reset before each batch. SetColumnData sets it to true for serial or scanned
            // products when system option 151 or 129 is on, so the selection jumps to the next
            // empty row after all records are placed.
            needFocusNextRow = false;
            // The starting count is passed along so each recursive call can tell whether it is
            // handling the first record (list still full) or a later one.
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow)
                ((DataGrid)grid).SelectedRowIndex = grid.GetNextEmptyRow();
            // Called once after the whole batch, whether records were merged into existing rows or
            // written as new ones.
            RefreshSerialNoGrid(grid);    
        }


        /// <summary>
        /// 递归插入商品
        /// </summary>
        private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            // Base case: every record has been consumed. Focus moves to the next editable column
            // after the focused one only if no step cleared needFocusNextColumn. Merging into an
            // existing row or the serial/scan focus rule clears it.
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    Column column=FindNextEditColumn(grid, ((DataGrid)grid).FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                return;
            }
            IHashObject data = new HashObject();        //当前选定行数据
            // Only the first record may land on the row the user had selected; later records get
            // rows found below it.
            if (records.Count == recordCount)
                data = ((DataGrid)grid).SelectedRowData;     //网格最先选定行数据
            string ktypeId = "";    //默认仓库Id
            Ptype ptypeInfo = (Ptype)records[0];     //列表中第一个Ptype
            int index = 0;
            IHashObject newData;
            Column qtyColumn;
            double newQty, oldQty;
            ColumnChangeEventArgs e;
            bool next = false;

            // A serial-number product that already has a row is merged: that row's quantity goes
            // up by one instead of adding a new line.
            if (ptypeInfo.IsFitlerSN)      //序列号商品
            {
                index = FindSerialNoSame("ptypeid", ptypeInfo, false);
                if (index >= 0)
                {
                    data = ((DataGrid)grid).FindRowData(index);
                    // Snapshot of the row before the increment, handed to GridQtyColumnChange
                    // together with the changed data.
                    newData = data.Clone();

                    // Example: a row holding qty 2 becomes 3, and the event below is built with
                    // new 3 and old 2, so BillCalc recomputes the row from a change of one unit.
                    data[grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName) + 1;
                    ((DataGrid)grid).ModifyRowData(index, data, true);
                    qtyColumn = ((DataGrid)grid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName);
                    newQty = data.GetValue<double>(qtyColumn.DataField);
                    oldQty = newQty - 1; 
                    e = new ColumnChangeEventArgs(data, index, qtyColumn, newQty, oldQty);
                    BillCalc.GridQtyColumnChange(qtyColumn, e, index, true, newData);
                    // Merged rows leave focus where it is instead of moving to the next column.
                    needFocusNextColumn = false;
                    (form.Action as BillSaleOrderAction).SetPriceByQty(grid, index);
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, index, false);
                    // Drop the handled record (records[0]) and continue with the rest. The
                    // caller's list is emptied as the recursion proceeds, one call level per
                    // record.
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }

            }

            // Scanned products whose CostMode is not 3 are merged by product id plus default unit,
            // so the same product scanned in a different unit gets its own row.
            if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
            {
                index = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                if (index >= 0)
                {

                    data = ((DataGrid)grid).FindRowData(index);
                    newData = data.Clone();

                    data[FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName] = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName) + 1;
                    ((DataGrid)grid).ModifyRowData(index, data, true);
                    qtyColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName);
                    newQty = data.GetValue<double>(qtyColumn.DataField);
                    oldQty = newQty - 1; 
                    e = new ColumnChangeEventArgs(data, index, qtyColumn, newQty, oldQty);
                    BillCalc.GridQtyColumnChange(qtyColumn, e, index, true, newData);
                    needFocusNextColumn = false;
                    (form.Action as BillSaleOrderAction).SetPriceByQty(grid, index);
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, index, false);
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }
                else
                {
                    // No matching row: if the selected row already holds a product, next is set so
                    // the new product goes to an empty row instead of overwriting it, even for the
                    // first record.
                    if (((DataGrid)grid).SelectedRowData != null && ((DataGrid)grid).SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(((DataGrid)grid).SelectedRowData["ptypeid"].ToString()))
                    {
                        next = true;
                    }
                }
            }
            int dataIndex = 0;
            // Later records, or a first record that must not overwrite, use the next row with an
            // empty ptypeid searched from the selected index. Otherwise data is still the selected
            // row's data.
            if (records.Count != recordCount || next)
            {
                dataIndex = grid.GetNextEmptyRow(((DataGrid)grid).SelectedRowIndex, "ptypeid");
                data = grid.CMGetRowData(dataIndex);
            }
            if (data == null)
                data = new HashObject();
            // The warehouse is chosen from the row's current warehouse, the product, the header
            // warehouse and the product's own warehouse. An empty result falls back to the
            // product's warehouse.
            ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(), ptypeInfo.KtypeId);//商品默认仓库
            if (ktypeId.Equals(string.Empty))
                ktypeId = ptypeInfo.KtypeId;
            // detailsign is read before Clear wipes the row, so that flag survives while every
            // other value from the previous contents is dropped.
            int nTag = data.GetValue<int>("detailsign", 0);
            data.Clear();

            // Index 0 tells SetColumnData to write into the selected row; any other value is the
            // target row index. A found dataIndex of 0 is therefore handled like the selected row.
            SetColumnData(data, (records.Count == recordCount && !next) ? 0 : dataIndex, ktypeId, ptypeInfo, nTag);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);
            return;
        }


        /// <summary>
        /// 设置行列数据
        /// </summary>
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo, int nTag)
        {
         
            #region 设置商品数据
            // Warehouse code and name are looked up in the local stock base data by the chosen
            // warehouse id.
            data["ktypeid"] = ktypeId;//仓库编号
            data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
            data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
            // Carries the detailsign saved by the caller; only a value of 0 lets the product price
            // lookup below run.
            data["detailsign"] = nTag;
            data["ptypeid"] = ptypeInfo.TypeId;
            data["pfullname"] = ptypeInfo.FullName;
            data["pusercode"] = ptypeInfo.UserCode;
            data["type"] = ptypeInfo.Type;
            data["standard"] = ptypeInfo.Standard;
            data["barcode"] = ptypeInfo.Barcode;
            data["area"] = ptypeInfo.Area;
            data["unit1"] = ptypeInfo.Unit;
            data["unitrate1"] = ptypeInfo.UnitRate1;
            data["unitrate2"] = ptypeInfo.UnitRate2;
            data["pname"] = ptypeInfo.Name;
            data["pnamepy"] = ptypeInfo.NamePy;
            data["comment1"] = ptypeInfo.Comment1;
            data["comment2"] = ptypeInfo.Comment2;
            data["comment3"] = ptypeInfo.Comment3;
            data["comment4"] = ptypeInfo.Comment4;
            data["comment5"] = ptypeInfo.Comment5;
            data["comment6"] = ptypeInfo.Comment6;
            data["comment7"] = ptypeInfo.Comment7;
            data["comment8"] = ptypeInfo.Comment8;
            data["pcostmode"] = ptypeInfo.pCostModeName;
            data["parea"] = ptypeInfo.Area;
            data["psafedaycount"] = ptypeInfo.Safedaycount;
            data["pcomment"] = ptypeInfo.Comment;
            data["punitother"] = ptypeInfo.UnitOther;
            data["billunit"] = ptypeInfo.DefaultUnit;
            data["unitfz"] = ptypeInfo.UnitFz;
            data["baseunit"] = ptypeInfo.Unit;
            data["billunitfz"] = ptypeInfo.Unit2;
            data["billunitfz2"] = ptypeInfo.Unit3;
            data["pbrandtypename"] = ptypeInfo.BrandName;
            data["unit"] = ptypeInfo.DefaultUnitId;   
            data["discount"] = 1;
            // Each new row gets a fresh GUID, so two rows of the same product still differ by this
            // key.
            data["serialguid"] = Guid.NewGuid().ToString();
            data["btypeothercode"] = ptypeInfo.BtypeOtherCode;
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            // Batch number and production date, and each custom field, are copied only when the
            // product manages them (flag equals 1).
            if (ptypeInfo.ManageBlockNo == 1)
            {
                data["blockno"] = ptypeInfo.BlockNo;
                data["prodate"] = ptypeInfo.ProDate;
            }
            if (ptypeInfo.ManageCustom1 == 1)
            {
                data["ftypeid"] = ptypeInfo.ftypeid;
                data["ct1fullname"] = ptypeInfo.CustomName1;
            }
            if (ptypeInfo.ManageCustom2 == 1)
            {
                data["stypeid"] = ptypeInfo.stypeid;
                data["ct2fullname"] = ptypeInfo.CustomName2;
            }
            if (ptypeInfo.ManageCustom3 == 1)
                data["c3typeid"] = ptypeInfo.CustomName3;
            if (ptypeInfo.ManageCustom4 == 1)
                data["c4typeid"] = ptypeInfo.CustomName4;
            // Fixed display texts for the BOM and check columns.
            data[FBills.BillMainFields[TBillColumnNumField.ShowBom].szDataBaseName] = "标准BOM";
            data[FBills.BillMainFields[TBillColumnNumField.fCheck].szDataBaseName] = "已设置";
            if (FBills.BillMainFields[TBillColumnNumField.fTax].szDataBaseName != "")
                data[FBills.BillMainFields[TBillColumnNumField.fTax].szDataBaseName] = ptypeInfo.TaxRate;
            else
                data[FBills.BillMainFields[TBillColumnNumField.fTax].szDataBaseName] = 0;
            double qty = 0;
            // Quantity rules: serial-number products start at 1 and get their serial number added
            // to the row, scanned products with CostMode not 3 also start at 1, and anything else
            // uses InputQty from the selector.
            if (ptypeInfo.IsFitlerSN)
            {
                qty = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);

            }else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                qty = 1;
            else
                qty = ptypeInfo.InputQty;
                
            data[grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName] = qty;
            data[grid.CMVchNumbers[TBillColumnNumField.fPrice4].szDataBaseName] = ptypeInfo.PrePrice4;
            #endregion

            #region 获取折扣、税率、单价
            // The free-domain lookup is keyed by bill type, date, customer, warehouse, product,
            // custom fields, batch, production date and unit (default 1). GetGridFreeDomValue
            // receives the row data together with this key.
            TBillFreeDomParam param = new TBillFreeDomParam();
            param.VchType = FBills.vchtype;
            param.ProcNames = FBills.BillFreeDomProcNames;
            param.BillDate = form.edtBillDate.Text;
            param.BtypeId = form.edtBType.Value.ToString();
            param.KtypeId = data.GetValue<string>("ktypeid", "");
            param.PtypeId = ptypeInfo.TypeId;
            param.Custom1 = data.GetValue<string>("ftypeid", "");
            param.Custom2 = data.GetValue<string>("stypeid", "");
            param.Custom3 = data.GetValue<string>("c3typeid", "");
            param.Custom4 = data.GetValue<string>("c4typeid", "");
            param.BlockNo = data.GetValue<string>("blockno", "");
            param.ProDate = data.GetValue<string>("prodate", "");
            param.BillUnit = data.GetValue<int>("unit", 1);
            GetGridFreeDomValue(grid, data, param);
            #endregion
            // The formatted row data returned here is what gets written to the grid.
            data = FormatRowData(grid, data);

            // Index 0 writes into the selected row, any other value into that row index; both
            // calls are named to append a row as well.
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);
 
            #region 设置折扣、单价、数量计算
            IHashObject newData = data.Clone();
            Column column = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName);
            // From here on index is a real row index: 0 is replaced by the selected row index.
            index = index == 0 ? ((DataGrid)grid).SelectedRowIndex : index;
            // Old quantity is 0 because the row was just filled, so the calculation treats the
            // whole quantity as new. For example, a scanned product goes from 0 to 1.
            ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, index, column, data.GetValue<double>(column.DataField), 0);
            BillCalc.GridQtyColumnChange(column, e, index, true, newData);
            #endregion

            #region 取商品价格
            // The price lookup runs only for rows whose detailsign is 0.
            if (nTag == 0)
            {
                TBillPtypePriceParam priceParam = new TBillPtypePriceParam();
                priceParam.VchType = FBills.vchtype;
                priceParam.ProcName = FBills.BillPtypePriceProcName;
                priceParam.BillDate = form.edtBillDate.Text;
                priceParam.BtypeId = form.edtBType.Value.ToString();
                priceParam.KtypeId = data.GetValue<string>("ktypeid", "");
                priceParam.PtypeId = ptypeInfo.TypeId;
                priceParam.Custom1 = data.GetValue<string>("ftypeid", "");
                priceParam.Custom2 = data.GetValue<string>("stypeid", "");
                priceParam.Custom3 = data.GetValue<string>("c3typeid", "");
                priceParam.Custom4 = data.GetValue<string>("c4typeid", "");
                priceParam.BlockNo = data.GetValue<string>("blockno", "");
                priceParam.ProDate = data.GetValue<string>("prodate", "");
                priceParam.Discount = 1;
                priceParam.TaxRate = data.GetValue<double>("tax", 0);
                priceParam.Qty = qty;
                priceParam.BillUnit = data.GetValue<int>("unit", 1);
                // Price inputs use discount 1, the row's tax and the quantity set above, so a
                // quantity-based price can apply.
                TBillPtypePriceInfo ptypePriceInfo = GetBillPtypePrice(FBills, priceParam);

                data[grid.CMVchNumbers[TBillColumnNumField.fDiscount].szDataBaseName] = ptypePriceInfo.Discount;
                data[grid.CMVchNumbers[TBillColumnNumField.fTax].szDataBaseName] = ptypePriceInfo.TaxRate;

                // When the price came from quantity or customer pricing and the bill has an fAuto
                // column, that column is set to 1.
                if (ptypePriceInfo.IsFromQtyOrBtype&&!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.fAuto].szDataBaseName))
                    data[grid.CMVchNumbers[TBillColumnNumField.fAuto].szDataBaseName] = 1;

                string columnName;
                // The price goes to the tax-inclusive price column or the plain price column
                // depending on IsTaxPrice, and the matching BillCalc handler recomputes the row.
                if (ptypePriceInfo.IsTaxPrice)
                    columnName = grid.CMVchNumbers[TBillColumnNumField.fTaxPrice].szDataBaseName;
                else
                    columnName = grid.CMVchNumbers[TBillColumnNumField.fPrice].szDataBaseName;

                newData = data.Clone();
                column = ((DataGrid)grid).FindColumn(columnName);
                // Event args are built before the assignment, with the fetched price as new value
                // and the clone's value as old. For a fresh row that might be old 0, new 12.5.
                e = new ColumnChangeEventArgs(data, index, column, ptypePriceInfo.Price, newData.GetValue<double>(columnName));
                data[columnName] = ptypePriceInfo.Price;
                if (ptypePriceInfo.IsTaxPrice)
                    BillCalc.GridTaxPriceColumnChange(column, e, index, true, newData);
                else
                    BillCalc.GridPriceColumnChange(column, e, index, true, newData);
            }
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, index, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, index, true);
            #endregion

            // For serial products with system option 151, or scanned products with option 129,
            // focus goes to the next empty row after the batch instead of the next column.
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))//序列号商品或扫描条码商品
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }
    }
}
