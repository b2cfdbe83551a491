/*
 * Wraps one parsed CSV record; each subclass decides which field yields the row's ID.
 */
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    public abstract class AbstractPscRow
    {
        public IList<string> Row { get; set; }

        public abstract int ID { get; }
    }
}
