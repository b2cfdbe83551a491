/*
 * Holds a parsed rejection's original text, description and error messages as strings.
 */
namespace ClaimRejectionCodeSupport.Models
{
    public class ClaimRejectionParseResult
    {
        public string OriginalText { get; set; }
        public string Description { get; set; }
        public string ErrorMessages { get; set; }
    }
}
