namespace Talvenia.MIS.Entities.DataSampler
{
    /// <summary>
    /// One student chosen to stand for a year group in the data sampler.
    /// </summary>
    public class StudentYear
    {
        public string MisId { get; set; }

        public string YearGroup { get; set; }
    }
}
