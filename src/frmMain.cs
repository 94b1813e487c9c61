/*
 * Lets the user delete one named registry value under a fixed CLSID subkey, but only after showing
 * a warning and getting a Yes. The Load handler builds the warning text once and stores it in
 * m_strWarningText, and FixRegistry reuses it in its confirmation prompt. FixRegistry calls
 * CheckRegistryKey for four hive and path pairs, which share three flags by reference. Each check
 * appends one line to txtOutput, and FixRegistry then picks a summary message from the combined
 * flags.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace XPdfRegistryFix
{
    public partial class frmMain
    {
        /// <summary>
        /// Set only in frmMain_Load and read by FixRegistry. If Load failed before the assignment,
        /// the field is null, so the confirmation prompt starts with just the blank lines and the
        /// question.
        /// </summary>
        private string m_strWarningText;

        [System.Diagnostics.DebuggerNonUserCode()]
        public frmMain()
        {
            // Load is raised when the form is first shown, after InitializeComponent has created
            // the controls, so frmMain_Load can fill the warning label.
            Load += new EventHandler(frmMain_Load);
            InitializeComponent();
        }

        private void cmdFixRegistry_Click(object sender, EventArgs e)
        {
            FixRegistry();
        }

        private void cmdExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                m_strWarningText = "This utility will try to locate and delete from your registry a faulty key that may prevent the document viewer component from working properly.\r\n" +
                                   "Before attempting to make any changes to your registry, even a very minor one like in this case, it is always recommended to backup it.\r\n\r\n" +
                                   "See http://support.microsoft.com/kb/322756 for more information on how to create a registry backup.";
                lnkLblWarning.Text = m_strWarningText;
                // Start index 289 and length 38 mark the clickable run inside m_strWarningText.
                // The third argument becomes LinkData, which the click handler opens. Editing the
                // text above shifts that run, so both numbers must change with it.
                lnkLblWarning.Links.Add(289, 38, "http://support.microsoft.com/kb/322756");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Unexpected Error in Form Load", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void lnkLblWarning_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // LinkData holds the string passed to Links.Add, so ToString gives back that
                // address unchanged.
                string strUrl = e.Link.LinkData.ToString();
                DialogResult result = MessageBox.Show("An internet connection is required to visit the page: \r\n" + strUrl + "\r\nDo you wish to proceed?",
                                                      "Internet Connection Required", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Process.Start hands the address to the shell, and any failure it raises is
                    // caught by the handler below.
                    System.Diagnostics.Process.Start(strUrl);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Unexpected Error in Link Clicked", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void FixRegistry()
        {
            // Both paths end in the same CLSID subkey, the second one under Wow6432Node. Each path
            // is checked under HKLM and HKCU, which gives four checks.
            string strKey32 = "SOFTWARE\\Classes\\CLSID\\{4971A1E0-2254-11D7-BD2E-08004608C318}\\InprocServer32";
            string strKey64 = "SOFTWARE\\Classes\\Wow6432Node\\CLSID\\{4971A1E0-2254-11D7-BD2E-08004608C318}\\InprocServer32";
            bool blnFound = false;
            bool blnFixed = false;
            // These flags only ever go from false to true inside CheckRegistryKey. After the four
            // calls, each one means the condition held in at least one check.
            bool blnDenied = false;

            DialogResult result = MessageBox.Show(m_strWarningText + "\r\n\r\nDo you want to proceed with the registry change?",
                                                  "Caution", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // The output is cleared before the Yes test, so declining also wipes the results of an
            // earlier run.
            txtOutput.Text = "";
            if (result != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // The order of these calls only sets the order of lines in txtOutput. The flags
                // are combined, so no check depends on an earlier one.
                CheckRegistryKey(Registry.LocalMachine, strKey32, "HKLM32", ref blnFound, ref blnFixed, ref blnDenied);
                CheckRegistryKey(Registry.CurrentUser, strKey32, "HKCU32", ref blnFound, ref blnFixed, ref blnDenied);
                CheckRegistryKey(Registry.LocalMachine, strKey64, "HKLM64", ref blnFound, ref blnFixed, ref blnDenied);
                CheckRegistryKey(Registry.CurrentUser, strKey64, "HKCU64", ref blnFound, ref blnFixed, ref blnDenied);

                // This message is shown in addition to the ones below. A denied check leaves
                // blnFound unchanged, so HKLM denied plus HKCU absent on both paths gives this
                // message and then "not found".
                if (blnDenied)
                {
                    MessageBox.Show("At least one attempt to read the Windows registry was denied due to insufficient permissions.\r\n" +
                                    "Try closing this program, then re-run it by right-clicking \r\nand selecting 'Run As Administrator'",
                                    "Administrator Permission Required", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                if (!blnFound)
                {
                    MessageBox.Show("No registry entries for the PDF viewer component were found", "Registry Entries Not Found",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // blnFixed is true when at least one value was deleted. The Exit button drops its
                // "without making registry changes" wording because a change has now been made.
                if (blnFixed)
                {
                    cmdExit.Text = "Exit";
                    MessageBox.Show("An error was found in the PDF viewer registry entries.\r\n" +
                                    "Rerun your installed program to see if the document viewing problem is solved.",
                                    "Registry Error Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("Registry entries for the PDF viewer component are OK", "Registry Entries OK",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\nTry closing this program, then re-run it by right-clicking \r\nand selecting 'Run As Administrator'",
                                "Unexpected Error in Fix Registry", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Opens the key writable so the same handle can delete the value. A missing key returns
        /// null and logs a line. Any exception, including refused write access, sets blnDenied and
        /// writes nothing to txtOutput.
        /// </summary>
        private void CheckRegistryKey(RegistryKey root, string strPath, string strHive, ref bool blnFound, ref bool blnFixed, ref bool blnDenied)
        {
            RegistryKey key = null;
            try
            {
                key = root.OpenSubKey(strPath, true);
                if (key == null)
                {
                    txtOutput.Text = txtOutput.Text + strHive + " - No registry entries found.\r\n";
                    return;
                }

                blnFound = true;
                // Looks for a value named InprocServer32 inside the InprocServer32 key itself; the
                // key's default value is not what is tested here.
                if (key.GetValue("InprocServer32") == null)
                {
                    txtOutput.Text = txtOutput.Text + strHive + " - Registry entries are OK.\r\n";
                }
                else
                {
                    blnFixed = true;
                    key.DeleteValue("InprocServer32");
                    txtOutput.Text = txtOutput.Text + strHive + " - Registry error fixed.\r\n";
                }
            }
            catch (Exception)
            {
                blnDenied = true;
            }
            finally
            {
                // Closing in finally releases the handle even when GetValue or DeleteValue throws.
                if (key != null)
                {
                    key.Close();
                }
            }
        }
    }
}
