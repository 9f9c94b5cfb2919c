/*
 * Web methods for maintaining mtype classes: reading the list or one record, inserting, updating
 * and proposing the next user code. Reads and writes go through BaseInfoProc stored-procedure
 * wrappers that take positional argument arrays. Both write methods invalidate the "mtype"
 * base-info cache after the procedure call, so cached copies are reloaded on the next read. The
 * same cache key is cleared by BaseIntfService.RefreshBasinfo.
 */
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 商品类别管理
    /// </summary>
    public class MtypeInfoService : PageService
    {
        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void  Initialize()
        {
 	         base.Initialize();
             // Set after base.Initialize, so this value replaces any baseInfoCaption the base
             // already placed in Context. The spaces inside the string are part of the value.
             Context["baseInfoCaption"] = "项   目";
        }


        /// <summary>
        /// 获取商品类别
        /// </summary>
        /// <param name="mtypeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetMtypeList(string mtypeid)
        {
            return BaseInfoProc.GetMtypeList(mtypeid);
        }

        /// <summary>
        /// 保存商品类别
        /// </summary>
        /// <param name="hashObject"></param>
        /// <param name="parid"></param>
        /// <returns></returns>
        [WebMethod]
        public int UpdateMtypeInfo(HashObject hashObject, string parid)
        {
            int result = 0;
            // Arguments are positional: the parent id, then fullname, usercode, remark and namepy
            // from the posted object, then a fixed empty string and 0. Reordering them changes
            // what the procedure receives.
            result = BaseInfoProc.P_Bas_UpdateM(new object[] 
            {
                parid,
                hashObject["fullname"],
                hashObject["usercode"],
                hashObject["remark"],
                hashObject["namepy"],
                "",
                0
            });
            // Runs once the procedure has returned, whatever result it gave. If the procedure
            // throws, this line is skipped and the cache is left as it was.
            XWProfileCache.Current.InvalidateBaseInfoCache("mtype");
            return result;
        }

        /// <summary>
        /// 新增商品类别
        /// </summary>
        /// <param name="hashObject"></param>
        /// <param name="parid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject InsertMtypeInfo(HashObject hashObject, string parid)
        {
            // Same argument order as the update, plus one more trailing empty string. The object
            // the procedure returns is passed back to the client unchanged.
            IHashObject result = BaseInfoProc.P_Bas_InsertM(new object[] 
            {
                parid,
                hashObject["fullname"],
                hashObject["usercode"],
                hashObject["remark"],
                hashObject["namepy"],
                "",
                0,
                ""
            });
            XWProfileCache.Current.InvalidateBaseInfoCache("mtype");
            return result;
        }

        /// <summary>
        /// 获取下一代码
        /// </summary>
        /// <param name="parTypeId"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            // The call is made through the BaseInfo type on a new Mtype, with an empty string as
            // the second argument.
            return ((ServerCommonLibrary.Common.BaseInfo)new Mtype()).GetNextUserCode(parTypeId, "");
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetMtypeInfo(string mtypeid)
        {
            IHashObject hashObject = BaseInfoProc.GetBSBaseInfo(new object[] { "M", mtypeid });
            return hashObject;
        }
    }
}
