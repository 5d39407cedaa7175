/*
 * Edits a tab-separated driver list in a grid window and writes it back on Save. The About button
 * is passed on as an event to the caller. A separate helper signals a named system event to wake
 * whatever waits on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MEKM3;

namespace MekmDrivers;

public class frmDriverSettings : Form
{
    public event EventHandler About;

    public frmDriverSettings(string title, string configDir, bool service, string rootDir, bool option1, bool option2, object arg1, object arg2, object arg3, object arg4, MekmAutoSums autoSums)
    {
        Text = title;
        // Each line holds a name and its settings, separated by a tab.
        string file = Path.Combine(configDir, "Drivers.txt");
        DataGridView grid = new() { Dock = DockStyle.Fill };
        grid.Columns.Add("Name", "Name");
        grid.Columns.Add("Settings", "Settings");
        if (File.Exists(file))
            foreach (string line in File.ReadAllLines(file))
                grid.Rows.Add(line.Split('\t'));

        Button save = new() { Text = "Save", Dock = DockStyle.Bottom }, about = new() { Text = "About", Dock = DockStyle.Bottom };
        // Skips the grid's blank entry row; a null cell is written as an empty string.
        save.Click += (sender, e) => File.WriteAllLines(file, grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[0].Value + "\t" + row.Cells[1].Value));
        // The form itself is passed as sender, not the button.
        about.Click += (sender, e) => About?.Invoke(this, e);
        Controls.AddRange(new Control[] { grid, save, about });
    }
}

public static class ServiceTrigger
{
    /// <summary>
    /// Global\ makes the name visible across sessions. With auto-reset, one Set releases a single
    /// waiter, or stays signaled until the next wait.
    /// </summary>
    private static readonly EventWaitHandle trigger = new(false, EventResetMode.AutoReset, @"Global\MEKMServiceTrigger");

    public static void StartTrigger() => trigger.Set();
}
