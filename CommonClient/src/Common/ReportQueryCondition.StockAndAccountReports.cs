/*
 * Builds the query-condition layouts for a family of report screens: each public method appends
 * ConditionSet entries to the returnCondition field and returns that same object. Most entries
 * come from helper builders such as ptypeConditionSet, bctypeConditionSet or
 * beginDateConditionSet, sometimes adjusted afterwards (caption, required, queryType); the rest
 * are built inline with a caption, a BasicType, the ParamsName key they fill and a starting value
 * taken from queryParams or SysDef. The order of the Add calls is the order of the entries in
 * conditionSetType. Some builders branch on a mode string or on Service flags to decide which
 * entries are added, and several reuse the baseConditionSet field as scratch space between Add
 * calls.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    ///报表查询的条件生成器
    public partial class ReportQueryCondition
    {
        #region 评估入库单表
        /// <summary>
        /// Produces the date range followed by a single check box whose starting state is restored
        /// from queryParams.LMode.
        /// </summary>
        public Condition GoodEstimateLayCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            // Each Add goes into returnCondition itself; no method in this file creates a new
            // Condition, so what is returned is that field's object with these entries appended.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The box starts ticked only when queryParams.LMode is exactly 1, so LMode 0 or 2 both
            // leave it unticked; it reports through ParamsName.isNewGood, the same key the radio
            // groups in StockQtyDetailCondition and CustomQtyDetailCondition use.
            baseConditionSet = new ConditionSet
            {
                caption = "包含已完成的估价入库单",
                baseType = BasicType.bCheckType,
                paramName = ParamsName.isNewGood,
                isChecked = queryParams.LMode == 1,
                queryType = LabelQueryType.LeftChecked

            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;

        }
        #endregion

        #region 购货费用明细查询
        /// <summary>
        /// Order on the form: supplier selector, begin date, end date, then the MtypeConditionSet
        /// entry, each helper receiving the list holding ptype and ktype.
        /// </summary>
        public Condition BuyExpensesDetailCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            returnCondition.conditionSetType.Add(bstypeConditionSet(option));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(MtypeConditionSet(option));

            return returnCondition;

        }
        #endregion

        #region 现付查询
        public Condition StockOpenCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            //现在不做批号 仓库方面的控制了,合并现付按供应商一次过
            baseConditionSet = bstypeConditionSet(option);
            // The label set inside bstypeConditionSet is replaced after the call returns, so the
            // helper's own caption never shows on this screen; SCQueryCondition and the Bill
            // condition builders relabel their unit selectors the same way.
            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion

        #region 进货分析
        /// <summary>
        /// Product selector first, then the date range; the ptype/ktype list goes only to the
        /// product helper.
        /// </summary>
        public Condition BuyAnalyseCondition()
        {

            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            //前台条件建立
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion

        #region 进货明细及库存账
        public Condition BuyStockDetailCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            //加载商品查询条件，加载经销存核算方式
            //前台条件建立
            if (Service.GetInventoryAccounting())
            {
                // The warehouse selector is offered only when Service.GetInventoryAccounting()
                // returns true; otherwise the form starts directly with the product entry.
                returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            }
            // Uses the parameterless ptypeConditionSet overload, then marks the product as
            // required and pads its caption with spaces to a four-character label width, matching
            // the spaced batch caption used elsewhere in this file.
            ConditionSet ptypeSet = ptypeConditionSet();
            ptypeSet.caption = "存    货";
            ptypeSet.required = true;
            ptypeSet.labelAlignLength = 4;
            returnCondition.conditionSetType.Add(ptypeSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;

        }

        #endregion

        #region 库存报表系列
        /// <summary>
        /// cmode decides how much follows the four common entries (warehouse, product, begin and
        /// end date): "4" adds batch, expiry, custom fields and an audit-status radio, "5" adds the
        /// same without the radio, and any other value, null included, stops after the common four.
        /// </summary>
        public Condition StockQtyDetailCondition(string cmode)
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            //不是库存明细
            if (cmode == "4" || cmode == "5")
            {
                //批号
                baseConditionSet = new ConditionSet()
                {
                    caption = "批    号",
                    labelAlignLength = 4,
                    baseType = BasicType.bTextType,
                    paramName = ParamsName.blockno,
                    text = queryParams.BlockNo
                };

                // The batch text box is keyed ParamsName.blockno and starts with
                // queryParams.BlockNo.
                returnCondition.conditionSetType.Add(baseConditionSet);

                //有效期
                baseConditionSet = new ConditionSet
                {
                    caption = "到期日期",
                    baseType = BasicType.bDateType,
                    paramName = ParamsName.prodate,
                    dateType = DefaultDateType.SysDate,
                    queryType = LabelQueryType.DateSegment,
                    allowEmpty = true,
                    minDate = "1989-12-30"
                };
                //默认保存的日期还是文本框日期
                //要求价格管理优先
                if (!SysDef.ProDate.Equals(string.Empty))
                {
                    // When SysDef.ProDate holds any text it wins over the report's own
                    // queryParams.ProDate and useSaveDate is set; for example, with SysDef.ProDate
                    // empty and queryParams.ProDate filled, the range shows queryParams.ProDate
                    // and useSaveDate is not touched here.
                    baseConditionSet.text = SysDef.ProDate;
                    baseConditionSet.useSaveDate = true;
                }
                else
                {
                    baseConditionSet.text = queryParams.ProDate;
                }

                // The expiry range is keyed ParamsName.prodate, may be left empty through
                // allowEmpty, and carries minDate as its lower bound.
                returnCondition.conditionSetType.Add(baseConditionSet);

                // Custom fields 1 and 2 are added for both mode "4" and mode "5", each given the
                // ptype/ktype list.
                returnCondition.conditionSetType.Add(custom1ConditionSet(option));
                returnCondition.conditionSetType.Add(custom2ConditionSet(option));

                // Custom fields 3 and 4 are added only when Service.SysUseCustom3or4() returns
                // true, and their builders take no option list.
                if (Service.SysUseCustom3or4())
                {
                    option.Remove(BaseSelectOption.ptype);

                    returnCondition.conditionSetType.Add(custom3ConditionSet());
                    returnCondition.conditionSetType.Add(custom4ConditionSet());
                }

                //加载是否过滤已审批的库存单条件
                if (cmode == "4")
                {
                    // Only mode "4" gets this radio; it is keyed ParamsName.isNewGood while its
                    // current value is filled from queryParams.Comment, and its three choices
                    // carry the values "0", "1" and "2".
                    baseConditionSet = new ConditionSet
                    {
                        caption = "审核状态",
                        baseType = BasicType.bRadioType,
                        paramName = ParamsName.isNewGood,
                    };

                    baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
                    baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
                    baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
                    baseConditionSet.typeid = queryParams.Comment;
                    returnCondition.conditionSetType.Add(baseConditionSet);
                }

            }

            return returnCondition;

           
        }
        #endregion

        #region 商品入库汇总表
        /// <summary>
        /// Asks for nothing but the date range and sets a page caption telling the user so.
        /// </summary>
        public Condition KLayCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.pageCaption = "请选择日期范围";

            return returnCondition;


        }
        #endregion

        #region 商品出库汇总表
        /// <summary>
        /// Date range only; the single-item option list is not passed to any helper here.
        /// </summary>
        public Condition KGoodsDetailCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype
            };

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;


        }
        #endregion

        #region 毛利明细查询条件
        /// <summary>
        /// Product, customer, handler, warehouse, date range and Mtype, in that order, every helper
        /// receiving the ptype/ktype list; the handler label is passed in as etypeConditionSet's
        /// caption argument.
        /// </summary>
        public Condition SaleMaoLIDetailCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));
            returnCondition.conditionSetType.Add(bctypeConditionSet(option));

            returnCondition.conditionSetType.Add(etypeConditionSet(option, "经 办 人"));
            returnCondition.conditionSetType.Add(ktypeConditionSet(option));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            returnCondition.conditionSetType.Add(MtypeConditionSet(option));

            return returnCondition;
        }
        #endregion

        #region 批发折让汇总表
        /// <summary>
        /// Customer selector before product selector, then the date range.
        /// </summary>
        public Condition GoodAgioTotalCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            returnCondition.conditionSetType.Add(bctypeConditionSet(option));
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));


            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }
        #endregion

        #region 商品销售分析查询条件
        /// <summary>
        /// The product selector comes from the parameterless overload and is made required, so the
        /// analysis cannot run without a product; the date range follows.
        /// </summary>
        public Condition SellPTypeAnalyseCondition()
        {

            ConditionSet ptypeSet = ptypeConditionSet();
            ptypeSet.required = true;
            //前台条件建立
            returnCondition.conditionSetType.Add(ptypeSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion

        #region 客户销售分析查询条件
        /// <summary>
        /// Mirrors SellPTypeAnalyseCondition with a required customer selector in place of the
        /// product.
        /// </summary>
        public Condition SellBTypeAnalyseCondition()
        {
            ConditionSet bctypeSet = bctypeConditionSet();
            bctypeSet.required = true;
            //前台条件建立
            returnCondition.conditionSetType.Add(bctypeSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion

        #region 自定义项数量差异对比表
        /// <summary>
        /// Has no begin date: one cutoff keyed ParamsName.date stands in for the range, alongside
        /// product, warehouse and custom fields 1 and 2, and canSaveDate is set to true.
        /// </summary>
        public Condition CustomQtyBalanceCondition()
        {

            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));
            returnCondition.conditionSetType.Add(ktypeConditionSet(option));

            //截止时间
            baseConditionSet = new ConditionSet();
            baseConditionSet = new ConditionSet
            {
                caption = "截止时间",
                baseType = BasicType.bDateType,
                dateType = DefaultDateType.ToDate,
                queryType = LabelQueryType.DateSegment,
                paramName = ParamsName.date
            };
            // The cutoff first takes queryParams.OverDate; the check below overwrites it whenever
            // SysDef.ProDate is non-empty, in which case useSaveDate is also set.
            baseConditionSet.text = queryParams.OverDate;

            //默认保存的日期还是文本框日期
            //要求价格管理优先
            if (!SysDef.ProDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.ProDate;
                baseConditionSet.useSaveDate = true;
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(custom1ConditionSet(option));
            returnCondition.conditionSetType.Add(custom2ConditionSet(option));

            // canSaveDate is true here, whereas CheckStockListAddCondition sets it to false.
            returnCondition.canSaveDate = true;

            return returnCondition;

        }
        #endregion

        #region 自定义项数量明细表
        public Condition CustomQtyDetailCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            List<BaseSelectOption> option2 = new List<BaseSelectOption>();
            // The product selector gets an empty option list instead of the shared one and is made
            // required, while the warehouse and custom selectors below receive ptype and ktype.
            baseConditionSet = ptypeConditionSet(option2);
            baseConditionSet.required = true;
            //不显示出商品条形码习性
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            baseConditionSet = custom1ConditionSet(option);
            // Both custom selectors are prefilled from queryParams.Custom1TypeId and Custom2TypeId
            // and allow an empty value, so the detail report can run without picking either custom
            // value.
            baseConditionSet.typeid = queryParams.Custom1TypeId;
            baseConditionSet.allowEmpty = true;

            returnCondition.conditionSetType.Add(baseConditionSet);
            baseConditionSet = custom2ConditionSet(option);
            baseConditionSet.typeid = queryParams.Custom2TypeId;
            baseConditionSet.allowEmpty = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            //过滤自定义条件只针对明细表

            baseConditionSet = new ConditionSet
            {
                caption = "自定义项条件",
                baseType = BasicType.bRadioType,
                paramName = ParamsName.isNewGood,
            };
            // The three radio values "0", "1" and "2" select whether neither custom field, field 1
            // or field 2 may be empty, as their labels read.
            baseConditionSet.dropListData.Add(new DropDataList("0", "全不为空"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "自定义项1为空"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "自定义项2为空"));
            // The current choice is the text of queryParams.LMode, so LMode 2 becomes "2", the
            // custom-field-2-empty entry; an LMode outside 0 to 2 gives a typeid equal to none of
            // the three values.
            baseConditionSet.typeid = queryParams.LMode.ToString();
            baseConditionSet.queryType = LabelQueryType.LeftChecked;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;

        }
        #endregion

        #region 收集 往来业务报表系列(收票、应付，收应收款、现收 现付)，往来结算明细表
        /// <summary>
        /// cmode "S" builds the unit selector from bstypeConditionSet and labels the check box
        /// 包含现付; any other cmode, null included, uses bctypeConditionSet and 包含现收; both branches
        /// share the 结算单位 caption, the date range and the check box settings.
        /// </summary>
        public Condition SCQueryCondition(string cmode)
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            if (cmode == "S") //现付
                baseConditionSet = bstypeConditionSet(option);
            else
                baseConditionSet = bctypeConditionSet(option);

            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // A new ConditionSet is assigned before its fields are set because baseConditionSet
            // still points at the unit selector already added; editing it in place would change
            // that entry instead of creating a check box.
            baseConditionSet = new ConditionSet();
            if (cmode == "S")
            {
                //只有现付才能过滤现付单
                baseConditionSet.caption = "包含现付";
            }
            else
            {
                baseConditionSet.caption = "包含现收";
            }

            baseConditionSet.queryType = LabelQueryType.LeftChecked;
            baseConditionSet.baseType = BasicType.bCheckType;
            baseConditionSet.paramName = ParamsName.showCancelCust;
            // The check box reports as ParamsName.showCancelCust and starts ticked only when
            // queryParams.Custom2 equals 1.
            baseConditionSet.isChecked = queryParams.Custom2 == 1;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
        #endregion

        #region 单据统计表
        //收款统计表
        //退货统计表
        //出货统计表
        //发货统计表
        public Condition BillReQueryCondition()
        {
            // Layout: an only-unfinished-bills check box first, then a customer-side unit selector
            // captioned 结算单位, then the date range.
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            // A fresh object is assigned because baseConditionSet may still reference an entry
            // added by an earlier builder call, and setting fields on it would alter that entry.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "只显示未完成单据";
            baseConditionSet.baseType = BasicType.bCheckType;
            baseConditionSet.paramName = ParamsName.isBill;
            baseConditionSet.queryType = LabelQueryType.LeftChecked;
            // The box reports as ParamsName.isBill and starts ticked only when
            // queryParams.ShowBill equals 1.
            baseConditionSet.isChecked = queryParams.ShowBill == 1;

            returnCondition.conditionSetType.Add(baseConditionSet);

            // A local variable holds the unit selector, so relabelling it leaves the check box
            // held in baseConditionSet alone.
            ConditionSet bctypeSet = bctypeConditionSet(option);
            bctypeSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(bctypeSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        //收货统计表
        //退款统计表
        public Condition BillReQueryPtypeCondition()
        {
            // Product selector, customer-side unit selector captioned 结算单位, then the date range;
            // no check box on this screen.
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

     
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));

            ConditionSet bctypeSet = bctypeConditionSet(option);
            bctypeSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(bctypeSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        //付款统计
        //退款统计
        //收货统计
        //退货统计
        public Condition BillApQueryCondition()
        {
            // Same layout as BillReQueryCondition, but the unit selector comes from
            // bstypeConditionSet.
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "只显示未完成单据";
            baseConditionSet.baseType = BasicType.bCheckType;
            baseConditionSet.paramName = ParamsName.isBill;
            baseConditionSet.queryType = LabelQueryType.LeftChecked;
            baseConditionSet.isChecked = queryParams.ShowBill == 1;

            returnCondition.conditionSetType.Add(baseConditionSet);

            // Reassigning the field to the new selector only changes which object it points at;
            // the check box added above keeps its settings.
            baseConditionSet = bstypeConditionSet(option);
            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        //退款统计
        //收货统计
        //退货统计
        public Condition BillApQueryPtypeCondition()
        {
            // Product selector, bstype-based unit selector captioned 结算单位, then the date range.
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
           
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));

            baseConditionSet = bstypeConditionSet(option);
            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }
        #endregion

        #region 应付款回款明细查询
        public Condition PSaleCostCondition()
        {
            // The list starts with ptype only; ktype is added near the end, just before the Mtype
            // call.
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype
            };
            returnCondition.conditionSetType.Add(etypeConditionSet(option, "经 办 人"));
            returnCondition.conditionSetType.Add(bctypeConditionSet(option));
            returnCondition.conditionSetType.Add(dtypeConditionSet(option));
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));

            // The caption and the comma-separated string are passed through to
            // BillNumberConditionSet unchanged.
            returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "11,45,26"));
            
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // Because ktype is appended only now, MtypeConditionSet is the one call made while the
            // list holds both ptype and ktype; the four selectors above were built while it held
            // ptype alone.
            option.Add(BaseSelectOption.ktype);
            returnCondition.conditionSetType.Add(MtypeConditionSet(option));

            return returnCondition;
        }
        #endregion

        #region 商品进销存汇总表
        /// <summary>
        /// Warehouse, date range, then an audit-status radio; the ptype/ktype list goes only to the
        /// warehouse helper.
        /// </summary>
        public Condition StockGatherQtyCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };
            //前台条件建立
            returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());


            //加载是否过滤已审批的库存单条件
            baseConditionSet = new ConditionSet
            {
                caption = "审核状态",
                baseType = BasicType.bRadioType,
                paramName = ParamsName.comment,
            };

            // Unlike the radio in StockQtyDetailCondition, this one is keyed ParamsName.comment
            // and uses LeftChecked; its current value again comes from queryParams.Comment.
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
            baseConditionSet.typeid = queryParams.Comment;
            baseConditionSet.queryType = LabelQueryType.LeftChecked;
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;

        }
        #endregion

        #region 延期账款表
        /// <summary>
        /// A customer-side unit selector captioned 结算单位 and a single end date; no begin date is
        /// offered.
        /// </summary>
        public Condition DelyAcountReceiveCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype
            };

            ConditionSet bctypeSet = bctypeConditionSet(option);
            bctypeSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(bctypeSet);

            //延期账款表查询截止日期为内置查询
            ConditionSet endDateSet = endDateConditionSet();
            // The end date from endDateConditionSet is switched to BuildInSql with a ToDate
            // default after it is built, so the report is bounded only by this cutoff.
            endDateSet.queryType = LabelQueryType.BuildInSql;
            endDateSet.dateType = DefaultDateType.ToDate;
            returnCondition.conditionSetType.Add(endDateSet);

            return returnCondition;
        }
        #endregion

        #region 门店应收账款往来表 往来年月报
        /// <summary>
        /// Same shape as DelyAcountReceiveCondition, with the unit selector built from
        /// bstypeConditionSet instead.
        /// </summary>
        public Condition ExtendedAPCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>()
            {
                 BaseSelectOption.ptype
            };

            baseConditionSet = bstypeConditionSet(option);
            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);

            //往来年月报查询的截止时间
            ConditionSet endDateSet = endDateConditionSet();
            // As in DelyAcountReceiveCondition, the end date becomes a BuildInSql cutoff
            // defaulting to ToDate, with no begin date added.
            endDateSet.queryType = LabelQueryType.BuildInSql;
            endDateSet.dateType = DefaultDateType.ToDate;
            returnCondition.conditionSetType.Add(endDateSet);

            return returnCondition;
        }
        #endregion

        #region 商品库存明细表
        /// <summary>
        /// Product, warehouse, btype and position selectors, a batch box, then the date range, all
        /// selectors receiving the ptype/ktype list.
        /// </summary>
        public Condition GoodsStocksDetailCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            returnCondition.conditionSetType.Add(ptypeConditionSet(option));
            returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            returnCondition.conditionSetType.Add(btypeConditionSet(option));
            returnCondition.conditionSetType.Add(positionConditionSet(option));

            // This batch box is keyed ParamsName.comment and prefilled from queryParams.Comment,
            // unlike the batch box in StockQtyDetailCondition, which uses ParamsName.blockno and
            // queryParams.BlockNo.
            baseConditionSet = new ConditionSet()
            {
                caption = "批    号",
                labelAlignLength = 4,
                baseType = BasicType.bTextType,
                paramName = ParamsName.comment,
                text = queryParams.Comment
            };

            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());


            return returnCondition;

        }
        #endregion

        #region 商品库存查询账 商品库存差异调整表
        /// <summary>
        ///商品库存查询账
        /// </summary>
        public Condition GoodsStocksDiffCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            returnCondition.conditionSetType.Add(ptypeConditionSet(option));

            // A single cutoff keyed ParamsName.anotherDate, prefilled from queryParams.ToDate with
            // useSaveDate set; no begin date is added, so the stock figures run up to this date.
            baseConditionSet = new ConditionSet
            {
                caption = "截止日期",
                baseType = BasicType.bDateType,
                dateType = DefaultDateType.ToDate,
                queryType = LabelQueryType.DateSegment,
                paramName = ParamsName.anotherDate,
                text = queryParams.ToDate,
                useSaveDate = true
            };
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;

        }
        #endregion

        #region 往来帐表
        /// <summary>
        /// mode picks at most one party selector: "C" bctype, "S" bstype, "D" dtype, "K" warehouse,
        /// "E" handler; any other value, null included, matches no case and the condition holds
        /// only the date range.
        /// </summary>
        public Condition WaterAccountCondition(string mode)
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            switch (mode)
            {
                case "C":
                    returnCondition.conditionSetType.Add(bctypeConditionSet(option));
                    break;
                case "S":
                    returnCondition.conditionSetType.Add(bstypeConditionSet(option));
                    break;
                case "D":
                    returnCondition.conditionSetType.Add(dtypeConditionSet(option));
                    break;
                case "K":
                    returnCondition.conditionSetType.Add(ktypeConditionSet(option));
                    break;
                case "E":
                    returnCondition.conditionSetType.Add(etypeConditionSet(option, "经 办 人"));
                    break;

            }
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }
        #endregion

        #region 盘点录入表/盘点单打印
        /// <summary>
        /// Warehouse selector and the date range only.
        /// </summary>
        public Condition CheckStockListCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            returnCondition.conditionSetType.Add(ktypeConditionSet(option));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            
            return returnCondition;

        }
        #endregion


        #region 盘点单批量添加
        /// <summary>
        /// Warehouse selector plus one cutoff keyed ParamsName.adjdate, prefilled from
        /// queryParams.Date and bounded by the minDate and maxDate strings.
        /// </summary>
        public Condition CheckStockListAddCondition()
        {
            List<BaseSelectOption> option = new List<BaseSelectOption>
            {
                 BaseSelectOption.ptype,
                 BaseSelectOption.ktype
            };

            returnCondition.conditionSetType.Add(ktypeConditionSet(option));

            baseConditionSet = new ConditionSet
            {
                caption = "截止时间",
                baseType = BasicType.bDateType,
                paramName = ParamsName.adjdate,
                dateType = DefaultDateType.ToDate,
                labelAlignLength = 4,
                queryType = LabelQueryType.DateSegment,
                minDate = "1989-12-31",
                maxDate = "2099-12-31",
                text = queryParams.Date
            };

            returnCondition.conditionSetType.Add(baseConditionSet);

            // canSaveDate is set to false here, the opposite of CustomQtyBalanceCondition.
            returnCondition.canSaveDate = false;
            return returnCondition;

        }
        #endregion

    }
}
