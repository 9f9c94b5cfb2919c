/*
 * Builds the condition lists for the query and input screens in this class: each public method
 * appends ConditionSet entries to the shared returnCondition.conditionSetType list and then
 * returns returnCondition itself. Entries come either from helper builders such as
 * btypeConditionSet, beginDateConditionSet or MtypeConditionSet, or are assembled inline in the
 * shared scratch field baseConditionSet. Initial values for those entries are read from the
 * queryParams field. The order of the Add calls fixes the order of entries in the list. Several
 * methods also set canSaveDate and pageCaption on returnCondition before returning it.
 */
#region using
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;
#endregion

namespace CommonClient.Common
{
    /// <summary>
    /// 负责对条件的构建
    /// </summary>
    public partial class ReportQueryCondition
    {
        #region public method-公共函数

        #region 单据查询
        /// <summary>
        /// 构建单据条件
        /// </summary>
        /// <returns>返回完整条件</returns>
        public Condition IniBillCondition()
        {
            // Select and consign options shared by the btype, etype, dtype, ktype and Mtype
            // entries of this query. The bill-type entry further down gets its own list holding
            // only SSelect.
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(btypeConditionSet(baseSelectOptions));

            // This overload takes the caption as its second argument, so the label comes from here
            // rather than from the helper.
            returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptions, "经 办 人"));

            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSelectOptions));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptions));

            // Each inline entry starts by assigning a new ConditionSet to baseConditionSet, so the
            // assignments that follow never touch an entry already added to the list.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据编号";
            // The bill number is a BasicType.T entry. MrpSearchCondition fills the same VchCode
            // parameter from the same BillNumber value, but as BasicType.C.
            baseConditionSet.baseType = BasicType.T;
            baseConditionSet.paramName = ParamsName.VchCode;
            baseConditionSet.text = queryParams.BillNumber;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Only SSelect is offered for the bill-type entry, unlike the two-option list used by
            // the other helper entries.
            List<BaseSelectOption> vchSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect
            };
            returnCondition.conditionSetType.Add(vchtypeConditionSet(vchSelectOptions));

            baseConditionSet = new ConditionSet();
            // Summary and Comment are both free-text BasicType.C entries whose text is copied
            // straight from queryParams.
            baseConditionSet.caption = "摘    要";
            baseConditionSet.baseType = BasicType.C;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "行 摘 要";
            baseConditionSet.baseType = BasicType.C;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);


            // The three user-defined entries are added in the same order as in
            // VchOrderQueryCondition.
            returnCondition.conditionSetType.Add(userdefined1ConditionSet());
            returnCondition.conditionSetType.Add(userdefined2ConditionSet());
            returnCondition.conditionSetType.Add(userdefined3ConditionSet());


            // The begin date is built inline rather than through beginDateConditionSet, because
            // its default text depends on the system init date.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "开始日期";
            baseConditionSet.baseType = BasicType.D;
            baseConditionSet.paramName = ParamsName.BeginDate;
            baseConditionSet.labelAlignLength = 4;
            // The begin date uses the LongAgoDate default type with MidComparer, while the end
            // date below uses Sysdate with Comparer.
            baseConditionSet.dateType = DefaultDateType.LongAgoDate;
            baseConditionSet.queryType = LabelQueryType.MidComparer;
            baseConditionSet.minDate = "1989-12-30";
            // useSaveDate is false on both date entries here, and canSaveDate is also set to false
            // on returnCondition before return.
            baseConditionSet.useSaveDate = false;

            // The init date is read once and shared by the begin-date and end-date defaults.
            string initData = Service.GetInitDate();
            // tempSysDate is the day before the init date. When initData is empty it becomes
            // DateTime.MinValue, but it is then never read, because both defaults below also
            // require a non-empty initData. A non-empty string that DateTime.Parse cannot read
            // throws FormatException here.
            DateTime tempSysDate = string.IsNullOrEmpty(initData) ? DateTime.MinValue : DateTime.Parse(initData).AddDays(-1);
            // Worked case: an init date of 1 March gives a tempSysDate of the last day of
            // February. AddMonths(-12) moves that to February of the prior year, and the "yyyy-MM"
            // format plus "-01" yields the first of that month. A saved BeginDate, or a missing
            // init date, keeps queryParams.BeginDate instead.
            if (string.IsNullOrEmpty(queryParams.BeginDate) && !string.IsNullOrEmpty(initData))
                baseConditionSet.text = tempSysDate.AddMonths(-12).ToString("yyyy-MM") + "-01";
            else
                baseConditionSet.text = queryParams.BeginDate;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "结束日期";
            baseConditionSet.baseType = BasicType.D;
            baseConditionSet.paramName = ParamsName.EndDate;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.dateType = DefaultDateType.Sysdate;
            baseConditionSet.queryType = LabelQueryType.Comparer;
            baseConditionSet.minDate = "1989-12-30";
            baseConditionSet.useSaveDate = false;

            // The end date defaults to the full day before the init date, giving a span of roughly
            // twelve to thirteen months with the begin default. It is only used when no EndDate is
            // saved and an init date exists.
            if (string.IsNullOrEmpty(queryParams.EndDate) && !string.IsNullOrEmpty(initData))
                baseConditionSet.text = tempSysDate.ToString("yyyy-MM-dd");
            else
                baseConditionSet.text = queryParams.EndDate;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The Mtype entry is appended last and reuses the select-and-consign list.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }
        #endregion

        #region 仓存商品查询

        public Condition CheckGoodsCondition()
        {
            // A single ktype entry with SSelect, SConsign and SBilltype options. No date range is
            // added.
            returnCondition.conditionSetType.Add(ktypeConditionSet(
            new List<BaseSelectOption>()
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign, BaseSelectOption.SBilltype
            })
            );
            returnCondition.canSaveDate = false;

            return returnCondition;
        }

        #endregion

        #region 商品收发日报表

        public Condition StockDlyCondition()
        {
            // Same ktype options as CheckGoodsCondition, followed by the standard begin and end
            // date entries. canSaveDate is left as it is.
            returnCondition.conditionSetType.Add(ktypeConditionSet(
                new List<BaseSelectOption>()
                {
                  BaseSelectOption.SSelect, BaseSelectOption.SConsign, BaseSelectOption.SBilltype
                })
                );

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion


        #region 商品存货明细表
        public Condition StockDetailCondition()
        {
            // This list is passed only to the custom1 and custom2 entries. The ptype and ktype
            // entries use the parameterless overloads.
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(ptypeConditionSet());

            returnCondition.conditionSetType.Add(ktypeConditionSet());


            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The batch-number entry is padded to a four-character label alignment, like the
            // inline date entries.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.C;
            baseConditionSet.paramName = ParamsName.BlockNo;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            // The expiry-date entry may be left empty (allowEmpty). It takes its text from
            // queryParams.ProDate and, unlike the date entries in IniBillCondition, sets
            // useSaveDate to true.
            baseConditionSet.caption = "到期日期";
            baseConditionSet.baseType = BasicType.D;
            baseConditionSet.paramName = ParamsName.ValidDate;
            baseConditionSet.dateType = DefaultDateType.Sysdate;
            baseConditionSet.queryType = LabelQueryType.None;
            baseConditionSet.allowEmpty = true;
            baseConditionSet.minDate = "1989-12-30";
            baseConditionSet.text = queryParams.ProDate;
            baseConditionSet.useSaveDate = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(custom1ConditionSet(baseSelectOptions));
            returnCondition.conditionSetType.Add(custom2ConditionSet(baseSelectOptions));
            // The custom3 and custom4 entries are appended only when Service.SysUseCustom3or4()
            // returns true; otherwise the list ends after custom2.
            if (Service.SysUseCustom3or4())
            {
                returnCondition.conditionSetType.Add(custom3ConditionSet());
                returnCondition.conditionSetType.Add(custom4ConditionSet());
            }             

            return returnCondition;
        }
        #endregion        

        #region 往来账单购进单据查询
        /// <summary>
        /// This condition holds only the standard begin and end date entries.
        /// </summary>
        public Condition BillBuyBackLoadBillBuy()
        {
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());


            return returnCondition;
        }

        #endregion

        #region 往来账余额查询
        public Condition BalanceQueryCondition()
        {
            // The checkbox state comes from the integer queryParams.Checked. Only the value 1
            // checks it; 0 or any other value leaves it unchecked.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.H;//复选框
            baseConditionSet.caption = "仅列出已超期应收款";
            baseConditionSet.paramName = ParamsName.Checked;
            if (queryParams.Checked == 1)
                baseConditionSet.isChecked = true;
            else
                baseConditionSet.isChecked = false;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // The checkbox is added first, so it leads the list ahead of the bctype entry and the
            // dates.
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptions));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }
        #endregion

        #region 多单据审核
        public Condition MulAuditCondition()
        {
            // The bill-type entry gets SSelect only. The variable is then reassigned, so the btype
            // and Mtype entries below receive the two-option list.
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect
            };
            returnCondition.conditionSetType.Add(vchtypeConditionSet(baseSelectOptions));
            baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(btypeConditionSet(baseSelectOptions));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The audit-state drop-down posts under ParamsName.Comment. Its selected item is the
            // one whose value matches queryParams.Comment: "0", "1" or "2", in the order listed.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "审核状态";
            baseConditionSet.baseType = BasicType.DropDown;//下拉框
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));

            baseConditionSet.typeid = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // This call uses the reassigned two-option list, not the SSelect-only list built at
            // the start of the method.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions));

            return returnCondition;
        }

        #endregion

        #region 进销存统计报表 2010年10月26日

        /// <summary>
        /// choiceType picks the leading entries: 0 gives a counterparty entry plus etype, 1 gives
        /// ptype plus etype, and 2 gives ptype plus a counterparty entry. Any other value adds only
        /// the two date entries.
        /// </summary>
        public Condition OrderTotalCondition(string cMode, int choiceType)
        {
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            switch (choiceType)
            {
                case 0:
                    // cMode is compared case-sensitively. "I" adds the bstype entry and "S" the
                    // bctype entry; any other mode adds no counterparty entry.
                    if (cMode == "I")
                    {
                        returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptions));

                    }
                    else if (cMode == "S")
                    {
                        returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptions));

                    }
                    returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptions, "经 办 人"));
                    break;
                case 1:
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptions));

                    returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptions, "经 办 人"));
                    break;
                case 2:
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptions));

                    if (cMode == "I")
                    {
                        returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptions));

                    }
                    else if (cMode == "S")
                    {
                        returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptions));

                    }

                    break;

            }

            // The date entries are added after the switch whatever choiceType and cMode are, so
            // every outcome ends with the date range.
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());


            return returnCondition;
        }
        #endregion

        #region 订单执行统计表(订单明细)

        public Condition OrderDetailCondition(string cMode)
        {
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            // Same cMode rule as OrderTotalCondition: "I" adds bstype, "S" adds bctype, and
            // anything else skips the counterparty entry.
            if (cMode == "I")
            {
                returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptions));

            }
            else if (cMode == "S")
            {
                returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptions));

            }
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptions));

            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSelectOptions));

            returnCondition.conditionSetType.Add(etypeConditionSet(baseSelectOptions, "经 办 人"));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSelectOptions));

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The delivery-date entry is added with the argument true, as in SaleBookSelect and
            // VchOrderQueryCondition.
            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));

            // The order-number entry receives a caption and code pair chosen by cMode. For a cMode
            // other than "I" or "S", no order-number entry is added.
            if (cMode == "I")
                returnCondition.conditionSetType.Add(BillNumber1ConditionSet("采购订单编号", "150"));
            else if (cMode == "S")
                returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单编号", "151"));

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions));


            return returnCondition;
        }
        #endregion

        #region MRP需求单建立
        /// <summary>
        /// 查询MRP需求单
        /// </summary>
        public Condition MrpSearchCondition()
        {
            // The dates come first here, ahead of the source-number entry.
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            // The source number uses the VchCode parameter and the BillNumber value, the same pair
            // as the bill-number entry in IniBillCondition, but as a BasicType.C entry.
            baseConditionSet.caption = "源 单 号";
            baseConditionSet.baseType = BasicType.C;
            baseConditionSet.paramName = ParamsName.VchCode;
            baseConditionSet.text = queryParams.BillNumber;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        #endregion

        #region 查询审核中心审核单据的条件
        /// <summary>
        /// 查询审核中心审核单据的条件
        /// </summary>
        /// <returns>条件</returns>
        public Condition AuditCenterAuditBillSearch()
        {
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect
            };
            // The entry returned by vchtypeConditionSet is kept in baseConditionSet so its
            // selPageParams can be changed before it is added. The cast requires selPageParams to
            // implement IDictionary<string, object>; otherwise it throws InvalidCastException.
            baseConditionSet = vchtypeConditionSet(baseSelectOptions);
            ((IDictionary<string, object>)baseConditionSet.selPageParams)["CustomCode"] = "1";
            returnCondition.conditionSetType.Add(baseConditionSet);

            //B类辅助
            baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            // The btype, etype and Mtype entries all share the select-and-consign list.
            returnCondition.conditionSetType.Add(btypeConditionSet(baseSelectOptions));

            //制单人
            ConditionSet condition = etypeConditionSet(baseSelectOptions);
            // The one-argument overload is used, and its caption is replaced here before the entry
            // is added to the list.
            condition.caption = "制 单 人";
            returnCondition.conditionSetType.Add(condition);

            //起始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //截止日期
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The Mtype entry closes the list, after the date range.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions));
            return returnCondition;
        }
        #endregion

        #region 查询审核中心制作单据的条件
        /// <summary>
        /// 查询审核中心制作单据的条件
        /// </summary>
        /// <returns>条件</returns>
        public Condition AuditCenterMakeBillSearch()
        {
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect
            };
            // Same bill-type setup as AuditCenterAuditBillSearch, including the "CustomCode" key
            // set on selPageParams. This method adds no etype entry.
            baseConditionSet = vchtypeConditionSet(baseSelectOptions);
            ((IDictionary<string, object>)baseConditionSet.selPageParams)["CustomCode"] = "1";
            returnCondition.conditionSetType.Add(baseConditionSet);

            //B类辅助
            baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(btypeConditionSet(baseSelectOptions));
            //起始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //截止日期
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions));
            return returnCondition;
        }
        #endregion

        #region 批量设置售价

        /// <summary>
        /// 批量设置售价
        /// </summary>
        public Condition SetSalePrice()
        {
            // Seven numeric entries follow, each taking its text from the ToString of a
            // queryParams price field.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "一级批发价";
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.PreWholeSale1;
            baseConditionSet.text = queryParams.PrePrice1.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "二级批发价";
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.PreWholeSale2;
            baseConditionSet.text = queryParams.PrePrice2.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "三级批发价";
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.PreWholeSale3;
            baseConditionSet.text = queryParams.PrePrice3.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "四级批发价";
            baseConditionSet.baseType = BasicType.N;
            // The fourth wholesale level maps to PreWholeSale5 and PrePrice5, and the fifth to
            // PreWholeSale6 and PrePrice6. Keep these pairs together if the entries are reordered.
            baseConditionSet.paramName = ParamsName.PreWholeSale5;
            baseConditionSet.text = queryParams.PrePrice5.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "五级批发价";
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.PreWholeSale6;
            baseConditionSet.text = queryParams.PrePrice6.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "参考零售价";
            baseConditionSet.baseType = BasicType.N;
            // The retail reference entry posts as PreRetail but reads its value from PrePrice4.
            baseConditionSet.paramName = ParamsName.PreRetail;
            baseConditionSet.text = queryParams.PrePrice4.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            // The leading full-width space pads this four-character caption to the width of the
            // five-character captions above it.
            baseConditionSet.caption = "　最低售价";
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.MinSalePrice;
            baseConditionSet.text = queryParams.MinSalePrice.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Date saving is turned off and the page caption is set, since this condition is a
            // price-setting form rather than a dated query.
            returnCondition.canSaveDate = false;
            returnCondition.pageCaption = "设定存货预设售价";

            return returnCondition;
        }
        #endregion

        #region 与采购申请单相关的查询条件拼装 add 2010-07-30
        /// <summary>
        /// 拼装与采购申请单相关的查询条件
        /// </summary>
        public Condition WantBuyBillCondition()
        {
            #region 条件拼装

            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptions)); //商品辅助
            // The one-argument etype overload is used and its caption is replaced before the entry
            // is added.
            ConditionSet condition = etypeConditionSet(baseSelectOptions);
            condition.caption = "请 购 人";
            returnCondition.conditionSetType.Add(condition); //职员辅助
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions)); //部门辅助
            returnCondition.conditionSetType.Add(beginDateConditionSet());              //开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());                //结束日期

            #endregion
            return returnCondition;
        }
        #endregion

        #region 采购询价单 2010-07-30
        /// <summary>
        /// 采购询价单条件拼装 add 2010-07-30
        /// </summary>
        public Condition AskPriceBillCondition()
        {
            #region 条件拼装
            
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptions));   //往来单位
            // The begin and end entries come from the usual helpers, with their captions replaced
            // before the entries are added. They still post whatever parameters those helpers
            // assign.
            ConditionSet s = beginDateConditionSet();
            s.caption = "生效日期";
            ConditionSet e = endDateConditionSet();
            e.caption = "失效日期";
            returnCondition.conditionSetType.Add(s);    //开始日期
            returnCondition.conditionSetType.Add(e);                //结束日期

            #endregion
            return returnCondition;
        }
        #endregion

        #region 批发销售订单  add 2010-07-30
        /// <summary>
        /// 批发销售订单
        /// </summary>
        public Condition SaleBookSelect()
        {
            #region 条件拼装
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };
            ConditionSet condition = etypeConditionSet(baseSelectOptions);
            condition.caption = "经 办 人";
            returnCondition.conditionSetType.Add(condition);
            // The counterparty entry goes through baseConditionSet only as a holder before it is
            // added. This method always uses bctype; there is no cMode switch.
            baseConditionSet = bctypeConditionSet(baseSelectOptions);
            returnCondition.conditionSetType.Add(baseConditionSet); //往来单位        
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSelectOptions));
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions)); //部门辅助
            returnCondition.conditionSetType.Add(beginDateConditionSet());              //开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());                //结束日期 
            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));
            // The order-number entry is built by BillNumberConditionSet here, while
            // OrderDetailCondition uses BillNumber1ConditionSet with the same caption and code
            // pair.
            returnCondition.conditionSetType.Add(BillNumberConditionSet("销售订单编号", "151"));
            #endregion
            return returnCondition;
        }
        #endregion

        #region 标题栏输入框 形式 add 2010-07-30
        /// <summary>
        /// 标题栏输入框 形式
        /// </summary>
        public Condition SetVchConfigTitle(string titleCaption, string caption)
        {
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = caption;
            baseConditionSet.baseType = BasicType.C;
            baseConditionSet.paramName = ParamsName.Comment;
            // queryParams.Comment must be non-null here, because ToString is called on it.
            baseConditionSet.text = queryParams.Comment.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.canSaveDate = false;
            returnCondition.pageCaption = titleCaption;

            return returnCondition;
        }
        #endregion

        #region 标题栏只能输入数字的输入框 形式 add 2010-07-30
        /// <summary>
        /// 标题栏只能输入数字的输入框 形式
        /// </summary>
        public Condition SetDraftNum(string titleCaption, string caption)
        {
            // Same shape as SetVchConfigTitle, but the field is numeric and limited to the range 0
            // to 100000000.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = caption;
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment.ToString();
            baseConditionSet.maxNumber = 100000000;
            baseConditionSet.minNumber = 0;
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.canSaveDate = false;
            returnCondition.pageCaption = titleCaption;

            return returnCondition;
        }
        #endregion

        #region 单输入框 2010-07-30
        /// <summary>
        /// 存货的仓库预警上下限
        /// </summary>
        public Condition SetWarnNum(string titleCaption, string captionUp, string captionDown)
        {
            // Two numeric entries posting as UserDefined1 and UserDefined2. Both are limited to
            // the range -100000000 to 100000000, and their text comes from UserDefined01 and
            // UserDefined02.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = captionUp;
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.maxNumber = 100000000;
            baseConditionSet.minNumber = -100000000;
            baseConditionSet.paramName = ParamsName.UserDefined1;
            baseConditionSet.text = queryParams.UserDefined01.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = captionDown;
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.maxNumber = 100000000;
            baseConditionSet.minNumber = -100000000;
            baseConditionSet.paramName = ParamsName.UserDefined2;
            baseConditionSet.text = queryParams.UserDefined02.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Like the other form-style builders, this one turns date saving off and sets the page
            // caption.
            returnCondition.canSaveDate = false;
            returnCondition.pageCaption = titleCaption;
            return returnCondition;
        }
        #endregion

        #region 存货仓库预警   2010年9月8日
        /// <summary>
        /// 存货仓库预警
        /// </summary>
        public Condition SetPartWarnNum(string titleCaption, string captionUp, string captionDown,
            bool isEnabled)
        {
            // The list holds only the zero value of BaseSelectOption. The same list instance is
            // assigned to both the K and P entries below.
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              default(BaseSelectOption)
            };

            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.K;
            baseConditionSet.paramName = ParamsName.KTypeId;
            // An exactly empty KTypeId is replaced by the literal "00000". A null id is not equal
            // to string.Empty, so it passes through as null.
            baseConditionSet.typeid = queryParams.KTypeId == string.Empty ? "00000" : queryParams.KTypeId;
            baseConditionSet.selectOptions = baseSelectOptions;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.K);
            baseConditionSet.labelAlignLength = 4;
            // Both selector entries are marked required, and isEnabled from the caller switches
            // them on or off together.
            baseConditionSet.required = true;
            baseConditionSet.enabled = isEnabled;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The P entry mirrors the K entry: same "00000" fallback, same options list, required
            // flag and isEnabled state.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.P;
            baseConditionSet.paramName = ParamsName.PTypeId;
            baseConditionSet.typeid = queryParams.PTypeId == string.Empty ? "00000" : queryParams.PTypeId;
            baseConditionSet.selectOptions = baseSelectOptions;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.P);
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.required = true;
            baseConditionSet.enabled = isEnabled;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Unlike SetWarnNum, these two numeric entries set no maxNumber or minNumber.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = captionUp;
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.UserDefined1;
            baseConditionSet.text = queryParams.UserDefined01.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = captionDown;
            baseConditionSet.baseType = BasicType.N;
            baseConditionSet.paramName = ParamsName.UserDefined2;
            baseConditionSet.text = queryParams.UserDefined02.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;
            returnCondition.pageCaption = titleCaption;
            return returnCondition;
        }
        #endregion

        #region 单据查询--使用于 查询进货单或者销货单
        /// <summary>
        /// 单据查询--使用于 查询进货单或者销货单
        /// </summary>
        /// <returns>单据条件查询条件</returns>
        public Condition VchOrderQueryCondition(string cMode)
        {
            List<BaseSelectOption> baseSelectOptions = new List<BaseSelectOption>() 
            {
              BaseSelectOption.SSelect, BaseSelectOption.SConsign
            };

            // "I" adds the bstype entry and "S" the bctype entry. Any other cMode still gets every
            // entry after this point, but has no counterparty entry and no quality-check
            // drop-down.
            if (cMode == "I")
            {
                returnCondition.conditionSetType.Add(bstypeConditionSet(baseSelectOptions));
            }
            else if (cMode == "S")
            {
                returnCondition.conditionSetType.Add(bctypeConditionSet(baseSelectOptions));

            }
            baseConditionSet = etypeConditionSet(baseSelectOptions);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The three user-defined entries match IniBillCondition in order and source.
            returnCondition.conditionSetType.Add(userdefined1ConditionSet());
            returnCondition.conditionSetType.Add(userdefined2ConditionSet());
            returnCondition.conditionSetType.Add(userdefined3ConditionSet());

            returnCondition.conditionSetType.Add(beginDateConditionSet());

            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.conditionSetType.Add(DeliveryDateConditionSet(true));


            //查询方式
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "查询方式";
            baseConditionSet.baseType = BasicType.DropDown;//下拉框
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.dropListData.Add(new DropDataList("0", "所有订单"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已完成订单"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未完成订单"));

            baseConditionSet.typeid = queryParams.Comment;
            baseConditionSet.queryType = LabelQueryType.Single;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The quality-check drop-down exists only in "I" mode. It posts under SignNo, but its
            // selected value is read from queryParams.CustMode.
            if (cMode == "I")
            {
                //是否质检
                baseConditionSet = new ConditionSet();
                baseConditionSet.caption = "是否质检";
                baseConditionSet.baseType = BasicType.DropDown;//下拉框
                baseConditionSet.paramName = ParamsName.SignNo;
                baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
                baseConditionSet.dropListData.Add(new DropDataList("1", "是"));
                baseConditionSet.dropListData.Add(new DropDataList("2", "否"));
                baseConditionSet.typeid = queryParams.CustMode;
                baseConditionSet.queryType = LabelQueryType.Single;
                returnCondition.conditionSetType.Add(baseConditionSet);
            }
            // The Mtype entry is appended last in every mode, using the select-and-consign list.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSelectOptions));

            return returnCondition;
        }
        #endregion
        #endregion
    }
}
