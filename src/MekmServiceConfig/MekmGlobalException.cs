/*
 * Catches exceptions that escape UI event handlers. It shows each one in a modal window with the
 * program name and version, then shuts the application down. The handler lives from construction
 * until Dispose.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace MekmGlobalException;

public class CatchGlobalException : IDisposable
{
    private readonly ThreadExceptionEventHandler handler;

    public CatchGlobalException(string programName, string version, string exitText, string exitButtonText, bool light)
    {
        // The delegate is kept in a field so Dispose can remove the same instance.
        handler = (sender, e) =>
        {
            using (frmCatchGlobalException form = new(null, e.Exception, programName, version, exitText, exitButtonText, light))
                form.ShowDialog();
            // Runs only after the dialog is closed, so any caught exception ends the program.
            Application.Exit();
        };
        Application.ThreadException += handler;
    }

    public void Dispose() => Application.ThreadException -= handler;
}

public class frmCatchGlobalException : Form
{
    public frmCatchGlobalException(Form owner, Exception ex, string programName, string version, string exitText, string exitButtonText, bool light)
    {
        Text = programName + " " + version;
        // The exception is appended through ToString, which includes its type, message and stack
        // trace.
        Controls.Add(new TextBox { Text = exitText + "\r\n" + ex, Multiline = true, ReadOnly = true, Dock = DockStyle.Fill });
        // The OK result closes the modal dialog when clicked.
        Controls.Add(new Button { Text = exitButtonText, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
    }
}
