/*
 * Keeps the descriptive values passed to the constructor: a table name, a caption, two integer
 * codes, the names of an id field and a name field, and a tag. Nothing changes them after
 * construction, so each instance is read-only.
 */
namespace ServerCommonLibrary.Common {
    public class BaseType {
        private string tableName;
        private string caption;
        private int type;
        private int basicType;

        private string idField;
        private string nField;
        private string tag;

        /// <summary>
        /// Stores the arguments as given without checking them, so a null string comes back
        /// unchanged from its getter.
        /// </summary>
        public BaseType(string tableName, string caption, int type, int basicType, string id, string name,string tag) {
            this.tableName = tableName;
            this.caption = caption;
            this.type = type;
            this.basicType = basicType;
            this.idField = id;
            this.nField = name;
            this.tag = tag;

        }

        public string TableName {
            get {
                return tableName;
            }
        }

        public string Caption {
            get {
                return caption;
            }
        }

        /// <summary>
        /// Returns the constructor's type argument.
        /// </summary>
        public int Model {
            get {
                return type;
            }
        }

        public int BasicType {
            get {
                return basicType;
            }
        }

        public string IdField {
            get {
                return idField;
            }
        }

        public string NameField {
            get {
                return nField;
            }
        }

        public string Tag {
            get {
                return tag;
            }
        }
    }
}
