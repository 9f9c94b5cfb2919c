/*
 * Prepares the WTypeInfo form. In add mode with no copy source it starts from an empty detail
 * object; otherwise it uses the baseData passed in by the page. It also gives the page the inverse
 * of the HasChild parameter.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 对应WTypeInfo页面的前台Form的WebService
    /// </summary>
    public class WTypeInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            base.Initialize();
            OperationMode mode = PageParams.GetValue<OperationMode>("cMode");
            // copyId is compared with the same value used as its default, so an add with no copyId
            // counts as a fresh add.
            if (mode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["WTypeDetail"] = new HashObject();
            else
                Context["WTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");

            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");

        }
    }
}
