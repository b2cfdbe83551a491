using System;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    /// <summary>
    /// Bits of ENCOUNTER.AddOns, the optional groups the general view shows expanded (its
    /// GetGroupsState: bit 0 hospitalization, 1 misc CMS, 2 ambulance, 3 misc UB).
    /// </summary>
    [Flags]
    public enum AddOns : long
    {
        WithAmbulanceTransport = 1L << 2
    }
}
