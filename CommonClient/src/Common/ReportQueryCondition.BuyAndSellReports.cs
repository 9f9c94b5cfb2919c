/*
 * Builds the condition lists that report query pages are driven from. Each public method appends
 * ConditionSet entries to the shared returnCondition.conditionSetType list and returns that same
 * returnCondition object. Most entries come from builder helpers in the rest of the partial class,
 * which are passed a list holding the All and BeginWithThis select options. A few entries are
 * built inline from queryParams values through the reused baseConditionSet field. The order of the
 * Add calls sets the order of the entries, and nothing here clears the list, so
 * StockBuyGatherCondition's fixed RemoveAt indices only hold if the list starts empty.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;
using CommonClient.Common;

namespace CommonClient.Common
{
    /// <summary>
    /// 客户端公共报表各种实现查询条件
    /// </summary>
    public partial class ReportQueryCondition
    {
        #region 客户端公共报表查询条件

        /// <summary>
        /// Appends four entries: ptype, bstype, then the begin and end date entries, whose captions
        /// are replaced with explicit start and end labels. With an empty starting list, the dates
        /// sit at indices 2 and 3.
        /// </summary>
        public Condition InQuirePriceSearch()
        {
            // One option list is created per call and handed to every builder invoked in that
            // call, so each builder offers the same two choices.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSlectOptions));

            // The caption is overwritten on the object the date builder returns, before it is
            // added, so the added entry carries the new label rather than the builder's own.
            var temp1 = beginDateConditionSet();
            temp1.caption = "开始日期";
            returnCondition.conditionSetType.Add(temp1);

            var temp2 = endDateConditionSet();
            temp2.caption = "结束日期";
            returnCondition.conditionSetType.Add(temp2);

            return returnCondition;
        }

        /// <summary>
        /// 采购汇总条件
        /// </summary>
        /// <returns></returns>
        public Condition StockBuyGatherCondition(string cMode)
        {
            // Builds eight entries in a fixed order (ptype, etype, bstype, dtype, ktype, qtype,
            // begin date, end date), then the switch below drops one of them by position.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            // The temp variable is reused for the bstype entry. Each caption is set on the freshly
            // returned object before it is added, so the two entries keep separate captions.
            var temp = etypeConditionSet(baseSlectOptions);
            temp.caption = "经 办 人";
            returnCondition.conditionSetType.Add(temp);
            temp = bstypeConditionSet(baseSlectOptions);
            temp.caption = "供 应 商";
            returnCondition.conditionSetType.Add(temp);
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // The switch removes one entry by index, assuming the list held nothing before this
            // call: 0 ptype, 1 etype, 2 bstype, 3 dtype, 4 ktype. For cMode "B", index 2 (the
            // supplier entry) is removed and 7 entries remain. Any other value, including null or
            // "H", matches no case and all 8 stay. Adding, removing or reordering an Add above
            // shifts these positions.
            switch (cMode)
            {
                case "P":
                    returnCondition.conditionSetType.RemoveAt(0);
                    break;
                case "B":
                    returnCondition.conditionSetType.RemoveAt(2);
                    break;
                case "E":
                    returnCondition.conditionSetType.RemoveAt(1);
                    break;
                case "D":
                    returnCondition.conditionSetType.RemoveAt(3);
                    break;
                case "K":
                    returnCondition.conditionSetType.RemoveAt(4);
                    break;

            }

            return returnCondition;
        }

        /// <summary>
        /// 采购询价条件
        /// </summary>
        /// <returns></returns>
        public Condition BuyAdviceCondition()
        {
            // Appends four entries in order: ptype, bstype, begin date, end date. No captions are
            // overridden, so each entry shows its builder's default label.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            ConditionSet conditionSet = bstypeConditionSet(baseSlectOptions);
            returnCondition.conditionSetType.Add(conditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 车销车存汇总条件
        /// </summary>
        /// <returns></returns>
        public Condition StockBatchNumberGatherCondition()
        {
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // The ktype entry is added first only when Service.GetInventoryAccounting() returns
            // true. Otherwise ptype becomes the first entry, so code reading this list must not
            // rely on fixed positions.
            if (Service.GetInventoryAccounting())
                returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存 货

            // The batch entry is built inline because no builder exists for it. Its text is seeded
            // from queryParams.BlockNo, baseType is none and labelAlignLength is 4. A new
            // ConditionSet is created each time so that entries already added stay separate
            // objects from the one being filled.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.BlockNo;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The two date entries always close the list, after the batch entry.
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
            return returnCondition;
        }

        /// <summary>
        /// 车销车存数量汇总查询条件
        /// </summary>
        /// <returns></returns>
        public Condition StockBatchNumberQtyGatherCondition()
        {
            // Same entries as StockBatchNumberGatherCondition, except that the ktype entry is
            // added without any check.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // Because this Add is unconditional, the order is always ktype, ptype, batch, begin
            // date, end date.
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存 货

            // A fresh ConditionSet is assigned to the shared field before filling it, for the same
            // reason as in the other batch-number methods.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.BlockNo;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
            return returnCondition;
        }

        /// <summary>
        /// 调用模板查询条件
        /// </summary>
        /// <returns></returns>
        public Condition CallTemplateCondition()
        {
            // All three entries here are plain text boxes built inline, with no builder helpers
            // and no date range.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板编号";
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.ModelNum;
            // A null ModeNum becomes an empty string. isTrimmingText is set on each of the three
            // text entries.
            baseConditionSet.text = queryParams.ModeNum == null ? "" : queryParams.ModeNum;
            baseConditionSet.isTrimmingText = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板名称";
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.ModelName;
            baseConditionSet.text = queryParams.ModeNam == null ? "" : queryParams.ModeNam;
            baseConditionSet.isTrimmingText = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "模板摘要";
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.Comment;
            // Comment is converted with ToString() only after the null check, so a null value
            // yields an empty string instead of a call on null.
            baseConditionSet.text = queryParams.Comment == null ? "" : queryParams.Comment.ToString();
            baseConditionSet.isTrimmingText = true;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // canSaveDate is false and pageCaption is set to a prompt for choosing query
            // conditions. This is one of the few methods that sets the page caption.
            returnCondition.canSaveDate = false;
            returnCondition.pageCaption = "请选择查询条件";

            return returnCondition;
        }

        /// <summary>
        /// 保质期预警
        /// </summary>
        /// <returns></returns>
        public Condition KeepQualitySelect()
        {
            // Returns ptype, an optional ktype, a batch-number entry and an expiry date range.
            // There is no begin/end date pair.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            // ktype is included only when Service.GetInventoryAccounting() is true, so the batch
            // entry sits at index 1 or 2 depending on that setting.
            if (Service.GetInventoryAccounting())
                returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.BlockNo;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The expiry entry is a date-range field bound to ParamsName.ProDate. Its dateType is
            // default(DefaultDateType), the enum's zero value.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "到期日期";
            baseConditionSet.baseType = BasicType.dateRangle;
            baseConditionSet.dateType = default(DefaultDateType);
            baseConditionSet.queryType = LabelQueryType.DateRangle;
            baseConditionSet.paramName = ParamsName.ProDate;

            // The value starts as queryParams.ProDate. When SysDef.EndDate is non-empty it
            // replaces that value and useSaveDate is turned on, so the stored end date takes
            // precedence. SysDef.EndDate must not be null, because Equals is called on it.
            baseConditionSet.text = queryParams.ProDate;
            if (!SysDef.EndDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.EndDate;
                baseConditionSet.useSaveDate = true;
            }
            returnCondition.conditionSetType.Add(baseConditionSet);

            return returnCondition;
        }
        
        /// <summary>
        /// 库存批次汇总查询条件
        /// </summary>
        /// <returns></returns>
        public Condition StockBatchNumberListCondition()
        {
            // Entries are an optional ktype, a required ptype, the batch entry and the date pair.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // ktype is added only when Service.GetInventoryAccounting() returns true, which shifts
            // every later entry by one position.
            if (Service.GetInventoryAccounting())
                returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));

            // The parameterless ptypeConditionSet overload is used here, and its required flag is
            // set to true, unlike the optional ptype entries elsewhere in this file.
            ConditionSet tempPtypeConditionSet = ptypeConditionSet();
            tempPtypeConditionSet.required = true;
            returnCondition.conditionSetType.Add(tempPtypeConditionSet);

            // The batch entry is built inline, seeded from queryParams.BlockNo, with a fresh
            // ConditionSet assigned to the shared field.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.BlockNo;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);


            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 库存批次数量汇总查询条件
        /// </summary>
        /// <returns></returns>
        public Condition StockBatchNumberQtyListCondition()
        {
            // Matches StockBatchNumberListCondition except for how ktype is handled.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // Unlike StockBatchNumberListCondition, ktype is added unconditionally, so ptype is
            // always at index 1 of the entries added here.
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));

            // ptype comes from the parameterless overload and is marked required, as in the list
            // variant.
            ConditionSet tempPtypeConditionSet = ptypeConditionSet();
            tempPtypeConditionSet.required = true;
            returnCondition.conditionSetType.Add(tempPtypeConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "批    号";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.baseType = BasicType.none;
            baseConditionSet.paramName = ParamsName.BlockNo;
            baseConditionSet.text = queryParams.BlockNo;
            returnCondition.conditionSetType.Add(baseConditionSet);


            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        //销售汇总、移动金额汇总
        public Condition SellGatherCondition(string cMode)
        {
            // The switch builds a different list for each mode, and each list leaves out one
            // dimension. "P" omits ptype and puts etype first, "B" omits bctype, "E" omits etype,
            // "D" omits dtype, "H" omits qtype and "K" omits ktype. Every mode still ends with the
            // two dates.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // Any cMode other than the six cases adds nothing, and returnCondition is returned as
            // it was. Because entries are built per case instead of removed by index afterwards,
            // as in StockBuyGatherCondition, there is no position bookkeeping to keep in step.
            switch (cMode)
            {
                case "P"://业务员
                    // The etype builder's result is re-captioned after it returns. The same
                    // pattern repeats in each case that includes etype.
                    baseConditionSet = etypeConditionSet(baseSlectOptions);
                    baseConditionSet.caption = "经 办 人";
                    returnCondition.conditionSetType.Add(baseConditionSet);//经 办 人
                    returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//客 户   
                    returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存 货 
                    returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
                    returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
                    returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
                    returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
                    break;
                case "B":
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货分类
                    baseConditionSet = etypeConditionSet(baseSlectOptions);
                    baseConditionSet.caption = "经 办 人";
                    returnCondition.conditionSetType.Add(baseConditionSet);//经 办 人
                    returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存 货   
                    returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
                    returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
                    returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
                    returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
                    break;
                case "E":
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货分类
                    returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//往来单位
                    returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
                    returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
                    returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
                    returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
                    returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
                    break;
                case "D":
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货分类
                    baseConditionSet = etypeConditionSet(baseSlectOptions);
                    baseConditionSet.caption = "经 办 人";
                    returnCondition.conditionSetType.Add(baseConditionSet);//经 办 人
                    returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//往来单位
                    returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
                    returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
                    returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
                    returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
                    break;
                case "H":
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货分类
                    returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//往来单位
                    returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
                    returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓 库
                    // In mode "H", etype follows ktype, so the position of the etype entry differs
                    // from modes "B", "D" and "K".
                    baseConditionSet = etypeConditionSet(baseSlectOptions);
                    baseConditionSet.caption = "经 办 人";
                    returnCondition.conditionSetType.Add(baseConditionSet);//经 办 人
                    returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
                    returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
                    break;
                case "K":
                    returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货分类
                    returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//往来单位
                    returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
                    // Mode "K" has no ktype entry, so qtype directly follows etype here.
                    baseConditionSet = etypeConditionSet(baseSlectOptions);
                    baseConditionSet.caption = "经 办 人";
                    returnCondition.conditionSetType.Add(baseConditionSet);//经 办 人
                    returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
                    returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
                    returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
                    break;
            }

            return returnCondition;
        }
        
        /// <summary>
        /// 销售订单跟踪条件
        /// </summary>
        /// <returns></returns>
        public Condition SaleOrderFollowCondition()
        {
            // Order: bctype, dtype, etype, ptype, begin date, end date, an order-number entry and
            // a checkbox.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//客 户
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存 货
            baseConditionSet = etypeConditionSet(baseSlectOptions);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);//经 办 人
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//部门
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期
            // BillNumber1ConditionSet receives the caption and the code "151".
            // SellPtypeDetailCondition passes the same pair.
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单编号", "151"));

            // The checkbox is built inline as a selectOne entry bound to ParamsName.Custom1.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "已完成订单";
            baseConditionSet.baseType = BasicType.selectOne;
            baseConditionSet.paramName = ParamsName.Custom1;
            baseConditionSet.queryType = LabelQueryType.SelectOne;
            // Checked only when queryParams.LMode equals 1; any other value, such as 0 or 2, shows
            // it unchecked.
            baseConditionSet.isChecked = queryParams.LMode == 1;
            returnCondition.conditionSetType.Add(baseConditionSet);//已完成订单
            // pageCaption is replaced with the generic prompt to choose query conditions.
            returnCondition.pageCaption = "请选择查询条件";

            return returnCondition;
        }
        
        /// <summary>
        /// 销售区域汇总
        /// </summary>
        /// <returns></returns>
        public Condition AreaSellGatherCondition()
        {
            // The shortest sales list: one ptype entry and the date pair.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货分类
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期

            // The page caption here names the two fields the user is expected to fill.
            returnCondition.pageCaption = "请选择存货和日期范围";
            return returnCondition;
        }

        /// <summary>
        /// 业务员毛利查询条件
        /// </summary>
        /// <returns></returns>
        public Condition EmployeeYJCondition()
        {
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // The first entry comes straight from the bctype builder, with its default caption.
            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));//往来单位

            // The btype builder's output is re-captioned and its baseType forced to Customer.
            // StockBuyDetailCondition does the same with Supplier.
            ConditionSet temp = btypeConditionSet(baseSlectOptions);
            temp.caption = "结算单位";
            temp.baseType = BasicType.Customer;
            returnCondition.conditionSetType.Add(temp);

            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存 货
            returnCondition.conditionSetType.Add(beginDateConditionSet());//开始日期
            returnCondition.conditionSetType.Add(endDateConditionSet());//截至日期

            return returnCondition;
        }

        /// <summary>
        /// 销售明细
        /// </summary>
        /// <returns></returns>
        public Condition SellDetailCondition()//销售明细
        {
            // Eight entries, with the date pair in sixth and seventh place and MtypeConditionSet
            // last.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
            // This etypeConditionSet overload takes the caption as its second argument, instead of
            // the caption being set on the result afterwards.
            returnCondition.conditionSetType.Add(etypeConditionSet(baseSlectOptions, "经 办 人"));
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓库
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSlectOptions));//市 场
            return returnCondition;
        }

        /// <summary>
        /// 销售(贸易公司)明细条件
        /// </summary>
        /// <returns></returns>
        public Condition SellPtypeDetailCondition()
        {
            // The list grows with runtime settings. The custom entries appear only under the
            // version check, and the last entry is a second customer-type field bound to a
            // different parameter.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
            returnCondition.conditionSetType.Add(etypeConditionSet(baseSlectOptions, "经 办 人"));
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓库

            // 版本 v50.3680 及以上加入自定义项条件
            if (ClientCommonLibrary.Common.VersionSystem.PubVersion2 >= 3680)
            {
                // custom1 and custom2 are given the option list; custom3 and custom4 use
                // parameterless builders.
                returnCondition.conditionSetType.Add(custom1ConditionSet(baseSlectOptions));
                returnCondition.conditionSetType.Add(custom2ConditionSet(baseSlectOptions));
                // custom3 and custom4 are added only when both the version check above passes and
                // Service.SysUseCustom3or4() is true. Below 3680, none of the four custom entries
                // appear.
                if (Service.SysUseCustom3or4())
                {
                    returnCondition.conditionSetType.Add(custom3ConditionSet());//自定义项三
                    returnCondition.conditionSetType.Add(custom4ConditionSet());//自定义项四
                }
            }

            // The parameterless userdefined builders are used here, keeping their own captions.
            // StockBuyDetailCondition uses the option-taking overloads and sets captions itself.
            returnCondition.conditionSetType.Add(userdefined1ConditionSet());
            returnCondition.conditionSetType.Add(userdefined2ConditionSet());
            returnCondition.conditionSetType.Add(userdefined3ConditionSet());

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单编号", "151"));//iID = 151 销售订单
            returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSlectOptions));//市 场

            // A second bctype entry is reused as the settlement field. It is re-bound to
            // ParamsName.CType2 and set to baseType Customer, so the two bctype entries feed
            // different parameters.
            ConditionSet contionSet1 = bctypeConditionSet(baseSlectOptions);
            contionSet1.caption = "结算单位";
            contionSet1.paramName = ParamsName.CType2;
            // typeid falls back to "00000" only when CTypeId2 equals string.Empty. A null CTypeId2
            // is not equal to string.Empty, so it passes through as null.
            contionSet1.typeid = queryParams.CTypeId2 == string.Empty ? "00000" : queryParams.CTypeId2;//默认值
            contionSet1.baseType = BasicType.Customer;

            returnCondition.conditionSetType.Add(contionSet1);//结算单位

            return returnCondition;
        }

        /// <summary>
        /// 采购明细
        /// </summary>
        /// <returns></returns>
        public Condition StockBuyDetailCondition()//采购明细
        {
            // Purchase-side counterpart of SellPtypeDetailCondition: bstype replaces the first
            // bctype entry, and the settlement field is a Supplier-typed btype entry.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
            // etype is re-captioned on the returned object here, while SellPtypeDetailCondition
            // passes the caption as an argument.
            ConditionSet tempETypeConditionSet = etypeConditionSet(baseSlectOptions);
            tempETypeConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(tempETypeConditionSet);

            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓库

            // 版本 v50.3680 及以上加入自定义项条件
            if (ClientCommonLibrary.Common.VersionSystem.PubVersion2 >= 3680)
            {
                returnCondition.conditionSetType.Add(custom1ConditionSet(baseSlectOptions));
                returnCondition.conditionSetType.Add(custom2ConditionSet(baseSlectOptions));
                // The same two-level gate as the sales variant: version 3680 or higher, and
                // Service.SysUseCustom3or4() true for entries three and four.
                if (Service.SysUseCustom3or4())
                {
                    returnCondition.conditionSetType.Add(custom3ConditionSet());//自定义项三
                    returnCondition.conditionSetType.Add(custom4ConditionSet());//自定义项四
                }
            }

            // The option-taking userdefined overloads are used, and each result is given an
            // explicit caption before being added.
            ConditionSet tempUserdefined1ConditionSet = userdefined1ConditionSet(baseSlectOptions);
            tempUserdefined1ConditionSet.caption = "自定义1";
            returnCondition.conditionSetType.Add(tempUserdefined1ConditionSet);
            ConditionSet tempUserdefined2ConditionSet = userdefined2ConditionSet(baseSlectOptions);
            tempUserdefined2ConditionSet.caption = "自定义2";
            returnCondition.conditionSetType.Add(tempUserdefined2ConditionSet);
            ConditionSet tempUserdefined3ConditionSet = userdefined3ConditionSet(baseSlectOptions);
            tempUserdefined3ConditionSet.caption = "自定义3";
            returnCondition.conditionSetType.Add(tempUserdefined3ConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The bill-number entry here passes code "150", where the sales detail methods pass
            // "151".
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("采购订单编号", "150"));
            returnCondition.conditionSetType.Add(qtypeConditionSet(baseSlectOptions));//自定义项分类
            returnCondition.conditionSetType.Add(MtypeConditionSet(baseSlectOptions));//市 场
            // The btype builder's result becomes the settlement field, with baseType forced to
            // Supplier. It is the last entry added.
            ConditionSet tempBConditionSet = btypeConditionSet(baseSlectOptions);
            tempBConditionSet.caption = "结算单位";
            tempBConditionSet.baseType = BasicType.Supplier;
            returnCondition.conditionSetType.Add(tempBConditionSet);//结算单位
            return returnCondition;
        }

        /// <summary>
        /// 采购年月日
        /// </summary>
        /// <returns></returns>
        public Condition BuyYearMonthDayCondition()
        {
            // Five filter entries and no date pair. The year/month/day breakdown gets its period
            // from elsewhere, so saving dates is turned off below.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };
            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓库
            ConditionSet tempETypeConditionSet = etypeConditionSet(baseSlectOptions);
            tempETypeConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(tempETypeConditionSet);

            // canSaveDate is false, matching the absence of date entries in this list.
            returnCondition.canSaveDate = false;

            return returnCondition;
        }

        /// <summary>
        /// 销售年月日
        /// </summary>
        /// <returns></returns>
        public Condition SellYearMonthDayCondition()
        {
            // Mirrors BuyYearMonthDayCondition with bctype instead of bstype, and etype is
            // captioned through the overload argument.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };
            returnCondition.conditionSetType.Add(bctypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(dtypeConditionSet(baseSlectOptions));//存货编号
            returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));//仓库
            returnCondition.conditionSetType.Add(etypeConditionSet(baseSlectOptions, "经 办 人"));
            returnCondition.canSaveDate = false;

            return returnCondition;
        }

        /// <summary>
        /// 材料核算汇总
        /// </summary>
        /// <returns></returns>
        public Condition EstimatePriceGatherCondition()
        {
            // Only the begin and end date entries are added, with the builders' default date
            // types.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 往来账联查记录单查询条件
        /// </summary>
        /// <param name="cmode"></param>
        /// <returns></returns>
        public Condition ARAPComeAndGoDetailCondition(string cmode)
        {
            // Two dates, then a checkbox whose caption depends on cmode.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            baseConditionSet = new ConditionSet();
            // Only cmode "S" selects the first caption; any other value, null included, gets the
            // second.
            if (cmode == "S")
                baseConditionSet.caption = "包含现付";
            else
                baseConditionSet.caption = "包含现收";
            baseConditionSet.queryType = LabelQueryType.SelectOne;
            baseConditionSet.baseType = BasicType.selectOne;
            baseConditionSet.paramName = ParamsName.JHs;
            // Checked when queryParams.Custom2 equals 1. The checkbox is bound to ParamsName.JHs.
            baseConditionSet.isChecked = queryParams.Custom2 == 1;
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }

        /// <summary>
        /// 库存汇总查询条件
        /// </summary>
        /// <returns></returns>
        public Condition StocksGatherCondition()
        {
            // Returns an optional ktype entry followed by the date pair.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            // ktype appears only when Service.GetInventoryAccounting() is true; otherwise the list
            // holds just the two dates.
            if (Service.GetInventoryAccounting())
                returnCondition.conditionSetType.Add(ktypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 材料核算本期统计查询条件
        /// </summary>
        /// <returns></returns>
        public Condition PBEstimatePriceGatherCondition()
        {
            // The builders' date entries are kept, but their dateType is overridden to the start
            // and end of the current month, so the default range is this month whatever the
            // builders' own defaults are.
            ConditionSet temp = beginDateConditionSet();
            temp.dateType = DefaultDateType.BeginingOfThisMonth;
            returnCondition.conditionSetType.Add(temp);
            temp = endDateConditionSet();
            temp.dateType = DefaultDateType.EndOfThisMonth;
            returnCondition.conditionSetType.Add(temp);
            return returnCondition;
        }

        /// <summary>
        /// 材料核算汇总 明细
        /// </summary>
        /// <param name="cmode"></param>
        /// <returns></returns>
        public Condition EstimatePriceGatherDetailCondition(string cmode)
        {
            // Any cmode other than "" adds the two filters. That includes null, since null != ""
            // is true. An empty cmode yields only the date pair.
            if (cmode != "")
            {
                // This is the only method here whose option list holds just All, so these two
                // entries do not offer BeginWithThis.
                List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All };
                returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));//存货
                returnCondition.conditionSetType.Add(bstypeConditionSet(baseSlectOptions));//供应商
            }
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        } 

        /// <summary>
        /// 采购委托明细
        /// </summary>
        /// <returns></returns>
        public Condition BuyCostDetailCondition()
        {
            // Four entries: bstype, ptype, begin date, end date, all with default captions.
            List<BaseSelectOption> baseSlectOptions = new List<BaseSelectOption>() { BaseSelectOption.All, BaseSelectOption.BeginWithThis };

            returnCondition.conditionSetType.Add(bstypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(ptypeConditionSet(baseSlectOptions));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            return returnCondition;
        }

        #endregion 客户端公共报表查询条件
    }
}
