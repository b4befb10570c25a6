/*
 * A row with no fields of its own; cells stay in Data.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class LimitationEntity : EntityBase
    {
    }
}
