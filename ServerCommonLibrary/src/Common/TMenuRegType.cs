namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 插件菜单注册项: one menu of a plug-in, as IPlugInMenuClass.GetAllRegMenus lists them.
    /// </summary>
    public class TMenuRegType
    {
        public string DllName = "";//插件文件名
        public int FunctionNo = 0;//权限编号
        public int ParentNo = 0;//上级菜单编号
        public int SonNum = 0;//下级菜单数
        public string Caption = "";//菜单名称
        public string OnClick = "";//菜单动作
        public string DetailNos = "";//明细权限编号, 以逗号分隔
    }
}
