/*
 * Field-only settings for an export. MontlyWorkExport holds header strings, flags and an ordered
 * list of MontlyWorkExportLine entries, each with a field name, value, format and display
 * settings.
 */
using System;
using System.Collections.Generic;

namespace Brabevia
{
    public class MontlyWorkExportLine
    {
        public string Group;
        public string FieldName = "";
        public string DataValue = "";
        public string Format = "";
        /// <summary>
        /// Length is a string, not an int, so numeric use needs parsing.
        /// </summary>
        public string Length = "";
        public string vCaption = "";
        /// <summary>
        /// vWidth defaults to 80 and vDataType to the text string; other strings start empty.
        /// </summary>
        public int vWidth = 80;
        public string vDataType = "string";
       
    }

    public class MontlyWorkExport
    {
        public int Error = 0;
        public string Company ="";
        public string ProgName = "";
        public string Version = "";
        public string DesignBy = "";
        public string DateTime = "";
        public string Culture = "";
        public string FileName = "";
        public string DecimalSeparator = "";
        public string HeaderLine1 = "";
        public string HeaderLine2 = "";
        public string HeaderLine3 = "";
        /// <summary>
        /// vHeader and Csv are ints starting at zero, not bools.
        /// </summary>
        public int vHeader = 0; 
        public int Csv = 0; 
        public bool Loaded = false; 
        /// <summary>
        /// Created empty, ready for entries to be added.
        /// </summary>
        public List<MontlyWorkExportLine> MWItems =new List<MontlyWorkExportLine>();

    }
}
