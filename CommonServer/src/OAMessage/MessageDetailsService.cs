/*
 * Sets Context text from the vchtype page parameter: one label for 901 or 903, the other label for
 * any other value.
 */
using Galbenia.Web.Ajax;

namespace CommonServer.OAMessage
{
    public class MessageDetailsService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            int vchtype = PageParams.GetValue<int>("vchtype");
            if (vchtype == 901 || vchtype == 903)
                Context["text"] = "审核单据";
            else
                Context["text"] = "调阅单据";
        }
    }
}
