/*
 * Checks how the proxy dialog stores, shows and clears the single row of the proxysettings table.
 * InDialog opens the dialog through the form's cog click handler and runs the test's actions from
 * an OnForm hook while the dialog is shown. Each pass must close the dialog, by radButton2 or by
 * Close, before pictureBox2_Click can return. The three passes share one database, so each pass
 * relies on the row the one before it left.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    public class ProxySettingsTests
    {
        /// <summary>Opens the dialog from the cog picture and lets the handler work in it while it is shown.</summary>
        private static void InDialog(firmwareUpdate form, Action<proxySettings> handle)
        {
            // Set only by the hook, so the assertion after the block fails if the dialog never
            // opened.
            bool handled = false;
            using (ToolHost.OnForm(f => f is proxySettings, f => { handle((proxySettings)f); handled = true; }))
            {
                // The call returns only after the dialog has closed, so handled has been set by
                // then.
                ToolHost.Call(form, "pictureBox2_Click", form, EventArgs.Empty);
            }
            Assert.True(handled);
        }

        /// <summary>
        /// Short form of ToolHost.Get for the dialog's controls by name.
        /// </summary>
        private static T Control<T>(proxySettings dialog, string name)
        {
            return ToolHost.Get<T>(dialog, name);
        }

        [Fact]
        public void ProxyIsSavedShownAgainClearedByDirectAccessAndRefusedWithoutAddress()
        {
            using (firmwareUpdate form = ToolHost.Start())
            {
                InDialog(form, d =>
                {
                    Control<RadRadioButton>(d, "useproxy").IsChecked = true;
                    Control<RadTextBoxControl>(d, "pr_address").Text = "127.0.0.1";
                    Control<RadTextBoxControl>(d, "pr_portno").Text = "8080";
                    Control<RadCheckBox>(d, "authentication").Checked = true;
                    Control<RadTextBoxControl>(d, "pr_username").Text = "user";
                    Control<RadTextBoxControl>(d, "pr_password").Text = "secret";
                    // radButton2 saves and closes the dialog, which lets pictureBox2_Click return.
                    Control<RadButton>(d, "radButton2").PerformClick();
                });
                DataRow row = ToolHost.Query("SELECT * FROM proxysettings").Rows[0];
                // portno comes back as the 64-bit integer SQLite returns, so 8080L is needed for
                // Equal. The password is stored exactly as typed.
                Assert.Equal(new object[] { true, false, "127.0.0.1", 8080L, true, "user", "secret" },
                    new[] { row["useproxy"], row["autoproxy"], row["address"], row["portno"], row["authentication"], row["username"], row["password"] });

                InDialog(form, d =>
                {
                    // The second opening loads the saved row into the controls; the password box
                    // is not checked.
                    Assert.True(Control<RadRadioButton>(d, "useproxy").IsChecked);
                    Assert.False(Control<RadRadioButton>(d, "noproxy").IsChecked);
                    Assert.Equal("127.0.0.1", Control<RadTextBoxControl>(d, "pr_address").Text);
                    Assert.Equal("8080", Control<RadTextBoxControl>(d, "pr_portno").Text);
                    Assert.True(Control<RadCheckBox>(d, "authentication").Checked);
                    Assert.Equal("user", Control<RadTextBoxControl>(d, "pr_username").Text);
                    // Choosing direct access and saving removes the row entirely rather than
                    // storing useproxy as false.
                    Control<RadRadioButton>(d, "noproxy").IsChecked = true;
                    Control<RadButton>(d, "radButton2").PerformClick();
                });
                Assert.Equal(0, ToolHost.Query("SELECT * FROM proxysettings").Rows.Count);

                string refusal = null;
                InDialog(form, d =>
                {
                    // Proxy chosen with the address left empty, so the save must be refused.
                    Control<RadRadioButton>(d, "useproxy").IsChecked = true;
                    // Any window other than the dialog and the main form is the refusal box. Its
                    // title is kept and the box is closed so that the click returns.
                    using (ToolHost.OnForm(f => f != d && !(f is firmwareUpdate), box => { refusal = box.Text; box.Close(); }))
                    {
                        Control<RadButton>(d, "radButton2").PerformClick();
                    }
                    // After the refusal the dialog stays open. It must be closed here, or InDialog
                    // would never return.
                    Assert.True(d.Visible);
                    d.Close();
                });
                Assert.Equal("Missing Value", refusal);
                // The refused save stores nothing.
                Assert.Equal(0, ToolHost.Query("SELECT * FROM proxysettings").Rows.Count);
            }
        }
    }
}
