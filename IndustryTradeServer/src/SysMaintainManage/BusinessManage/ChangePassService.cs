/*
 * Exposes one web method that changes the signed-in user's password. It hands the current user id,
 * the old password and the new password to a stored-procedure wrapper and returns that wrapper's
 * integer result.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 用户修改密码
    /// </summary>
    public class ChangePassService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="oldpass">原密码</param>
        /// <param name="newpass">新密码</param>
        /// <returns>
        /// -1: 原密码验证失败
        /// -2: 系统无此人员
        /// -3: 已经存在相同密码
        /// </returns>
        [WebMethod]
        public int ChangePassword(string oldpass, string newpass)
        {
            // The arguments go in the order user id, old password, new password, followed by a
            // failure message and a trailing 0. The -1/-2/-3 codes described above reach the
            // client unchanged.
            return SystemInfoProc.P_Gbl_ChangePassword(new object[] { CurrentUser.GetCurrentUserId(), oldpass, newpass }, "密码修改失败。", 0);
        }
    }
}
