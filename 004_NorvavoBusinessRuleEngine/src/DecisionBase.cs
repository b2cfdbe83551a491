/*
 * Base for branching rule steps: the DecisionStatus from Run makes RuleRuntime follow successRef
 * or failRef.
 */
namespace Norvavo.BusinessRule.Engine
{
    public abstract class DecisionBase : EntityBase
    {
        #region code

        public DecisionBase(RuleRuntime runtime):base(runtime)
        {
        }

        public abstract DecisionStatus Run();

        #endregion
    }
}
