/*
 * Runs the wizard inside the test process. It goes through the real entry point to the demo main
 * window, and through the licence activation dialog with bad codes and files. Private fields and
 * the program's dispatcher pump are reached by reflection. Each user action is wrapped in a
 * DialogAnswerer so that message boxes are answered and their texts can be checked in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Windows.Forms;
using MailMigrationWizard;
using MailMigrationWizard.View;
using Xunit;

namespace Tests.Wizard
{
    /// <summary>
    /// The wizard's start, licence dialog and closing, run on the UI thread as the program runs
    /// them. Message boxes are answered by a timer and their texts collected.
    /// </summary>
    public class WizardStartTests
    {
        /// <summary>
        /// Reads an instance field by name, whether public or not; a wrong name makes GetField
        /// return null, and the GetValue call then throws.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// The WPF dispatcher work queued by the forms, pumped by the program's own idle handler.
        /// </summary>
        private static void PumpDispatcher()
        {
            // Null and EventArgs.Empty fill the (sender, e) parameters of the idle handler being
            // called.
            typeof(MainForm).Assembly.GetType("MailMigrationWizard.Program")
                .GetMethod("PumpDispatcher", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action (and the queued dispatcher work), answering each message box shown
        /// meanwhile; returns the texts of the boxes.
        /// </summary>
        private static List<string> Answering(DialogResult answer, Action action)
        {
            using (var answerer = new DialogAnswerer { Answer = answer })
            {
                action();
                // Pumping before the answerer is disposed means boxes raised by dispatcher work
                // queued by the action are also answered and collected.
                PumpDispatcher();
                return answerer.Messages;
            }
        }

        private static string Token(string productId)
        {
            // No signing credentials are given, so the token is unsigned; only the productId claim
            // differs between calls.
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: new[]
            {
                new Claim("productId", productId), new Claim("orderId", "1"),
                new Claim("orderDetailsId", "2"), new Claim("certserialnumber", "3")
            }));
        }

        [Fact]
        public void StartsThroughMainToTheDemoAndAsksBeforeClosing()
        {
            // A timer on this thread waits for the main window's licence check (run by the dispatcher
            // pump that Main registers), notes what it shows, then closes it twice: No, then Yes.
            string title = null;
            // The start values are the opposite of the expected ones, so the assertions fail if
            // the timer never records the window.
            bool licenceDetails = true, stepOne = false, keptOnNo = false;
            // After this deadline the timer stops waiting for the demo title and records whatever
            // title the window has, so a wrong title fails the test instead of leaving Main
            // running.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            var answerer = new DialogAnswerer { Answer = DialogResult.No };
            // A Windows Forms timer ticks on this thread only while a message loop runs, which
            // here happens while Main runs.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                // The title != null check makes the rest of the handler run only once.
                if (title != null || form == null || !form.Visible || (!form.Text.EndsWith("Demo Version") && DateTime.Now < deadline)) return;
                title = form.Text;
                licenceDetails = Field<ToolStripButton>(form, "ToolStripBtn_Lic_Details").Enabled;
                stepOne = form.panel_Main.Controls.OfType<NSFSourceView>().Any() && !form.HomeToolStripBtn.Enabled;
                // The two closes are queued on the form's message loop instead of running inside
                // the tick.
                form.BeginInvoke(new Action(() =>
                {
                    // The first close is answered No, so the window must stay open and visible;
                    // the answer then changes to Yes, so the second close goes through and Main
                    // returns below.
                    form.Close();
                    keptOnNo = !form.IsDisposed && form.Visible;
                    answerer.Answer = DialogResult.Yes;
                    form.Close();
                }));
            };
            timer.Start();
            try
            {
                // Blocks until the main window has closed; the empty array means no command-line
                // arguments.
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                timer.Dispose();
                answerer.Dispose();
            }

            Assert.Equal(ResourceFileText("APP_TITLE") + " - Demo Version", title);
            Assert.False(licenceDetails);
            Assert.True(stepOne);
            Assert.True(keptOnNo);
            // One confirmation text per Close call: the No answer, then the Yes answer.
            Assert.Equal(new[] { "Are you sure you want to close the application?", "Are you sure you want to close the application?" }, answerer.Messages);
            Assert.Empty(Application.OpenForms.OfType<MainForm>());
        }

        private static string ResourceFileText(string key)
        {
            // APP_TITLE comes from the wizard's own resources, so the expected title follows
            // whatever they hold.
            return new System.Resources.ResourceManager("MailMigrationWizard.MailMigrationWizard", typeof(MainForm).Assembly).GetString(key);
        }

        [Fact]
        public void ActivationRefusesEveryCodeAndLicenceFile()
        {
            string licence = Path.Combine(Path.GetTempPath(), "Refused_" + Guid.NewGuid().ToString("N") + ".Lic");
            File.WriteAllText(licence, "not a licence");
            var dialog = new LicenseActivationForm();
            try
            {
                dialog.Show();
                var code = Field<TextBox>(dialog, "txt_ActivationCode");
                var validate = Field<Button>(dialog, "btn_ValidateCode");
                // Each call types a code, clicks Validate with boxes answered OK, and returns the
                // texts shown.
                Func<string, List<string>> online = text => Answering(DialogResult.OK, () => { code.Text = text; validate.PerformClick(); });

                Assert.Equal(new[] { "Please enter activation code." }, online(""));
                Assert.Equal(new[] { "Invalid Activation Code." }, online("not-a-token"));
                // A well-formed token for another product id raises the same text twice.
                Assert.Equal(new[] { "Invalid Activation Code.", "Invalid Activation Code." }, online(Token("999999")));
                // This product's code: no internet, or the licence server refuses it.
                List<string> own = online(Token(CustomerSettings.ProductID));
                Assert.Single(own);
                // Either outcome is accepted, but no activation code may be stored.
                Assert.Contains(own[0], new[] { "Internet connection is not available", "Invalid Activation Code." });
                Assert.Null(CustomerSettings.ActivationCode);

                // With offline activation chosen, the same Validate button checks the licence path
                // instead of the code.
                Field<RadioButton>(dialog, "rdbtnOfflineActivation").Checked = true;
                var path = Field<TextBox>(dialog, "txtBoxLicPath");
                Func<string, List<string>> offline = file => Answering(DialogResult.OK, () => { path.Text = file; validate.PerformClick(); });

                Assert.Equal(new[] { "Please select license file" }, offline(""));
                // A .txt path that was never written is refused, as is the real .Lic file whose
                // content is not a licence; the refused file is not copied next to the program.
                Assert.Equal(new[] { "Invalid license file." }, offline(Path.ChangeExtension(licence, ".txt")));
                Assert.Equal(new[] { "Invalid license file." }, offline(licence));
                Assert.False(File.Exists(Path.Combine(Application.StartupPath, Path.GetFileName(licence))));
                Assert.False(LicenseActivationForm.IsOfflineActivated);
            }
            finally
            {
                // Closing through Answering answers any box the dialog shows while it closes.
                Answering(DialogResult.OK, dialog.Close);
                File.Delete(licence);
                File.Delete(CustomerSettings.SettingsJsonPath);
            }
        }
    }
}
