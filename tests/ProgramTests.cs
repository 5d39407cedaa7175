/*
 * Tests the program end to end. Its entry point is run against prepared data files, driver
 * settings are saved and reloaded, and the crash dialog is checked after a window throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxleRia.RwForms;
using MekmDrivers;
using MekmGlobalException;
using MekmTranslator;
using Xunit;

public class ProgramTests
{
    private static frmDriverSettings Window(string dir) => new("", dir, true, "", false, false, null, null, null, null, null);

    [Fact]
    public void MainShowsRootDirLoadsTextsFiresTriggerAndClosesWhenIdle()
    {
        // Both files sit beside the executable, where the program reads them.
        string dat = Application.StartupPath + "/MEKMService.dat", lng = Application.StartupPath + "/lng.dat", title = null;
        File.WriteAllText(dat, "C:\\Keys");
        File.WriteAllText(lng, "GlobalExceptionExitButton=Beenden");
        // Must be set before the entry point runs, because the hook reads it at construction. The
        // window then closes itself after one second, letting Invoke return.
        IdleHook.IdleMilliseconds = 1000;
        // Captures the first open window's title once the message loop goes idle.
        Application.Idle += (sender, e) => title ??= Application.OpenForms[0].Text;
        typeof(IdleHook).Assembly.EntryPoint.Invoke(null, null);
        File.Delete(dat);
        File.Delete(lng);
        Assert.EndsWith(" SR2 (C:\\Keys)", title);
        Assert.Equal("Beenden", CommonTranslations.GlobalExceptionExitButton);
        // WaitOne(0) succeeds only if the trigger was set and no one has consumed it.
        Assert.True(EventWaitHandle.OpenExisting(@"Global\MEKMServiceTrigger").WaitOne(0));
    }

    [Fact]
    public void SaveKeepsDriversAndAboutIsRaised()
    {
        // GetTempFileName creates a file, so the "d" suffix yields a fresh directory name.
        string dir = Directory.CreateDirectory(Path.GetTempFileName() + "d").FullName;
        frmDriverSettings form = Window(dir);
        object about = null;
        form.About += (sender, e) => about = sender;
        form.Show();
        form.Controls.OfType<DataGridView>().First().Rows.Add("KeyDrv", "COM1");
        // Clicking both Save and About writes Drivers.txt and raises the event.
        foreach (Button button in form.Controls.OfType<Button>())
            button.PerformClick();
        form.Close();
        Assert.Same(form, about);
        // A new window reloads the file from the same directory.
        Assert.Equal("COM1", Window(dir).Controls.OfType<DataGridView>().First().Rows[0].Cells[1].Value);
    }

    [Fact]
    public void ErrorInRunningWindowShowsErrorDialogAndEnds()
    {
        Form form = new(), dialog = null;
        form.Paint += (sender, e) => throw new Exception();
        // Closing the crash dialog lets ShowDialog return, after which the handler calls
        // Application.Exit and Run ends.
        Application.Idle += (sender, e) => { foreach (Form open in Application.OpenForms.OfType<frmCatchGlobalException>().ToList()) (dialog = open).Close(); };
        using (new CatchGlobalException("Mekm", "25", "", "", false))
            Application.Run(form);
        Assert.Equal("Mekm 25", dialog.Text);
    }
}
