/*
 * Provides decimal checks that treat amounts within 0.005 of each other, or of zero, as equal, but
 * only when SystemSettingsController.CustomerId is in the listed customer ids. For every other
 * customer, each method falls back to exact comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    internal static class RoundingHelper
    {
        /// <summary>
        /// Differences strictly below this value are ignored. For example, 0.0049 passes and 0.005
        /// does not.
        /// </summary>
        public const decimal ROUNDING_ERROR = 0.005M;

        /// <summary>
        /// A new list is built on every read, so changing the returned list has no effect.
        /// </summary>
        public static List<Int32> CustomersThatNeedFix { get { return new List<int>() { 2039 }; } }

        public static Decimal ZeroOutIfPossible(Decimal balance)
        {
            if (CustomersThatNeedFix.Contains(SystemSettingsController.CustomerId) && Math.Abs(balance) < ROUNDING_ERROR)
            {
                return 0;
            }

            return balance;
        }

        public static Boolean IsGreaterThan(this Decimal amount1, Decimal amount2)
        {
            // For a listed customer, 10.004 compared with 10.000 returns false, although it is
            // strictly greater.
            if (CustomersThatNeedFix.Contains(SystemSettingsController.CustomerId) && Math.Abs(amount2 - amount1) < ROUNDING_ERROR)
            {
                return false;
            }

            return amount1 > amount2;
        }

        public static Boolean IsZero(Decimal amount)
        {
            if (CustomersThatNeedFix.Contains(SystemSettingsController.CustomerId) && Math.Abs(amount) < ROUNDING_ERROR)
            {
                return true;
            }

            return amount == 0;
        }
    }
}
