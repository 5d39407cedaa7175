/*
 * Holds shared program flags and names. It builds a per-program path under the machine-wide
 * application data folder and provides an about window showing product name and version.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MEKM3;

public class MekmAutoSums
{
    public static bool IsService;
}

public static class MekmSqlSettings
{
    public static string ProgramName;
    public static bool ProgramData;
}

public static class Branding
{
    /// <summary>
    /// Builds CommonApplicationData\Mobile Easykey\name without creating the folder.
    /// </summary>
    public static string GetCommonApplicationFolder(string name) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mobile Easykey", name);
}

public class frmAbout : Form
{
    public frmAbout(bool light) => Controls.Add(new Label { Text = Application.ProductName + "\n" + Application.ProductVersion, Dock = DockStyle.Fill });
}
