/*
 * Reads PBODS table rows through the conditional base reader, reporting as table type the
 * TableType of the row entity the base currently holds in TempRowEntity.
 */
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EDS.ExcelAddIn.Business.Base;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Jalnovik.EDS.ExcelAddIn.Business.PBODS
{
    public class PBODSTableReader : DataReaderBaseForCondition<TableEntityBase>
    {
        public PBODSTableReader(EpdRangeInfoDto configRangeInfo): base(configRangeInfo)
        {
        }

        protected override string GetTableType()
        {
            return base.TempRowEntity.TableType;
        }
    }
}
