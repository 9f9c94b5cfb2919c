/*
 * Builds the query-condition panels for several reports and pop-up dialogs: invoice lists,
 * outsourcing-plan reports, expense allocation, MRP locking, process-route templates, task lists,
 * BOM lists and voucher templates. Each public method appends ConditionSet entries to the shared
 * returnCondition field and returns that same object, so the order of the Add calls is the order
 * of the entries in the list. Most entries come from helper factories such as ptypeConditionSet or
 * beginDateConditionSet, which take a list of BaseSelectOption values. The rest are built by hand
 * in the shared baseConditionSet field, which gets a new ConditionSet before each hand-built
 * entry. Initial values are read from the queryParams field. None of the methods clear
 * returnCondition, so any entries it already holds stay ahead of the new ones.
 */
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Common
{
    /// <summary>
    /// 报表查询条件 公共类
    /// </summary>
    public partial class ReportQueryCondition
    {
        /// <summary>
        /// Builds the invoice query panel. A cMode of 0 gives the sales variant and any other value
        /// gives the purchase variant. lMode is consulted only on the purchase path, where 0 adds a
        /// third document type. For example, cMode 1 with lMode 0 yields 全部 plus three purchase
        /// types and the bill-number codes 34,6,37. With cMode 1 and lMode 1, the 37 entry is
        /// dropped from both.
        /// </summary>
        public Condition InvoiceCondGetQueryCond(int cMode, int lMode)
        {
            // This one dataList instance is handed to the settlement-unit, product and warehouse
            // helpers below.
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillDate, BaseSelectOption.BillNumber };
            // 采销单类型
            baseConditionSet = new ConditionSet();
            // The document-type dropdown always begins with 全部 under value 0, then adds the sales
            // or purchase types chosen by cMode.
            baseConditionSet.caption = "单据类型";
            baseConditionSet.baseType = BasicType.DropDownList;
            // The entry is bound to ParamsName.SelectIndex, but its initial selection, set further
            // down, comes from queryParams.VchType.
            baseConditionSet.paramName = ParamsName.SelectIndex;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            if (cMode == 0)
            {
                baseConditionSet.dropListData.Add(new DropDataList("11", "销售单"));
                baseConditionSet.dropListData.Add(new DropDataList("45", "销售退货单"));
                baseConditionSet.dropListData.Add(new DropDataList("26", "委托结算单"));
                // Only the sales branch sets the CustomCode page parameter; the purchase branch
                // leaves selPageParams untouched.
                baseConditionSet.selPageParams["CustomCode"] = ";260000;";
            }
            else
            {
                baseConditionSet.dropListData.Add(new DropDataList("34", "采购单"));
                baseConditionSet.dropListData.Add(new DropDataList("6", "采购退货单"));
                // The 37 option exists only when lMode is 0. The bill-number codes chosen below
                // follow the same test, so the two entries offer the same document types.
                if (lMode == 0)
                    baseConditionSet.dropListData.Add(new DropDataList("37", "应付费用单"));
            }
            baseConditionSet.typeid = queryParams.VchType.ToString();
            baseConditionSet.queryType = LabelQueryType.Like;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据含税";
            baseConditionSet.baseType = BasicType.DropDownList;
            // The tax dropdown is bound to MakeBusinessNo and takes its initial value from
            // queryParams.SelectIndex. Its values are 0 for all, 1 for untaxed and 2 for
            // tax-included.
            baseConditionSet.paramName = ParamsName.MakeBusinessNo;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "无税"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "含税"));
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            baseConditionSet.queryType = LabelQueryType.Like;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // Each code string passed to BillNumberConditionSet repeats the document-type values
            // offered in the dropdown above for the same cMode and lMode.
            if (cMode == 0)
            {
                returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "11,45,26"));
            }
            else
            {
                if (lMode == 0)
                    returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "34,6,37"));
                else
                    returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "34,6"));
            }
            // Sales uses the bctype helper and purchase uses the bstype helper. Both results are
            // recaptioned to 结算单位, so the label reads the same in either mode.
            if (cMode == 0)
            {
                // 销售客户
                baseConditionSet = bctypeConditionSet(dataList);
                baseConditionSet.caption = "结算单位";
            }
            else
            {
                // 采购供应商
                baseConditionSet = bstypeConditionSet(dataList);
                baseConditionSet.caption = "结算单位";
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            // 产品
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            // 仓库
            returnCondition.conditionSetType.Add(MtypeConditionSet(dataList));
            // 选择日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // This is a checkbox entry bound to ParamsName.FirstLoad. It starts checked only when
            // queryParams.Custom2 equals 1, so any other value, including 0, leaves it clear.
            ConditionSet startDate = new ConditionSet();
            startDate.caption = "包括已开票完成的单据";
            startDate.baseType = BasicType.CheckBox;
            startDate.paramName = ParamsName.FirstLoad;
            startDate.isChecked = (queryParams.Custom2 == 1);
            startDate.queryType = LabelQueryType.Like;
            returnCondition.conditionSetType.Add(startDate);
            return returnCondition;
        }
        /// <summary>
        /// 方案组成
        /// </summary>
        /// <returns></returns>
        public Condition WeiWaiBillCondition1()
        {
            // Builds the plan-composition panel from helpers only. The bill-number entry here uses
            // the parameterless BillNumberConditionSet overload, unlike the coded form in the
            // invoice panel.
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber };
            // 完整性检查类型
            returnCondition.conditionSetType.Add(wbtypeConditionSet(dataList));
            // 产品类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            // 选择日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// 方案分配
        /// </summary>
        /// <returns></returns>
        public Condition WeiWaiBillCondition2()
        {
            // 选择日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The checkbox is bound to ParamsName.RecordID and starts checked only when
            // queryParams.LMode is 1.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "包含分配完成的单据";
            baseConditionSet.baseType = BasicType.CheckBox;
            baseConditionSet.paramName = ParamsName.RecordID;
            baseConditionSet.isChecked = (queryParams.LMode == 1);
            baseConditionSet.queryType = LabelQueryType.Like;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        /// 方案物料分析
        /// </summary>
        /// <returns></returns>
        public Condition WeiWaiBillCondition3()
        {
            // The material-analysis panel adds bctype, product category and a date range, and all
            // of them share one dataList holding BillDate and BillNumber.
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillDate, BaseSelectOption.BillNumber };
            // 销售客户
            returnCondition.conditionSetType.Add(bctypeConditionSet(dataList));
            // 产品类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            // 选择日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// Builds a panel with product category, the ktype helper entry and a date range, in that
        /// order. Both dates keep the helpers' default date types.
        /// </summary>
        public Condition WeiWaiBillCondition4()
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber };
            // 类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            // 产品
            returnCondition.conditionSetType.Add(ktypeConditionSet(dataList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// Builds the expense-allocation panel: product category, then the date range, then an
        /// uncoded bill-number entry.
        /// </summary>
        public Condition CondExpenseAllot()
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber };
            // 类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// Builds the MRP lock panel. Unlike the other date ranges in this class, this one
        /// overrides the helpers' default date types with DefaultDateType.LastWeekFirst and
        /// DefaultDateType.LastWeekEnd.
        /// </summary>
        public Condition MrpLockScBill()
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            // 仓库
            returnCondition.conditionSetType.Add(wtypeConditionSet(dataList));
            // 类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            // 选择日期
            baseConditionSet = beginDateConditionSet();
            // The dateType is changed after the helper returns and before the entry is added, so
            // the list holds the overridden value.
            baseConditionSet.dateType = DefaultDateType.LastWeekFirst;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = endDateConditionSet();
            baseConditionSet.dateType = DefaultDateType.LastWeekEnd;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        /// Builds the process-route template pop-up. It offers text boxes for template number and
        /// name, a product category, a remark text box and a two-option template-type dropdown, and
        /// it ends by turning canSaveDate off.
        /// </summary>
        public Condition GetPtypeProdureListCondition()
        {
            //例行报工-工序路线定义弹出框
            // 模板编号
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板编号";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.paramName = ParamsName.ModelNo;
            // The text boxes are filled from queryParams: ModeNum feeds the ModelNo parameter and
            // ModeNam feeds the ModelName parameter.
            baseConditionSet.text = queryParams.ModeNum;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // 模板名称
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板名称";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.paramName = ParamsName.ModelName;
            baseConditionSet.text = queryParams.ModeNam;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // This dataList is created after the two text boxes because only ptypeConditionSet,
            // the next entry, uses it.
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            // 类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            // 备注
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "备    注";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.paramName = ParamsName.Remark;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // 模板类型
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板类型";
            baseConditionSet.baseType = BasicType.DropDownList;
            // The template-type dropdown has no 全部 entry, so only 1 or 2 can be chosen from it.
            baseConditionSet.paramName = ParamsName.BillStatus;
            baseConditionSet.dropListData.Add(new DropDataList("1", "组装"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "拆分"));
            // The value falls back to 1 only when the string form of queryParams.EState is null or
            // empty. Otherwise that string is used as it is, even if it matches neither option.
            baseConditionSet.typeid = string.IsNullOrEmpty(queryParams.EState.ToString())? "1" : queryParams.EState.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            // canSaveDate is set to false here, as in each other panel in this class that has no
            // date range.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        /// <summary>
        /// Builds a one-entry pop-up holding only the product category, with canSaveDate turned
        /// off.
        /// </summary>
        public Condition PtypeProdureTime()
        {
            //例行报工-工序路线时间录入弹出框
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            // 类别
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        /// <summary>
        /// Builds the task-list panel. It shares its subject, status and priority entries with
        /// GetTaskBill, and it adds two employee pickers before them, for the person in charge and
        /// for participants.
        /// </summary>
        public Condition OutTaskBill()
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            // empList holds only Employee and is what both employee pickers receive.
            List<BaseSelectOption> empList = new List<BaseSelectOption>() { BaseSelectOption.Employee };
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // optypeConditionSet is called twice so that each picker is its own ConditionSet. The
            // second picker is rebound to ETypeId2, and each picker takes both typeid and text
            // from the same queryParams field.
            ConditionSet cs = optypeConditionSet(empList);
            cs.paramName = ParamsName.ETypeId;
            cs.typeid = queryParams.ETypeId;
            cs.text = queryParams.ETypeId;
            cs.caption = "负 责 人";
            cs.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(cs);
            ConditionSet cs2 = optypeConditionSet(empList);
            cs2.paramName = ParamsName.ETypeId2;
            cs2.typeid = queryParams.ETypeId2;
            cs2.text = queryParams.ETypeId2;
            cs2.caption = "参 与 人";
            cs2.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(cs2);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "主     题";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "执行状态";
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.BillStatus;
            // Status values are -1 for all, 0 for unfinished and 2 for finished; no value 1 is
            // offered. The initial choice is queryParams.EState as a string.
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未完成"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "已完成"));
            baseConditionSet.typeid = queryParams.EState.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "优先级";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.RecordID;
            // Priority uses -1 for all tasks, 1 for important and 0 for not important. It is bound
            // to RecordID, and its initial value comes from queryParams.LMode.
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部任务"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "重要任务"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "非重要任务"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        /// Builds the same panel as OutTaskBill without the two employee pickers: date range,
        /// subject, status and priority.
        /// </summary>
        public Condition GetTaskBill()
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "主     题";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "执行状态";
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.BillStatus;
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "未完成"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "已完成"));
            baseConditionSet.typeid = queryParams.EState.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "优先级";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.RecordID;
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部任务"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "重要任务"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "非重要任务"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        public Condition TaskReport()
        {
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "主     题";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "查找范围";
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.MakeBusinessNo;
            baseConditionSet.dropListData.Add(new DropDataList("0", "我提交待完成任务"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "提交给我待完成任务"));
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "优先级";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.RecordID;
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部任务"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "重要任务"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "非重要任务"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        /// Builds the standard-BOM list panel. The BOM-category dropdown is filled from list, and
        /// each item must be a HashObject with value and text keys. An item of any other type makes
        /// the as cast yield null, and the indexer access then throws NullReferenceException. The
        /// dropdown is marked required and has no 全部 entry, so an empty list gives an empty
        /// required dropdown.
        /// </summary>
        public Condition StandardBomListQueryCondition(System.Collections.IList list)
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.MakeBusinessNo;
            baseConditionSet.required = true;
            baseConditionSet.caption = "BOM类别";
            // typeid is set before the options are added and holds queryParams.SelectIndex as a
            // string.
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            for (int i = 0; i < list.Count; i++)
            {
                // Both keys are read with ToString, so each item becomes one dropdown option, and
                // the options keep the order of list.
                string value = (list[i] as HashObject)["value"].ToString();
                string text = (list[i] as HashObject)["text"].ToString();
                baseConditionSet.dropListData.Add(new DropDataList(value, text));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "BOM编号";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.paramName = ParamsName.BomNo;
            // The BOM number and name boxes take their initial text from queryParams.UserDefined01
            // and UserDefined02.
            baseConditionSet.text = queryParams.UserDefined01;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "BOM名称";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.paramName = ParamsName.BomName;
            baseConditionSet.text = queryParams.UserDefined02;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // A new list with the same two options replaces dataList before the etype helper, so
            // that helper does not receive the instance already passed to ptypeConditionSet.
            dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            returnCondition.conditionSetType.Add(etypeConditionSet(dataList));
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "摘要";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        /// <summary>
        /// Builds the order-BOM list panel. It adds the bctype, ptype and dtype entries, then an
        /// etype entry captioned 经 办 人 and a ktype entry. A date range, a sales-order number entry
        /// restricted by code 151 and a status dropdown follow.
        /// </summary>
        public Condition OrderBomListQueryCondition()
        {
            List<BaseSelectOption> dataList = new List<BaseSelectOption>() { BaseSelectOption.BillNumber, BaseSelectOption.BillDate };
            returnCondition.conditionSetType.Add(bctypeConditionSet(dataList));
            returnCondition.conditionSetType.Add(ptypeConditionSet(dataList));
            returnCondition.conditionSetType.Add(dtypeConditionSet(dataList));
            returnCondition.conditionSetType.Add(etypeConditionSet(dataList, "经 办 人"));
            returnCondition.conditionSetType.Add(ktypeConditionSet(dataList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("销售订单号", "151"));
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "订单BOM状态";
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.MakeBusinessNo;
            // Option values are not in list order: 未设置 is 1, 已设置 is 0 and 全部 is 2. The initial
            // choice is queryParams.SelectIndex as a string.
            baseConditionSet.dropListData.Add(new DropDataList("1", "未设置"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "已设置"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "全部"));
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        /// Builds the voucher-template panel: a template-number text box, a required voucher-type
        /// dropdown filled from list and a template-description text box, with canSaveDate turned
        /// off.
        /// </summary>
        public Condition GetOftenVoucherCondition(System.Collections.IList list)
        {
            // 模板编号
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板编号";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            // The template-number box is bound to ParamsName.Summary and starts from
            // queryParams.Summary.
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropDownList;
            baseConditionSet.paramName = ParamsName.MakeBusinessNo;
            baseConditionSet.required = true;
            baseConditionSet.caption = "凭证类型";
            // 全部 with value 0 is put first only when list has two or more items. With exactly one
            // item, the dropdown holds that item alone; with none, it is empty. For example, three
            // voucher types give four options, with 全部 first.
            if (list.Count > 1)
                baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            for (int i = 0; i < list.Count; i++)
            {
                // Each item must be a HashObject, and the same as-cast and indexer rule applies as
                // in StandardBomListQueryCondition.
                string value = (list[i] as HashObject)["value"].ToString();
                string text = (list[i] as HashObject)["text"].ToString();
                baseConditionSet.dropListData.Add(new DropDataList(value, text));
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板说明";
            baseConditionSet.baseType = BasicType.TextBoxList;
            baseConditionSet.queryType = LabelQueryType.Like;
            // The description box is bound to Remark and starts from queryParams.Comment.
            baseConditionSet.paramName = ParamsName.Remark;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
    }
}
