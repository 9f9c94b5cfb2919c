/*
 * Describes one accounting subject as plain get/set properties over backing fields, and binds it
 * to the "atypecw" table through GetTableName, which BaseInfo.GetNextUserCode uses to number new
 * subjects.
 */
namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 会计科目
    /// </summary>
    public class Atype : BaseInfo
    {
        #region The script of the appointed data table

        private string direction;
        /// <summary>
        /// 科目方向
        /// </summary>
        public string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        private int checkBtype;
        /// <summary>
        /// 往来对象
        /// </summary>
        public int CheckBtype
        {
            get { return checkBtype; }
            set { checkBtype = value; }
        }

        private int sysRow;
        /// <summary>
        /// 内定所有科目
        /// </summary>
        public int SysRow
        {
            get { return sysRow; }
            set { sysRow = value; }
        }

        private double debitLend;
        /// <summary>
        /// 科目性质
        /// </summary>
        public double DebitLend
        {
            get { return debitLend; }
            set { debitLend = value; }
        }
        #endregion
        /// <summary>
        /// 获取当前资料的表格名称
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
            // GetNextUserCode queries this table name. GetMaxUserCode matches it
            // case-insensitively and then ignores rows whose deleted flag is 1.
            return "atypecw";
        }

        /// <summary>
        /// 获得信息档的名称
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A fixed display name is returned rather than any field value, so every instance
            // prints the same text.
            return "会计科目";
        }
        #region Constructor
        public Atype()
        {
        }
        #endregion
    }
}
