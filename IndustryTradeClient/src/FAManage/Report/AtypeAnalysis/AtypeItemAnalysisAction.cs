/*
 * Runs an account item analysis report on top of its parent action: it loads the form, sets the
 * module code, and reruns the report from page parameters. Querying opens a condition dialog on a
 * copy of the parameters and takes the edited copy back on Ok. Both querying and refreshing then
 * copy the level, account SQL, data type, ledger and period parameters into inherited fields,
 * update the condition text and call MainRun(false).
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    /// <summary>
    /// 科目项目分析表
    /// </summary>
    public class AtypeItemAnalysisAction:
        AtypeAnalysisParentAction<AtypeItemAnalysisForm,AtypeItemAnalysisServiceProxy>
    {
        #region 初始化
        public AtypeItemAnalysisAction(AtypeItemAnalysisForm form)
            : base(form)
        {
        }

        public AtypeItemAnalysisAction()
        {
        }

        protected override AtypeItemAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeItemAnalysisForm>("FAManage/Report/AtypeAnalysis/AtypeItemAnalysis.gaml");
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        public override void Initialize()
        {
            //模块缩写
            ModuleName = "MAFX";
            // ModuleName is set before base.Initialize so that the base already has MAFX during
            // its setup.
            base.Initialize();
        }

        #endregion

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void btnQueryClick(object sender, EventArgs e)
        {
            AtypeItemAnalysisConditionAction query = new AtypeItemAnalysisConditionAction();
            // The dialog edits a clone, so closing it without Ok leaves this report's parameters
            // unchanged.
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
            {
                // The returned parameters are cloned again, which keeps the dialog's copy separate
                // from this form's.
                Form.PageParams = query.Form.PageParams.Clone();
                //获取查询条件
                ii_level = PageParams.GetValue<int>("ii_level");//10-全部科目；11-间接科目（非明细科目）12-明细科目
                is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
                is_DataType = PageParams.GetValue<string>("is_DataType");
                ii_Account = PageParams.GetValue<int>("ii_Account");//账本Id
                is_STime = PageParams.GetValue<string>("is_STime");//开始期间
                is_ETime = PageParams.GetValue<string>("is_ETime");//结束期间

                SetConditionInfo();
                MainRun(false);
            };
        }

        /// <summary>
        /// 刷新按钮
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {

            //获取查询条件
            ii_level = PageParams.GetValue<int>("ii_level");//10-全部科目；11-间接科目（非明细科目）12-明细科目
            is_XtypeIDSQL = PageParams.GetValue<string>("is_XtypeIDSQL");
            is_DataType = PageParams.GetValue<string>("is_DataType");
            ii_Account = PageParams.GetValue<int>("ii_Account");//账本Id
            is_STime = PageParams.GetValue<string>("is_STime");//开始期间
            is_ETime = PageParams.GetValue<string>("is_ETime");//结束期间

            // These repeat the query handler's steps using the current PageParams, so the report
            // reruns without asking for new conditions.
            SetConditionInfo();
            MainRun(false);
        }
    }
}
