namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Release identifiers. Several of them must stay in step with each other and with the upgrade
    /// packages, as the comments below note.
    /// </summary>
    public static class VersionSystem
    {
        //系统版本命名规则：客户名 + 内部版本
        public const string PubMainVersion = "CMSQ"; // 对外发布版标志 ，用于升级文件等外发布的文件等
        /// <summary>
        /// Used as an identifier for menu encryption, so changing it affects existing encrypted
        /// menus.
        /// </summary>
        public const string PubMenuVersion = "CMNET"; // 菜单加密使用的版本标识

        /// <summary>
        /// Numeric threshold: versions from this number on show the confirmation prompt for remote
        /// files when a window opens.
        /// </summary>
        public const int PubVersion2 = 3680; // 打开窗口需确认远端文件弹框的版本号起始
        /// <summary>
        /// 产品名称
        /// </summary>
        public const string AppName = "《ellerel》财贸双全.Net";
        /// <summary>
        /// 投放市场的系统版本名, 与DogInf.cs中的PubMainVersion一致
        /// V18.5修改为以标准的GJPCWXXXXXXXXYYYYYYYY格式，前缀为GJPCW,XXXXXXXX为大前缀，YYYYYYYY小前缀。
        /// </summary>
        public const string PubVersionNo = " V18.5";
        /// <summary>
        /// 系统免费更新的开始日期版本
        /// </summary>
        public const string PubVersionDetail = "20181115";

        /// <summary>
        /// 20160927用于记录系统版本的日志,格式为GJPCW/GJPPOSW/OBNENIACloudWXXXXXXXXYYYYYYYY,GJPPOSW200907191650，GJPCW200907191650，OBNENIACloudW200907281950;
        /// </summary>
        public const string PubVersion = "GJPCW1851001";

        /// <summary>
        /// 系统编译时的版本号，以frmAbout的版控文件为基础
        /// </summary>
        public const string BuildString = "Build 18.5.0.1001";
        /// <summary>
        /// 版本时间号，用于更新远程版本及下载版本使用
        /// </summary>
        public const string PubDogUpdateVersion = "180"; //变更时需修改UpdateVersionFromServer(formMessageLoop.cs中)方法

        /// <summary>
        /// 演示版版本，增加此版本的目的，是因为系统肯能需要打补丁，因此，此版本应添加到演示的判断中
        /// </summary>
        public const string DemoVersion = "";

        /// <summary>
        /// 投放市场的系统版本名, 与DogInf.cs~GetUpGradeDetail中的upgrade.zip描述文件中的版本一致
        /// </summary>
        public const string PubUpGradeVersionNo = "V14.5";

        /// <summary>
        /// 系统版本， 用于生产管家婆维护的单间，因此，不允许客户修改，装他们升级与干预
        /// </summary>
        public const string PubSystemVersion = "BS";

        /// <summary>
        /// 数据库更新版本号，用于更新数据库使用-更新表添加字段等
        /// </summary>
        public const string PubVersionDB = "GJPCW50"; //修改ERP版本号（V18.5）时需要同时修改该版本号，同时修改GraspData表版本号
        /// <summary>
        /// 主程序升级文件的文件名，如：XQERP31.zip,不含扩展名,要与DogInf.cs中的GetUpGradeDetail()中的升级包中的版本一致！！
        /// </summary>
        public const string PubUpgradeFileName = "Graspb50";

        /// <summary>
        /// 数据库升级文件的文件名，如：C92DB31.zip,不含扩展名,要与DogInf.cs中的GetUpGradeDetail()中的升级包中的版本一致！！
        /// </summary>
        public const string PubUpgradeDBFileName = "GJPDB50";


        /// <summary>
        /// 系统账户升级包
        /// </summary>
        public const string PupUpgradeSysAccFileName = "SysAccountPatch";

        /// <summary>
        /// 特殊升级包
        /// </summary>
        public const string PubUpGradeSpecialFile = "SpecialUpgrade";

        /// <summary>
        /// 自动升级的版本，即，需要自动升级版本系统的版本
        /// </summary>
        public const string PubAutoDownLoadFilePath = "18.5";

        /// <summary>
        /// 是否需要在线认证的系统
        /// </summary>
        public static bool OnlineVerify = false;
        /// <summary>
        /// 是否自动注册SysAspNet内部账户
        /// </summary>
        public static bool AutoRegCMCalmebex = false;
    }
}
