namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 单据基本信息: the tables and stored procedures of one bill type, kept by GlobalStaticParams.
    /// </summary>
    public class TBillBasicInfo
    {
        public string Name = "";//单据名称
        public string NdxTableName = "";//表头表
        public string DlyTableName = "";//明细表
        public string BillNdxProcName = "";//加载表头的存储过程
        public string BillDlyProcName = "";//加载明细的存储过程
        public string BillDraftProcName = "";//加载草稿的存储过程
        public string BasicRightCheckProcName = "";//权限检查的存储过程
        public string NextLastVchcodeProcName = "";//计算最后vchcode的存储过程
        public int FunctionNo = 0;//功能编号
        public string ManageName = "";//管理单位(插件)
        public bool IsPlugin = false;//是否插件单
    }
}
