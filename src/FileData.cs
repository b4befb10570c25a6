using System.Collections.Generic;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Velririx.EDS.EPD.File.Data
{
    /// <summary>
    /// The workbook's range configuration, which the add-in fills, keyed by range name.
    /// </summary>
    public class FileData
    {
        public static FileData Instance { get; } = new FileData();

        public Dictionary<string, EpdRangeInfoDto> RangeConfigInfoCollections { get; set; } = new Dictionary<string, EpdRangeInfoDto>();

        private FileData()
        {
        }
    }
}
