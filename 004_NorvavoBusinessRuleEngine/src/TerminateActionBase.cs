/*
 * Abstract ActionBase subtype that adds no members beyond its runtime-passing constructor.
 */
namespace Norvavo.BusinessRule.Engine
{
    public abstract class TerminateActionBase:ActionBase
    {
        #region code

        public TerminateActionBase(RuleRuntime runtime):base(runtime)
        {
        }

        #endregion
    }
}
