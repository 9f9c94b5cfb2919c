/*
 * Copies a purchase bill into and out of a hash so one bill can seed another, and keeps the
 * settlement partner, AR/AP label and gathering date in step with the form. PackageCopyData reads
 * the header controls and the main grid into an "ndx" header hash, a "details" row list,
 * "settleds" and "serialno". LoadCopyData reads the same keys back, fills the header controls,
 * rebuilds the grid rows from the remaining quantities and reloads the settlement records.
 * FMulSettledData is shared: LoadCopyData adds records to it and PackageCopyData writes them out.
 * The old* fields hold the partner ids taken at load or selector-open time so that later
 * selections can detect a change.
 */
using System;
using System.Collections.Generic;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using CommonClient.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using System.Windows;
using CommonClient;
using CommonServer;
using System.Collections;
using CommonClient.Bills;
using CommonServer.Bills.Proxy;

namespace IndustryTradeClient.BuyManage.Bills
{
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Partner ids captured by LoadCopyData and by DoSettleBtypeSelectorInit;
        /// DoSettleBTypeSelected compares the new settlement id with oldSettleBtypeId before it
        /// refreshes the AR/AP label.
        /// </summary>
        private string oldBTypeId = "";
        private string oldSettleBtypeId = "";
        private string oldSettleBtypeId2 = "";
        private string oldBTypeId2 = "";
        private double oldRealTotal = 0;
        private double oldAccountTotal = 0;
        private bool vchOtherUsed = false;
        /// <summary>
        /// Holds TSettledRecord objects. LoadCopyData fills it from "settleds", and PackageCopyData
        /// turns each one back into a hash.
        /// </summary>
        private IList FMulSettledData = new ArrayList();
        public BillBuyAction(BillBuyForm form)
            : base(form)
        {
        }

        public BillBuyAction()
        {
        }

        protected override BillBuyForm CreateForm()
        {
            // The form layout is read from the gaml resource instead of being built in code.
            return GamlReader.LoadForm<BillBuyForm>("BuyManage/Bills/BillBuy.gaml");
        }
        protected override void LoadCopyData(IHashObject param)
        {
            // The base load runs first, so an empty copy still gets the base handling before this
            // method returns.
            base.LoadCopyData(param);
            //
            IList details = param.GetValue<IList>("details");
            // With no detail rows the method stops here, and the header controls, grid and
            // settlement data are left untouched.
            if (details == null || details.Count == 0) return;
            //
            IHashObject ndx = param.GetValue<IHashObject>("ndx");

            Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");

            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");

            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");

            Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            

            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);

