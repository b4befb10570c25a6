using System;
using System.Collections.Generic;
using System.Linq;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Jalnovik.EDS.ExcelAddIn.Business.Base
{
    /// <summary>
    /// Base of a specification's entity graph: finds its ranges in ConfigList and reads their
    /// entities from the cache.
    /// </summary>
    public class FileEntity
    {
        /// <summary>
        /// The reader of each entity type; a type not in it is read by DataReaderBase.
        /// </summary>
        protected static Dictionary<Type, Func<EpdRangeInfoDto, object>> Readers = new Dictionary<Type, Func<EpdRangeInfoDto, object>>();

        public List<EpdRangeInfoDto> ConfigList { get; set; }

        /// <summary>
        /// The ranges named findName; null when there is none.
        /// </summary>
        public List<EpdRangeInfoDto> GetRangeConfigByFindName(string findName)
        {
            List<EpdRangeInfoDto> configs = ConfigList.Where(o => o.RangeFullInfo.Name == findName).ToList();
            return configs.Count > 0 ? configs : null;
        }

        /// <summary>
        /// The ranges whose name starts with findName (PropInput1, PropInput2, ...).
        /// </summary>
        public IList<EpdRangeInfoDto> GetRangeConfigListByFindName(string findName)
        {
            return ConfigList.Where(o => o.RangeFullInfo.Name.StartsWith(findName, StringComparison.Ordinal)).ToList();
        }

        /// <summary>
        /// Every range's entities together; null when configs is null.
        /// </summary>
        public static List<T> GetEntityListFromCache<T>(IList<EpdRangeInfoDto> configs, RowRange rowRange = null) where T : EntityBase, new()
        {
            if (configs == null)
            {
                return null;
            }
            return configs.SelectMany(o => GetEntityListFromCache<T>(o, rowRange) ?? new List<T>()).ToList();
        }

        /// <summary>
        /// The range's entities, with a rowRange only those whose RowIndex lies in it; null when
        /// the cache has no values for the range.
        /// </summary>
        public static List<T> GetEntityListFromCache<T>(EpdRangeInfoDto config, RowRange rowRange = null) where T : EntityBase, new()
        {
            Func<EpdRangeInfoDto, object> createReader;
            DataReaderBase<T> reader = Readers.TryGetValue(typeof(T), out createReader)
                ? (DataReaderBase<T>)createReader(config)
                : new DataReaderBase<T>(config);
            List<T> entities = reader.Read();
            if (entities == null || rowRange == null)
            {
                return entities;
            }
            return entities.Where(o => o.RowIndex >= rowRange.StartRow && o.RowIndex <= rowRange.EndRow).ToList();
        }

        /// <summary>
        /// An attached range lies beside the range that its AssociateRange names, on the same rows,
        /// so it takes that range's StartRow.
        /// </summary>
        public void CheckAttachRangeConfig(EpdRangeInfoDto attachRange, EpdRangeInfoDto range)
        {
            if (attachRange.RangeFullInfo.AssociateRange == range.RangeFullInfo.Name)
            {
                attachRange.RangeFullInfo.StartRow = range.RangeFullInfo.StartRow;
            }
        }
    }
}
