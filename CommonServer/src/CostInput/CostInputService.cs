/*
 * Gives the cost input page access to system values and period state. Each web method passes
 * straight through to CommonFunc, and Initialize does only the base setup.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.CostInput
{
    public class CostInputService : Galbenia.Web.Ajax.PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 基本接口

        /// <summary>
        /// 取得某项的系统值(全局参数中的其他选项)
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string GetSysValue(string Name)
        {
            return ServerCommonLibrary.Common.CommonFunc.GetSysValue(Name);
        }

        /// <summary>
        /// 设置成本计算的系统值
        /// </summary>
        [WebMethod]
        public void SetSysValue(string Value)
        {
            // The client's value is always stored under the fixed name CostCalc. GetSysValue takes
            // the name from the caller, so the page must pass CostCalc to read this value back.
            ServerCommonLibrary.Common.CommonFunc.SetSysValue("CostCalc", Value);
        }

        /// <summary>
        /// 取得进销存期初状态
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int GetJxcPeriod()
        {
            return ServerCommonLibrary.Common.CommonFunc.GetJxcPeriod();
        }

        /// <summary>
        /// 检查是否已完成期初
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckIniOver()
        {
            return ServerCommonLibrary.Common.CommonFunc.CheckIniOver();
        }
        #endregion
    }
}
