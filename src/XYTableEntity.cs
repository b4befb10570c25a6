/*
 * An XY row; its X and Y cells are read into Data only.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class XYTableEntity : EntityBase
    {
    }
}
