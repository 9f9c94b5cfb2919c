/*
 * Builds the query-condition forms for several report and bill-picker screens. Each method appends
 * ConditionSet entries to the shared returnCondition in the order the fields appear, then returns
 * that same object, so sets added by an earlier call on the same instance are still there. Most
 * entries come from shared builders such as ptypeConditionSet or beginDateConditionSet, each given
 * a list of BaseSelectOption values. Hand-built sets fill in the caption, control type, parameter
 * name and preselected value from queryParams. Several methods reuse the baseConditionSet field as
 * scratch, so after a call it holds whatever was built last.
 */
using System.Collections.Generic;
using System.Collections;
using CommonServer.Common.Proxy;
using ClientCommonLibrary.Common;
using CommonServer.Common;

namespace CommonClient.Common
{
    /// <summary>
    /// 报表查询查询条件
    /// </summary>
    public partial class ReportQueryCondition 
    {
        #region 进销存报表类公共条件
        /// <summary>
        /// 进销存报表类公共条件
        /// </summary>
        /// <returns></returns>
        public Condition BtypeSaleGiveGatherCondition()
        {
            // Insert and Update are passed to every picker in this method, and the shared employee
            // set is recaptioned before it is added.
            List<BaseSelectOption> Optionids = new List<BaseSelectOption>{BaseSelectOption.Insert ,BaseSelectOption.Update };

            returnCondition.conditionSetType.Add(bctypeConditionSet(Optionids));
            ConditionSet c = etypeConditionSet(Optionids);
            c.caption = "经 办 人";
            returnCondition.conditionSetType.Add(c);
            returnCondition.conditionSetType.Add(ptypeConditionSet(Optionids));
            returnCondition.conditionSetType.Add(dtypeConditionSet(Optionids));
            returnCondition.conditionSetType.Add(ktypeConditionSet(Optionids));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion

        #region 单一商品成分取样报表类公共条件
        /// <summary>
        /// 单一商品成分取样报表类公共条件
        /// </summary>
        /// <returns></returns>
        public Condition OneGoodsAssayShow() {
            // Only Insert is offered here, and the goods picker is marked required.
            List<BaseSelectOption> Optionids = new List<BaseSelectOption> { BaseSelectOption.Insert };

            baseConditionSet = ptypeConditionSet(Optionids);
            baseConditionSet.required = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "年    度";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.CompoundList;
            baseConditionSet.paramName = ParamsName.Year;
            baseConditionSet.queryType = LabelQueryType.Label;
            // The preselected year is queryParams.SelectIndex as text; when SelectIndex is 0, the
            // current year from Service is used instead, and any other value is kept as it is.
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            if (queryParams.SelectIndex == 0) baseConditionSet.typeid = Service.GetCurrentYear().ToString();

            // Each year returned by GetYearListFromOpenYear becomes one drop-down entry whose
            // value and caption are the same text.
            IList list = Service.GetYearListFromOpenYear();
            for (int i = 0; i < list.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(list[i].ToString(), list[i].ToString()));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            // Dates are not saved for this condition, unlike CondBillQueryBill, which sets
            // canSaveDate to true.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        #endregion

        #region 发票查询
        /// <summary>
        /// 发票查询条件
        /// </summary>
        /// <returns></returns>
        public Condition InvoicePtype() {
            List<BaseSelectOption> Optionids = new List<BaseSelectOption> { BaseSelectOption.Insert, BaseSelectOption.Update };

            // Only the btype picker is used here, not the combined bctype one.
            returnCondition.conditionSetType.Add(btypeConditionSet(Optionids));

            List<BaseSelectOption> Optionids2 = new List<BaseSelectOption> { BaseSelectOption.Update };

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据类型";
            baseConditionSet.baseType = BasicType.CompoundList;
            baseConditionSet.paramName = ParamsName.Mode;
            // Entry values 0 to 6 are the mode codes: 0 for all, then purchase, purchase return,
            // sales, sales return, payable expense and consignment settlement bills. typeid
            // preselects the entry that matches queryParams.LMode, e.g. LMode 3 preselects the
            // sales bill.
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "采购单"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "采购退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("3", "销售单"));
            baseConditionSet.dropListData.Add(new DropDataList("4", "销售退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("5", "应付费用单"));
            baseConditionSet.dropListData.Add(new DropDataList("6", "委托结算单"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            baseConditionSet.queryType = LabelQueryType.MidLabelFirstBtn;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            // The invoice number is typed freely and is carried in the Comment parameter.
            baseConditionSet.caption = "发 票 号";
            baseConditionSet.baseType = BasicType.EditBox;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The shared employee picker is reused, captioned as the person who issued the
            // invoice.
            ConditionSet c = etypeConditionSet(Optionids);
            c.caption = "开 票 人";
            returnCondition.conditionSetType.Add(c);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }
        #endregion

        #region 单据查询流水账
        /// <summary>
        /// 单据查询流水账查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillQueryBill() {
            // Uses the PrevWeek and PrevDay defaults instead of the parameterless date builders.
            returnCondition.conditionSetType.Add(beginDateConditionSet(DefaultDateType.PrevWeek));
            returnCondition.conditionSetType.Add(endDateConditionSet(DefaultDateType.PrevDay));

            returnCondition.canSaveDate = true;

            return returnCondition;
        }
        #endregion

        #region 选择调拨单
        /// <summary>
        /// 选择调拨单
        /// </summary>
        /// <returns></returns>
        public Condition CondBillStockAllotSelectAllot() {
            List<BaseSelectOption> OptionIds = new List<BaseSelectOption>();
            OptionIds.Add(BaseSelectOption.Update);
            OptionIds.Add(BaseSelectOption.Insert);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(ptypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(MtypeConditionSet(OptionIds));
            // The bill number set is given a caption and a bill-type code string, which are passed
            // on as they are.
            returnCondition.conditionSetType.Add(BillNumberConditionSet("调拨单编号", "21"));
            return returnCondition;
        }
        #endregion

        #region 选择拒收通知单
        /// <summary>
        /// 选择拒收通知单
        /// </summary>
        /// <returns></returns>
        public Condition CondRejectNotice()
        {
            List<BaseSelectOption> OptionIds = new List<BaseSelectOption>();
            OptionIds.Add(BaseSelectOption.Update);
            OptionIds.Add(BaseSelectOption.Insert);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // Supplier-side bstype picker; the employee picker gets its caption through the
            // two-argument overload instead of being recaptioned afterwards.
            returnCondition.conditionSetType.Add(bstypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(etypeConditionSet(OptionIds,"经 办 人"));
            returnCondition.conditionSetType.Add(BillNumberConditionSet("送检单号", "146"));
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "拒收通知单号";
            baseConditionSet.baseType = BasicType.EditBox;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            // The rejection notice number edit box is passed through HideAll before being added,
            // and like the invoice number it uses the Comment parameter.
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));

            return returnCondition;
        }
        #endregion
         
        #region 选择销售单
        public Condition CondSaleOrderSelectSaleOffer()
        {
            List<BaseSelectOption> OptionIds = new List<BaseSelectOption>();
            OptionIds.Add(BaseSelectOption.Update);
            OptionIds.Add(BaseSelectOption.Insert);

            // Same dates-first layout as the other pickers, without a bill number field.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(etypeConditionSet(OptionIds, "经 办 人"));
            returnCondition.conditionSetType.Add(bctypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(ptypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(MtypeConditionSet(OptionIds));
            return returnCondition;
        }
        #endregion
    
        #region 选择销售退货单
        public Condition CondSaleBackSelectSale()
        {
            List<BaseSelectOption> OptionIds = new List<BaseSelectOption>();
            OptionIds.Add(BaseSelectOption.Update);
            OptionIds.Add(BaseSelectOption.Insert);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(ptypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(bctypeConditionSet(OptionIds));
            // A second bctype picker is built and retargeted to Ctype2 as the settlement unit,
            // separate from the one added just above. When queryParams.CTypeId2 is empty, typeid
            // falls back to the string 00000; any other value is kept.
            baseConditionSet = bctypeConditionSet(OptionIds);
            baseConditionSet.caption = "结算单位";
            baseConditionSet.paramName = ParamsName.Ctype2;
            baseConditionSet.typeid = queryParams.CTypeId2==string.Empty?"00000":queryParams.CTypeId2;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(MtypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(BillNumberConditionSet("销售单号", "11"));
            return returnCondition;
        }

        #endregion
    
        #region 选择采购退货单

        public Condition CondBuyBackSelectBuy()
        {
            List<BaseSelectOption> OptionIds = new List<BaseSelectOption>();
            OptionIds.Add(BaseSelectOption.Update);
            OptionIds.Add(BaseSelectOption.Insert);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(ptypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(bstypeConditionSet(OptionIds));
            // Mirrors CondSaleBackSelectSale on the supplier side: a second bstype picker bound to
            // Stype2, with the same 00000 fallback for an empty STypeId2.
            baseConditionSet = bstypeConditionSet(OptionIds);
            baseConditionSet.caption = "结算单位";
            baseConditionSet.paramName = ParamsName.Stype2;
            baseConditionSet.typeid = queryParams.STypeId2 == string.Empty ? "00000" : queryParams.STypeId2;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(MtypeConditionSet(OptionIds));
            returnCondition.conditionSetType.Add(BillNumberConditionSet("采购单号", "34"));
            return returnCondition;
        }

        #endregion
    }
}
