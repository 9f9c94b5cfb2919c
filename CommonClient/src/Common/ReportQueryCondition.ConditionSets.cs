/*
 * Builds the filter fields for a report query screen, each one a ConditionSet seeded from the
 * current queryParams and, for date fields, from saved dates in SysDef. Every builder creates a
 * new ConditionSet, assigns it to the shared baseConditionSet field, sets its caption, basic type,
 * parameter name, label width and starting value, and returns it. As a result the field only
 * points at the set built most recently. Overloads that take selectOptions also store that list on
 * the set. QryDlyCondition calls many builders in a fixed order, adds their results to
 * returnCondition, and passes most of them through HideAll. Only the date range, project and audit
 * status fields keep their own query type.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;

namespace CommonClient.Common
{
    public partial class ReportQueryCondition
    {
        /// <summary>
        /// 配件二次客户（不可见）
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet custom3ConditionSet(List<BaseSelectOption> selectOptions)
        {
            // Like every builder here, this replaces baseConditionSet with a new instance. A set
            // returned by an earlier call is left unchanged but can no longer be reached through
            // the field. The basic type and caption come from AuxProp while the parameter is
            // Custom3TypeId. Both typeid and text start as queryParams.Custom3TypeId, and no
            // fallback is applied when it is empty.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.AuxProp;
            baseConditionSet.paramName = ParamsName.Custom3TypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.Custom3TypeId;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.AuxProp);
            baseConditionSet.text = this.queryParams.Custom3TypeId;
            return baseConditionSet;
        }

        /// <summary>
        /// 经办人
        /// </summary>
        /// <returns></returns>
        public ConditionSet custom4ConditionSet()
        {
            // Sets the same fields as the selectOptions overload below, except that it stores no
            // options list and leaves allowEmpty at the ConditionSet default.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Custom4;
            baseConditionSet.paramName = ParamsName.Custom4TypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.Custom4TypeId;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.Custom4);
            baseConditionSet.text = this.queryParams.Custom4TypeId;
            return baseConditionSet;
        }

        /// <summary>
        /// 经办人
        /// </summary>
        /// <param name="selectOptions"></param>
        /// <returns></returns>
        public ConditionSet custom4ConditionSet(List<BaseSelectOption> selectOptions)
        {
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Custom4;
            baseConditionSet.paramName = ParamsName.Custom4TypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.Custom4TypeId;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.Custom4);
            // Of the two Custom4 builders, only this one lets the field stay empty.
            baseConditionSet.allowEmpty = true;
            baseConditionSet.text = this.queryParams.Custom4TypeId;
            return baseConditionSet;
        }

        /// <summary>
        /// 收付款类型条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet userdefined1ConditionSet()
        {
            // Payment type filter bound to UserDefined01. Both typeid and text hold the current
            // parameter value, and the Barcode query type set below keeps the field out of view.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.SFType;
            baseConditionSet.paramName = ParamsName.UserDefined01;
            baseConditionSet.typeid = queryParams.UserDefined01;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.SFType);
            baseConditionSet.text = this.queryParams.UserDefined01;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 收付款类型条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet userdefined1ConditionSet(List<BaseSelectOption> selectOptions)
        {
            // Matches the parameterless payment type builder except that it stores selectOptions.
            // A change to one of the two usually needs to be mirrored in the other.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.SFType;
            baseConditionSet.paramName = ParamsName.UserDefined01;
            baseConditionSet.typeid = queryParams.UserDefined01;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.SFType);
            baseConditionSet.text = this.queryParams.UserDefined01;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 银行类型条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet userdefined2ConditionSet()
        {
            // Bank type filter bound to UserDefined02, built the same way as the payment type
            // filter.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.BankType;
            baseConditionSet.paramName = ParamsName.UserDefined02;
            baseConditionSet.typeid = queryParams.UserDefined02;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.BankType);
            baseConditionSet.text = this.queryParams.UserDefined02;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 银行类型条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet userdefined2ConditionSet(List<BaseSelectOption> selectOptions)
        {
            // Differs from the parameterless bank type builder only in storing selectOptions.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.BankType;
            baseConditionSet.paramName = ParamsName.UserDefined02;
            baseConditionSet.typeid = queryParams.UserDefined02;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.BankType);
            baseConditionSet.text = this.queryParams.UserDefined02;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 用户自定义：其他收支类型条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet userdefined3ConditionSet()
        {
            // Filter for other income and expense types, bound to UserDefined03, following the
            // same pattern as the two user-defined filters above.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.InOutType;
            baseConditionSet.paramName = ParamsName.UserDefined03;
            baseConditionSet.typeid = queryParams.UserDefined03;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.InOutType);
            baseConditionSet.text = this.queryParams.UserDefined03;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 用户自定义：其他收支类型条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet userdefined3ConditionSet(List<BaseSelectOption> selectOptions)
        {
            // Adds selectOptions to the parameterless version; every other field matches it.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.InOutType;
            baseConditionSet.paramName = ParamsName.UserDefined03;
            baseConditionSet.typeid = queryParams.UserDefined03;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.caption = SysDef.GetSModeCaption(BasicType.InOutType);
            baseConditionSet.text = this.queryParams.UserDefined03;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 开始时间条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet beginDateConditionSet()
        {
            // The begin date defaults to the start of the month through BeginMonth. The overload
            // below lets the caller choose a different default.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "开始日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.BeginDate;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.dateType = DefaultDateType.BeginMonth;
            baseConditionSet.queryType = LabelQueryType.BeginTimeL; //双向可见性（与结束时间匹配）左侧

            // A fixed lower bound on selectable dates, repeated in every date builder in this
            // file.
            baseConditionSet.minDate = "1989-12-30";

            // A saved begin date in SysDef takes precedence over the query parameter and sets
            // useSaveDate. For example, if SysDef.BeginDate holds a value, text becomes that value
            // and useSaveDate is true. If it is empty, useSaveDate keeps its default and
            // queryParams.BeginDate is shown instead.
            if (!SysDef.BeginDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.BeginDate;
                baseConditionSet.useSaveDate = true;
            }
            else
            {
                // Reached only when SysDef has no saved begin date.
                baseConditionSet.text = this.queryParams.BeginDate;
            }
            return baseConditionSet;
        }

        /// <summary>
        /// 开始时间条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet beginDateConditionSet(DefaultDateType dataType)
        {
            // Same as the parameterless begin date builder, except that the default date type
            // comes from dataType instead of BeginMonth.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "开始日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.BeginDate;
            baseConditionSet.dateType = dataType;
            baseConditionSet.queryType = LabelQueryType.BeginTimeL; //双向可见性（与结束时间匹配）左侧
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.minDate = "1989-12-30";

            // Same precedence as the parameterless version: a non-empty SysDef.BeginDate overrides
            // queryParams.BeginDate and sets useSaveDate.
            if (!SysDef.BeginDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.BeginDate;
                baseConditionSet.useSaveDate = true;
            }
            else
            {
                baseConditionSet.text = this.queryParams.BeginDate;
            }
            return baseConditionSet;
        }

        /// <summary>
        /// 结束时间条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet endDateConditionSet()
        {
            // End date partner of beginDateConditionSet. Its default date type is Today, and its
            // EndTimeR query type pairs it with the field that uses BeginTimeL.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "结束日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.EndDate;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.dateType = DefaultDateType.Today;
            baseConditionSet.queryType = LabelQueryType.EndTimeR; //双向可见性（与开始时间匹配）右侧

            baseConditionSet.minDate = "1989-12-30";

            // A non-empty SysDef.EndDate takes precedence and sets useSaveDate; otherwise
            // queryParams.EndDate is shown.
            if (!SysDef.EndDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.EndDate;
                baseConditionSet.useSaveDate = true;
            }
            else
            {
                baseConditionSet.text = this.queryParams.EndDate;
            }
            return baseConditionSet;
        }

        /// <summary>
        /// 结束时间条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet endDateConditionSet(DefaultDateType dataType)
        {
            // Overload in which the caller supplies the default date type instead of Today.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "结束日期";
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.paramName = ParamsName.EndDate;
            baseConditionSet.dateType = dataType;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.queryType = LabelQueryType.EndTimeR; //双向可见性（与开始时间匹配）右侧

            baseConditionSet.minDate = "1989-12-30";

            // Same saved-date precedence as the parameterless end date builder.
            if (!SysDef.EndDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.EndDate;
                baseConditionSet.useSaveDate = true;
            }
            else
            {
                baseConditionSet.text = this.queryParams.EndDate;
            }
            return baseConditionSet;
        }

        /// <summary>
        /// 交货日期条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet DeliveryDateConditionSet(bool AllowEmpty)
        {
            // Delivery date field whose emptiness is decided by the caller. No query type is set
            // here, so it keeps the ConditionSet default.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "交货日期";
            baseConditionSet.allowEmpty = AllowEmpty;
            // When the field may be empty, no default date type is assigned and it stays at the
            // ConditionSet default. When it must hold a value, it defaults to Today. For example,
            // AllowEmpty false gives allowEmpty false and dateType Today.
            if (!AllowEmpty)
                baseConditionSet.dateType = DefaultDateType.Today;
            baseConditionSet.baseType = BasicType.Date;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.paramName = ParamsName.DeliveryDate;
            // Unlike the begin and end date fields, this field also has an upper bound.
            baseConditionSet.maxDate = "9999-12-31";
            baseConditionSet.minDate = "1989-12-30";

            // The saved value comes from SysDef.OtherDate, not from a field specific to delivery
            // dates. If it is non-empty it wins and useSaveDate is set; otherwise
            // queryParams.DeliveryDate is shown.
            if (!SysDef.OtherDate.Equals(string.Empty))
            {
                baseConditionSet.text = SysDef.OtherDate;
                baseConditionSet.useSaveDate = true;
            }
            else
            {
                baseConditionSet.text = this.queryParams.DeliveryDate;
            }
            return baseConditionSet;
        }

        /// <summary>
        /// 项目条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet MtypeConditionSet()
        {
            // Project filter. Only typeid falls back to "00000" when MTypeId is empty, while text
            // keeps the raw value. For example, MTypeId "" gives typeid "00000" and text "", while
            // MTypeId "00012" gives "00012" for both.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Mtype;
            baseConditionSet.paramName = ParamsName.MTypeId;
            baseConditionSet.typeid = queryParams.MTypeId == string.Empty ? "00000" : queryParams.MTypeId;
            baseConditionSet.caption = "项    目";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.text = this.queryParams.MTypeId;
            return baseConditionSet;
        }

        /// <summary>
        /// 项目条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet MtypeConditionSet(List<BaseSelectOption> selectOptions)
        {
            // QryDlyCondition calls this overload with its shared options list, so the returned
            // set holds a reference to that same list object.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Mtype;
            baseConditionSet.paramName = ParamsName.MTypeId;
            // As in the parameterless version, the empty-to-"00000" fallback applies to typeid
            // only, not to text.
            baseConditionSet.typeid = queryParams.MTypeId == string.Empty ? "00000" : queryParams.MTypeId;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.caption = "项    目";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.text = this.queryParams.MTypeId;
            return baseConditionSet;
        }

        /// <summary>
        /// 单号条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet BillNumberConditionSet()
        {
            // Bill number filter. Both typeid and text start from queryParams.BillNumber and the
            // caption is fixed; the overloads below take the caption and voucher type from the
            // caller.
            baseConditionSet = new ConditionSet();
            //对于VCHTYPE为空的时候，控件不可编辑不可见
            baseConditionSet.queryType = LabelQueryType.Barcode;
            baseConditionSet.baseType = BasicType.Number;
            baseConditionSet.paramName = ParamsName.BillNumber;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.BillNumber;
            baseConditionSet.text = queryParams.BillNumber;
            baseConditionSet.caption = "单据编号";
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            return baseConditionSet;
        }

        /// <summary>
        /// 单号条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet BillNumberConditionSet(string caption, string szVchtype)
        {
            // Same as the parameterless bill number builder, but the caption is chosen by the
            // caller and the voucher type is stored in vchType.
            baseConditionSet = new ConditionSet();
            //对于VCHTYPE为空的时候，控件不可编辑不可见
            baseConditionSet.queryType = LabelQueryType.Barcode;
            baseConditionSet.baseType = BasicType.Number;
            baseConditionSet.paramName = ParamsName.BillNumber;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.BillNumber;
            baseConditionSet.text = queryParams.BillNumber;
            baseConditionSet.caption = caption;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            baseConditionSet.vchType = szVchtype;
            return baseConditionSet;
        }

        /// <summary>
        /// FBillNumber
        /// </summary>
        /// <returns></returns>
        public ConditionSet BillNumber1ConditionSet(string caption, string szVchtype)
        {
            // Uses BasicType.Number1 and writes to ParamsName.FBillNumber, but reads its starting
            // value from queryParams.BillNumber1, so the names it reads and writes differ.
            baseConditionSet = new ConditionSet();
            //对于VCHTYPE为空的时候，控件不可编辑不可见
            baseConditionSet.queryType = LabelQueryType.Barcode;
            baseConditionSet.baseType = BasicType.Number1;
            baseConditionSet.paramName = ParamsName.FBillNumber;
            baseConditionSet.typeid = queryParams.BillNumber1;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.text = queryParams.BillNumber1;
            baseConditionSet.caption = caption;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            baseConditionSet.vchType = szVchtype;
            return baseConditionSet;
        }

        /// <summary>
        /// 单号2条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet BillNumber2ConditionSet(string caption, string szVchtype)
        {
            // Second bill number field: type Number2, parameter BillNumber2, seeded from
            // queryParams.BillNumber2, with caption and voucher type from the caller.
            baseConditionSet = new ConditionSet();
            //对于VCHTYPE为空的时候，控件不可编辑不可见
            baseConditionSet.queryType = LabelQueryType.Barcode;
            baseConditionSet.baseType = BasicType.Number2;
            baseConditionSet.paramName = ParamsName.BillNumber2;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.BillNumber2;
            baseConditionSet.text = queryParams.BillNumber2;
            baseConditionSet.caption = caption;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            baseConditionSet.vchType = szVchtype;
            return baseConditionSet;
        }

        /// <summary>
        /// 单号3条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet BillNumber3ConditionSet(string caption, string szVchtype)
        {
            // Third bill number field, following the same pattern with Number3 and BillNumber3.
            baseConditionSet = new ConditionSet();
            //对于VCHTYPE为空的时候，控件不可编辑不可见
            baseConditionSet.queryType = LabelQueryType.Barcode;
            baseConditionSet.baseType = BasicType.Number3;
            baseConditionSet.paramName = ParamsName.BillNumber3;
            baseConditionSet.typeid = queryParams.BillNumber3;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.text = queryParams.BillNumber3;
            baseConditionSet.caption = caption;
            baseConditionSet.queryType = LabelQueryType.Barcode; //设置控件不可见态
            baseConditionSet.vchType = szVchtype;
            return baseConditionSet;
        }

        /// <summary>
        /// 工作组条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet gztypeConditionSet()
        {
            // Work group filter with basic type PrdType. An empty GZTypeId becomes "00000" in
            // typeid, and unlike most builders it sets no text.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.PrdType;
            baseConditionSet.paramName = ParamsName.GZTypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.GZTypeId == string.Empty ? "00000" : queryParams.GZTypeId;
            baseConditionSet.caption = "工 作 组";
            return baseConditionSet;
        }

        /// <summary>
        /// 工作组条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet gztypeConditionSet(List<BaseSelectOption> selectOptions)
        {
            // Adds selectOptions to the parameterless work group builder; the "00000" fallback and
            // the missing text are the same.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.PrdType;
            baseConditionSet.paramName = ParamsName.GZTypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.GZTypeId == string.Empty ? "00000" : queryParams.GZTypeId;
            baseConditionSet.caption = "工 作 组";
            baseConditionSet.selectOptions = selectOptions;
            return baseConditionSet;
        }

        /// <summary>
        /// 工序条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet gxtypeConditionSet()
        {
            // Process filter on GXTypeId, with the same empty-to-"00000" fallback and no text.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.GxType;
            baseConditionSet.paramName = ParamsName.GXTypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.GXTypeId == string.Empty ? "00000" : queryParams.GXTypeId;
            baseConditionSet.caption = "工    序";
            return baseConditionSet;
        }

        /// <summary>
        /// 工序条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet gxtypeConditionSet(List<BaseSelectOption> selectOptions)
        {
            // selectOptions variant of the process filter; all other fields match the
            // parameterless one.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.GxType;
            baseConditionSet.paramName = ParamsName.GXTypeId;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.GXTypeId == string.Empty ? "00000" : queryParams.GXTypeId;
            baseConditionSet.caption = "工    序";
            baseConditionSet.selectOptions = selectOptions;
            return baseConditionSet;
        }

        /// <summary>
        /// 下一工序条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet gxtype2ConditionSet()
        {
            // Next-process filter. It shares BasicType.GxType with the process filter but reads
            // and writes GXTypeId2, so the two fields keep separate parameters.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.GxType;
            baseConditionSet.paramName = ParamsName.GXTypeId2;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.GXTypeId2 == string.Empty ? "00000" : queryParams.GXTypeId2;
            baseConditionSet.caption = "下一工序";
            return baseConditionSet;
        }

        /// <summary>
        /// 下一工序条件
        /// </summary>
        /// <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet gxtype2ConditionSet(List<BaseSelectOption> selectOptions)
        {
            // selectOptions variant of the next-process filter.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.GxType;
            baseConditionSet.paramName = ParamsName.GXTypeId2;
            baseConditionSet.typeid = queryParams.GXTypeId2 == string.Empty ? "00000" : queryParams.GXTypeId2;
            baseConditionSet.caption = "下一工序";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.selectOptions = selectOptions;
            return baseConditionSet;
        }

        /// <summary>
        /// 货位条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet positionConditionSet()
        {
            // A new list is created on each call, so each position set returned gets its own
            // options list that holds only CanUse.
            List<BaseSelectOption> _baseSelect = new List<BaseSelectOption> { BaseSelectOption.CanUse };
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Position;
            baseConditionSet.paramName = ParamsName.PositionId;
            baseConditionSet.typeid = queryParams.PositionId == string.Empty ? "00000" : queryParams.PositionId;
            baseConditionSet.caption = "货    位";
            baseConditionSet.labelAlignLength = 4;
            //默认启用
            baseConditionSet.selectOptions = _baseSelect;
            return baseConditionSet;
        }

        /// <summary>
        /// 货位条件
        /// </summary>
        ///  <param name="selectOptions">选项</param>
        /// <returns></returns>
        public ConditionSet positionConditionSet(List<BaseSelectOption> selectOptions)
        {
            // Options supplied by the caller replace the CanUse-only default of the parameterless
            // version.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Position;
            baseConditionSet.paramName = ParamsName.PositionId;
            baseConditionSet.typeid = queryParams.PositionId == string.Empty ? "00000" : queryParams.PositionId;
            baseConditionSet.caption = "货    位";
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.selectOptions = selectOptions;
            return baseConditionSet;
        }
        /// <summary>
        /// 货位2条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet position2ConditionSet()
        {
            // Second position filter with its own basic type and the parameter PositionId2. It
            // takes no options and sets none.
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.Position2;
            baseConditionSet.paramName = ParamsName.PositionId2;
            baseConditionSet.typeid = queryParams.PositionId2 == string.Empty ? "00000" : queryParams.PositionId2;
            baseConditionSet.caption = "货 位 2";
            baseConditionSet.labelAlignLength = 4;
            return baseConditionSet;
        }

        /// <summary>
        /// 检验项目条件
        /// </summary>
        /// <returns></returns>
        public ConditionSet testItemConditionSet(List<BaseSelectOption> selectOptions, string custMode)
        {
            // Test item filter. Besides storing options, it writes custMode into selPageParams
            // under the key Assistant1, which requires the new ConditionSet to provide that
            // collection. An empty TITypeId becomes "00000".
            baseConditionSet = new ConditionSet();
            baseConditionSet.baseType = BasicType.TestItem;
            baseConditionSet.paramName = ParamsName.TITypeId;
            baseConditionSet.selectOptions = selectOptions;
            baseConditionSet.labelAlignLength = 4;
            baseConditionSet.typeid = queryParams.TITypeId == string.Empty ? "00000" : queryParams.TITypeId;
            baseConditionSet.caption = "检验项目";
            baseConditionSet.selPageParams["Assistant1"] = custMode;
            return baseConditionSet;
        }

        /// <summary>
        /// 查询条件控件选择性使之都无法编辑
        /// </summary>
        private ConditionSet HideAll(ConditionSet cs)
        {
            // A null set passes through with no change. Otherwise the same instance is modified in
            // place and returned, which lets callers wrap a builder call inline.
            if (cs != null)
                cs.queryType = LabelQueryType.Barcode;
            return cs;
        }

        /// <summary>
        /// 配送报表查询条件通用方法
        /// </summary>
        /// <returns></returns>
        public Condition QryDlyCondition()
        {
            // One list instance is shared by every builder call below that receives it. Any set
            // that stores the list will see later changes made to it.
            List<BaseSelectOption> _baseSelect = new List<BaseSelectOption> { BaseSelectOption.CanUse, BaseSelectOption.All };

            // Appends to returnCondition without clearing it first, so the order of these Add
            // calls is the order of the fields. Each call of QryDlyCondition adds another full run
            // of entries to whatever the list already holds.
            returnCondition.conditionSetType.Add(HideAll(btypeConditionSet(_baseSelect)));
            returnCondition.conditionSetType.Add(HideAll(etypeConditionSet(_baseSelect, "经 办 人")));
            returnCondition.conditionSetType.Add(HideAll(etype2ConditionSet(_baseSelect, "制 单 人")));
            returnCondition.conditionSetType.Add(HideAll(ptypeConditionSet(_baseSelect)));
            returnCondition.conditionSetType.Add(HideAll(dtypeConditionSet(_baseSelect)));
            //仓库
            returnCondition.conditionSetType.Add(HideAll(ktypeConditionSet(_baseSelect)));
            //单据编号
            returnCondition.conditionSetType.Add(HideAll(BillNumberConditionSet()));
            // The voucher type filter gets its own CanUse-only list instead of the shared list
            // holding CanUse and All.
            returnCondition.conditionSetType.Add(HideAll(vchtypeConditionSet(new List<BaseSelectOption> { BaseSelectOption.CanUse })));
            //摘要
            baseConditionSet = new ConditionSet();
            // Free-text summary field built here instead of through a builder. Reassigning
            // baseConditionSet does not affect the sets already added, because each of them is a
            // separate instance.
            baseConditionSet.caption = "摘    要";
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.paramName = ParamsName.Summary;
            baseConditionSet.text = queryParams.Summary;
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));
            //行摘要
            baseConditionSet = new ConditionSet();
            // Line comment field, built the same way and seeded from queryParams.Comment.
            baseConditionSet.caption = "行 摘 要";
            baseConditionSet.baseType = BasicType.TextBox;
            baseConditionSet.paramName = ParamsName.Comment;
            baseConditionSet.text = queryParams.Comment;
            returnCondition.conditionSetType.Add(HideAll(baseConditionSet));
            //收付款类型
            returnCondition.conditionSetType.Add(HideAll(userdefined1ConditionSet()));
            //银行类型
            returnCondition.conditionSetType.Add(HideAll(userdefined2ConditionSet()));
            //其他收支类型
            returnCondition.conditionSetType.Add(HideAll(userdefined3ConditionSet()));
            //开始结束日期
            returnCondition.conditionSetType.Add(beginDateConditionSet());
            // The begin and end dates are added next to each other and not passed through HideAll,
            // so they keep their BeginTimeL and EndTimeR query types.
            returnCondition.conditionSetType.Add(endDateConditionSet());
            //项目
            returnCondition.conditionSetType.Add(MtypeConditionSet(_baseSelect));

            // The audit status field is also not passed through HideAll. Its drop-down keys are
            // "0" for all, "1" for audited and "2" for not audited.
            baseConditionSet = new ConditionSet();
            baseConditionSet.caption = "审核状态";
            baseConditionSet.baseType = BasicType.YesOrNo;
            baseConditionSet.paramName = ParamsName.StatusFilter;
            baseConditionSet.dropListData.Add(new DropDataList("0", "全部"));
            baseConditionSet.dropListData.Add(new DropDataList("1", "已审核"));
            baseConditionSet.dropListData.Add(new DropDataList("2", "未审核"));
            // The audit status pick is seeded from queryParams.StatusFilter, the parameter this
            // field writes back to.
            baseConditionSet.typeid = queryParams.StatusFilter;
            // Added last, so it is the final entry in returnCondition's list.
            returnCondition.conditionSetType.Add(baseConditionSet);

            // Returns the shared returnCondition object itself, so the caller and this class work
            // on the same list of sets.
            return returnCondition;
        }
    }
}
