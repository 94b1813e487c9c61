/*
 * Tests the registry-fixing form end to end. The constructor clears both CLSID keys under HKLM and
 * HKCU, starts the form on an STA thread and waits for its Shown event. Dispose ends that thread's
 * message loop and clears the keys again, so each test starts and ends with no keys. A test seeds
 * the registry, queues a click, answers each modal box the handler opens by caption and button
 * text, then reads control text through Invoke, since the controls belong to the form thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace XPdfRegistryFix
{
    // Runs frmMain as Program.Main does, on a thread of its own, and drives it from the test thread:
    // buttons are clicked, the link is clicked and the message boxes are answered by their caption.
    // The registry is the one the test command points HOME and MONO_REGISTRY_PATH at.
    public class frmMainTests : IDisposable
    {
        /// <summary>
        /// Opening this CLSID path under LocalMachine and CurrentUser gives the HKLM32 and HKCU32
        /// rows of the form's output.
        /// </summary>
        private const string m_strKey32 = "SOFTWARE\\Classes\\CLSID\\{4971A1E0-2254-11D7-BD2E-08004608C318}";
        /// <summary>
        /// The same CLSID under Wow6432Node, which gives the HKLM64 and HKCU64 rows.
        /// </summary>
        private const string m_strKey64 = "SOFTWARE\\Classes\\Wow6432Node\\CLSID\\{4971A1E0-2254-11D7-BD2E-08004608C318}";
        /// <summary>
        /// cmdExit keeps this caption when nothing was fixed; after a fix the tests expect it to
        /// read "Exit".
        /// </summary>
        private const string m_strExitText = "Exit without making registry changes";
        /// <summary>
        /// Bounds every wait: for the form to show, for a box to appear and for the form thread to
        /// end.
        /// </summary>
        private static readonly TimeSpan m_tsTimeout = TimeSpan.FromSeconds(20);

        private readonly frmMain m_frmMain;
        private readonly Thread m_thread;

        public frmMainTests()
        {
            // Clears keys left by an aborted run, so the form finds only what the test seeds.
            DeleteKeys();
            frmMain form = null;
            ManualResetEventSlim shown = new ManualResetEventSlim();
            m_thread = new Thread(() =>
            {
                // form is written on the form thread before Shown can fire, so it is set once the
                // wait below returns true.
                form = new frmMain();
                form.Shown += (sender, e) => shown.Set();
                // Runs the message loop until the form closes, which is when m_thread ends.
                Application.Run(form);
            });
            // STA is set before Start, as WinForms controls and modal boxes need it.
            m_thread.SetApartmentState(ApartmentState.STA);
            m_thread.Start();
            Assert.True(shown.Wait(m_tsTimeout), "frmMain was not shown");
            m_frmMain = form;
        }

        public void Dispose()
        {
            // After the Exit test the form is closed and the thread has ended, so nothing is
            // queued on it.
            if (m_thread.IsAlive)
            {
                m_frmMain.BeginInvoke(new Action(Application.ExitThread));
                m_thread.Join(m_tsTimeout);
            }
            DeleteKeys();
        }

        [Fact]
        public void Start_FillsWarningWithOneLinkOnItsAddress()
        {
            OnUi(() =>
            {
                LinkLabel lnkLblWarning = (LinkLabel)m_frmMain.Controls["lnkLblWarning"];
                Assert.StartsWith("This utility will try to locate and delete", lnkLblWarning.Text);
                LinkLabel.Link link = Assert.Single(lnkLblWarning.Links.Cast<LinkLabel.Link>());
                Assert.Equal("http://support.microsoft.com/kb/322756", link.LinkData);
                // The link's Start and Length must cover exactly the address text in the label.
                Assert.Equal(link.LinkData, lnkLblWarning.Text.Substring(link.Start, link.Length));
            });
        }

        [Fact]
        public void Link_AnsweredNo_ShowsNothingMore()
        {
            // Queued rather than invoked, because the click handler opens a modal box and Invoke
            // would not return until it closed.
            m_frmMain.BeginInvoke(new Action(() =>
            {
                LinkLabel lnkLblWarning = (LinkLabel)m_frmMain.Controls["lnkLblWarning"];
                // OnLinkClicked is protected, so reflection raises LinkClicked for the first link
                // as a user click would.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                                 .Invoke(lnkLblWarning, new object[] { new LinkLabelLinkClickedEventArgs(lnkLblWarning.Links[0]) });
            }));
            Answer("Internet Connection Required", "No");
            AssertNoBox();
        }

        [Fact]
        public void FixRegistry_DeletesOnlyTheFaultyValue()
        {
            // HKCU32 gets the value to delete plus a second value that must survive.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_strKey32 + "\\InprocServer32"))
            {
                key.SetValue("InprocServer32", "faulty");
                key.SetValue("ThreadingModel", "Apartment");
            }
            // HKLM64 gets the key without that value, so its row reads as OK.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_strKey64 + "\\InprocServer32"))
            {
                key.SetValue("ThreadingModel", "Apartment");
            }

            Click("cmdFixRegistry");
            Answer("Caution", "Yes");
            Answer("Registry Error Found", "OK");

            // Rows always come in the order HKLM32, HKCU32, HKLM64, HKCU64, each ending in CRLF.
            Assert.Equal("HKLM32 - No registry entries found.\r\n" +
                         "HKCU32 - Registry error fixed.\r\n" +
                         "HKLM64 - Registry entries are OK.\r\n" +
                         "HKCU64 - No registry entries found.\r\n", ControlText("txtOutput"));
            Assert.Equal("Exit", ControlText("cmdExit"));
            // The key is closed once checked, so Mono's store already holds the deletion on disk.
            Assert.DoesNotContain("faulty", System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("HOME") +
                                  "/.mono/registry/CurrentUser/software/classes/clsid/{4971a1e0-2254-11d7-bd2e-08004608c318}/inprocserver32/values.xml"));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_strKey32 + "\\InprocServer32"))
            {
                Assert.Equal(new[] { "ThreadingModel" }, key.GetValueNames());
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(m_strKey64 + "\\InprocServer32"))
            {
                Assert.Equal(new[] { "ThreadingModel" }, key.GetValueNames());
            }
            AssertNoBox();
        }

        [Fact]
        public void FixRegistry_Declined_ClearsOutputAndChangesNothing()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_strKey32 + "\\InprocServer32"))
            {
                key.SetValue("InprocServer32", "faulty");
            }
            // Pre-filled text shows that declining clears earlier output.
            OnUi(() => m_frmMain.Controls["txtOutput"].Text = "HKLM32 - Registry error fixed.\r\n");

            Click("cmdFixRegistry");
            Answer("Caution", "No");

            AssertNoBox();
            Assert.Equal("", ControlText("txtOutput"));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_strKey32 + "\\InprocServer32"))
            {
                Assert.Equal("faulty", key.GetValue("InprocServer32"));
            }
        }

        [Fact]
        public void FixRegistry_NoKeyAnywhere_ShowsNotFound()
        {
            Click("cmdFixRegistry");
            Answer("Caution", "Yes");
            Answer("Registry Entries Not Found", "OK");
            AssertNoBox();
        }

        [Fact]
        public void FixRegistry_KeysWithoutTheValue_ShowsOkAndKeepsExitText()
        {
            // The key exists in HKLM32 and HKCU64 but lacks the value, so no row is an error and
            // the result box is "Registry Entries OK".
            Registry.LocalMachine.CreateSubKey(m_strKey32 + "\\InprocServer32").Close();
            Registry.CurrentUser.CreateSubKey(m_strKey64 + "\\InprocServer32").Close();

            Click("cmdFixRegistry");
            Answer("Caution", "Yes");
            Answer("Registry Entries OK", "OK");

            AssertNoBox();
            Assert.Equal(m_strExitText, ControlText("cmdExit"));
        }

        [Fact]
        public void Exit_ClosesTheForm()
        {
            Click("cmdExit");
            // Clicking Exit closes the form, Application.Run returns and the thread ends.
            Assert.True(m_thread.Join(m_tsTimeout), "the form did not close");
            Assert.True(m_frmMain.IsDisposed);
        }

        private static void DeleteKeys()
        {
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                // Passing false ignores a missing key instead of throwing.
                root.DeleteSubKeyTree(m_strKey32, false);
                root.DeleteSubKeyTree(m_strKey64, false);
            }
        }

        private void OnUi(Action action)
        {
            // Invoke blocks until the action has run on the form thread and passes its exceptions
            // back, so failed asserts fail the test.
            m_frmMain.Invoke(action);
        }

        private string ControlText(string strName)
        {
            return (string)m_frmMain.Invoke(new Func<string>(() => m_frmMain.Controls[strName].Text));
        }

        // Clicks without waiting, since the click may open a modal box.
        private void Click(string strName)
        {
            m_frmMain.BeginInvoke(new Action(() => ((Button)m_frmMain.Controls[strName]).PerformClick()));
        }

        private Form[] Boxes()
        {
            // Any open form other than the main form counts as a box.
            return (Form[])m_frmMain.Invoke(new Func<Form[]>(() => Application.OpenForms.Cast<Form>().Where(f => f != m_frmMain).ToArray()));
        }

        // Waits for the one open box, checks its caption and clicks its button.
        private void Answer(string strCaption, string strButton)
        {
            DateTime dtmEnd = DateTime.Now + m_tsTimeout;
            Form[] boxes = Boxes();
            // Polls every 50 ms until a box appears or the timeout passes.
            while (boxes.Length == 0 && DateTime.Now < dtmEnd)
            {
                Thread.Sleep(50);
                boxes = Boxes();
            }
            // Fails if no box appeared in time or if more than one is open.
            Form box = Assert.Single(boxes);
            Assert.Equal(strCaption, (string)box.Invoke(new Func<string>(() => box.Text)));
            // Clicking the button closes the box and lets the handler go on to its next step.
            box.Invoke(new Action(() => box.Controls.OfType<Button>().Single(b => b.Text == strButton).PerformClick()));
        }

        // Gives the form's handler time to go on, then checks that it left no box open.
        private void AssertNoBox()
        {
            // A box the handler opens within this 500 ms delay is seen by Boxes and fails the
            // assert.
            Thread.Sleep(500);
            Assert.Empty(Boxes());
        }
    }
}
