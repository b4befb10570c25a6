using System.Collections.Generic;

namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class TableEntityBase : EntityBase
    {
        public string TableType { get; set; }

        /// <summary>
        /// One sub-entity for each condition of the table; null when the table has none.
        /// </summary>
        public List<TableEntityBase> SubEntityList { get; set; }

        public List<PartInfoBase> PartInfoList { get; set; }
    }
}
