/*
 * A drawing row with its attached-range rows keyed by range name.
 */
using System.Collections.Generic;

namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class DrawingInfoBase : EntityBase
    {
        public Dictionary<string, ConfigableEntity> DataConfigableRang { get; set; }
    }
}
