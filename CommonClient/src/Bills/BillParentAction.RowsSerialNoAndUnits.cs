/*
 * Maintains bill detail rows: it blanks cost figures for rows whose cost must stay hidden, fills
 * the default otype title control, keeps per-row serial-number lists, reprices a row after its
 * unit changes, builds product image and QR-code links, splits a row into copies, and derives
 * production or expiry dates from shelf life. Serial numbers live in FBillSerialNo as lists keyed
 * by the row's guid column value, and each detail grid (billMainGrid, billOtherGrid) shows them
 * through its own serial grid. Row edits follow one order: change the IHashObject, write it back
 * with ModifyRowData, then rerun CalcGridFormula or a BillQtyZeroCalc handler so dependent columns
 * read the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Bills.BillSelector;
using CommonClient.Common;
using CommonServer;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.BillsCalc;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> :
        PageAction<TForm, TService>
        , BillForm, IPrintReportInterceptor, ClientCommonLibrary.Common.IPrintReportCheckRight, ISelectorParentForm
        , IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// Clears every price, amount, cost and settlement field of the row in place, so the caller
        /// must still write the row back into its grid. Discount is set to 1, meaning no discount,
        /// rather than 0, and tax is reloaded as the product's tax rate by ptypeid instead of being
        /// cleared.
        /// </summary>
        protected void SetNoViewCostRow(IHashObject row)
        {
            row["price"] = 0;
            row["total"] = 0;
            row["tax"] = Service.GetPtypeTaxRate(row.GetValue<string>("ptypeid"));
            row["taxprice"] = 0;
            row["taxtotal"] = 0;
            row["tax_total"] = 0;
            row["discount"] = 1;
            row["discountprice"] = 0;
            row["discounttotal"] = 0;
            row["totalmanpower"] = 0;
            row["totalproduce"] = 0;
            row["totalother"] = 0;
            row["totalmake"] = 0;
            row["costprice"] = 0;
            row["costtotal"] = 0;
            row["debittotal"] = 0;
            row["lendtotal"] = 0;
            row["invoiceprice"] = 0;
            row["invoicetotal"] = 0;
            row["settleprice"] = 0;
            row["settletotal"] = 0;
            row["billbalanceedtotal"] = 0;
            row["billbalancetotal"] = 0;
            row["billtotal"] = 0;
            row["billcurbalancetotal"] = 0;
            row["weiwaiprice"] = 0;
            row["weiwaifeetotal"] = 0;
            row["otherfeetotal"] = 0;
            // Runs after the zeroing so the hook sees the blanked row and can override fields for
            // this vchtype and billTypeMode.
            HookObject.HookBillChangeNoViewCostData(FBills.vchtype, billTypeMode, row);
        }

        /// <summary>
        /// Skipped for vchtype 21 and when the otype title has no control. Otherwise it loads the
        /// default otype for this vchtype and sets the record number as Tag, the id as Value and
        /// the name as Text.
        /// </summary>
        private void SetDefaultOtype()
        {
            if ((FBills.vchtype != 21) && (FBills.BillTitles[TBillTitleProperty.X_CARDOTYPE].Controls != null))
            {
                XWSelectorEdit tmpOtypeEdit = FBills.BillTitles[TBillTitleProperty.X_CARDOTYPE].Controls as XWSelectorEdit;
                IHashObject tmpHash = Service.GetDefaultOtype(FBills.vchtype);
                tmpOtypeEdit.Tag = AppUtils.ToInt32(tmpHash.GetValue<string>("defaultotyperec"));
                tmpOtypeEdit.Value = tmpHash.GetValue<string>("defaultotypeid");
                // The display field is the data field repeated, e.g. "abc" becomes "abcabc". The
                // name is then stored under that key in the DataController so the bound form holds
                // it too.
                tmpOtypeEdit.DisplayField = tmpOtypeEdit.DataField + tmpOtypeEdit.DataField;
                tmpOtypeEdit.Text = tmpHash.GetValue<string>("defaultotypename");
                Form.DataController.SetValue(tmpOtypeEdit.DisplayField, tmpHash.GetValue<string>("defaultotypename"));
            }
        }

        /// <summary>
        /// Builds a deep copy of FBillSerialNo. Each entry gets a new TBillSerialNo with Comment,
        /// Guid and SerialNo copied, so later edits to the live lists do not reach the snapshot.
        /// Only those three fields are carried over.
        /// </summary>
        protected Dictionary<string, List<TBillSerialNo>> GetSerialNoClone()
        {
            Dictionary<string, List<TBillSerialNo>> resultDic = new Dictionary<string, List<TBillSerialNo>>();
            List<TBillSerialNo> nowList = new List<TBillSerialNo>();
            foreach (string guid in FBillSerialNo.Keys)
            {
                // The key comes from Keys, so this lookup finds the list; the empty list made
                // above is only replaced by out.
                if (FBillSerialNo.TryGetValue(guid, out nowList))
                {
                    List<TBillSerialNo> tempList = new List<TBillSerialNo>();
                    foreach (TBillSerialNo billSerialNo in nowList)
                    {
                        TBillSerialNo tempBillSerialNo = new TBillSerialNo();
                        tempBillSerialNo.Comment = billSerialNo.Comment;
                        tempBillSerialNo.Guid = billSerialNo.Guid;
                        tempBillSerialNo.SerialNo = billSerialNo.SerialNo;
                        tempList.Add(tempBillSerialNo);
                    }
                    resultDic.Add(guid, tempList);
                }
            }
            return resultDic;
        }

        /// <summary>
        /// Matches the grid by reference to its own serial grid; a grid that is neither detail grid
        /// is ignored.
        /// </summary>
        public void RefreshSerialNoGrid(CMXWGrid grid)
        {
            if (grid == billMainGrid)
                SetSerialGrid(billMainGrid, MainSerialGrid);
            else if (grid == billOtherGrid)
                SetSerialGrid(billOtherGrid, OtherSerialGrid);
        }

        /// <summary>
        /// Adds a serial number to the row identified by its guid column. It returns silently when
        /// the grid has no guid column mapping or the row's guid is empty. It also returns without
        /// refreshing when the number already exists for that row.
        /// </summary>
        public void AddOneSerialNo(CMXWGrid grid, IHashObject rowData, string sSerialNo, string sSerialNoComment)
        {
            if (string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.guid].szDataBaseName))
                return;
            string guid = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.guid].szDataBaseName);
            if (string.IsNullOrEmpty(guid))
                return;
            List<TBillSerialNo> nowList = new List<TBillSerialNo>();
            if (!FBillSerialNo.TryGetValue(guid, out nowList))
                nowList = new List<TBillSerialNo>();
            // This duplicate check is case-sensitive, so "ab1" and "AB1" can both be stored here,
            // although FindSameSerialNo treats them as the same.
            for (int i = 0; i < nowList.Count; i++ )
            {
                if (nowList[i].SerialNo.Equals(sSerialNo))
                    return;
            }
            {
                TBillSerialNo tempBillSerialNo = new TBillSerialNo();
                tempBillSerialNo.Guid = guid;
                tempBillSerialNo.SerialNo = sSerialNo;
                tempBillSerialNo.Comment = sSerialNoComment;
                nowList.Add(tempBillSerialNo);
                // Dictionary.Add throws on an existing key, so the old entry is removed first.
                // When the row already had a list, the same list object, now extended, is stored
                // again.
                FBillSerialNo.Remove(tempBillSerialNo.Guid);
                FBillSerialNo.Add(tempBillSerialNo.Guid, nowList);
                // Chooses the serial grid by Name rather than by reference. Any grid not named
                // like billMainGrid refreshes the other serial grid for this row.
                if (grid.Name.Equals(billMainGrid.Name))
                    SetSerialGrid(billMainGrid, MainSerialGrid, rowData);
                else
                    SetSerialGrid(billOtherGrid, OtherSerialGrid, rowData);
            }
        }

        /// <summary>
        /// 是否有相同序列号
        /// </summary>
        /// <param name="grid">明细表格</param>
        /// <param name="guid">需要检查的guid</param>
        /// <param name="sSerialNo">需要检查的序列号</param>
        public bool FindSameSerialNo(CMXWGrid grid, string guid, string sSerialNo)
        {
            // Returns false for an empty guid or a guid with no list. Only that row's list is
            // searched, comparing lower-cased text, so case differences count as the same number.
            if (string.IsNullOrEmpty(guid))
                return false;
            List<TBillSerialNo> nowList = new List<TBillSerialNo>();
            if (FBillSerialNo.TryGetValue(guid, out nowList))
            {
                foreach (TBillSerialNo billSerialNo in nowList)
                    if (billSerialNo.SerialNo.ToLower() == sSerialNo.ToLower())
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Unit reset is done entirely by BillCalc.
        /// </summary>
        public void ResetUnit(CMXWGrid grid, IHashObject rowdata)
        {
            BillCalc.ResetUnit(grid, rowdata);
        }

        /// <summary>
        /// Forwards with calc set to true.
        /// </summary>
        public void AfterChangeUnit(CMXWGrid grid, IHashObject rowdata)
        {
            AfterChangeUnit(grid, rowdata, true);
        }

        /// <summary>
        /// After a unit change, reloads the barcode and retail price for the new unit, writes the
        /// row into the grid's selected row, and recalculates from the ordinal and ptypestate
        /// columns. It then reprices the row unless it is a gift. The writes go to
        /// SelectedRowIndex, so rowdata is expected to be the selected row.
        /// </summary>
        public void AfterChangeUnit(CMXWGrid grid, IHashObject rowdata, bool calc)
        {
            // Rows without a product are left untouched.
            if (!rowdata.ContainsKey("ptypeid")||rowdata.GetValue<string>("ptypeid")==string.Empty)
                return;
            rowdata["barcode"] = Service.GetBarCodeByUnit(rowdata.GetValue<string>("ptypeid"), rowdata.GetValue<int>("unit"));
            rowdata["retailprice"] = Service.GetRetailPriceByUnit(rowdata.GetValue<string>("ptypeid"), rowdata.GetValue<int>("unit"));
            // The row must be in the grid before CalcGridFormula, because the formulas read grid
            // data, not rowdata.
            grid.ModifyRowData(grid.SelectedRowIndex, rowdata, true);
            CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.ordinal].szDataBaseName, grid.SelectedRowIndex, false);
            CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.ptypestate].szDataBaseName, grid.SelectedRowIndex, false);

            //赠品不参加最低售价
            if ( BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype) && (grid.SelectedRowData !=null )) 
            {
                // Gift rows on gift-capable vchtypes keep their price, since gifts take no minimum
                // sale price. The flag is read from the selected row.
                if (grid.SelectedRowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.gift].szDataBaseName) == 1)
                    return;
            }

            string strBtypeId = "";
            // Price lookup inputs: the header btype, the row's ktype, falling back to the header
            // ktype when empty, and the row's product attributes. Missing discount and tax default
            // to 0 and unit to 1.
            if (FBills.BillTitles[TBillTitleProperty.X_BTYPEID].Controls != null)
                strBtypeId = ((XWSelectorEdit)FBills.BillTitles[TBillTitleProperty.X_BTYPEID].Controls).Value.ToString();
            string strKtypeId = rowdata.GetValue<string>("ktypeid", "");
            if (strKtypeId == "" && FBills.BillTitles[TBillTitleProperty.X_KTYPEID].Controls != null)
                strKtypeId = ((XWSelectorEdit)FBills.BillTitles[TBillTitleProperty.X_KTYPEID].Controls).Value.ToString();

            TBillPtypePriceParam tmpPriceParam = new TBillPtypePriceParam();
            tmpPriceParam.VchType = FBills.vchtype;
            tmpPriceParam.ProcName = FBills.BillPtypePriceProcName;
            tmpPriceParam.BillDate = billDateEdit.Text;
            tmpPriceParam.BtypeId = strBtypeId;
            tmpPriceParam.KtypeId = strKtypeId;
            tmpPriceParam.PtypeId = rowdata.GetValue<string>("ptypeid", "");
            tmpPriceParam.Custom1 = rowdata.GetValue<string>("ftypeid", "");
            tmpPriceParam.Custom2 = rowdata.GetValue<string>("stypeid", "");
            tmpPriceParam.Custom3 = rowdata.GetValue<string>("c3typeid", "");
            tmpPriceParam.Custom4 = rowdata.GetValue<string>("c4typeid", "");
            tmpPriceParam.BlockNo = rowdata.GetValue<string>("blockno", "");
            tmpPriceParam.ProDate = rowdata.GetValue<string>("prodate", "");
            tmpPriceParam.Discount = rowdata.GetValue<double>("discount", 0);
            tmpPriceParam.TaxRate = rowdata.GetValue<double>("tax", 0);
            tmpPriceParam.Qty = rowdata.GetValue<double>("qty");
            tmpPriceParam.BillUnit = rowdata.GetValue<int>("unit", 1);
            // Queries the price rule for this bill; IsTaxPrice tells whether the returned price is
            // tax-inclusive, which picks the field that is compared and written.
            TBillPtypePriceInfo tmpPriceInfo = new DataBaseSelector().GetBillPtypePrice(FBills, tmpPriceParam);

            string dealPriceField = tmpPriceInfo.IsTaxPrice ? "taxprice" : "price";

            double dOldPrice = rowdata.GetValue<double>(dealPriceField, 0);
            double dOldDiscount = rowdata.GetValue<double>("discount", 0);
            // A zero discount on either side is treated as 1 (full price), so a row with no
            // discount does not look changed against a rule that gives none.
            if (dOldDiscount == 0)
                dOldDiscount = 1.0;
            if (tmpPriceInfo.Discount == 0)
                tmpPriceInfo.Discount = 1.0;

            int currGridRow = grid.SelectedRowIndex;
            // Three cases follow. A positive price that differs in price or discount applies the
            // discount first and then the price. Otherwise a differing discount is applied alone.
            // Otherwise only formulas are recalculated. Example: old price 10 with discount 1,
            // rule price 12 with 0.9 takes the first case: discount becomes 0.9, then price 12.
            if (tmpPriceInfo.Price > 0 && (tmpPriceInfo.Price != dOldPrice || tmpPriceInfo.Discount != dOldDiscount))
            {
                //需要保留原始状态,CalcGridFormula 会按新的状态重新计算
                Column discountColumn1 = grid.FindColumn("discount");
                if (discountColumn1 != null)
                {
                    // The pre-change clone supplies the old values to ColumnChangeEventArgs so
                    // BillQtyZeroCalc can rerun its discount edit logic as if the user had typed
                    // the value.
                    IHashObject tmpOldData = rowdata.Clone();
                    rowdata["discount"] = tmpPriceInfo.Discount;
                    grid.ModifyRowData(currGridRow, rowdata, true);
                    ColumnChangeEventArgs oldValue = new ColumnChangeEventArgs(rowdata, currGridRow, discountColumn1, tmpPriceInfo.Discount, tmpOldData.GetValue<double>("discount"));
                    BillQtyZeroCalc.GridDiscountColumnChange(discountColumn1, oldValue, currGridRow, true, tmpOldData);
                }

                // Snapshot taken after the discount step, so the price handler sees the new
                // discount as part of the old state.
                IHashObject tmpOldData2 = grid.GetRowData(currGridRow).Clone();
                rowdata[dealPriceField] = tmpPriceInfo.Price;
                // Marks pricetype as 1 when the price came from a quantity or btype rule, only
                // when the grid maps that column.
                if ( tmpPriceInfo.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.pricetype].szDataBaseName))
                    rowdata[grid.CMVchNumbers[TBillColumnNumField.pricetype].szDataBaseName] = 1;
                grid.ModifyRowData(currGridRow, rowdata, true);
                Column priceColumn1 = grid.FindColumn(dealPriceField);
                ColumnChangeEventArgs oldValue2 = new ColumnChangeEventArgs(rowdata, currGridRow, priceColumn1, tmpPriceInfo.Price, tmpOldData2.GetValue<double>(dealPriceField));
                if (tmpPriceInfo.IsTaxPrice)
                    BillQtyZeroCalc.GridTaxPriceColumnChange(priceColumn1, oldValue2, currGridRow, true, tmpOldData2);
                else
                    BillQtyZeroCalc.GridPriceColumnChange(priceColumn1, oldValue2, currGridRow, true, tmpOldData2);
                // Final recalculation anchored on the price field that was written.
                CalcGridFormula(grid, dealPriceField, currGridRow, false);
            }
            else if (tmpPriceInfo.Discount != 0 && (dOldDiscount != tmpPriceInfo.Discount))
            {
                //销售价格系统设置了折扣后,单利不是销售单时候(no=0或者no=null),折扣和价格再重算一遍,指库价格
                IHashObject tmpOldData = rowdata.Clone();
                rowdata["discount"] = tmpPriceInfo.Discount;
                if (tmpPriceInfo.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.pricetype].szDataBaseName))
                    rowdata[grid.CMVchNumbers[TBillColumnNumField.pricetype].szDataBaseName] = 1;
                // Discount-only case: after the discount handler, recalculation starts from the
                // tax-inclusive price column if mapped, else the tax-exclusive one.
                grid.ModifyRowData(currGridRow, rowdata, true);
                Column discountColumn1 = grid.FindColumn("discount");
                ColumnChangeEventArgs oldValue = new ColumnChangeEventArgs(rowdata, currGridRow, discountColumn1, tmpPriceInfo.Discount, tmpOldData.GetValue<double>("discount"));
                BillQtyZeroCalc.GridDiscountColumnChange(discountColumn1, oldValue, currGridRow, true, tmpOldData);
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.pricetax].szDataBaseName))
                    CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.pricetax].szDataBaseName, currGridRow, false);
                else
                    CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.pricenotax].szDataBaseName, currGridRow, false);
            }
            else
            {
                //铺底价格
                CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.pricenotax].szDataBaseName, currGridRow, false);
            }
        }

        public IHashObject GetPtypeImage(Galbenia.Windows.Controls.DataGrid grid, IHashObject rowData)
        {
            // The product id is read through the grid's ptypeid column mapping, so grid must be a
            // CMXWGrid.
            return Service.GetPtypeImage(rowData.GetValue<string>((grid as CMXWGrid).CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName));
        }

        ///获取商品的二维码图
        public string GetPtypeQrCode(Galbenia.Windows.Controls.DataGrid grid, IHashObject rowData)
        {
            // The image name joins the push client id, the product id and ".png". The QR payload
            // carries the server code, current database name, a "ptype" function type and the
            // product id; its bytes are uploaded under that name before the link is returned.
            string ptypeid = rowData.GetValue<string>((grid as CMXWGrid).CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            string erwmacImageName = PushServiceClientDelegate.ClientID + ptypeid + ".png";
            //插码
            CMQRCodeImageButton barCode = new CMQRCodeImageButton();
            barCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"ptype\",\"typeid\"=\"{2}\"}}", Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, ptypeid);
            //上传图片到服务器
            Service.UploadQRCode(barCode.QrCode.GetBytes(), erwmacImageName);

            // Resolving "../" against the host source gives its parent folder, and the link asks
            // GoodsImage.gspx for the uploaded name.
            return new Uri(Application.Current.Host.Source, "../").ToString() + "GoodsImage.gspx?ImageName=" + erwmacImageName;
        }

        /// <summary>
        /// 复制N行,除了数量字段其他保持不变
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="count"></param>
        private void CopyOneRowData(CMXWGrid grid, int count)
        {
            // Inserts count copies of the selected row right below it, each with a fresh guid and
            // with quantities, amounts and block number cleared; count of 0 or less adds nothing.
            int nOldRow = grid.SelectedRowIndex;
            for (int i = 0; i < count; i++)
            {
                IHashObject hash = grid.SelectedRowData.Clone();
                hash[grid.CMVchNumbers[TBillColumnNumField.total].szDataBaseName] = 0; // 主金额
                hash[grid.CMVchNumbers[TBillColumnNumField.returnqty].szDataBaseName] = 0;//回离单里的退回数量
                // A new guid keeps the copy from sharing the original's serial-number list, which
                // FBillSerialNo keys by this value.
                hash[grid.CMVchNumbers[TBillColumnNumField.guid].szDataBaseName] = Guid.NewGuid().ToString();
                hash[grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName] = 0; //数量
                hash[grid.CMVchNumbers[TBillColumnNumField.tax_total].szDataBaseName] = 0; // 税额
                hash[grid.CMVchNumbers[TBillColumnNumField.pricetax_total].szDataBaseName] = 0; // 含税金
                hash[grid.CMVchNumbers[TBillColumnNumField.pricenotax_total].szDataBaseName] = 0; // 不含税金额
                hash[grid.CMVchNumbers[TBillColumnNumField.discounttotal].szDataBaseName] = 0; // 折扣金额
                hash[grid.CMVchNumbers[TBillColumnNumField.bearmenpower_total].szDataBaseName] = 0;
                hash[grid.CMVchNumbers[TBillColumnNumField.approveqty].szDataBaseName] = 0;
                hash[grid.CMVchNumbers[TBillColumnNumField.assistqty].szDataBaseName] = 0;
                hash[grid.CMVchNumbers[TBillColumnNumField.sendqty].szDataBaseName] = 0;
                hash[grid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = "";
                hash[grid.CMVchNumbers[TBillColumnNumField.bettlenumber_total].szDataBaseName] = 0;
                // Only vchtypes 161 and 146 also clear promvouchno.
                if (ExtendFuc.In(FBills.vchtype, new int[] { 161, 146 }))
                {
                    hash[grid.CMVchNumbers[TBillColumnNumField.promvouchno].szDataBaseName] = 0;
                }
                // Target index is nOldRow+1+i. Example: three rows with row 2 selected and count 2
                // appends at 3, then at 4. With row 0 selected it inserts at 1, then at 2.
                if (nOldRow + 1 + i > grid.RowCount - 1)
                    grid.AppendRowData(null, true);
                else
                    grid.InsertRowData(nOldRow + 1 + i, null);
                grid.ModifyRowData(nOldRow + 1 + i, hash, true);
                // The modify state is set before each recalculation from the qty column so the new
                // row's costs are recomputed.
                BillModifyState = TBillModifyState.bmsModifyCostData;
                CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, nOldRow + 1 + i, false);
            }
        }

        protected void DoSplitTwoRow(object sender, EventArgs e)
        {
            // Splits into two rows by adding one copy.
            CopyOneRowData(billMainGrid, 1);
        }

        protected void DoSplitRow(object sender, EventArgs e)
        {
            var action = new InputSplitCountAction();
            // The number entered is the total row count, so entering 3 adds two copies and
            // entering 1 adds none.
            action.OnInputed += count => CopyOneRowData(billMainGrid, count - 1);
            action.ExecuteModal();
        }

        /// <summary>
        /// 设置生产日期(单行)
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        protected void SetProduceDate(CMXWGrid grid, int row)
        {
            // 负数返回
            if (row < 0)
                return;

            // Reads, updates and writes the row back; negative indexes, such as when no row is
            // selected, are ignored.
            IHashObject rowdata = grid.GetRowData(row);
            SetProduceDate(grid, rowdata);
            grid.ModifyRowData(row, rowdata, true);
        }

        protected void SetProDate(CMXWGrid grid, int row)
        {
            // 负数直接返回
            if (row < 0)
                return;

            // Same round trip as SetProduceDate, but derives the expiry date.
            IHashObject rowdata = grid.GetRowData(row);
            SetProDate(grid, rowdata);
            grid.ModifyRowData(row, rowdata, true);
        }

        /// <summary>
        /// 设置生产日期(单行)
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        protected void SetProduceDate(CMXWGrid grid, IHashObject rowdata)
        {
            // Derives the production date from the expiry date. Nothing happens without a product,
            // without all three date columns mapped, when isproduced is not 1, or when the shelf
            // life in days is not positive.
            if (rowdata == null)
                return;

            string ptypeid = rowdata.GetValue<string>("ptypeid", "");
            if (string.IsNullOrEmpty(ptypeid))
                return;

            // 判断业务是否操作这些字段，在新单据自定义的情况下，可能业务没有这些字段
            if (string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName)
                || string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.validdate].szDataBaseName)
                || string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.isproduced].szDataBaseName))
            {
                return;
            }

            // 判断是否属于保质期
            if (rowdata.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.isproduced].szDataBaseName, 0) != 1)
                return;

            int saveLifeDays = LocalBaseInfo.GetBasicLocalValueByInteger("ptype", "shelflife", ptypeid);
            if (saveLifeDays <= 0)
                return;

            string validdate = rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.validdate].szDataBaseName, "");
            // An empty expiry date clears the production date. Otherwise, with a shelf life of 30,
            // the production date is set 30 days before the expiry date.
            if (string.IsNullOrEmpty(validdate))
                rowdata[grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = "";
            else
                rowdata[grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = DateUtils.DateToStr(DateUtils.StrToDate(validdate).Value.AddDays(-saveLifeDays));
        }

        /// <summary>
        /// 设置有效期(单行)
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        protected void SetProDate(CMXWGrid grid, IHashObject rowdata)
        {
            // Inverse of SetProduceDate, with the same preconditions: the expiry date becomes the
            // production date plus the shelf life.
            if (rowdata == null)
                return;

            string ptypeid = rowdata.GetValue<string>("ptypeid", "");
            if (string.IsNullOrEmpty(ptypeid))
                return;

            // 判断业务是否操作这些字段，在新单据自定义的情况下，可能业务没有这些字段
            if (string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName)
                || string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.validdate].szDataBaseName)
                || string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.isproduced].szDataBaseName))
                return;

            // 判断是否属于保质期
            if (rowdata.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.isproduced].szDataBaseName, 0) != 1)
                return;

            int saveLifeDays = LocalBaseInfo.GetBasicLocalValueByInteger("ptype", "shelflife", ptypeid);
            if (saveLifeDays <= 0)
                return;

            string prodate = rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
            // An empty production date clears the expiry date. Otherwise, with a shelf life of 30,
            // the expiry date lands 30 days after the production date.
            if (string.IsNullOrEmpty(prodate))
                rowdata[grid.CMVchNumbers[TBillColumnNumField.validdate].szDataBaseName] = "";
            else
                rowdata[grid.CMVchNumbers[TBillColumnNumField.validdate].szDataBaseName] = DateUtils.DateToStr(DateUtils.StrToDate(prodate).Value.AddDays(saveLifeDays));
        }

        //改数量,指库价格
        private void GridQtyColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Handles edits to the qty, sendqty, approveqty or assistqty columns, but not while
            // isFillActionExecute is set, so bulk fills do not reprice every row.
            CMXWGrid grid = e.Column.OwningGrid as CMXWGrid;
            if (!isFillActionExecute && (e.Column.DataField == grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName
                   || e.Column.DataField == grid.CMVchNumbers[TBillColumnNumField.sendqty].szDataBaseName
                   || e.Column.DataField == grid.CMVchNumbers[TBillColumnNumField.approveqty].szDataBaseName
                   || e.Column.DataField == grid.CMVchNumbers[TBillColumnNumField.assistqty].szDataBaseName))
            {
                if (e.OldValue != e.Value)
                {
                    // When the event's old and new values differ, the row is repriced for its
                    // quantity, then its block number is reassigned.
                    SetPriceByQty(grid, e.RowIndex);
                    AutoSetBlockNo(grid, e.RowIndex, false);
                }
            }
        }
    }
}
