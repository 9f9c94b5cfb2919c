/*
 * Manages brand type records. Initialize prepares the edit page the same way as the other type
 * services. QType packs the form values into a fixed seven-slot argument array. A new brand goes
 * through the dedicated insert procedure followed by a cache invalidation, while an edit goes
 * through the inherited CallProc.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 品牌类型管理的中间层
    /// </summary>
    public class QTypeInfoService : BaseSimpleTypeInfoService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["QTypeDetail"] = new HashObject();
            else
                Context["QTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");
        }

        /// <summary>
        /// 品牌大类小类
        /// </summary>
        [WebMethod]
        public IHashObject QType(string typeid, string parid, string usercode, string fullName, string namepy, string comment, bool deleted, bool isAdd)
        {
            BaseInfo cpoy = new BaseInfo();
            cpoy.GetTableName();
            object[] procParam = new object[7];
            // On add, slot 0 carries the parent id, so the new brand is placed under that parent.
            // On edit, it carries the record's own id.
            if (isAdd)
            {
                procParam[0] = parid;
            }
            else
            {
                procParam[0] = typeid;
            }
            // Slot 1 is always the constant "brandtype". Slots 2 to 6 follow a fixed order (full
            // name, user code, comment, pinyin, deleted) that the procedures rely on.
            procParam[1] = "brandtype";
            procParam[2] = fullName;
            procParam[3] = usercode;
            procParam[4] = comment;
            procParam[5] = namepy;
            procParam[6] = deleted;
            if (isAdd)
            {
                // After the insert, the base-info profile cache entry for this module's name is
                // invalidated so later reads see the new brand. The procedure's result is returned
                // unchanged.
                IHashObject result = BaseInfoProc.P_BS_Bas_InsertBrand(procParam);
                String modname = GetBaseInfoName(basemode);
                XWProfileCache.Current.InvalidateBaseInfoCache(modname);
                return result;
            }
            else
                return CallProc(procParam, isAdd);
        }
    }
}
