/*
 * Page service with no logic of its own, since Initialize only runs the base class initialization.
 */
namespace CommonServer.CommonBox
{
    public class InputNumBoxService : Galbenia.Web.Ajax.PageService
    {

        #region 生命周期函数

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

    }
}
