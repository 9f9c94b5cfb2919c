/*
 * Builds the condition lists for three batch-print screens: purchase bills, purchase orders and
 * purchase requisitions. Each builder appends ConditionSet entries to the inherited
 * returnCondition in a fixed order and returns it, filling values from the inherited queryParams.
 * Helpers such as etypeConditionSet and beginDateConditionSet come from the base class. The bill
 * and order builders add the same sets. The requisition builder replaces bstypeConditionSet and
 * ktypeConditionSet with requester and requesting-department sets.
 */
using System;
using System.Collections.Generic;

using Carpa.Collections;

using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Common;

namespace IndustryTradeClient.BuyManage.Common
{
    /// <summary>
    /// 采购管理报表查询条件生成
    /// </summary>
    public class QueryCondition : ReportQueryCondition
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public QueryCondition() : base() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="queryParams">参数集</param>
        public QueryCondition(TBasicParams queryParams) : base(queryParams) { }

        /// <summary>
        /// 生成采购单批打查询条件
        /// </summary>
        /// <returns>Condition</returns>
        public Condition BillBuyBatchPrintQueryCondition()
        {
            // These two selection options go to every selector built in this method, and all of
            // them share this one list instance.
            List<BaseSelectOption> paramsList = new List<BaseSelectOption>() { BaseSelectOption.Equal, BaseSelectOption.EqualTo };
            // Entries go into the list in the order they are added, so reordering these calls
            // reorders the conditions.
            returnCondition.conditionSetType.Add(etypeConditionSet(paramsList, "经 办 人"));
            returnCondition.conditionSetType.Add(bstypeConditionSet(paramsList));
            returnCondition.conditionSetType.Add(dtypeConditionSet(paramsList));
            returnCondition.conditionSetType.Add(ktypeConditionSet(paramsList, "收货仓库"));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            // A new ConditionSet is needed for each entry because the earlier object is already in
            // the list. Changing it in place would change that entry instead.
            baseConditionSet = new ConditionSet();
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.baseType = BasicType.BasicSelect;
            baseConditionSet.caption = "摘      要";
            // Prefilled from queryParams.Summary.
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(paramsList, "制 单 人"));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "是否包含未审核单据";
            baseConditionSet.paramName = ParamsName.EnableBillConfirm;
            baseConditionSet.baseType = BasicType.Other;
            // The checkbox state is ShowBill converted with Convert.ToBoolean. The entry is a
            // checkbox rather than a basic-data selector, which is why it uses BasicType.Other.
            baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            baseConditionSet.queryType = LabelQueryType.CheckboxType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 生成采购订单批打查询条件
        /// </summary>
        /// <returns>Condition</returns>
        public Condition BillBuyOrderBatchPrintQueryCondition()
        {
            // Builds the same sequence of sets as BillBuyBatchPrintQueryCondition, entry for
            // entry, including captions and the closing checkbox.
            List<BaseSelectOption> paramsList = new List<BaseSelectOption>() { BaseSelectOption.Equal, BaseSelectOption.EqualTo };
            returnCondition.conditionSetType.Add(etypeConditionSet(paramsList, "经 办 人"));
            returnCondition.conditionSetType.Add(bstypeConditionSet(paramsList));
            returnCondition.conditionSetType.Add(dtypeConditionSet(paramsList));
            returnCondition.conditionSetType.Add(ktypeConditionSet(paramsList, "收货仓库"));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.baseType = BasicType.BasicSelect;
            baseConditionSet.caption = "摘      要";
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(paramsList, "制 单 人"));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "是否包含未审核单据";
            baseConditionSet.paramName = ParamsName.EnableBillConfirm;
            baseConditionSet.baseType = BasicType.Other;
            baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            baseConditionSet.queryType = LabelQueryType.CheckboxType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 采购申请批打条件查询集
        /// </summary>
        /// <returns>范围值集合</returns>
        public Condition BillBuyRequisitionBatchPrintQueryCondition()
        {
            // Uses only the handler and dtype selectors from the shared set; the requester and
            // department selectors below take the place of the other two.
            List<BaseSelectOption> paramsList = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.EqualTo };
            returnCondition.conditionSetType.Add(etypeConditionSet(paramsList, "经 办 人"));
            returnCondition.conditionSetType.Add(dtypeConditionSet(paramsList));

            #region 自定义信息
            // The requester uses the employee selector under Custom1TypeId. An empty string
            // becomes "00000" before it is passed on. A null value is not equal to string.Empty,
            // so it passes through unchanged.
            baseConditionSet = new ConditionSet()
            {
                baseType = BasicType.Employee,
                paramName = ParamsName.Custom1TypeId,
                typeid = queryParams.Custom1TypeId == string.Empty ? "00000" : queryParams.Custom1TypeId,
                selectOptions = paramsList,
                caption = "请 购 人"
            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Department selector under Custom2TypeId, with the same rule that turns an empty
            // string into "00000".
            baseConditionSet = new ConditionSet()
            {
                baseType = BasicType.Department,
                paramName = ParamsName.Custom2TypeId,
                typeid = queryParams.Custom2TypeId == string.Empty ? "00000" : queryParams.Custom2TypeId,
                selectOptions = paramsList,
                caption = "请购部门"
            };
            
            #endregion

            // Adds the department set built above, so it comes right after the requester set and
            // before the bill number.
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.baseType = BasicType.BasicSelect;
            baseConditionSet.caption = "摘      要";
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The rest matches the tail of the other two builders: preparer, begin date, end date,
            // then the checkbox for unconfirmed bills.
            returnCondition.conditionSetType.Add(etype2ConditionSet(paramsList, "制 单 人"));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "是否包含未审核单据";
            baseConditionSet.paramName = ParamsName.EnableBillConfirm;
            baseConditionSet.baseType = BasicType.Other;
            baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            baseConditionSet.queryType = LabelQueryType.CheckboxType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
    }
}
