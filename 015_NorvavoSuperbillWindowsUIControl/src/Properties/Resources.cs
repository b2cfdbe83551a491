/*
 * Strongly typed access to the assembly's embedded resources, two strings and three bitmaps, each
 * looked up by name through one shared ResourceManager using the culture held in Culture.
 */
namespace Norvavo.Superbill.Windows.UI.Controls.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        /// <summary>
        /// Created on the first use of ResourceManager and reused for every lookup after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// While null, ResourceManager lookups use the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built from the resources base name and this class's assembly only
                // when none is cached yet.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Norvavo.Superbill.Windows.UI.Controls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Setting this changes the culture used by every resource property below from then on.
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Eligibility_Unknown {
            get {
                // GetObject returns the stored object, which is cast here to Bitmap.
                object obj = ResourceManager.GetObject("Eligibility_Unknown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string IntercomNotification {
            get {
                return ResourceManager.GetString("IntercomNotification", resourceCulture);
            }
        }

        internal static string KMBTermsofService {
            get {
                return ResourceManager.GetString("KMBTermsofService", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap loading_background {
            get {
                // The stored resource name contains a space where the property name uses an
                // underscore.
                object obj = ResourceManager.GetObject("loading background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
