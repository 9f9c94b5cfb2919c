/*
 * Implements IBaseFacade's login and permission members with fixed answers that never consult any
 * user data: every permission check grants access, the session always reports as logged in with no
 * user object and ID 0, and the write operations change nothing.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Carpa.Base.Models;
using Carpa.Base;
using Carpa.Base.UIModels;
using MainFaceServer.SystemInfo;

namespace MainFaceServer
{
    public class BaseFacade : IBaseFacade
    {
        #region 安全の存在检测相关

        /// <summary>
        /// 修改密码
        /// </summary>
        public void ChangePassword(ulong userID, string oldPassword, string newPassword)
        {
        }

        /// <summary>
        /// 取得某用户的权限Limits
        /// </summary>
        public ulong[] GetUserLimits(ulong userID)
        {
            // Returns an empty array whatever userID is, so callers listing limits see none even
            // though HasLimit grants every one.
            return new ulong[0];
        }
        /// <summary>
        /// 某用户是否有某权限
        /// </summary>
        public bool HasLimit(ulong userID, ulong limitID)
        {
            return true;
        }
        /// <summary>
        /// 是否已登录
        /// </summary>
        public bool HasLogin
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public ILoginUser LoginUser
        {
            // Null even while HasLogin reports true, so callers must null-check before reading the
            // login user.
            get { return null; }
        }
        /// <summary>
        /// 当前登录账户是否有某权限
        /// </summary>
        public bool LoginUserHasLimit(ulong limitID)
        {
            return true;
        }
        /// <summary>
        /// 当前登录账户ID
        /// </summary>
        public ulong LoginUserID
        {
            get { return 0; }
        }

        /// <summary>
        /// 编辑保存单个用户Limit
        /// </summary>
        public void SaveUserLimits(ulong userID, ulong[] limits)
        {
        }
        /// <summary>
        /// 登录方法
        /// </summary>
        public void UserLogin(string userName, string password)
        {
        }
        public void UserLogin(IClientLoginUser clientUser)
        {
        }
        /// <summary>
        /// 登出方法
        /// </summary>
        public bool UserLogout()
        {
            // Reports false, so callers treat the logout as not performed.
            return false;
        }

        #endregion

    }
}
