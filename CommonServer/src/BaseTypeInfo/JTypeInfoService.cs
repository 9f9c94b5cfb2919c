/*
 * Backs the settlement-method (jtype) setup page. Initialize chooses an empty record for a plain
 * add, or the caller's baseData for an edit or copy. The insert and update methods pass the form
 * fields positionally to BaseInfoProc. Each of them then invalidates the "jtype" base-info cache,
 * so later reads reload the changed list.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
namespace CommonServer.BaseTypeInfo
{
    public class JtypeInfoService : PageService
    {

        public override void Initialize()
        {
            base.Initialize();           
            base.Context["baseInfoCaption"] = "结算方式设置";
            //载入时是添加轻量型第一级则不加载数据
            // copyId=='00000':表示不是复制操作，执行添加/编辑操作
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            // copyId defaults to "00000", so only a non-copy add starts from an empty record.
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["JTypeDetail"] = new HashObject();
            else
                Context["JTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
        }

        /// <summary>
        /// 根据J类型ID获取j类表
        /// </summary>
        /// <param name="jtypeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetJtypeList(string jtypeid)
        {
            return BaseInfoProc.GetJtypeList(jtypeid);
        }

        /// <summary>
        /// 更新结算方式
        /// </summary>
        /// <param name="hashObject"></param>
        /// <param name="parid"></param>
        /// <returns></returns>        
        [WebMethod]
        public int UpdateJtypeInfo(HashObject hashObject, string parid)
        {
            int retValue = 0;
            // The array order (parid, fullname, usercode, remark, namepy) must match the
            // procedure's parameter order, because values are bound by position.
            retValue = BaseInfoProc.P_Bas_UpdateJ(new object[] { 
                    parid, hashObject["fullname"], hashObject["usercode"], 
                    hashObject["remark"], hashObject["namepy"] });
            // The cache is cleared after the write so that cached settlement-method lists do not
            // keep the old values.
            XWProfileCache.Current.InvalidateBaseInfoCache("jtype");
            return retValue;
        }


        /// <summary>
        /// 新增结算方式
        /// </summary>
        /// <param name="hashObject"></param>
        /// <param name="parid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject InsertJtypeInfo(HashObject hashObject, string parid)
        {
            // The insert array repeats the update order and adds an empty string as a sixth
            // element. The procedure's result is returned unchanged.
            IHashObject obj = BaseInfoProc.P_Bas_InsertJ(new object[] {
                parid, hashObject["fullname"], hashObject["usercode"], 
                hashObject["remark"],hashObject["namepy"], ""});
            XWProfileCache.Current.InvalidateBaseInfoCache("jtype");
            return  obj;   
        }

        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            // Reuses the Btype code generator with an empty second argument to suggest the next
            // user code under the given parent.
            return new Btype().GetNextUserCode(parTypeId, "");
        }
        
    }
}
