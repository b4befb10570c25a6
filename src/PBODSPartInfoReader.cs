/*
 * Reads part rows for PBODS files through the base PartInfoBase reader; the constructor passes the
 * range config on, and the class adds lists for the owner entity and for input and internal
 * parameters.
 */
using System.Collections.Generic;
using Jalnovik.EDS.ExcelAddIn.DataEntityBase;
using Jalnovik.EDS.ExcelAddIn.Business.Base;
using Jalnovik.EGI.PlatformService.Contract.Dto;

namespace Jalnovik.EDS.ExcelAddIn.Business.PBODS
{
    public class PBODSPartInfoReader : DataReaderBase<PartInfoBase>
    {
        public List<EntityBase> OwnerEntity { get; set; }
        public List<InputParameterEntity> InputParameterList { get; set; }
        public List<InternalParameterEntity> InternalParameterList { get; set; }
        
        public PBODSPartInfoReader(EpdRangeInfoDto configRangeInfo)
            : base(configRangeInfo)
        {
        }

        
    }   
}
