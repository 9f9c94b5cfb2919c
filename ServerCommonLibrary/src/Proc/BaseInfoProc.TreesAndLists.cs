/*
 * Wraps the stored procedures that feed tree and list pickers for base records, and turns negative
 * procedure return codes into user messages. Two calling styles coexist. Methods taking an object
 * array open their own DbHelper from AppUtils.CreateDBHelper and dispose it. Methods taking a
 * DbHelper only add named parameters to the caller's helper and execute on it, so the caller owns
 * that helper's lifetime. Tree lookups send a parent id from "parID", list lookups send filter
 * text from "filterStr" plus a match flag, and most of them also send the current user id taken
 * from CurrentUser.
 */
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;



namespace ServerCommonLibrary.Proc
{
    public partial class BaseInfoProc
    {

        /// <summary>
        /// 检验返回值对于分类的错误
        /// </summary>
        /// <param name="result"></param>
        private static void CheckPtypeError(int result,HashObject param)
        {
            // Each check compares result with one fixed code, so for any given result at most one
            // condition can hold. The codes are not in numeric order, and a new code can be added
            // anywhere without affecting the others. A result of 0 or any positive value matches
            // none of them.
            CommonFunc.CheckError(result == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(result == -2, "此记录还有库存数量。");
            CommonFunc.CheckError(result == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(result == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(result == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(result == -8, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(result == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(result == -10, "该存货已被使用，不能修改存货核算方法。");
            // Codes -11 to -13 and -15 to -17 share two message templates and differ only in which
            // name key of param fills the quotes: -11 and -15 use "brfullname", -12 and -16 use
            // "bfullname", and -13 and -17 use "gpfullname". The format arguments are built before
            // each check is evaluated, so param is read on every call whatever the result.
            CommonFunc.CheckError(result == -11, string.Format("“{0}”被其他用户删除，请重新选择。", param.GetValue<string>("brfullname")));
            CommonFunc.CheckError(result == -12, string.Format("“{0}”被其他用户删除，请重新选择。", param.GetValue<string>("bfullname")));
            CommonFunc.CheckError(result == -13, string.Format("“{0}”被其他用户删除，请重新选择。", param.GetValue<string>("gpfullname")));
            CommonFunc.CheckError(result == -15, string.Format("“{0}”被其他用户分类，请重新选择。", param.GetValue<string>("brfullname")));
            CommonFunc.CheckError(result == -16, string.Format("“{0}”被其他用户分类，请重新选择。", param.GetValue<string>("bfullname")));
            CommonFunc.CheckError(result == -17, string.Format("“{0}”被其他用户分类，请重新选择。", param.GetValue<string>("gpfullname")));
            CommonFunc.CheckError(result == -101, "该记录父项已被停用，不能再分类。");
            CommonFunc.CheckError(result == -102, "该记录已被分类，不能停用。");
            CommonFunc.CheckError(result == -27, "该存货已在涉及序列号的单据中被使用过，不能启用序列号管理。");
            CommonFunc.CheckError(result == -28, "该存货已有序列号，不能取消序列号管理。");
            // Codes -14 and -18 reuse the deleted and classified templates with the "kfullname"
            // key. Codes -19, -20, -29 and -30 fill the deleted template from custom1name,
            // custom2name, custom3name and custom4name respectively.
            CommonFunc.CheckError(result == -14, string.Format("“{0}”被其它用户删除，请重新选择。", param.GetValue<string>("kfullname")));
            CommonFunc.CheckError(result == -18, string.Format("“{0}”被其它用户分类，请重新选择。", param.GetValue<string>("kfullname")));
            CommonFunc.CheckError(result == -19, string.Format("“{0}”被其它用户删除，请重新选择。", param.GetValue<string>("custom1name")));
            CommonFunc.CheckError(result == -20, string.Format("“{0}”被其它用户删除，请重新选择。", param.GetValue<string>("custom2name")));
            // Codes -21, -22, -31 and -32 carry fixed texts for custom items 1 to 4 and read
            // nothing from param.
            CommonFunc.CheckError(result == -21, "自定义项1不能选择最末级，请重新选择。");
            CommonFunc.CheckError(result == -22, "自定义项2不能选择最末级，请重新选择。");
            CommonFunc.CheckError(result == -29, string.Format("“{0}”被其它用户删除，请重新选择。", param.GetValue<string>("custom3name")));
            CommonFunc.CheckError(result == -30, string.Format("“{0}”被其它用户删除，请重新选择。", param.GetValue<string>("custom4name")));
            CommonFunc.CheckError(result == -31, "自定义项3不能选择最末级，请重新选择。");
            CommonFunc.CheckError(result == -32, "自定义项4不能选择最末级，请重新选择。");
            CommonFunc.CheckError(result == -23, string.Format("“{0}”被其它用户删除，请重新选择。", param.GetValue<string>("workshopname")));
            CommonFunc.CheckError(result == -24, string.Format("“{0}”被其它用户分类，请重新选择。", param.GetValue<string>("workshopname")));
            // Two distinct codes, -25 and -26, map to the same message through one combined
            // condition.
            CommonFunc.CheckError(result == -25 || result== -26, "自定义数量与账面库存数量(分仓库)不等，请重新选择。");
            CommonFunc.CheckError(result == -33, "该存货已有相关单据，不能再修改成本计价方式。");
             
        }
         

        /// <summary>
        /// Passes the caller's values positionally to P_BAS_GetAtypeList, so their order must match
        /// the procedure's parameter order. Because of params, callers may list the values
        /// individually or pass an array.
        /// </summary>
        public static DataTable P_BS_Bas_GetAtypeList(params object[] param)
        {
            // The helper is created here and disposed when the using block exits, both on the
            // return path and if the procedure call throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The array is handed over whole; its length and element types are not checked
                // here.
                return dbHelper.ExecuteProcedure("P_BAS_GetAtypeList", param);
            }
        }

        /// <summary>
        /// Tree lookup for the level below the parent id given in "parID".
        /// </summary>
        public static DataTable P_BS_Xiwa_GetGoodsPropTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // "parID" is read through the indexer, so the object stored under that key is sent as
            // it is, without conversion.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            // The operator id comes from CurrentUser, not from queryParams, so no value supplied
            // by the caller changes it.
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetGoodsPropTree");
        }

        /// <summary>
        /// List lookup. "filterStr" must be present and non-null because ToString is called on it
        /// directly, and "IsMatch" falls back to 0 when absent.
        /// </summary>
        public static DataTable P_BS_Xiwa_GetGPTypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch",0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetGPTypeList");
        }

        public static DataTable P_Base_GetStockTree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockTree");
        }

        /// <summary>
        /// Same parameters as P_Base_GetStockTree; only the procedure name differs, so the two must
        /// be changed together when a parameter is added.
        /// </summary>
        public static DataTable P_Base_GetStockTree_KRights(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockTree_KRights");
        }

        /// <summary>
        /// Same shape as the goods-property list: filter text, operator id, and IsMatch defaulting
        /// to 0.
        /// </summary>
        public static DataTable P_Base_GetStockList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockList");
        }


