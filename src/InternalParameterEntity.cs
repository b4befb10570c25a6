/*
 * A row kept only as EntityBase's Data cells and row span.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class InternalParameterEntity : EntityBase
    {
    }
}
