/*
 * Page service that defines no web methods; its Initialize override only runs the base PageService
 * setup.
 */
using Galbenia.Web.Script.UI;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    public class GridFilterExService : PageService
    {
        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion Public Methods
    }
}
