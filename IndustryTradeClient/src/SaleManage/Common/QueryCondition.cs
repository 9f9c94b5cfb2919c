/*
 * Builds the filter-field lists for the batch-print screens of sales bills, with one public method
 * per bill kind. Each method appends ConditionSet entries to the inherited returnCondition and
 * returns that same object. Most entries come from helper methods inherited from
 * ReportQueryCondition; the rest are built by hand in the inherited baseConditionSet field, with
 * starting values read from the inherited queryParams. All nine methods end with the same run of
 * entries: summary, a second person filter, begin and end dates, and the checkbox for including
 * unaudited bills. Before that run, each bill kind picks its own lookup filters and warehouse
 * caption.
 */
using System;
using System.Collections.Generic;
using CommonClient;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using System.Windows;

namespace IndustryTradeClient.SaleManage.Common
{
    //线性集成销售单据一体化查询条件
    public class QueryCondition : ReportQueryCondition
    {
        /// <summary>
        /// Leaves queryParams to whatever the base class gives it. The builder methods read
        /// Summary, ShowBill and more from queryParams, so an instance made this way needs that
        /// field set before any builder runs.
        /// </summary>
        public QueryCondition()
        { }
        /// <summary>
        /// Hands the stored query parameters to the base class, and the builders later read their
        /// initial field values from them.
        /// </summary>
        public QueryCondition(TBasicParams queryParams)
            : base(queryParams)
        { }

        /// <summary>
        /// Filter list for the offer batch print: the lookup filters come first, then the bill
        /// number and the shared closing run. This is the only sales-document variant here with no
        /// warehouse filter.
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleOfferBatchPrintQueryCondition()
        {
            // The two match modes, equal (等于) and contains (包含), are given to every lookup helper
            // in this method. Changing this list changes the choices on all of them at once.
            List<BaseSelectOption> _options = new List<BaseSelectOption>() {BaseSelectOption.等于,BaseSelectOption.包含  };

            // The spaces inside captions such as "经 办 人" are part of the caption string passed to
            // the helper. They are not separators.
            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.bstypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            // Entries go into conditionSetType in call order, so moving a line here moves the
            // field in the resulting list.
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            // The field is replaced with a new ConditionSet before it is configured. Afterwards it
            // holds only the most recently hand-built entry.
            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            // The summary box starts with the summary saved in queryParams, so a reopened query
            // shows the last value entered.
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            // A second person lookup built by etype2ConditionSet, captioned "制 单 人" (bill maker).
            // It is separate from the handler filter added first.
            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            // The begin and end date entries are always added as a pair, begin first.
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            // Convert.ToBoolean turns the saved ShowBill value into the checkbox state. If the
            // value cannot be converted, the call throws and no condition is returned.
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            // The checkbox is matched with Equal, unlike the lookups, which offer both equal and
            // contains.
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            // The method returns the instance's own returnCondition and never clears it. A second
            // builder call on the same instance returns a list that also holds the first call's
            // entries.
            return this.returnCondition;
        }
        /// <summary>
        /// Filter list for the sales-order batch print. It follows the offer layout, with one
        /// addition: a warehouse lookup captioned "发货仓库" (shipping warehouse).
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleOrderBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.bstypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            // The warehouse lookup sits between dtypeConditionSet and the bill number. Its caption
            // is the only thing that differs from the return-bill variant.
            this.returnCondition.conditionSetType.Add(this.ktypeConditionSet(_options, "发货仓库"));
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            // Same checkbox as in every builder: its state comes from queryParams.ShowBill.
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// Filter list for the sales-bill batch print. It uses the same entries and order as the
        /// sales-order list, including the "发货仓库" warehouse caption.
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.bstypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.ktypeConditionSet(_options, "发货仓库"));
            // The bill-number entry comes from the inherited BillNumberConditionSet. It takes no
            // option list, unlike the lookups above it.
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// Filter list for the sales-return batch print. It matches the sales-bill list except for
        /// the warehouse caption.
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleBackBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.bstypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            // A return uses "收货仓库" (receiving warehouse) where the sales and order lists use
            // "发货仓库".
            this.returnCondition.conditionSetType.Add(this.ktypeConditionSet(_options, "收货仓库"));
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// 发票批量打印列表查询条件
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleInvoiceBatchPrintQueryCondition()
        {
            // Filter list for the invoice batch print. It starts with three invoice-only entries
            // (invoicing mode, issuer, invoice number), then continues with the usual lookups and
            // the shared closing run.
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "开票方式";
            // A drop list rather than a lookup. Its choices are fixed by the two items added
            // below.
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.DropListType;
            this.baseConditionSet.paramName = ParamsName.开票方式;
            // Item keys are "0" for 按单据 (by bill) and "1" for 按存货 (by inventory). Code that reads
            // the chosen key depends on these two strings.
            this.baseConditionSet.dropListData.Add(new DropDataList("0", "按单据"));
            this.baseConditionSet.dropListData.Add(new DropDataList("1", "按存货"));
            // The saved value for this drop list is taken from queryParams.Comment and placed in
            // typeid.
            this.baseConditionSet.typeid = queryParams.Comment;
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);
            
