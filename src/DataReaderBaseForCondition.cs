using System.Collections.Generic;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Jalnovik.EDS.ExcelAddIn.Business.Base
{
    /// <summary>
    /// Reads tables whose rows are split by conditions: within a table, a row with a Condition
    /// cell starts a sub-entity of the table, and a row without one extends the last sub-entity.
    /// A table with no Condition cell has no sub-entities.
    /// </summary>
    public abstract class DataReaderBaseForCondition<T> : DataReaderBase<T> where T : TableEntityBase, new()
    {
        protected DataReaderBaseForCondition(EpdRangeInfoDto configRangeInfo)
            : base(configRangeInfo)
        {
        }

        protected abstract string GetTableType();

        protected override void OnRowRead(Dictionary<string, string> rowData, int sheetRow)
        {
            if (rowData.ContainsKey("Condition"))
            {
                T subEntity = CreateEntity(rowData, sheetRow);
                subEntity.TableType = GetTableType();
                if (TempRowEntity.SubEntityList == null)
                {
                    TempRowEntity.SubEntityList = new List<TableEntityBase>();
                }
                TempRowEntity.SubEntityList.Add(subEntity);
            }
            else if (TempRowEntity.SubEntityList != null)
            {
                TempRowEntity.SubEntityList[TempRowEntity.SubEntityList.Count - 1].RowRange.EndRow = sheetRow;
            }
        }
    }
}
