/*
 * Exposes one web method that returns the TItemAttribute list built by AnalysisJson.
 */
using System.Collections.Generic;

using System.Web;


using Galbenia.Web.Ajax;
using Galbenia.Web.UI.Silverlight;
using Galbenia.Web.Script;
using Galbenia.Web.Configuration;
using System.Data.SqlClient;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class AppCenterService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取跳转页面的控件属性
        /// </summary>
        /// <returns></returns>
        [WebMethod]       
        public List<TItemAttribute> GetAppCenterAttribute()
        {
            // The list is returned as AnalysisJson gives it, with no filtering or caching here.
            return AnalysisJson.GetAppCenterAttribute();
        }
    }
}
