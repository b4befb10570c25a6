/*
 * A row with nothing beyond EntityBase; its cells stay in Data.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class InputParameterEntity : EntityBase
    {
    }
}
