using Carpa.Base;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using Galbenia.Web.Script;
using Carpa.Base.Models;
using Galbenia.XiWa;
using CommonServer;

namespace IndustryTradeServer
{
    /// <summary>
    /// 统一的接口
    /// </summary>
    public class BaseFacade : IBaseFacade
    {
        #region IBaseFacade 成员

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="oldPassword">旧密码</param>
        /// <param name="newPassword">新密码</param>
        public void ChangePassword(ulong userID, string oldPassword, string newPassword)
        {
        }

        /// <summary>
        /// 获取用户拥有的权限列表
        /// </summary>
        /// <param name="userID">用户ID</param>
        public ulong[] GetUserLimits(ulong userID)
        {
            return new ulong[0];
        }

        /// <summary>
        /// 判断当前用户是否拥有权限
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="limitID">权限码</param>
        public bool HasLimit(ulong userID, ulong limitID)
        {
            return true;
        }

        /// <summary>
        /// 判断当前用户是否登陆
        /// </summary>
        public bool HasLogin
        {
            get { return true; }
        }

        /// <summary>
        /// 获取当前登陆的用户
        /// </summary>
        public ILoginUser LoginUser
        {
            get { return null; }
        }

        /// <summary>
        /// 判断当前登陆用户是否拥有权限
        /// </summary>
        /// <param name="limitID">权限码</param>
        public bool LoginUserHasLimit(ulong limitID)
        {
            return true;
        }

        /// <summary>
        /// 获取当前登陆的用户ID
        /// </summary>
        public ulong LoginUserID
        {
            get { return 0; }
        }

        /// <summary>
        /// 保存用户权限列表
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="limits">权限列表</param>
        public void SaveUserLimits(ulong userID, ulong[] limits)
        {
        }

        /// <summary>
        /// 用户登陆
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        public void UserLogin(string userName, string password)
        {
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        public void UserLogin(Carpa.Base.UIModels.IClientLoginUser clientUser)
        {
        }

        /// <summary>
        /// 用户登出
        /// </summary>
        /// <returns>是否成功登出</returns>
        public bool UserLogout()
        {
            return false;
        }

        #endregion
    }
}
