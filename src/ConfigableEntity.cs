/*
 * Holds one attached-range row, as kept in DataConfigableRang.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class ConfigableEntity : EntityBase
    {
    }
}
