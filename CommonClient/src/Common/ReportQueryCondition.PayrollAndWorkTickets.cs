/*
 * Builds the query-condition forms for payroll, accounting-period, work-ticket, work-plan,
 * order-warning and stock-warning reports. Each public method appends ConditionSet entries, in
 * display order, to the shared returnCondition.conditionSetType list and returns that same
 * returnCondition. baseConditionSet is a shared scratch field that is reassigned many times, so
 * each entry has to be added to the list before the field is overwritten. Each control's starting
 * value comes from the shared queryParams, with fallbacks such as the system's current period or
 * Service.GetCurrentYear(). Drop-downs are filled from Service lists, and the shared helpers
 * (ptypeConditionSet, etypeConditionSet, beginDateConditionSet and the others) supply the standard
 * pickers, with the HOption lists passing select options to them.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {
        /// <summary>
        /// Builds a required begin and end accounting-period pair, followed by a checkbox for
        /// including fully processed vouchers.
        /// </summary>
        public Condition MoneyStreamReadyCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };

            // Required begin picker; its choices are added by the loop below and its selected
            // value is set through typeid.
            ConditionSet BeginPeriodSet = new ConditionSet()
            {
                baseType = BasicType.PeriodSelect,
                caption = "开始期间",
                paramName = ParamsName.BeginPeriod,
                queryType = LabelQueryType.Required,
            };

            ConditionSet endPeriodSet = new ConditionSet()
            {
                baseType = BasicType.PeriodSelect,
                caption = "结束期间",
                paramName = ParamsName.EndPeriod,
                queryType = LabelQueryType.Required,
            };

            // One period list fills both pickers in the same loop, so begin and end offer
            // identical choices in the same order. Each entry uses the period's string form as
            // both its value and its display text.
            IList periodList = Service.GetPeriodList(true);
            for (int i = 0; i < periodList.Count; i++)
            {
                BeginPeriodSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
                endPeriodSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }

            // The system "Period" value is converted to an int; a stored "5", for example, becomes
            // 5 and is shown as "5" in any period picker whose saved value is empty.
            int CurrentPeriod = AppUtils.ToInt32(Service.GetSysValue("Period"));

            // Only an exactly empty string triggers the fallback. With UserDefined02 = "" and
            // current period 5 the begin picker selects "5", while UserDefined02 = "3" selects
            // "3". A null is not equal to string.Empty, so it passes straight through as typeid.
            BeginPeriodSet.typeid = queryParams.UserDefined02 == string.Empty ? CurrentPeriod.ToString() : queryParams.UserDefined02;
            endPeriodSet.typeid = queryParams.UserDefined03 == string.Empty ? CurrentPeriod.ToString() : queryParams.UserDefined03;
            returnCondition.conditionSetType.Add(BeginPeriodSet);
            returnCondition.conditionSetType.Add(endPeriodSet);


            // isChecked is true only when queryParams.Checked is exactly 1; 0 or any other value
            // leaves the checkbox clear.
            baseConditionSet = new ConditionSet()
            {
                baseType = BasicType.Logical,
                caption = "包含已处理完成的凭证",
                paramName = ParamsName.Checked,
                isChecked = queryParams.Checked == 1,
                queryType = LabelQueryType.Optional
            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            // canSaveDate is set to false here; methods that never assign it leave returnCondition
            // with whatever value it already held.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        /// <summary>
        /// Builds a query-mode selector, then required begin and end period pickers whose defaults
        /// come from UserDefined02 and UserDefined03.
        /// </summary>
        public Condition BusinessAccountCompareCondition()
        {

            // PeriodSelect is used here as a plain drop-down holding two fixed choices, inventory
            // accounts keyed "1" and receivable/payable accounts keyed "2", rather than periods.
            baseConditionSet = new ConditionSet()
           {
               baseType = BasicType.PeriodSelect,
               caption = "查询方式",
               paramName = ParamsName.UserDefined01
           };

            baseConditionSet.dropListData.Add(new DropDataList("1", "存货科目"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "往来科目"));
            // When no mode is saved the selector defaults to "1". Its parameter name is
            // UserDefined01, the same field that supplies that default.
            baseConditionSet.typeid = queryParams.UserDefined01 == string.Empty ? "1" : queryParams.UserDefined01;
            returnCondition.conditionSetType.Add(baseConditionSet);

            int CurrentPeriod = AppUtils.ToInt32(Service.GetSysValue("Period"));

            ConditionSet BeginPeriodSet = new ConditionSet()
            {
                baseType = BasicType.PeriodSelect,
                caption = "开始期间",
                paramName = ParamsName.BeginPeriod,
                queryType = LabelQueryType.Required,
            };

            ConditionSet endPeriodSet = new ConditionSet()
            {
                baseType = BasicType.PeriodSelect,
                caption = "结束期间",
                paramName = ParamsName.EndPeriod,
                queryType = LabelQueryType.Required,
            };

            // Same fill as in MoneyStreamReadyCondition: each period string becomes both the value
            // and the text of an entry in both pickers.
            IList periodList = Service.GetPeriodList(true);
            for (int i = 0; i < periodList.Count; i++)
            {
                BeginPeriodSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
                endPeriodSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }
            // Same fallback rule as the money-stream form: begin reads UserDefined02, end reads
            // UserDefined03, and only an empty string falls back to the current period.
            BeginPeriodSet.typeid = queryParams.UserDefined02 == string.Empty ? CurrentPeriod.ToString() : queryParams.UserDefined02;
            endPeriodSet.typeid = queryParams.UserDefined03 == string.Empty ? CurrentPeriod.ToString() : queryParams.UserDefined03;

            returnCondition.conditionSetType.Add(BeginPeriodSet);
            returnCondition.conditionSetType.Add(endPeriodSet);
            returnCondition.canSaveDate = false;
            return returnCondition;


        }
        //创建任务单
        public Condition BatchWorkOrderCondition()
        {
            // Task-order form: a product picker built with the StopUse and ProcessAll options,
            // then the shared begin and end date pickers, in that order.
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            returnCondition.conditionSetType.Add(ptypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }
        /// <summary>
        /// Builds a single required accounting-period picker whose list starts with an extra "0"
        /// entry captioned "本月", placed ahead of the real periods.
        /// </summary>
        public Condition PeriodQueryCondition()
        {
            baseConditionSet = new ConditionSet()
           {
               caption = "会计期间",
               baseType = BasicType.PeriodSelect
           };
            // This entry is added before the loop, so it is always the first choice. A SelectIndex
            // of 0 points at it, because typeid is SelectIndex converted to text.
            baseConditionSet.dropListData.Add(new DropDataList("0", "本月"));
            IList periodList = Service.GetPeriodList(true);
            for (int i = 0; i < periodList.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }
            baseConditionSet.paramName = ParamsName.CurrentPeriod;
            baseConditionSet.queryType = LabelQueryType.Required;
            // The saved SelectIndex is turned into text and used as the selected value. A
            // SelectIndex of 4, for example, gives "4" and matches the period entry whose text is
            // "4".
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.pageCaption = "会计期间";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds the same picker as PeriodQueryCondition, but without the leading "0" entry, so
        /// only the periods from Service.GetPeriodList(true) are offered.
        /// </summary>
        public Condition PeriodQuery2Condition()
        {
            baseConditionSet = new ConditionSet()
           {
               caption = "会计期间",
               baseType = BasicType.PeriodSelect
           };
            IList periodList = Service.GetPeriodList(true);
            for (int i = 0; i < periodList.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }
            baseConditionSet.paramName = ParamsName.CurrentPeriod;
            baseConditionSet.queryType = LabelQueryType.Required;
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.pageCaption = "会计期间";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        public Condition PieceWorkInputCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            // The caption is overwritten after etypeConditionSet returns. This is an alternative
            // to the overload that takes a caption, which WorkTicketDetailReportQueryCondition
            // uses.
            baseConditionSet = etypeConditionSet(HOption);
            baseConditionSet.caption = "内部职员";
            returnCondition.conditionSetType.Add(baseConditionSet);


            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// Staff picker with the helper's default caption, followed by the begin and end date
        /// pickers.
        /// </summary>
        public Condition ETypeTimeQueryCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };

            returnCondition.conditionSetType.Add(etypeConditionSet(HOption));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// ptypeEnable lets the caller show the product picker disabled; its current value still
        /// comes from queryParams.PTypeId either way.
        /// </summary>
        public Condition WorkPlanQureyCondition(bool ptypeEnable)
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse };

            // The product set is built inline instead of through ptypeConditionSet, so that
            // enabled can be controlled; its caption comes from
            // SysDef.GetSModeCaption(BasicType.Product).
            baseConditionSet = new ConditionSet
            {
                baseType = BasicType.Product,
                paramName = ParamsName.PTypeId,
                typeid = queryParams.PTypeId,
                enabled = ptypeEnable,
                caption = SysDef.GetSModeCaption(BasicType.Product)
            };
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The effective-date field is added after the date range, making it the fourth entry.
            // It is CheckOptional, has no typeid, and uses DefaultDateType.Monday as its dateType.
            baseConditionSet = new ConditionSet()
            {
                caption = "生效日期",
                baseType = BasicType.Date,
                paramName = ParamsName.EnableDate,
                dateType = DefaultDateType.Monday,
                queryType = LabelQueryType.CheckOptional
            };
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }

        /// <summary>
        /// Builds a department picker, a staff picker, then begin and end period pickers. It writes
        /// its defaults back into queryParams, so after the call BeginDate and EndDate hold period
        /// strings even if they were empty before.
        /// </summary>
        public Condition EmployeePayReportQueryCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            // The department picker gets StopUse and ProcessAll, while the staff picker below is
            // rebuilt with a fresh list holding only StopUse.
            baseConditionSet = dtypeConditionSet(HOption);
            returnCondition.conditionSetType.Add(baseConditionSet);

            HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse };
            baseConditionSet = etypeConditionSet(HOption);
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "开始会计期间",
                baseType = BasicType.PeriodSelect,
                queryType = LabelQueryType.Required,
            };

            IList periodList = Service.GetPeriodList(true);

            for (int i = 0; i < periodList.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }

            // This replaces the Required value set in the initializer, so both period pickers in
            // this form end up Optional.
            baseConditionSet.queryType = LabelQueryType.Optional;

            baseConditionSet.paramName = ParamsName.BeginDate;
            // A null or empty BeginDate defaults to the first period. For periods 1 to 12 that
            // gives "1", and EndDate below becomes "12". Both defaults index the list directly, so
            // they assume the period list is not empty.
            if (string.IsNullOrEmpty(queryParams.BeginDate))
                queryParams.BeginDate = periodList[0].ToString();
            baseConditionSet.typeid = queryParams.BeginDate.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "结束会计期间",
                baseType = BasicType.PeriodSelect,
                queryType = LabelQueryType.Required,
            };
            // Index 2 is the begin-period set only when conditionSetType was empty on entry, with
            // the department at 0 and staff at 1. The end picker reuses that drop-down data
            // instead of reading periodList again, so both pickers offer the same choices.
            baseConditionSet.dropListData = returnCondition.conditionSetType[2].dropListData;

            baseConditionSet.queryType = LabelQueryType.Optional;
            baseConditionSet.paramName = ParamsName.EndDate;
            if (string.IsNullOrEmpty(queryParams.EndDate))
                queryParams.EndDate = periodList[periodList.Count - 1].ToString();
            // The end picker's parameter is EndDate and its selected value is the possibly
            // defaulted queryParams.EndDate.
            baseConditionSet.typeid = queryParams.EndDate.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds a salary-item drop-down followed by a single required accounting-period picker.
        /// </summary>
        public Condition DepartmentPayStructReportQueryCondition()
        {
            baseConditionSet = new ConditionSet()
            {
                caption = "工资项目",
                baseType = BasicType.PeriodSelect,
            };

            // Each key/value pair becomes one entry, with the key as the stored value and the
            // value's text as the caption. item.Value is converted with ToString, so every value
            // in the returned object has to be non-null.
            IHashObject salaryItems = Service.GetSalaryItemList(true);

            foreach (KeyValuePair<string, object> item in salaryItems)
                baseConditionSet.dropListData.Add(new DropDataList(item.Key, item.Value.ToString()));

            // The chosen item is stored under SelectIndex1, and typeid is SelectIndex1 as text, so
            // it matches the item whose key has that text.
            baseConditionSet.paramName = ParamsName.SelectIndex1;
            baseConditionSet.typeid = queryParams.SelectIndex1.ToString();

            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "会计期间",
                baseType = BasicType.PeriodSelect,
                queryType = LabelQueryType.Required
            };

            IList periodList = Service.GetPeriodList(true);

            for (int i = 0; i < periodList.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }

            // The parameter name is CurrentPeriod, but the selected value is read from
            // SelectIndex, so the saved choice and the parameter name refer to different fields.
            baseConditionSet.paramName = ParamsName.CurrentPeriod;
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds a salary-item drop-down, a read-only department picker, then a fiscal-year
        /// drop-down, in that order.
        /// </summary>
        public Condition EmployeePayStructReportQueryCondition()
        {
            baseConditionSet = new ConditionSet()
            {
                caption = "工资项目",
                baseType = BasicType.PeriodSelect,
            };

            // Passes false to GetSalaryItemList, whereas DepartmentPayStructReportQueryCondition
            // passes true, so the two forms can offer different item lists.
            IHashObject salaryItems = Service.GetSalaryItemList(false);

            foreach (KeyValuePair<string, object> item in salaryItems)
                baseConditionSet.dropListData.Add(new DropDataList(item.Key, item.Value.ToString()));

            baseConditionSet.paramName = ParamsName.SelectIndex1;
            baseConditionSet.typeid = queryParams.SelectIndex1.ToString();

            returnCondition.conditionSetType.Add(baseConditionSet);

            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            baseConditionSet = dtypeConditionSet(HOption);
            // readOnly and labelAlignLength are set after dtypeConditionSet returns, so they
            // replace whatever values the helper gave them.
            baseConditionSet.readOnly = true;
            baseConditionSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "会计年度",
                baseType = BasicType.PeriodSelect
            };
            // Each year row is read as a HashObject, and its "year" value as a string is used as
            // both the entry value and the caption.
            IList YearsList = Service.GetAccountYears();
            foreach (HashObject year in YearsList)
            {
                baseConditionSet.dropListData.Add(new DropDataList(year.GetValue<string>("year"), year.GetValue<string>("year")));
            }

            baseConditionSet.paramName = ParamsName.UserDefined02;
            // A SelectIndex2 of -1 means no saved year, so the value falls back to
            // Service.GetCurrentYear() converted to a string. Any other SelectIndex2 is used as
            // text directly. The parameter name is UserDefined02, while the default is read from
            // SelectIndex2.
            baseConditionSet.typeid = queryParams.SelectIndex2 == -1 ? Convert.ToString(Service.GetCurrentYear()) : queryParams.SelectIndex2.ToString();

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds a required department picker and a fiscal-year drop-down.
        /// </summary>
        public Condition DepartmentSalaryItemQueryCondition()
        {
            //部门过滤条件设为必填项，状态默认为正常
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.Normal, BaseSelectOption.MustSelect, BaseSelectOption.ShowStatus };
            baseConditionSet = dtypeConditionSet(HOption);
            // The stored value "00000" is replaced with an empty string in queryParams. This runs
            // after dtypeConditionSet has been called, so only reads of DTypeId that happen later
            // see the cleared value.
            queryParams.DTypeId = queryParams.DTypeId == "00000" ? "" : queryParams.DTypeId;
            // required is set on the set itself, in addition to the MustSelect option passed to
            // the helper.
            baseConditionSet.required = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "会计年度",
                baseType = BasicType.PeriodSelect
            };
            IList YearsList = Service.GetAccountYears();
            foreach (HashObject year in YearsList)
            {
                baseConditionSet.dropListData.Add(new DropDataList(year.GetValue<string>("year"), year.GetValue<string>("year")));
            }

            baseConditionSet.paramName = ParamsName.UserDefined02;
            baseConditionSet.typeid = queryParams.SelectIndex2 == -1 ? Convert.ToString(Service.GetCurrentYear()) : queryParams.SelectIndex2.ToString();

            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds the same salary-item and fiscal-year pair as
        /// EmployeePayStructReportQueryCondition, without the department picker.
        /// </summary>
        public Condition DepartmentMonthPayStructReportQueryCondition()
        {
            baseConditionSet = new ConditionSet()
            {
                caption = "工资项目",
                baseType = BasicType.PeriodSelect,
            };

            IHashObject salaryItems = Service.GetSalaryItemList(false);

            foreach (KeyValuePair<string, object> item in salaryItems)
                baseConditionSet.dropListData.Add(new DropDataList(item.Key, item.Value.ToString()));

            baseConditionSet.paramName = ParamsName.SelectIndex1;
            baseConditionSet.typeid = queryParams.SelectIndex1.ToString();

            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "会计年度",
                baseType = BasicType.PeriodSelect
            };
            IList YearsList = Service.GetAccountYears();
            foreach (HashObject year in YearsList)
            {
                baseConditionSet.dropListData.Add(new DropDataList(year.GetValue<string>("year"), year.GetValue<string>("year")));
            }

            baseConditionSet.paramName = ParamsName.UserDefined02;
            // Same year fallback: -1 gives the current year from the service, and any other
            // SelectIndex2 is shown as text.
            baseConditionSet.typeid = queryParams.SelectIndex2 == -1 ? Convert.ToString(Service.GetCurrentYear()) : queryParams.SelectIndex2.ToString();

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds a department picker, with labelAlignLength set after the helper returns, and a
        /// single required accounting-period picker.
        /// </summary>
        public Condition DepartmentPeriodReportQueryCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            baseConditionSet = dtypeConditionSet(HOption);
            baseConditionSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "会计期间",
                baseType = BasicType.PeriodSelect,
                queryType = LabelQueryType.Required
            };

            IList periodList = Service.GetPeriodList(true);

            for (int i = 0; i < periodList.Count; i++)
            {
                baseConditionSet.dropListData.Add(new DropDataList(periodList[i].ToString(), periodList[i].ToString()));
            }

            baseConditionSet.paramName = ParamsName.CurrentPeriod;
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Builds a summary-mode drop-down followed by the begin and end date pickers.
        /// </summary>
        public Condition WorkTicketGatherReportQueryCondition()
        {
            baseConditionSet = new ConditionSet()
            {
                caption = "汇总方式",
                baseType = BasicType.PeriodSelect,
            };

            // The keys run from "0" to "4", grouping by work group, workshop, task order, process
            // and operator respectively.
            baseConditionSet.dropListData.Add(new DropDataList("0", "按工作组"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "按车间"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "按任务单"));
            baseConditionSet.dropListData.Add(new DropDataList("3", "按工序"));
            baseConditionSet.dropListData.Add(new DropDataList("4", "按操作工"));


            // The mode is stored under the CurrentPeriod parameter and preselected from
            // SelectIndex; a SelectIndex of 2, for example, selects the task-order grouping.
            baseConditionSet.paramName = ParamsName.CurrentPeriod;
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// Adds eight entries in a fixed order: work group, operator, product, process, task-order
        /// number, ticket number, then the begin and end dates.
        /// </summary>
        public Condition WorkTicketDetailReportQueryCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            // The operator, product and process pickers all receive the same HOption list
            // instance, and each bill-number helper receives a caption and a code string.
            returnCondition.conditionSetType.Add(gztypeConditionSet());
            returnCondition.conditionSetType.Add(etypeConditionSet(HOption, "操 作 工"));
            returnCondition.conditionSetType.Add(ptypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(gxtypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("任务单号", "171"));
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("工 票 号", "192"));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;

        }

        /// <summary>
        /// Adds the date range first, then a checkbox for showing tickets already selected into
        /// details, which is ticked only when Checked equals 1.
        /// </summary>
        public Condition GetWorkTicketBillReportQueryCondition()
        {
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            baseConditionSet = new ConditionSet
            {
                baseType = BasicType.Logical,
                caption = "显示已被选入明细",
                queryType = LabelQueryType.Optional,
                paramName = ParamsName.Checked,
                isChecked = queryParams.Checked == 1,
            };
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }


        /// <summary>
        /// Adds a product picker, the date range, then MtypeConditionSet, with the product and
        /// Mtype pickers sharing one HOption list.
        /// </summary>
        public Condition CondSelectRequsition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            returnCondition.conditionSetType.Add(ptypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(MtypeConditionSet(HOption));
            return returnCondition;
        }

        /// <summary>
        /// Builds a free-text row-summary field prefilled from queryParams.Summary, followed by the
        /// handler, bstype, product and date pickers, a delivery-date set and a purchase-order
        /// number field.
        /// </summary>
        public Condition BuyOrderWarningCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };

            baseConditionSet = new ConditionSet()
            {
                baseType = BasicType.StringWord,
                caption = "行 摘 要",
                paramName = ParamsName.Summary,
                text = queryParams.Summary
            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The handler caption is passed to the helper rather than set afterwards.
            returnCondition.conditionSetType.Add(etypeConditionSet(HOption, "经 办 人"));
            returnCondition.conditionSetType.Add(bstypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(ptypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // DeliveryDateConditionSet is called with true and added after the ordinary date
            // range.
            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("采购订单号", "150"));
            return returnCondition;
        }

        /// <summary>
        /// Uses the same layout as BuyOrderWarningCondition, except that bctypeConditionSet
        /// replaces bstypeConditionSet and the bill-number caption and code differ.
        /// </summary>
        public Condition SaleOrderWarningCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            baseConditionSet = new ConditionSet()
            {
                baseType = BasicType.StringWord,
                caption = "行 摘 要",
                paramName = ParamsName.Summary,
                text = queryParams.Summary
            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etypeConditionSet(HOption, "经 办 人"));
            returnCondition.conditionSetType.Add(bctypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(ptypeConditionSet(HOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单号", "151"));
            return returnCondition;
        }

        /// <summary>
        /// Builds a product picker followed by two independent checkboxes, Checked for excluding
        /// the upper limit and Checked1 for excluding the lower limit.
        /// </summary>
        public Condition StockWarningCondition()
        {
            List<BaseSelectOption> HOption = new List<BaseSelectOption>() { BaseSelectOption.StopUse, BaseSelectOption.ProcessAll };
            returnCondition.conditionSetType.Add(ptypeConditionSet(HOption));
            baseConditionSet = new ConditionSet()
            {
                caption = "不含上限",
                baseType = BasicType.Logical,
                paramName = ParamsName.Checked,
                isChecked = queryParams.Checked == 1
            };
            // Each checkbox is ticked only when its own queryParams field is exactly 1, so the two
            // can be set in any combination.
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet()
            {
                caption = "不含下限",
                baseType = BasicType.Logical,
                paramName = ParamsName.Checked1,
                isChecked = queryParams.Checked1 == 1
            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }
    }
}
