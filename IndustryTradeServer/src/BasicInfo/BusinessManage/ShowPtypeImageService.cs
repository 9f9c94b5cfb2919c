/*
 * Page service for the product image page that adds nothing to the base PageService and only runs
 * the base initialization.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.Web.Services;
using CommonServer.Report;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class ShowPtypeImageService : Galbenia.Web.Ajax.PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
