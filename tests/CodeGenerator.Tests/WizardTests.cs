/*
 * End-to-end UI test that drives the seven Global.Step wizard pages with Windows Forms timers
 * while the application's own entry point runs the message loop. One timer closes any open form
 * whose name doesn't start with "Step" and counts it. Another fires once and scripts the whole
 * walk, and a watchdog ends the loop after two minutes. Failures raised inside a tick are stored,
 * the loop is ended with Application.Exit, and the exception is rethrown after the entry point
 * returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

namespace CodeGenerator.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// These helpers look controls up by Name in the page's top-level Controls collection. A
        /// missing name yields null, so the cast or member access throws and the test fails.
        /// </summary>
        static void Click(Form page, string button)
        {
            ((Button)page.Controls[button]).PerformClick();
        }

        static void Type(Form page, string box, string text)
        {
            page.Controls[box].Text = text;
        }

        static void Check(Form page, string box)
        {
            ((CheckBox)page.Controls[box]).Checked = true;
        }

        static Form[] Pages
        {
            // Index i holds Step(i+1), which the back-navigation loop below relies on.
            get { return new Form[] { Global.Step1, Global.Step2, Global.Step3, Global.Step4, Global.Step5, Global.Step6, Global.Step7 }; }
        }

        static void AssertShown(Form page)
        {
            // Passes only if exactly this page is visible among all seven, so a page left open
            // behind its successor also fails.
            Assert.Equal(new[] { page.Name }, Pages.Where(p => p.Visible).Select(p => p.Name));
        }

        [Fact]
        public void Wizard_starts_on_Step1_generates_through_all_pages_goes_back_and_closes()
        {
            // The shop.sql beside the test binaries is handed to the server as its script.
            string connection = StandIn.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shop.sql"));
            string folder = StandIn.NewFolder(), script = Path.Combine(folder, "shop.sql");
            // These files already exist at the output paths, so the later StartsWith checks prove
            // generation overwrote them.
            File.WriteAllText(script, "old script");
            File.WriteAllText(Path.Combine(folder, "Orders.cs"), "old class");
            // Counts dialogs closed by dismiss; the drive script asserts on it after each click
            // that should show one.
            int messages = 0;
            Exception failure = null;
            // Closes each message box that a page shows, as its user would.
            Timer dismiss = new Timer { Interval = 50, Enabled = true };
            dismiss.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.Name.StartsWith("Step"));
                if (box != null)
                {
                    messages++;
                    box.Close();
                }
            };
            Timer drive = new Timer { Interval = 200, Enabled = true };
            drive.Tick += (s, e) =>
            {
                // Stopped first so the script runs only once. While a dialog opened by a click is
                // up, its modal loop keeps dispatching dismiss's ticks, so the click returns after
                // the dialog is closed.
                drive.Stop();
                try
                {
                    AssertShown(Global.Step1);
                    // A freshly freed port has no listener, and the 2-second timeout keeps the
                    // attempt short. The click must therefore show one message and stay on Step1.
                    Type(Global.Step1, "txtConnectionString", "Data Source=127.0.0.1," + StandIn.FreePort() + ";Connect Timeout=2");
                    Click(Global.Step1, "button2");
                    Assert.Equal(1, messages);
                    AssertShown(Global.Step1);
                    Type(Global.Step1, "txtConnectionString", connection);
                    Click(Global.Step1, "button2");
                    AssertShown(Global.Step2);
                    CheckedListBox tables = (CheckedListBox)Global.Step2.Controls["clbTables"];
                    // The table names come from the script the server was started with.
                    Assert.Equal(new[] { "Customers", "Orders", "Products" }, tables.Items.Cast<string>());
                    // Clicking Next with no table checked must show a second message and keep
                    // Step2.
                    Click(Global.Step2, "button2");
                    Assert.Equal(2, messages);
                    AssertShown(Global.Step2);
                    // Checks Customers and Orders only, hence "2 table(s)" and no Products in the
                    // script below.
                    tables.SetItemChecked(0, true);
                    tables.SetItemChecked(1, true);
                    Click(Global.Step2, "button2");
                    Type(Global.Step3, "txtFileName", script);
                    Check(Global.Step3, "chkDeleteFile");
                    Click(Global.Step3, "button2");
                    Type(Global.Step4, "txtStProcPrefix", "usp_");
                    Check(Global.Step4, "chkDrop");
                    Check(Global.Step4, "checkBox1");
                    Click(Global.Step4, "button2");
                    Type(Global.Step5, "txtNamespace", "Shop.Data");
                    ((ComboBox)Global.Step5.Controls["cboReturnType"]).SelectedIndex = 2;
                    Click(Global.Step5, "button2");
                    Type(Global.Step6, "txtFolderName", folder);
                    Check(Global.Step6, "chkDeleteFiles");
                    Click(Global.Step6, "button2");
                    AssertShown(Global.Step7);
                    Click(Global.Step7, "button4");
                    Assert.Equal("Generated code for 2 table(s).", Global.Step7.Controls["lblResult"].Text);

                    string sql = File.ReadAllText(script);
                    Assert.StartsWith("if exists", sql);
                    Assert.Contains("create procedure usp_CustomersAdd(@Name nvarchar(100),@Phone varchar(20),@CountryCode char(2)) As insert into Customers", sql);
                    Assert.Contains("create procedure usp_OrdersGetByFK(@CustomerID int) As select * from Orders where CustomerID=@CustomerID", sql);
                    Assert.DoesNotContain("Products", sql);
                    // Ordinal sort puts uppercase names before "shop.sql". The folder must hold
                    // exactly the three classes and the script.
                    Assert.Equal(new[] { "Customers.cs", "Orders.cs", "SqlHelper.cs", "shop.sql" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
                    string orders = File.ReadAllText(Path.Combine(folder, "Orders.cs"));
                    Assert.StartsWith("using System;", orders);
                    Assert.Contains("namespace Shop.Data", orders);
                    Assert.Contains("public static DataTable GetByFK(int CustomerID)", orders);
                    // The connection typed on Step1 is embedded as a C# verbatim string.
                    Assert.Contains("@\"" + connection + "\"", File.ReadAllText(Path.Combine(folder, "SqlHelper.cs")));

                    // Walks back from Step7 to Step1 with each page's button1, checking that only
                    // one page shows at a time.
                    for (int i = 6; i > 0; i--)
                    {
                        Click(Pages[i], "button1");
                        AssertShown(Pages[i - 1]);
                    }
                    // button3 must end the application so the entry point returns; otherwise the
                    // watchdog ends it with a TimeoutException.
                    Click(Global.Step1, "button3");
                }
                catch (Exception ex)
                {
                    // An exception can't propagate out of a timer tick into the test, so it is
                    // kept and the loop is ended.
                    failure = ex;
                    Application.Exit();
                }
            };
            Timer watchdog = new Timer { Interval = 120000, Enabled = true };
            watchdog.Tick += (s, e) =>
            {
                // ?? keeps an earlier failure rather than replacing it.
                failure = failure ?? new TimeoutException("Close did not end the wizard.");
                Application.Exit();
            };
            // Runs the application's Main on this thread and blocks until its message loop exits.
            // The timers above tick inside that loop.
            typeof(Global).Assembly.EntryPoint.Invoke(null, null);
            // ExceptionDispatchInfo rethrows the stored exception with its original stack trace.
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }
    }
}
