/*
 * Closes a form after a stretch with no keyboard or mouse input. A message filter registered for
 * the whole application restarts a timer on each such input message, and the timer's tick closes
 * the form. Dispose unregisters the filter and releases the timer.
 */
using System;
using System.Windows.Forms;

namespace IxleRia.RwForms;

public class IdleHook : IMessageFilter, IDisposable
{
    public static int IdleMilliseconds = 600000;
    /// <summary>
    /// The interval is read once, when each hook is built, so changing IdleMilliseconds later
    /// affects only new hooks.
    /// </summary>
    private readonly Timer timer = new() { Interval = IdleMilliseconds, Enabled = true };

    public IdleHook(Form form)
    {
        timer.Tick += (sender, e) => form.Close();
        Application.AddMessageFilter(this);
    }

    public bool PreFilterMessage(ref Message m)
    {
        // These are the Win32 keyboard and mouse message ranges.
        if (m.Msg >= 0x100 && m.Msg <= 0x109 || m.Msg >= 0x200 && m.Msg <= 0x20E)
        {
            timer.Stop();
            timer.Start();
        }
        // Returning false lets every message reach its window as usual.
        return false;
    }

    public void Dispose()
    {
        Application.RemoveMessageFilter(this);
        timer.Dispose();
    }
}
