/*
 * Shows the remaining day count passed as nDay. A missing nDay defaults to 0 and a negative one is
 * raised to 0, so the text never shows a count below zero.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace CommonServer.Dog
{
    public class FailValidMessageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            int nDay = PageParams.GetValue<int>("nDay",0);
            if (nDay < 0)
                nDay = 0;

            Context["timer"] = string.Format("当前剩余{0}天", nDay);
        }
    }
}
