namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Enumeration of queries that one can run against the Provider Taxonomy domain.
    /// </summary>
    public enum ProviderTaxonomySearchQueryDomain
    {
        /// <summary>
        /// All = 0 searches the code, specialty name and classification.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Taxonomy Code")]
                TaxonomyCode = 1,
        [EnumDescription("Specialty Name")]
                TaxonomySpecialtyName = 2,
        [EnumDescription("Taxonomy Classification")]
                TaxonomyCodeClassification = 3,
                TaxonomyCodeDescription = 4,
                Practice = 5
    }
}
