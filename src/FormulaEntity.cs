/*
 * A formula row; CreateEntity fills both string properties from same-named cells.
 */
namespace Jalnovik.EDS.ExcelAddIn.DataEntityBase
{
    public class FormulaEntity : EntityBase
    {
        public string PropertyName { get; set; }
        public string FormulaDetailLinkupValue { get; set; }
        public bool IsPropFormula { get; set; }
    }
}
