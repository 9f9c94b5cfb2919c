/*
 * Holds a fixed set of descriptive values for one kind of record, set once through the constructor
 * and read back through get-only properties. Nothing in the class changes them afterwards.
 */
namespace ClientCommonLibrary.Common
{
    public class BaseType
    {
        private string tableName;
        private string caption;
        private int type;
        private int basicType;
        private string idField;
        private string nField;
        private string tag;

        /// <summary>
        /// Stores each argument as given, without null or range checks; id and name become IdField
        /// and NameField.
        /// </summary>
        public BaseType(string tableName, string caption, int type, int basicType, string id, string name,string tag)
        {
            this.tableName = tableName;
            this.caption = caption;
            this.type = type;
            this.basicType = basicType;
            this.idField = id;
            this.nField = name;
            this.tag = tag;
        }

        public string TableName
        {
            get { return this.tableName; }
        }

        public string Caption
        {
            get { return this.caption; }
        }

        /// <summary>
        /// Returns the constructor's type argument, not a separate style value.
        /// </summary>
        public int Style
        {
            get { return this.type; }
        }

        public int BasicType
        {
            get { return this.basicType; }
        }

        public string IdField
        {
            get { return this.idField; }
        }

        public string NameField
        {
            get { return this.nField; }
        }

        public string Tag
        {
            get { return this.tag; }
        }
    }
}
