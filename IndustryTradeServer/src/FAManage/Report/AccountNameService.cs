/*
 * Sets the page title and input label from the cMode page parameter: "0" selects the account-book
 * wording and "1" the summary wording. Any other value leaves both unset.
 */
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.FAManage.Report {
    public class AccountNameService : PageService {
        public override void Initialize() {
            base.Initialize();

            //我的账簿
            if (PageParams.GetValue<string>("cMode") == "0") {
                Context["title"] = "我的账簿";
                Context["label"] = "请输入我的账簿名称：";
            }
                //我的摘要
            else if (PageParams.GetValue<string>("cMode") == "1") {
                Context["title"] = "我的摘要";
                Context["label"] = "请输入我的摘要名称：";
            }
        }
    }
}