            // The same etype helper as the handler filter elsewhere, captioned "开 票 人" (invoice
            // issuer) here.
            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "开 票 人"));

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "发 票 号";
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.paramName = ParamsName.发票号;
            // The invoice number starts from queryParams.BillNumber1. The ordinary bill-number
            // entry added later by BillNumberConditionSet is a separate field.
            this.baseConditionSet.text = queryParams.BillNumber1;
            // The invoice number is matched with Equal only; the box is not given the contains
            // option.
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);
            
            this.returnCondition.conditionSetType.Add(this.bstypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            // This invoice list has both the invoice-number box and the bill-number entry, in that
            // order.
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// Filter list for one of the WT batch prints. It opens with a bctype lookup captioned
        /// "收货单位" (receiving unit) and has no bstypeConditionSet entry.
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleWTBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            // bctypeConditionSet takes a caption, so the same helper labels this unit as
            // receiving, sending, settlement or customer in the WT variants.
            this.returnCondition.conditionSetType.Add(this.bctypeConditionSet(_options, "收货单位"));
            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            // The warehouse caption matches the sales-bill list: "发货仓库".
            this.returnCondition.conditionSetType.Add(this.ktypeConditionSet(_options, "发货仓库"));
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// The return counterpart of the WT list above. It swaps both captions: "发货单位" for the unit
        /// and "收货仓库" for the warehouse.
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleBackWTBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            // Caption "发货单位" (sending unit). The list's other entries and their order match the WT
            // list.
            this.returnCondition.conditionSetType.Add(this.bctypeConditionSet(_options, "发货单位"));
            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.ktypeConditionSet(_options, "收货仓库"));
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// WT settlement list. The unit is captioned "结算单位", and this list has no warehouse filter.
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSettleAccountWTBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() { BaseSelectOption.等于, BaseSelectOption.包含 };

            this.returnCondition.conditionSetType.Add(this.bctypeConditionSet(_options, "结算单位"));
            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            // With no warehouse entry, the bill number follows dtypeConditionSet directly.
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
        /// <summary>
        /// WT price-change list. It has the same shape as the settlement list, but the unit lookup
        /// is captioned "客    户" (customer).
        /// </summary>
        public ClientCommonLibrary.Common.Condition BillSaleChangePriceWTBatchPrintQueryCondition()
        {
            List<BaseSelectOption> _options = new List<BaseSelectOption>() {BaseSelectOption.等于,BaseSelectOption.包含  };

            // The wide spacing inside "客    户" is part of the caption string.
            this.returnCondition.conditionSetType.Add(this.bctypeConditionSet(_options, "客    户"));
            this.returnCondition.conditionSetType.Add(this.etypeConditionSet(_options, "经 办 人"));
            this.returnCondition.conditionSetType.Add(this.dtypeConditionSet(_options));
            this.returnCondition.conditionSetType.Add(this.BillNumberConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.paramName = ParamsName.摘要;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.AutoTextBox;
            this.baseConditionSet.caption = "摘      要";
            this.baseConditionSet.text = queryParams.Summary;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            this.returnCondition.conditionSetType.Add(this.etype2ConditionSet(_options, "制 单 人"));
            this.returnCondition.conditionSetType.Add(this.beginDateConditionSet());
            this.returnCondition.conditionSetType.Add(this.endDateConditionSet());

            this.baseConditionSet = new ConditionSet();
            this.baseConditionSet.caption = "是否包含未审核单据";
            this.baseConditionSet.paramName = ParamsName.是否包含未审核单据;
            this.baseConditionSet.baseType = ClientCommonLibrary.Common.BasicType.CheckBox;
            // As in every builder, the unaudited-bills checkbox is the final entry.
            this.baseConditionSet.isChecked = Convert.ToBoolean(queryParams.ShowBill);
            this.baseConditionSet.queryType = LabelQueryType.Equal;
            this.returnCondition.conditionSetType.Add(this.baseConditionSet);

            return this.returnCondition;
        }
    }
}
