/*
 * Fills rows of a sales-offer bill grid from products picked in a selector. A product pushed with
 * a filtered serial number, or a scannable non-service product, that already has a matching row
 * only gets its quantity raised by one and its dependent columns recalculated. Any other product
 * is written into the selected row (first record) or the next empty row, priced through
 * GetBillPtypePrice, given free-item values and stored. It then goes through the same
 * quantity-change recalculation. Flags set in the loop decide whether focus moves to a new row or
 * the next editable column.
 */
using System;
using System.Collections.Generic;

using Carpa.Collections;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    public class BillSaleOfferGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Supplies the bill date and customer used for price and free-item lookups, and its
        /// Action, cast to BillForm, evaluates column formulas.
        /// </summary>
        private BillSaleOfferForm form;

        public BillSaleOfferGridSelector(CMXWGrid grid, TBills fbills, BillSaleOfferForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// 设置商品
        /// </summary>
        /// <param name="records">需要设置的商品列表</param>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset on every call; only a record pushed under option 151 or scanned under option
            // 129 sets it back to true.
            needFocusNextRow = false;

            // The first new record overwrites this selected row; later records switch row to the
            // next empty row.
            IHashObject row = grid.SelectedRowData;
            for (int i = 0; i < records.Count; i++)
            {
                Ptype record = (Ptype)records[i];

                // 推单时，自动累加数量
                if (record.IsFitlerSN)
                {
                    // A match index of zero or more means the existing row's quantity is bumped
                    // instead of a row being added.
                    int rowIndex = FindSerialNoSame("ptypeid", record, false);

                    //单据存在要选择的商品
                    if (rowIndex >= 0)
                    {
                        row = grid.FindRowData(rowIndex);
                        // The clone keeps the values before the increment, because
                        // GridQtyColumnChange takes it as the original row data.
                        IHashObject oldrow = row.Clone();

                        row[grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName] = row.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName) + 1;
                        grid.ModifyRowData(rowIndex, row, true);

                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName);
                        double newVal = row.GetValue<double>(column.DataField);
                        // The old value is rebuilt as new minus one, e.g. a quantity of 3 becomes
                        // 4 and the change event reports 4 over 3.
                        double oldVal = newVal - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(row, rowIndex, column, newVal, oldVal);
                        // Derived columns are recalculated from the quantity change first, then
                        // the formula columns keyed to the quantity column.
                        BillCalc.GridQtyColumnChange(column, e, rowIndex, true, oldrow);

                        //计算数量编辑列的公式项
                        (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName, rowIndex);

                        // 设置不需要自动跳转到下一列
                        needFocusNextColumn = false;
                        continue;
                    }
                }

                // 是否可扫描
                bool isCanScan = false;

                // 扫描设置允许扫描，并且非服务类商品，则进行数量累加。
                if (record.isScan && record.CostMode != 3)
                {
                    // Scanned products are matched on both product id and default unit.
                    int rowIndex = FindSameByPtypeAndUnit(record.TypeId, record.DefaultUnitId);

                    //单据存在要选择的商品
                    if (rowIndex >= 0)
                    {
                        row = grid.FindRowData(rowIndex);
                        IHashObject oldrow = row.Clone();

                        row[FBills.BillMainFields[TBillColumnNumField.colsl].szDataBaseName] = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.colsl].szDataBaseName) + 1;
                        grid.ModifyRowData(rowIndex, row, true);

                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.colsl].szDataBaseName);
                        double newVal = row.GetValue<double>(column.DataField);
                        double oldVal = newVal - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(row, rowIndex, column, newVal, oldVal);
                        BillCalc.GridQtyColumnChange(column, e, rowIndex, true, oldrow);

                        //计算数量编辑列的公式项
                        (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName, rowIndex);

                        // 设置不需要自动跳转到下一列
                        needFocusNextColumn = false;
                        continue;
                    }
                    else //用扫描功能增加商品的情况，规格设置允许扫描的情况，直到真正增加商品后cSelectRow返回-1
                    {
                        // With no match but a product already in the selected row, isCanScan is
                        // set. The new product then goes to the next empty row instead of
                        // overwriting the filled one.
                        if (grid.SelectedRowData != null &&
                            grid.SelectedRowData.ContainsKey("ptypeid") &&
                            !String.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                        {
                            isCanScan = true;
                        }
                    }
                }

                int newRow = 0;
                // 如果存在空行，则使用。
                if (i > 0 || isCanScan)
                {
                    newRow = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    row = grid.CMGetRowData(newRow);
                }
                if (row == null)
                    row = new HashObject();

                // Clearing drops all values left in a reused row, so nothing from a previous
                // product survives into the fields set below.
                row.Clear();

                row["ptypeid"] = record.TypeId;
                row["pfullname"] = record.FullName;
                row["pusercode"] = record.UserCode;
                row["type"] = record.Type;
                row["standard"] = record.Standard;
                row["barcode"] = record.Barcode;
                row["parea"] = record.Area;
                row["unit1"] = record.Unit;
                row["unitrate1"] = record.UnitRate1;
                row["unitrate2"] = record.UnitRate2;
                row["pname"] = record.Name;
                row["pnamepy"] = record.NamePy;
                row["comment1"] = record.Comment1;
                row["comment2"] = record.Comment2;
                row["comment3"] = record.Comment3;
                row["comment4"] = record.Comment4;
                row["comment5"] = record.Comment5;
                row["comment6"] = record.Comment6;
                row["comment7"] = record.Comment7;
                row["comment8"] = record.Comment8;
                row["pcostmode"] = record.pCostModeName;
                row["parea"] = record.Area;                                        //商品区域信息                   
                row["psafedaycount"] = record.Safedaycount;
                row["pcomment"] = record.Comment;

                row["punitother"] = record.UnitOther;                              //商品其他单位                               
                row["billunit"] = record.DefaultUnit;                              //开单数量辅单位
                row["unitfz"] = record.UnitFz;
                row["baseunit"] = record.Unit;                                     //基本单位
                row["billunitfz"] = record.Unit2;                                  //开单数量辅单位
                row["billunitfz2"] = record.Unit3;                                 //开单数量辅单位2

                row["pbrandtypename"] = record.BrandName;                          // 商品品牌
                row["unit"] = record.DefaultUnitId;          //计量单位
                row["discount"] = 1;                                          //折扣
                row["serialguid"] = Guid.NewGuid().ToString();
                row["btypeothercode"] = record.BtypeOtherCode;
                row["manageblockno"] = record.ManageBlockNo;
                row["managecustom1"] = record.ManageCustom1;
                row["managecustom2"] = record.ManageCustom2;
                row["managecustom3"] = record.ManageCustom3;
                row["managecustom4"] = record.ManageCustom4;
                // Batch number and production date start empty, so the price and free-item lookups
                // below receive "" for them.
                row["blockno"] = "";                                          //批号
                row["prodate"] = "";                                          //产期

                #region 辅助属性
                // Each auxiliary attribute is copied only when its manage flag equals 1; otherwise
                // the key is absent and the lookups below read their "" default.
                if (record.ManageCustom1 == 1)
                {
                    row["ftypeid"] = record.ftypeid;
                    row["ct1fullname"] = record.CustomName1;
                }
                if (record.ManageCustom2 == 1)
                {
                    row["stypeid"] = record.stypeid;
                    row["ct2fullname"] = record.CustomName2;
                }
                if (record.ManageCustom3 == 1)
                    row["c3typeid"] = record.CustomName3;
                if (record.ManageCustom4 == 1)
                    row["c4typeid"] = record.CustomName4;
                #endregion 辅助属性

                #region 税率
                if (FBills.BillMainFields[TBillColumnNumField.coltaxrate].szDataBaseName != "")
                    row[FBills.BillMainFields[TBillColumnNumField.coltaxrate].szDataBaseName] = record.TaxRate;
                else
                    // 没有税率列的单据
                    row[FBills.BillMainFields[TBillColumnNumField.coltaxrate].szDataBaseName] = 0;

                #endregion 税率

                // A pushed serial-number record also gets that serial number added to the row. Any
                // quantity other than 1 comes only from manual input in the selector.
                double qty = 0;
                if (record.IsFitlerSN)                      //推单且自动过滤序列号的情况
                {
                    qty = 1;
                    AddOneSerialNo(row, record.FitlerSN, record.FitlerSNComment);
                }
                else if (record.isScan && record.CostMode != 3)                    //可扫描情况
                    qty = 1;
                else                                        //手工输入或其他情况
                    qty = record.InputQty;

                row[grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName] = qty;                  //数量
                row[grid.CMVchNumbers[TBillColumnNumField.colprice].szDataBaseName] = record.PrePrice4;                  //单价


                #region 折扣、税率、单价的获取规则
                // The price query is built from the row as filled so far plus the chosen quantity.
                // The discount, tax rate and price it returns then overwrite those row columns.
                // The discount starts at 1, and the unit defaults to 1 when absent.
                TBillPtypePriceParam argu = new TBillPtypePriceParam();
                argu.VchType = FBills.vchtype;
                argu.ProcName = FBills.BillPtypePriceProcName;
                argu.BillDate = form.edtBillDate.Text;
                argu.KtypeId = row.GetValue<String>("ktypeid", "");
                argu.PtypeId = record.TypeId;
                argu.Custom1 = row.GetValue<String>("ftypeid", "");
                argu.Custom2 = row.GetValue<String>("stypeid", "");
                argu.Custom3 = row.GetValue<String>("c3typeid", "");
                argu.Custom4 = row.GetValue<String>("c4typeid", "");
                argu.BlockNo = row.GetValue<String>("blockno", "");
                argu.ProDate = row.GetValue<String>("prodate", "");
                argu.Discount = 1;
                argu.TaxRate = row.GetValue<double>("tax", 0);
                argu.Qty = qty;
                argu.BillUnit = row.GetValue<int>("unit", 1);
                TBillPtypePriceInfo info = GetBillPtypePrice(FBills, argu);

                row[grid.CMVchNumbers[TBillColumnNumField.coldiscount].szDataBaseName] = info.Discount;  //折扣
                row[grid.CMVchNumbers[TBillColumnNumField.coltaxrate].szDataBaseName] = info.TaxRate;         //税率
                row[grid.CMVchNumbers[TBillColumnNumField.colhctaxprice].szDataBaseName] = info.Price;          //单价
                #endregion

                // 如果没有单品的自由项配置方案，则根据单据上的自由项配置方案进行取值，例如采购订单
                TBillFreeDomParam bill = new TBillFreeDomParam();
                bill.VchType = FBills.vchtype;
                bill.ProcNames = FBills.BillFreeDomProcNames;
                bill.BillDate = form.edtBillDate.Text;
                bill.BtypeId = form.edtBType.Value.ToString();
                bill.KtypeId = row.GetValue<String>("ktypeid", "");
                bill.PtypeId = record.TypeId;
                bill.Custom1 = row.GetValue<String>("ftypeid", "");
                bill.Custom2 = row.GetValue<String>("stypeid", "");
                bill.Custom3 = row.GetValue<String>("c3typeid", "");
                bill.Custom4 = row.GetValue<String>("c4typeid", "");
                bill.BlockNo = row.GetValue<String>("blockno", "");
                bill.ProDate = row.GetValue<String>("prodate", "");
                bill.BillUnit = row.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, row, bill);

                // row is replaced by what FormatRowData returns before it is written to the grid.
                row = FormatRowData(grid, row);

                // The first record without isCanScan is written into the selected row, all others
                // into newRow.
                if (i == 0 && !isCanScan)
                    grid.ModifySelRowDataAndAppendRow(row);
                else
                    grid.ModifyRowDataAndAppendRow(newRow, row);

                #region 自动计算汇总列
                IHashObject oldRow = row.Clone();
                Column cl = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.colsl].szDataBaseName);
                int modifyRow = newRow;
                if (i == 0 && !isCanScan)
                    modifyRow = grid.SelectedRowIndex;
                // The change is reported with old value 0, so the whole quantity counts as newly
                // entered; e.g. a typed quantity of 5 is passed as a change from 0 to 5.
                ColumnChangeEventArgs arg = new ColumnChangeEventArgs(row, modifyRow, cl, row.GetValue<double>(cl.DataField), 0);
                // 由于包含在用户的编辑流程中，原始数据必须传进去;
                BillCalc.GridQtyColumnChange(cl, arg, modifyRow, true, oldRow);

                //计算数量编辑列的公式项
                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName, modifyRow);
                //计算单据体中的辅助属性列
                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.colsl].szDataBaseName, modifyRow, true);
                #endregion 自动计算汇总列

                #region 需要焦点跳转到新添加行首列
                // 过滤串号引起的推单、扫描枪扫描商品需要跳到下一新增行的第一个数量列
                if ((record.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) ||
                     (record.isScan && GlobalStaticParams.CheckSysCon(129)))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
                #endregion 需要焦点跳转到新添加行首列
            }

            // 增加空白跳转到第一列
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();

            // 刷新序列号商品的表格
            RefreshSerialNoGrid(grid);

            // 自动跳转到下一列
            if (needFocusNextColumn)
            {
                // The next editable column is found from the focused column's field; when none
                // follows, focus stays where it is.
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }
        }
    }
}
