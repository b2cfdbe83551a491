/*
 * Orders transaction controls by the integer at the start of each control's ToString text, up to
 * the first space. A control whose text begins "11 - " sorts after one beginning "1 - ", and text
 * with no leading number makes int.Parse throw.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    internal class ClaimBrowserTransactionControlComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            ClaimBrowserTransactionControlBase xControl = x as ClaimBrowserTransactionControlBase;
            if (x == null)
            {
                return -1;
            }

            ClaimBrowserTransactionControlBase yControl = y as ClaimBrowserTransactionControlBase;
            if (y == null)
            {
                return 1;
            }

            int xValue = int.Parse(xControl.ToString().Split(' ')[0].Trim());
            int yValue = int.Parse(yControl.ToString().Split(' ')[0].Trim());

            return xValue.CompareTo(yValue);
        }
    }
}
