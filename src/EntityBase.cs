using System.Collections.Generic;

namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class EntityBase
    {
        /// <summary>
        /// The non-empty cells of the entity's first row, by field name.
        /// </summary>
        public Dictionary<string, string> Data { get; set; }

        /// <summary>
        /// The sheet row of the entity's first row.
        /// </summary>
        public int RowIndex { get; set; }

        public RowRange RowRange { get; set; }

        public EntityBase()
        {
            Data = new Dictionary<string, string>();
        }
    }
}
