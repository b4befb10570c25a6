/*
 * Reads drawing rows for PBODS files through the base DrawingInfoBase reader; it only passes the
 * range config on and adds an OwnerEntity list.
 */
using System.Collections.Generic;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EDS.ExcelAddIn.Business.Base;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Jalnovik.EDS.ExcelAddIn.Business.PBODS
{
    public class PBODSPartDrawingReader : DataReaderBase<DrawingInfoBase>
    {
        public List<EntityBase> OwnerEntity { get; set; }

        public PBODSPartDrawingReader(EpdRangeInfoDto configRangeInfo)
            : base(configRangeInfo)
        {
        }
    }    
}
