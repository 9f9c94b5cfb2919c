/*
 * Page service whose Initialize only runs the base PageService setup, adding no context data or
 * web methods.
 */
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script.Internal;
using Galbenia.Web.Common;

namespace Galbenia.XiWa.UI
{
    public class ColorPaletteService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
