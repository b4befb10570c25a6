using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Jalnovik.EDS.ExcelAddIn.Core.Cache;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Jalnovik.EDS.ExcelAddIn.Business.Base
{
    /// <summary>
    /// Reads the entities of one named range from the cache. Row 0 holds the field names, row i
    /// lies on sheet row StartRow + i. A row whose first cell is empty continues the entity above
    /// it, as the rows of a merged cell read in Excel; any other row starts a new entity.
    /// </summary>
    public class DataReaderBase<T> where T : EntityBase, new()
    {
        private readonly EpdRangeInfoDto configRangeInfo;

        /// <summary>
        /// The entity being read.
        /// </summary>
        protected T TempRowEntity { get; set; }

        public DataReaderBase(EpdRangeInfoDto configRangeInfo)
        {
            this.configRangeInfo = configRangeInfo;
        }

        /// <summary>
        /// Null when the cache holds no values for the range.
        /// </summary>
        public List<T> Read()
        {
            object[,] values;
            if (!RangeValueCache.Instance.Values.TryGetValue(configRangeInfo.RangeFullInfo.Name, out values))
            {
                return null;
            }
            string[] fields = new string[values.GetLength(1)];
            for (int j = 0; j < fields.Length; j++)
            {
                fields[j] = Text(values[0, j]);
            }
            List<T> entities = new List<T>();
            TempRowEntity = null;
            for (int i = 1; i < values.GetLength(0); i++)
            {
                int sheetRow = configRangeInfo.RangeFullInfo.StartRow + i;
                Dictionary<string, string> rowData = new Dictionary<string, string>();
                for (int j = 0; j < fields.Length; j++)
                {
                    string text = Text(values[i, j]);
                    if (!string.IsNullOrEmpty(text))
                    {
                        rowData[fields[j]] = text;
                    }
                }
                if (!string.IsNullOrEmpty(Text(values[i, 0])))
                {
                    TempRowEntity = CreateEntity(rowData, sheetRow);
                    entities.Add(TempRowEntity);
                }
                else if (TempRowEntity == null)
                {
                    continue;
                }
                else
                {
                    TempRowEntity.RowRange.EndRow = sheetRow;
                }
                OnRowRead(rowData, sheetRow);
            }
            return entities;
        }

        /// <summary>
        /// A new entity on one sheet row: Data gets the row's cells, and each public string
        /// property named like a field gets that cell.
        /// </summary>
        protected T CreateEntity(Dictionary<string, string> rowData, int sheetRow)
        {
            T entity = new T();
            entity.RowIndex = sheetRow;
            entity.RowRange = new RowRange { StartRow = sheetRow, EndRow = sheetRow };
            foreach (KeyValuePair<string, string> cell in rowData)
            {
                entity.Data[cell.Key] = cell.Value;
                PropertyInfo property = typeof(T).GetProperty(cell.Key);
                if (property != null && property.PropertyType == typeof(string) && property.CanWrite)
                {
                    property.SetValue(entity, cell.Value);
                }
            }
            return entity;
        }

        private static string Text(object cell)
        {
            return Convert.ToString(cell, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Called for every row once TempRowEntity holds the entity that the row belongs to.
        /// </summary>
        protected virtual void OnRowRead(Dictionary<string, string> rowData, int sheetRow)
        {
        }
    }
}
