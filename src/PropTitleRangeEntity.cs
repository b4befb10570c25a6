/*
 * A row whose PropId and PropInternalPara cells fill these properties.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class PropTitleRangeEntity : EntityBase
    {
        public string PropId { get; set; }
        public string PropInternalPara { get; set; }
    }
}
