/*
 * Builds the filter panels (condition definitions) for warning reports, stock detail and balance
 * reports, production and outsourcing tracking, stock age, opening cost method and stock count.
 * Each public method appends rows to the shared returnCondition field and returns that same
 * object. Some rows come from shared builder helpers such as ptypeConditionSet, ktypeConditionSet,
 * the begin/end date sets and the bill-number sets; others are built by hand in the shared
 * baseConditionSet field. Initial values are read from the shared queryParams field, and several
 * date rows take SysDef.ProDate instead whenever it is non-empty. No method clears returnCondition
 * first, so rows are appended after whatever it already holds.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {
        #region 库存预警、销售预警查询条件

        /// <summary>
        /// 库存预警、销售预警查询条件
        /// </summary>
        /// <returns></returns>
        public Condition PartStockWarningCondition()
        {
            // Store and OwnerSort are the select options used by most builders in this file. The
            // same list is passed to both the ktype and ptype rows, so those two selectors get the
            // same options.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ktypeConditionSet(options));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));

            // A fresh ConditionSet is created before each hand-built row. baseConditionSet is a
            // shared field, and the previous row was already added to the list, so reusing the old
            // object would change that row as well.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "不含上限";
            baseConditionSet.baseType = BasicType.CheckBoxType;
            baseConditionSet.paramName = ParamsName.Checked;
            // The checkbox starts ticked only when queryParams.Checked is exactly 1. Values such
            // as 0 or 2 leave it unticked.
            baseConditionSet.isChecked = queryParams.Checked == 1;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // This is a second checkbox with the same layout, bound to Checked1 instead of
            // Checked. Each flag keeps its own parameter, so the two can be toggled independently.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "不含下限";
            baseConditionSet.baseType = BasicType.CheckBoxType;
            baseConditionSet.paramName = ParamsName.Checked1;
            baseConditionSet.isChecked = queryParams.Checked1 == 1;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // canSaveDate is switched off for this panel. The same setting is made in several
            // other methods here, while methods that leave it untouched keep whatever value
            // returnCondition already carries.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        #endregion

        #region 客户信用预警
        /// <summary>
        /// 客户信用预警--定义
        /// </summary>
        /// <returns></returns>
        public Condition CustomCreditWarningCondition()
        {
            // Customer credit warning filters by settlement unit only (bctype), followed by a pair
            // of amount bounds.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(bctypeConditionSet(options));

            // The lower bound is a two-decimal text box pre-filled from PrePrice1.ToString(). It
            // goes through the decimal formatting of that value, so 0 shows as "0".
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "大    于";
            baseConditionSet.baseType = BasicType.TextBoxType;
            baseConditionSet.paramName = ParamsName.PrePrice1;
            baseConditionSet.digit = 2;
            baseConditionSet.text = queryParams.PrePrice1.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "小    于";
            baseConditionSet.baseType = BasicType.TextBoxType;
            baseConditionSet.paramName = ParamsName.PrePrice2;
            baseConditionSet.digit = 2;
            baseConditionSet.text = queryParams.PrePrice2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // This label row has no paramName, so it supplies only display text. It tells the user
            // that 0 means no limit for the bounds above it.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.LabelType;
            baseConditionSet.text = "0表示无限制";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        #endregion

        #region 应收预警、应付预警 查询条件--定义
        /// <summary>
        /// 应收预警--定义
        /// </summary>
        /// <returns></returns>
        public Condition ARWarningCondition()
        {
            // The receivable warning panel runs in this order: bill-type drop list, handler,
            // settlement unit, date range, bill number, outstanding percentage, then a hint label.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropListType;
            baseConditionSet.caption = "单据类型";
            // Each drop-list entry pairs a key string with its caption. "0" is the catch-all entry
            // for all bills.
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部单据"));
            baseConditionSet.dropListData.Add(new DropDataList("11", "销售单"));
            baseConditionSet.dropListData.Add(new DropDataList("26", "委托结算单"));
            baseConditionSet.dropListData.Add(new DropDataList("45", "销售退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("204", "期初未结算单"));
            baseConditionSet.paramName = ParamsName.Type;
            // VchType is passed through AppUtils.ToInt32 and back to text, so typeid ends up in
            // the same plain integer form as the keys listed above.
            baseConditionSet.typeid = AppUtils.ToInt32(queryParams.VchType).ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The helper results are passed captions explicitly, so this panel labels the rows as
            // handler and settlement unit rather than using each helper's default caption.
            returnCondition.conditionSetType.Add(etypeConditionSet(options, "经 办 人"));
            returnCondition.conditionSetType.Add(bctypeConditionSet(options, "结算单位"));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            // The unreceived percentage box is limited to the range 0 to 100 with two decimals.
            // For example, 37.5 passes and 150 falls outside maxNumber.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "未收比例(%)";
            baseConditionSet.baseType = BasicType.TextBoxType;
            baseConditionSet.paramName = ParamsName.Percent;
            baseConditionSet.digit = 2;
            baseConditionSet.maxNumber = 100m;
            baseConditionSet.minNumber = 0m;
            baseConditionSet.text = queryParams.Percent.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // A hint label follows the percentage box. It tells users that 0 means no limit.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.LabelType;
            baseConditionSet.text = "0表示无限制";
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }

        /// <summary>
        /// 应付预警--定义
        /// </summary>
        /// <returns></returns>
        public Condition APWarningCondition()
        {
            // The payable warning panel mirrors ARWarningCondition. It differs only in the bill
            // types offered, the bstype settlement-unit selector and the unpaid-percentage
            // caption.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropListType;
            baseConditionSet.caption = "单据类型";
            // These are the payable bill types. "0" (all bills) and "204" (opening unsettled
            // bills) are shared with the receivable list; the other keys differ.
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部单据"));
            baseConditionSet.dropListData.Add(new DropDataList("34", "采购单"));
            baseConditionSet.dropListData.Add(new DropDataList("37", "应付费用单"));
            baseConditionSet.dropListData.Add(new DropDataList("6", "采购退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("204", "期初未结算单"));
            baseConditionSet.paramName = ParamsName.Type;
            // typeid is normalised the same way as in ARWarningCondition, so a stored VchType is
            // shown in the same integer form as the drop-list keys.
            baseConditionSet.typeid = AppUtils.ToInt32(queryParams.VchType).ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(etypeConditionSet(options, "经 办 人"));
            // This row uses bstypeConditionSet where the receivable panel uses bctypeConditionSet.
            // Both carry the caption 结算单位.
            returnCondition.conditionSetType.Add(bstypeConditionSet(options, "结算单位"));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());

            // The unpaid percentage is held to the same 0 to 100, two-decimal limits as the
            // receivable panel and is stored in the same Percent parameter.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "未付比例(%)";
            baseConditionSet.baseType = BasicType.TextBoxType;
            baseConditionSet.paramName = ParamsName.Percent;
            baseConditionSet.digit = 2;
            baseConditionSet.maxNumber = 100m;
            baseConditionSet.minNumber = 0m;
            baseConditionSet.text = queryParams.Percent.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.LabelType;
            baseConditionSet.text = "0表示无限制";
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }


        #endregion
        #region 生产预警--定义
        /// <summary>
        /// 生产预警--定义
        /// </summary>
        /// <returns></returns>
        public Condition SCWarningCondition()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            // The first row is a production task number picker. The helper receives its caption
            // and the code string "171".
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("生产任务单号", "171"));
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropListType;
            baseConditionSet.caption = "工序控制否";
            baseConditionSet.labelAlignLength = 6;
            // This is a three-way drop list. "-1" means all, "1" means yes and "0" means no.
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "是"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "否"));
            // paramName is None, so the selection is carried only through typeid, which is seeded
            // from queryParams.CMode.
            baseConditionSet.paramName = ParamsName.None;
            // A null or empty CMode is written back into queryParams as "-1", so the drop list
            // opens on 全部. Any later reader of CMode sees "-1" too.
            if (string.IsNullOrEmpty(queryParams.CMode)) queryParams.CMode = "-1";
            baseConditionSet.typeid = queryParams.CMode;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(wtypeConditionSet(options));
            // The sales order number row is taken from the helper and then adjusted before it is
            // added. Its labelAlignLength is set to 6, the same width as the process-control row.
            baseConditionSet = BillNumber2ConditionSet("销售订单号", "151");
            baseConditionSet.labelAlignLength = 6;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The handler row is re-captioned as producer and given labelAlignLength 4. That
            // change is made on the returned object before it goes into the list.
            baseConditionSet = etypeConditionSet(options, "生 产 者");
            baseConditionSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The finish-date row defaults to the shared production date SysDef.ProDate when one
            // is set. In that case useSaveDate is also flagged; otherwise it falls back to
            // queryParams.Date.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "完工日前";
            baseConditionSet.baseType = BasicType.DateTimeType;
            baseConditionSet.paramName = ParamsName.Date;
            // Equals is called on SysDef.ProDate itself, so ProDate must be non-null when this
            // line runs.
            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            else
                baseConditionSet.text = queryParams.Date;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
        #endregion
        #region 委外预警--定义
        /// <summary>
        /// 委外预警--定义
        /// </summary>
        /// <returns></returns>
        public Condition WeiWaiWarningCondition()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            baseConditionSet = new ConditionSet();
            // The outsourcing warning panel starts with a plan number picker (code "170") and a
            // sales order number picker (code "151").
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("计划单号", "170"));

            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("销售订单号", "151"));
            // The wbtype selector here gets only the Store option, unlike the Store plus OwnerSort
            // list used for the product row below it.
            returnCondition.conditionSetType.Add(wbtypeConditionSet(new List<BaseSelectOption> { BaseSelectOption.Store }));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "完工日期";
            baseConditionSet.baseType = BasicType.DateTimeType;
            baseConditionSet.paramName = ParamsName.OverDate;
            // The finish-date row uses DefaultDateType.Today and the OverDate parameter.
            // SysDef.ProDate, when non-empty, still replaces queryParams.OverDate as the text and
            // flags useSaveDate.
            baseConditionSet.dateType = DefaultDateType.Today;

            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            else
                baseConditionSet.text = queryParams.OverDate;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
        #endregion
        #region 委外订单跟单明细定义
        /// <summary>
        /// 委外订单跟单明细定义
        /// </summary>
        /// <returns></returns>
        public Condition CondGxBillCondition()
        {
            // The outsourcing order tracking detail filters by wtype, product, date range and bill
            // number.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(wtypeConditionSet(options));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));


            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        #endregion
        #region 委外进出库统计报表定义

        /// <summary>
        /// 委外进出库统计报表定义
        /// </summary>
        /// <returns></returns>
        public Condition CondGxWorkBillCondition()
        {
            // The outsourcing in/out statistics panel has the same five rows, in the same order,
            // as CondGxBillCondition.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(wtypeConditionSet(options));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        #endregion
        #region 工艺SC进销存统计报表定义
        /// <summary>
        /// The process statistics panel starts with a dispatch number picker (code "190"), then
        /// adds wtype, gztype, product and the date range.
        /// </summary>
        public Condition CondGxSCCondition()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("派工单号", "190"));

            returnCondition.conditionSetType.Add(wtypeConditionSet(options));
            returnCondition.conditionSetType.Add(gztypeConditionSet());
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion
        #region 工艺进销存统计报表定义
        /// <summary>
        /// This panel holds the same rows as CondGxSCCondition plus a gxtype row, but the product
        /// row comes before wtype here. The rows are appended in call order.
        /// </summary>
        public Condition CondGxJxBillCondition()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("派工单号", "190"));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(wtypeConditionSet(options));
            returnCondition.conditionSetType.Add(gztypeConditionSet());
            returnCondition.conditionSetType.Add(gxtypeConditionSet(options));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion
        #region 加工超领定义
        /// <summary>
        /// 加工超领定义
        /// </summary>
        /// <returns></returns>
        public Condition CondOverWorkCondition()
        {
            // The overdraw panel filters by product, date range and bill number only.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        #endregion
        #region 来料加工订单执行跟踪表定义
        /// <summary>
        /// 来料加工订单执行跟踪表定义
        /// </summary>
        /// <returns></returns>
        public Condition CondBillWeiwaiCondition()
        {
            // The incoming-material processing tracking panel adds a checkbox at the end that
            // includes finished processing orders.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(wbtypeConditionSet(options));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.CheckBoxType;
            baseConditionSet.caption = "包括已完成的加工单";
            baseConditionSet.paramName = ParamsName.Checked;
            // The checkbox is ticked only when queryParams.Checked equals 1. Its queryType is
            // tagged WeiWaiQuery, so it is told apart from the other Checked rows in this file.
            baseConditionSet.isChecked = queryParams.Checked == 1;
            baseConditionSet.queryType = LabelQueryType.WeiWaiQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        #endregion
        #region 来料加工发料明细表定义
        /// <summary>
        /// 来料加工发料明细表定义
        /// </summary>
        /// <returns></returns>
        public Condition CondConsignOther()
        {
            // The incoming-material issue detail panel uses the same rows as
            // CondBillWeiwaiCondition but without the finished-order checkbox.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };

            returnCondition.conditionSetType.Add(wbtypeConditionSet(options));
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        #endregion
        #region 库龄分析表定义
        /// <summary>
        /// 库龄分析表定义
        /// </summary>
        /// <returns></returns>
        public Condition StockYearOldCondition()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            // The stock age panel starts with the base-date drop list. Its keys 0, 1 and 2 stand
            // for the in-stock, out-of-stock and change dates.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropListType;
            baseConditionSet.caption = "基准日期";
            baseConditionSet.paramName = ParamsName.SelectIndex;
            baseConditionSet.dropListData.Add(new DropDataList("0", "入库日期"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "出库日期"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "变动日期"));
            // SelectIndex is turned straight into text for typeid, in the same form as the keys 0
            // to 2.
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The product row is added before the ktype row, the reverse of
            // PartStockWarningCondition.
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            returnCondition.conditionSetType.Add(ktypeConditionSet(options));
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "查询日期";
            baseConditionSet.baseType = BasicType.DateTimeType;
            baseConditionSet.dateType = DefaultDateType.Normal;
            baseConditionSet.queryType = LabelQueryType.StockOldQuery;
            baseConditionSet.paramName = ParamsName.OverDate;
            // OverDate is written first and then replaced by SysDef.ProDate when that is
            // non-empty. The query date therefore follows ProDate whenever one is set.
            baseConditionSet.text = queryParams.OverDate;
            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The overage-days box accepts whole numbers only (digit 0) with a lower bound of 0
            // and no upper bound, and it is marked required.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "超龄天数";
            baseConditionSet.baseType = BasicType.TextBoxType;
            baseConditionSet.digit = 0;
            baseConditionSet.minNumber = 0m;
            baseConditionSet.paramName = ParamsName.Summary;
            // The box is seeded from queryParams.Summary and shares the StockOldQuery tag with the
            // date row above.
            baseConditionSet.text = queryParams.Summary.ToString();
            baseConditionSet.queryType = LabelQueryType.StockOldQuery;
            baseConditionSet.required = true;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        #endregion
        #region 存货余额表
        /// <summary>
        /// 存货余额表
        /// </summary>
        /// <returns></returns>
        public Condition GoodsStocksBalanceCondition()
        {
            // The inventory balance panel shows the ktype selector only when
            // Service.GetInventoryAccounting() returns true. The product selector and the cut-off
            // date are always added.
            var options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            if (Service.GetInventoryAccounting())
            {
                returnCondition.conditionSetType.Add(ktypeConditionSet(options));
            }
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            // The cut-off date is built the same way as the stock age query date: OverDate first,
            // then replaced by SysDef.ProDate when it is non-empty.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "截止时间";
            baseConditionSet.baseType = BasicType.DateTimeType;
            baseConditionSet.dateType = DefaultDateType.Normal;
            baseConditionSet.queryType = LabelQueryType.StockOldQuery;
            baseConditionSet.paramName = ParamsName.OverDate;
            baseConditionSet.text = queryParams.OverDate;
            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        #endregion
        #region 库存明细表定义
        /// <summary>
        /// 库存明细表定义
        /// </summary>
        /// <returns></returns>
        public Condition IniGoodsStocksDetailCondition()
        {
            // The product selector gets the extra LargeClass option. The list is then replaced so
            // that the following ktype selector gets only Store and OwnerSort.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.LargeClass, BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ktypeConditionSet(options));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Follows the same pattern as IniGoodsStocksDetailCondition, with wtype in place of ktype
        /// as the second selector.
        /// </summary>
        public Condition IniWorkShopMaterialDetailCondition()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.LargeClass, BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(wtypeConditionSet(options));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Follows the same pattern again, with wbtype as the second selector.
        /// </summary>
        public Condition IniSubcontractMaterialDetail()
        {
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.LargeClass, BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(wbtypeConditionSet(options));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        #endregion
        #region 日结存明细表定义
        /// <summary>
        /// 日结存明细表定义
        /// </summary>
        /// <returns></returns>
        public Condition IniGoodsStocksComDetailCondition()
        {
            // The daily closing detail panel uses the same option split, with bctype as the second
            // selector and canSaveDate turned off.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.LargeClass, BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ptypeConditionSet(options));
            options = new List<BaseSelectOption> { BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(bctypeConditionSet(options));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        #endregion
        #region 期初库存成本计价方式定义
        /// <summary>
        /// 期初库存成本计价方式定义
        /// </summary>
        /// <returns></returns>
        public Condition CostmodeSet()
        {
            // This panel has a single row, the costing-method drop list, and it also sets
            // pageCaption to the same text.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "成本计价方式";
            baseConditionSet.baseType = BasicType.DropListType;
            // The keys are 0, 3 and 4, not positions 0 to 2, so a stored SelectIndex must hold one
            // of those key values. For example, 3 pairs with 个别计价法.
            baseConditionSet.dropListData.Add(new DropDataList("0", "移动加权法"));
            baseConditionSet.dropListData.Add(new DropDataList("3", "个别计价法"));
            baseConditionSet.dropListData.Add(new DropDataList("4", "全月平均法"));
            baseConditionSet.paramName = ParamsName.SelectIndex;
            baseConditionSet.typeid = queryParams.SelectIndex.ToString();
            returnCondition.pageCaption = "成本计价方式";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        #endregion
        #region 库存盘点表定义
        /// <summary>
        /// 库存盘点表定义
        /// </summary>
        /// <returns></returns>
        public Condition CondStocksFact()
        {
            // In the stock count panel, both the ktype and the position selectors get the
            // LargeClass option too.
            List<BaseSelectOption> options = new List<BaseSelectOption> { BaseSelectOption.LargeClass, BaseSelectOption.Store, BaseSelectOption.OwnerSort };
            returnCondition.conditionSetType.Add(ktypeConditionSet(options));
            returnCondition.conditionSetType.Add(positionConditionSet(options));
            // The cut-off date row repeats the same ProDate-over-OverDate rule as the balance and
            // stock age panels, including the useSaveDate flag.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "截止时间";
            baseConditionSet.baseType = BasicType.DateTimeType;
            baseConditionSet.dateType = DefaultDateType.Normal;
            baseConditionSet.queryType = LabelQueryType.StockOldQuery;
            baseConditionSet.paramName = ParamsName.OverDate;
            baseConditionSet.text = queryParams.OverDate;
            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        #endregion
    }
}
