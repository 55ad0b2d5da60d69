/*
 * Tests that SettingsManager reads back a stored model height and that suppressing the image
 * warning sets its flag; both tests share the application settings object, so each one restores or
 * resets what it changes.
 */
using BmpBender.Business;
using Xunit;

namespace BmpBender.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ModelHeightComesBackFromDisk()
        {
            // Read first, as the main window does at start.
            float before = SettingsManager.RetrieveModelHeight();
            try
            {
                SettingsManager.PersistModelHeight(0.75f);
                // Reload rereads the persisted settings, so the next assert checks the stored
                // value and not only the value held in memory.
                BmpBender.Properties.Settings.Default.Reload();
                Assert.Equal(0.75f, SettingsManager.RetrieveModelHeight());
            }
            finally
            {
                // Puts back the height read at the start, even when the assert fails, so the test
                // leaves no changed value behind.
                SettingsManager.PersistModelHeight(before);
            }
        }

        [Fact]
        public void SuppressImageWarningSuppressesIt()
        {
            // Cleared in memory, since an earlier run has saved it.
            BmpBender.Properties.Settings.Default.IsImageWarningSuppressed = false;
            Assert.False(SettingsManager.IsImageWarningSuppressed());
            SettingsManager.SuppressImageWarning();
            Assert.True(SettingsManager.IsImageWarningSuppressed());
        }
    }
}
