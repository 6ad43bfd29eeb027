/*
 * Exposes build and source-control details as constants nested under ThisAssembly.Git, with the
 * version split into BaseVersion and SemVer parts held as strings.
 */
using System;

/// <summary>
/// Has no access modifier, so it is internal to this assembly.
/// </summary>
class ThisAssembly
{
    /// <summary>
    /// Const fields are copied into calling code at compile time, so callers see changed values
    /// only after they are rebuilt.
    /// </summary>
    public static class Git
    {
        public const System.Boolean IsDirty = true;
        /// <summary>
        /// Text form of IsDirty, for places that need a string.
        /// </summary>
        public const System.String IsDirtyString = "true";
        public const System.String RepositoryUrl = @"https://git.example/sdk-team/kiota-abstractions-dotnet.git";
        public const System.String Branch = @"main";
        public const System.String Commit = @"801ae76";
        public const System.String Sha = @"801ae76ad9b53199eb28672f8c23416160c4db43";
        public const System.String CommitDate = @"2024-01-10T08:14:30+13:00";
        public const System.String Commits = @"0";
        public const System.String Tag = @"";
        public const System.String BaseTag = @"";

        public static class BaseVersion
        {
            public const System.String Major = @"2024";
            public const System.String Minor = @"109";
            public const System.String Patch = @"1914";
        }
        public static class SemVer
        {
            public const System.String Major = @"2024";
            public const System.String Minor = @"109";
            public const System.String Patch = @"1914";
            public const System.String Label = @"";
            public const System.String DashLabel = @"";
            public const System.String Source = @"CommitDateUtc";
        }
    }
}
