/*
 * Turns product records chosen for a sales bill into grid rows and keeps each row's quantity,
 * price and totals in step. SetPtypeColumn hands the whole list to RecursionSetPtype, which takes
 * one record per call, removes it from the list and recurses until the list is empty. A record
 * with a filter serial number, or a scanned record whose cost mode is not 3, first tries to add 1
 * to the quantity of a matching row. Otherwise SetColumnData fills a row and runs the quantity,
 * price and formula recalculations. The needFocusNextRow and needFocusNextColumn flags, set along
 * the way, decide where focus lands afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    public class BillSaleGridSelector : CommonClient.Bills.BillSelector.GridColumnSelector
    {
        /// <summary>
        /// The constructor replaces this with the bill form passed in, whose header fields (bill
        /// date, customer, warehouse) and Action object supply the price, block number and formula
        /// calls below.
        /// </summary>
        private BillSaleForm form = new BillSaleForm();
        public BillSaleGridSelector(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, ClientCommonLibrary.Bills.Common.TBills fbills, BillSaleForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// Fills the grid from the chosen products, then moves focus and refreshes the
        /// serial-number grid; the caller's list is empty afterwards because each record is removed
        /// as it is handled.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset first so that only a product handled in this call can ask for the jump to the
            // next empty row.
            needFocusNextRow = false;
            // The starting count is passed along so that each recursive call can tell whether it
            // is handling the first record (list count equal to that count).
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow)//如果需要光标跳到下一行
                (grid as DataGrid).SelectedRowIndex = grid.GetNextEmptyRow();
            // Runs last so the serial-number grid sees every row and serial number added above.
            base.RefreshSerialNoGrid(grid);
        }

        /// <summary>
        /// Handles records[0], removes it and recurses, so the recursion depth equals the number of
        /// records; the empty list is the base case that moves focus.
        /// </summary>
        private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            if (records.Count == 0)
            {
                // Only reached when no merge or auto-jump cleared the flag, so a plain pick moves
                // the cursor to the next editable column after the focused one.
                if (needFocusNextColumn)
                {
                    Column col = FindNextEditColumn(grid, (grid as DataGrid).FocusedColumn.DataField);
                    // No later editable column means focus stays where it is.
                    if (col != null)
                        col.Focus();
                }
            }
            else
            {
                // Only the first record may reuse the selected row's data; later records start
                // from an empty object and get a row further down.
                IHashObject data = new HashObject();
                if (records.Count == recordCount)
                    data = (grid as DataGrid).SelectedRowData;
                string default_ktypeId = "";
                Ptype ptypeInfo = (Ptype)records[0];
                if (ptypeInfo.IsFitlerSN)//如果商品有过滤码
                {
                    // Looks for an existing row of the same product to merge this serial number
                    // into; a negative index means none, and the record falls through to the
                    // normal add path.
                    int nIndex = FindSerialNoSame("ptypeid", ptypeInfo, false);
                    if (nIndex >= 0)
                    {
                        // The merge target row replaces whatever data was picked for the first
                        // record.
                        data = (grid as DataGrid).FindRowData(nIndex);
                        //找到过滤吗的行，判断是否已经已经有相同的串号
                        if (!FindSameSerialNo(grid, data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.cmvSerialNoID].szDataBaseName), ptypeInfo.FitlerSN))
                        {
                            // The clone keeps the quantity before the increment, so the
                            // recalculation can compare old and new row values.
                            IHashObject old_data = data.Clone();
                            // Adds one unit per serial number, e.g. a row holding 2 becomes 3.
                            data[grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName) + 1;
                            (grid as DataGrid).ModifyRowData(nIndex, data, true);
                            Column qtyCol = (grid as DataGrid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName);
                            double dblNewValue = data.GetValue<double>(qtyCol.DataField);
                            // Rebuilds the previous value from the new one: 3 gives an old value
                            // of 2, matching the single-unit step.
                            double dblOldValue = dblNewValue - 1;
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, nIndex, qtyCol, dblNewValue, dblOldValue);
                            // Recomputes the amounts that depend on quantity before the
                            // price-by-quantity, block number and formula steps, which read the
                            // updated row.
                            BillCalc.GridQtyColumnChange(qtyCol, e, nIndex, true, old_data);

                            (form.Action as BillSaleAction).SetPriceByQty(grid, nIndex);
                            (form.Action as BillSaleAction).AutoSetBlockNo(grid, nIndex, false);
                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName, nIndex, false);

                            // Reached only when the serial number is not already in that row, so a
                            // repeated serial leaves the row unchanged but still uses up the
                            // record.
                            AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                        }
                        // A merged record adds no row, so focus is not moved to the next column.
                        needFocusNextColumn = false;
                        records.Remove(ptypeInfo);
                        RecursionSetPtype(records, recordCount);
                        return;
                    }
                }

                bool bIsFromSelectRow = false;//是否来源于选中行
                // A scanned product with a cost mode other than 3 adds to an existing row with the
                // same product and unit instead of starting a new one.
                if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)//扫描
                {
                    // The match needs both the product ID and the default unit ID, so the same
                    // product in another unit gets its own row.
                    int nIndex = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                    if (nIndex >= 0)
                    {
                        data = (grid as DataGrid).FindRowData(nIndex);
                        IHashObject old_data = data.Clone();
                        data[FBills.BillMainFields[TBillColumnNumField.cmvQty].szDataBaseName] = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cmvQty].szDataBaseName) + 1;
                        (grid as DataGrid).ModifyRowData(nIndex, data, true);
                        Column qtyCol = (grid as DataGrid).FindColumn(FBills.BillMainFields[TBillColumnNumField.cmvQty].szDataBaseName);
                        double dblNewValue = data.GetValue<double>(qtyCol.DataField);
                        double dblOldValue = dblNewValue - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, nIndex, qtyCol, dblNewValue, dblOldValue);
                        BillCalc.GridQtyColumnChange(qtyCol, e, nIndex, true, old_data);
                        // The merge updates the row in place, so the final focus move to the next
                        // column is cancelled.
                        needFocusNextColumn = false;
                        (form.Action as BillSaleAction).SetPriceByQty(grid, nIndex);
                        (form.Action as BillSaleAction).AutoSetBlockNo(grid, nIndex, false);
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName, nIndex, false);

                        // Removing before recursing shrinks the list, so the next call sees a
                        // count below the starting count and takes the next empty row.
                        records.Remove(ptypeInfo);
                        RecursionSetPtype(records, recordCount);
                        return;
                    }
                    else if ((grid as DataGrid).SelectedRowData != null &&
                            (grid as DataGrid).SelectedRowData.ContainsKey("ptypeid") &&
                            !string.IsNullOrEmpty((grid as DataGrid).SelectedRowData["ptypeid"].ToString()))
                        bIsFromSelectRow = true;
                }

                // 0 here means "write into the selected row"; any other value is a row index for
                // SetColumnData.
                int nRow = 0;
                // Every record after the first, and a scanned product whose selected row already
                // holds a product, goes to the next empty row found from the selected index, so
                // the existing line is not overwritten.
                if (records.Count != recordCount || bIsFromSelectRow)
                {
                    nRow = grid.GetNextEmptyRow((grid as DataGrid).SelectedRowIndex, "ptypeid");
                    data = grid.CMGetRowData(nRow);
                }
                if (data == null)
                    data = new HashObject();

                // The row's own warehouse, the bill header's warehouse and the product's default
                // warehouse are all handed to GetAutoDefaultKtype to choose one.
                default_ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(), ptypeInfo.KtypeId);
                // An empty result falls back to the product's own warehouse.
                if (default_ktypeId.Equals(string.Empty))
                    default_ktypeId = ptypeInfo.KtypeId;

                // The detail sign is read before Clear wipes the row data, so it carries over into
                // the rebuilt row; 0 is used when the row has none.
                int nDetailTag = data.GetValue<int>("detailsign", 0);
                data.Clear();
                // This condition equals the one above, so nRow is passed exactly when data came
                // from the next empty row; otherwise 0 selects the current row.
                SetColumnData(data, !(records.Count == recordCount && !bIsFromSelectRow) ? nRow : 0, default_ktypeId, ptypeInfo, nDetailTag);
                records.Remove(ptypeInfo);
                RecursionSetPtype(records, recordCount);
            }
        }

        /// <summary>
        /// Builds a complete row for one product, writes it into the grid, then runs the quantity
        /// recalculation and, when nTag is 0, the price lookup and the formula updates. It may also
        /// ask for a jump to the next row.
        /// </summary>
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo, int nTag)
        {

            //仓库
            data["ktypeid"] = ktypeId;
            //仓库编码
            data["kusercode"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
            //仓库全称
            data["kfullname"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);

            // Kept from the row being replaced; later only a value of 0 triggers the automatic
            // price lookup.
            data["detailsign"] = nTag;

            //商品编号
            data["ptypeid"] = ptypeInfo.TypeId;
            //商品全称
            data["pfullname"] = ptypeInfo.FullName;
            //商品编码
            data["pusercode"] = ptypeInfo.UserCode;
            //商品型号
            data["type"] = ptypeInfo.Type;
            //规格
            data["standard"] = ptypeInfo.Standard;
            //条码
            data["barcode"] = ptypeInfo.Barcode;
            //产地
            data["area"] = ptypeInfo.Area;
            //零售单位
            data["unit1"] = ptypeInfo.Unit;
            //乘数
            data["unitrate1"] = ptypeInfo.UnitRate1;
            //除数
            data["unitrate2"] = ptypeInfo.UnitRate2;
            //商品简称
            data["pname"] = ptypeInfo.Name;
            //简称快捷方式
            data["pnamepy"] = ptypeInfo.NamePy;
            //备注1
            data["comment1"] = ptypeInfo.Comment1;
            //备注2
            data["comment2"] = ptypeInfo.Comment2;
            //备注3
            data["comment3"] = ptypeInfo.Comment3;
            //备注4
            data["comment4"] = ptypeInfo.Comment4;
            //备注5
            data["comment5"] = ptypeInfo.Comment5;
            //备注6
            data["comment6"] = ptypeInfo.Comment6;
            //备注7
            data["comment7"] = ptypeInfo.Comment7;
            //备注8
            data["comment8"] = ptypeInfo.Comment8;
            //成本算法
            data["pcostmode"] = ptypeInfo.pCostModeName;

            //商品产地
            data["parea"] = ptypeInfo.Area;
            //保质期
            data["psafedaycount"] = ptypeInfo.Safedaycount;
            //商品备注
            data["pcomment"] = ptypeInfo.Comment;
            //其他计量单位
            data["punitother"] = ptypeInfo.UnitOther;
            //开单单位
            data["billunit"] = ptypeInfo.DefaultUnit;
            //辅助单位1
            data["unitfz"] = ptypeInfo.UnitFz;
            //基本单位
            data["baseunit"] = ptypeInfo.Unit;
            //辅助单位2
            data["billunitfz"] = ptypeInfo.Unit2;
            //辅助单位3
            data["billunitfz2"] = ptypeInfo.Unit3;
            //品牌
            data["pbrandtypename"] = ptypeInfo.BrandName;
            //开单单位标志
            data["unit"] = ptypeInfo.DefaultUnitId;
            //折扣
            data["discount"] = 1;
           //产生序列guid
            data["serialguid"] = Guid.NewGuid().ToString();
            //供应商编号
            data["btypeothercode"] = ptypeInfo.BtypeOtherCode;
            //批号管理
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            // The four custom management flags are copied as-is; only a flag equal to 1 also fills
            // the matching custom fields below.
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            //序列号管理
            data["manageserialno"] = ptypeInfo.ManageSerialNo;
            // Block number and production date are copied only for products under block-number
            // management.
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

            //设置商品资料自定义税
            if (FBills.BillMainFields[TBillColumnNumField.cmvTax].szDataBaseName != "")
                data[FBills.BillMainFields[TBillColumnNumField.cmvTax].szDataBaseName] = ptypeInfo.TaxRate;
            else
                data[FBills.BillMainFields[TBillColumnNumField.cmvTax].szDataBaseName] = 0;

            // Quantity rule: a filter serial number or a qualifying scan gives 1 unit, anything
            // else takes the quantity the user typed; only the serial case also adds the serial
            // number to the row.
            double new_value = 0;
            if (ptypeInfo.IsFitlerSN)
            {
                new_value = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                new_value = 1;
            else new_value = ptypeInfo.InputQty;

            data[grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName] = new_value;
            // Fills the deduction column from the product's fourth preset price.
            data[grid.CMVchNumbers[TBillColumnNumField.cmvDeductConvert].szDataBaseName] = ptypeInfo.PrePrice4;

            // The header's bill date and customer plus the row's warehouse, custom fields, block
            // number and date (empty when missing) feed GetGridFreeDomValue; the bill unit
            // defaults to 1.
            TBillFreeDomParam freeDomValueParam = new TBillFreeDomParam();
            freeDomValueParam.VchType = FBills.vchtype;
            freeDomValueParam.ProcNames = FBills.BillFreeDomProcNames;
            freeDomValueParam.BillDate = form.edtBillDate.Text;
            freeDomValueParam.BtypeId = form.edtBType.Value.ToString();
            freeDomValueParam.KtypeId = data.GetValue<string>("ktypeid", "");
            freeDomValueParam.PtypeId = ptypeInfo.TypeId;
            freeDomValueParam.Custom1 = data.GetValue<string>("ftypeid", "");
            freeDomValueParam.Custom2 = data.GetValue<string>("stypeid", "");
            freeDomValueParam.Custom3 = data.GetValue<string>("c3typeid", "");
            freeDomValueParam.Custom4 = data.GetValue<string>("c4typeid", "");
            freeDomValueParam.BlockNo = data.GetValue<string>("blockno", "");
            freeDomValueParam.ProDate = data.GetValue<string>("prodate", "");
            freeDomValueParam.BillUnit = data.GetValue<int>("unit", 1);//开单单位
            GetGridFreeDomValue(grid, data, freeDomValueParam);

            //格式化grid数据
            data = base.FormatRowData(grid, data);

            // Index 0 overwrites the selected row; any other index overwrites that row. Both calls
            // append a row.
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);

            // Cloned after the row is written, so this snapshot is the base for the quantity
            // recalculation.
            IHashObject old_data = data.Clone();
            Column col = (grid as DataGrid).FindColumn(FBills.BillMainFields[TBillColumnNumField.cmvQty].szDataBaseName);
            // Turns the 0 sentinel into the selected row's real index, since the recalculations
            // need an actual row number.
            int nRowIndex = index;
            if (nRowIndex == 0)
                nRowIndex = (grid as DataGrid).SelectedRowIndex;
            // The old value is 0 because the row is new, so the whole quantity counts as a change.
            ColumnChangeEventArgs e_1 = new ColumnChangeEventArgs(data, nRowIndex, col,
                data.GetValue<double>(col.DataField), 0);
            BillCalc.GridQtyColumnChange(col, e_1, nRowIndex, true, old_data);
            (form.Action as BillSaleAction).AutoSetBlockNo(grid, nRowIndex, false);

            // Only rows whose detail sign is 0 get a price from the lookup; other rows keep the
            // prices they were given.
            if (nTag == 0)
            {
                //结算单价货币及含税 取货类别/品牌
                TBillPtypePriceParam param = new TBillPtypePriceParam();
                param.VchType = FBills.vchtype;
                param.ProcName = FBills.BillPtypePriceProcName;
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
                // Asks for the price at full discount (1), the row's tax rate and the quantity
                // chosen above, in the row's bill unit.
                param.Discount = 1;
                param.TaxRate = data.GetValue<double>("tax", 0);
                param.Qty = new_value;
                param.BillUnit = data.GetValue<int>("unit", 1);
                TBillPtypePriceInfo priceInfo = GetBillPtypePrice(FBills, param);

                // The lookup result overrides the discount and tax written earlier.
                data[grid.CMVchNumbers[TBillColumnNumField.cmvDiscount].szDataBaseName] = priceInfo.Discount;
                data[grid.CMVchNumbers[TBillColumnNumField.cmvTax].szDataBaseName] = priceInfo.TaxRate;
                // Sets the convert-by-customer column to 1 when the price came from quantity or
                // customer pricing and the grid has that column.
                if (priceInfo.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.cmvConvertBtype].szDataBaseName))
                    data[grid.CMVchNumbers[TBillColumnNumField.cmvConvertBtype].szDataBaseName] = 1;

                // The price is written to the tax-inclusive price column when the lookup says it
                // is a tax price, otherwise to the plain price column.
                string szPriceCaption;//单价/含税单价
                if (priceInfo.IsTaxPrice)
                    szPriceCaption = grid.CMVchNumbers[TBillColumnNumField.cmvTaxPrice].szDataBaseName;
                else szPriceCaption = grid.CMVchNumbers[TBillColumnNumField.cmvPrice].szDataBaseName;
                // The event is built before the new price is written, so its old value is the
                // price previously in that column.
                old_data = data.Clone();
                col = (grid as DataGrid).FindColumn(szPriceCaption);
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, nRowIndex, col,
                    priceInfo.Price, old_data.GetValue<double>(szPriceCaption));
                data[szPriceCaption] = priceInfo.Price;

                //定价及单价货币并更新相应单价的金额
                if (priceInfo.IsTaxPrice)
                    BillCalc.GridTaxPriceColumnChange(col, e, nRowIndex, true, old_data);
                else
                    BillCalc.GridPriceColumnChange(col, e, nRowIndex, true, old_data);
            }
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName, nRowIndex, false);

            //重新计算表格合计，更新主表合计
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.cmvQty].szDataBaseName, nRowIndex, true);
            //如果商品是过滤码 或 扫描的，则自动跳到下一行
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) ||
                 (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))
            {
                // After a filter-serial or scanned product, with the matching system setting (151
                // or 129) on, focus jumps to the next empty row instead of the next column.
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }

    }
}