        /// <summary>
        /// 仓库列表(权限)
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_Base_GetStockList_KRights(DbHelper dbHelper, IHashObject queryParams)
        {
            // Identical parameters to P_Base_GetStockList; only the procedure name, ending in
            // _KRights, differs.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockList_KRights");
        }


        /// <summary>
        /// 带库存存货分类树(权限)
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_XIWA_GetStockFactGoodsTree_KRights(DbHelper dbHelper, IHashObject queryParams)
        {
            // Stock-goods trees add "PTypeID" as @szPtypeId. It is read through GetValue<string>,
            // not the indexer used for "parID".
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockFactGoodsTree_KRights");
        }


        /// <summary>
        /// 带库存存货分类树
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_XIWA_GetStockFactGoodsTree(DbHelper dbHelper, IHashObject queryParams)
        {


            // Same four parameters as P_XIWA_GetStockFactGoodsTree_KRights; only the procedure
            // name differs.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockFactGoodsTree");
        }



        /// <summary>
        /// 带库存存货树(权限)
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_XIWA_GetStockGoodsTree_KRights(DbHelper dbHelper, IHashObject queryParams)
        {
            // The parameter set matches the fact-goods trees exactly, so the procedure name alone
            // selects the goods tree over the fact-goods tree.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockGoodsTree_KRights");
        }


