using System.Windows.Forms;
using LicenseTool;
using Xunit;

public class LicenseStatusTests
{
    [Fact]
    public void DialogShowsTheRefusalWithNoKeyAttached()
    {
        using (LicenseStatus form = new LicenseStatus())
        {
            form.Show();
            foreach (string feature in new[] { "testPad", "pas" })
            {
                // With no key attached every call gives KeyIdNotFound, so each feature shows it
                // and no key is listed.
                Assert.Equal("Error reading license data: KeyIdNotFound", form.Controls.Find(feature + "Expiration", true)[0].Text);
                Assert.Equal("?", form.Controls.Find(feature + "DaysLeft", true)[0].Text);
            }
            Assert.Empty(((ListBox)form.Controls.Find("keyList", true)[0]).Items);
        }
    }
}
