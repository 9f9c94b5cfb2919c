using System;
using Galbenia.Web.Script;

namespace Galbenia.Web.Ajax
{
    /// <summary>
    /// The base of every server service. The ".ajax" handler creates the service by its type
    /// name, hands it the page's parameters, calls Initialize and then the [WebMethod] member
    /// named in the URL with the request's parameters.
    /// </summary>
    public class PageService : WebService
    {
        /// <summary>The page's PageParams.</summary>
        protected HashObject pageParams = new HashObject();

        static IGridInfoProcessor gridInfoProcessor;

        /// <summary>What turns a grid's information from the client into the grid's configuration.</summary>
        public static IGridInfoProcessor GridInfoProcessor
        {
            get { return gridInfoProcessor; }
        }

        public static void RegisterGridInfoProcessor(IGridInfoProcessor processor)
        {
            gridInfoProcessor = processor;
        }

        /// <summary>The parameters the page was opened with.</summary>
        public HashObject PageParams
        {
            get { return pageParams; }
            set { pageParams = value ?? new HashObject(); }
        }

        /// <summary>Called before the page opens; throws when the page may not be opened.</summary>
        protected virtual void CheckFormCanOpen(IHashObject pageParams)
        {
        }

        /// <summary>The handler's call when the page of this service opens with its parameters.</summary>
        internal void CheckCanOpen(IHashObject pageParams)
        {
            CheckFormCanOpen(pageParams);
        }
    }
}
