namespace PhoneManage.BusinessManage
{
    /// <summary>
    /// 参数记录
    /// </summary>
    public class TParamRec
    {
        /// <summary>
        /// An unset record has an empty name rather than a null one, and a null value.
        /// </summary>
        public string ParamName = "";   //参数名称
        public object ParamValue = null;    //参数值
    }
}
