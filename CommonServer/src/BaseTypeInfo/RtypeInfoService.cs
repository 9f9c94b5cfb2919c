/*
 * Prepares the supplier type edit page: after base setup it stores the record to edit and a child
 * flag in the page context.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 供应商类型管理的中间层
    /// </summary>
    public class RtypeInfoService : BaseSimpleTypeInfoService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["RTypeDetail"] = new HashObject();
            else
                Context["RTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            // Stores the negation of the HasChild parameter, so a missing parameter (false) yields
            // true.
            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");
        }
    }
}
