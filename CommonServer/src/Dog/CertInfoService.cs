/*
 * Copies the CertCode and SafeCode page parameters into the page context after base
 * initialization, so the page can read them.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Dog;
using System.Data;
using ServerCommonLibrary.Common;

namespace CommonServer.Dog
{
    public class CertInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["CertCode"] = this.PageParams.GetValue<string>("CertCode");
            this.Context["SafeCode"] = this.PageParams.GetValue<string>("SafeCode");
        }
    }
}
