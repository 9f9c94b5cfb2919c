/*
 * Declares a class with only an empty public constructor, so it holds no state and offers no
 * behaviour.
 */
using Global = ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using ServerCommonLibrary;
using ServerCommonLibrary.Bills;


using IndustryTradeServer.FAManage.DAL.BusinessManage;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Common
{
    public class QueryClassService
    {
        public QueryClassService()
        {
 

        }
    }
}
