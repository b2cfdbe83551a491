/*
 * String constants used as keys for feature-toggle checks. Each value is a dotted key beginning
 * with "dark-feature.", and a key is matched by its whole string, so changing a value gives a
 * different toggle.
 */
namespace Norvavo.Superbill.Windows.Tasks
{
    /// <summary>
    /// A list of Dark Feature Constants that are used as Keys to check for feature toggles.
    /// </summary>
    public class FeatureToggleKeys
    {
        public const string DarkFeaturePMDBUpsell = "dark-feature.pm-db-upsell";
        public const string DarkFeaturePatientStatementCustomization = "dark-feature.pm-patient-statement-customization";
        public const string DarkFeatureContractsFeesEnhancements = "dark-feature.contracts-fees-enhancements";
        public const string DarkFeatureTalkingParrotIntegration = "dark-feature.talking-parrot-integration";
        /// <summary>
        /// The key ends in "encounter-mode", not "telehealth". It is a different key from the
        /// "encounter-mode-visible" key two lines below, even though one string starts with the
        /// other.
        /// </summary>
        public const string DarkFeatureEncounterTelehealth = "dark-feature.encounter-mode";
        public const string DarkFeatureNdcPhase1 = "dark-feature.ndc-phase-1";
        public const string DarkFeatureEncounterModeVisible = "dark-feature.encounter-mode-visible";
        public const string DarkFeatureStatementsReportsGalvatron = "dark-feature.pm-statements-reports-galvatron";
        public const string DarkFeatureReasonRemarkGlossary = "dark-feature.reason-remark-glossary";
        public const string DarkFeatureOverrideSecondPaymentAdjustment = "dark-feature.pm-override-sec-payer-adj";
        public const string DarkFeatureNegativeAmounts = "dark-feature.pm-negative-amounts";

        public const string DarkFeatureUniqueDiagnosisCodesValidation = "dark-feature.unique-diagnosis-codes-validation";
        public const string DarkFeatureBox19MaxLength = "dark-feature.box19-maxlength";
        public const string DarkFeatureHospitalizationDateValidation = "dark-feature.place-of-service-hosp-date-validation";
        /// <summary>
        /// This name lacks the DarkFeature prefix, but its value still uses the same
        /// "dark-feature." form as the other keys.
        /// </summary>
        public const string PatientDemographic = "dark-feature.patient-demographic";
        /// <summary>
        /// After "pm", this key's segments are separated by dots rather than hyphens, and the value
        /// must be kept exactly as written.
        /// </summary>
        public const string DarkFeaturePmEmbeddedAppointmentReasons = "dark-feature.pm.iframe.appointment-reasons";
    }
}
