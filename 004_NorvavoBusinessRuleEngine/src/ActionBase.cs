/*
 * Base for rule steps whose Run returns an ActionStatus, so the runtime follows nextRef.
 */
namespace Norvavo.BusinessRule.Engine
{
    public abstract class ActionBase : EntityBase
    {
        #region code

        public ActionBase(RuleRuntime runtime):base(runtime)
        {
        }

        public abstract ActionStatus Run();

        #endregion
    }
}
