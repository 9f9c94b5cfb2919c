/*
 * Builds the query-condition panels for approval and sign-off queries, purchase requests, sales
 * offers and sales details, memos, fixed assets and yearly fees. Each method returns a Condition
 * whose conditionSetType list it has filled with ConditionSet entries. All methods share two
 * fields: baseConditionSet is a scratch slot that is created or taken from a helper, set up, then
 * appended; returnCondition is the object they append to and return. The order of the Add calls is
 * the order of the entries in conditionSetType. Preselected values come from queryParams, while
 * the fixed-asset and year methods also pull drop-list data from Service.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;
using Carpa.Collections;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {
        /// <param name="cMode">cMode:SP为审批查询,QS为签收查询</param>
        public Condition MyApprove(IList list, string cMode)
        {
            // Two option lists are built: the applicant set gets CaptionOnly alone, while the
            // department set gets CaptionOnly plus Auto. cMode must not be null, since Equals is
            // called on it below.
            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly };
            List<BaseSelectOption> qryTypeList1 = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            // baseConditionSet is reused as a scratch slot, so each set must be added to
            // returnCondition before the field is reassigned; afterwards only the list still holds
            // the earlier set.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "签收状态";
            baseConditionSet.paramName = ParamsName.ParamS7;
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部签收状态"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未签收"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "签收中"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "签收完毕"));
            // The preselected sign-off state is the integer SelectIndex3 as text. For example, 2
            // gives typeid "2", which is the value of the "签收完毕" entry above.
            baseConditionSet.typeid = queryParams.SelectIndex3.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The applicant set is always built, but it is appended only for "QS" and "SP". For
            // any other mode, such as "SQ", it is discarded when the field is overwritten on the
            // next step.
            baseConditionSet = this.optypeConditionSet(qryTypeList);
            baseConditionSet.caption = "申 请 人";
            if (cMode.Equals("QS") || cMode.Equals("SP"))
                returnCondition.conditionSetType.Add(baseConditionSet);

            // The department set is appended in every mode, so it sits right after the applicant
            // set when that one is present and right after the sign-off state when it is not.
            baseConditionSet = dtypeConditionSet(qryTypeList1);
            baseConditionSet.caption = "归属部门";
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.paramName = ParamsName.ParamS9;
            baseConditionSet.caption = "申请类型";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部申请类型"));
            baseConditionSet.typeid = queryParams.SelectIndex4.ToString();
            // Each element of list is read as a HashObject, using its "id" as the drop value and
            // its "fullname" as the caption. An empty list leaves only the "-1" catch-all entry.
            for (int i = 0; i < list.Count; i++)
            {
                String id = (list[i] as HashObject)["id"].ToString();
                String name = (list[i] as HashObject)["fullname"].ToString();
                baseConditionSet.dropListData.Add(new DropDataList(id, name));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "审批状态";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部审批状态"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未审批"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "审批中"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "审批完毕"));
            baseConditionSet.paramName = ParamsName.ParamN8;
            // The approval state uses ParamN8 and SelectIndex2, while the sign-off state above
            // uses ParamS7 and SelectIndex3, so the two drop lists are preset independently.
            baseConditionSet.typeid = queryParams.SelectIndex2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.caption = "主    题";
            baseConditionSet.paramName = ParamsName.ParamC1;
            // The subject text box is prefilled from queryParams.CustMode, and its Contains query
            // type gives it substring matching rather than exact matching.
            baseConditionSet.text = queryParams.CustMode;
            baseConditionSet.queryType = LabelQueryType.Contains;
            returnCondition.conditionSetType.Add(baseConditionSet);
            if (cMode.Equals("SQ"))
            {
                baseConditionSet = new ConditionSet();
                baseConditionSet.baseType = BasicType.DropList;
                baseConditionSet.caption = "查找范围";
                baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
                baseConditionSet.dropListData.Add(new DropDataList("0", "我申请的"));
                baseConditionSet.dropListData.Add(new DropDataList("1", "我审批的"));
                baseConditionSet.dropListData.Add(new DropDataList("2", "我签收的"));
                baseConditionSet.paramName = ParamsName.ParamS10;
                baseConditionSet.typeid = queryParams.SelectIndex5.ToString();
                returnCondition.conditionSetType.Add(baseConditionSet);
            }

            // The date range is always appended last, after any mode-specific sets.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;

        }

        /// <summary>
        /// Builds the purchase-request query: requester, handler, summary, completion state, three
        /// user-defined sets, the date range and finally the Mtype set. Every picker shares one
        /// option list.
        /// </summary>
        public Condition PleaseBuyCondition()
        {

            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            baseConditionSet = etypeConditionSet(qryTypeList);
            baseConditionSet.caption = "请 购 人";
            baseConditionSet.paramName = ParamsName.ParamS2;
            // An empty ETypeId is replaced with the literal "00000" before it becomes the
            // requester's typeid. The handler on the next set follows the same rule with ETypeId2.
            baseConditionSet.typeid = (queryParams.ETypeId == string.Empty) ? "00000" : queryParams.ETypeId;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = this.etypeConditionSet(qryTypeList);
            baseConditionSet.caption = "经 办 人";
            baseConditionSet.paramName = ParamsName.ParamS3;
            baseConditionSet.typeid = (queryParams.ETypeId2 == string.Empty) ? "00000" : queryParams.ETypeId2;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.caption = "摘    要";    //摘要
            baseConditionSet.paramName = ParamsName.ParamC3;
            // The summary box is prefilled from queryParams.Comment through ToString. No query
            // type is set here, unlike the subject box in MyApprove.
            baseConditionSet.text = queryParams.Comment.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The completion list uses "-1" for all, "0" for not finished and "1" for finished.
            // Its default comes from SelectIndex2 under ParamN8.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "是否完成";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未完成"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已完成"));
            baseConditionSet.paramName = ParamsName.ParamN8;
            baseConditionSet.typeid = queryParams.SelectIndex2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The three user-defined sets, the date range and the Mtype set are appended in this
            // fixed order. All of them receive the same CaptionOnly-plus-Auto options.
            returnCondition.conditionSetType.Add(userdefined1ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined2ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined3ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(MtypeConditionSet(qryTypeList));
            return returnCondition;
        }

        /// <summary>
        /// Builds the sales-offer query. It has the same shape as PleaseBuyCondition, except that
        /// the first picker is a bctype set captioned as customer, the status list tracks closed
        /// and open, and there is no Mtype set.
        /// </summary>
        public Condition BillSaleOfferQuery()
        {
            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            baseConditionSet = this.bctypeConditionSet(qryTypeList);
            baseConditionSet.caption = "客    户";
            baseConditionSet.paramName = ParamsName.ParamS2;
            // The customer picker takes its default from ETypeId, falling back to "00000" when
            // that is empty, and is bound to ParamS2.
            baseConditionSet.typeid = (queryParams.ETypeId == string.Empty) ? "00000" : queryParams.ETypeId.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = this.etypeConditionSet(qryTypeList);
            baseConditionSet.caption = "经 办 人";
            baseConditionSet.paramName = ParamsName.ParamS3;
            baseConditionSet.typeid = (queryParams.ETypeId2 == string.Empty) ? "00000" : queryParams.ETypeId2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.caption = "摘    要";    //摘要
            baseConditionSet.paramName = ParamsName.ParamC3;
            baseConditionSet.text = queryParams.Comment.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The execution-state list maps "-1" to all, "0" to not closed and "1" to closed,
            // preset from SelectIndex2 under ParamN8.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "执行状态";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未关闭"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已关闭"));
            baseConditionSet.paramName = ParamsName.ParamN8;
            baseConditionSet.typeid = queryParams.SelectIndex2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(userdefined1ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined2ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined3ConditionSet(qryTypeList));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;

        }
        /// <summary>
        /// Builds the sales-detail query. Compared with BillSaleOfferQuery, it adds a ptype picker
        /// after the handler and an audit-state list after the execution state.
        /// </summary>
        public Condition BillSaleDetail()
        {

            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            baseConditionSet = this.bctypeConditionSet(qryTypeList);
            baseConditionSet.caption = "客    户";
            baseConditionSet.paramName = ParamsName.ParamS2;
            baseConditionSet.typeid = (queryParams.ETypeId == string.Empty) ? "00000" : queryParams.ETypeId.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = this.etypeConditionSet(qryTypeList);
            baseConditionSet.caption = "经 办 人";
            baseConditionSet.paramName = ParamsName.ParamS3;
            baseConditionSet.typeid = (queryParams.ETypeId2 == string.Empty) ? "00000" : queryParams.ETypeId2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The ptype set from the helper is appended unchanged, with no caption, parameter or
            // default overridden here.
            returnCondition.conditionSetType.Add(ptypeConditionSet(qryTypeList));

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.caption = "摘    要";    //摘要
            baseConditionSet.paramName = ParamsName.ParamC3;
            baseConditionSet.text = queryParams.Comment.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "执行状态";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未关闭"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已关闭"));
            baseConditionSet.paramName = ParamsName.ParamN8;
            baseConditionSet.typeid = queryParams.SelectIndex2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The audit state is bound to ParamS7 and SelectIndex3, with "-1" for all, "0" for
            // audit not complete and "1" for audit complete.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "审核状态";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未审核完成"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核完成"));
            baseConditionSet.paramName = ParamsName.ParamS7;
            baseConditionSet.typeid = queryParams.SelectIndex3.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(userdefined1ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined2ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined3ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        /// <summary>
        /// Builds the purchase-request report query. It is like PleaseBuyCondition with a ptype
        /// picker added, and an audit-state list in place of the completion list.
        /// </summary>
        public Condition PleaseBuyReportCondition()
        {
            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            baseConditionSet = etypeConditionSet(qryTypeList);
            baseConditionSet.caption = "请 购 人";
            baseConditionSet.paramName = ParamsName.ParamS2;
            baseConditionSet.typeid = (queryParams.ETypeId == string.Empty) ? "00000" : queryParams.ETypeId;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = this.etypeConditionSet(qryTypeList);
            baseConditionSet.caption = "经 办 人";
            baseConditionSet.paramName = ParamsName.ParamS3;
            baseConditionSet.typeid = (queryParams.ETypeId2 == string.Empty) ? "00000" : queryParams.ETypeId2;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(ptypeConditionSet(qryTypeList));

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.caption = "摘    要";    //摘要
            baseConditionSet.paramName = ParamsName.ParamC3;
            baseConditionSet.text = queryParams.Comment.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // This audit list uses different codes from BillSaleDetail: "0" is all, "2" is not
            // complete and "1" is complete. It is bound to ParamS5, not ParamS7.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "审核状态";
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核完成"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核完成"));
            baseConditionSet.paramName = ParamsName.ParamS5;
            // SelectIndex1 supplies the default here. For example, 0 gives typeid "0", the "全部"
            // entry, and 2 gives the not-complete entry.
            baseConditionSet.typeid = queryParams.SelectIndex1.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(userdefined1ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined2ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(userdefined3ConditionSet(qryTypeList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The Mtype set comes last, after the date range, as in PleaseBuyCondition.
            returnCondition.conditionSetType.Add(MtypeConditionSet(qryTypeList));
            return returnCondition;
        }

        /// <summary>
        /// Builds the pending-items query for the modes "DSP" and "DQS". It has no sign-off,
        /// applicant or approval-state sets, but always has a search-scope list. cMode must not be
        /// null, since Equals is called on it.
        /// </summary>
        public Condition DMyApprove(IList list, string cMode)
        {
            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly };
            List<BaseSelectOption> qryTypeList1 = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            // The department picker comes first and uses the CaptionOnly-plus-Auto options. The
            // CaptionOnly-only list built above is not passed to any helper in this method.
            baseConditionSet = dtypeConditionSet(qryTypeList1);
            baseConditionSet.caption = "归属部门";
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.paramName = ParamsName.ParamS9;
            baseConditionSet.caption = "申请类型";
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部申请类型"));
            baseConditionSet.typeid = queryParams.SelectIndex4.ToString();
            for (int i = 0; i < list.Count; i++)
            {
                String id = (list[i] as HashObject)["id"].ToString();
                String name = (list[i] as HashObject)["fullname"].ToString();
                baseConditionSet.dropListData.Add(new DropDataList(id, name));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.caption = "主    题";
            baseConditionSet.paramName = ParamsName.ParamC1;
            baseConditionSet.text = queryParams.CustMode;
            baseConditionSet.queryType = LabelQueryType.Contains;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "查找范围";
            // The scope entries depend on the mode. "DSP" offers submitted-by-me or
            // submitted-to-me items awaiting approval, and "DQS" offers the same two choices
            // awaiting sign-off. Any other mode leaves the list with no entries, but it is still
            // appended.
            if (cMode.Equals("DSP"))
            {
                baseConditionSet.dropListData.Add(new DropDataList("-1", "我提交待审批的申请"));
                baseConditionSet.dropListData.Add(new DropDataList("0", "提交给我待审批申请"));
            }
            else if (cMode.Equals("DQS"))
            {
                baseConditionSet.dropListData.Add(new DropDataList("-1", "我提交待签收的申请"));
                baseConditionSet.dropListData.Add(new DropDataList("0", "提交给我待签收申请"));
            }
            // Both modes use "-1" and "0" as values, and the default comes from SelectIndex5 under
            // ParamS10, as in MyApprove's "SQ" scope list.
            baseConditionSet.paramName = ParamsName.ParamS10;
            baseConditionSet.typeid = queryParams.SelectIndex5.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;

        }

        /// <summary>
        /// Returns only the begin and end date sets, with the helpers' defaults left in place.
        /// </summary>
        public Condition QryMemoCondition()
        {
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// Builds the fixed-asset bill query: a department picker, a posting-period list and an
        /// asset-category list. Saving the dates is turned off.
        /// </summary>
        public Condition FixedAssetBill() {
            List<BaseSelectOption> qryTypeList_DType = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly };
            // The department picker here gets CaptionOnly alone, without Auto.
            returnCondition.conditionSetType.Add(dtypeConditionSet(qryTypeList_DType));

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "入账期间";
            baseConditionSet.paramName = ParamsName.ParamS8;
            baseConditionSet.queryType = LabelQueryType.EqualsTo;
            // The period default is SelectIndex as text, so 0 selects the "0" catch-all entry
            // added just after.
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            // Each item from GetPeriodList(true) becomes an entry whose value and caption are both
            // its ToString. With an empty result, only the "全部" entry remains.
            IList ResultList_Period = Service.GetPeriodList(true);
            for (int i = 0; i < ResultList_Period.Count; i++) {
                baseConditionSet.dropListData.Add(new DropDataList(ResultList_Period[i].ToString(), ResultList_Period[i].ToString()));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "资产类别";
            baseConditionSet.paramName = ParamsName.ParamS5;
            // The category list uses "-1" as its catch-all value and takes its default from
            // SelectIndex1. FixedWorkTimeTotal uses "0" for the same purpose.
            baseConditionSet.typeid = queryParams.SelectIndex1.ToString();
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            // Each category from GetFixType is read as a HashObject; its "orderno" is the drop
            // value and its "fullname" is the caption.
            IList ResultList = Service.GetFixType();
            foreach (HashObject item in ResultList) {
                baseConditionSet.dropListData.Add(new DropDataList(item.GetValue<string>("orderno"), item.GetValue<string>("fullname")));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            // canSaveDate is set to false after all sets have been appended, so this Condition is
            // returned with date saving off.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        /// <summary>
        /// Reuses the date helpers but replaces their default date types, so the range opens on the
        /// current period and closes on its end.
        /// </summary>
        public Condition FixClearDate() { 
            baseConditionSet = this.beginDateConditionSet();
            // The dateType is overwritten after the helper returns, so any default the helper
            // chose is replaced before the set is appended.
            baseConditionSet.dateType = DefaultDateType.CurrentPeriod;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = this.endDateConditionSet();
            baseConditionSet.dateType = DefaultDateType.CurrentPeriodEnd;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }


        /// <summary>
        /// Builds a single accounting-period list for asset depreciation. Unlike FixedAssetBill,
        /// this list has no catch-all entry.
        /// </summary>
        public Condition FixedAssetBecomeOld()
        {
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "会计期间";
            baseConditionSet.paramName = ParamsName.ParamS8;
            baseConditionSet.queryType = LabelQueryType.EqualsTo;
            // A SelectIndex of 0 is taken to mean no period was chosen, so the current period from
            // Service is preselected. For example, if GetCurrentPeriod returns 5, typeid becomes
            // "5"; otherwise SelectIndex itself is used.
            if (queryParams.SelectIndex == 0)
            {
                baseConditionSet.typeid = Service.GetCurrentPeriod().ToString();
            }
            else
            {
                baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            }
            // The period entries reuse each item's ToString as both value and caption, as in
            // FixedAssetBill.
            IList ResultList_Period = Service.GetPeriodList(true);
            for (int i = 0; i < ResultList_Period.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(ResultList_Period[i].ToString(), ResultList_Period[i].ToString()));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            // Date saving is turned off here as well.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        /// <summary>
        /// Builds a work-time total query: an asset-category list, then start and end
        /// accounting-period lists, with date saving off.
        /// </summary>
        public Condition FixedWorkTimeTotal()
        {
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "资产类别";
            baseConditionSet.paramName = ParamsName.ParamS1;
            // Here "0" is the catch-all category value, and the default comes from
            // queryParams.LMode rather than a SelectIndex.
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            IList ResultList = Service.GetFixType();
            for (int i = 0; i < ResultList.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList((ResultList[i] as HashObject).GetValue<string>("orderno"), (ResultList[i] as HashObject).GetValue<string>("fullname")));
            }
            // typeid is set after the loop, but only the stored string matters, so the order of
            // the loop and this assignment does not change the result.
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The period list is fetched once and fed to both the start and end drop lists, so
            // both offer the same entries.
            IList ResultList_Period = Service.GetPeriodList(true);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "开始会计期间";
            baseConditionSet.paramName = ParamsName.ParamS8;
            baseConditionSet.queryType = LabelQueryType.EqualsTo;
            // A zero SelectIndex falls back to the current period, as in FixedAssetBecomeOld. The
            // start period is bound to ParamS8.
            if (queryParams.SelectIndex == 0)
            {
                baseConditionSet.typeid = Service.GetCurrentPeriod().ToString();
            }
            else
            {
                baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            }
            for (int i = 0; i < ResultList_Period.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(ResultList_Period[i].ToString(), ResultList_Period[i].ToString()));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The end period is bound to ParamS5 and defaults from SelectIndex1, so it is preset
            // independently of the start period.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "结束会计期间";
            baseConditionSet.paramName = ParamsName.ParamS5;
            baseConditionSet.queryType = LabelQueryType.EqualsTo;
            // A zero SelectIndex1 also falls back to the current period. When both indexes are 0,
            // start and end open on the same period.
            if (queryParams.SelectIndex1 == 0)
            {
                baseConditionSet.typeid = Service.GetCurrentPeriod().ToString();
            }
            else
            {
                baseConditionSet.typeid = queryParams.SelectIndex1.ToString();
            }
            for (int i = 0; i < ResultList_Period.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(ResultList_Period[i].ToString(), ResultList_Period[i].ToString()));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds the yearly-fee query: an accounting-year list, department and Mtype pickers, and
        /// a check box for unposted vouchers. Date saving is turned off.
        /// </summary>
        public Condition YearFeeCondition()
        {
            //会计年度
            baseConditionSet = new ConditionSet();
            // The year list is bound to ParamN10 and uses query type Is.
            baseConditionSet.baseType = BasicType.DropList;
            baseConditionSet.caption = "会计年度";
            baseConditionSet.paramName = ParamsName.ParamN10;
            baseConditionSet.queryType = LabelQueryType.Is;
            // Each row from GetAccountYears supplies its "year" field as both the drop value and
            // the caption.
            IList ResultList = Service.GetAccountYears();
            foreach (HashObject item in ResultList)
            {
                baseConditionSet.dropListData.Add(new DropDataList(item.GetValue<string>("year"), item.GetValue<string>("year")));
            }
            // An empty String01 falls back to GetCurrentYear converted to a string; otherwise
            // String01 is used as the preselected year.
            baseConditionSet.typeid = queryParams.String01 == string.Empty ? Convert.ToString(Service.GetCurrentYear()) : queryParams.String01;
            returnCondition.conditionSetType.Add(baseConditionSet);

            //全部和自动
            List<BaseSelectOption> qryTypeList = new List<BaseSelectOption>() { BaseSelectOption.CaptionOnly, BaseSelectOption.Auto };

            //部门
            returnCondition.conditionSetType.Add(dtypeConditionSet(qryTypeList));

            //项目
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(qryTypeList));

            //包含未记账凭证
            baseConditionSet = new ConditionSet();
            // The check box is bound to ParamN20 and uses the Contains query type.
            baseConditionSet.baseType = BasicType.CheckBox;
            baseConditionSet.caption = "包含未记账凭证";
            baseConditionSet.paramName = ParamsName.ParamN20;
            // The box starts checked only when queryParams.Checked is exactly 1. Any other value,
            // such as 0 or 2, leaves it unchecked.
            baseConditionSet.isChecked = (queryParams.Checked == 1) ? true : false;
            baseConditionSet.queryType = LabelQueryType.Contains;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Date saving is turned off here, as in the fixed-asset methods.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }

    }
}
