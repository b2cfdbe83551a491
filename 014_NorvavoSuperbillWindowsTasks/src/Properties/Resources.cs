/*
 * Gives typed, read-only access to the assembly's embedded resources. Each property fetches one
 * named bitmap or string through a single ResourceManager created on first use, passing the shared
 * Culture, so setting it once changes every later lookup.
 */
namespace Norvavo.Superbill.Windows.Tasks.Properties
{
    /// <summary>
    /// Strongly typed access to the assembly's resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Null until ResourceManager is first read; from then on the same instance serves every
        /// property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null by default, in which case ResourceManager looks up resources for the current UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Creates the manager only once; the base name must match the embedded resource's
                // full name, or lookups fail.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Norvavo.Superbill.Windows.Tasks.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // Affects every property read afterwards; values already returned are not fetched
            // again.
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Notes
        {
            // GetObject returns null for an unknown name, which casts to a null Bitmap; a stored
            // object of another type throws InvalidCastException here.
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Notes", resourceCulture); }
        }

        internal static System.Drawing.Bitmap TentativeAppointment
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TentativeAppointment", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Eligibility_Eligible
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Eligibility_Eligible", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Eligibility_Ineligible
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Eligibility_Ineligible", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Eligibility_Unknown
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Eligibility_Unknown", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Eligibility_SelfPay
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Eligibility_SelfPay", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Question_Blue_Small
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Question_Blue_Small", resourceCulture); }
        }

        internal static System.Drawing.Bitmap question_blue
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("question_blue", resourceCulture); }
        }

        /// <summary>
        /// A string resource, not an image; GetString likewise returns null when the name is
        /// missing.
        /// </summary>
        internal static string ClaimRejectionPopup
        {
            get { return ResourceManager.GetString("ClaimRejectionPopup", resourceCulture); }
        }
    }
}
