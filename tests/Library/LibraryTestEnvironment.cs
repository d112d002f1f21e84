using System;
using System.IO;
using System.Runtime.CompilerServices;
using EvmeNex;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace StatFi.Tests.Library
{
    // Before anything touches StatPlusApp, the per-user folder (ApplicationData, which Mono takes from
    // XDG_CONFIG_HOME) is pointed at a temp folder, so no test writes into the real user's settings.
    internal static class LibraryTestEnvironment
    {
        static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "statfi-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Init()
        {
            Directory.CreateDirectory(ConfigHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            // No test reaches the network or a browser: the update check reads a local file, links go nowhere.
            File.WriteAllText(Path.Combine(ConfigHome, "latest.txt"), "6.0");
            Environment.SetEnvironmentVariable("STATFI_UPDATE_URL", new Uri(Path.Combine(ConfigHome, "latest.txt")).AbsoluteUri);
            Environment.SetEnvironmentVariable("BROWSER", "/bin/true");
            EventHandler cleanUp = (s, e) => { try { Directory.Delete(ConfigHome, true); } catch { } };
            AppDomain.CurrentDomain.ProcessExit += cleanUp;
            AppDomain.CurrentDomain.DomainUnload += cleanUp;
        }

        // The data folder, refused if it is not the temp one.
        public static string DataDir
        {
            get
            {
                if (!StatPlusApp.AppDataDir.StartsWith(ConfigHome))
                    throw new InvalidOperationException("AppDataDir is not isolated: " + StatPlusApp.AppDataDir);
                return StatPlusApp.AppDataDir;
            }
        }

        // Drops a library singleton, so that the next use reads its file again as a new session would.
        public static void ResetSingleton(Type type, string field)
        {
            type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }
    }
}
