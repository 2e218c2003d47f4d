// Stand-in for the Encompass SDK's application object (EllieMae.Encompass.Automation): the session,
// the open loan, the loans screen and their events. OpenLoan / CloseLoan and LoadForm / UnloadForm
// do what Encompass does when its user opens a loan or a form. Encompass itself is not rebuilt.
using System;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.Client;

namespace EllieMae.Encompass.Automation
{
    public static class EncompassApplication
    {
        private static readonly ScreenList screens = new ScreenList();

        public static Session Session { get; set; }
        public static Loan CurrentLoan { get; private set; }
        public static ScreenList Screens { get { return screens; } }

        public static event EventHandler LoanOpened;
        public static event EventHandler LoanClosing;

        public static void OpenLoan(Loan loan)
        {
            CurrentLoan = loan;
            if (LoanOpened != null)
                LoanOpened(null, EventArgs.Empty);
        }

        public static void CloseLoan()
        {
            if (LoanClosing != null)
                LoanClosing(null, EventArgs.Empty);
            CurrentLoan = null;
        }
    }

    public enum EncompassScreen { Loans }

    public class Screen
    {
    }

    public class ScreenList
    {
        private readonly LoansScreen loans = new LoansScreen();

        public Screen this[EncompassScreen screen] { get { return loans; } }
    }

    public class LoansScreen : Screen
    {
        public event FormChangeEventHandler FormLoaded;
        public event FormChangeEventHandler FormUnloading;

        public void LoadForm(string name)
        {
            if (FormLoaded != null)
                FormLoaded(this, new FormChangeEventArgs(new EllieMae.Encompass.Forms.Form(name)));
        }

        public void UnloadForm(string name)
        {
            if (FormUnloading != null)
                FormUnloading(this, new FormChangeEventArgs(new EllieMae.Encompass.Forms.Form(name)));
        }
    }

    public class FormChangeEventArgs : EventArgs
    {
        public FormChangeEventArgs(EllieMae.Encompass.Forms.Form form) { Form = form; }

        public EllieMae.Encompass.Forms.Form Form { get; private set; }
    }

    public delegate void FormChangeEventHandler(object sender, FormChangeEventArgs e);
}

namespace EllieMae.Encompass.Forms
{
    /// <summary>A loan input form shown on the loans screen.</summary>
    public class Form
    {
        public Form(string name) { Name = name; }

        public string Name { get; private set; }
    }
}
