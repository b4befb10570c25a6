namespace Jalnovik.EGI.PlatformService.Contract.Dto
{
    public class EpdRangeFullInfoDto
    {
        public string Name { get; set; }

        /// <summary>
        /// The name of the range that this one is attached to.
        /// </summary>
        public string AssociateRange { get; set; }

        /// <summary>
        /// 0: a configurable range, attached beside its AssociateRange on the same rows.
        /// </summary>
        public int IsFix { get; set; }

        /// <summary>
        /// The sheet row of the range's first row, which holds the field names.
        /// </summary>
        public int StartRow { get; set; }
    }
}
