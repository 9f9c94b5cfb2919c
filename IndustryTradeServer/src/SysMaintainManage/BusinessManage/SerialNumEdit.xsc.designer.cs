using System.Data;

using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage {
    /// <summary>
    /// 序列号自动生成规则
    /// </summary>
    public class SerialNumEditService : PageService {
        public override void Initialize() {
            base.Initialize();
            Context["FromData"] = PageParams.GetValue<IHashObject>("BaseData");
            Context["Title"] = GetTitle();
        }

        /// <summary>
        /// 取标题
        /// </summary>
        private string GetTitle() {
            string title = "{0}序列号自动生成规则";
            if (PageParams.GetValue<string>("cMode") == "A") {
                title = string.Format(title, "新增");
            } else
                title = string.Format(title, "修改");
            return title;
        }
        /// <summary>
        /// 保存序列号自动生成规则
        /// </summary>
        [WebMethod]
        public int SaveSerialNumber(IHashObject param) {
            return BaseInfoProc.P_XIWA_SerialNumberRules(param);
        }
    }
}
