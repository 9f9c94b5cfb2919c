/*
 * Builds the query-condition panels for many bill, invoice, stock, message and production reports.
 * Each public method creates a list of ConditionSet entries, one per filter control. It adds them
 * to the shared returnCondition field and returns that same field. Current values are read back
 * from the shared queryParams field so that each control opens on its last setting. The fixed
 * entries are written out inline, while recurring ones (units, staff, warehouses, date bounds,
 * bill numbers) come from the small *ConditionSet helper builders. Because every method writes
 * into the same returnCondition and baseConditionSet fields, a caller should take one method's
 * result before calling another on the same instance.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {

        /// <summary>
        /// 盘点统计
        /// </summary>
        public Condition CheckStockListImportPtypeOtherCondition()
        {
            // Custom plus None is the option list handed to the warehouse picker below; the other
            // report methods build the same kind of list, with or without None.
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom,
                BaseSelectOption.None
            };

            // When KTypeId2 is exactly an empty string, the picker is seeded with the literal
            // "00000". Any other value, including null, is passed through unchanged, because null
            // does not compare equal to string.Empty.
            baseConditionSet = new ConditionSet
            {
                baseType = BasicType.KType,
                paramName = ParamsName.KTypeId2,
                labelAlignLength = 4,
                typeid = queryParams.KTypeId2 == string.Empty ? "00000" : queryParams.KTypeId2,
                selectOptions = selectOption,
                caption = "盘点仓库",
            };
            // baseConditionSet is reused as a scratch slot: once an entry has been added, the
            // field is overwritten with a fresh ConditionSet for the next control. Every later
            // step therefore depends on creating a new object first.
            returnCondition.conditionSetType.Add(baseConditionSet);


            // Count-date control: a single date seeded from queryParams.Date, defaulting to the
            // current month and held between fixed minimum and maximum bounds.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "盘点时间";
            baseConditionSet.baseType = BasicType.DateText;
            baseConditionSet.paramName = ParamsName.Date;
            baseConditionSet.dateType = DefaultDateType.CurrentMonth;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.queryType = LabelQueryType.FirstQuery;
            baseConditionSet.minDate = "1989-12-31";
            baseConditionSet.maxDate = "2099-12-31";
            baseConditionSet.text = queryParams.Date;
            returnCondition.conditionSetType.Add(baseConditionSet);


            // Checkbox restricting the count to goods in stock, stored in Custom2.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "仅引入在库存货";
            baseConditionSet.baseType = BasicType.CheckBox;
            baseConditionSet.paramName = ParamsName.Custom2;
            // The box starts checked only when Custom2 is exactly 1; 0 or any other value leaves
            // it unchecked.
            baseConditionSet.isChecked = (queryParams.Custom2 == 1);
            baseConditionSet.queryType = LabelQueryType.HightestQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);



            // canSaveDate is turned off for this report, as it is in the two department-only
            // panels further down.
            returnCondition.canSaveDate = false;

            return returnCondition;
        }



        /// <summary>
        /// 单据明细
        /// </summary>
        public Condition BillCircsQueryCondition(string qMode)
        {
            // Each mode branch below uses this shared list, and so do the employee and Mtype
            // entries.
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            // qMode is compared with case-sensitive string equality, so "s" matches none of the
            // branches. A value other than "S", "Q" or "A" gets only the employee entry, the two
            // date bounds and the Mtype entry.
            if (qMode == "S")
            {
                baseConditionSet = new ConditionSet
                {
                    caption = "单据类型",
                    baseType = BasicType.DropDown,
                    paramName = ParamsName.LMode
                };
                baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
                baseConditionSet.dropListData.Add(new DropDataList("1", "采购单"));
                baseConditionSet.dropListData.Add(new DropDataList("2", "采购退货单"));
                baseConditionSet.dropListData.Add(new DropDataList("3", "销售单"));
                baseConditionSet.dropListData.Add(new DropDataList("4", "销售退货单"));
                baseConditionSet.dropListData.Add(new DropDataList("5", "应付费用单"));
                baseConditionSet.dropListData.Add(new DropDataList("6", "委托结算单"));
                
                // LMode is turned into its string form to select the matching drop-down value; for
                // example, an LMode of 3 preselects the entry with key "3".
                baseConditionSet.typeid = queryParams.LMode.ToString();
                baseConditionSet.queryType = LabelQueryType.HightestQuery;
                returnCondition.conditionSetType.Add(baseConditionSet);
            }


            // A second "S" check runs after the bill-type drop-down, so in S mode the drop-down
            // comes before the unit picker. The three mode checks are separate if statements, but
            // only one of them can match a given qMode.
            if (qMode == "S")
            {
                // In S mode the unit picker comes from btypeConditionSet, in Q mode from
                // bstypeConditionSet and in A mode from bctypeConditionSet. Each mode therefore
                // shows exactly one unit filter.
                returnCondition.conditionSetType.Add(btypeConditionSet(selectOption));
            }

            if (qMode == "Q")
            {
                returnCondition.conditionSetType.Add(bstypeConditionSet(selectOption));
            }

            if (qMode == "A")
            {
                returnCondition.conditionSetType.Add(bctypeConditionSet(selectOption));
            }
            // The employee entry comes from the shared helper, and its caption is replaced after
            // creation so that this report shows its own label.
            baseConditionSet = etypeConditionSet(selectOption);
            baseConditionSet.caption = "经 办 人";
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The begin and end date entries are added as a pair, in that order, here and in most
            // of the methods below.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Each mode passes its own comma-separated list to BillNumberConditionSet. The S list
            // is the Q list "6,34,37" merged with the A list "11,26,45", so S covers both of the
            // other modes.
            if (qMode == "S")
            {
                returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "6,11,26,34,37,45"));
            }

            if (qMode == "Q")
            {
                returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "6,34,37"));
            }

            if (qMode == "A")
            {
                returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "11,26,45"));
            }

            // The Mtype entry is added last in every mode, so it is the final control regardless
            // of qMode.
            returnCondition.conditionSetType.Add(MtypeConditionSet(selectOption));

            return returnCondition;
        }




        /// <summary>
        /// 单据分录表
        /// </summary>
        public Condition BillDetailQueryCondition()
        {
            var selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None
            };

            // The voucher-type picker comes first, then the bill-number text box, then the unit
            // picker.
            returnCondition.conditionSetType.Add(vchtypeConditionSet(selectOption));

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据编号";
            baseConditionSet.baseType = BasicType.DropDownText;
            baseConditionSet.paramName = ParamsName.VchNumber;
            // The text box is filled from queryParams.BillNumber, even though the entry itself is
            // bound to ParamsName.VchNumber.
            baseConditionSet.text = queryParams.BillNumber;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(btypeConditionSet(selectOption));

            return returnCondition;
        }


        /// <summary>
        /// 开单统计
        /// </summary>
        public Condition BillQueryCondition()
        {
            var selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None
            };

            // Bill-type drop-down with three entries: key "0" for all, "1" for sales invoicing and
            // "2" for purchase invoicing. The current choice is restored from LMode.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "单据类型";
            baseConditionSet.baseType = BasicType.DropDown;
            baseConditionSet.paramName = ParamsName.LMode;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "销售开票"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "采购开票"));
            baseConditionSet.typeid = queryParams.LMode.ToString();
            baseConditionSet.queryType = LabelQueryType.HightestQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The invoicing-method drop-down is stored in Custom1. Key "0" means all, "1" means by
            // bill and "2" means by stock item.
            var b = new ConditionSet
            {
                caption = "开票方式",
                baseType = BasicType.DropDown,
                paramName = ParamsName.Custom1
            };
            b.dropListData.Add(new DropDataList("0", "全部"));
            b.dropListData.Add(new DropDataList("1", "按单据"));
            b.dropListData.Add(new DropDataList("2", "按存货")); 
            // Custom1 is converted to a string to match a drop-down key, so a stored 2 preselects
            // the by-stock-item entry.
            b.typeid = queryParams.Custom1.ToString();
            b.queryType = LabelQueryType.HightestQuery;
            returnCondition.conditionSetType.Add(b);


            returnCondition.conditionSetType.Add(btypeConditionSet(selectOption));

            // The shared employee entry has its caption set to the invoicing person for this
            // report.
            var c = etypeConditionSet(selectOption);
            c.caption = "开 票 人";
            returnCondition.conditionSetType.Add(c);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // BillNumberConditionSet gets its own list here, "81,82", which is separate from the
            // lists used by the bill-circs modes.
            returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "81,82"));


            // The invoice-number text box is stored under ParamsName.Comment and prefilled from
            // queryParams.Comment.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "发 票 号";
            baseConditionSet.baseType = BasicType.DropDownText;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The summary text box is prefilled from queryParams.Summary and is marked with
            // HightestQuery.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "摘    要";
            baseConditionSet.baseType = BasicType.DropDownText;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            baseConditionSet.queryType = LabelQueryType.HightestQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(MtypeConditionSet(selectOption));
            return returnCondition;
        }




        /// <summary>
        /// 消息查询
        /// </summary>
        public Condition MsgQureyCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom
            };

            // In the message query the date range comes before the message filters.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Message-type drop-down stored in UserDefined01. Its keys are 0, 1, 2, 3 and 5, with
            // no key 4, so a stored value of 4 has no matching entry to preselect.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "消息类型";
            baseConditionSet.baseType = BasicType.DropDown;
            baseConditionSet.paramName = ParamsName.UserDefined01;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "普通消息"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "审核消息"));
            baseConditionSet.dropListData.Add(new DropDataList("3", "预警消息"));
            baseConditionSet.dropListData.Add(new DropDataList("5", "任务消息"));
            baseConditionSet.typeid = queryParams.UserDefined01.ToString();
            baseConditionSet.queryType = LabelQueryType.FirstQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The direction (receiver or sender) and the read status are two separate three-way
            // drop-downs, stored in UserDefined02 and UserDefined03; in each, key "0" stands for
            // all.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "消息方向";
            baseConditionSet.baseType = BasicType.DropDown;
            baseConditionSet.paramName = ParamsName.UserDefined02;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "接收人"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "发送人"));
            baseConditionSet.typeid = queryParams.UserDefined02.ToString();
            baseConditionSet.queryType = LabelQueryType.FirstQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "消息状态";
            baseConditionSet.baseType = BasicType.DropDown;
            baseConditionSet.paramName = ParamsName.UserDefined03;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已读"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未读"));
            baseConditionSet.typeid = queryParams.UserDefined03.ToString();
            baseConditionSet.queryType = LabelQueryType.FirstQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The operator picker is built by optypeConditionSet. Its parameter is then redirected
            // to ETypeId and seeded from queryParams.ETypeId, so the chosen operator is stored
            // under the employee id parameter.
            var b = optypeConditionSet();
            b.paramName = ParamsName.ETypeId;
            b.typeid = queryParams.ETypeId;
            b.caption = "操 作 员";
            returnCondition.conditionSetType.Add(b);

            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "消息内容";
            baseConditionSet.baseType = BasicType.DropDownText;
            baseConditionSet.paramName = ParamsName.Summary;
            // ToString is called on queryParams.Summary, so Summary must not be null when this
            // method runs.
            baseConditionSet.text = queryParams.Summary.ToString();
            baseConditionSet.queryType = LabelQueryType.FirstQuery;
            returnCondition.conditionSetType.Add(baseConditionSet);

            // The view-all-operators checkbox is added only when Service.GetLimit(2053) returns
            // true; without it, the panel ends at the message-content box.
            if (Service.GetLimit(2053))
            {
                var c = new ConditionSet();
                c.caption = "查看所有操作员的消息";
                c.baseType = BasicType.CheckBox;
                c.paramName = ParamsName.Custom2;
                // As with the stock-count checkbox, the box starts checked only when Custom2
                // equals 1.
                c.isChecked = (queryParams.Custom2 == 1);
                c.queryType = LabelQueryType.HightestQuery;
                returnCondition.conditionSetType.Add(c);
            }

            return returnCondition;
        }





        /// <summary>
        /// 在线用户
        /// </summary>
        public Condition OnlineQueryCondition()
        {
            var selectOption = new List<BaseSelectOption> { BaseSelectOption.Custom, BaseSelectOption.None };

            // The online-users panel has a single department picker, labelled as the owning
            // department and marked FirstQuery.
            var b = dtypeConditionSet(selectOption);
            b.queryType = LabelQueryType.FirstQuery;
            b.caption = "归属部门";
            returnCondition.conditionSetType.Add(b);
            returnCondition.canSaveDate = false;
            return returnCondition;
        }




        /// <summary>
        /// 以往收货单位收发情况
        /// </summary>
        public Condition EverUsedReceiverCondition()
        {
            var selectOption = new List<BaseSelectOption> { BaseSelectOption.Custom, BaseSelectOption.None };

            // This panel is built the same way as the online-users panel: one department picker,
            // with date saving turned off.
            var b = dtypeConditionSet(selectOption);
            b.queryType = LabelQueryType.FirstQuery;
            b.caption = "归属部门";
            returnCondition.conditionSetType.Add(b);
            returnCondition.canSaveDate = false;
            return returnCondition;
        }


        /// <summary>
        /// 畅销商品
        /// </summary>
        public Condition WellSaleCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            // The best-sellers panel offers a warehouse filter followed by the date range.
            returnCondition.conditionSetType.Add(ktypeConditionSet(selectOption));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }



        /// <summary>
        /// 调拨明细
        /// </summary>
        public Condition AllocationDetailCondition()
        {
            var selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None
            };

            // The allocation-detail panel has a stock-item picker, then two warehouse pickers,
            // then the dates.
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectOption));


            // Both warehouse entries come from the same ktypeConditionSet helper. Each then has
            // its paramName and typeid overwritten, so the outgoing warehouse is bound to KTypeId
            // and the incoming one to KTypeId2, and the two pickers keep separate values.
            var b = ktypeConditionSet(selectOption);
            b.caption = "出库仓库";
            b.paramName = ParamsName.KTypeId;
            b.typeid = queryParams.KTypeId;
            returnCondition.conditionSetType.Add(b);

            // If this override were dropped, the second picker would keep whatever parameter the
            // helper assigns and could end up bound to the same parameter as the first.
            var c = ktypeConditionSet(selectOption);
            c.caption = "入库仓库";
            c.paramName = ParamsName.KTypeId2;
            c.typeid = queryParams.KTypeId2;
            returnCondition.conditionSetType.Add(c);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }


        /// <summary>
        /// 销售明细账
        /// </summary>
        public Condition SellBillCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            // The sales detail ledger filters only by the unit from bctypeConditionSet and the
            // date range.
            returnCondition.conditionSetType.Add(bctypeConditionSet(selectOption));

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }



        /// <summary>
        /// 销售发票明细账
        /// </summary>
        public Condition InvoiceSaleDetaillCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };


            // The sales invoice panel uses the bctypeConditionSet unit, relabelled as the
            // settlement unit. Its bill-number list "11,26,45" is the same one used by the A mode
            // of BillCircsQueryCondition.
            var b = bctypeConditionSet(selectOption);
            b.caption = "结算单位";
            returnCondition.conditionSetType.Add(b);
            // This overload of etypeConditionSet takes the caption directly, so no assignment is
            // needed afterwards.
            returnCondition.conditionSetType.Add(etypeConditionSet(selectOption, "经 办 人"));
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "11,26,45"));
            return returnCondition;
        }


        /// <summary>
        /// 采购发票明细账
        /// </summary>
        public Condition InvoiceBuyDetaillCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };


            // The purchase invoice panel mirrors the sales one but uses bstypeConditionSet. Its
            // list "6,34,37" is the same one used by the Q mode of BillCircsQueryCondition.
            var b = bstypeConditionSet(selectOption);
            b.caption = "结算单位";
            returnCondition.conditionSetType.Add(b);
            returnCondition.conditionSetType.Add(etypeConditionSet(selectOption, "经 办 人"));
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            returnCondition.conditionSetType.Add(BillNumberConditionSet("单据编号", "6,34,37"));
            return returnCondition;
        }


        /// <summary>
        /// 发票统计表
        /// </summary>
        public Condition InVoiceStatCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            // The invoice statistics panel reuses the baseConditionSet field to hold the
            // relabelled unit entry before adding it.
            baseConditionSet = bctypeConditionSet(selectOption);
            baseConditionSet.caption = "结算单位";
            returnCondition.conditionSetType.Add(baseConditionSet);
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }



        /// <summary>
        /// 其他出入库单
        /// </summary>
        public Condition OtherStockCondition(string cMode)
        {
            // Two option lists are built: the unit, warehouse, department and employee pickers get
            // Custom only, while the Mtype entry gets Custom plus None.
            List<BaseSelectOption> selectOption = new List<BaseSelectOption> { BaseSelectOption.Custom };
            List<BaseSelectOption> selectOption1 = new List<BaseSelectOption> { BaseSelectOption.Custom, BaseSelectOption.None };


            // cMode "I" passes 140 to OTypeConditionSet and "O" passes 141. Any other cMode adds
            // no business-type entry, and the panel starts at the unit picker.
            if (cMode == "I")
            {
                var c = OTypeConditionSet(140, "业务类型");
                returnCondition.conditionSetType.Add(c);
            }
            else if (cMode == "O")
            {
                var c = OTypeConditionSet(141, "业务类型");
                returnCondition.conditionSetType.Add(c);
            }


            returnCondition.conditionSetType.Add(btypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(ktypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectOption));
            // The employee entry is relabelled after creation, just as in the bill-circs and
            // invoicing panels.
            var e = etypeConditionSet(selectOption);
            e.caption = "经 办 人";
            returnCondition.conditionSetType.Add(e);



            // Mtype is the only entry in this method that receives selectOption1, the list that
            // includes None.
            returnCondition.conditionSetType.Add(MtypeConditionSet(selectOption1));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }



        /// <summary>
        /// 其他出入库明细查询
        /// </summary>
        public Condition OtherIOStockCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };


            // The other in/out stock detail panel runs unit, department, Mtype, employee,
            // warehouse, then the dates, and ends with three user-defined entries.
            returnCondition.conditionSetType.Add(btypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(dtypeConditionSet(selectOption));

            returnCondition.conditionSetType.Add(MtypeConditionSet(selectOption));


            var b = etypeConditionSet(selectOption);
            b.caption = "经 办 人";
            returnCondition.conditionSetType.Add(b);
            returnCondition.conditionSetType.Add(ktypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The three userdefined entries are built by their own helpers with no arguments and
            // are appended last, after the date range.
            returnCondition.conditionSetType.Add(userdefined1ConditionSet());
            returnCondition.conditionSetType.Add(userdefined2ConditionSet());
            returnCondition.conditionSetType.Add(userdefined3ConditionSet());
            return returnCondition;
        }


        /// <summary>
        /// 应收、应付、费用汇总表
        /// </summary>
        public Condition BTypeGatherCenterCondition()
        {
            // The receivables, payables and expense summary takes only a date range.
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }


        /// <summary>
        /// 生产任务统计表
        /// </summary>
        public Condition ManufacturePlanGatherCondition()
        {
            // The production-task summary's wbtype picker gets Custom only.
            List<BaseSelectOption> selectOption = new List<BaseSelectOption> { BaseSelectOption.Custom };
            returnCondition.conditionSetType.Add(wbtypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 生产任务明细表
        /// </summary>
        public Condition ManufacturePlanDetailCondition()
        {
            // For the production-task detail, the wbtype picker gets the Custom-only list while
            // the stock-item picker gets the list that also includes None.
            List<BaseSelectOption> selectOption1 = new List<BaseSelectOption> { BaseSelectOption.Custom, BaseSelectOption.None };
            List<BaseSelectOption> selectOption2 = new List<BaseSelectOption> { BaseSelectOption.Custom };
            returnCondition.conditionSetType.Add(wbtypeConditionSet(selectOption2));
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectOption1));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }



        /// <summary>
        /// 生产工单联查表
        /// </summary>
        public Condition SCArrageMentCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            // The work-order panel filters by wtypeConditionSet and the date range.
            returnCondition.conditionSetType.Add(wtypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 工序材料分析表
        /// </summary>
        public Condition MaterialCostDiffCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            // The material analysis panel and the material summary panel below both start with a
            // stock-item picker and the date range.
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            return returnCondition;
        }

        /// <summary>
        /// 工序材料统计表
        /// </summary>
        public Condition MaterialCostGatherCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            returnCondition.conditionSetType.Add(ptypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());
            // The checkbox limiting material loss to completed quantity is set to checked on every
            // build rather than read back from queryParams. It is stored in SelectIndex6.
            baseConditionSet = new ConditionSet
            {
                baseType = BasicType.CheckBox,
                caption = "只包括完工数量材料损耗",
                paramName = ParamsName.SelectIndex6,
                isChecked = true,
                queryType = LabelQueryType.HightestQuery
            };
            returnCondition.conditionSetType.Add(baseConditionSet);
            return returnCondition;
        }

        /// <summary>
        /// 完工入库差异报表
        /// </summary>
        public Condition CompelteDetailCondition()
        {
            List<BaseSelectOption> selectOption = new List<BaseSelectOption>
            {
                BaseSelectOption.Custom, 
                BaseSelectOption.None           // 增加了自定义选项
            };

            returnCondition.conditionSetType.Add(wtypeConditionSet(selectOption));
            returnCondition.conditionSetType.Add(ptypeConditionSet(selectOption));

            // The audit-status drop-down has no queryType set, so it keeps whatever default
            // ConditionSet gives it.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.DropDown;
            baseConditionSet.caption = "审核状态";
            // Its keys run from -1 to 1: -1 means all, 0 audited and 1 unaudited. SelectIndex3 is
            // converted to a string to preselect one of them, so a stored 0 shows the audited
            // entry.
            baseConditionSet.dropListData.Add(new DropDataList("-1", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("0", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "未审核"));
            baseConditionSet.paramName = ParamsName.SelectIndex3;
            baseConditionSet.typeid = queryParams.SelectIndex3.ToString();
            returnCondition.conditionSetType.Add(baseConditionSet);

            returnCondition.conditionSetType.Add(beginDateConditionSet());
            returnCondition.conditionSetType.Add(endDateConditionSet());

            // Two distinct bill-number builders are used, each with its own caption and a single
            // list entry ("171" and "151"), and they are added in this order.
            returnCondition.conditionSetType.Add(BillNumber2ConditionSet("生产任务单编号", "171"));
            returnCondition.conditionSetType.Add(BillNumber1ConditionSet("销售订单编号", "151"));

            return returnCondition;
        }

    }
}
