/*
 * Backs the dialog that adds, edits or copies a rights group (权限组). Initialize reads two
 * single-letter modes and the current name and comment from the page parameters, and turns the
 * modes into a caption. The three web methods all call the same procedure,
 * P_BaseRightsGroupInsert. They differ only in the fixed @cMode letter and the Id they send, and
 * each returns the procedure's return value.
 */
using System;
using System.Data;
using System.Web;
using Galbenia.Web.Ajax; 
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
	/// <summary>
	/// 权限组定义──新增、修改
	/// </summary>
	public class	BaseRightsGroupAddService : Galbenia.Web.Ajax.PageService
	{		    
		public override void Initialize()
		{
			base.Initialize();
            // cMode chooses the action and lMode chooses the kind of object the group covers. Both
            // feed only the caption here.
            Char cMode = base.PageParams.GetValue<Char>("cMode");
            Char lMode = base.PageParams.GetValue<Char>("lMode"); 
            Context["Title"] = IniTitle(cMode, lMode) ;
            Context["Name"] = PageParams.GetValue<string>("Name");
            Context["Comment"] = PageParams.GetValue<string>("Comment");
		}
        private string IniTitle(Char cMode, Char lMode)
        {
            // 'B' and any unlisted letter leave the action text empty, so the title can be just
            // the suffix or an empty string.
            string cm = "";
            switch (cMode)
            {
                case 'A':
                    cm = "新增权限组";
                    break;
                case 'U':
                    cm = "修改权限组";
                    break;
                case 'C':
                    cm = "复制权限组";
                    break;
                case 'B':
                    break;
            }
            // For example, cMode 'U' with lMode 'K' gives "修改权限组(仓库)". An unlisted lMode adds no
            // suffix.
            switch (lMode)
            {
                case 'C':
                    cm += "(客户)";
                    break;
                case 'S':
                    cm += "(供应商)";
                    break;
                case 'K':
                    cm += "(仓库)";
                    break;
                case 'P':
                    cm += "(存货档案)";
                    break;
                case 'D':
                    cm += "(部门)";
                    break;
                case 'A':
                    cm += "(会计科目)";
                    break;
            }
            return cm;
        }
        [WebMethod]
        public int GroupAdd(string szName, string szComment, Char cMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The @cMode letter is fixed per method, and the caller's cMode argument is sent
                // as @lMode. Insertion always passes Id 0.
                dbHelper.AddParameter("@cMode" , "A");
                dbHelper.AddParameter("@lMode" , cMode);
                dbHelper.AddParameter("@Id", 0);
                dbHelper.AddParameter("@szName", szName);
                dbHelper.AddParameter("@Comment", szComment);

                return dbHelper.ExecuteReturnValueProcedure("P_BaseRightsGroupInsert");                
            }
            
        }
        [WebMethod]
        public int GroupUpdate(string szName, string szComment, Char cMode, int Id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Update sends the caller's Id so the procedure can find the existing group.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@lMode", cMode);
                dbHelper.AddParameter("@Id", Id);
                dbHelper.AddParameter("@szName", szName);
                dbHelper.AddParameter("@Comment", szComment);

                return dbHelper.ExecuteReturnValueProcedure("P_BaseRightsGroupInsert");
            }
        }

        [WebMethod]
        public int GroupCopy(string szName, string szComment, Char cMode, int Id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Copy sends the Id of the source group, along with the new name and comment.
                dbHelper.AddParameter("@cMode" , "C");
                dbHelper.AddParameter("@lMode" , cMode);
                dbHelper.AddParameter("@Id" , Id);
                dbHelper.AddParameter("@szName", szName);
                dbHelper.AddParameter("@Comment", szComment);

                return dbHelper.ExecuteReturnValueProcedure("P_BaseRightsGroupInsert");
            }
        }
	}
}
