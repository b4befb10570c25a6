using System.Collections.Generic;

namespace Jalnovik.EDS.ExcelAddIn.Core.Cache
{
    /// <summary>
    /// The values of each named range as the add-in read them from the sheet, by range name.
    /// Row 0 holds the field names.
    /// </summary>
    public class RangeValueCache
    {
        public static RangeValueCache Instance { get; } = new RangeValueCache();

        public Dictionary<string, object[,]> Values { get; set; } = new Dictionary<string, object[,]>();

        private RangeValueCache()
        {
        }
    }
}
