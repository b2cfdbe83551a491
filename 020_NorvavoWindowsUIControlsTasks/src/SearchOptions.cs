/*
 * Carries the search text, case matching and direction for one find request.
 */
namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class SearchOptions
    {
        public string TextToSearch { get; set; }
        public bool MatchCase { get; set; }
        public bool SearchForward { get; set; }
    }
}
