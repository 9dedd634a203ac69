/*
 * Plain data holders with public fields and no methods, describing imports from a source table or
 * spreadsheet into a destination. Each of the four header classes (DBImport, ExelImport,
 * ExelOffTimeImport, ExelWorkTypeImport) carries the same descriptive strings, a Loaded flag and a
 * TableItems list of its matching field class. Nothing here fills or reads the fields, so callers
 * must set them before use.
 */
using System;
using System.Collections.Generic;

namespace Brabevia {
    public class DBImport {
        public string Company;
        public string ProgName;
        public string Version;
        public string DesignBy;
        public string DateTime;
        public string connectionStringSrc;
        public string connectionStringDest;
        public string TableSrc;
        public string TableDest;
        public bool Control;
        public string SKeyField;
        public string DKeyField;
        /// <summary>
        /// Loaded starts false, the same value the language default would give; callers decide when
        /// to set it.
        /// </summary>
        public bool Loaded = false;
        /// <summary>
        /// The list is created with the object, so items can be added without a null check; it
        /// starts empty.
        /// </summary>
        public List<DBTableField> TableItems = new List<DBTableField>();

    }

    public class DBTableField {
        public string FieldSrc;
        public string FieldDest;
        /// <summary>
        /// Operation and MaxLengt start at zero, and DataValue starts as an empty string rather
        /// than null, so string calls on it do not meet null.
        /// </summary>
        public int Operation = 0;
        public int MaxLengt = 0;
        public string DataValue = "";

    }

    public class ExelImport {
        public string Company;
        public string ProgName;
        public string Version;
        public string DesignBy;
        public string DateTime;
        public string Filename;
        public string connectionStringDest;
        public string TableDest;
        public bool Control;
        /// <summary>
        /// Here SPos is an int while the source side of DBImport is a pair of strings, so the two
        /// header types cannot be swapped.
        /// </summary>
        public int SPos;
        public string DKeyField;
        public bool Loaded = false;
        /// <summary>
        /// Created empty at construction, like every TableItems list in this file.
        /// </summary>
        public List<ExelTableField> TableItems = new List<ExelTableField>();

    }

    public class ExelTableField {
        public int SPos;
        public string FieldDest;
        public int Operation = 0;
        public int MaxLengt = 0;
        /// <summary>
        /// DataValue starts empty rather than null, matching DBTableField.
        /// </summary>
        public string DataValue = "";

    }

    public class ExelOffTimeImport {
        public string Company;
        public string ProgName;
        public string Version;
        public string DesignBy;
        public string DateTime;
        public bool Loaded = false;
        public List<ExelOffTimeImportField> TableItems = new List<ExelOffTimeImportField>();

    }

    public class ExelOffTimeImportField {
        public int Pos;
        public string Field;
        public int Operation = 0;
        public int MaxLengt = 0;
        public string Data = "";

    }

    public class ExelWorkTypeImport {
        public string Company;
        public string ProgName;
        public string Version;
        public string DesignBy;
        public string DateTime;
        /// <summary>
        /// Order is held as a string, so any numeric use needs parsing.
        /// </summary>
        public string Order;
        public bool Loaded = false;
        public List<ExelWorkTypeImportField> TableItems = new List<ExelWorkTypeImportField>();

    }

    public class ExelWorkTypeImportField {
        public int Pos;
        public String Field;
        public int Operation = 0;
        public int MaxLengt = 0;
        /// <summary>
        /// Data starts as an empty string, and Operation and MaxLengt start at zero, as in the
        /// other field classes here.
        /// </summary>
        public String Data ="";

    }
}
