/*
 * Builds the filter panels for report and bill-picking screens. Each public method appends
 * ConditionSet entries to the shared returnCondition.conditionSetType list and returns
 * returnCondition. Most entries come from helper builders elsewhere in the partial class (goods,
 * party, warehouse, employee, department, position, date and bill-number sets); the methods here
 * mainly adjust captions, parameter names, presets from queryParams and visibility. Fixed-choice
 * fields are built directly as ConditionSet objects, either with dropListData or as check boxes
 * bound to a ParamsName value. None of these methods clears the list, so conditions appear in the
 * order of their Add calls, and baseConditionSet is a shared scratch field that is overwritten
 * step by step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonServer.Common;
using CommonServer.Common.Proxy;


namespace CommonClient.Common
{
    ///<summary>
    ///报表共通，报表查询条件
    ///</summary>
    public partial class ReportQueryCondition
    {
        /// <summary>
        /// 供应链：采购单选单查询条件
        /// </summary>
        /// <param name="isbEnabled">是否可编辑</param>
        /// <returns></returns>
        public Condition CondBuyBackVchTypeLoadBill(bool isbEnabled)
        {
            // Both options are passed to the selector helpers. Most builders in this file use this
            // same pair; CondBillRolePlan passes only editUseSelect.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            // The goods selector comes first, followed by the selling party, department, date
            // range and bill number, in that order.
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));


            // Unlike the goods and department selectors, this party selector gets only editUseAdd.
            // Its enabled flag follows isbEnabled, so a caller passing false still shows the party
            // but locks it.
            ConditionSet tmp = bstypeConditionSet(new List<BaseSelectOption>() {  BaseSelectOption.editUseAdd });

            //销售方
            tmp.enabled = isbEnabled;
            returnCondition.conditionSetType.Add(tmp);

            // The department selector shares the two-option list with the goods selector.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));

            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());

            //单据编号
            //根据传入的单据类型筛选单据
            returnCondition.conditionSetType.Add(BillNumberConditionSet("采购单号", "34"));


            // Returns the shared returnCondition object itself. This method only appends to its
            // list and never removes entries.
            return returnCondition;
        }


        /// <summary>
        /// 日期区间的查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondDateRanges()
        {
            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // Only the two date fields are added, using the date helpers' default start and end
            // values. CondPositionGeneralLedger is the one builder here that passes explicit
            // defaults.
            return returnCondition;
        }

        /// <summary>
        /// Same as CondDateRanges, but with a goods selector placed before the dates.
        /// </summary>
        public Condition CondDatePtypeRanges()
        {
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));


            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 选单界面
        /// 收发函询-》选单条件中客户改为结算单位
        /// </summary>
        /// <param name="isCType">存货的结算与供应统一</param>
        /// <param name="billState">当选下一单位为结算单位时，发函单位隐藏</param>
        /// <returns></returns>
        public Condition CondSelectBillDateRanges(bool isCType, TBillState billState, bool isWLHX = false)
        {
            // The first set is the settlement party. It is a bctype selector when isCType is true
            // and a bstype selector otherwise, and it gets the same caption either way. Its
            // parameter name and typeid stay as the helper set them.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };


            if (isCType)
            {
                baseConditionSet = bctypeConditionSet(baseType);
                baseConditionSet.caption = "结算单位";

            }
            else
            {
                baseConditionSet = bstypeConditionSet(baseType);
                baseConditionSet.caption = "结算单位";
            }
            // The set is hidden only when billState is KK and stays visible for every other state.
            // For example, a KK call hides both party selectors but still shows department, dates
            // and bill number.
            baseConditionSet.isVisible = !(billState == TBillState.KK);
            returnCondition.conditionSetType.Add(baseConditionSet);


            // The second party set also depends on isCType. When true, it is a receiving-party
            // selector bound to ParamsName.btypeId and preset from queryParams.CTypeId2. When
            // false, it is a shipping-party selector bound to ParamsName.stypeId and preset from
            // queryParams.STypeId2.
            if (isCType)
            {
                baseConditionSet = bctypeConditionSet(baseType);
                baseConditionSet.caption = "收货单位";
                baseConditionSet.paramName = ParamsName.btypeId;
                // An empty CTypeId2 is replaced by "00000", so "" becomes "00000" while "00012" is
                // kept. A null value is not equal to string.Empty, so null passes through
                // unchanged.
                baseConditionSet.typeid = queryParams.CTypeId2 == string.Empty ? "00000" : queryParams.CTypeId2;
                baseConditionSet.isVisible = !(billState == TBillState.KK);
                returnCondition.conditionSetType.Add(baseConditionSet);

            }
            else
            {
                baseConditionSet = bstypeConditionSet(baseType);
                baseConditionSet.caption = "发货单位";
                baseConditionSet.paramName = ParamsName.stypeId;
                baseConditionSet.typeid = queryParams.STypeId2 == string.Empty ? "00000" : queryParams.STypeId2;
                baseConditionSet.isVisible = !(billState == TBillState.KK);
                returnCondition.conditionSetType.Add(baseConditionSet);
            }

            // Department, then the start and end dates, follow the two party selectors.
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));

            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            //结束日期

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // When isWLHX is true, no bill-number field is added at all. Otherwise the
            // comma-separated code list passed to BillNumber1ConditionSet depends on isCType: the
            // true list holds codes 11 and 45, which the dropdowns below label as sales bills, and
            // the false list holds 34 and 6, labelled there as purchase bills.
            if (!isWLHX)
            {
                //卡类型选出责任单位
                if (isCType)
                    returnCondition.conditionSetType.Add(BillNumber1ConditionSet("单据编号", "11,45,260000,26,83,204"));
                else
                    returnCondition.conditionSetType.Add(BillNumber1ConditionSet("单据编号", "6,34,37,83,204"));
            }

            // Returns the same shared returnCondition object the other builders return.
            return returnCondition;
        }
        /// <summary>
        /// 选单界面
        /// 多单位收发存明细表-》选单条件中客户改为结算单位
        /// </summary>
        /// <param name="isCType">存货的结算与供应统一</param>
        /// <param name="billState">当选下一单位为结算单位时，发函单位隐藏</param>
        /// <returns></returns>
        public Condition CondSelectBillPtypeRanges(bool isCType, TBillState billState, bool isWLHX = false)
        {

            // Builds the same party, department, date and bill-number layout as
            // CondSelectBillDateRanges, with a goods selector inserted between the second party
            // selector and the department selector.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };


            if (isCType)
            {
                baseConditionSet = bctypeConditionSet(baseType);
                baseConditionSet.caption = "结算单位";

            }
            else
            {
                baseConditionSet = bstypeConditionSet(baseType);
                baseConditionSet.caption = "结算单位";
            }
            // Same KK rule as the date-range variant: the settlement selector is hidden only for
            // that state.
            baseConditionSet.isVisible = !(billState == TBillState.KK);
            returnCondition.conditionSetType.Add(baseConditionSet);

            if (isCType)
            {
                baseConditionSet = bctypeConditionSet(baseType);
                baseConditionSet.caption = "收货单位";
                baseConditionSet.paramName = ParamsName.btypeId;
                // An empty CTypeId2 falls back to "00000", as in CondSelectBillDateRanges.
                baseConditionSet.typeid = queryParams.CTypeId2 == string.Empty ? "00000" : queryParams.CTypeId2;
                baseConditionSet.isVisible = !(billState == TBillState.KK);
                returnCondition.conditionSetType.Add(baseConditionSet);

            }
            else
            {
                baseConditionSet = bstypeConditionSet(baseType);
                baseConditionSet.caption = "发货单位";
                baseConditionSet.paramName = ParamsName.stypeId;
                // An empty STypeId2 likewise falls back to "00000"; any other value, including
                // null, is used as is.
                baseConditionSet.typeid = queryParams.STypeId2 == string.Empty ? "00000" : queryParams.STypeId2;
                baseConditionSet.isVisible = !(billState == TBillState.KK);
                returnCondition.conditionSetType.Add(baseConditionSet);
            }

            // The goods selector is the only difference in content from CondSelectBillDateRanges.
            // The resulting order is party, party, goods, department, dates.
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));
            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            //结束日期

            returnCondition.conditionSetType.Add(endDateConditionSet());

            // isWLHX again drops the bill-number field. Both code lists hold the same codes as in
            // the date-range variant.
            if (!isWLHX)
            {
                //卡类型选出责任单位
                if (isCType)
                    returnCondition.conditionSetType.Add(BillNumber1ConditionSet("单据编号", "11,45,26,260000,83,204"));
                else
                    returnCondition.conditionSetType.Add(BillNumber1ConditionSet("单据编号", "6,34,37,83,204"));
            }

            return returnCondition;
        }


        /// <summary>
        /// 购货运费表查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillBuyExpFee()
        {
            // Two supplier-type selectors are added. The first keeps every default from
            // bstypeConditionSet; the second is rebound to ParamsName.stypeId, preset from
            // STypeId2 and captioned as the settlement party.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseType));

            //采购单位供应领域选择
            baseConditionSet = bstypeConditionSet(baseType);
            baseConditionSet.paramName = ParamsName.stypeId;
            // "00000" is used when STypeId2 is empty, as in the bill-picking builders.
            baseConditionSet.typeid = queryParams.STypeId2 == string.Empty ? "00000" : queryParams.STypeId2;
            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);


            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));

            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());

            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());

            //单据编号
            returnCondition.conditionSetType.Add(BillNumberConditionSet("费用单号", "37"));

            // The check box is built by hand rather than through a helper. It is bound to
            // ParamsName.isAssignFinish and starts checked only when queryParams.LMode is 1, so an
            // LMode of 0 or 2 gives an unchecked box.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "包含分配完成的单据";
            baseConditionSet.baseType = BasicType.checkedField;
            baseConditionSet.paramName = ParamsName.isAssignFinish;
            baseConditionSet.isChecked = queryParams.LMode == 1 ? true : false;
            // Every hand-built field in this file uses the string query type, except the
            // batch-number text box.
            baseConditionSet.queryType = LabelQueryType.isStringType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 销售运费表查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillConsignExpFee()
        {
            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // Adds the same isAssignFinish check box as the purchase freight report, with the same
            // LMode == 1 rule, after the two dates. No party or bill-number filter is offered
            // here.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "包含分配完成的单据";
            baseConditionSet.baseType = BasicType.checkedField;
            baseConditionSet.paramName = ParamsName.isAssignFinish;
            baseConditionSet.isChecked = queryParams.LMode == 1 ? true : false;
            baseConditionSet.queryType = LabelQueryType.isStringType;
            returnCondition.conditionSetType.Add(baseConditionSet);


            return returnCondition;
        }

        /// <summary>
        /// 日期，商品
        /// </summary>
        /// <returns></returns>
        public Condition CondDateRangesAndPType()
        {
            // Adds goods, the date range and the parameterless bill-number field.
            // CondDateRangesAndPTypeWithoutBill below is identical except for that last field.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            //商品选择
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));
            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());
            ///供应链-单据附加栏目-单据编号
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 日期，商品
        /// </summary>
        /// <returns></returns>
        public Condition CondDateRangesAndPTypeWithoutBill()
        {
            // Same as CondDateRangesAndPType, minus the bill-number field.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            //商品选择
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));
            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }


        /// <summary>
        /// 供应链：库存实时汇总表
        /// </summary>
        /// <returns></returns>
        public Condition CondGoodsStocksFactStateKtype()
        {
            // Only a warehouse selector is added, with no date fields.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            //仓库选择
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseType));


            // canSaveDate is set to false here. No other builder in this file touches it, so the
            // others keep whatever value returnCondition already holds.
            returnCondition.canSaveDate = false;

            return returnCondition;
        }


        /// <summary>
        /// 库存明细表
        /// </summary>
        /// <returns></returns>
        public Condition CondPositionGeneralLedger()
        {
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet(DefaultDateType.CurMonthFirstDay));
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet(DefaultDateType.Now));

            //仓库选择
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseType));
            //货位选择
            returnCondition.conditionSetType.Add(positionConditionSet(baseType));

            //商品选择
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));

            // The batch number is a free-text field bound to ParamsName.texbox1 and prefilled from
            // queryParams.BlockNo. labelAlignLength is set to 4, and no queryType is set, unlike
            // the other hand-built fields.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.textField;
            baseConditionSet.paramName = ParamsName.texbox1;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 入库汇总表查询条件-实时查询
        /// </summary>
        /// <returns></returns>
        public Condition FactStockBillCondition()
        {
            // A bill-type dropdown comes first, followed by party, warehouse, goods, department,
            // dates and bill number.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            // Built by hand as a selectSource field bound to ParamsName.vchtype, with its entries
            // listed explicitly.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据类型";

            baseConditionSet.baseType = BasicType.selectSource;
            baseConditionSet.paramName = ParamsName.vchtype;
            // Each DropDataList pairs a code string with the caption shown in the list.
            baseConditionSet.dropListData.Add(new DropDataList("34", "采购单"));
            baseConditionSet.dropListData.Add(new DropDataList("6", "采购退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("11", "销售单"));
            baseConditionSet.dropListData.Add(new DropDataList("45", "销售退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("161", "估价入库单"));
            // The inbound list offers code 14 where the outbound list in CondBillFactOutLib offers
            // 9, and 30 where that one offers 25.
            baseConditionSet.dropListData.Add(new DropDataList("14", "报溢单"));
            baseConditionSet.dropListData.Add(new DropDataList("140", "其他入库单"));
            baseConditionSet.dropListData.Add(new DropDataList("141", "其他出库单"));
            baseConditionSet.dropListData.Add(new DropDataList("16", "组装与拆分单"));
            baseConditionSet.dropListData.Add(new DropDataList("30", "委托退货单"));
            // A new ReportQueryServiceProxy is created and queried each time this builder runs.
            // The extra 300000 entry is added only when HasInvoiceOpenAcoountPlugin returns true.
            if (new ReportQueryServiceProxy().HasInvoiceOpenAcoountPlugin())
                baseConditionSet.dropListData.Add(new DropDataList("300000", "销售退库单"));
            // ToString makes the preset comparable with the string codes above.
            baseConditionSet.typeid = queryParams.VchType.ToString();


            baseConditionSet.queryType = LabelQueryType.isStringType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Uses btype here, where the bill-picking builders choose between bctype and bstype.
            returnCondition.conditionSetType.Add(btypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));

            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());
            ///供应链-单据附加栏目-单据编号
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }
        /// <summary>
        /// 出库汇总表查询条件-实时查询
        /// </summary>
        /// <returns></returns>
        public Condition CondBillFactOutLib()
        {
            // Mirrors FactStockBillCondition field by field; only some dropdown entries differ.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据类型";

            baseConditionSet.baseType = BasicType.selectSource;
            baseConditionSet.paramName = ParamsName.vchtype;
            baseConditionSet.dropListData.Add(new DropDataList("34", "采购单"));
            baseConditionSet.dropListData.Add(new DropDataList("6", "采购退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("11", "销售单"));
            baseConditionSet.dropListData.Add(new DropDataList("45", "销售退货单"));
            baseConditionSet.dropListData.Add(new DropDataList("161", "估价入库单"));
            baseConditionSet.dropListData.Add(new DropDataList("9", "报损单"));
            baseConditionSet.dropListData.Add(new DropDataList("140", "其他入库单"));
            baseConditionSet.dropListData.Add(new DropDataList("141", "其他出库单"));
            baseConditionSet.dropListData.Add(new DropDataList("16", "组装与拆分单"));
            baseConditionSet.dropListData.Add(new DropDataList("25", "委托发货单"));
            // Same plugin check as the inbound report, adding 250000 instead of 300000 when it
            // returns true.
            if (new ReportQueryServiceProxy().HasInvoiceOpenAcoountPlugin())
                baseConditionSet.dropListData.Add(new DropDataList("250000", "销售出库单"));
            baseConditionSet.typeid = queryParams.VchType.ToString();
            baseConditionSet.queryType = LabelQueryType.isStringType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(btypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));

            //开始日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            //结束日期
            returnCondition.conditionSetType.Add(endDateConditionSet());
            ///供应链-单据附加栏目-单据编号
            returnCondition.conditionSetType.Add(BillNumberConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 购货支出表查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillBuyExpBuy()
        {
            // Adds a supplier-type party, goods, dates and bill number, with no department or
            // warehouse selector.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseType));//单位
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));//商品
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间
            returnCondition.conditionSetType.Add(BillNumberConditionSet());//编号
            return returnCondition;
        }

        /// <summary>
        /// 食品的入库统计表查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillInLib()
        {
            // Same shape as CondBillBuyExpBuy, but with the general btype party selector instead
            // of bstype.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };
            returnCondition.conditionSetType.Add(btypeConditionSet(baseType));//单位
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));//商品
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间
            returnCondition.conditionSetType.Add(BillNumberConditionSet());//编号
            return returnCondition;
        }

        /// <summary>
        /// 采购入库统计表查询条件-实时查询
        /// </summary>
        /// <returns></returns>
        public Condition CondBillBuyExpBuyOrInLib()
        {
            // The bill-type dropdown exists only when VersionSystem.PubVersion2 is above 2680. At
            // 2680 or below, the report has no type choice and goes straight to the party
            // selector.
            if (VersionSystem.PubVersion2 > 2680)
            {
                // Built by hand as a selectSource field bound to ParamsName.vchtype, like the
                // real-time summary dropdowns but with only three entries.
                baseConditionSet = new ConditionSet();
                baseConditionSet.caption = "单据类型";

                baseConditionSet.baseType = BasicType.selectSource;
                baseConditionSet.paramName = ParamsName.vchtype;
                // Entry "0", captioned 全部单据, is offered alongside the two specific codes.
                baseConditionSet.dropListData.Add(new DropDataList("0", "全部单据"));
                baseConditionSet.dropListData.Add(new DropDataList("34", "采购单"));
                baseConditionSet.dropListData.Add(new DropDataList("140", "其他入库单"));
                // typeid takes queryParams.VchType as is, without the ToString used by the
                // real-time summary builders.
                baseConditionSet.typeid = queryParams.VchType;
                baseConditionSet.queryType = LabelQueryType.isStringType;
                returnCondition.conditionSetType.Add(baseConditionSet);
            }
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };
            returnCondition.conditionSetType.Add(btypeConditionSet(baseType));//单位
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));//商品
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));//部门
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间
            // The same version test picks the bill-number filter. Above 2680 it covers both
            // dropdown codes, "34,140"; otherwise it covers only "34", with the purchase-order
            // caption. For example, version 2681 gets the dropdown and the two-code filter, and
            // version 2600 gets neither.
            if (VersionSystem.PubVersion2 > 2680)
                returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "34,140"));//编号
            else
                returnCondition.conditionSetType.Add(BillNumberConditionSet("采购单号", "34"));//编号
            // A check box bound to isAssignFinish, checked only when LMode is 1, as in the freight
            // reports but with its own caption.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "包含已分配单据";
            baseConditionSet.baseType = BasicType.checkedField;
            baseConditionSet.paramName = ParamsName.isAssignFinish;
            baseConditionSet.isChecked = queryParams.LMode == 1 ? true : false;
            baseConditionSet.queryType = LabelQueryType.isStringType;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }

        /// <summary>
        /// 组装统计表查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillBuildSplit()
        {

            // A warehouse selector replaces the party selector here. The bill-number field is
            // limited to code "16", which the dropdowns label as 组装与拆分单.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseType));//仓库
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));//商品
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));//部门
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间
            returnCondition.conditionSetType.Add(BillNumberConditionSet("组装单号", "16"));//编号
            return returnCondition;
        }

        #region 借款、报账

        /// <summary>
        /// 借款查询
        /// </summary>
        /// <returns></returns>
        public Condition ExpenseCondGetQueryCond()
        {
            // The employee selector is relabelled as the borrower and is the only party filter. It
            // is followed by department, dates and a bill-number field limited to code "144".
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };

            baseConditionSet = etypeConditionSet(baseType);
            baseConditionSet.caption = "借 款 人";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));

            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间

            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间

            returnCondition.conditionSetType.Add(BillNumberConditionSet("借款单号", "144"));//单号

            return returnCondition;
        }
        #endregion

        #region 采购到货管理 仓库送检
        /// <summary>
        /// 到货送检统计条件
        /// </summary>
        /// <returns></returns>
        public Condition GetBillCheckQueryCond()
        {
            // Dates are added first here, so they come before the people and supplier selectors in
            // the list, unlike most builders in this file.
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间

            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };
            baseConditionSet = etypeConditionSet(baseType);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);

            // baseType is rebuilt with the same two options before the supplier selector, and the
            // department selector then reuses that new list.
            baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };
            baseConditionSet = bstypeConditionSet(baseType);
            returnCondition.conditionSetType.Add(baseConditionSet);//供应商

            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));
            // The bill-number field is limited to code "146".
            returnCondition.conditionSetType.Add(BillNumberConditionSet("送检单号", "146"));//编号
            return returnCondition;
        }
        /// <summary>
        /// 检验统计条件
        /// </summary>
        /// <returns></returns>
        public Condition GetBillQMCheckQueryCond()
        {
            // Same layout as GetBillCheckQueryCond; only the employee caption and the bill code
            // "147" differ.
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd,BaseSelectOption.editUseSelect};
            baseConditionSet = etypeConditionSet(baseType);
            baseConditionSet.caption = "质 检 员";
            returnCondition.conditionSetType.Add(baseConditionSet);
            baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseAdd, BaseSelectOption.editUseSelect };
            baseConditionSet = bstypeConditionSet(baseType);
            returnCondition.conditionSetType.Add(baseConditionSet);//供应商
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseType));
            returnCondition.conditionSetType.Add(BillNumberConditionSet("检验单号", "147"));//编号
            return returnCondition;
        }
        #endregion

        /// <summary>
        /// 委托任务查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CondBillRolePlan()
        {
            // Only editUseSelect is passed, so the wtype and goods selectors here get a single
            // option instead of the two used elsewhere.
            List<BaseSelectOption> baseType = new List<BaseSelectOption>() { BaseSelectOption.editUseSelect };

            returnCondition.conditionSetType.Add(wtypeConditionSet(baseType));//单位
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseType));//商品
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始时间
            returnCondition.conditionSetType.Add(endDateConditionSet());//结束时间
            returnCondition.conditionSetType.Add(BillNumberConditionSet());//编号

            // A local conditionSet is used instead of the shared baseConditionSet field, so this
            // method leaves that field as it was.
            ConditionSet conditionSet = new ConditionSet();
            conditionSet.caption = "包括已完成的任务单";
            conditionSet.baseType = BasicType.checkedField;
            conditionSet.paramName = ParamsName.custom1;
            // Bound to ParamsName.custom1 and checked only when queryParams.Custom1 is 1; any
            // other value, such as 0, leaves it unchecked.
            conditionSet.isChecked = queryParams.Custom1 == 1 ? true : false;
            conditionSet.queryType = LabelQueryType.isStringType;
            returnCondition.conditionSetType.Add(conditionSet);

            return returnCondition;
        }
    }

}
