/*
 * Builds the query dialog for batch-generating settlement bills, as a subclass of
 * ReportQueryCondition. The constructor that takes TBasicParams hands them to the base class. The
 * single method then appends condition sets, one per input, to the inherited returnCondition in
 * display order. It prefills the summary text and the checkbox from queryParams and returns that
 * same returnCondition object.
 */
using System;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using System.Collections.Generic;

namespace IndustryTradeClient.CAManage.Common
{
    public class QueryCondition : ReportQueryCondition
    {
        public QueryCondition()
        {
        }
        public QueryCondition(TBasicParams queryParams)
            : base(queryParams)
        {

        }
        /// <summary>
        /// 产生收付款单 批量生成其他结算单--CAManage
        /// </summary>
        public Condition BillIniSettleOtherBatchPrintQueryCondition()
        {
            // The same two options go to each of the three lookup builders below (etype, dtype and
            // bstype), so all three pickers share one option set.
            List<BaseSelectOption> options = new List<BaseSelectOption>() { BaseSelectOption.bill, BaseSelectOption.bill_fins };

            returnCondition.conditionSetType.Add(etypeConditionSet(options, "经 办 人"));                                                               //经办人
            returnCondition.conditionSetType.Add(dtypeConditionSet(options));                                                                           //部门
            returnCondition.conditionSetType.Add(bstypeConditionSet(options));                                                                          //往来单位
            returnCondition.conditionSetType.Add(BillNumberConditionSet());                                                                             //单据编号

            // The inherited baseConditionSet field is pointed at a fresh object rather than
            // edited, so any set already added to the list keeps its own values. The summary input
            // starts with queryParams.Summary.
            baseConditionSet = new ConditionSet();                                                                                                      //摘要
            baseConditionSet.paramName = ParamsName.info;
            baseConditionSet.baseType = BasicType.stringType;
            baseConditionSet.caption = "摘      要";
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etype2ConditionSet(options, "制 单 人"));                                                              //制单人
            returnCondition.conditionSetType.Add(beginDateConditionSet());                                                                             //日期 起
            returnCondition.conditionSetType.Add(endDateConditionSet());                                                                               //日期 止

            // This is again a new instance, so the summary set added above is left untouched.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "是否包含未审核单据";
            baseConditionSet.paramName = ParamsName.unExistsLegalBill;
            baseConditionSet.baseType = BasicType.bool_result;
            // The initial tick state is ShowBill converted with Convert.ToBoolean, so the checkbox
            // opens in whatever state the incoming params carry.
            baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);      //勾选
            baseConditionSet.queryType = LabelQueryType.bool_False;
            returnCondition.conditionSetType.Add(baseConditionSet);                                                             //审核单据
            
            return returnCondition;
        }
    }
}
