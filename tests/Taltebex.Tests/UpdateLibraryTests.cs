/*
 * Tests for the update library: the product record the Updater keeps in a cookie, stats attached
 * to it, update checks against a local update server process, download flows driven by answering
 * its dialogs, and the Utils helpers for versions, update types, XML encoding and unzipping.
 * Several things are shared between tests: the static Updater.strURLForUpdate, the settings file
 * and the cookie store. The constructor clears the settings file and the cookie store, and each
 * test that needs a server sets the URL itself. NewUpdater must run before anything that expects
 * product info in the cookie.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Taltebex.CheckForUpdate;
using Xunit;

namespace Taltebex.Tests
{
    public class UpdateLibraryTests
    {
        /// <summary>Where Updater keeps the BBInfo cookie beside the wininet cookie store.</summary>
        private static readonly string SettingsFile = Path.Combine(
            (string)typeof(Updater).GetField("strSettingsPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), "settings.set");

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. Deleting the
        /// settings file and the cookie file under HOME means no BBInfo cookie is left over from an
        /// earlier test.
        /// </summary>
        public UpdateLibraryTests()
        {
            File.Delete(SettingsFile);
            File.Delete(Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".wininet_cookies"));
        }

        /// <summary>
        /// SetProductInfo is the call that writes the BBInfo cookie, so building an updater here
        /// also records the product. With the default empty registryPath, no registry ids are set
        /// up to be read.
        /// </summary>
        private static Updater NewUpdater(string product, string version, string registryPath = "")
        {
            Updater updater = new Updater();
            ProductInfoStruct info = new ProductInfoStruct();
            info.strProductName = product;
            info.strCurrentVersion = version;
            info.strLicenceMode = "trial";
            info.strOwnerName = "";
            info.strLicenceKey = "";
            info.strUserEmail = "user@example.com";
            info.strPathToRegistry = registryPath;
            updater.SetProductInfo(info);
            return updater;
        }

        /// <summary>
        /// The cookie holds the XML hex-encoded, so it is decoded before parsing. Parsing throws if
        /// the cookie is empty, which is why the stats test reads the raw cookie when none is
        /// expected.
        /// </summary>
        private static XElement BBInfo()
        {
            return XElement.Parse(Utils.DecodeXML(Updater.ReadCookie(Utils.strCookieHost, "BBInfo")));
        }

        [Fact]
        public void SetProductInfo_StoresProductPcInfoAndRegistryIds_InTheCookie()
        {
            // The using block closes the key before SetProductInfo runs. DownloadId and ResellerId
            // come back as the did and rid attributes of App.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\TaltebexTests\Product"))
            {
                key.SetValue("DownloadId", "D-42");
                key.SetValue("ResellerId", "R-7");
            }
            NewUpdater("TestProduct", "1.2.3.4", @"Software\TaltebexTests\Product");

            XElement info = BBInfo();
            XElement app = info.Element("App");
            Assert.Equal("TestProduct", (string)app.Attribute("name"));
            Assert.Equal("1.2.3.4", (string)app.Attribute("ver"));
            Assert.Equal("D-42", (string)app.Attribute("did"));
            Assert.Equal("R-7", (string)app.Attribute("rid"));
            Assert.Equal("user@example.com", (string)app.Attribute("mail"));
            // Only checks that the PC info got some hardware id other than "0".
            Assert.NotEqual("0", (string)info.Element("PCInfo").Attribute("hid"));

            // A second product joins the first, and the cookie store still answers without the settings file.
            NewUpdater("OtherProduct", "2.0.0.0");
            // Deleting the settings file after both writes shows that the cookie store alone still
            // returns both App elements, in the order the products were added.
            File.Delete(SettingsFile);
            Assert.Equal(new[] { "TestProduct", "OtherProduct" }, BBInfo().Elements("App").Select(a => (string)a.Attribute("name")));
        }

        [Fact]
        public void SetStatsInfo_PutsTheTrackingXmlUnderTheProduct()
        {
            // Before any product info is stored there is nothing to put the tracking under.
            new Updater().SetStatsInfo("TestProduct", "<Stats runs=\"2\" />");
            // ReadCookie returns an empty string for a missing cookie, so this proves SetStatsInfo
            // wrote nothing without product info.
            Assert.Equal("", Updater.ReadCookie(Utils.strCookieHost, "BBInfo"));

            Updater updater = NewUpdater("TestProduct", "1.0.0.0");
            updater.SetStatsInfo("TestProduct", "<Stats runs=\"3\" />");
            updater.SetStatsInfo("TestProduct", "<Stats runs=\"4\" />");

            XElement app = BBInfo().Element("App");
            // Single() proves the second SetStatsInfo call replaced the first rather than adding a
            // second Stats element.
            Assert.Equal("4", (string)app.Elements("Stats").Single().Attribute("runs"));
        }

        [Fact]
        public void CheckForUpdateAvailable_AnswersTheNewestVersionOnlyWhenTheServerHasANewerOne()
        {
            using (UpdateServerProcess server = new UpdateServerProcess(
                "<Products><Product name='Prod' type='MSI'>" +
                "<Build version='1.5.0.0' quality='' file='a.msi' /><Build version='2.1.0.0' quality='' file='b.msi' /><Build version='9.0.0.0' quality='beta' file='c.msi' />" +
                "</Product></Products>"))
            {
                Updater.strURLForUpdate = server.Url;
                Updater updater = NewUpdater("Prod", "1.0.0.0");
                string newVersion = "";
                Assert.True(updater.CheckForUpdateAvailable(ref newVersion, "1.0.0.0", "Prod", ""));
                Assert.Equal("2.1.0.0", newVersion);
                Assert.Equal(UpdateTypes.MSI, updater.GetUpdateType());

                updater = NewUpdater("Prod", "3.0.0.0");
                newVersion = "";
                Assert.False(updater.CheckForUpdateAvailable(ref newVersion, "3.0.0.0", "Prod", ""));
                Assert.Equal("", newVersion);
            }
            // With no server to ask, the caller learns that the check failed, not that nothing is newer.
            Updater.strURLForUpdate = "http://127.0.0.1:" + Files.FreePort() + "/Updates.asmx";
            string none = "";
            Assert.ThrowsAny<System.Net.WebException>(() => NewUpdater("Prod", "1.0.0.0").CheckForUpdateAvailable(ref none, "1.0.0.0", "Prod", ""));
        }

        [Fact]
        public void LaunchCheckForUpdate_DownloadsAFileListBuild_AndReturnsTheUnzippedFolder()
        {
            using (UpdateServerProcess server = new UpdateServerProcess(
                "<Products><Product name='ZipProd' type='FileList'><Build version='2.0.0.0' quality='' file='zipbuild' downloadId='Z-2' description='new things' /></Product></Products>"))
            {
                // On the server this FileList build is a folder tree. After the download the
                // updater reports ZIP and returns a folder holding the same relative paths.
                Directory.CreateDirectory(Path.Combine(server.DataDir, "builds", "zipbuild", "sub"));
                File.WriteAllText(Path.Combine(server.DataDir, "builds", "zipbuild", "sub", "a.txt"), "hello update");
                Updater.strURLForUpdate = server.Url;
                Updater updater = NewUpdater("ZipProd", "1.0.0.0");

                string description = null;
                // The handler is called repeatedly while the update runs, with whatever form is
                // showing. The fallback answer is OK.
                using (Ui.Answer(DialogResult.OK, f =>
                {
                    // The build's description is read first, in its own dialog, then the build is downloaded.
                    if (f is UpdateDescriptionForm)
                    {
                        description = ((UpdateDescriptionForm)f).tbText.Text;
                        f.Close();
                    }
                    else if (f is UpdateForm && description == null && Ui.Find<Button>(f, "btnDescription").Enabled && f.Tag == null)
                    {
                        // The Tag marks the click as already queued, so later calls do not queue
                        // it again before the description dialog opens.
                        f.Tag = "reading";
                        // BeginInvoke posts the click, so the modal description dialog opens after
                        // this handler returns instead of blocking inside it.
                        f.BeginInvoke(new MethodInvoker(Ui.Find<Button>(f, "btnDescription").PerformClick));
                    }
                    else if (description != null)
                        ClickDownload(f);
                }))
                {
                    string path = updater.LaunchCheckForUpdate("ZipProd");
                    Assert.Equal("hello update", File.ReadAllText(Path.Combine(path, "sub", "a.txt")));
                }
                Assert.Equal("new things", description);
                Assert.Equal(UpdateTypes.ZIP, updater.GetUpdateType());
            }
        }

        [Fact]
        public void LaunchCheckForUpdate_ReturnsNothingWhenCancelled()
        {
            using (UpdateServerProcess server = new UpdateServerProcess(
                "<Products><Product name='Prod' type='MSI'><Build version='2.0.0.0' quality='' file='setup.msi' /></Product></Products>"))
            {
                // The contents of this build file are not checked in this test.
                File.WriteAllBytes(Path.Combine(server.DataDir, "builds", "setup.msi"), new byte[100]);
                Updater.strURLForUpdate = server.Url;
                Updater updater = NewUpdater("Prod", "1.0.0.0");
                using (Ui.Answer(DialogResult.OK, f =>
                {
                    // Cancel is pressed once the download is offered. The launch then returns an
                    // empty string instead of a path.
                    if (f is UpdateForm && Ui.Find<Button>(f, "btnDownload").Enabled)
                        Ui.Find<Button>(f, "btnCancel").PerformClick();
                }))
                {
                    Assert.Equal("", updater.LaunchCheckForUpdate("Prod", ""));
                }
            }
        }

        [Fact]
        public void RegistrationRequired_AsksForAValidEmail_ThenTheUpdateGoesOn()
        {
            using (UpdateServerProcess server = new UpdateServerProcess(
                "<Products><Product name='RegProd' type='MSI' registration='true'><Build version='2.0.0.0' quality='' file='setup.msi' /></Product></Products>"))
            {
                // Casting to byte wraps, so the 5000 bytes repeat 0 to 255. The length check at
                // the end confirms the whole file arrived.
                File.WriteAllBytes(Path.Combine(server.DataDir, "builds", "setup.msi"), Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
                Updater.strURLForUpdate = server.Url;
                Updater updater = NewUpdater("RegProd", "1.0.0.0");
                int attempts = 0;
                using (Ui.Answer(DialogResult.OK, f =>
                {
                    if (f.Name == "HiddenRegistrationForm" && f.Tag == null)
                    {
                        // The click runs after this tick, so that its message box can be answered by the next one.
                        f.Tag = "clicked";
                        // The first attempt uses a malformed address, which brings up the "valid
                        // e-mail" message. The second attempt is accepted, so attempts ends at 2.
                        Ui.Find<TextBox>(f, "tbEmail").Text = attempts++ == 0 ? "not an address" : "jane@example.com";
                        Ui.Find<TextBox>(f, "tbFirstName").Text = "Jane";
                        // Clearing the Tag after the click lets the next call fill the form again
                        // if it is still showing after a rejection.
                        f.BeginInvoke(new MethodInvoker(() => { Ui.Find<Button>(f, "btnOK").PerformClick(); f.Tag = null; }));
                    }
                    // This runs on every call. ClickDownload ignores any form that is not an
                    // UpdateForm with its download button enabled.
                    ClickDownload(f);
                }))
                {
                    string path = updater.LaunchCheckForUpdate("RegProd", "");
                    Assert.Equal(5000, new FileInfo(path).Length);
                    Assert.EndsWith(".msi", path);
                }
                Assert.Contains(Ui.Seen, s => s.Contains("valid e-mail"));
                Assert.Equal(2, attempts);
                // The server writes accepted registrations to registrations.txt, so the valid
                // address must appear there.
                Assert.Contains("jane@example.com", File.ReadAllText(Path.Combine(server.DataDir, "registrations.txt")));
            }
        }

        /// <summary>
        /// Checking the form type and the button state first makes this harmless to call on any
        /// form at any moment.
        /// </summary>
        private static void ClickDownload(Form f)
        {
            if (f is UpdateForm && Ui.Find<Button>(f, "btnDownload").Enabled)
                Ui.Find<Button>(f, "btnDownload").PerformClick();
        }

        [Fact]
        public void IsNewVersionBigger_ComparesPartByPart()
        {
            Assert.True(Utils.IsNewVersionBigger("1.9.9.9", "2.0.0.0"));
            Assert.True(Utils.IsNewVersionBigger("1.2.3.4", "1.2.3.5"));
            Assert.True(Utils.IsNewVersionBigger("1.2", "1.2.0.1"));
            Assert.False(Utils.IsNewVersionBigger("1.2.3.4", "1.2.3.4"));
            // The first part decides: 2 beats 1, so 1.10 is not newer.
            Assert.False(Utils.IsNewVersionBigger("2.0.0.0", "1.10.0.0"));
            // An unparsable version gives false rather than an exception.
            Assert.False(Utils.IsNewVersionBigger("1.0.0.0", "not a version"));
        }

        [Fact]
        public void GetUpdateType_KnowsTheTwoGuids_AndTakesFileListOtherwise()
        {
            // One GUID maps to MSI and the other, in lower case, to FileList. An empty string
            // gives ZIP.
            Assert.Equal(UpdateTypes.MSI, Utils.GetUpdateType("1FCB9F11-DF27-412C-B342-A9114072CF26"));
            Assert.Equal(UpdateTypes.FileList, Utils.GetUpdateType("0b99b8b2-a7b6-4fed-aac1-bc9026707236"));
            Assert.Equal(UpdateTypes.ZIP, Utils.GetUpdateType(""));
        }

        [Fact]
        public void EncodeXML_RoundTripsThroughDecodeXML()
        {
            string xml = "<BBInfo ver=\"1\"><App name=\"P\" /></BBInfo>";
            string encoded = Utils.EncodeXML(xml);
            Assert.Matches("^[0-9a-f]+$", encoded);
            // Each character becomes two lower-case hex digits. This 41-character string encodes
            // to 82 digits.
            Assert.Equal(xml.Length * 2, encoded.Length);
            Assert.Equal(xml, Utils.DecodeXML(encoded));
        }

        [Fact]
        public void UnZipArchive_RefusesACorruptZip_AndUnpacksAGoodOne()
        {
            string dir = Files.TempDir();
            string bad = Path.Combine(dir, "bad.zip");
            // The file starts like a zip but is not one. UnZipArchive returns false and leaves
            // result empty.
            File.WriteAllText(bad, "PK this is not a zip");
            string result = "";
            Assert.False(Utils.UnZipArchive(bad, "TestZip", ref result));
            Assert.Equal("", result);

            string good = Path.Combine(dir, "good.zip");
            // The inner writer is disposed first and then the archive, so the zip is complete on
            // disk before it is unpacked.
            using (ZipArchive zip = ZipFile.Open(good, ZipArchiveMode.Create))
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("AppPath/readme.txt").Open()))
                w.Write("inside");
            Assert.True(Utils.UnZipArchive(good, "TestZip", ref result));
            // result is a folder, and the entry's AppPath directory is kept beneath it.
            Assert.Equal("inside", File.ReadAllText(Path.Combine(result, "AppPath", "readme.txt")));
        }
    }
}