            // A settlement partner carried in the copy data wins; otherwise the service looks one
            // up from the bill partner just set above.
            if (!string.IsNullOrEmpty(ndx.GetValue<string>("settlebtypeid")))
            {
                Form.edtSettleBType.Value = ndx.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = ndx.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject hashObj = Service.GetSettleBtype(Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = hashObj.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = hashObj.GetValue<string>("bfullname", "");
            }

            Form.dtpGatheringDate.Text = ndx.GetValue<string>("gatheringdate");

            // These become the baseline ids that later selections compare against.
            oldBTypeId = Form.edtBType.Value.ToString();
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString();

            // The AR/AP label shows the settlement partner's current balance.
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(oldSettleBtypeId));
            // This overwrites the gathering date set from the copy data with one derived from the
            // partner and the bill date.
            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), this.billDateEdit.Text);
            //
            int line = 0;
            // The grid is cleared before rows are written, so no rows from an earlier bill remain.
            Form.MainGrid.Clear();
            IHashObject di;
            double mQty = 0, mGoodsQty = 0;
            double mPrice = 0, mDiscountPrice = 0, mTaxPrice = 0;
            foreach (IHashObject row in details)
            {
                di = row;
                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString()))
                    di["btypeothercode"] = "";
                // The tbqty field is reset to 0 on every copied row.
                di[FBills.BillMainFields[TBillColumnNumField.tbqty].szDataBaseName] = 0;
                // A row with no source voucher code takes its own "number" value.
                if (di.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.sourcevchcode].szDataBaseName).Equals(string.Empty))
                    di[FBills.BillMainFields[TBillColumnNumField.sourcevchcode].szDataBaseName] = di.GetValue<string>("number");
                //计算单价、税额
                mQty = di.GetValue<double>("qty");
                mGoodsQty = di.GetValue<double>("toqty");

                mPrice = di.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                mDiscountPrice = di.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                mTaxPrice = di.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                // Unit prices are derived from the row totals. For example, total 100 and qty 4
                // give price 25. A zero qty sets every price to 0 and avoids dividing by zero.
                if (Math.Abs(mQty) > 0)
                {
                    mPrice = di.GetValue<double>("total") / mQty;
                    mDiscountPrice = di.GetValue<double>("discounttotal") / mQty ;
                    mTaxPrice = di.GetValue<double>("tax_total") / mQty;
                }
                else
                {
                    mPrice = 0; mDiscountPrice = 0; mTaxPrice = 0;
                }
                // When the completed qty (toqty) differs from qty, the row is cut down to the
                // remainder. For example, qty 10 and toqty 4 give qty2 and baseqty 6 and total
                // ToTotal(6*25)=150. taxprice_total becomes the tax-inclusive amount minus the
                // discounted amount.
                if (Math.Abs(mQty - mGoodsQty) > 0.00001)
                {
                    //如果完成数不等于数量
                    //更新基本数量档＝原数量-入库数量
                    //更新金额=更新的基本数量档＊单价
                    di[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                    di[FBills.BillMainFields[TBillColumnNumField.qty2].szDataBaseName] = mQty - mGoodsQty;
                    di[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = mQty - mGoodsQty;
                    di[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal((mQty - mGoodsQty) * mPrice);
                    di[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = Func.ToTotal((mQty - mGoodsQty) * mDiscountPrice);
                    di[FBills.BillMainFields[TBillColumnNumField.taxprice_total].szDataBaseName] = Func.ToTotal((mQty - mGoodsQty) * mTaxPrice) - Func.ToTotal((mQty - mGoodsQty) * mDiscountPrice);
                    di[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = Func.ToTotal((mQty - mGoodsQty) * mTaxPrice);
                }
                // Only rows whose opertype is 2 or 3 get the derived prices written back; other
                // rows keep their stored price fields.
                if (ExtendFuc.In(di.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.opertype].szDataBaseName), 2, 3))
                {
                    di[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = mPrice;
                    di[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = mDiscountPrice;
                    di[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = mTaxPrice;
                }
                ResetUnit(Form.MainGrid, di);
                line++;
                // line is increased before this test. A row overwrites an existing grid row while
                // the index is below RowCount-1 and is appended after that.
                if (line < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(line, di, true);
                else
                    Form.MainGrid.AppendRowData(di);
            }
            //加载多次收款数据
            List<IHashObject> settleds = param.GetValue<List<IHashObject>>("settleds");
            // When "settleds" is missing, FMulSettledData is left as it is and the first
            // settlement is not reloaded.
            if (settleds != null)
            {
                foreach (var item in settleds)
                {
                    di = item;
                    TSettledRecord T = new TSettledRecord();
                    T.SetDetailData(di);
                    FMulSettledData.Add(T);
                }
                //加载初始化数据
                LoadFirstSettledData(true);
            }
            //加载批次数据
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }
        protected override IHashObject PackageCopyData(int vchtype)
        {
            // The header fields that are written depend on the target vchtype passed in. The
            // "vchtype" entry, however, always records this bill's own type.
            IHashObject copyData = base.PackageCopyData(vchtype);
            //主信息
            IHashObject ndx = new HashObject();
            ndx["date"] = billDateEdit.Text;
            ndx["summary"] = Form.edtSummary.Text;
            // The partner is copied only for target types 34 and 150. The gathering date and
            // settlement partner are copied only when the target type equals this bill's type.
            if (ExtendFuc.In(vchtype, 34, 150))
            {
                ndx["btypeid"] = Form.edtBType.Value;
                ndx["bfullname"] = Form.edtBType.Text;
            }
            if (vchtype == FBills.vchtype)
            {
                ndx["gatheringdate"] = Form.dtpGatheringDate.Text;
                ndx["settlebtypeid"] = Form.edtSettleBType.Value;
                ndx["settlebfullname"] = Form.edtSettleBType.Text;
            }
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;

            // For target type 21 the store goes under the ktypeid2/kfullname2 keys instead of
            // ktypeid/kfullname.
            if(vchtype == 21)
            {
                ndx["ktypeid2"] = Form.edtKType.Value;
                ndx["kfullname2"] = Form.edtKType.Text;
            }
            else
            {
                ndx["ktypeid"] = Form.edtKType.Value;
                ndx["kfullname"] = Form.edtKType.Text;
            }
           

            ndx["dtypeid"] = Form.edtDType.Value;
            ndx["dfullname"] = Form.edtDType.Text;
      
            #region 自定义项
            ndx["userdefined01"] = Form.edtUserDefined01.Text;
            ndx["userdefined02"] = Form.edtUserDefined02.Text;
            ndx["userdefined03"] = Form.edtUserDefined03.Text;
            ndx["userdefined04"] = Form.edtUserDefined04.Text;
            ndx["userdefined05"] = Form.edtUserDefined05.Text;
            ndx["userdefined06"] = Form.edtUserDefined06.Text;
            ndx["userdefined07"] = Form.edtUserDefined07.Text;
            ndx["userdefined08"] = Form.edtUserDefined08.Text;
            ndx["userdefined09"] = Form.edtUserDefined09.Text;
            ndx["userdefined10"] = Form.edtUserDefined10.Text;
            ndx["userdefined11"] = Form.edtUserDefined11.Text;
            ndx["userdefined12"] = Form.edtUserDefined12.Text;
            ndx["userdefined13"] = Form.edtUserDefined13.Text;
            ndx["userdefined14"] = Form.edtUserDefined14.Text;
            ndx["userdefined15"] = Form.edtUserDefined15.Text;
            ndx["userdefined16"] = Form.edtUserDefined16.Text;
            #endregion  自定义项

            ndx["mtypeid"] = Form.edtMType.Value;
            ndx["mfullname"] = Form.edtMType.Text;

            // total and billtotal both carry SumTaxTotal.
            ndx["total"] = SumTaxTotal;
            ndx["billtotal"] = ndx["total"];

            ndx["vchtype"] = FBills.vchtype;
            copyData["ndx"] = ndx;

            //从表信息

            List<IHashObject> dts = new List<IHashObject>();
            // When the grid has no store column, every copied row takes the header store instead.
            bool ktypeincol = BillFunction.CheckKtypeColExists(Form.MainGrid);
            IList details = Form.MainGrid.SaveData();
            foreach (IHashObject grid_row in details)
            {
                // Each row is cloned and then edited, so the changes go to the copy and not to the
                // row objects returned by SaveData. The entry with an empty key is dropped.
                IHashObject fromrow = grid_row.Clone();
                fromrow.Remove("");
                // qty is rebuilt from baseqty, and the completed counts are zeroed so the new bill
                // starts with nothing done.
                fromrow["qty"] = Func.ToQty(fromrow.GetValue<double>("baseqty"));
                fromrow["toqty"] = 0;
                fromrow["toqty2"] = 0;
                fromrow["toqty3"] = 0;
                if (!ktypeincol)
                {
                    fromrow["ktypeid"] = Form.edtKType.Value;
                    fromrow["kfullname"] = Form.edtKType.Text;
                }
                double _price = 0;
                // Prices in the second or third unit are converted to the base unit by dividing by
                // that unit's rate. For example, unit 2, price 120 and unitrate1 12 give 10.
                // costprice is replaced only when the converted value is positive.
                if (fromrow.GetValue<int>("unit") == 2)
                {
                    fromrow["price"] = Func.ToTaxPrice(fromrow.GetValue<double>("price") / fromrow.GetValue<double>("unitrate1"));
                    fromrow["discountprice"] = Func.ToTaxPrice(fromrow.GetValue<double>("discountprice") / fromrow.GetValue<double>("unitrate1"));
                    fromrow["taxprice"] = Func.ToTaxPrice(fromrow.GetValue<double>("taxprice") / fromrow.GetValue<double>("unitrate1"));
                    _price = Func.ToTaxPrice(fromrow.GetValue<double>("costprice") / fromrow.GetValue<double>("unitrate1"));
                    if (_price > 0.00001)
                        fromrow["costprice"] = _price;
                }
                else if (fromrow.GetValue<int>("unit") == 3)
                {
                    fromrow["price"] = Func.ToTaxPrice(fromrow.GetValue<double>("price") / fromrow.GetValue<double>("unitrate2"));
                    fromrow["discountprice"] = Func.ToTaxPrice(fromrow.GetValue<double>("discountprice") / fromrow.GetValue<double>("unitrate2"));
                    fromrow["taxprice"] = Func.ToTaxPrice(fromrow.GetValue<double>("taxprice") / fromrow.GetValue<double>("unitrate2"));
                    _price = Func.ToTaxPrice(fromrow.GetValue<double>("costprice") / fromrow.GetValue<double>("unitrate2"));
                    if (_price > 0.00001)
                        fromrow["costprice"] = _price;
                }
                // Rounding uses ToTaxPrice for vchtypes in DynamicPriceBitVchtypes and ToPrice for
                // all others.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    fromrow["price"] = Func.ToTaxPrice(fromrow.GetValue<double>("price"));
                    fromrow["discountprice"] = Func.ToTaxPrice(fromrow.GetValue<double>("discountprice"));
                    fromrow["taxprice"] = Func.ToTaxPrice(fromrow.GetValue<double>("taxprice"));
                }
                else
                {
                    fromrow["price"] = Func.ToPrice(fromrow.GetValue<double>("price"));
                    fromrow["discountprice"] = Func.ToPrice(fromrow.GetValue<double>("discountprice"));
                    fromrow["taxprice"] = Func.ToPrice(fromrow.GetValue<double>("taxprice"));
                }
                // A row whose rounded qty is zero carries zero prices.
                if (Math.Abs(fromrow.GetValue<double>("qty")) < 0.00001)
                {
                    fromrow["price"] = 0;
                    fromrow["discountprice"] = 0;
                    fromrow["taxprice"] = 0;

                }
                // Source links and the row order are cleared, so the copied rows are not tied to
                // this bill's rows. bomtype is set to a fixed label.
                fromrow["sourcevchcode"] = 0;
                fromrow["sourcevchtype"] = 0;
                fromrow["sourcedlyorder"] = 0;
                fromrow["sourcevchcode2"] = 0;
                fromrow["sourcevchtype2"] = 0;
                fromrow["sourcedlyorder2"] = 0;
                fromrow["dlyorder"] = 0;
                fromrow["bomtype"] = "标准BOM";
                dts.Add(fromrow);
            }
            copyData["details"] = dts;

            //添加多次收款数据
            List<IHashObject> settled = new List<IHashObject>();
            // Settlement records are copied only when the target type equals this bill's type.
            // Otherwise "settleds" is an empty list, not a missing key.
            if (vchtype == FBills.vchtype)
            {
                foreach (TSettledRecord item in FMulSettledData)
                {
                    settled.Add(item.ToHash());
                }
            }
            copyData["settleds"] = settled;

            //序列号
            copyData["serialno"] = GetSerialNoClone();


            return copyData;
        }

        /// <summary>
        /// After the base date handling, the gathering date is worked out again from the partner
        /// and the new bill date.
        /// </summary>
        protected override void  AfterBillDateChange()
        {
            base.AfterBillDateChange();
            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), this.billDateEdit.Text);
        }

        /// <summary>
        /// The change handling runs first. The AR/AP label is refreshed only while adding or during
        /// a negative add, and only when the id differs from the one captured when the selector
        /// opened.
        /// </summary>
        internal void DoSettleBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
            string tempSettleBTypeId = Form.edtSettleBType.Value.ToString().Trim();

            if ((BillState == TBillState.Add || BillModifyState == TBillModifyState.NegativeAdd) && !tempSettleBTypeId.Equals(oldSettleBtypeId))
                Form.lbArAp.Text = GetBtypeCurrentARAP(tempSettleBTypeId).ToString();
        }
        /// <summary>
        /// The id is captured when the selector opens, so that DoSettleBTypeSelected can tell
        /// whether the user picked a different partner.
        /// </summary>
        internal void DoSettleBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        
        }
        protected override void ModifyClickAfter()
        {

            // The base handling runs before the first settlement entry is reloaded, with the same
            // argument that LoadCopyData uses.
            base.ModifyClickAfter();
            //加载第一个收款方式 可修改的时候
            LoadFirstSettledData(true);        

        }
    }
}
