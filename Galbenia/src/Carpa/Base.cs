namespace Carpa.Base.Models
{
    /// <summary>The logged-on user as the host program knows it.</summary>
    public interface ILoginUser
    {
    }
}

namespace Carpa.Base.UIModels
{
    /// <summary>The user the client logs on with.</summary>
    public interface IClientLoginUser
    {
    }
}

namespace Carpa.Base
{
    using Carpa.Base.Models;
    using Carpa.Base.UIModels;

    /// <summary>
    /// The host program's users and rights, as the framework asks for them; the web application
    /// loads its implementation at its start (ObjectFactory.LoadPlugin).
    /// </summary>
    public interface IBaseFacade
    {
        void ChangePassword(ulong userID, string oldPassword, string newPassword);

        ulong[] GetUserLimits(ulong userID);

        bool HasLimit(ulong userID, ulong limitID);

        bool HasLogin { get; }

        ILoginUser LoginUser { get; }

        bool LoginUserHasLimit(ulong limitID);

        ulong LoginUserID { get; }

        void SaveUserLimits(ulong userID, ulong[] limits);

        void UserLogin(string userName, string password);

        void UserLogin(IClientLoginUser clientUser);

        bool UserLogout();
    }
}
