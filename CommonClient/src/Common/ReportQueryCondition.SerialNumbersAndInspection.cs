/*
 * Builds the query conditions for a range of reports and selection queries, one public method per
 * query. Each method appends ConditionSet entries to the shared returnCondition.conditionSetType
 * list and returns that same returnCondition object, so the order of the Add calls is the order of
 * the entries. Standard selectors come from builder methods such as ptypeConditionSet,
 * ktypeConditionSet, bstypeConditionSet, beginDateConditionSet and endDateConditionSet. One-off
 * text boxes, date pickers, check boxes and drop-downs are built inline in the shared
 * baseConditionSet field, prefilled from queryParams, and a few depend on SysDef dates,
 * VersionSystem.PubVersion2 or Service.SysUseCustom3or4. No method clears returnCondition first,
 * so anything already in its list stays ahead of the new entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition 
    {
        #region 进销存

        /// <summary>
        /// 商品库存明细查询条查询条件
        /// </summary>
        /// <returns></returns>
        public Condition StocksGoodsInfQryCondition()
        {
            // Each method creates its own option list and passes that one instance to every
            // selector builder it calls, so all selectors of one query share the same list object.
            // Here it holds 常用 then 全部.
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            // The ktype and ptype selectors come first, ahead of the batch-number box.
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            // baseConditionSet is replaced with a fresh ConditionSet before each inline entry, so
            // later settings never change an entry that has already been added.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.独立批号;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "到期日期";
            baseConditionSet.baseType = BasicType.日期选择框;
            baseConditionSet.paramName = ParamsName.到期日期;
            baseConditionSet.dateType = DefaultDateType.大于等于;
            baseConditionSet.queryType = LabelQueryType.简单和高级查询都可以输入;
            baseConditionSet.minDate = "1989-12-30"; 
            // A non-empty SysDef.ProDate wins over queryParams.ProDate and also sets useSaveDate.
            // An empty one falls back to queryParams.ProDate and leaves useSaveDate at its
            // default. Equals is called on SysDef.ProDate itself, so the check expects a non-null
            // string.
            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            else
            baseConditionSet.text = queryParams.ProDate;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Custom1 and custom2 selectors are added only when PubVersion2 is at least 3680. At
            // 3680 both appear; at 3679 neither does, and custom3 and custom4 are skipped as well.
            if (VersionSystem.PubVersion2 >= 3680)
            {
                returnCondition.conditionSetType.Add(custom1ConditionSet(baseSelectOptionList));
                returnCondition.conditionSetType.Add(custom2ConditionSet(baseSelectOptionList));

                //判断是否使用分类3,4
                if (Service.SysUseCustom3or4())
                {
                    // Custom3 and custom4 need both the version check above and
                    // Service.SysUseCustom3or4() returning true. With version 3680 and false, only
                    // custom1 and custom2 are added.
                    returnCondition.conditionSetType.Add(custom3ConditionSet());
                    returnCondition.conditionSetType.Add(custom4ConditionSet());
                }
            }

            // The cut-off date entry always comes last, after any custom selectors.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "截止时间";
            baseConditionSet.baseType = BasicType.日期选择框;
            baseConditionSet.dateType = DefaultDateType.到今;
            baseConditionSet.queryType = LabelQueryType.简单和高级查询都可以输入;
            baseConditionSet.paramName = ParamsName.EndQueryDate;
            baseConditionSet.text = queryParams.EndDate;
            // text starts as queryParams.EndDate and is replaced only when SysDef.EndDate is
            // non-empty, which also turns on useSaveDate. The order matters because the later
            // assignment overrides the first. As with ProDate, SysDef.EndDate is expected to be
            // non-null.
            if (!SysDef.EndDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.EndDate;
                baseConditionSet.useSaveDate = true;
            }
            returnCondition.conditionSetType.Add(baseConditionSet);
            
            // Returns the shared returnCondition rather than a new object, so the caller receives
            // the same list these Add calls filled.
            return returnCondition;
        }


        /// <summary>
        /// 买方欠款统计表（往来欠款统计表）查询条件
        /// </summary>
        /// <returns></returns>
        public Condition BuyUnpaidCountCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            // bstype takes the first slot here; SaleUnpaidCountCondition puts bctype in the same
            // slot.
            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            //经办人
            returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptionList, "经 办 人"));

            // BillNumberConditionSet supplies the bill-number entry. Its caption and vchType are
            // then overwritten so that it filters on vchType "150". BatchSelectSaleOrder uses the
            // same builder without these overrides.
            baseConditionSet = BillNumberConditionSet();
            baseConditionSet.caption = "采购订单编号";
            baseConditionSet.vchType = "150";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // DeliveryDateConditionSet is called with true, and both unpaid reports pass the same
            // flag. MtypeConditionSet follows it as the last entry.
            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptionList));
            return returnCondition;
        }

        /// <summary>
        /// 卖方欠款统计表（往来欠款统计表）查询条件
        /// </summary>
        /// <returns></returns>
        public Condition SaleUnpaidCountCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            // Mirrors BuyUnpaidCountCondition, with bctype instead of bstype and vchType "151" on
            // the bill-number entry. Everything else is added in the same order.
            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            //经办人
            returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptionList, "经 办 人"));

            baseConditionSet = BillNumberConditionSet();
            baseConditionSet.caption = "销售订单编号";
            baseConditionSet.vchType = "151";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptionList));
            return returnCondition;
        }

        /// <summary>
        /// 实物数量与账面数量差异明细查询条件(库存调整明细表)
        /// </summary>
        /// <returns></returns>
        public Condition GoodsStockFactDetailCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            // Unlike StocksGoodsInfQryCondition, ptype is added before ktype. Date entries follow,
            // and the check box comes last.
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The check box takes its state from queryParams.Checked through Convert.ToBoolean, so
            // the saved value must be one that Convert.ToBoolean accepts.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.复选框;
            baseConditionSet.paramName = ParamsName.Outer;
            baseConditionSet.caption = "实物数量等于账面数量不显示";
            baseConditionSet.isChecked = Convert.ToBoolean(queryParams.Checked);
            // queryType restricts this check box to the 简单查询时可以输入 mode, while the date pickers in
            // StocksGoodsInfQryCondition allow both modes.
            baseConditionSet.queryType = LabelQueryType.简单查询时可以输入;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 序列号明细(序列号汇总表)查询条件
        /// </summary>
        /// <returns></returns>
        public Condition SerialNumDetailCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));

            // This batch-number box is identical to the one in StocksGoodsInfQryCondition: same
            // caption, alignment, parameter and queryParams.BlockNo prefill.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.独立批号;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            //序列号
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "序 列 号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            // The serial-number box is bound to ParamsName.Comment and prefilled from
            // queryParams.Comment, so the serial number travels in the Comment parameter. The
            // inspection-method drop-downs later in this file use the same parameter.
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // canSaveDate is set to false on the shared returnCondition. This query adds no date
            // entries.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        /// <summary>
        /// 库存序列号明细表查询条件(库存明细表)
        /// </summary>
        /// <returns></returns>
        public Condition StockSerialNumDetailCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));

            // positionConditionSet adds a selector between ktype and the batch-number box. It is
            // the only entry that differs from SerialNumDetailCondition.
            returnCondition.conditionSetType.Add(positionConditionSet(baseSelectOptionList));
 
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.独立批号;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            //序列号
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "序 列 号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // As in SerialNumDetailCondition, there are no date entries and canSaveDate is false.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        /// <summary>
        /// 商品序列号流水查询条件
        /// </summary>
        /// <returns></returns>
        public Condition SerialNumRoamCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            // A btype selector sits between ptype and ktype.
            returnCondition.conditionSetType.Add(btypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));


            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.独立批号;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            //序列号
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "序 列 号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The serial-number flow queries add a date range after the text boxes and leave
            // canSaveDate untouched.
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }


        /// <summary>
        /// 库存序列号流水查询条件(库存流水表)
        /// </summary>
        /// <returns></returns>
        public Condition StockSerialNumRoamCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));
   
            returnCondition.conditionSetType.Add(btypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));

            // Both the btype and position selectors are added, combining the extra entries of
            // SerialNumRoamCondition and StockSerialNumDetailCondition.
            returnCondition.conditionSetType.Add(positionConditionSet(baseSelectOptionList));

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.独立批号;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            //序列号
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "序 列 号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }


        /// <summary>
        /// 往来欠款汇总明细条件
        /// </summary>
        /// <param name="cMode"></param>
        /// <returns></returns>
        public Condition IniArApDetaiCondition(string cMode)
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            // cMode "C" selects the bctype selector. Any other value, including an empty string,
            // selects bstype. Equals is called on cMode, so a null argument is not accepted.
            if (cMode.Equals("C"))
                returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptionList));
            else
                returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));
            // Only one selector and no dates, so canSaveDate is turned off.
            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// Adds ptype and bctype selectors followed by a date range, using the 常用/全部 option list.
        /// </summary>
        public Condition CondPtypeAndCtypeRanges()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 财务

        /// <summary>
        /// 引入凭证时候的条件集，由指定单据类型生成
        /// ImportVoucherCondition
        /// </summary>
        /// <returns></returns>
        public Condition ImportVoucherCondition()
        {
            // The vchtype selector gets only 常用, while every other selector here gets 常用 and 全部.
            // The two lists are separate objects.
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用 };
            List<BaseSelectOption> otherSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add(vchtypeConditionSet(baseSelectOptionList));
            // The dates use explicit defaults, 今月开始 for the begin date and 今天 for the end date,
            // instead of the parameterless overloads used elsewhere.
            returnCondition.conditionSetType.Add(beginDateConditionSet(DefaultDateType.今月开始));
            returnCondition.conditionSetType.Add(endDateConditionSet(DefaultDateType.今天));
            returnCondition.conditionSetType.Add(etypeConditionSet(otherSelectOptionList, "经 办 人"));
            returnCondition.conditionSetType.Add(btypeConditionSet(otherSelectOptionList));
            returnCondition.conditionSetType.Add(dtypeConditionSet(otherSelectOptionList));
            returnCondition.conditionSetType.Add(MtypeConditionSet(otherSelectOptionList));

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "摘要";
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            baseConditionSet.labelAlignLength = 4;
            // The summary text box passes through HideAll before it is added, and whatever HideAll
            // returns is what enters the list.
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));

            return returnCondition;
        }
        
        /// <summary>
        /// 获取财务凭证查询条件，
        /// GetFinanceVoucher
        /// </summary>
        /// <returns></returns>
        public Condition GetFinanceVoucher()
        {
            // Business-type drop-down bound to ParamsName.BTypeId. Its selected id is
            // queryParams.Custom1 converted to a string.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "业务类型";
            baseConditionSet.baseType = BasicType.下拉列表框;
            baseConditionSet.paramName = ParamsName.BTypeId;
            baseConditionSet.typeid = queryParams.Custom1.ToString();
            baseConditionSet.dropListData.Add(new DropDataList("0", "固定资产"));
            // Option "1" is added for every PubVersion2 except 880. At 880 only option "0" is
            // listed.
            if (VersionSystem.PubVersion2 != 880)
                baseConditionSet.dropListData.Add(new DropDataList("1", "工资"));
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The date range follows the drop-down and uses the same explicit defaults as
            // ImportVoucherCondition.
            returnCondition.conditionSetType.Add(beginDateConditionSet(DefaultDateType.今月开始));
            returnCondition.conditionSetType.Add(endDateConditionSet(DefaultDateType.今天));
            return returnCondition;
        }

        #endregion

        #region 分销

        /// <summary>
        /// 选择委托条件
        /// CondSelectCommission
        /// </summary>
        /// <param name="billState"></param>
        /// <param name="sourcevchtype"></param>
        /// <returns></returns>
        public Condition CondSelectCommission(TBillState billState,int sourcevchtype)
        {
            //时间范围
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // sourcevchtype 26 adds a document-type drop-down with ids "0", "1" and "2"; any other
            // value skips it.
            if (sourcevchtype == 26)
            {
                baseConditionSet = new ConditionSet();
                baseConditionSet.caption = "单据类型";
                baseConditionSet.baseType = BasicType.下拉列表框;
                baseConditionSet.paramName = ParamsName.DomainId;
                baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
                baseConditionSet.dropListData.Add(new DropDataList("1", "委托发货单"));
                baseConditionSet.dropListData.Add(new DropDataList("2", "委托退货单"));
                baseConditionSet.queryType = LabelQueryType.简单查询时可以输入;
                // A Custom2 of 0 yields "0", and any other value yields its decimal string; for
                // example, 2 gives "2".
                baseConditionSet.typeid = queryParams.Custom2 == 0 ? "0" : queryParams.Custom2.ToString();
                returnCondition.conditionSetType.Add(baseConditionSet);
            }

            // The option list is created only here because the date entries above do not use it.
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };

            returnCondition.conditionSetType.Add( ptypeConditionSet(baseSelectOptionList));

            //客户列表
            if (billState != TBillState.直接查询)
            {
                // Any billState except 直接查询 adds bctype. ktype is added as well, but only when
                // sourcevchtype is also 30.
                returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptionList));
                //仓口
                if (sourcevchtype == 30)
                    returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));
            }

            //经办人
            if (sourcevchtype == 26 || sourcevchtype == 30)
            {
                // etype and the three userdefined entries appear only for sourcevchtype 26 or 30.
                // Example counts: 30 with a state other than 直接查询 adds ten entries (two dates,
                // ptype, bctype, ktype, etype, Mtype, three userdefined). 26 with 直接查询 adds nine.
                // Any other value with 直接查询 adds four.
                returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptionList, "经 办 人"));
            }

            // Mtype is added in every branch, between the etype and userdefined entries.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptionList));

            if (sourcevchtype == 26 || sourcevchtype == 30)
            {
                // The three userdefined entries are built by their own parameterless builders and
                // share no option list.
                returnCondition.conditionSetType.Add(userdefined1ConditionSet());

                returnCondition.conditionSetType.Add(userdefined2ConditionSet());

                returnCondition.conditionSetType.Add(userdefined3ConditionSet());
            }
            return returnCondition;
        }

        /// <summary>
        /// 选择BOM条件
        /// </summary>
        /// <returns></returns>
        public Condition CondSelectBOM()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.常用, BaseSelectOption.全部 };
            
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            baseConditionSet = new ConditionSet();
            // The BOM number and name text boxes reuse the UserDefined01 and UserDefined02
            // parameters. They and the two entries after them pass through HideAll; only the ptype
            // selector is added directly.
            baseConditionSet.caption = "BOM编号";
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.UserDefined01;
            baseConditionSet.text = queryParams.UserDefined01;
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "BOM名称";
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.UserDefined02;
            baseConditionSet.text = queryParams.UserDefined02;
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.选择框b;
            baseConditionSet.paramName = ParamsName.ETypeId;
            // An empty queryParams.ETypeId becomes "00000"; any other value is kept. A null
            // ETypeId is not equal to string.Empty, so it passes through as null.
            baseConditionSet.typeid = queryParams.ETypeId == string.Empty ? "00000" : queryParams.ETypeId;
            baseConditionSet.selectOptions = baseSelectOptionList;
            baseConditionSet.caption = "修改人";
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "摘    要";
            baseConditionSet.baseType = BasicType.文本框;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));

            return returnCondition;
        }


        /// <summary>
        /// 批量选择销售订单条件
        /// BatchSelectSaleOrder
        /// </summary>
        /// <returns></returns>
        public Condition BatchSelectSaleOrder()
        { 
            // From here on, the option lists hold 全部 before 常用, the reverse of the earlier
            // methods.
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // BillNumberConditionSet is added as returned, without the caption or vchType
            // overrides that the unpaid reports apply.
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }

        #endregion

        #region 报告->进销存日报表

        /// <summary>
        /// 其他明细(进销存日报表)
        /// </summary>
        /// <returns></returns>
        public Condition StockQtyOtherDetail()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            // Order here is ptype, position, then ktype, followed by the date range.
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(positionConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        #endregion

        #region 报告->进销存流水账
        /// <summary>
        /// 进料检验明细(进销存流水账)
        /// </summary>
        /// <returns></returns>
        public Condition BuyQualityInspectionGather()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };
            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));
            // etypeConditionSet is called without a caption argument. The caption is set on the
            // returned entry before that entry is added.
            ConditionSet cs = etypeConditionSet(baseSelectOptionList);
            cs.caption = "质 检 员";
            returnCondition.conditionSetType.Add(cs);
            
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "检验方式";
            baseConditionSet.baseType = BasicType.下拉列表框;
            baseConditionSet.paramName = ParamsName.Comment;
            // Each drop-down id equals its display text, so the id read back is the text itself.
            // typeid is prefilled from queryParams.Comment, and a Comment matching one of these
            // three texts selects that item.
            baseConditionSet.dropListData.Add(new DropDataList("全部", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("全检", "全检"));
            baseConditionSet.dropListData.Add(new DropDataList("抽检", "抽检"));
            baseConditionSet.typeid = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            
            return returnCondition;
        }
        #endregion 

        #region 报告->进销存统计表

        /// <summary>
        /// 进料检验汇总表
        /// </summary>
        /// <returns></returns>
        public Condition BuyQualityInspectionDetail()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));
            ConditionSet cs = etypeConditionSet(baseSelectOptionList);
            cs.caption = "质 检 员";
            returnCondition.conditionSetType.Add(cs);

            // BillNumber2ConditionSet and BillNumber1ConditionSet each take a caption and a
            // vchType, so two bill-number entries, with vchTypes "146" and "147", sit in one
            // condition.
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("送检单编号", "146"));
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("检验单编号", "147"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // This is the same inspection-method drop-down as in BuyQualityInspectionGather, bound
            // to ParamsName.Comment.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "检验方式";
            baseConditionSet.baseType = BasicType.下拉列表框;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.dropListData.Add(new DropDataList("全部", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("全检", "全检"));
            baseConditionSet.dropListData.Add(new DropDataList("抽检", "抽检"));
            baseConditionSet.typeid = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        #endregion 

        #region 报告->质量管理

        /// <summary>
        /// 送检单
        /// </summary>
        /// <returns></returns>
        public Condition LetInspectionDetail()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));

            ConditionSet cs = etypeConditionSet(baseSelectOptionList);
            cs.caption = "经 办 人";
            returnCondition.conditionSetType.Add(cs);

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            // Here the second bill-number entry comes from BillNumber1ConditionSet with vchType
            // "150", the same vchType that BuyUnpaidCountCondition sets.
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("送检单编号", "146"));
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("采购订单编号", "150"));
            
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        /// <summary>
        /// 进料检验单表体
        /// </summary>
        /// <returns></returns>
        public Condition BuyInspectionDetailAsItem()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            // testItemConditionSet is added first, called with the option list and the literal
            // "buy".
            returnCondition.conditionSetType.Add(testItemConditionSet(baseSelectOptionList, "buy"));

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("检验单编号", "147"));
            
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 质检转单
        /// </summary>
        /// <returns></returns>
        public Condition QualityTestTran()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptionList));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            // Builder 1 carries vchType "147" here and builder 2 carries "150".
            // LetInspectionDetail uses the two builders for "146" and "150" instead.
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("检验单号", "147"));

            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("订单编号", "150"));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "转单类型";
            baseConditionSet.baseType = BasicType.下拉列表框;
            // The transfer-type drop-down is bound to ParamsName.CreateUser with ids "0" and "1".
            // Its selection comes from queryParams.LMode as a string, so an LMode of 1 selects
            // "1".
            baseConditionSet.paramName = ParamsName.CreateUser;
            baseConditionSet.dropListData.Add(new DropDataList("0", "转采购"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "转拒收"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            // Like the check box in GoodsStockFactDetailCondition, this drop-down is limited to
            // the simple-query mode.
            baseConditionSet.queryType = LabelQueryType.简单查询时可以输入;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
        #endregion
        /// <summary>
        /// 销售委托商品明细条件
        /// PtypeSaleGiveGatherCondition
        /// </summary>
        /// <returns></returns>
        public Condition PtypeSaleGiveGatherCondition()
        {
            List<BaseSelectOption> baseSelectOptionList = new List<BaseSelectOption>() { BaseSelectOption.全部, BaseSelectOption.常用 };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptionList));

            // As in the inspection queries, the etype caption is overwritten after the entry is
            // built and before it is added.
            ConditionSet cs = etypeConditionSet(baseSelectOptionList);
            cs.caption = "经 办 人";
            returnCondition.conditionSetType.Add(cs);

            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptionList));

            // A dtype selector sits between bctype and ktype, and the date range closes the list.
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptionList));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
    }
}
