/*
 * After the base initialization, copies the string page parameter "title" into the Context under
 * the same key.
 */
namespace CommonServer.CommonBox
{
    public class CheckBoxListService : Galbenia.Web.Ajax.PageService
    {

        #region 生命周期函数

        public override void Initialize()
        {
            base.Initialize();
            this.Context["title"] = this.PageParams.GetValue<string>("title");
        }

        #endregion
    }
}
