/*
 * Drives the query-condition form for a material-code balance report by extending a shared query
 * base action at fixed hook points. Each override runs the base step first and then handles the
 * edtMtype selector. It clears the selector for the root node, restores it and the period or date
 * range from a saved condition hash, writes it back into that hash, and passes its id on as
 * is_Xtypeid. SetSummaryQueryParam writes the keys that SetValueForNode later reads, so the two
 * must change together.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeMutilColBalanceQueryAction : AssReportQueryParentAction<MtypeMutilColBalanceQueryForm, MtypeMutilColBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Passes only the Detail select option to the material selector's page.
            Form.edtMtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Detail };
        }

        /// <summary>
        /// 给物料科目编码Tree的根节点赋值
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // Both the value and the display text are blanked, so SetCondition later sends an
            // empty is_Xtypeid.
            Form.edtMtype.Value = "";
            Form.edtMtype.Text = "";
        }

        /// <summary>
        /// 给物料科目编码Tree的明细节点赋值
        /// </summary>
        /// <param name="hs">条件参数hashObject</param>
        protected override void SetValueForNode(IHashObject hs)
        {
            // condition07 is read twice: as an int defaulting to 1 for the period-or-date switch,
            // and as a string for the branch below. Only the exact string "1" restores period
            // values; any other value restores begin and end dates from condition01 and
            // condition02.
            periodOrDate.Value = hs.GetValue<int>("condition07", 1);
            beginPeriod.DefaultSelIndex0 = true;
            endPeriod.DefaultSelIndex0 = true;
            if (hs.GetValue<string>("condition07") == "1")
            {
                DoDateQueryCheck(true);
                beginPeriod.Value = hs.GetValue<string>("condition01");
                endPeriod.Value = hs.GetValue<string>("condition02");
            }
            else
            {
                DoDateQueryCheck(false);
                beginDate.Value = hs.GetValue<DateTime>("condition01");
                endDate.Value = hs.GetValue<DateTime>("condition02");
            }
            // The checkbox is ticked only when condition03 equals 1, which is also its default
            // when the key is absent.
            chkAccount.IsChecked = hs.GetValue<int>("condition03", 1) == 1;
            Form.edtMtype.Value = hs["condition04"].ToString();
            Form.edtMtype.Text = hs["condition05"].ToString();
            //当供应商已被帐套删除时，树节点就不再高亮显示
            foreach (TreeNode tn in myAtype.ChildNodes)
            {
                // Matches the node's display text against condition06. The first match is selected
                // and given its image, and with no match the tree selection is left unchanged.
                if ((tn.Text).Equals(hs["condition06"].ToString()))
                {
                    myAtype.SelectedNode = tn;
                    SetAtypeTreeNodeImage(tn, myAtype.SelectedNode);
                    break;
                }
            }
        }

        /// <summary>
        /// 检验条件界面预处理选项
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
        }

        /// <summary>
        /// 检验打印界面预处理选项
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
        }

        /// <summary>
        /// 保存摘要条件
        /// </summary>
        /// <param name="as_mode">查询模式</param>
        /// <param name="param">条件参数hashObject</param>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            // This must follow the base call. Whatever the base stored under condition09 moves to
            // condition07, the key SetValueForNode reads as the period-or-date switch, and
            // condition09 is then emptied.
            param["condition07"] = param["condition09"];
            param["condition09"] = "";
            param["condition04"] = Form.edtMtype.Value;
            param["condition05"] = Form.edtMtype.Text;

        }

        /// <summary>
        /// 进入打印界面所需参数
        /// </summary>
        protected override void SetCondition()
        {
            base.SetCondition();
            // Only the display text decides here: blank or whitespace-only text sends an empty id
            // even if Value still holds one.
            PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtMtype.Text.Trim()) ? "" : Form.edtMtype.Value;
        }
        #region 构造函数
        public MtypeMutilColBalanceQueryAction(MtypeMutilColBalanceQueryForm form)
            : base(form)
        {
        }

        public MtypeMutilColBalanceQueryAction()
        {
        }

        protected override MtypeMutilColBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeMutilColBalanceQueryForm>(@"FAManage/Report/AssReport/MtypeReport/MtypeMutilColBalanceQuery.gaml");
        }
        #endregion
    }
}
