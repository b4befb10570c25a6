namespace Jalnovik.EGI.PlatformService.Contract.Dto
{
    /// <summary>
    /// The add-in's configuration of one named range of the specification workbook.
    /// </summary>
    public class EpdRangeInfoDto
    {
        public EpdRangeFullInfoDto RangeFullInfo { get; set; }
    }
}
