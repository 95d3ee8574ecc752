/*
 * Checks the settings kept under HKCU\SOFTWARE\MKConnect: ModifyRegistry's reads and writes, the
 * licence flag ProductService stores, and the logon entry AutoStarter writes to the Run key.
 * TestPorts is created with each test only so that it deletes that key first. That way every test
 * starts with no stored values.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using MKConnect.Model;
using MKConnect.Services;
using MKConnect.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The registry rules the stored choices and products rest on, and the start at logon.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private readonly TestPorts ports = new TestPorts();

        [Fact]
        public void RegistryValuesReadBackUnderAnyCasing()
        {
            ModifyRegistry modifyRegistry = new ModifyRegistry();
            // A value that was never written reads back as null.
            Assert.Null(modifyRegistry.Read("tablet1MidiFromName"));

            modifyRegistry.Write("tablet1MidiFromName", "Tablet in");
            modifyRegistry.WriteBool("licensed", true);

            // Lookups ignore case, as registry value names do, so differently cased names find the
            // same value.
            Assert.True(modifyRegistry.KeyExists("TABLET1midiFROMname"));
            Assert.False(modifyRegistry.KeyExists("tablet2MidiFromName"));

            Assert.Equal("Tablet in", modifyRegistry.Read("TABLET1midiFROMname"));
            Assert.True(modifyRegistry.ReadBool("Licensed"));
        }

        [Fact]
        public void ProductIsUnlicensedUntilStoredOtherwise()
        {
            ProductService productService = new ProductService();
            MKProduct product = productService.Product(MKProductType.MKTransport);
            Assert.Equal(MKProductType.MKTransport, product.type);
            Assert.False(product.licensed);

            product.licensed = true;
            // Setting licensed changes only this object. UpdateProduct stores it, and the fresh
            // Product call below reads it back from storage.
            productService.UpdateProduct(product);

            Assert.True(productService.Product(MKProductType.MKTransport).licensed);
        }

        [Fact]
        public void AutoStartRunsTheQuotedExecutableAtLogon()
        {
            AutoStarter.SetAutoStart();

            using (RegistryKey runKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
            {
                // The value is the executable path wrapped in quotes, so a path containing spaces
                // runs as one command at logon.
                Assert.Equal($"\"{Application.ExecutablePath}\"", runKey.GetValue("MKConnect"));
            }
        }

        public void Dispose()
        {
            ports.Dispose();
        }
    }
}
