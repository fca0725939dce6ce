/*
 * Turns a "major.minor.patch" string into one comparable integer.
 */
namespace Briletec
{
    public class VersionHelper
    {
        public static int GetVersionCode(string version)
        {
            var versionSplit = version.Split('.');
            var majorVersion = int.Parse(versionSplit[0]);
            var minorVersion = int.Parse(versionSplit[1]);
            var patchVersion = int.Parse(versionSplit[2]);

            // For example, "1.2.3" gives 1002003. Minor and patch must stay below 1000 to keep the
            // ordering, and a string with fewer than three parts throws.
            var versionCode = majorVersion * 1000000;
            versionCode += minorVersion * 1000;
            versionCode += patchVersion;
            return versionCode;
        }
    }
} 
