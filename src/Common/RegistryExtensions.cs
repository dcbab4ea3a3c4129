using Microsoft.Win32;

namespace iCheck.Common
{
    public static class RegistryExtensions
    {
        public enum RegistryHiveType
        {
            X86,
            X64
        }

        /// <summary>
        /// Opens the 64-bit or the 32-bit view of a hive, whatever the bitness of this process.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive registryHive, RegistryHiveType registryType)
        {
            RegistryView view = registryType == RegistryHiveType.X64 ? RegistryView.Registry64 : RegistryView.Registry32;
            return RegistryKey.OpenBaseKey(registryHive, view);
        }
    }
}
