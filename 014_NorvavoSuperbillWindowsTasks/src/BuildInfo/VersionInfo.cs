namespace BuildInfo
{
    /// <summary>
    /// The version the assembly is stamped with (AssemblyInfo.cs); a build sets the numbers.
    /// </summary>
    public static class VersionInfo
    {
        public const string InformationalVersion = "1.0.0.0";

        public const string BuildDateNumber = "1.0.0.0";
    }
}
