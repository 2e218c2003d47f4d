// Example host: does Encompass's part in loading the plug-in and no more. It opens a main window,
// sets up a session (client ID, an admin user with the "admin" persona, the company) and, while
// that window is active, constructs each [Plugin] class of LoanMonitorPopup1.dll.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.ComponentModel;

static class Program
{
    [STAThread]
    static void Main()
    {
        User admin = new User("admin", "Ada", "Admin", "ada@lender.test", "Admin");
        EncompassApplication.Session = new Session("3011234567", admin, "Lender Inc");

        Form main = new Form();
        main.Text = "Encompass";
        main.Width = 1000;
        main.Height = 700;
        main.Shown += delegate
        {
            main.Activate();
            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoanMonitorPopup1.dll"));
            foreach (Type type in plugin.GetTypes())
            {
                if (type.IsDefined(typeof(PluginAttribute), false))
                    Activator.CreateInstance(type);
            }
        };
        Application.Run(main);
    }
}
