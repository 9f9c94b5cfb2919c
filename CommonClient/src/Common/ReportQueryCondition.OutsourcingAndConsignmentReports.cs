/*
 * Builds the query-condition pages for a group of reports: outsourced processing, processing fees,
 * purchase and stock bill summaries, production profit and tasks, purchase-sale detail,
 * consignment, drafts, loans, logs and timed ledgers. Each public method appends ConditionSet
 * entries to the shared returnCondition field and returns that same object, so the caller gets the
 * sets in the order they were added. None of these methods clears conditionSetType first, so any
 * entries it already holds stay ahead of the new ones. Most entries come from the class's
 * ...ConditionSet helpers, usually given a BaseSelectOption list. Starting values come from
 * queryParams, and baseConditionSet is a scratch field that many methods overwrite.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {
        #region 外协加工情况

        /// <summary>
        /// Outsourced-processing page. It puts the date range first, then the wtype, wbtype,
        /// custom1 and three user-defined selectors, all given Equal and CheckBox. It ends with two
        /// bill-number filters, whose captions (sales order number, production task number) and
        /// code strings go straight to BillNumber1ConditionSet and BillNumber2ConditionSet.
        /// </summary>
        public Condition WorkBringGather1Condition()
        {
            // Equal plus CheckBox is the option set that most pages in this file pass to their
            // selectors.
            var selectBase = new List<BaseSelectOption> {BaseSelectOption.Equal, BaseSelectOption.CheckBox};

            // On this page the date range comes before every selector.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(wtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(wbtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(custom1ConditionSet(selectBase));
            returnCondition.conditionSetType.Add(userdefined1ConditionSet(selectBase));
            returnCondition.conditionSetType.Add(userdefined2ConditionSet(selectBase));
            returnCondition.conditionSetType.Add(userdefined3ConditionSet(selectBase));
            // The second argument is a code string handed through unchanged. TaskDetailCondition
            // adds the same pair of bill-number filters with the same arguments.
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单编号", "151"));
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("生产任务单编号", "171"));

            return returnCondition;
        }

        #endregion

        #region 加工费统计

        /// <summary>
        /// The processing-fee summary asks only for the begin and end dates and adds no selector.
        /// </summary>
        public Condition ExpenseGatherCondition()
        {
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        public Condition ExpenseDetailCondition()
        {
            // This list holds Equal alone, so the wbtype selector on this page offers no CheckBox
            // option.
            var selectBase = new List<BaseSelectOption> {BaseSelectOption.Equal};

            // The detail page puts the wbtype selector ahead of the date range, while the summary
            // above has dates alone.
            returnCondition.conditionSetType.Add(wbtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 外协货品数量查询

        /// <summary>
        /// Quantity detail for outsourced goods: a wtype selector, then a required product
        /// selector, then the date range.
        /// </summary>
        public Condition WorkBringNumberDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> {BaseSelectOption.Equal, BaseSelectOption.CheckBox};
            var selectEmpty = new List<BaseSelectOption>();

            returnCondition.conditionSetType.Add(wtypeConditionSet(selectBase));
            // The product selector gets an empty option list, so it offers neither Equal nor
            // CheckBox. It is kept in a local so that required can be set before it is added.
            ConditionSet product = ptypeConditionSet(selectEmpty);
            product.required = true;
            returnCondition.conditionSetType.Add(product);
            // The dates follow both selectors on this page, reversing the order used in
            // WorkBringGather1Condition.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        /// <summary>
        /// The quantity summary drops the product filter and keeps only the wtype selector and the
        /// date range.
        /// </summary>
        public Condition WorkBringNumberGatherCondition()
        {
            var selectBase = new List<BaseSelectOption> {BaseSelectOption.Equal, BaseSelectOption.CheckBox};
            returnCondition.conditionSetType.Add(wtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 生产加工统计

        /// <summary>
        /// The production processing summary starts with a hand-built checkbox captioned "include
        /// prepaid processing fees", bound to ParamsName.Class and given the simple-bill-edit base
        /// type.
        /// </summary>
        public Condition ProcessorCGGatherCondition()
        {
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "包含预付加工费";
            baseConditionSet.baseType = BasicType.单据简易修改;
            baseConditionSet.paramName = ParamsName.Class;
            // The box starts ticked only when queryParams.LMode is exactly 1; any other value, 0
            // or 2 for example, leaves it clear.
            baseConditionSet.isChecked = (queryParams.LMode == 1);
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        public Condition ProcessorCGDetailCondition()
        {
            // The detail page sets its own page caption, "please select a date range", because the
            // two date fields are all it offers.
            returnCondition.pageCaption = "请选择日期范围";

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        #endregion

        #region 采购入库

        /// <summary>
        /// Purchase-receipt page, in this order: ktype, bstype, the employee selector relabelled as
        /// handler, dtype, then dates. The page caption is set after the sets are added, which does
        /// not change their order.
        /// </summary>
        public Condition GatherBillTypeCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(ktypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(bstypeConditionSet(selectBase));
            // The helper's result is held in baseConditionSet so its caption can be replaced
            // before it is added. The field is overwritten again by later pages.
            baseConditionSet = etypeConditionSet(selectBase);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.pageCaption = "请选择查询条件";
            return returnCondition;
        }

        #endregion

        #region 采购退货

        /// <summary>
        /// 采购退货
        /// </summary>
        /// <returns></returns>
        public Condition GatherBillTypeCondition1()
        {
            // The purchase-return page matches GatherBillTypeCondition, except that
            // bctypeConditionSet takes the second place that bstypeConditionSet has there.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(ktypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(bctypeConditionSet(selectBase));
            baseConditionSet = etypeConditionSet(selectBase);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.pageCaption = "请选择查询条件";
            return returnCondition;
        }

        #endregion

        #region 库存调拨

        /// <summary>
        /// 库存调拨
        /// </summary>
        /// <returns></returns>
        public Condition GatherBillTypeCondition2()
        {
            // The stock-transfer page puts the handler, dtype and dates first and the ktype
            // selector last, the reverse of its place on the purchase pages.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            baseConditionSet = etypeConditionSet(selectBase);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(ktypeConditionSet(selectBase));

            returnCondition.pageCaption = "请选择查询条件";
            return returnCondition;
        }

        #endregion

        #region 仓库间调拨

        /// <summary>
        /// 仓库间调拨
        /// </summary>
        /// <returns></returns>
        public Condition GatherBillTypeCondition3()
        {
            // The warehouse-to-warehouse page calls ktypeConditionSet twice. This first result
            // keeps the helper's parameter and starting value and is only recaptioned as the
            // outgoing warehouse.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            baseConditionSet = ktypeConditionSet(selectBase);
            baseConditionSet.caption = "出库仓库";
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The second result is recaptioned as the incoming warehouse, moved to ParamsName.ID2
            // and preloaded with queryParams.KTypeId2. The two warehouse choices therefore reach
            // the query under separate parameters.
            baseConditionSet = ktypeConditionSet(selectBase);
            baseConditionSet.caption = "入库仓库";
            baseConditionSet.paramName = ParamsName.ID2; //入库仓库
            baseConditionSet.typeid = queryParams.KTypeId2;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The handler, dtype and date fields follow both warehouse selectors, as on the
            // purchase pages.
            baseConditionSet = etypeConditionSet(selectBase);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.pageCaption = "请选择查询条件";
            return returnCondition;
        }

        #endregion

        #region 调价单

        /// <summary>
        /// 调价单
        /// </summary>
        /// <returns></returns>
        public Condition GatherBillTypeCondition4()
        {
            // The price-adjustment page has one ktype selector, then the handler, dtype and the
            // date range.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(ktypeConditionSet(selectBase));
            baseConditionSet = etypeConditionSet(selectBase);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.pageCaption = "请选择查询条件";
            return returnCondition;
        }

        #endregion

        #region 盘点单

        /// <summary>
        /// 盘点单
        /// </summary>
        /// <returns></returns>
        public Condition GatherBillTypeCondition5()
        {
            // The stock-count page has no warehouse selector: only the handler, dtype and dates.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            baseConditionSet = etypeConditionSet(selectBase);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.pageCaption = "请选择查询条件";
            return returnCondition;
        }

        #endregion

        #region 生产利润

        /// <summary>
        ///生产利润
        /// </summary>
        /// <returns></returns>
        public Condition ProduceProfitReportGatherCondition()
        {
            // The production profit summary filters by wtype and the date range.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            returnCondition.conditionSetType.Add(wtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        public Condition ProduceProfitReportDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            // A bill-type drop list for the detail page, bound to ParamsName.Mode. Value "0" is
            // all bills, "1" production loss bills and "2" production overflow bills.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据类型";
            baseConditionSet.baseType = BasicType.报表参数选择;
            baseConditionSet.paramName = ParamsName.Mode;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部单据"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "生产报损单"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "生产报溢单"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            baseConditionSet.queryType = LabelQueryType.DropList;
            baseConditionSet.typeid = queryParams.CMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The product and wtype selectors follow the drop list, with the date range last.
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));

            returnCondition.conditionSetType.Add(wtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 生产任务单详细信息查询

        /// <summary>
        /// 生产任务单详细信息
        /// </summary>
        /// <returns></returns>
        public Condition TaskDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            // A production-type drop list bound to ParamsName.Class, with "0" all, "1" normal and
            // "2" rework. Its typeid is preloaded from queryParams.LMode turned into text.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.报表参数选择;
            baseConditionSet.caption = "生产类型";
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "正常"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "返修"));
            baseConditionSet.paramName = ParamsName.Class;
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The wtype and product selectors come between the production-type list and the
            // producer field.
            returnCondition.conditionSetType.Add(wtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));
            // The producer is built by hand rather than through etypeConditionSet. It uses the
            // employee-picker base type, reports under ParamsName.Query, starts from
            // queryParams.ETypeId and takes the same Equal and CheckBox options.
            ConditionSet producer = new ConditionSet();
            producer.caption = "生 产 者";
            producer.baseType = BasicType.选择职员;
            producer.paramName = ParamsName.Query;
            producer.typeid = queryParams.ETypeId;
            producer.selectOptions = selectBase;
            returnCondition.conditionSetType.Add(producer);
            returnCondition.conditionSetType.Add(userdefined1ConditionSet(selectBase));
            returnCondition.conditionSetType.Add(userdefined2ConditionSet(selectBase));
            returnCondition.conditionSetType.Add(userdefined3ConditionSet(selectBase));
            // The date range sits between the user-defined selectors and the two bill-number
            // filters on this page.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单编号", "151"));
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("生产任务单编号", "171"));
            return returnCondition;
        }

        #endregion

        #region 购销统计

        /// <summary>
        /// Purchase-sale statistics ask only for the date range.
        /// </summary>
        public Condition GatherBillDetail()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 购销明细

        /// <summary>
        /// 购销明细
        /// </summary>
        /// <returns></returns>
        public Condition BuySaleDetail()
        {
            // Purchase-sale detail, in this order: custom1, custom2, custom3 and custom4 when
            // allowed, three user-defined selectors shown as checkboxes, the dates, an Mtype
            // selector and an audit-status drop list.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            baseConditionSet = custom1ConditionSet(selectBase);

            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = custom2ConditionSet(selectBase);

            returnCondition.conditionSetType.Add(baseConditionSet);
            // Both checks must pass for custom3 and custom4 to appear. PubVersion2 must be at
            // least 3680, and only then is Service.SysUseCustom3or4 asked, so a lower version
            // never makes the service call.
            if (VersionSystem.PubVersion2 >= 3680)
            {
                if (Service.SysUseCustom3or4())
                {
                    // These two helpers are called without an option list.
                    returnCondition.conditionSetType.Add(custom3ConditionSet());
                    returnCondition.conditionSetType.Add(custom4ConditionSet());
                }
            }
            baseConditionSet = userdefined1ConditionSet(selectBase);
            // This replaces whatever query type the helper set, so the field is offered as a
            // checkbox. The same override is repeated for all three user-defined fields.
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = userdefined2ConditionSet(selectBase);
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = userdefined3ConditionSet(selectBase);
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(MtypeConditionSet(selectBase));
            // An audit-status drop list bound to ParamsName.Status, with "0" all, "1" audited and
            // "2" not audited.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "审核状态";
            baseConditionSet.baseType = BasicType.报表参数选择;
            baseConditionSet.paramName = ParamsName.Status;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
            baseConditionSet.typeid = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }

        #endregion

        #region 代销利润

        /// <summary>
        /// 代销利润
        /// </summary>
        /// <returns></returns>
        public Condition ClinetCommissionGatherCondition()
        {
            // The consignment profit summary has a product selector and the date range.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 代销利润
        /// </summary>
        /// <returns></returns>
        public Condition ClinetCommissionDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            // The detail page adds a bctype selector from the no-argument overload and marks it
            // required, so a bctype must be chosen. The product selector is not marked required
            // here.
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));
            ConditionSet bctype = bctypeConditionSet();
            bctype.required = true;
            returnCondition.conditionSetType.Add(bctype);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        #endregion

        #region 系统日志

        /// <summary>
        /// 系统日志
        /// </summary>
        /// <returns></returns>
        public Condition SysEventLogCondition()
        {
            // The system log query is filtered by the date range alone.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 商品代销看板

        /// <summary>
        /// 商品代销看板
        /// </summary>
        /// <returns></returns>
        public Condition StockCommissionGatherCondition()
        {
            // The consignment board summary has bctype and qtype selectors, then the dates.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(bctypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(qtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 商品代销看板详细
        /// </summary>
        /// <returns></returns>
        public Condition StockCommissionDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            // The board detail requires a product, built by the no-argument ptypeConditionSet
            // overload, and places it ahead of the bctype selector.
            ConditionSet product = ptypeConditionSet();
            product.required = true;
            returnCondition.conditionSetType.Add(product);
            returnCondition.conditionSetType.Add(bctypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 代销成本

        /// <summary>
        /// 代销成本
        /// </summary>
        /// <returns></returns>
        public Condition CommissionCostGatherCondition()
        {
            // The consignment cost summary has the same selectors in the same order as
            // StockCommissionGatherCondition.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(bctypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(qtypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 代销成本
        /// </summary>
        /// <returns></returns>
        public Condition CommissionCostDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            // Same layout as StockCommissionDetailCondition: a required product first, then bctype
            // and the dates.
            ConditionSet product = ptypeConditionSet();
            product.required = true;
            returnCondition.conditionSetType.Add(product);
            returnCondition.conditionSetType.Add(bctypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        #endregion

        #region 草稿箱

        /// <summary>
        ///草稿箱
        /// </summary>
        /// <returns></returns>
        public Condition DraftQueryCondition()
        {
            // The draft box page has product, btype, handler, ktype, bill number, vchtype, a
            // free-text summary field, then the date range.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            // This list holds only Equal, and it is used only for the vchtype selector, which
            // therefore gets no CheckBox option.
            var selectEmpty = new List<BaseSelectOption> { BaseSelectOption.Equal };
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(btypeConditionSet(selectBase));
            ConditionSet etype = etypeConditionSet(selectBase);
            etype.caption = "经 办 人";
            returnCondition.conditionSetType.Add(etype);
            returnCondition.conditionSetType.Add(ktypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            returnCondition.conditionSetType.Add(vchtypeConditionSet(selectEmpty));
            // The summary field is a plain string input bound to ParamsName.Summary. It is
            // prefilled with queryParams.Summary through text rather than typeid.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "摘    要";
            baseConditionSet.baseType = BasicType.字符串;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 库存调拨明细

        /// <summary>
        /// Stock-transfer detail, in this order: ktype, product, the dates, then a checkbox for
        /// including unaudited bills.
        /// </summary>
        public Condition StockDistributingDetailCondition()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            returnCondition.conditionSetType.Add(ktypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "包括未审核单据";
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            baseConditionSet.baseType = BasicType.单据简易修改;
            baseConditionSet.paramName = ParamsName.Checked;
            // Any nonzero queryParams.Checked ticks the box, so 1 and -1 both tick it; only 0
            // leaves it clear.
            baseConditionSet.isChecked = queryParams.Checked != 0;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }

        #endregion

        #region 借款信息查询

        /// <summary>
        /// 借款信息查询
        /// </summary>
        /// <returns></returns>
        public Condition BorrowMoneyCondition()
        {
            // The loan query page has the employee selector relabelled as borrower, the dates, a
            // reason text field, three user-defined checkboxes, an Mtype selector and an
            // audit-status drop list.
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };
            var selectEmpty = new List<BaseSelectOption>();

            ConditionSet etype = etypeConditionSet(selectBase);
            etype.caption = "借 款 人";
            returnCondition.conditionSetType.Add(etype);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The reason field is a string input bound to ParamsName.Status and prefilled through
            // text.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "事     由";
            baseConditionSet.baseType = BasicType.字符串;
            baseConditionSet.paramName = ParamsName.Status;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The user-defined selectors here get an empty option list, unlike BuySaleDetail, and
            // are then switched to checkbox display.
            baseConditionSet = userdefined1ConditionSet(selectEmpty);
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = userdefined2ConditionSet(selectEmpty);
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = userdefined3ConditionSet(selectEmpty);
            baseConditionSet.queryType = LabelQueryType.CheckBox;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(MtypeConditionSet(selectBase));
            // Same "0"/"1"/"2" audit values as in BuySaleDetail, but bound to ParamsName.Class,
            // since ParamsName.Status is already used by the reason field on this page.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "审核状态";
            baseConditionSet.baseType = BasicType.报表参数选择;
            baseConditionSet.paramName = ParamsName.Class;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
            baseConditionSet.typeid = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        #endregion

        #region 部门加工--验货的部门--临时材料对账单

        /// <summary>
        /// The temporary material reconciliation page has a wtype selector with no options and a
        /// product selector offering CheckBox alone. It has an end date but no begin date.
        /// </summary>
        public Condition SCFactoryCheckCondition()
        {
            var selectBase = new List<BaseSelectOption> {BaseSelectOption.CheckBox};

            var selectEmpty = new List<BaseSelectOption>();
            returnCondition.conditionSetType.Add(wtypeConditionSet(selectEmpty));
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectBase));
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        #endregion

        #region 定时流水账

        /// <summary>
        /// The timed ledger asks only for the begin and end dates.
        /// </summary>
        public Condition TimingWaterAccount()
        {
            var selectBase = new List<BaseSelectOption> { BaseSelectOption.Equal, BaseSelectOption.CheckBox };

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        #endregion
    }
}