        /// <summary>
        /// 带库存存货树
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_XIWA_GetStockGoodsTree(DbHelper dbHelper, IHashObject queryParams)
        {


            // Same as P_XIWA_GetStockGoodsTree_KRights without the _KRights procedure suffix.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockGoodsTree");
        }


        /// <summary>
        /// The four stock-goods list methods share one parameter set: filter text, "PTypeID",
        /// operator id, and IsMatch defaulting to 0. They differ only in procedure name.
        /// </summary>
        public static DataTable P_XIWA_GetStockFactGoodsList_KRights(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockFactGoodsList_KRights");
        }

        public static DataTable P_XIWA_GetStockFactGoodsList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockFactGoodsList");
        }

        public static DataTable P_XIWA_GetStockGoodsList_KRights(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockGoodsList_KRights");
        }
        /// <summary>
        /// Last of the four stock-goods lists; its parameters match
        /// P_XIWA_GetStockGoodsList_KRights.
        /// </summary>
        public static DataTable P_XIWA_GetStockGoodsList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetStockGoodsList");
        }

        /// <summary>
        /// Positional call through a helper created and disposed here; param is forwarded untouched
        /// to P_Base_GetGoodsTree.
        /// </summary>
        public static DataTable P_Base_GetGoodsTree(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Base_GetGoodsTree", param);
            }
        }

        /// <summary>
        /// Same pattern as P_Base_GetGoodsTree, calling P_Base_GetGoodsList instead.
        /// </summary>
        public static DataTable P_Base_GetGoodsList(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Base_GetGoodsList", param);
            }
        }

        public static DataTable P_Base_GetEmployeeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetEmployeeTree");
        }

        /// <summary>
        /// The employee and operator lists share the same three parameters and differ only in
        /// procedure.
        /// </summary>
        public static DataTable P_Base_GetEmployeeList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetEmployeeList");
        }

        public static DataTable P_Base_GetOperatorList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetOperatorList");
        }

        public static DataTable P_Base_GetAreaTypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetAreaTypeTree");
        }

        /// <summary>
        /// Unlike the other list lookups, this one sends no operator id to P_XIWA_GetAreaTypeList,
        /// only the filter text and IsMatch.
        /// </summary>
        public static DataTable P_Base_GetAreaTypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetAreaTypeList");
        }

        public static DataTable P_Base_GetMTypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            // A missing or null "levelid" is sent as an empty string rather than null. When the
            // value is present, GetValue is called twice to read it.
            dbHelper.AddParameter("@levelid", queryParams.GetValue<string>("levelid") == null ? "" : queryParams.GetValue<string>("levelid"));
            return dbHelper.ExecuteProcedure("P_XIWA_GetMTypeTree");
        }

        public static DataTable P_Base_GetMTypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            // The level id reaches the list procedure under the name @custom2, with the same
            // null-to-empty conversion as the tree.
            dbHelper.AddParameter("@custom2", queryParams.GetValue<string>("levelid") == null ? "" : queryParams.GetValue<string>("levelid"));
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetMTypeList");
        }

        /// <summary>
        /// Custom item 1 and 2 lookups pass six context values from queryParams, all read by
        /// lower-case key: ptypeid, ktypeid, positionid, blockno, prodate and realvchtype.
        /// </summary>
        public static DataTable P_Base_GetCustom1Tree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@PositionId", queryParams.GetValue<string>("positionid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            // Only "realvchtype" has a default, 0; the other context keys are read as strings and
            // passed as GetValue returns them.
            dbHelper.AddParameter("@RealVchtype", queryParams.GetValue<int>("realvchtype", 0));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom1Tree");
        }

        public static DataTable P_Base_GetCustom1List(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@PositionId", queryParams.GetValue<string>("positionid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@RealVchtype", queryParams.GetValue<int>("realvchtype", 0));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom1List");
        }

        /// <summary>
        /// Identical parameters to P_Base_GetCustom1Tree; only the procedure differs.
        /// </summary>
        public static DataTable P_Base_GetCustom2Tree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@PositionId", queryParams.GetValue<string>("positionid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@RealVchtype", queryParams.GetValue<int>("realvchtype", 0));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom2Tree");
        }

        /// <summary>
        /// Identical parameters to P_Base_GetCustom1List; only the procedure differs.
        /// </summary>
        public static DataTable P_Base_GetCustom2List(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@PositionId", queryParams.GetValue<string>("positionid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@RealVchtype", queryParams.GetValue<int>("realvchtype", 0));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom2List");
        }

        /// <summary>
        /// Custom items 3 and 4 send a narrower context than items 1 and 2, with no position id and
        /// no voucher type.
        /// </summary>
        public static DataTable P_Base_GetCustom3Tree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom3Tree");
        }

        public static DataTable P_Base_GetCustom3List(DbHelper dbHelper, IHashObject queryParams)
        {
            // The filter text is sent as @custom3 here, not as @custom1 like most of the other
            // list lookups.
            dbHelper.AddParameter("@custom3", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom3List");
        }

        /// <summary>
        /// Same parameters as P_Base_GetCustom3Tree, with a different procedure.
        /// </summary>
        public static DataTable P_Base_GetCustom4Tree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom4Tree");
        }

        public static DataTable P_Base_GetCustom4List(DbHelper dbHelper, IHashObject queryParams)
        {
            // The filter text is sent as @custom4 for this procedure.
            dbHelper.AddParameter("@custom4", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@Ptypeid", queryParams.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("blockno"));
            dbHelper.AddParameter("@ProDate", queryParams.GetValue<string>("prodate"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetCustom4List");
        }


        /// <summary>
        /// Runs P_BAS_insertk with positional parameters, checks a short list of its own return
        /// codes, and returns the procedure's return value.
        /// </summary>
        public static int P_Bas_InsertK(object[] param)
        {
            // Starts at 0 and is overwritten by the procedure's return value before any check
            // runs.
            int ireturn = 0;
            // The checks below run after this helper has been disposed.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ireturn = dbHelper.ExecuteReturnValueProcedure("P_BAS_insertk", param);
            }

            // This list is separate from CheckPtypeError: here -1 and -2 share one message, while
            // CheckPtypeError gives -2 its own text about stock quantity. Codes not listed here,
            // such as -4, match none of these checks.
            CommonFunc.CheckError(ireturn == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(ireturn == -2, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(ireturn == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(ireturn == -8, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(ireturn == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");

            // The raw return value goes back unchanged, so the caller still sees the code.
            return ireturn;
        }

        /// <summary>
        /// Runs P_BAS_updateK with positional parameters and checks its return value the same way
        /// the insert does.
        /// </summary>
        public static int P_Bas_UpdateK(object[] param)
        {

            int ireturn = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ireturn = dbHelper.ExecuteReturnValueProcedure("P_BAS_updateK", param);
            }
            // Only -5 and -9 are checked. The -9 text here is shorter than the -9 message used by
            // the insert and by CheckPtypeError.
            CommonFunc.CheckError(ireturn == -5, "该记录已被删除或分类，请检查。");
            CommonFunc.CheckError(ireturn == -9, "此记录的编号与其它记录相同，请检查。");

            return ireturn;
        }

        /// <summary>
        /// 根据参数类型得到会计科目对应的表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_BS_CW_AtypeSelect(object[] param)
        {
            // Unlike the other positional methods, this one maps array slots to named parameters
            // itself, so the meaning of each index is fixed here rather than by the procedure's
            // parameter order.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // param must be non-null and hold at least six elements, or indexing throws;
                // elements past index 5 are ignored. For example, a five-element array fails when
                // param[5] is read.
                dbHelper.AddParameter("@prm_Mode", param[0]);
                dbHelper.AddParameter("@prm_Parid", param[1]);
                dbHelper.AddParameter("@prm_FiltStr", param[2]);
                dbHelper.AddParameter("@BeginUserCode", param[3]);
                dbHelper.AddParameter("@EndUserCode", param[4]);
                // The operator id comes from param[5], not from CurrentUser as in the
                // DbHelper-taking lookups, so the caller decides which operator is sent.
                dbHelper.AddParameter("@OperatorId", param[5]);
                // Runs P_CW_AtypeSelect with the six named values and returns its table. The
                // helper is disposed as the using block exits.
                return dbHelper.ExecuteProcedure("P_CW_AtypeSelect");
            }
        }
    }

}
