/*
 * Edit dialog service for OA base types. The page parameter baseType picks the kind: R is
 * application type, E is urgency and B is task type. It sets the caption and the table used for
 * checks. AddType and UpdateType first check the record with CheckExisted, then set cMode to A or
 * U and pass the parameters to P_OA_EditOABaseType.
 */
using System.Linq;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class OABaseTypeEditService : PageService
    {
        #region 初始化页面数据
        /// <summary>
        /// 初始化页面数据
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Context["caption"] = GetCaption();

            // baseData holds the fields of the record being edited, passed through to the page
            // unchanged.
            Context["TypeDetails"] = this.PageParams.GetValue<IHashObject>("baseData");

            Context["Title"] = GetCaption();
        }

        private string GetCaption()
        {
            // A baseType other than R, E or B leaves the caption empty.
            string caption = "";
            string baseType = this.PageParams.GetValue<string>("baseType");
            switch (baseType)
            {
                case "R":
                    caption = "申请类型";
                    break;
                case "E":
                    caption = "紧急程度";
                    break;
                case "B":
                    caption = "任务类型";
                    break;
            }
            return caption;
        }
        #endregion

        #region 获得编辑框页面内容
        /// <summary>检查是否存在
        /// </summary>
        public void CheckExisted(bool isAddNew, string existName, string type, string fullname, int id)
        {
            // {0} is replaced with the table chosen by the type code below. The first query tests
            // whether a name is taken; the second tests whether an id still exists.
            string strSql = "IF EXISTS(select ID from {0} where fullname = @FullName) SELECT 1 ELSE  SELECT 0";
            string strSql2 = "IF EXISTS(select ID from {0} where id = @Id) SELECT 1 ELSE  SELECT 0";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                switch (type)
                {
                    case "R":
                        strSql = string.Format(strSql, "T_OA_RequisitionType");
                        strSql2 = string.Format(strSql2, "T_OA_RequisitionType");
                        break;
                    case "E":
                        strSql = string.Format(strSql, "T_OA_ExigenceType");
                        strSql2 = string.Format(strSql2, "T_OA_ExigenceType");
                        break;
                    case "B":
                        strSql = string.Format(strSql, "T_OA_TaskType");
                        strSql2 = string.Format(strSql2, "T_OA_TaskType");
                        break;
                }
                dbHelper.AddParameter("@FullName", fullname);
                // A name clash counts only when the name exists and differs from existName. So
                // saving a record under its current name, for example existName "急" and fullname
                // "急", passes.
                CommonFunc.CheckError((dbHelper.ExecuteIntSQL(strSql) == 1) && (existName != fullname), string.Format("类型'{0}'已存在,请重新输入！", fullname));
                // Edits also require that the record still exists. An add skips this check, so id
                // does not matter there.
                if (!isAddNew)
                {
                    dbHelper.AddParameter("@Id", id);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql2) == 0, string.Format("类型'{0}'已被删除,不能修改！", id));
                }
            }
        }
        #endregion

        #region 保存
        [WebMethod]
        public void AddType(Galbenia.Web.Script.HashObject param)
        {
            // The type code comes from pMode. existName and id come from the same parameter set.
            CheckExisted(true, param.GetValue<string>("ExistName"), param.GetValue<string>("pMode"), param.GetValue<string>("FullName"), param.GetValue<int>("id"));
            param["cMode"] = "A";
            OASystemProc.P_OA_EditOABaseType(param);
        }

        [WebMethod]
        public void UpdateType(Galbenia.Web.Script.HashObject param)
        {
            // Same checks with isAddNew false, so the id must still exist before the update runs.
            CheckExisted(false, param.GetValue<string>("ExistName"), param.GetValue<string>("pMode"), param.GetValue<string>("FullName"), param.GetValue<int>("id"));
            param["cMode"] = "U";
            OASystemProc.P_OA_EditOABaseType(param);
        }
        #endregion
    }

}
