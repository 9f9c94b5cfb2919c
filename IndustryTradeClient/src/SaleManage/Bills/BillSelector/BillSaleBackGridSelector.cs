/*
 * Fills the rows of a sales return bill's grid when the user picks, scans or serial-filters one or
 * more products. SetPtypeColumn hands the picked list to RecursionSetPtype. That method takes the
 * first record, either raises the quantity of a matching row or writes a new row through
 * SetColumnData, removes the record, and calls itself until the list is empty. SetColumnData
 * copies product, warehouse, batch and custom data into the row, asks for free-form values and a
 * price and discount, then runs the bill's quantity, price and formula recalculations. The
 * needFocusNextRow and needFocusNextColumn flags carry focus decisions through the recursion back
 * to SetPtypeColumn.
 */
#region namespace

using System;

using System.Collections.Generic;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;


using System.Windows;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common; using ClientCommonLibrary.Bills.Common; using ClientCommonLibrary.Bills.BillsCalc; using CommonClient.Common; using CommonClient.Bills.BillSelector;
#endregion

namespace IndustryTradeClient.SaleManage.Bills.BillSelector{
	public class BillSaleBackGridSelector : GridColumnSelector {

        /// <summary>
        /// The owning bill form. Its Action supplies repricing and formula recalculation, and its
        /// edtKType, edtBType and edtBillDate values feed the lookups, so it must be the form this
        /// grid belongs to.
        /// </summary>
        BillSaleBackForm form = new BillSaleBackForm();
        public BillSaleBackGridSelector(CMXWGrid grid, TBills fbills, BillSaleBackForm form)
            : base(grid, fbills) {
            this.form = form;
        }
        #region 设置商品列
        /// <summary>
        /// needFocusNextRow is cleared first because only SetColumnData sets it. After every record
        /// is placed, the selection jumps to the next empty row if a serial or scan setting asked
        /// for it, and the serial-number grid is refreshed once for the whole batch.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records) {
            needFocusNextRow = false;
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow) grid.SelectedRowIndex = grid.GetNextEmptyRow();
            RefreshSerialNoGrid(grid);
        }
        /// <summary>
        /// 将数组一个个插入到表格中，当全插入完后控制光标到下一个单元格
        /// </summary>
        /// <param name="records">数组，插入到gird中后会在数组中移去</param>
        /// <param name="recordCount">数组中的总记录数</param>
        private void RecursionSetPtype(List<BaseInfo> records, int recordCount) {
            //当数组已经处理完成
            if (records.Count == 0) {
                // This branch ends the recursion. Focus moves to the next editable column after
                // the current one unless a branch that only raised an existing quantity cleared
                // needFocusNextColumn.
                if (needFocusNextColumn) {
                    Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                return;
            }

            IHashObject data = new HashObject();
            // Only the first record, seen while the list is still at its full count, writes into
            // the selected row; later records go to the next empty row. Example with three picks:
            // the first call sees 3 of 3 and uses the selected row, and the next calls see 2 and
            // then 1 and take rows from GetNextEmptyRow.
            if (records.Count == recordCount) data = grid.SelectedRowData;

            string ktypeId = "";
            Ptype ptypeInfo = (Ptype)records[0];//仓库单据需用到仓库条件

            #region 序列号商品
            // A serial-number product already in the grid never gets a second row. If this serial
            // is new to that row, the quantity rises by one and the serial is added; if the serial
            // is already there, nothing changes.
            if (ptypeInfo.IsFitlerSN) {
                //找表格中是否已添加的序列号商品
                int index = FindSerialNoSame("ptypeid", ptypeInfo, false);
                if (index >= 0) {
                    data = grid.FindRowData(index);
                    //如果序列号已存在，则不增加数量
                    if (!FindSameSerialNo(grid, data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.szNumber].szDataBaseName), ptypeInfo.FitlerSN))
                    { 
                        #region 已有同商品，此第二序列号商品增加数量
                        // oldData is cloned before the increment so the recalculation sees the row
                        // as it was. For example, a quantity of 2 becomes 3, with oldNumber 2.
                        IHashObject oldData = data.Clone();
                        data[grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName) + 1;
                        grid.ModifyRowData(index, data);
                        Column qtyColumn = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName);
                        double number = data.GetValue<double>(qtyColumn.DataField);
                        double oldNumber = number - 1;
                        ColumnChangeEventArgs numberArgs = new ColumnChangeEventArgs(data, index, qtyColumn, number, oldNumber);
                        BillCalc.GridQtyColumnChange(qtyColumn, numberArgs, index, true, oldData);
                        (form.Action as BillSaleBackAction).SetPriceByQty(grid, index);//db代码中调用了sp_SaleUsePrice，涉及数量阶梯价格。再赋值数量后需随即调用，因为@qty需用到
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName, index, false);
                        AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                        #endregion 已有同商品，此第二序列号商品增加数量
                    }

                    // No new row was written, so focus stays put; the record is consumed and the
                    // rest are processed.
                    needFocusNextColumn = false;
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }
            }
            #endregion 序列号商品
            #region 开单界面回车扫描条码，且当前记录已有商品(无条码，否则本单不会存在一条记录两个商品数量的情况)
            bool existPtypeId=false;
            // A scanned product whose cost mode is not 3 adds one unit per scan to an existing row
            // with the same product and default unit. If no such row exists but the selected row
            // already holds a product, existPtypeId sends the new row to the next empty row
            // instead of overwriting the selected one.
            if (ptypeInfo.isScan && ptypeInfo.CostMode != 3) {
                int sameRowIndex = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                if(sameRowIndex>=0)
                {
						data = grid.FindRowData(sameRowIndex);
						IHashObject oldData = data.Clone();
						data[FBills.BillMainFields[TBillColumnNumField.szQty].szDataBaseName] = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.szQty].szDataBaseName) + 1;
						grid.ModifyRowData(sameRowIndex, data);
						Column qtyColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.szQty].szDataBaseName);
						double number = data.GetValue<double>(qtyColumn.DataField);
						double oldNumber = number - 1;
						ColumnChangeEventArgs numberArgs = new ColumnChangeEventArgs(data, sameRowIndex, qtyColumn, number, oldNumber);
						BillCalc.GridQtyColumnChange(qtyColumn, numberArgs, sameRowIndex, true, oldData);

						needFocusNextColumn = false;
						(form.Action as BillSaleBackAction).SetPriceByQty(grid, sameRowIndex);//db代码中调用了sp_SaleUsePrice，涉及数量阶梯价格。再赋值数量后需随即调用，因为@qty需用到
						(form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName, sameRowIndex, false);
						records.Remove(ptypeInfo);
						RecursionSetPtype(records, recordCount);
						return;
                }
					if(grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
					{
						existPtypeId=true;
					}
            }
			#endregion
            int selectedIndex = 0;
            //开单界面回车扫描条码，当前记录已有商品，且为多条插入，则和上者相同一样当前记录+1，多条记录应需要将不同的商品插入下一行
            if(records.Count != recordCount || existPtypeId)
            {
                selectedIndex=grid.GetNextEmptyRow(grid.SelectedRowIndex,"ptypeid");
                data=grid.CMGetRowData(selectedIndex);
            }
            

            // A null row from CMGetRowData becomes an empty row, so the warehouse and detailsign
            // reads below get their defaults.
            if (data == null) data = new HashObject();
            // The row's current warehouse, the product, the form's warehouse and the product's own
            // warehouse all go to GetAutoDefaultKtype.
            ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(), ptypeInfo.KtypeId);
            //获取那出仓库的主选仓库
            if (ktypeId.Equals(string.Empty)) ktypeId = ptypeInfo.KtypeId;

            // detailsign is read before Clear because the row is rebuilt from scratch and this tag
            // must survive. It is passed on as nTag, and is 0 when absent.
            int detailsign = data.GetValue<int>("detailsign", 0);
            //清空原信息
            data.Clear();
            // Index 0 tells SetColumnData to write into the selected row; otherwise the empty row
            // found above is used.
            SetColumnData(data, (records.Count != recordCount || existPtypeId) ? selectedIndex: 0, ktypeId, ptypeInfo, detailsign);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);
        }
        #endregion


        /// <summary>
        /// 设置表格行数据--将基础资料值赋值到列
        /// </summary>
        /// <param name="data">行数据集合</param>
        /// <param name="index">精确位置</param>
        /// <param name="ktypeId">仓库</param>
        /// <param name="ptypeInfo">商品信息</param>
        /// <param name="nTag">表体标记，用于调价单</param>
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo, int nTag) {
            // Product fields are filled first because the free-form and price lookups below read
            // the warehouse, custom, batch and unit values back from this row.
            data["ktypeid"] = ktypeId;
            data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
            data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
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
            //营销管理、销售管理
            data["billunit"] = ptypeInfo.DefaultUnit;
            data["unitfz"] = ptypeInfo.UnitFz;
            data["baseunit"] = ptypeInfo.Unit;
            data["billunitfz"] = ptypeInfo.Unit2;
            data["billunitfz2"] = ptypeInfo.Unit3;
            data["pbrandtypename"] = ptypeInfo.BrandName;
            data["unit"] = ptypeInfo.DefaultUnitId;
            data["discount"] = 1;//默认1
            // Every rebuilt row gets a fresh GUID in serialguid.
            data["serialguid"] = Guid.NewGuid().ToString();
			data["btypeothercode"] = ptypeInfo.BtypeOtherCode;
            //批号属性配置相关字段
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            data["manageserialno"] = ptypeInfo.ManageSerialNo;
            // Batch number and production date, and each custom field, are copied only when the
            // product manages that attribute (flag 1). Otherwise the keys stay unset after Clear,
            // and the lookups below fall back to their empty defaults.
            if (ptypeInfo.ManageBlockNo == 1) {
                data["blockno"] = ptypeInfo.BlockNo;
                data["prodate"] = ptypeInfo.ProDate;
            }
            if (ptypeInfo.ManageCustom1 == 1) {
                data["ftypeid"] = ptypeInfo.ftypeid;
                data["ct1fullname"] = ptypeInfo.CustomName1;
            }
            if (ptypeInfo.ManageCustom2 == 1) {
                data["stypeid"] = ptypeInfo.stypeid;
                data["ct2fullname"] = ptypeInfo.CustomName2;
            }
            if (ptypeInfo.ManageCustom3 == 1) data["c3typeid"] = ptypeInfo.CustomName3;
            if (ptypeInfo.ManageCustom4 == 1) data["c4typeid"] = ptypeInfo.CustomName4;

            //如果采购单与销售单有税率字段则要加上税率。审核单和储位没有这一字段
            if (FBills.BillMainFields[TBillColumnNumField.szTaxRate].szDataBaseName != "")
                data[FBills.BillMainFields[TBillColumnNumField.szTaxRate].szDataBaseName] = ptypeInfo.TaxRate;
            else
                data[FBills.BillMainFields[TBillColumnNumField.szTaxRate].szDataBaseName] = 0;
            // Quantity is 1 for a serial-filtered pick, which also attaches that serial, or for a
            // scan whose cost mode is not 3; in every other case ptypeInfo.InputQty is used.
            double qtyValue = 0;
            if (ptypeInfo.IsFitlerSN) {
                qtyValue = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN,ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3) qtyValue = 1;
            else qtyValue = ptypeInfo.InputQty;
            data[grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName] = qtyValue;
            //自动获取单价
            data[grid.CMVchNumbers[TBillColumnNumField.szPrice3].szDataBaseName] = ptypeInfo.PrePrice4;//销售价

            // Free-form column values come from the bill's procedure names, using the form's date
            // and edtBType value and the row's warehouse, custom, batch and unit values; the unit
            // defaults to 1.
            TBillFreeDomParam freeDomParm = new TBillFreeDomParam();
            freeDomParm.VchType = FBills.vchtype;
            freeDomParm.ProcNames = FBills.BillFreeDomProcNames;
            freeDomParm.BillDate = form.edtBillDate.Text;
            freeDomParm.BtypeId = form.edtBType.Value.ToString();
            freeDomParm.KtypeId = data.GetValue<string>("ktypeid", "");
            freeDomParm.PtypeId = ptypeInfo.TypeId;
            freeDomParm.Custom1 = data.GetValue<string>("ftypeid", "");
            freeDomParm.Custom2 = data.GetValue<string>("stypeid", "");
            freeDomParm.Custom3 = data.GetValue<string>("c3typeid", "");
            freeDomParm.Custom4 = data.GetValue<string>("c4typeid", "");
            freeDomParm.BlockNo = data.GetValue<string>("blockno", "");
            freeDomParm.ProDate = data.GetValue<string>("prodate", "");
            freeDomParm.BillUnit = data.GetValue<int>("unit", 1);
            GetGridFreeDomValue(grid, data, freeDomParm);
            //数据格式化
            data = FormatRowData(grid, data);
			// Index 0 writes over the selected row; any other index writes the row at that index.
			if(index==0)grid.ModifySelRowDataAndAppendRow(data);
            else grid.ModifyRowDataAndAppendRow(index, data);


            #region 计算金额
            IHashObject oldData = data.Clone();
            Column priceColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.szQty].szDataBaseName);
            // After the write, index 0 is replaced by the selected row's real index so the
            // recalculations below address the right row. The quantity recalculation passes 0 as
            // the old value because the row is new.
            if (index == 0) index = grid.SelectedRowIndex;
            ColumnChangeEventArgs priceArgs = new ColumnChangeEventArgs(data,
                index,
                priceColumn,
                data.GetValue<double>(priceColumn.DataField),
                0);
            BillCalc.GridQtyColumnChange(priceColumn, priceArgs, index, true, oldData);
            #endregion 计算金额
            #region 从销售函数得到价格、折扣

            // Price and discount are looked up only when nTag is 0, meaning the row's kept
            // detailsign was 0 or missing. The query sends discount 1.0, the row's tax and the
            // quantity chosen above. Its result sets the discount and tax rate, and sets the
            // IsFromPrice field to 1 when IsFromQtyOrBtype holds and the bill has that field.
            if (nTag == 0)
            {
                TBillPtypePriceParam salePriceParam = new TBillPtypePriceParam();
                salePriceParam.VchType = FBills.vchtype;
                salePriceParam.ProcName = FBills.BillPtypePriceProcName;
                salePriceParam.BillDate = form.edtBillDate.Text;
                salePriceParam.BtypeId = form.edtBType.Value.ToString();
                salePriceParam.KtypeId = data.GetValue<string>("ktypeid", "");
                salePriceParam.PtypeId = ptypeInfo.TypeId;
                salePriceParam.Custom1 = data.GetValue<string>("ftypeid", "");
                salePriceParam.Custom2 = data.GetValue<string>("stypeid", "");
                salePriceParam.Custom3 = data.GetValue<string>("c3typeid", "");
                salePriceParam.Custom4 = data.GetValue<string>("c4typeid", "");
                salePriceParam.BlockNo = data.GetValue<string>("blockno", "");
                salePriceParam.ProDate = data.GetValue<string>("prodate", "");
                salePriceParam.Discount = 1.0;
                salePriceParam.TaxRate = data.GetValue<double>("tax", 0);
                salePriceParam.Qty = qtyValue;
                salePriceParam.BillUnit = data.GetValue<int>("unit", 1);

                TBillPtypePriceInfo priceInfo = GetBillPtypePrice(this.FBills, salePriceParam);

                data[grid.CMVchNumbers[TBillColumnNumField.szDiscount].szDataBaseName] = priceInfo.Discount;
                data[grid.CMVchNumbers[TBillColumnNumField.szTaxRate].szDataBaseName] = priceInfo.TaxRate;
                if (priceInfo.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.szIsFromPrice].szDataBaseName)) {
                    data[grid.CMVchNumbers[TBillColumnNumField.szIsFromPrice].szDataBaseName] = 1;//加此句代码不影响IsModify属性,只是个辅助字段
                }
                // The returned price goes into the tax-inclusive or the tax-exclusive price column
                // according to IsTaxPrice. The matching recalculation runs with oldData cloned
                // just before, so the event args carry the row's previous price.
                string priceName;
                if (priceInfo.IsTaxPrice) {
                    priceName = grid.CMVchNumbers[TBillColumnNumField.szTaxPrice].szDataBaseName;
                }
                else {
                    priceName = grid.CMVchNumbers[TBillColumnNumField.szPrice].szDataBaseName;
                }
                oldData = data.Clone();
                priceColumn = grid.FindColumn(priceName);
                priceArgs = new ColumnChangeEventArgs(data, index, priceColumn, priceInfo.Price, oldData.GetValue<double>(priceName));
                data[priceName] = priceInfo.Price;
                if (priceInfo.IsTaxPrice) {
                    BillCalc.GridTaxPriceColumnChange(priceColumn, priceArgs, index, true, oldData);
                }
                else {
                    BillCalc.GridPriceColumnChange(priceColumn, priceArgs, index, true, oldData);
                }                
            }
            #endregion 从销售函数得到价格
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName, index, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.szQty].szDataBaseName, index, true);
			
			//序列号、扫描，焦点跳转
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }
    }
}
