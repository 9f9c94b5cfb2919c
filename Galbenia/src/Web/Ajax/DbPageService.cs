using Galbenia.Web.Script;

namespace Galbenia.Web.Ajax
{
    /// <summary>A service whose page shows paged grids; it finds their pagers by id.</summary>
    public class DbPageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            InternalInitialize();
        }

        protected internal virtual void InternalInitialize()
        {
        }

        public PagerDataSource GetPagerDataSource(string pagerId)
        {
            return DbPagerInfo.GetPagerDataSource(pagerId);
        }
    }
}
