/*
 * A part row, with attached-range rows by range name, and its drawings.
 */
using System.Collections.Generic;

namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class PartInfoBase : EntityBase
    {
        public Dictionary<string, ConfigableEntity> DataConfigableRang { get; set; }
        public List<DrawingInfoBase> PartDrawingList { get; set; }
    }
}
