/*
 * Builds the bill-selector page for choosing source bills by bill type. Initialize first rewrites
 * the page parameters, then sets Context flags that decide which columns the header grid and the
 * detail grid show, and finally stores a paged header data source. The header source keeps its
 * parameters and runs the header stored procedure only when its DoQuery is called. GetDetail is a
 * separate web call that returns the detail line numbers for a chosen query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 单据选择
    /// </summary>
    public class BuyBillByVchTypeService : BaseBillSelectorService
    {
        /// <summary>
        /// The order matters: IniQueryParam writes BTypeId into PageParams before the clones below
        /// are taken, and both grid-mode methods must run before the page reads their Context
        /// flags.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IniQueryParam();
            IniNdxGridColumnMode();
            IniDetailGridColnmuMode();

            // The clones are taken after IniQueryParam, so any BTypeId it wrote is in them, and
            // the showqty flag below is set on the clone given to the header source rather than on
            // PageParams.
            IHashObject ndxParam = PageParams.Clone();
            IHashObject detailParam = PageParams.Clone();

            //调整对账单要求不显示合计数量
            if (PageParams.GetValue<string>("sourcevchtype") == "48") ndxParam["showqty"] = false;

            // The header source only keeps the connection string and parameters here; the query
            // itself runs later in DoQuery.
            Context["NdxData"] = new JxcBillNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxParam);
        }

        /// <summary>
        /// For three exact (sourcevchtype, vchtype) pairs, this copies the partner id from CTypeId
        /// or STypeId into BTypeId, so the header query can filter on one key. Any other pair
        /// leaves BTypeId unchanged. A missing source key yields "".
        /// </summary>
        private void IniQueryParam()
        {
            // The "0" defaults mean a missing key matches none of the three pairs.
            var vchType = PageParams.GetValue<string>("vchtype", "0");
            var sourceVchType = PageParams.GetValue<string>("sourcevchtype", "0");

            //采购退货 引用 进货明细
            if (sourceVchType == "45" && vchType == "11")
            {
                PageParams["BTypeId"] = PageParams.GetValue<string>("CTypeId", "");
                //销售订单 引用 销售发货明细
            }
            else if (sourceVchType == "6" && vchType == "34")
            {
                PageParams["BTypeId"] = PageParams.GetValue<string>("STypeId", "");
                //委托加工订单 引用 委托加工入库明细
            }
            else if (sourceVchType == "38" && vchType == "37")
            {
                PageParams["BTypeId"] = PageParams.GetValue<string>("STypeId", "");
            }
        }

        /// <summary>
        /// Every header-grid flag is reset to false first, and each branch below only turns some
        /// on, so a flag a branch does not name stays hidden.
        /// </summary>
        private void IniNdxGridColumnMode()
        {
            Context["SelectColumnShow"] = false;
            Context["BillTypeShow"] = false;
            Context["TotalShow"] = false;
            Context["TrafficShow"] = false;
            Context["AssembleShow"] = false;
            Context["InsureShow"] = false;
            Context["OtherShow"] = false;
            Context["BtypeShow"] = false;
            Context["KtypeShow"] = false;
            Context["Ktype2Show"] = false;
            Context["WallaShow"] = false;
            Context["InputShow"] = false;
            Context["SelectNumberShow"] = false;
            Context["TypeShow"] = false;
            Context["ToDateShow"] = false;
            Context["ShowGridMode"] = false;

            // These are the default bound field names; only the 150/151 branch overrides
            // BillTypeDataField.
            Context["WallaDataField"] = "efullname";
            Context["InputDataField"] = "ofullname";
            Context["BillTypeDataField"] = "vchname";
            Context["TotalReplaceText"] = "";

            var vchType = PageParams.GetValue<string>("vchtype", "");
            var sourceVchType = PageParams.GetValue<string>("sourcevchtype", "");
            // Totals are masked with "***" when the user lacks the cost-view right for the
            // function number mapped from vchtype. There are two routes: a listed vchtype and
            // sourcevchtype pair, or a vchtype in CostViewVchTypes with sourcevchtype <= 0. The
            // second test parses both values with no guard, so both must be integer strings.
            if (CommonFunc.CheckExists(vchType, "150,151,34,11") && CommonFunc.CheckExists(sourceVchType, "34,161,6,11,45") && !CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(int.Parse(vchType))))
                Context["TotalReplaceText"] = "***";
            if (BillBasicConfig.CostViewVchTypes.Contains(int.Parse(vchType)) && int.Parse(sourceVchType) <= 0 && !CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(int.Parse(vchType))))
                Context["TotalReplaceText"] = "***";

            //追加 和 调入调出
            if (CommonFunc.CheckExists(vchType, "150,151"))
            {
                Context["SelectColumnShow"] = true;
                Context["ShowGridMode"] = true;
                Context["BtypeShow"] = true;
                Context["KtypeShow"] = true;
                Context["TypeShow"] = true;
                Context["WallaShow"] = true;
                Context["InputShow"] = true;
                Context["BillTypeDataField"] = "cdjtype";
                // The date-to column shows only when isbuysalevchtype is exactly 1; a missing key
                // defaults to 0 and hides it.
                Context["ToDateShow"] = PageParams.GetValue<int>("isbuysalevchtype", 0) == 1;
            }
            else if (vchType == "37")
            {
                Context["SelectColumnShow"] = true;
                Context["TrafficShow"] = true;
                Context["AssembleShow"] = true;
                Context["InsureShow"] = true;
                Context["OtherShow"] = true;
            }
            else
            {
                Context["BillTypeShow"] = true;
                // For example, vchtype "16" hides totals whatever the source type is, and source
                // "48" hides them for any vchtype that reaches this branch.
                Context["TotalShow"] = vchType != "16" && sourceVchType != "48";
                Context["WallaShow"] = true;
                Context["InputShow"] = true;
                Context["SelectNumberShow"] = CommonFunc.CheckExists(sourceVchType, "26,48");
                // The partner column shows only for the pairs 11/45 and 34/6, the same two pairs
                // IniQueryParam maps into BTypeId. The 37/38 pair takes the vchtype "37" branch
                // above instead.
                Context["BtypeShow"] = (vchType == "11" && sourceVchType == "45") || (vchType == "34" && sourceVchType == "6");
                //领料计划为领料单选单头
                if (vchType == "21" && sourceVchType == "48")
                {
                    Context["Ktype2Show"] = true;
                }
            }
        }

        /// <summary>
        /// Chooses which of the numbered detail layouts ShowGridMode1..ShowGridMode9 are visible,
        /// and sets the arrival captions. These keys are separate from the unnumbered ShowGridMode
        /// flag set for the header grid.
        /// </summary>
        private void IniDetailGridColnmuMode()
        {
            Context["DetailReplaceText"] = "";
            Context["Caption1"] = "已到货数量";
            Context["Caption2"] = "未到货数量";

            var vchType = PageParams.GetValue<string>("vchtype", "");
            var isbuysaleVchtype = PageParams.GetValue<string>("isbuysalevchtype", "0");
            var sourcevchtype = PageParams.GetValue<string>("sourcevchtype", "");
            // i runs from 1 to 9, which resets exactly ShowGridMode1 through ShowGridMode9.
            for (int i = 1; i < 10; i++)
            {
                Context[string.Format("ShowGridMode{0}", i)] = false;
            }

            if (CommonFunc.CheckExists(vchType, "150,151,34,11") && CommonFunc.CheckExists(sourcevchtype, "34,161,6,11,45") && !CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(int.Parse(vchType))))
                Context["DetailReplaceText"] = "***";

            // resulttype is tested first, so resulttype 2 shows only layout 1 even when
            // sourcevchtype is "171".
            if (PageParams.GetValue<int>("resulttype", 0) == 2) //序列号出库单，序列号明细表
            {
                Context["ShowGridMode1"] = true;
            } 
            else if (sourcevchtype == "171") //调拨指令单
            { 
                Context["ShowGridMode1"] = true;
                Context["ShowGridMode9"] = true;
            }
            else
            {

                Context["ShowGridMode2"] = true;

                // isbuysalevchtype is compared as a string. For example, "2" with source "11"
                // turns on layouts 2, 3 and 4 and switches both captions to the shipped wording.
                if (CommonFunc.CheckExists(isbuysaleVchtype, "1,2,6"))
                {
                    Context["ShowGridMode3"] = true;
                    if (CommonFunc.CheckExists(sourcevchtype, "34,161,11,25")) Context["ShowGridMode4"] = true;
                    if (CommonFunc.CheckExists(sourcevchtype, "11,25"))
                    {
                        Context["Caption1"] = "已发货数量";
                        Context["Caption2"] = "未发货数量";
                    }
                }
                else
                {
                    Context["ShowGridMode5"] = true;
                    // Layouts 6 and 7 are exclusive: exactly one of them turns on in this branch.
                    if (CommonFunc.CheckExists(isbuysaleVchtype, "3,11")) Context["ShowGridMode6"] = true;
                    else Context["ShowGridMode7"] = true;
                    // This flag is assigned a bool directly, so it is explicitly true or false
                    // here.
                    Context["ShowGridMode8"] = CommonFunc.CheckExists(vchType, "34,11");
                }
            }
        }

        /// <summary>
        /// Returns the dlyorder value of each row from the detail procedure, in row order. When the
        /// procedure returns no rows, the result is an empty ArrayList.
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IList GetDetail(HashObject queryParams)
        {
            DataTable dataTable = BillProcFactory.P_BS_JXC_DlyDetailQueryAllot(queryParams);
            IList result = new ArrayList();
            if (dataTable.Rows.Count <= 0)
            {
                return new ArrayList();
            }
            else
            {
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    result.Add(dataTable.Rows[i]["dlyorder"]);
                }
                return result;
            }
        }
    }

    /// <summary>
    /// 行数据
    /// </summary>
    [Serializable]
    [DelayQuery]
    public class JxcBillNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// value is the connection string handed to the base pager; queryParams is kept for
        /// DoQuery.
        /// </summary>
        public JxcBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// The supplied dbHelper is not used; the rows come from the header stored procedure,
        /// called with the parameters captured at construction.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return LoadDataByProc(queryParams);
        }


        private DataTable LoadDataByProc(HashObject param)
        {
            return BillProcFactory.P_JXC_DlyNdxQueryAllot(param);
          
        }

    }

}
