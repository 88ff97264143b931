/*
 * Checks the trial license flow: a first start writes a license file under the home config folder
 * and records the creation date in the registry store, and a start that finds the date but no file
 * is refused. ForgetFirstStart clears both, so each test begins as a fresh install.
 */
using System;
using System.IO;
using IrPhotoServ.classes;
using Xunit;

namespace IrPhotoServ.Tests
{
    [Collection("UI")]
    public class LicenseTests
    {
        static readonly string LicenseFolder = Path.Combine(Ui.Home, ".config", "melnebex");

        static void ForgetFirstStart()
        {
            if (Directory.Exists(LicenseFolder)) Directory.Delete(LicenseFolder, true);
            CRegistry.SetValue("created", "");
        }

        [Fact]
        public void FirstStartCreatesSevenDayTrialAndNextStartSeesIt()
        {
            ForgetFirstStart();
            License license = License.GetInstance();

            Assert.Equal(License.LicenseFileExist.NOT_EXIST, license.CreateLicenseFile());
            license.ReadLicenseFile();
            Assert.Equal(License.LICENSE_STAT.DURING_TRIAL, license.LicenseStat);
            // The trial runs seven days from today, and the recorded date uses the yyyy/MM/dd
            // format.
            Assert.Equal(DateTime.Today.AddDays(7), license.DeadLine);
            Assert.Equal(DateTime.Today.ToString("yyyy/MM/dd"), CRegistry.GetCreatedValue());

            Assert.Equal(License.LicenseFileExist.EXIST, license.CreateLicenseFile());
        }

        [Fact]
        public void LicenseFileGoneAfterFirstStartIsRefused()
        {
            ForgetFirstStart();
            License license = License.GetInstance();
            license.CreateLicenseFile();

            // Removing the file while the registry date stays in place is what makes both calls
            // throw.
            Directory.Delete(LicenseFolder, true);

            Assert.Throws<NoLicenseException>(() => license.CreateLicenseFile());
            Assert.Throws<NoLicenseException>(() => license.ReadLicenseFile());
        }
    }
}
