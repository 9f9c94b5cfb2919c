/*
 * Fills in batch numbers and quantity-based prices on the rows of a bill's main grid.
 * AutoSetBlockNo handles one row and hands the choice to SelectGridBlockNo. AutoSetStockBlockNo
 * walks every row, asks the service for stock batches, and writes the first returned batch through
 * SetBlockNo, which copies stock, custom fields, batch number and production date into the row and
 * reruns grid formulas. SetPriceByQty prices a single row through InternalGetPtypePrice, while
 * DoSetPriceByQty sends all priced rows in one XML request and falls back to InternalGetPtypePrice
 * for rows the reply does not cover. Each price or discount write clones the row, pushes it with
 * ModifyRowData, runs the matching column-change calculation (BillQtyZeroCalc or BillCalc, picked
 * by IsQtyZeroVchtype), marks the bill changed and recalculates formulas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;


using CommonServer.Bills;
using CommonServer.Bills.Proxy;

using CommonClient.Bills.BillSelector;

namespace CommonClient.Bills
{
    /// <summary>
    /// 基础单据窗口（提供单据基础数据但不创建具体业务） 
    /// </summary>
    /// <typeparam name="TForm">单据窗口</typeparam>
    /// <typeparam name="TService">单据服务</typeparam>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>,
        ClientCommonLibrary.Common.BillForm, ClientCommonLibrary.Common.IPrintReportInterceptor,
        ClientCommonLibrary.Common.IPrintReportCheckRight, ISelectorParentForm, ClientCommonLibrary.Common.IBillCheckColumnCanModify,
        ClientCommonLibrary.Common.IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService: BillParentServiceProxy
    {
        /// <summary>
        /// 自动设置批次
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="rowindex"></param>
        /// <param name="isForce">是否强制执行</param>
        public void AutoSetBlockNo(CMXWGrid grid, int rowindex, bool isForce)
        {
            // Only the main grid and the listed vchtype values get automatic batches; any other
            // grid or bill type returns with the row untouched.
            if (!(grid == billMainGrid && FBills.vchtype.In(11, 6, 25, 141, 9, 16))) return;
            // An empty database name means the grid has no batch column mapped, so there is
            // nowhere to write a batch.
            if (string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName)) return;

            var dr = grid.CMGetRowData(rowindex);
            if (dr == null) return;

            // A batch number already on the row is never overwritten.
            if (!string.IsNullOrEmpty(dr.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName)))
                return;

            // Without isForce, system setting 165 must be on; isForce = true skips only this
            // setting check, not the other guards.
            if (!isForce && !GlobalStaticParams.CheckSysCon(165)) return;

            // Rows whose qty0 column holds zero are left without a batch.
            if (dr.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty0].szDataBaseName) == 0) return;

            // If ColumnCanModify refuses the batch cell for this row, the row is left alone.
            if (!ColumnCanModify(grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName), rowindex, dr)) return;

            // The row data is passed on so SelectGridBlockNo works on the values already read and
            // checked above.
            SelectGridBlockNo(grid, rowindex, dr, false, true);
        }

        /// <summary>
        /// 设置出库表流水账批次
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="existsDlyorder">已存在出库单单类型</param>
        public void AutoSetStockBlockNo(CMXWGrid grid, List<int> existsDlyorder = null)
        {
            // Unlike AutoSetBlockNo there is no force flag here, so system setting 165 must be on
            // for any row to be filled.
            if (!GlobalStaticParams.CheckSysCon(165)) return;

            if (string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName)) return;

            // Read once before the loop; when system setting 177 is on, every request sends the
            // bill date as maxprodate, otherwise an empty string.
            var isByProdate = base.Service.GetSysCon(177);
            for (var i = 0; i < grid.RecordCount; i++)
            {
                var dr = grid.CMGetRowData(i);
                if (dr == null) continue;

                // Rows whose intaccid value appears in existsDlyorder are skipped; a null list
                // skips no rows.
                if (existsDlyorder != null && existsDlyorder.IndexOf(dr.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.intaccid].szDataBaseName)) >= 0) continue;

                if (!string.IsNullOrEmpty(dr.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName)))
                    continue;

                if (dr.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty0].szDataBaseName) == 0) continue;

                if (!ColumnCanModify(grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName), i, dr)) continue;

                // The batch comparison below uses the "qty" field, read separately from the qty0
                // column checked above; a zero here also skips the row.
                var srcQty = dr.GetValue<double>("qty", 0);
                if (srcQty == 0) continue;

                var paramData = new HashObject();
                // The request carries mode "S", the row's product, the stock from GetKtype and the
                // row's custom fields; btypeid and pstypeid are sent empty, and realvchtype is
                // sent rather than vchtype.
                paramData["cMode"] = "S";
                paramData["ptypeid"] = dr.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
                paramData["ktypeid"] = GetKtype(grid, dr);
                paramData["btypeid"] = "";
                paramData["custom1"] = dr.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName);
                paramData["custom2"] = dr.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName);
                paramData["custom3"] = dr.GetValue<string>("c3typeid", "");
                paramData["custom4"] = dr.GetValue<string>("c4typeid", "");
                paramData["maxprodate"] = isByProdate ? billDateEdit.Text : string.Empty;
                paramData["pstypeid"] = "";
                paramData["vchtype"] = FBills.realvchtype;
                paramData["billdate"] = billDateEdit.Text;
                // A null or empty reply leaves the row without a batch.
                var data = base.Service.GetStockBlockNo(paramData);
                if (data == null) continue;
                if (data.Count == 0) continue;

                // Only the first returned batch is examined; its "qty" defaults to 0 when missing.
                var blockQty = (data[0] as IHashObject).GetValue<double>("qty", 0);

                // The first batch is applied when it is the only one, or when it alone covers the
                // row quantity. Example: row qty 10 with two batches whose first has qty 6 leaves
                // the row empty; first qty 12 applies it; a single batch of qty 3 is still
                // applied.
                if (data.Count == 1 || blockQty >= srcQty)
                {
                    SetBlockNo(grid, data[0] as IHashObject, dr, i);
                }
            }
        }

        /// <summary>
        /// 设置指定行的批次
        /// </summary>
        /// <param name="grid">网格</param>
        /// <param name="data">批次</param>
        /// <param name="rowdata">网格行数据</param>
        /// <param name="row">网格行号</param>
        protected virtual void SetBlockNo(CMXWGrid grid, IHashObject data, IHashObject rowdata, int row)
        {
            // Stock id, code and full name (looked up in local basic data by the returned ktypeid)
            // are copied only when the grid has a stock column.
            if (BillFunction.CheckKtypeColExists(grid))
            {
                rowdata["ktypeid"] = data.GetValue<string>("ktypeid");
                rowdata["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", data.GetValue<string>("ktypeid"));
                rowdata["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", data.GetValue<string>("ktypeid"));
            }
            // custom1 and custom2 are copied with their full names only when the grid maps those
            // columns; custom3 and custom4 copy just the ids.
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName))
            {
                rowdata["ftypeid"] = data.GetValue<string>("ftypeid");
                rowdata["ct1fullname"] = LocalBaseInfo.GetBasicLocalValueByString("custom1", "ffullname", data.GetValue<string>("ftypeid"));
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName))
            {
                rowdata["stypeid"] = data.GetValue<string>("stypeid");
                rowdata["ct2fullname"] = LocalBaseInfo.GetBasicLocalValueByString("custom2", "sfullname", data.GetValue<string>("stypeid"));
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.custom3].szDataBaseName)) rowdata["c3typeid"] = data.GetValue<string>("c3typeid");
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.custom4].szDataBaseName)) rowdata["c4typeid"] = data.GetValue<string>("c4typeid");
            // Batch number and production date are always written, into whatever column names the
            // grid maps for them.
            rowdata[grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = data.GetValue<string>("blockno");
            rowdata[grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = data.GetValue<string>("prodate");

            // The row is written back to the grid before the formula pass for the batch and
            // production-date columns.
            grid.ModifyRowData(row, rowdata, true);

            CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, row, false);
            CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, row, false);
        }

        /// <summary>
        /// 根据数量获取价格，当点击表体最后一行以外的单元格时可调用此函数
        /// </summary>
        /// <param name="grid">价格变动网格</param>
        /// <param name="rowindex">行索引</param>
        public void SetPriceByQty(CMXWGrid grid, int rowindex)
        {
            // Guard: main grid, a non-negative row and one of the listed vchtype values (a
            // different list from the batch methods). Passing false, false keeps the
            // quantity-price check and allows the discount to change.
            if (grid != billMainGrid || rowindex < 0 || !FBills.vchtype.In(151, 11, 45, 25, 30, 26)) return;

            InternalGetPtypePrice(grid, rowindex, false, false);
        }

        /// <summary>
        /// qtyzero sends quantity 0 and skips the quantity-price check; priceOnly stops the
        /// discount from being written. Called by SetPriceByQty and by DoSetPriceByQty for fallback
        /// rows.
        /// </summary>
        private void InternalGetPtypePrice(CMXWGrid grid, int rowindex, bool qtyzero, bool priceOnly)
        {
            var drValue = grid.GetRowData(rowindex);
            if (drValue == null) return;
            // Gift rows (intIsPresent == 1) on bill types that carry gifts keep their price.
            if (BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype) && drValue.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.intIsPresent].szDataBaseName) == 1) return;

            TBillPtypePriceParam param = new TBillPtypePriceParam();
            param.VchType = FBills.vchtype;
            param.ProcName = FBills.BillPtypePriceProcName;
            param.BillDate = billDateEdit.Text;
            // The business partner comes from the header selector's value.
            param.BtypeId = ((XWSelectorEdit)FBills.BillTitles[TBillTitleProperty.t_btypeid].Controls).Value.ToString();

            string stypeid = "";
            // The header stypeid stays empty when that header control does not exist.
            if (FBills.BillTitles[TBillTitleProperty.t_stypeid].Controls != null) stypeid = ((XWSelectorEdit)FBills.BillTitles[TBillTitleProperty.t_stypeid].Controls).Value.ToString();


            // Stock comes from the row when the grid has a stock column; otherwise the header's
            // stypeid is sent as the stock.
            if (BillFunction.CheckKtypeColExists(grid)) param.KtypeId = drValue.GetValue<string>("ktypeid", ""); else param.KtypeId = stypeid;
            param.PtypeId = drValue.GetValue<string>("ptypeid", "");
            param.Custom1 = drValue.GetValue<string>("ftypeid", "");
            param.Custom2 = drValue.GetValue<string>("stypeid", "");
            param.Custom3 = drValue.GetValue<string>("c3typeid", "");
            param.Custom4 = drValue.GetValue<string>("c4typeid", "");
            param.BlockNo = drValue.GetValue<string>("blockno", "");
            param.ProDate = drValue.GetValue<string>("prodate", "");
            param.Discount = drValue.GetValue<double>("discount", 0);
            param.TaxRate = drValue.GetValue<double>("tax", 0);
            if (qtyzero) param.Qty = 0; else param.Qty = drValue.GetValue<double>("qty", 0);
            // Unit defaults to 1 when the row has none.
            param.BillUnit = drValue.GetValue<int>("unit", 1);

            if (!qtyzero)
            {
                bool hasQtyPrice = false;
                // A hook may decide first: if it handles the check and reports no quantity price,
                // nothing is looked up; if it does not handle it, the server's HasPtypeQtyPrice
                // decides, and false also stops here.
                if (HookObject.HookBillCheckHasQtyPrice(FBills, param, ref hasQtyPrice))
                {
                    //处理了
                    if (!hasQtyPrice) return;
                }
                else
                {
                    if (!base.Service.HasPtypeQtyPrice(FBills.BillCheckPtypeHasQtyPriceProcName, param.BtypeId, param.PtypeId, param.BillUnit, param.Qty, param.BillDate)) return;
                }
            }
            // IsTaxPrice on the lookup result decides whether the tax-inclusive or the plain price
            // column is compared and written.
            var p_dr = new CommonClient.Bills.BillSelector.DataBaseSelector().GetBillPtypePrice(FBills, param);
            string priceCol;
            if (p_dr.IsTaxPrice)
                priceCol = "taxprice";
            else
                priceCol = "price";

            var oldPrice = drValue.GetValue<double>(priceCol, 0);
            var oldDiscount = drValue.GetValue<double>("discount", 0);
            // A lookup discount of 0 is treated as 1 before any comparison, so it never clears the
            // row's discount.
            if (p_dr.Discount == 0) p_dr.Discount = 1;
            IHashObject oldData;
            // The price branch runs when the lookup price is positive and either price or discount
            // differs. Example: old price 8, discount 1; lookup price 10, discount 0.9 writes the
            // discount (if allowed) and then the price.
            if (p_dr.Price > 0 && (p_dr.Price != oldPrice || p_dr.Discount != oldDiscount))
            {
                Column col = grid.FindColumn("discount");
                // The discount is written and its calculation run first, unless priceOnly is set
                // or the grid has no discount column.
                if (!priceOnly && col != null)
                {
                    oldData = drValue.Clone();
                    drValue["discount"] = p_dr.Discount;
                    grid.ModifyRowData(rowindex, drValue, true);
                    ColumnChangeEventArgs arg = new ColumnChangeEventArgs(drValue, rowindex, col, p_dr.Discount, oldData.GetValue<double>("discount"));
                    if (IsQtyZeroVchtype())
                    {
                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridDiscountColumnChange(col, arg, rowindex, true, oldData);
                    }
                    else
                    {
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridDiscountColumnChange(col, arg, rowindex, true, oldData);
                    }
                }

                // A fresh clone is taken after the discount calculation, so the price change's old
                // values reflect the row as the discount step left it.
                oldData = grid.GetRowData(rowindex).Clone();
                drValue[priceCol] = p_dr.Price;

                // When the grid maps ispriceselect, it is set to 1 if the price came from a
                // quantity or partner price, else 0.
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName))
                {
                    if (p_dr.IsFromQtyOrBtype)
                        drValue[grid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName] = 1;
                    else
                        drValue[grid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName] = 0;
                }

                grid.ModifyRowData(rowindex, drValue, true);

                col = grid.FindColumn(priceCol);
                var arg2 = new ColumnChangeEventArgs(drValue, rowindex, col, p_dr.Price, oldData.GetValue<double>(priceCol));
                // The tax-price calculation is used for tax-inclusive prices, the plain price
                // calculation otherwise, each in its quantity-zero or normal variant.
                if (p_dr.IsTaxPrice)
                {
                    if (IsQtyZeroVchtype())
                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridTaxPriceColumnChange(col, arg2, rowindex, true, oldData);
                    else
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridTaxPriceColumnChange(col, arg2, rowindex, true, oldData);
                }
                else
                {
                    if (IsQtyZeroVchtype())
                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridPriceColumnChange(col, arg2, rowindex, true, oldData);
                    else
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridPriceColumnChange(col, arg2, rowindex, true, oldData);
                }
                this.BillModifyState = TBillModifyState.Changed;

                CalcGridFormula(grid, priceCol, rowindex, false);
            }
            else if (p_dr.Discount != 0 && oldDiscount != p_dr.Discount && !priceOnly)
            {
                // Reached only when the lookup price is not positive, since a changed discount
                // with a positive price takes the first branch; the discount alone then changes
                // unless priceOnly is set.
                oldData = drValue.Clone();
                drValue["discount"] = p_dr.Discount;

                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName))
                {
                    if (p_dr.IsFromQtyOrBtype)
                        drValue[grid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName] = 1;
                    else
                        drValue[grid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName] = 0;
                }

                grid.ModifyRowData(rowindex, drValue, true);

                Column col = grid.FindColumn("discount");
                ColumnChangeEventArgs arg = new ColumnChangeEventArgs(drValue, rowindex, col, p_dr.Discount, oldData.GetValue<double>("discount"));
                if (IsQtyZeroVchtype())
                {
                    ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridDiscountColumnChange(col, arg, rowindex, true, oldData);
                }
                else
                {
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridDiscountColumnChange(col, arg, rowindex, true, oldData);
                }
                this.BillModifyState = TBillModifyState.Changed;
                // Formulas rerun on the discount column after the discount calculation.
                CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.discount].szDataBaseName, rowindex, false);
            }
        }


        /// <summary>
        /// 获取商品数量价格
        /// </summary>
        private void DoSetPriceByQty(object sender, EventArgs e)
        {
            // For the listed vchtype values all rows are priced from one batched request; other
            // types go row by row through InternalGetPtypePrice.
            var vchtype = FBills.vchtype;
            if (vchtype.In(151, 11, 45, 25, 30, 26))
            {
                int ptypeCount = 0;

                StringBuilder sb = new StringBuilder();
                // Builds a <Root> element with one Record per product row carrying product id,
                // unit and quantity; rows without a product and gift rows are left out.
                sb.Append("<Root>");
                for (var i = 0; i < billMainGrid.RecordCount; i++)
                {
                    var dr = billMainGrid.GetRowData(i);
                    if (dr == null || string.IsNullOrEmpty(dr.GetValue<string>("ptypeid"))) continue;
                    
                    if (BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype) && dr.GetValue<int>(billMainGrid.CMVchNumbers[TBillColumnNumField.intIsPresent].szDataBaseName) == 1) continue;

                    sb.Append(string.Format("<Record PTypeID=\"{0}\" Unit=\"{1}\" Qty=\"{2}\"/>",
                            dr.GetValue<string>("ptypeid"), dr.GetValue<int>("unit"), dr.GetValue<double>("qty")));
                    ptypeCount++;
                }
                sb.Append("</Root>");
                IList xmlData = null;
                // A hook may supply the reply; otherwise the service is queried with the bill
                // date, the header partner and the XML.
                if (!HookObject.HookBillSetPriceByQtyGetData(FBills, sb.ToString(), ref xmlData))
                    xmlData = base.Service.GetPriceByQty(billDateEdit.Text, ((XWSelectorEdit)FBills.BillTitles[TBillTitleProperty.t_btypeid].Controls).Value.ToString(), (sb).ToString());
                // The second pass applies the same skip rules as the XML pass, so each handled row
                // is one that was sent.
                for (var i = 0; i < billMainGrid.RecordCount; i++)
                {
                    var dr = billMainGrid.GetRowData(i);
                    if (dr == null || string.IsNullOrEmpty(dr.GetValue<string>("ptypeid"))) continue;
                    
                    if (BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype) && dr.GetValue<int>(billMainGrid.CMVchNumbers[TBillColumnNumField.intIsPresent].szDataBaseName) == 1) continue;

                    bool find = false;
                    foreach (IHashObject xmlDr in xmlData)
                    {
                        // A reply record matches on product id and unit; the first match wins
                        // because of the break below.
                        if (xmlDr.GetValue<string>("ptypeid") == dr.GetValue<string>("ptypeid") && xmlDr.GetValue<int>("unit") == dr.GetValue<int>("unit"))
                        {
                            var isTaxPrice = xmlDr.GetValue<bool>("istaxprice");
                            var newPrice = xmlDr.GetValue<double>("saleprice");
                            //销售出库单价格为不含税单价，要做不含价税转换
                            if (vchtype.In(25, 30))
                            {
                                // Tax-inclusive prices for vchtype 25 and 30 are converted by
                                // dividing by 1 + rate/100 and rounded to the price column's
                                // decimal scale. Example: 113 at rate 13 becomes 100. The price is
                                // then treated as non-tax even when no conversion happened.
                                if (isTaxPrice && GlobalStaticParams.TaxRate != 0)
                                {
                                    newPrice /= 1 + GlobalStaticParams.TaxRate / 100;
                                    newPrice = newPrice.ToBillPrice(((NumberColumn)billMainGrid.FindColumn("price")).DecimalScale);
                                }
                                isTaxPrice = false;
                            }

                            string priceCol;
                            if (isTaxPrice)
                                priceCol = "taxprice";
                            else
                                priceCol = "price";
                            var oldPrice = dr.GetValue<double>(priceCol, 0);
                            var oldDiscount = dr.GetValue<double>("discount", 0);

                            // Unlike InternalGetPtypePrice, the reply discount is used as is (no
                            // 0-to-1 substitution) and there is no priceOnly flag; the discount is
                            // written before the price when the grid has a discount column.
                            if (newPrice > 0 && newPrice != oldPrice)
                            {

                                Column col = billMainGrid.FindColumn("discount");
                                if (col != null)
                                {
                                    var oldData = dr.Clone();
                                    dr["discount"] = xmlDr.GetValue<double>("discount");
                                    billMainGrid.ModifyRowData(i, dr, true);
                                    ColumnChangeEventArgs arg = new ColumnChangeEventArgs(dr, i, col, xmlDr.GetValue<double>("discount"), oldData.GetValue<double>("discount"));
                                    if (IsQtyZeroVchtype())
                                    {
                                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridDiscountColumnChange(col, arg, i, true, oldData);
                                    }
                                    else
                                    {
                                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridDiscountColumnChange(col, arg, i, true, oldData);
                                    }
                                }
                                // A fresh clone after the discount step gives the price
                                // calculation the right old values.
                                var oldData2 = billMainGrid.GetRowData(i).Clone();
                                dr[priceCol] = newPrice;

                                // ispriceselect is always set to 1 on this path when the column is
                                // mapped.
                                if (!string.IsNullOrEmpty(billMainGrid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName)) dr[billMainGrid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName] = 1;
                                billMainGrid.ModifyRowData(i, dr, true);
                                col = billMainGrid.FindColumn(priceCol);
                                var arg2 = new ColumnChangeEventArgs(dr, i, col, newPrice, oldData2.GetValue<double>(priceCol));
                                if (isTaxPrice)
                                {
                                    if (IsQtyZeroVchtype())
                                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridTaxPriceColumnChange(col, arg2, i, true, oldData2);
                                    else
                                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridTaxPriceColumnChange(col, arg2, i, true, oldData2);
                                }
                                else
                                {
                                    if (IsQtyZeroVchtype())
                                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridPriceColumnChange(col, arg2, i, true, oldData2);
                                    else
                                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridPriceColumnChange(col, arg2, i, true, oldData2);
                                }
                                this.BillModifyState = TBillModifyState.Changed;

                                CalcGridFormula(billMainGrid, priceCol, i, false);
                            }
                            else if (xmlDr.GetValue<double>("discount") != 0)
                            {
                                // With an unchanged or non-positive price, a nonzero reply
                                // discount is still applied when it differs from the row's.
                                if (xmlDr.GetValue<double>("discount") != oldDiscount)
                                {
                                    var oldData = dr.Clone();
                                    dr["discount"] = xmlDr.GetValue<double>("discount");

                                    if (!string.IsNullOrEmpty(billMainGrid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName)) dr[billMainGrid.CMVchNumbers[TBillColumnNumField.ispriceselect].szDataBaseName] = 1;

                                    billMainGrid.ModifyRowData(i, dr, true);
                                    Column col = billMainGrid.FindColumn("discount");
                                    ColumnChangeEventArgs arg = new ColumnChangeEventArgs(dr, i, col, xmlDr.GetValue<double>("discount"), oldData.GetValue<double>("discount"));
                                    if (IsQtyZeroVchtype())
                                    {
                                        ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridDiscountColumnChange(col, arg, i, true, oldData);
                                    }
                                    else
                                    {
                                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridDiscountColumnChange(col, arg, i, true, oldData);
                                    }
                                    this.BillModifyState = TBillModifyState.Changed;

                                    CalcGridFormula(billMainGrid, billMainGrid.CMVchNumbers[TBillColumnNumField.discount].szDataBaseName, i, false);
                                }
                                // When the reply gives no positive price, the ordinary price is
                                // looked up with quantity 0 and priceOnly, so the discount just
                                // written is kept.
                                if (newPrice <= 0)
                                    InternalGetPtypePrice(billMainGrid, i, true, true);
                            }

                            find = true;

                            break;

                        }
                    }
                    // Rows with no matching reply record get a full fallback lookup with quantity
                    // 0 that may also change the discount.
                    if (!find)
                        InternalGetPtypePrice(billMainGrid, i, true, false);
                }
            }
            else
            {
                // Other bill types price each product row with quantity 0, skipping gift rows, and
                // allow the discount to change.
                for (var i = 0; i < billMainGrid.RecordCount; i++)
                {
                    var dr = billMainGrid.GetRowData(i);
                    if (dr == null || string.IsNullOrEmpty(dr.GetValue<string>("ptypeid"))) continue;
                    
                    if (BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype) && dr.GetValue<int>(billMainGrid.CMVchNumbers[TBillColumnNumField.intIsPresent].szDataBaseName) == 1) continue;

                    InternalGetPtypePrice(billMainGrid, i, true, false);
                }
            }
        }
    }
}
