/*
 * Builds the lists of query conditions shown before batch printing several kinds of stock bills,
 * with one method per bill kind. Each method builds a show-and-sort option list and appends
 * condition sets to the inherited returnCondition, then returns it. Some sets come from inherited
 * helpers; others are built inline in the inherited baseConditionSet field. Prefilled values come
 * from the inherited queryParams. The methods differ only in which sets they add and in what
 * order. They append rather than replace, so a returned Condition also holds whatever
 * returnCondition already had before the call.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace IndustryTradeClient.StockManage.Common
{
    /// <summary>
    /// Stock-management variant of ReportQueryCondition that adds the batch-print builders; it
    /// declares no fields and works only through inherited members.
    /// </summary>
    public class QueryCondition : ReportQueryCondition
    {
        public QueryCondition()
        { }

        /// <summary>
        /// The builders below read queryParams.KTypeId2, Summary and ShowBill directly, so
        /// queryParams must be set before they are called; this overload forwards it to the base.
        /// </summary>
        public QueryCondition(ClientCommonLibrary.Common.TBasicParams queryParams)
            : base(queryParams)
        { }


        #region 单据查询条件

        /// <summary>
        /// 变价调拨单批量打印查询条件
        /// </summary>
        public Condition BillPriceAllotBatchPrintQueryCondition()
        {
            // One option list is created per call and passed to every helper that takes options,
            // so each of those sets gets the same show and sort options.
            var seTypes = new List<BaseSelectOption>
            {
                BaseSelectOption.ShowOption,
                BaseSelectOption.SortOption
            };

            // This bill kind has two warehouse roles: the receiving warehouse comes from the ktype
            // helper with its caption overridden, and the shipping warehouse is built inline
            // below.
            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            returnCondition.conditionSetType.Add(ktypeConditionSet(seTypes, "收货仓库"));

            // Only an exact string.Empty is replaced: a KTypeId2 of "" gives typeid "00000", while
            // "0001" is kept as is. A null KTypeId2 does not equal string.Empty and passes through
            // unchanged.
            baseConditionSet = new ConditionSet
            {
                baseType = BasicType.PopList,
                paramName = ParamsName.ktypeid2,
                typeid = queryParams.KTypeId2 == string.Empty ? "00000" : queryParams.KTypeId2,
                selectOptions = seTypes,
                caption = "发货仓库"
            };

            // Each inline set is added before baseConditionSet is reassigned a few lines later.
            // The list keeps its own reference, so the reassignment leaves the added set intact.
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));

            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            // The summary box is prefilled from queryParams.Summary, so a repeated query shows the
            // last entered text.
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            // A second employee condition, captioned as the bill maker, is kept separate from the
            // handling-person condition at the top.
            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            // Begin and end dates are added as a pair right after the employee conditions; their
            // values come from the inherited helpers.
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Convert.ToBoolean turns ShowBill into the initial check state; a value it cannot
            // convert throws instead of leaving the box unchecked.
            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            // The shared returnCondition instance is returned, not a copy, so later changes to it
            // are visible to the caller.
            return returnCondition;
        }

        /// <summary>
        /// 调价单批量打印查询条件
        /// </summary>
        public Condition BillChangePriceBatchPrintQueryCondition()
        {
            // Unlike the other bill kinds here, the price-change bill adds no warehouse or unit
            // condition, only employee, department, number, summary, maker, dates and the
            // unaudited flag.
            var seTypes = new List<BaseSelectOption>
            {
                BaseSelectOption.ShowOption,
                BaseSelectOption.SortOption
            };

            // Order matters because sets are appended in sequence: handling person, then
            // department, then bill number.
            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Same unaudited-bills checkbox as in the allot builder, with fuzzy query type and
            // state from ShowBill.
            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 其他出库单批量打印查询条件
        /// </summary>
        public Condition BillOtherOutLibBatchPrintQueryCondition()
        {
            var seTypes = new List<BaseSelectOption>
            {
                BaseSelectOption.ShowOption,
                BaseSelectOption.SortOption
            };

            // Other-outbound bills filter by a single warehouse through the helper's default
            // caption, not by a receiving and shipping pair.
            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            returnCondition.conditionSetType.Add(ktypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            // The btype condition is added for this kind and for other-inbound bills, but not for
            // gain or loss bills.
            returnCondition.conditionSetType.Add(btypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 其他入库单批量打印查询条件
        /// </summary>
        public Condition BillOtherInLibBatchPrintQueryCondition()
        {
            var seTypes = new List<BaseSelectOption>
            {
                BaseSelectOption.ShowOption,
                BaseSelectOption.SortOption
            };

            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            // Other-inbound bills use the same sequence as other-outbound: employee, warehouse,
            // department, btype, then bill number.
            returnCondition.conditionSetType.Add(ktypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(btypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Closes the list with the unaudited-bills checkbox, as in the outbound builder.
            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 溢余单批量打印查询条件
        /// </summary>
        public Condition BillGainBatchPrintQueryCondition()
        {
            var seTypes = new List<BaseSelectOption>
            {
                BaseSelectOption.ShowOption,
                BaseSelectOption.SortOption
            };

            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            // Gain bills keep the warehouse condition but skip btype, going straight from
            // department to bill number.
            returnCondition.conditionSetType.Add(ktypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The unaudited flag is added last, after the date pair.
            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 报损单批量打印查询条件
        /// </summary>
        public Condition BillLoseBatchPrintQueryCondition()
        {
            var seTypes = new List<BaseSelectOption>
            {
                BaseSelectOption.ShowOption,
                BaseSelectOption.SortOption
            };

            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            // Loss bills add the same sets in the same order as gain bills.
            returnCondition.conditionSetType.Add(ktypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Same checkbox construction as the other builders, again prefilled from ShowBill.
            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 期初代销商充寄任务单批量打印查询条件
        /// </summary>
        public Condition BillIniProxySaleWTAllotBatchPrintQueryCondition()
        {
            // For this opening-balance bill kind, the bctype condition is added first, before the
            // handling person.
            var seTypes = new List<BaseSelectOption> { BaseSelectOption.ShowOption, BaseSelectOption.SortOption };
            // Putting bctype at the front changes the order of the resulting list relative to the
            // other builders.
            returnCondition.conditionSetType.Add(bctypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            // This builder ends with the date pair and adds no unaudited-bills checkbox, so
            // ShowBill is never read here.
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 期初库存单批量打印查询条件
        /// </summary>
        public Condition BillIniGoodsStockBatchPrintQueryCondition()
        {
            var seTypes = new List<BaseSelectOption> { BaseSelectOption.ShowOption, BaseSelectOption.SortOption };

            returnCondition.conditionSetType.Add(etypeConditionSet(seTypes, "经 办 人"));
            // Opening-stock bills add a bstype condition right after the handling person.
            returnCondition.conditionSetType.Add(bstypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(dtypeConditionSet(seTypes));
            // Here the warehouse is added after the department, whereas the other builders add it
            // before the department.
            returnCondition.conditionSetType.Add(ktypeConditionSet(seTypes));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet
            {
                paramName = ParamsName.summary,
                baseType = BasicType.TextBox,
                caption = "摘      要",
                text = queryParams.Summary
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(seTypes, "制 单 人"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Unlike the opening proxy-sale builder, this opening-balance kind does include the
            // unaudited-bills checkbox.
            baseConditionSet = new ConditionSet
            {
                caption = "是否包含未审核单据",
                paramName = ParamsName.showbill,
                baseType = BasicType.CheckBox,
                isChecked = Convert.ToBoolean(queryParams.ShowBill),
                queryType = LabelQueryType.Fuzzy
            };

            returnCondition.conditionSetType.Add(baseConditionSet);
            // Returns returnCondition holding handling person, bstype, department, warehouse,
            // number, summary, maker, both dates and the unaudited flag, in that order.
            return returnCondition;
        }

        #endregion
    }
}
