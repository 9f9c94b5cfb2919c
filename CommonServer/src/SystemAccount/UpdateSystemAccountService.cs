/*
 * Page service with no members of its own; all of its behaviour comes from PageService.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.SystemAccount
{
    public class UpdateSystemAccountService : PageService
    {

    }
}
