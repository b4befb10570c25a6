namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    /// <summary>
    /// The sheet rows an entity covers, both inclusive.
    /// </summary>
    public class RowRange
    {
        public int StartRow { get; set; }
        public int EndRow { get; set; }
    }
}
