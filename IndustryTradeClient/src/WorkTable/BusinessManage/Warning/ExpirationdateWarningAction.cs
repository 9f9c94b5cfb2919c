/*
 * Expiration-date warning page built on BaseWarningParentAction. It adds no logic of its own
 * beyond loading its layout from a gaml file and returning a null query condition. Anything else
 * it does comes from the base class.
 */
using IndustryTradeServer.WorkTable.BusinessManage.Warning;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// WorktableAction 对象
    /// </summary>
    public class ExpirationdateWarningAction : BaseWarningParentAction<ExpirationdateWarningForm,ExpirationdateWarningServiceProxy>
    {
        #region 页面对象初始化
        /// <summary>
        ///		页面对象初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        #region 拼装查询条件
        /// <summary>
        /// 获取选择框条件
        /// </summary>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Returns null for every queryCondition; no condition is assembled here.
            return null;
        }
        #endregion

        #region 构造函数

        public ExpirationdateWarningAction(ExpirationdateWarningForm form)
            : base(form)
        {
        }

        public ExpirationdateWarningAction()
        {
        }
        #endregion

        #region 自由方法
        protected override ExpirationdateWarningForm CreateForm()
        {
            // The layout path is fixed, so moving or renaming the gaml file breaks form creation.
            return GamlReader.LoadForm<ExpirationdateWarningForm>("WorkTable/BusinessManage/Warning/ExpirationdateWarning.gaml");//绑定界面
        }
        #endregion

        
    }
}
