using Galbenia.Web.Script;

namespace Galbenia.Web.Ajax
{
    /// <summary>
    /// A service the ".ajax" handler creates by its type name and whose [WebMethod] members it
    /// calls, without a page of its own (PageService adds the page's parameters).
    /// </summary>
    public class WebService : Page
    {
    }
}
