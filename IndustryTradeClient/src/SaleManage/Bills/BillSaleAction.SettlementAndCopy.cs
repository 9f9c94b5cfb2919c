/*
 * Handles the sale bill's settlement-account editors and copying a bill's data into and out of the
 * form. FMulSettledData holds the settlement records. The lost-focus handlers first write the
 * account editors back into that list with ModifyFirstMutliSettledData, then call
 * LoadFirstSettledData to redraw the editors from it. PackageCopyData packs the form into a
 * request hash under the keys "ndx", "details", "settleds" and "serialno". LoadCopyData reads
 * those same keys back and scales detail amounts down to the quantity not yet executed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.SaleManage.Bills
{
   
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 控件事件

        /// <summary>
        /// Acts only while the total editor is enabled, which LoadFirstSettledData allows only with
        /// zero or one settlement record. The edit is committed first. Then an empty account forces
        /// the total to "0", and a non-positive total with records left redraws the first record.
        /// Example: a record holds 50 and the user types 0, so the commit leaves 50 untouched and
        /// the redraw shows 50 again.
        /// </summary>
        internal void DoAccountTotalLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccountTotal.IsEnabled)
            {
                ModifyFirstMutliSettledData();
                double LdouCentCount = Func.StringToTotal(Form.edtAccountTotal.Text);
                if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                    Form.edtAccountTotal.Text = "0";
                else if ((LdouCentCount <= 0) && (FMulSettledData.Count > 0) && (BillModifyState != TBillModifyState.Delete))//账户输入为0，如果有多结算账户时，将第一个结算账户显示
                    LoadFirstSettledData();
            }
        }

        /// <summary>
        /// Chooses how to show the editors by the size of FMulSettledData. With setvalue false,
        /// only the enabled state changes. For zero or one record, the editors stay as they are in
        /// delete state.
        /// </summary>
        private void LoadFirstSettledData(bool setvalue=true)
        {
            if (FMulSettledData.Count == 1)//多结算账户为1
            {
                if (BillModifyState != TBillModifyState.Delete)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    // The Tag holds the same instance that sits in FMulSettledData, so later edits
                    // made through the Tag change the list entry directly.
                    TSettledRecord MulFirstRecord = FMulSettledData[0] as TSettledRecord;
                    Form.edtAccount.Tag = MulFirstRecord;
                    Form.edtAccount.Value = MulFirstRecord.ATypeId;
                    Form.edtAccount.Text = MulFirstRecord.AFullName;
                    Form.edtAccountTotal.Text = MulFirstRecord.Total.ToString();
                }
            }
            else if (FMulSettledData.Count == 0)//多结算账户为0
            {
                if (BillModifyState != TBillModifyState.Delete)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    // An empty list shows a blank account and a zero total.
                    Form.edtAccount.Value = "";
                    Form.edtAccount.Text = "";
                    Form.edtAccountTotal.Text = "0";
                }
            }
            else//否则多结算账户大于1
            {
                // With more than one record, neither editor can be typed into. They show a
                // combined label and the sum, for example records of 30 and 20 show "多账户收款" and
                // 50. Value and Tag are not touched here.
                Form.edtAccount.IsEnabled = false;
                Form.edtAccountTotal.IsEnabled = false;
                if (setvalue)
                {
                    double LdouTotal = 0.0;
                    foreach (TSettledRecord LRecord in FMulSettledData)
                        LdouTotal += LRecord.Total;
                    Form.edtAccount.Text = "多账户收款";
                    Form.edtAccountTotal.Text = LdouTotal.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the editors' state back into FMulSettledData and does nothing when no record is
        /// tagged. With one record, an emptied account removes it and a positive total copies the
        /// account fields and amount onto it. A zero or negative total leaves that record
        /// unchanged. With no records, a new one is added only when there is both an account and a
        /// positive amount. With more than one record, nothing changes.
        /// </summary>
        private void ModifyFirstMutliSettledData()
        {
            if (Form.edtAccount.Tag == null)
                return;
            TSettledRecord LNewRecord;
            double LdouCentCount = Func.StringToTotal(Form.edtAccountTotal.Text);
            TSettledRecord LOldRecord = Form.edtAccount.Tag as TSettledRecord;
            // Clearing the account value blanks ATypeId on the tagged record, and that blank is
            // what triggers the removal below.
            if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                LOldRecord.ATypeId = "";
            string LAtypeId = LOldRecord.ATypeId;
            if (FMulSettledData.Count == 1)
            {
                if (string.IsNullOrEmpty(LAtypeId))
                    FMulSettledData.RemoveAt(0);
                else if (LdouCentCount > 0)
                {
                    LNewRecord = FMulSettledData[0] as TSettledRecord;
                    LNewRecord.ATypeId = LAtypeId;
                    LNewRecord.AFullName = LOldRecord.AFullName;
                    LNewRecord.AComment = LOldRecord.AComment;
                    LNewRecord.ANamePy = LOldRecord.ANamePy;
                    LNewRecord.AUserCode = LOldRecord.AUserCode;
                    LNewRecord.Total = LdouCentCount;
                }
            }
            else if (FMulSettledData.Count == 0)
			{
                // Example: an account is chosen but the total is "0", so no record is created.
                if (string.IsNullOrEmpty(LAtypeId) || (LdouCentCount <= 0))
                    return;
                LNewRecord = new TSettledRecord();
                LNewRecord.RowNo = 0;
                LNewRecord.Total = LdouCentCount;
                LNewRecord.ATypeId = LAtypeId;
                LNewRecord.AFullName = LOldRecord.AFullName;
                LNewRecord.AComment = LOldRecord.AComment;
                LNewRecord.ANamePy = LOldRecord.ANamePy;
                LNewRecord.AUserCode = LOldRecord.AUserCode;
                LNewRecord.DlyOrder = 0;
                FMulSettledData.Add(LNewRecord);
            }
        }

        /// <summary>
        /// Commits in the same way as the total handler. With an empty account text it then
        /// redraws: blanks and "0" if the record was removed, or the summed line if several records
        /// remain.
        /// </summary>
        internal void DoAccountLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccount.IsEnabled)
                ModifyFirstMutliSettledData();
            if (string.IsNullOrEmpty(Form.edtAccount.Text) && (BillModifyState != TBillModifyState.Delete))//结算账户输入为空时，如果有多结算账户时，将第一个结算账户显示
                LoadFirstSettledData();
        }

        #endregion

        /// <summary>
        /// Reads the keys PackageCopyData writes. When "details" is missing or empty, nothing past
        /// the base call runs, so the header, settlement records and serial numbers stay as they
        /// were.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            IList LDetails = param.GetValue<IList>("details");
            if (LDetails == null || LDetails.Count == 0)
                return;
            // Once details exist, "ndx" is read without a null check, and the header editors are
            // filled from it.
            IHashObject LNdx = param.GetValue<IHashObject>("ndx");
            Form.edtBType.Value = LNdx.GetValue<string>("btypeid");
            Form.edtBType.Text = LNdx.GetValue<string>("bfullname");
            Form.edtEType.Value = LNdx.GetValue<string>("etypeid");
            Form.edtEType.Text = LNdx.GetValue<string>("efullname");
            Form.edtDType.Value = LNdx.GetValue<string>("dtypeid");
            Form.edtDType.Text = LNdx.GetValue<string>("dfullname");
            Form.edtKType.Value = LNdx.GetValue<string>("ktypeid");
            Form.edtKType.Text = LNdx.GetValue<string>("kfullname");
            Form.edtSummary.Text = LNdx.GetValue<string>("summary");
            LoadUserDefineData(LNdx);

            //排除零售单开单后，修改客户时不更新此处数据
            if (!string.IsNullOrEmpty(LNdx.GetValue<string>("settlebtypeid")))
            {
                // A settlement unit carried in ndx takes precedence over the one the service would
                // supply.
                Form.edtSettleBType.Value = LNdx.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = LNdx.GetValue<string>("settlebfullname");
            }
            else
            {
                // With no settlement unit in ndx, the service supplies the one linked to the
                // chosen customer, and empty strings stand in when it returns no values.
                IHashObject LJoinBty = Service.GetSettleBtype(Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = LJoinBty.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = LJoinBty.GetValue<string>("bfullname", "");
            }

            // The receivable and gathering date are fetched for the customer and settlement-unit
            // pair as of the bill date. oldBTypeId and oldSettleBtypeId then hold this pair as the
            // current values.
            IHashObject LRaRpData = Service.GetBtypeRaRpDateLimit(Form.edtBType.Value.ToString(), Form.edtSettleBType.Value.ToString(), billDateEdit.Text, HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
            Form.lbArAp.Text = LRaRpData.GetValue<string>("artotal");//应收款
            string LstrGatheringDate = LRaRpData.GetValue<string>("gatheringdate");//回收日期，客户转入回收日期默认取回收日期
            Form.dtpGatheringDate.Text = LstrGatheringDate;
            oldBTypeId = Form.edtBType.Value.ToString();
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString();
            // The account, rasure total and real total are copied only when ndx carries atypeid.
            // PackageCopyData writes atypeid only when the target type equals this bill's type.
            if (!string.IsNullOrEmpty(LNdx.GetValue<string>("atypeid")))
            {
                Form.edtOType.Value = LNdx.GetValue<string>("atypeid");
                Form.edtOType.Text = LNdx.GetValue<string>("afullname");
                Form.edtRasureTotal.Text = LNdx.GetValue<string>("rasuretotal");
                Form.edtRealTotal.Text = LNdx.GetValue<string>("realtotal");
            }
            // The grid is emptied before the rows are refilled, and recno counts the rows written
            // so far.
            int recno = 0;
            Form.MainGrid.Clear();
            foreach (IHashObject LRow in LDetails)
            {
                IHashObject LDetail = LRow;
                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString()))
                    LDetail["btypeothercode"] = "";
                // Zeroing the source code keeps the copied row from pointing at its source bill.
                LDetail[FBills.BillMainFields[TBillColumnNumField.sourcevchcode].szDataBaseName] = 0;
                // When the configured number column is empty, the value of the "number" key is
                // used instead.
                if(LDetail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName).Equals(string.Empty))
                    LDetail[FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName] = LDetail.GetValue<string>("number");
                double LDouTotailQty = LDetail.GetValue<double>("qty");
                // The remaining quantity is qty minus toqty. Unit prices are rebuilt from the row
                // totals divided by the full qty. Example: qty 10, toqty 4 and total 100 give a
                // price of 10, a remaining quantity of 6 and a new total of 60.
                double LDouQty = LDetail.GetValue<double>("qty") - LDetail.GetValue<double>("toqty");
                double LDouBaseQty = LDouQty;
                double LDouGatheringPrice = LDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                double LDouDiscountPrice = LDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                double LDouTaxPrice = LDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                // A full quantity of zero sets all three prices to 0 instead of dividing by zero.
                if (Math.Abs(LDouTotailQty) > 0)
                {
                    LDouGatheringPrice = LDetail.GetValue<double>("total") / LDouTotailQty;
                    LDouDiscountPrice = LDetail.GetValue<double>("discounttotal") / LDouTotailQty;
                    LDouTaxPrice = LDetail.GetValue<double>("tax_total") / LDouTotailQty;
                }
                else
                {
                    LDouGatheringPrice = 0;
                    LDouDiscountPrice = 0;
                    LDouTaxPrice = 0;
                }
                // Only rows whose remaining quantity exceeds 0.00001 get new quantities and
                // amounts. Other rows keep the quantity and totals they came with.
                if (Math.Abs(LDouQty) > 0.00001)
                {
                    LDetail[FBills.BillMainFields[TBillColumnNumField.sourcevchcode].szDataBaseName] = 0;
                    LDetail[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = LDouQty;
                    LDetail[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = LDouQty;
                    LDetail[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal(LDouQty * LDouGatheringPrice);
                    LDetail[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = Func.ToTotal(LDouQty * LDouDiscountPrice);
                    // taxtotal is the difference of the two amounts, each rounded by Func.ToTotal
                    // before subtracting. Example: remaining 6, discount price 9 and tax price
                    // 10.17 give 54 and 61.02, so taxtotal is 7.02.
                    LDetail[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = Func.ToTotal(LDouQty * LDouTaxPrice) - Func.ToTotal(LDouQty * LDouDiscountPrice);
                    LDetail[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = Func.ToTotal(LDouQty * LDouTaxPrice);
                }
                // The rebuilt prices are written back only for sort kind 2 or 3. Other rows keep
                // their stored prices even though their amounts were recomputed.
                if (ClientCommonLibrary.Common.ExtendFuc.In(LDetail.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.sortkind].szDataBaseName), 2, 3))
                {
                    LDetail[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = LDouGatheringPrice;
                    LDetail[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = LDouDiscountPrice;
                    LDetail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = LDouTaxPrice;
                }                
                ResetUnit(Form.MainGrid, LDetail);
                recno++;
                // Rows whose index is below RowCount - 1 are overwritten and the rest are
                // appended, so the grid's trailing new row stays last.
                if (recno < Form.MainGrid.RowCount - 1)//最后一行是新行
                    Form.MainGrid.ModifyRowData(recno, LDetail);
                else
                    Form.MainGrid.AppendRowData(LDetail);
            }
            // Copied settlement records are added to whatever FMulSettledData already holds, then
            // the editors are redrawn. An empty list still triggers the redraw.
            List<IHashObject> LDefs = param.GetValue<List<IHashObject>>("settleds");
            if (LDefs != null)
            {
                foreach (IHashObject LDetail in LDefs)
                {
                    IHashObject LRow = LDetail;
                    TSettledRecord LRecord = new TSettledRecord();
                    LRecord.SetDetailData(LRow);
                    FMulSettledData.Add(LRecord);
                }
                LoadFirstSettledData();
            }
            // Serial numbers are replaced only when the key is present.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Builds the request for a new bill of type vchtype. The header goes in as ndx, the grid
        /// rows are cloned and converted to the base unit, and settlement records and a copy of the
        /// serial numbers are added.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject LRequest = base.PackageCopyData(vchtype);
            IHashObject LNdx = new HashObject();
            LNdx["date"] = billDateEdit.Text;
            LNdx["summary"] = Form.edtSummary.Text;
            LNdx["etypeid"] = Form.edtEType.Value;
            LNdx["efullname"] = Form.edtEType.Text;
            LNdx["ktypeid"] = Form.edtKType.Value;
            LNdx["kfullname"] = Form.edtKType.Text;
            LNdx["dtypeid"] = Form.edtDType.Value;
            LNdx["dfullname"] = Form.edtDType.Text;
            LNdx["userdefined01"] = Form.edtUserDefined01.Text;
            LNdx["userdefined02"] = Form.edtUserDefined02.Text;
            LNdx["userdefined03"] = Form.edtUserDefined03.Text;
            LNdx["userdefined04"] = Form.edtUserDefined04.Text;
            LNdx["userdefined05"] = Form.edtUserDefined05.Text;
            LNdx["userdefined06"] = Form.edtUserDefined06.Text;
            LNdx["userdefined07"] = Form.edtUserDefined07.Text;
            LNdx["userdefined08"] = Form.edtUserDefined08.Text;
            LNdx["userdefined09"] = Form.edtUserDefined09.Text;
            LNdx["userdefined10"] = Form.edtUserDefined10.Text;
            LNdx["userdefined11"] = Form.edtUserDefined11.Text;
            LNdx["userdefined12"] = Form.edtUserDefined12.Text;
            LNdx["userdefined13"] = Form.edtUserDefined13.Text;
            LNdx["userdefined14"] = Form.edtUserDefined14.Text;
            LNdx["userdefined15"] = Form.edtUserDefined15.Text;
            LNdx["userdefined16"] = Form.edtUserDefined16.Text;
            LNdx["mtypeid"] = Form.edtMType.Value;
            LNdx["mfullname"] = Form.edtMType.Text;
            // A retail target (142) gets no total or billtotal from this bill.
            if (vchtype != 142)//非零售单转入
            {
                LNdx["total"] = SumTaxTotal;//含税金额
                LNdx["billtotal"] = LNdx["total"];//单据金额,实际付款
            }
            LNdx["vchtype"] = FBills.vchtype;
            //销售退货 | 零售退货
            if (ExtendFuc.In(vchtype, 11, 151))
            {
                // Only sales return and retail return targets (11, 151) carry over the customer
                // and settlement unit.
                LNdx["btypeid"] = Form.edtBType.Value;
                LNdx["bfullname"] = Form.edtBType.Text;
                LNdx["settlebtypeid"] = Form.edtSettleBType.Value;
                LNdx["settlebfullname"] = Form.edtSettleBType.Text;
            }
            if (vchtype == FBills.vchtype)
            {
                // A copy to the same bill type also carries the gathering date, account, rasure
                // total and real total.
                LNdx["gatheringdate"] = Form.dtpGatheringDate.Text;
                LNdx["atypeid"] = Form.edtOType.Value;
                LNdx["afullname"] = Form.edtOType.Text;
                LNdx["rasuretotal"] = Form.edtRasureTotal.Text;//抹零总金额                
                LNdx["realtotal"] = Form.edtRealTotal.Text;//整单价格折扣
            }
            //检查单据金额是否在明细表中
            if (!CheckDetailLimit(FuncDetailPowers.SumBillTotal))
            {
                // When the detail-power check on the bill total fails, every header amount is
                // zeroed, so no totals travel with the copy.
                LNdx["total"] = 0;
                LNdx["billtotal"] = 0;
                LNdx["rasuretotal"] = 0;
                LNdx["realtotal"] = 0;
            }
            LRequest["ndx"] = LNdx;
            List<IHashObject> LDetailDatas = new List<IHashObject>();
            // When CheckKtypeColExists returns false, each row takes the header warehouse.
            bool LNoKtypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);//单据中是否有从表Ktypeid列
            IList LDatas = Form.MainGrid.SaveData();
            foreach (IHashObject LSrc in LDatas)
            {
                // Each row is cloned so that the grid's own data is left unchanged, and the
                // empty-named key is dropped.
                IHashObject LRow = LSrc.Clone();
                LRow.Remove("");
                // qty comes from baseqty and toqty is reset, so LoadCopyData's qty − toqty later
                // treats the whole quantity as remaining.
                LRow["qty"] = Func.ToQty(LRow.GetValue<double>("baseqty"));
                LRow["toqty"] = 0;
                if (!LNoKtypeCol)
                {
                    LRow["ktypeid"] = Form.edtKType.Value;
                    LRow["kfullname"] = Form.edtKType.Text;
                }                
                // Unit 2 and unit 3 prices are divided by unitrate1 or unitrate2 to match the
                // base-unit quantity. Example: a price of 120 with unitrate1 of 12 becomes 10.
                // Cost price is replaced only when the result exceeds 0.00001.
                if (LRow.GetValue<int>("unit") == 2)
                {
                    LRow["price"] = Func.ToTaxPrice(LRow.GetValue<double>("price") / LRow.GetValue<double>("unitrate1"));
                    LRow["discountprice"] = Func.ToTaxPrice(LRow.GetValue<double>("discountprice") / LRow.GetValue<double>("unitrate1"));
                    LRow["taxprice"] = Func.ToTaxPrice(LRow.GetValue<double>("taxprice") / LRow.GetValue<double>("unitrate1"));
                    double LdouCostPrice = Func.ToTaxPrice(LRow.GetValue<double>("costprice") / LRow.GetValue<double>("unitrate1"));
                    if (LdouCostPrice > 0.00001)
                        LRow["costprice"] = LdouCostPrice;
                }
                else if (LRow.GetValue<int>("unit") == 3)
                {
                    LRow["price"] = Func.ToTaxPrice(LRow.GetValue<double>("price") / LRow.GetValue<double>("unitrate2"));
                    LRow["discountprice"] = Func.ToTaxPrice(LRow.GetValue<double>("discountprice") / LRow.GetValue<double>("unitrate2"));
                    LRow["taxprice"] = Func.ToTaxPrice(LRow.GetValue<double>("taxprice") / LRow.GetValue<double>("unitrate2"));
                    double LdouCostPrice = Func.ToTaxPrice(LRow.GetValue<double>("costprice") / LRow.GetValue<double>("unitrate2"));
                    if (LdouCostPrice > 0.00001)
                        LRow["costprice"] = LdouCostPrice;
                }
                // Bill types listed in DynamicPriceBitVchtypes round prices with ToTaxPrice, and
                // all others use ToPrice.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    LRow["price"] = Func.ToTaxPrice(LRow.GetValue<double>("price"));
                    LRow["discountprice"] = Func.ToTaxPrice(LRow.GetValue<double>("discountprice"));
                    LRow["taxprice"] = Func.ToTaxPrice(LRow.GetValue<double>("taxprice"));
                }
                else
                {
                    LRow["price"] = Func.ToPrice(LRow.GetValue<double>("price"));
                    LRow["discountprice"] = Func.ToPrice(LRow.GetValue<double>("discountprice"));
                    LRow["taxprice"] = Func.ToPrice(LRow.GetValue<double>("taxprice"));
                }
                // For a retail target, every price and amount is zeroed and the discount is set to
                // 1.
                if (vchtype == 142)//零售单，零价销售
                {
                    LRow["price"] = 0;
                    LRow["discountprice"] = 0;
                    LRow["taxprice"] = 0;
                    LRow["total"] = 0;
                    LRow["discount"] = 1;
                    LRow["discounttotal"] = 0;
                    LRow["taxtotal"] = 0;
                    LRow["tax_total"] = 0;
                }
                // Source links and row order are reset so the copy stands alone, and bomtype is
                // set to a fixed value.
                LRow["sourcevchcode"] = 0;
                LRow["sourcevchtype"] = 0;
                LRow["sourcedlyorder"] = 0;
                LRow["dlyorder"] = 0;
                LRow["bomtype"] = "标准BOM";
                LDetailDatas.Add(LRow);//销售退货可以保存退货价格及退货金额
            }
            LRequest["details"] = LDetailDatas;
            List<IHashObject> LDefs = new List<IHashObject>();
            // Settlement records travel only to the same bill type. Other targets receive an empty
            // list.
            if (vchtype == FBills.vchtype)
            {
                foreach (TSettledRecord LRecord in FMulSettledData)
                {
                    LDefs.Add(LRecord.ToHash());
                }
            }
            LRequest["settleds"] = LDefs;
            LRequest["serialno"] = GetSerialNoClone();
            return LRequest;
        }
    }
}
