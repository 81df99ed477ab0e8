#pragma warning disable 1591

namespace GooglePlayGames
{
    public class PluginVersion
    {
        /// <summary>
        /// Const values are inlined into the code that uses them, so changing one only takes effect
        /// once that code is recompiled.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        public const string VersionKeyU5 = "00915";

        public const string VersionKey27Patch = "00927a";

        public const string VersionKeyJarResolver = "00928";

        public const string VersionKeyNativeCRM = "00930";

        public const string VersionKeyJNIStats = "00934";

        public const string VersionKeyJarResolverDLL = "00935";

        public const int VersionInt = 2370;
        public const string VersionString = "0.9.42";
        public const string VersionKey = "00942";

        // minimum gmscore version code supported
        public const int MinGmsCoreVersionCode = 10200000;

        // minimum Play Services SDK version constraint
        public const string PlayServicesVersionConstraint = "10+";
    }
}
