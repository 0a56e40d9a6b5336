using System;
using System.Reflection;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace BoatCaptainMap.Tests
{
    /// <summary>
    /// The program builds paths as AppDomain.BaseDirectory + name, so the base must end with a
    /// separator as it does for the program itself. Under Mono, xunit's test domain lacks it.
    /// </summary>
    internal static class TestDomain
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void EndBaseDirectoryWithSeparator()
        {
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain)
                .GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith("/"))
            {
                setup.ApplicationBase += "/";
            }
        }
    }
}
