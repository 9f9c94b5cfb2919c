/*
 * Builds ConditionSet objects that each describe one filter control on a simple report query page.
 * There is a builder per kind of basic data, such as products, units, staff, warehouses, brands,
 * voucher types and custom categories. Each builder creates a fresh ConditionSet and stores it in
 * the protected baseConditionSet field. It then fills baseType, paramName, a label width of 4, a
 * starting id read from queryParams, and a caption, and returns that same object. Because every
 * starting id is read from the TBasicParams held in queryParams, that object must be filled before
 * any builder is called. Overloads of one builder differ only in also taking display options, a
 * caption, or extra selection-page parameters.
 */
using System.Collections.Generic;
using Carpa.Collections;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    /// <summary>
    /// 简单报表条件查询类（可通过继承扩展）
    /// 通常应用于简单报表页面初始化生成查询条件对象
    /// </summary>
    public partial class ReportQueryCondition
    {
        // 返回查询条件
        protected ClientCommonLibrary.Common.Condition returnCondition
                   = new ClientCommonLibrary.Common.Condition();

        // 单个查询条件
        protected ClientCommonLibrary.Common.ConditionSet baseConditionSet
                   = new ClientCommonLibrary.Common.ConditionSet();

        /// <summary>
        /// 基类查询参数（用于子类结构继承）
        /// </summary>
        protected ClientCommonLibrary.Common.TBasicParams queryParams
            = new ClientCommonLibrary.Common.TBasicParams();

        // 调用公用基类服务
        protected ReportQueryServiceProxy Service = new ReportQueryServiceProxy();

        /// <summary>
        /// Leaves queryParams at the TBasicParams created by its field initializer, so builders
        /// read whatever ids that fresh object holds. The other constructor replaces that default
        /// with the caller's object, after the initializers have run. Passing null there makes
        /// every builder throw NullReferenceException when it reads an id. The returnCondition,
        /// baseConditionSet and Service fields are created by their initializers under either
        /// constructor.
        /// </summary>
        public ReportQueryCondition() { }

        /// <summary>
        /// 查询参数（只读）
        /// </summary>
        public ClientCommonLibrary.Common.TBasicParams QueryParams
        {
            // Returns the object every builder reads its starting ids from. There is no setter, so
            // it can only be replaced through the constructor or by a derived class writing the
            // protected field.
            get { return this.queryParams; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="queryParams">查询参数类</param>
        public ReportQueryCondition(ClientCommonLibrary.Common.TBasicParams queryParams)
        {
            // 传入查询参数对象
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 产品类查询条件
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet ptypeConditionSet()
        {
            // A new instance replaces the field, so a set returned by an earlier builder call is
            // not altered by this one. The caller and the field hold the same object until the
            // next builder runs.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            // baseType and paramName go together: the product kind is bound to the PTypeId
            // parameter, and each other builder pairs its own kind with its own parameter name.
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.PType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.PTypeId;
            // Every builder in this class uses a label alignment of 4, so changing it here alone
            // makes this control line up differently from the rest.
            this.baseConditionSet.labelAlignLength = 4;
            // Only an exact empty string is replaced by "00000"; null does not equal string.Empty
            // and is copied through as null. Example: PTypeId "" gives typeid "00000", while
            // PTypeId "A01" gives "A01".
            this.baseConditionSet.typeid = queryParams.PTypeId == string.Empty ? "00000" : queryParams.PTypeId;
            // The caption is looked up from SysDef for the product kind rather than taken from the
            // caller.
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.PType);

            // The returned object is the same one now held in baseConditionSet.
            return baseConditionSet;
        }

        /// <summary>
        /// 产品类查询条件
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态：1 显示只能选择类型；2 为综合查询可以输入简称以及多个类型框的组合显示）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet ptypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same steps as the parameterless overload; attaching selectOptions is the only
            // difference.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.PType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.PTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // An empty PTypeId becomes "00000"; any other value, null included, is used as is.
            this.baseConditionSet.typeid = queryParams.PTypeId == string.Empty ? "00000" : queryParams.PTypeId;
            // selectOptions is stored without a null check, so a null argument leaves the option
            // list null on the returned set.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.PType);

            return baseConditionSet;
        }

        /// <summary>
        /// 客户分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet btypeConditionSet()
        {
            // Mirrors ptypeConditionSet for BasicType.BType, bound to ParamsName.BTypeId and
            // seeded from queryParams.BTypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: BTypeId "" gives typeid "00000", and BTypeId "B12" gives "B12"; a null
            // BTypeId stays null.
            this.baseConditionSet.typeid = queryParams.BTypeId == string.Empty ? "00000" : queryParams.BTypeId;
            // The caption comes from SysDef for the BType kind, the same label as the overload
            // below.
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.BType);

            return baseConditionSet;
        }

        /// <summary>
        /// 客户分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet btypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless btypeConditionSet, plus the caller's display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // The same "00000" substitution applies, so both BType overloads start from the same
            // id for the same queryParams.
            this.baseConditionSet.typeid = queryParams.BTypeId == string.Empty ? "00000" : queryParams.BTypeId;
            // Stored as passed, with no null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.BType);

            return baseConditionSet;
        }

        /// <summary>
        /// 业务员分类条件查询
        /// </summary>
        /// <param name="vchtype">单据类型:1 报价单 2 供货/采购单 3 订货/销售单 4 退货单 5 领料单</param>
        /// <param name="caption">查询条件标识</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet OTypeConditionSet(int vchtype, string caption)
        {
            // Builds a VOper condition. Unlike most builders, the caption comes from the caller,
            // and a rec value and a vchtype page parameter are also set.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.VOper;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.OTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: OTypeId "" gives typeid "00000", and OTypeId "O5" gives "O5".
            this.baseConditionSet.typeid = queryParams.OTypeId == string.Empty ? "00000" : queryParams.OTypeId;
            // rec is copied from OTypeRec with no default applied, so it starts as whatever
            // queryParams holds.
            this.baseConditionSet.rec = queryParams.OTypeRec;
            // There is no SysDef lookup here, so a null or empty caption argument is stored
            // exactly as passed.
            this.baseConditionSet.caption = caption;

            // A new HashObject per call keeps each returned set's page parameters separate from
            // earlier ones.
            IHashObject addParams = new HashObject();
            // vchtype is not range-checked: 3 stores the int 3 under the key "vchtype", and 0 or
            // 99 would be stored just the same.
            addParams["vchtype"] = vchtype;
            // selPageParams ends up holding this one key and nothing else.
            this.baseConditionSet.selPageParams = addParams;

            return baseConditionSet;
        }

        /// <summary>
        /// 业务员分类条件查询
        /// </summary>
        /// <param name="vchtype">单据类型:1 报价单 2 供货/采购单 3 订货/销售单 4 退货单 5 领料单</param>
        /// <param name="caption">查询条件标识</param>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet OTypeConditionSet(int vchtype, string caption, List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the two-argument OTypeConditionSet, with the caller's display options added.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.VOper;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.OTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // The "00000" default and the rec copy below match the overload without options.
            this.baseConditionSet.typeid = queryParams.OTypeId == string.Empty ? "00000" : queryParams.OTypeId;
            this.baseConditionSet.rec = queryParams.OTypeRec;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = caption;

            // Each call builds its own HashObject, so two OType sets returned for different
            // voucher types never share a parameter table.
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = vchtype;
            this.baseConditionSet.selPageParams = addParams;

            return baseConditionSet;
        }

        /// <summary>
        /// 供应分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet bstypeConditionSet()
        {
            // Builds a BasicType.BsType condition bound to ParamsName.BsTypeId. Its starting id is
            // read from queryParams.STypeId, not from a property named after BsType.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BsType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BsTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: STypeId "" gives typeid "00000", and STypeId "S3" gives "S3"; null is
            // copied through.
            this.baseConditionSet.typeid = queryParams.STypeId == string.Empty ? "00000" : queryParams.STypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.BsType);

            return baseConditionSet;
        }

        /// <summary>
        /// 供应分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet bstypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless bstypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BsType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BsTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Reads STypeId with the same "00000" substitution as the other BsType overloads.
            this.baseConditionSet.typeid = queryParams.STypeId == string.Empty ? "00000" : queryParams.STypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.BsType);
            // Stored without a null check after the caption has been set.
            this.baseConditionSet.selectOptions = selectOptions;

            return baseConditionSet;
        }

        /// <summary>
        /// 供应分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <param name="caption">标签文本</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet bstypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions, string caption)
        {
            // Unlike the other BsType overloads, the label text comes from the caller instead of
            // SysDef.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BsType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BsTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Also reads STypeId, with the same empty-to-"00000" rule.
            this.baseConditionSet.typeid = queryParams.STypeId == string.Empty ? "00000" : queryParams.STypeId;
            // Stored exactly as passed; nothing falls back to the SysDef caption.
            this.baseConditionSet.caption = caption;
            this.baseConditionSet.selectOptions = selectOptions;

            return baseConditionSet;
        }

        /// <summary>
        /// 往来类别条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet bctypeConditionSet()
        {
            // Builds a BasicType.BCType condition bound to ParamsName.BCtypeId, seeded from
            // queryParams.CTypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BCType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BCtypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: CTypeId "" gives typeid "00000", and CTypeId "C9" gives "C9".
            this.baseConditionSet.typeid = queryParams.CTypeId == string.Empty ? "00000" : queryParams.CTypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.BCType);

            return baseConditionSet;
        }

        /// <summary>
        /// 往来类别条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet bctypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless bctypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BCType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BCtypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Uses the same CTypeId source and "00000" default.
            this.baseConditionSet.typeid = queryParams.CTypeId == string.Empty ? "00000" : queryParams.CTypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.BCType);
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;

            return baseConditionSet;
        }

        /// <summary>
        /// 往来类别条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <param name="caption">标签文本</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet bctypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions, string caption)
        {
            // The caller-supplied caption replaces the SysDef lookup; everything else matches the
            // other BCType builders.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.BCType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BCtypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same CTypeId source and default as the other BCType builders.
            this.baseConditionSet.typeid = queryParams.CTypeId == string.Empty ? "00000" : queryParams.CTypeId;
            // A null or empty caption is stored as passed.
            this.baseConditionSet.caption = caption;
            this.baseConditionSet.selectOptions = selectOptions;

            return baseConditionSet;
        }

        /// <summary>
        /// 应收应付分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet atypeConditionSet()
        {
            // Builds a BasicType.AbType condition bound to ParamsName.AbTypeId, seeded from
            // queryParams.ATypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AbType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.AbTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: ATypeId "" gives typeid "00000", and ATypeId "A2" gives "A2".
            this.baseConditionSet.typeid = queryParams.ATypeId == string.Empty ? "00000" : queryParams.ATypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.AbType);

            return baseConditionSet;
        }

        /// <summary>
        /// 应收应付分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet atypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless atypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AbType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.AbTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same ATypeId source and "00000" default.
            this.baseConditionSet.typeid = queryParams.ATypeId == string.Empty ? "00000" : queryParams.ATypeId;
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.AbType);

            return baseConditionSet;
        }

        /// <summary>
        /// 应收应付分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <param name="selParams">供应商查询参数</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet atypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions, IHashObject selParams)
        {
            // Adds the caller's selection-page parameters. Unlike OTypeConditionSet, no vchtype
            // key is added here.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AbType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.AbTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same ATypeId source and "00000" default as the other AbType builders.
            this.baseConditionSet.typeid = queryParams.ATypeId == string.Empty ? "00000" : queryParams.ATypeId;
            this.baseConditionSet.selectOptions = selectOptions;
            // selPageParams holds exactly the object the caller passed, or null if null was
            // passed; no keys are added to it here.
            this.baseConditionSet.selPageParams = selParams;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.AbType);

            return baseConditionSet;
        }

        /// <summary>
        /// 仓库分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet etypeConditionSet()
        {
            // Builds a BasicType.EType condition bound to ParamsName.ETypeId, seeded from
            // queryParams.ETypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.EType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.ETypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: ETypeId "" gives typeid "00000", and ETypeId "E1" gives "E1".
            this.baseConditionSet.typeid = queryParams.ETypeId == string.Empty ? "00000" : queryParams.ETypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.EType);

            return baseConditionSet;
        }

        /// <summary>
        /// 仓库分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet optypeConditionSet()
        {
            // Uses BasicType.OpType but shares ParamsName.ETypeId and queryParams.ETypeId with the
            // EType builders. An OpType control therefore starts from the same id as an EType
            // control built from the same queryParams.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.OpType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.ETypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Here an empty ETypeId stays empty instead of becoming "00000", so typeid equals
            // ETypeId in every case. Example: "" gives "", and "K7" gives "K7".
            this.baseConditionSet.typeid = queryParams.ETypeId == string.Empty ? "" : queryParams.ETypeId;
            // text also gets the raw id, so typeid and text start as the same string; a null id
            // goes into both.
            this.baseConditionSet.text = queryParams.ETypeId;
            // The caption is the SysDef caption for OpType, not for EType, even though the
            // parameter is shared.
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.OpType);

            return baseConditionSet;
        }

        /// <summary>
        /// 仓库分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet optypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless optypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.OpType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.ETypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Again no "00000" default: an empty ETypeId leaves typeid empty.
            this.baseConditionSet.typeid = queryParams.ETypeId == string.Empty ? "" : queryParams.ETypeId;
            // text mirrors the raw ETypeId, as in the parameterless overload.
            this.baseConditionSet.text = queryParams.ETypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.OpType);

            return baseConditionSet;
        }


        /// <summary>
        /// 仓库分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet etypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless etypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.EType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.ETypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same ETypeId source and "00000" default as the parameterless EType builder. This
            // differs from the OpType builders, which read the same property but keep "".
            this.baseConditionSet.typeid = queryParams.ETypeId == string.Empty ? "00000" : queryParams.ETypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.EType);

            return baseConditionSet;
        }

        /// <summary>
        /// 仓库分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <param name="caption">标签文本</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet etypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions, string caption)
        {
            // The caller-supplied caption replaces the SysDef lookup.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.EType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.ETypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same ETypeId source and "00000" default.
            this.baseConditionSet.typeid = queryParams.ETypeId == string.Empty ? "00000" : queryParams.ETypeId;
            this.baseConditionSet.selectOptions = selectOptions;
            // Stored as passed, including null or empty.
            this.baseConditionSet.caption = caption;

            return baseConditionSet;
        }

        /// <summary>
        /// 仓库分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <param name="caption">标签文本</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet etype2ConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions, string caption)
        {
            // Same kind as etypeConditionSet but bound to ETypeId2 and seeded from
            // queryParams.ETypeId2. Two EType conditions built this way keep separate parameter
            // names and starting ids.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.EType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.ETypeId2;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: ETypeId2 "" gives typeid "00000", and ETypeId2 "E4" gives "E4", whatever
            // ETypeId holds.
            this.baseConditionSet.typeid = queryParams.ETypeId2 == string.Empty ? "00000" : queryParams.ETypeId2;
            this.baseConditionSet.selectOptions = selectOptions;
            // The caption comes only from the caller; this builder has no SysDef-caption overload.
            this.baseConditionSet.caption = caption;

            return baseConditionSet;
        }

        /// <summary>
        /// 人员分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet ktypeConditionSet()
        {
            // Builds a BasicType.KType condition bound to ParamsName.KTypeId, seeded from
            // queryParams.KTypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.KType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.KTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: KTypeId "" gives typeid "00000", and KTypeId "P8" gives "P8".
            this.baseConditionSet.typeid = queryParams.KTypeId == string.Empty ? "00000" : queryParams.KTypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.KType);

            return baseConditionSet;
        }

        /// <summary>
        /// 人员分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet ktypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless ktypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.KType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.KTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same KTypeId source and "00000" default.
            this.baseConditionSet.typeid = queryParams.KTypeId == string.Empty ? "00000" : queryParams.KTypeId;
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.KType);

            return baseConditionSet;
        }

        /// <summary>
        /// 人员分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <param name="caption">标签文本</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet ktypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions, string caption)
        {
            // The caller-supplied caption replaces the SysDef lookup.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.KType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.KTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Same KTypeId source and "00000" default.
            this.baseConditionSet.typeid = queryParams.KTypeId == string.Empty ? "00000" : queryParams.KTypeId;
            this.baseConditionSet.selectOptions = selectOptions;
            // Stored as passed, including null or empty.
            this.baseConditionSet.caption = caption;

            return baseConditionSet;
        }

        /// <summary>
        /// 人员分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet ktype2ConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same kind as ktypeConditionSet but bound to KTypeId2 and seeded from
            // queryParams.KTypeId2, so its value is kept apart from the KTypeId control.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.KType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.KTypeId2;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: KTypeId2 "" gives "00000", independent of KTypeId.
            this.baseConditionSet.typeid = queryParams.KTypeId2 == string.Empty ? "00000" : queryParams.KTypeId2;
            this.baseConditionSet.selectOptions = selectOptions;
            // The caption is the same SysDef KType caption used by ktypeConditionSet, so both
            // controls carry the same label unless the caller changes caption on the returned set.
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.KType);

            return baseConditionSet;
        }

       /// <summary>
        /// 运输方式条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet wtypeConditionSet()
        {
            // Builds a BasicType.WType condition bound to ParamsName.WTypeId, seeded from
            // queryParams.WTypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.WType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.WTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: WTypeId "" gives typeid "00000", and WTypeId "W2" gives "W2".
            this.baseConditionSet.typeid = queryParams.WTypeId == string.Empty ? "00000" : queryParams.WTypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.WType);

            return baseConditionSet;
        }

        /// <summary>
        /// 运输方式条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet wtypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless wtypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.WType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.WTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.WTypeId == string.Empty ? "00000" : queryParams.WTypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.WType);

            return baseConditionSet;
        }

        /// <summary>
        /// 配送区域条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet dtypeConditionSet()
        {
            // Builds a BasicType.DType condition bound to ParamsName.DTypeId, seeded from
            // queryParams.DTypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.DType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.DTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: DTypeId "" gives typeid "00000"; a null DTypeId stays null.
            this.baseConditionSet.typeid = queryParams.DTypeId == string.Empty ? "00000" : queryParams.DTypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.DType);

            return baseConditionSet;
        }

        /// <summary>
        /// 配送区域条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet dtypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless dtypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.DType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.DTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.DTypeId == string.Empty ? "00000" : queryParams.DTypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.DType);

            return baseConditionSet;
        }

        /// <summary>
        /// 品牌条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet qtypeConditionSet()
        {
            // Builds a BasicType.Brand condition bound to ParamsName.BrandTypeId, seeded from
            // queryParams.BrandTypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.Brand;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BrandTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: BrandTypeId "" gives typeid "00000", and BrandTypeId "Q1" gives "Q1".
            this.baseConditionSet.typeid = queryParams.BrandTypeId == string.Empty ? "00000" : queryParams.BrandTypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.Brand);

            return baseConditionSet;
        }

        /// <summary>
        /// 品牌条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet qtypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless qtypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.Brand;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.BrandTypeId;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.BrandTypeId == string.Empty ? "00000" : queryParams.BrandTypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.Brand);

            return baseConditionSet;
        }

        /// <summary>
        /// 凭证类型条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet vchtypeConditionSet()
        {
            // VchType serves as both the kind and the parameter name. The starting value is the
            // string queryParams.VchType, separate from the int vchtype argument taken by
            // OTypeConditionSet.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.VchType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.VchType;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: VchType "" gives typeid "00000", and any non-empty string is used as is.
            this.baseConditionSet.typeid = queryParams.VchType == string.Empty ? "00000" : queryParams.VchType;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.VchType);

            return baseConditionSet;
        }

        /// <summary>
        /// 凭证类型条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet vchtypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless vchtypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.VchType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.VchType;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.VchType == string.Empty ? "00000" : queryParams.VchType;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.VchType);

            return baseConditionSet;
        }

        /// <summary>
        /// 发票分类条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet wbtypeConditionSet()
        {
            // Builds a BasicType.WBType condition bound to ParamsName.WBtypeId, seeded from
            // queryParams.WBtypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.WBType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.WBtypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: WBtypeId "" gives typeid "00000", and WBtypeId "V3" gives "V3".
            this.baseConditionSet.typeid = queryParams.WBtypeId == string.Empty ? "00000" : queryParams.WBtypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.WBType);

            return baseConditionSet;
        }

        /// <summary>
        /// 发票分类条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet wbtypeConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless wbtypeConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.WBType;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.WBtypeId;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.WBtypeId == string.Empty ? "00000" : queryParams.WBtypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.WBType);

            return baseConditionSet;
        }

        /// <summary>
        /// 自定义分类1条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet custom1ConditionSet()
        {
            // Builds a BasicType.CustomType1 condition bound to ParamsName.Custom1TypeId, seeded
            // from queryParams.Custom1TypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CustomType1;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.Custom1TypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: Custom1TypeId "" gives typeid "00000", and "X1" gives "X1".
            this.baseConditionSet.typeid = queryParams.Custom1TypeId == string.Empty ? "00000" : queryParams.Custom1TypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.CustomType1);

            return baseConditionSet;
        }

        /// <summary>
        /// 自定义分类1条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet custom1ConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless custom1ConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CustomType1;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.Custom1TypeId;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.Custom1TypeId == string.Empty ? "00000" : queryParams.Custom1TypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.CustomType1);

            return baseConditionSet;
        }

        /// <summary>
        /// 自定义分类2条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet custom2ConditionSet()
        {
            // Builds a BasicType.CustomType2 condition bound to ParamsName.Custom2TypeId, seeded
            // from queryParams.Custom2TypeId.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CustomType2;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.Custom2TypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // Example: Custom2TypeId "" gives typeid "00000", and "X2" gives "X2".
            this.baseConditionSet.typeid = queryParams.Custom2TypeId == string.Empty ? "00000" : queryParams.Custom2TypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.CustomType2);

            return baseConditionSet;
        }

        /// <summary>
        /// 自定义分类2条件查询
        /// </summary>
        /// <param name="selectOptions">查询条件显示设置（为null时为缺省状态）</param>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet custom2ConditionSet(List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions)
        {
            // Same as the parameterless custom2ConditionSet, plus display options.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CustomType2;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.Custom2TypeId;
            this.baseConditionSet.labelAlignLength = 4;
            this.baseConditionSet.typeid = queryParams.Custom2TypeId == string.Empty ? "00000" : queryParams.Custom2TypeId;
            // Stored without a null check.
            this.baseConditionSet.selectOptions = selectOptions;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                 .GetSModeCaption(ClientCommonLibrary.Common.BasicType.CustomType2);

            return baseConditionSet;
        }

        /// <summary>
        /// 自定义分类3条件查询
        /// </summary>
        /// <returns></returns>
        public ClientCommonLibrary.Common.ConditionSet custom3ConditionSet()
        {
            // Builds a BasicType.CustomType3 condition. Unlike custom1 and custom2, it applies no
            // "00000" default and also sets text.
            this.baseConditionSet = new ClientCommonLibrary.Common.ConditionSet();

            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CustomType3;
            this.baseConditionSet.paramName = ClientCommonLibrary.Common.ParamsName.Custom3TypeId;
            this.baseConditionSet.labelAlignLength = 4;
            // typeid copies Custom3TypeId directly, so an empty id stays empty. Example: "" gives
            // "", and "X3" gives "X3".
            this.baseConditionSet.typeid = queryParams.Custom3TypeId;
            this.baseConditionSet.caption = ClientCommonLibrary.Common.SysDef
                             .GetSModeCaption(ClientCommonLibrary.Common.BasicType.CustomType3);
            // text gets the same raw id as typeid, the same pattern as the optype builders.
            this.baseConditionSet.text = queryParams.Custom3TypeId;

            // As with every builder, the returned object is also the one left in baseConditionSet.
            return baseConditionSet;
        }
    }
}
