/*
 * Prepares the customer edit page: after base setup it puts the customer record to edit and a
 * child flag into the page context.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 客户管理的中间层
    /// </summary>
    public class CustomerInfoService : BaseSimpleTypeInfoService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            // A missing copyId defaults to "00000" and so matches here. A plain Add therefore
            // starts from an empty record, while an edit, or an add that copies a record, reuses
            // the passed baseData.
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["CustomerDetail"] = new HashObject();
            else
                Context["CustomerDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");
        }
    }
}
