/*
 * Reads and writes named values under the current user's SOFTWARE key named after the executing
 * assembly. Value names are upper-cased before access, except in DeleteKey, which passes the name
 * as given. Writers create the key when it is missing. Methods that catch an exception report it
 * through ShowErrorMessage and return null, false or 0 instead of throwing.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace MKConnect.Utility
{
    internal class ModifyRegistry
    {
        /// <summary>
        /// When false, ShowErrorMessage stays silent; nothing in this class sets it.
        /// </summary>
        private bool showError = true;

        private RegistryKey baseRegistryKey = Registry.CurrentUser;
        /// <summary>
        /// The path follows the executing assembly name, so renaming the assembly points every
        /// method at a different key.
        /// </summary>
        private string subKey = $@"SOFTWARE\{Assembly.GetExecutingAssembly().GetName().Name}";

        public string Read(string KeyName)
        {
            using RegistryKey loadKey = baseRegistryKey.OpenSubKey(subKey, true);
            if (loadKey == null)
            {
                return null;
            }
            try
            {
                // The cast throws InvalidCastException when the stored value is not a string, e.g.
                // a DWORD, and the catch turns that into null.
                string keyValue = (string)loadKey.GetValue(KeyName.ToUpper());

                Console.WriteLine($"Read KeyName [{KeyName}], KeyValue [{keyValue}] ");
                return keyValue;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Reading registry " + KeyName.ToUpper());
                return null;
            }
        }

        public bool KeyExists(string KeyName)
        {
            using RegistryKey loadKey = baseRegistryKey.OpenSubKey(subKey, true);
            // A missing key and a missing value both give false; a value of any type counts as
            // present.
            if (loadKey?.GetValue(KeyName.ToUpper()) == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool ReadBool(string KeyName)
        {
            using RegistryKey loadKey = baseRegistryKey.OpenSubKey(subKey, true);
            if (loadKey == null)
            {
                return false;
            }

            try
            {
                // A missing value (null) converts to false, an integer converts to true when
                // nonzero, and a string such as "True" is parsed. A string that is not a boolean
                // throws FormatException, which is caught.
                return Convert.ToBoolean(loadKey.GetValue(KeyName.ToUpper()));
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Reading registry " + KeyName.ToUpper());
                return false;
            }
        }
        public byte[] ReadBinary(string KeyName)
        {
            RegistryKey loadKey;
            // The key is opened read-only here; a value that is not binary makes the cast throw,
            // which is caught and returned as null.
            if ((loadKey = baseRegistryKey.OpenSubKey(subKey)) == null)
            {
                return null;
            }

            try
            {
                return (byte[])loadKey.GetValue(KeyName.ToUpper());
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Reading registry " + KeyName.ToUpper());
                return null;
            }
        }

        public bool Reset(string KeyName)
        {
            // An empty string is stored rather than the value being deleted, so KeyExists still
            // reports the value as present afterwards.
            return Write(KeyName, "");
        }

        public bool WriteBinary(string KeyName, object Value)
        {
            try
            {
                RegistryKey Key = baseRegistryKey.CreateSubKey(subKey);

                // Value must be a byte array for RegistryValueKind.Binary; otherwise SetValue
                // throws ArgumentException and false is returned.
                Key.SetValue(KeyName.ToUpper(), Value, RegistryValueKind.Binary);

                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName.ToUpper());
                return false;
            }
        }

        public bool Write(string KeyName, object Value)
        {
            try
            {
                using RegistryKey Key = baseRegistryKey.CreateSubKey(subKey);

                // With no kind given, SetValue infers the kind from the runtime type, e.g. a
                // string becomes REG_SZ and an int becomes REG_DWORD.
                Key.SetValue(KeyName.ToUpper(), Value);

                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName.ToUpper());

                return false;
            }
        }

        public bool WriteBool(string KeyName, object Value)
        {
            try
            {
                using RegistryKey Key = baseRegistryKey.CreateSubKey(subKey);

                // A bool has no registry kind of its own, so it is stored as its string form,
                // "True" or "False", which ReadBool parses back.
                Key.SetValue(KeyName.ToUpper(), Value);

                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName.ToUpper());
                return false;
            }
        }

        public bool DeleteKey(string KeyName)
        {
            try
            {
                using RegistryKey key = baseRegistryKey.CreateSubKey(subKey);
                if (key == null)
                {
                    return true;
                }

                // A missing value makes DeleteValue throw ArgumentException, which is caught and
                // gives false.
                key.DeleteValue(KeyName);
                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Deleting SubKey " + subKey);
                return false;
            }
        }
        public int SubKeyCount()
        {
            try
            {
                using RegistryKey loadKey = baseRegistryKey.OpenSubKey(subKey);
                if (loadKey != null)
                {
                    // This counts the child keys of the application key, not its values, and gives
                    // 0 when the key does not exist.
                    return loadKey.SubKeyCount;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Retriving subkeys of " + subKey);
                return 0;
            }
        }
        public int ValueCount()
        {
            try
            {
                using RegistryKey loadKey = baseRegistryKey.OpenSubKey(subKey);
                if (loadKey != null)
                {
                    return loadKey.ValueCount;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Retriving keys of " + subKey);
                return 0;
            }
        }
        private void ShowErrorMessage(Exception e, string Title)
        {
            if (showError == true)
            {
                // Errors go to Trace listeners rather than to the user, so callers see only the
                // null, false or 0 result.
                System.Diagnostics.Trace.TraceError(@"Modify Registry: ERROR [{0}] {1}", Title, e.Message);
            }
        }
    }
}
