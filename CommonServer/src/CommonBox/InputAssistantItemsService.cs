/*
 * Provides lookups for extended grid-cell input. Each web method opens its own database helper and
 * binds its argument as a SQL parameter. It returns the ATypeCW row for a subject id, a default
 * department, a foreign-currency existence flag, or foreign-currency details fetched by
 * CommonFunc.
 */
using System.Linq;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using System.Data;

namespace CommonServer.CommonBox
{
	/// <summary>
	/// 表格自由项扩展输入服务方法
	/// </summary>
	public class InputAssistantItemsService : PageService
	{
		public override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// 取会计科目辅助核算项目
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public DataTable GetCheckItem(string subjectID)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
				string strSql = @"SELECT TypeID, FullName, UserCode, CheckQty, CheckDep, CheckClient, CheckBType, CheckEType, CheckJType, CheckMType, CheckMTypeID, CustomItemSelect, CheckMTypeID, CheckWaiBi, CheckWaiBiId
                                FROM ATypeCW WHERE TypeID = @AtypeId";

				db.AddParameter("@AtypeId", subjectID);
				
				return db.ExecuteSQL(strSql);
			}
		}

		/// <summary>
		/// 取得登陆人的默认部门
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public IHashObject GetDefaultDepartMent(string etypeId)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
				IHashObject dataitem = new HashObject();
				db.AddParameter("@EtypeId", etypeId);
                db.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
				
				// Only a leaf department (Sonnum = 0) that is assigned to the given employee and
				// listed by GetUserDrights for the current user qualifies. The first such row is
				// used.
				string strSql = @"Select d.typeId, d.userCode, d.FullName 
                                from DepartMent d inner join Employee e On d.TypeId = IsNull(e.DepartMent, '')
                                Where d.Sonnum = 0 and e.TypeId = @EtypeId and
                                    exists(Select 1 From GetUserDrights(@UserId) Where DtypeId = d.TypeId)";

                DataRow row = CommonFunc.ExecuteFirstRowSQL(db, strSql);
                if (row != null)
				{
					dataitem["dtypeid"] = row["typeid"].ToString();
					dataitem["dusercode"] = row["usercode"].ToString();
					dataitem["dfullname"] = row["fullname"].ToString();
				}
				else
				{
					// With no qualifying department all three keys are still present as empty
					// strings, so callers can read them without checking.
					dataitem["dtypeid"] = "";
					dataitem["dusercode"] = "";
					dataitem["dfullname"] = "";
				}
				return dataitem;
			}
		}

		/// <summary>
		/// 是否已经被删除
		/// </summary>
		[WebMethod]
		public bool CheckWbDeleted(int id)
		{
			// An id of zero or below returns true without querying. Otherwise the result is true
			// only when a T_CW_waibi row with that ForeignId exists whose Deleted value is not
			// '1'.
			if (id > 0)
			{
				using (DbHelper db = AppUtils.CreateDBHelper())
				{
					string strSql = @"if exists(Select 1 From T_CW_waibi Where Deleted <> '1' and ForeignId = @ForeignId)
                                    Select 1
                                Else
                                    Select 0";

					db.AddParameter("@ForeignId", id);

					return db.ExecuteIntSQL(strSql) == 1;
				}
			}
			else
				return true;
		}

		/// <summary>
		/// 获得外币的值
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public DataRow GetForeignInfo(int AForeignId)
		{
			return CommonFunc.GetForeignInfo(AForeignId);
		}
	}
}
