/*
 * Shows the remaining days: the nDay page parameter, 0 when absent, is clamped at 0, so -3
 * displays "当前剩余0天".
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Web;
using ServerCommonLibrary.Dog;
using ServerCommonLibrary.Proc;

namespace CommonServer.Dog
{
    /// <summary>
    /// 自动更新有效期剩余天数提示
    /// </summary>
    public class UpValidMessageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            int nDay = PageParams.GetValue<int>("nDay", 0);
            if (nDay < 0)
                nDay = 0;
            Context["timer"] = String.Format("当前剩余{0}天", nDay);
        }
    }
}
