namespace Norvavo.Superbill.Windows.Tasks.Upsell
{
    /// <summary>
    /// UpsellConditions.EvalConditions called on the array of conditions itself.
    /// </summary>
    public static class UpsellConditionExtensions
    {
        public static bool EvalConditions(this bool[] conditions)
        {
            return UpsellConditions.EvalConditions(conditions);
        }
    }
}
