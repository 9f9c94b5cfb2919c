/*
 * Builds the filter definitions for a series of report and bill query screens. Each public method
 * appends ConditionSet entries to the shared returnCondition and returns it. Entries either come
 * from helpers such as etypeConditionSet or beginDateConditionSet, sometimes with their caption,
 * visibility, enabled flag or select options changed afterwards, or are built by hand in the
 * shared baseConditionSet field. Nothing here clears conditionSetType, so a second builder call on
 * the same instance adds to the entries already there. Hand-built entries take their starting text
 * or typeid from queryParams, and five builders set canSaveDate to false.
 */
using System;
using System.Collections.Generic;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Common.Proxy;
using Carpa.Collections;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {
        /// <summary>
        /// 获得单据费用报销的查询条件类型
        /// </summary>
        public Condition ExpenseBaoXiao()
        {
            //选项的设置
            List<BaseSelectOption> etype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//分仓部门人员
            // otype starts empty, so OTypeConditionSet receives an empty option list, unlike the
            // etype list used for the person, dtype and Mtype entries; -145 and the caption are
            // passed through as given.
            List<BaseSelectOption> otype = new List<BaseSelectOption>();//费用项目
            //费用项目
            returnCondition.conditionSetType.Add(this.OTypeConditionSet(-145, "费用项目", otype));
            //经办人  报销人
            ConditionSet econdSet = this.etypeConditionSet(etype);
            // The helper's default caption is replaced before the entry is added, so this screen
            // labels it as the reimbursing person; the same etype option list is then reused for
            // the dtype and Mtype entries.
            econdSet.caption = "报 销 人";
            returnCondition.conditionSetType.Add(econdSet);           
            returnCondition.conditionSetType.Add(this.dtypeConditionSet(etype));
            //返回自定义类型
            returnCondition.conditionSetType.Add(this.HideAll(this.userdefined1ConditionSet()));
            returnCondition.conditionSetType.Add(this.HideAll(this.userdefined2ConditionSet()));
            returnCondition.conditionSetType.Add(this.HideAll(this.userdefined3ConditionSet()));
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(etype));

            // The audit-state combo is built by hand: a new ConditionSet is put in the shared
            // baseConditionSet field, configured, then appended. Its value goes out as sparam1,
            // and keys 0, 1 and 2 match the captions all, audited and not audited.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "审核状态";
            baseConditionSet.baseType = BasicType.ComBoBox;
            baseConditionSet.paramName = ParamsName.sparam1;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
            // typeid takes queryParams.LMode as a string, in the same text form as the drop list
            // keys; for example an LMode of 2 gives "2", the key of the not-audited item.
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        /// 获得往来单据生成差额条件
        /// </summary>
        public Condition EBorrowMeney()
        {
            //选项的设置
            List<BaseSelectOption> etype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//分仓部门人员
            //业务员
            ConditionSet econdSet = this.etypeConditionSet(etype);
            // Same reuse of etypeConditionSet as in ExpenseBaoXiao, only relabelled as the
            // borrower; this screen adds no dtype, Mtype or user-defined entries.
            econdSet.caption = "借 款 人";
            returnCondition.conditionSetType.Add(econdSet);           
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "审核状态";
            baseConditionSet.baseType = BasicType.ComBoBox;
            baseConditionSet.paramName = ParamsName.sparam1;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
            // Unlike the audit combo in ExpenseBaoXiao, this one sets queryType to Normal
            // explicitly; its other settings match.
            baseConditionSet.queryType = LabelQueryType.Normal;
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }
        /// <summary>
        ///获取生产订单分录查询条件
        /// </summary>
        public Condition SCOrderDetail()
        {
            // One option list feeds both the ptype and bctype helpers below.
            List<BaseSelectOption> ptype =  new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//单据仓库部门人员

            returnCondition.conditionSetType.Add(this.ptypeConditionSet(ptype));
            returnCondition.conditionSetType.Add(this.bctypeConditionSet(ptype));

            // Each bill number entry takes a caption and a code string, which are handed unchanged
            // to BillNumber1ConditionSet and BillNumber2ConditionSet.
            returnCondition.conditionSetType.Add(this.BillNumber1ConditionSet("销售订单编号", "151"));
            returnCondition.conditionSetType.Add(this.BillNumber2ConditionSet("生产单号", "171，181，211"));

            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());

            return returnCondition;
        }

        /// <summary>
        ///获取虚拟库存查询条件
        /// </summary>
        public Condition VirtualStoreCondition()
        {
            // The same option list goes to both the ktype and ptype entries. No date entries are
            // added and canSaveDate is turned off, so this builder gives the screen no date
            // filter.
            List<BaseSelectOption> ktype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };

            returnCondition.conditionSetType.Add(this.ktypeConditionSet(ktype));
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(ktype));
            returnCondition.canSaveDate = false;
            return returnCondition;
        }

        /// <summary>
        /// 初始化往来单位类型期初余额查询条件
        /// </summary>
        public Condition ModifyArApCondition(bool isap,bool isweiwai)
        {
            // Three layouts: isap with IsGM true adds two numeric entries (nparam1 and nparam3),
            // isap without IsGM adds one, and isap false adds one. In every branch nparam1 starts
            // from PrePrice2, so only its caption differs between branches.
            if (isap)
            {
                if (CommonFunc.IsGM())
                {
                    //期初应付款
                    baseConditionSet = new ConditionSet();
                    baseConditionSet.caption = "期初预付货款";
                    baseConditionSet.baseType = BasicType.Numeric;
                    baseConditionSet.paramName = ParamsName.nparam1;
                    // Each amount is bounded to plus or minus 100000000 with 2 decimals; the
                    // bounds and digit are repeated in every branch rather than shared.
                    baseConditionSet.maxNumber = 100000000;
                    baseConditionSet.minNumber = -100000000;
                    baseConditionSet.digit = 2;
                    baseConditionSet.text = queryParams.PrePrice2.ToString();
                    returnCondition.conditionSetType.Add(baseConditionSet);

                    baseConditionSet = new ConditionSet();
                    baseConditionSet.caption = "期初预付加工费";
                    baseConditionSet.baseType = BasicType.Numeric;
                    // The prepaid processing fee field is editable only when isweiwai is true. It
                    // is still added when isweiwai is false, so nparam3 is present in this branch
                    // either way.
                    baseConditionSet.enabled = isweiwai;
                    baseConditionSet.paramName = ParamsName.nparam3;
                    baseConditionSet.maxNumber = 100000000;
                    baseConditionSet.minNumber = -100000000;
                    baseConditionSet.digit = 2;
                    // This entry starts from PrePrice4, the only place in this method that reads
                    // it.
                    baseConditionSet.text = queryParams.PrePrice4.ToString();
                    returnCondition.conditionSetType.Add(baseConditionSet);
                }
                else
                {
                    //期初应付款
                    baseConditionSet = new ConditionSet();
                    // Same shape as the first IsGM entry, differing only in caption, so nparam1
                    // carries PrePrice2 whatever IsGM returns.
                    baseConditionSet.caption = "期初预付账款";
                    baseConditionSet.baseType = BasicType.Numeric;
                    baseConditionSet.paramName = ParamsName.nparam1;
                    baseConditionSet.maxNumber = 100000000;
                    baseConditionSet.minNumber = -100000000;
                    baseConditionSet.digit = 2;
                    baseConditionSet.text = queryParams.PrePrice2.ToString();
                    returnCondition.conditionSetType.Add(baseConditionSet);
                }
            }
            else
            {
                //期初应收账款
                baseConditionSet = new ConditionSet();
                // When isap is false, the single entry again uses nparam1 and PrePrice2, with a
                // receivable caption instead.
                baseConditionSet.caption = "期初预收账款";
                baseConditionSet.baseType = BasicType.Numeric;
                baseConditionSet.paramName = ParamsName.nparam1;
                baseConditionSet.maxNumber = 100000000;
                baseConditionSet.minNumber = -100000000;
                baseConditionSet.digit = 2;
                baseConditionSet.text = queryParams.PrePrice2.ToString();
                returnCondition.conditionSetType.Add(baseConditionSet);
            }                    


            return returnCondition;
        }

        /// <summary>
        /// 初始化存货档案查询条件
        /// </summary>
        public Condition MaterielBillListCondition()
        {            
            //存货编号
            baseConditionSet = new ConditionSet();
            // Item code text goes out as cparam8 and starts from queryParams.CMode; both text
            // entries here use queryType Normal.
            baseConditionSet.caption = "存货编号";
            baseConditionSet.baseType = BasicType.CText;
            baseConditionSet.paramName = ParamsName.cparam8;
            baseConditionSet.queryType = LabelQueryType.Normal;
            baseConditionSet.text = queryParams.CMode;
            returnCondition.conditionSetType.Add(baseConditionSet);
            //存货全名
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "存货全名";
            baseConditionSet.baseType = BasicType.CText;
            baseConditionSet.paramName = ParamsName.cparam10;
            baseConditionSet.queryType = LabelQueryType.Normal;
            // Item name goes out as cparam10 and starts from queryParams.CustMode.
            baseConditionSet.text = queryParams.CustMode;
            returnCondition.conditionSetType.Add(baseConditionSet);
            //分页查询
            returnCondition.canSaveDate = false;  //不加载默认日期参数
            // Among these builders, only this one sets pageCaption.
            returnCondition.pageCaption = "请录入查询条件";
            return returnCondition;
        }

        /// <summary>
        /// 初始化支票管理条件
        /// </summary>
        public Condition CheckManageCondition(IHashObject selParams)
        {
            
            //银行
            List<BaseSelectOption> atype = new List<BaseSelectOption> { BaseSelectOption.like_left };
            // The bank entry comes from atypeConditionSet with only like_left and the caller's
            // selParams; its caption is then replaced and queryType set to None.
            ConditionSet oConditionSet = this.atypeConditionSet(atype, selParams);
            oConditionSet.caption = "银行名称";
            oConditionSet.queryType = LabelQueryType.None;
            // Sets an IsBank flag of true in the entry's selPageParams before the entry is
            // appended; other keys already in that dictionary are left as they are.
            oConditionSet.selPageParams["IsBank"] = true;
            returnCondition.conditionSetType.Add(oConditionSet);

            //单据状态
            baseConditionSet = new ConditionSet();
            // Range combo sent as sparam1 with keys 0 to 4, captioned all, unused, taken, written
            // off and void; typeid again mirrors LMode.
            baseConditionSet.caption = "查询范围";
            baseConditionSet.baseType = BasicType.ComBoBox;
            baseConditionSet.paramName = ParamsName.sparam1;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "未使用"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "领用"));
            baseConditionSet.dropListData.Add(new DropDataList("3", "核销"));
            baseConditionSet.dropListData.Add(new DropDataList("4", "作废"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            baseConditionSet.queryType = LabelQueryType.None;
            returnCondition.conditionSetType.Add(baseConditionSet);

            //日期
            baseConditionSet = new ConditionSet();
            // Purchase dates are hand-built here instead of coming from the shared date helpers:
            // dparam3 and dparam4, defaults of month first day and current date, and starting text
            // from queryParams.BeginDate and EndDate.
            baseConditionSet.caption = "购买开始日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.dparam3;
            baseConditionSet.dateType = DefaultDateType.MonthFirstDay;
            baseConditionSet.queryType = LabelQueryType.Begin;
            baseConditionSet.text = queryParams.BeginDate;
            baseConditionSet.minDate = "1989-12-30";//将初始默认日期设置为以前，便于不输入支票管理期初日期
            returnCondition.conditionSetType.Add(baseConditionSet);
            //第二个日期条件
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "购买结束日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.dparam4;
            baseConditionSet.dateType = DefaultDateType.CurrentDate;
            baseConditionSet.queryType = LabelQueryType.End;
            baseConditionSet.text = queryParams.EndDate;
            // The end date gets the same minimum as the start date.
            baseConditionSet.minDate = "1989-12-30";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate = false;  //不加载默认日期参数

            return returnCondition;
        }
        /// <summary>
        /// 初始化银行票据查询条件
        /// </summary>
        public Condition BankBillManageCondition()
        {
            //选项的设置
            List<BaseSelectOption> atype = new List<BaseSelectOption> { BaseSelectOption.like_left };//分仓部门人员
            //银行名称
            returnCondition.conditionSetType.Add(this.btypeConditionSet(atype));
            //票据完成状态
            baseConditionSet = new ConditionSet();
            // Completion combo on sparam1 with keys 0 to 3, key 3 being the overdue-and-unfinished
            // case; typeid mirrors LMode and queryType is None. Only the btype entry and this
            // combo are added, with no date entries.
            baseConditionSet.caption = "是否完成";
            baseConditionSet.baseType = BasicType.ComBoBox;
            baseConditionSet.paramName = ParamsName.sparam1;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "完成"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未完成"));
            baseConditionSet.dropListData.Add(new DropDataList("3", "到期未完成"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            baseConditionSet.queryType = LabelQueryType.None;

            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.canSaveDate=false;  //不加载默认日期参数
            return returnCondition;

        }

        /// <summary>
        /// 进销存月报表的查询条件
        /// </summary>
        public Condition BookStockNumberCondition(string billDate)
        {
            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//供应商以外
            //单据类型
            baseConditionSet = new ConditionSet();
            // Bill type combo on sparam1: key 0 is all, and each other key is a bill type code
            // passed as a string beside its caption. A bill type can only be picked in this combo
            // if it has an entry here.
            baseConditionSet.caption = "单据类型";
            baseConditionSet.baseType = BasicType.ComBoBox;
            baseConditionSet.paramName = ParamsName.sparam1;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("34", "采购单"));
            baseConditionSet.dropListData.Add(new DropDataList("6", "采购退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("161", "估价入库单"));
            baseConditionSet.dropListData.Add(new DropDataList("11", "销售单"));
            baseConditionSet.dropListData.Add(new DropDataList("45", "销售退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("30", "委托退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("14", "报溢单"));
            baseConditionSet.dropListData.Add(new DropDataList("141", "其他出库单"));
            baseConditionSet.dropListData.Add(new DropDataList("140", "其他入库单"));
            baseConditionSet.dropListData.Add(new DropDataList("21", "调拨单"));
            baseConditionSet.dropListData.Add(new DropDataList("16", "组装与拆分单"));
            baseConditionSet.dropListData.Add(new DropDataList("201", "库存期初结存单"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            //仓库
            baseConditionSet = this.ptypeConditionSet();
            baseConditionSet.isVisible = false;
            returnCondition.conditionSetType.Add(baseConditionSet);
            //部门
            baseConditionSet = this.ktypeConditionSet();
            baseConditionSet.isVisible = false;
            returnCondition.conditionSetType.Add(baseConditionSet);
            //供应商或者客户
            returnCondition.conditionSetType.Add(this.btypeConditionSet(dtype));
            returnCondition.conditionSetType.Add(this.dtypeConditionSet(dtype));
            //经办人
            returnCondition.conditionSetType.Add(this.etypeConditionSet(dtype, "经 办 人"));
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            // The end date is capped with maxDate set to billDate, while the begin date from the
            // helper gets no such cap.
            ConditionSet endDateCondit = this.endDateConditionSet();

            endDateCondit.maxDate = billDate;
            returnCondition.conditionSetType.Add(endDateCondit);
            return returnCondition;
        }

        /// <summary>
        /// 库存--委托代销进销存月报表的查询条件
        /// </summary>
        public Condition WeiTuoStockNumberCondition(string billDate)
        {
            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//供应商以外
            //单据类型
            baseConditionSet = new ConditionSet();
            // A narrower combo than in BookStockNumberCondition, holding all plus two codes; this
            // builder adds no ptype, ktype or btype entries.
            baseConditionSet.caption = "单据类型";
            baseConditionSet.baseType = BasicType.ComBoBox;
            baseConditionSet.paramName = ParamsName.sparam1;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("25", "委托发货单"));
            baseConditionSet.dropListData.Add(new DropDataList("203", "委托代销期初结存单"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(this.dtypeConditionSet(dtype));
            //经办人
            returnCondition.conditionSetType.Add(this.etypeConditionSet(dtype, "经 办 人"));
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            ConditionSet endDateCondit = this.endDateConditionSet();

            // Same end-date cap by billDate as in BookStockNumberCondition.
            endDateCondit.maxDate = billDate;
            returnCondition.conditionSetType.Add(endDateCondit);
            return returnCondition;
        }
        /// <summary>
        /// 获得委外加工的处理任务
        /// </summary>
        public Condition DisposeTask()
        {
            //选项的设置
            List<BaseSelectOption> bdtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//供应商

            //供应商
            returnCondition.conditionSetType.Add(this.bctypeConditionSet(bdtype));

            // The bctype and ptype entries share one option list; no person or bill number entries
            // are added here.
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(bdtype));
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// 获得日期型的采购订单查询条件
        /// </summary>
        public Condition CondDateBuyRanges()
        {
            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//供应商以外
            //申请人
            ConditionSet econdSet = this.etypeConditionSet();
            // etypeConditionSet is called without arguments here, so caption, selectOptions and
            // required are all set afterwards, with required switched off.
            econdSet.caption = "经 办 人";
            econdSet.selectOptions = dtype;
            econdSet.required = false;
            returnCondition.conditionSetType.Add(econdSet);
            //供应商
            ConditionSet bcondSet = this.btypeConditionSet(dtype);
            // The btype entry is retargeted: baseType becomes SuggestText, its value goes out as
            // cparam5, and typeid comes from queryParams.STypeId. Its caption is looked up from
            // SysDef for that same type, so caption and control type stay matched.
            bcondSet.baseType = BasicType.SuggestText;
            bcondSet.paramName = ParamsName.cparam5;
            bcondSet.typeid = queryParams.STypeId;
            bcondSet.caption = SysDef.GetSModeCaption(BasicType.SuggestText);
            returnCondition.conditionSetType.Add(bcondSet);
            //全部类型的单据仓库部门人员
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(dtype));
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(dtype));
            //自定义项
            ConditionSet userdefined1Set = this.userdefined1ConditionSet();
            // The three user-defined entries stay visible and are relabelled as transport, pickup
            // and payment method; the sales builders keep the helpers' captions.
            userdefined1Set.caption = "运输方式";
            returnCondition.conditionSetType.Add(userdefined1Set);
            ConditionSet userdefined2Set = this.userdefined2ConditionSet();
            userdefined2Set.caption = "提货方式";
            returnCondition.conditionSetType.Add(userdefined2Set);
            ConditionSet userdefined3Set = this.userdefined3ConditionSet();
            userdefined3Set.caption = "付款方式";
            returnCondition.conditionSetType.Add(userdefined3Set);
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            // Adds a delivery date entry with argument true, then the purchase order number entry
            // with its caption and code string as given.
            returnCondition.conditionSetType.Add(this.DeliveryDateConditionSet(true));

            returnCondition.conditionSetType.Add(this.BillNumberConditionSet("采购订单编号", "150"));

            return returnCondition;
        }
        /// <summary>
        /// 获得日期型的销售订单查询条件
        /// </summary>
        public Condition CondDateSaleRanges()
        {

            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//客户以外

            //经办人
            ConditionSet econdSet = this.etypeConditionSet();
            econdSet.caption = "经 办 人";
            econdSet.required = false;
            econdSet.selectOptions = dtype;
            returnCondition.conditionSetType.Add(econdSet);
            //客户
            ConditionSet bcondSet = this.btypeConditionSet(dtype);
            // Mirror of CondDateBuyRanges for the customer side: CustSuggestText, cparam7 and
            // queryParams.CTypeId, with the caption looked up for CustSuggestText.
            bcondSet.baseType = BasicType.CustSuggestText;
            bcondSet.paramName = ParamsName.cparam7;
            bcondSet.typeid = queryParams.CTypeId;
            bcondSet.caption = SysDef.GetSModeCaption(BasicType.CustSuggestText);
            returnCondition.conditionSetType.Add(bcondSet);
            //全部类型的单据仓库部门人员
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(dtype));
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(dtype));
            //自定义项
            returnCondition.conditionSetType.Add(this.userdefined1ConditionSet());
            returnCondition.conditionSetType.Add(this.userdefined2ConditionSet());
            returnCondition.conditionSetType.Add(this.userdefined3ConditionSet());
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            returnCondition.conditionSetType.Add(this.DeliveryDateConditionSet(true));

            returnCondition.conditionSetType.Add(this.BillNumberConditionSet("销售订单编号", "151"));

            return returnCondition;
        }
        /// <summary>
        /// 获得委外订单查询条件
        /// </summary>
        public Condition CondCommisionSelectSaleOrder(TBillState billState)
        {

            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//客户以外

            //经办人
            ConditionSet econdSet = this.etypeConditionSet();
            econdSet.caption = "经 办 人";
            econdSet.required = false;
            econdSet.selectOptions = dtype;
            returnCondition.conditionSetType.Add(econdSet);
            //客户
            ConditionSet bcondSet = this.btypeConditionSet(dtype);
            bcondSet.baseType = BasicType.CustSuggestText;
            bcondSet.paramName = ParamsName.cparam7;
            bcondSet.typeid = queryParams.CTypeId;
            bcondSet.caption = SysDef.GetSModeCaption(BasicType.CustSuggestText); 
            // The customer entry is hidden only when billState is CommissionCompleteBill and is
            // visible for every other state; it is added in both cases.
            bcondSet.isVisible = billState != TBillState.CommissionCompleteBill;
            returnCondition.conditionSetType.Add(bcondSet);          
            //全部类型的单据仓库部门人员
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(dtype));
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(dtype));
            //自定义项
            returnCondition.conditionSetType.Add(this.userdefined1ConditionSet());
            returnCondition.conditionSetType.Add(this.userdefined2ConditionSet());
            returnCondition.conditionSetType.Add(this.userdefined3ConditionSet());
            //日期
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            returnCondition.conditionSetType.Add(this.DeliveryDateConditionSet(true));
            // Apart from the visibility rule above, this builder adds the same entries in the same
            // order as CondDateSaleRanges, ending with the delivery date and sales order number.
            returnCondition.conditionSetType.Add(this.BillNumberConditionSet("销售订单编号", "151"));

            return returnCondition;
        }

        /// <summary>
        /// 获得库存余额表查询条件
        /// </summary>
        public Condition CondIniGoodsStockRanges()
        {

            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//客户以外
            // The person entry gets only like_left, while the other entries use dtype with both
            // options.
            List<BaseSelectOption> atype = new List<BaseSelectOption> { BaseSelectOption.like_left };//业务员单独设定

            //经办人
            ConditionSet econdSet = this.etypeConditionSet();
            econdSet.caption = "经 办 人";
            econdSet.required = false;
            econdSet.selectOptions = atype;
            returnCondition.conditionSetType.Add(econdSet);
            //客户
            ConditionSet bcondSet = this.btypeConditionSet(dtype);
            // This btype entry uses the SuggestText, cparam5 and STypeId settings of
            // CondDateBuyRanges, not the CustSuggestText ones of the sales builders.
            bcondSet.baseType = BasicType.SuggestText;
            bcondSet.paramName = ParamsName.cparam5;   
            bcondSet.typeid = queryParams.STypeId;
            bcondSet.caption = SysDef.GetSModeCaption(BasicType.SuggestText); 
            returnCondition.conditionSetType.Add(bcondSet);
            //仓库  部门 人员
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(dtype));
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(dtype));

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "开始日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.dparam3;
            // Both dates are hand-built with labelAlignLength 4 and useSaveDate false; their
            // default types are LastMonthFirstDay and LastDate.
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.dateType = DefaultDateType.LastMonthFirstDay;
            baseConditionSet.queryType = LabelQueryType.Begin;
            baseConditionSet.minDate = "1989-12-30";//将初始默认日期设置为以前，便于不输入支票管理期初日期
            baseConditionSet.useSaveDate = false;
            // Service.GetInitDate is read once and used by both date entries, and preDate is the
            // day before it. DateTime.Parse throws if a non-empty value cannot be parsed. When the
            // value is empty, preDate falls back to DateTime.MinValue, which is never formatted
            // because both uses also require a non-empty date.
            string date = Service.GetInitDate();
            DateTime preDate = string.IsNullOrEmpty(date) ? DateTime.MinValue : DateTime.Parse(date).AddDays(-1);
            // A default is computed only when the caller has no BeginDate and an init date exists:
            // 12 months before preDate, at day 01. For an init date on the 1st of month M, preDate
            // is the last day of month M-1 and the text becomes the 1st of month M-13. Otherwise
            // queryParams.BeginDate is used, even if empty.
            if (string.IsNullOrEmpty(queryParams.BeginDate) && !string.IsNullOrEmpty(date))
                baseConditionSet.text = preDate.AddMonths(-12).ToString("yyyy-MM")+"-01";
            else baseConditionSet.text = queryParams.BeginDate;
            returnCondition.conditionSetType.Add(baseConditionSet);
            //日期
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "结束日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.dparam4;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.dateType = DefaultDateType.LastDate;
            baseConditionSet.queryType = LabelQueryType.End;
            baseConditionSet.minDate = "1989-12-30";//将初始默认日期设置为以前，便于不输入支票管理期初日期
            baseConditionSet.useSaveDate = false;
            // Same rule for the end date: with no EndDate and an init date, the text is preDate
            // itself, so in the example above the default range covers the 13 months before the
            // init date.
            if (string.IsNullOrEmpty(queryParams.EndDate) && !string.IsNullOrEmpty(date))
                baseConditionSet.text = preDate.ToString("yyyy-MM-dd");
            else baseConditionSet.text = queryParams.EndDate;
            returnCondition.conditionSetType.Add(baseConditionSet);
            // Adds the balance bill number entry with its code string as given, then turns
            // canSaveDate off.
            returnCondition.conditionSetType.Add(this.BillNumberConditionSet("结存单号", "201"));
            returnCondition.canSaveDate = false;  //不加载默认日期参数
            return returnCondition;
        }

        /// <summary>
        /// 用于创建领用回收时查询条件
        /// </summary>
        public Condition CondRoleGetQueryCond()
        {
            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//供应商以外

            // Adds the same entries in the same order as DisposeTask: bctype and ptype sharing one
            // option list, then the shared begin and end dates.
            returnCondition.conditionSetType.Add(this.bctypeConditionSet(dtype));

            returnCondition.conditionSetType.Add(this.ptypeConditionSet(dtype));

            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// 下游单据生成销售退货的销售单查询条件
        /// </summary>
        public Condition CondSellBackVchTypeLoadBill(bool isEnabled)
        {
            //选项的设置
            List<BaseSelectOption> dtype = new List<BaseSelectOption> { BaseSelectOption.like_left, BaseSelectOption.like };//供应商客户以外

            // ptype and Mtype use dtype, while bctype gets its own list holding only like_left.
            returnCondition.conditionSetType.Add(this.ptypeConditionSet(dtype));
            ConditionSet bcConditSet = this.bctypeConditionSet(new List<BaseSelectOption> { BaseSelectOption.like_left });
            // isEnabled decides whether the bctype entry is editable; the entry is added either
            // way.
            bcConditSet.enabled = isEnabled;
            returnCondition.conditionSetType.Add(bcConditSet);
            returnCondition.conditionSetType.Add(this.MtypeConditionSet(dtype));
            returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            returnCondition.conditionSetType.Add(this.endDateConditionSet());
            // Ends with the sales bill number entry, whose caption and code string are passed as
            // given.
            returnCondition.conditionSetType.Add(this.BillNumberConditionSet("销售单号", "11"));
            return returnCondition;
        }
    }
}
