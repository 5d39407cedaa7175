using MekmGlobalException;
using MekmTranslator;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using MEKM3;
using MEKM3.DbIcons;
using MekmDrivers;
using IxleRia.RwForms;

namespace MekmServiceConfig
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // These must run before any form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (CatchGlobalException cge = new CatchGlobalException("Mobile Easykey Service", "25.0.2.0922 ", CommonTranslations.GlobalExceptionExitString, CommonTranslations.GlobalExceptionExitButton, false))
                try
                {
                    MekmAutoSums.IsService = true;

                    MekmLanguages.Programname = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
                    // Under a debugger in a build folder, the language file comes from the sibling
                    // __MekmMain release output instead of beside the executable.
                    if (System.Diagnostics.Debugger.IsAttached && (Application.StartupPath.EndsWith(@"\bin\Release") || Application.StartupPath.EndsWith(@"\bin\Release_Light") || Application.StartupPath.EndsWith(@"\bin\Debug")))
                        MekmLanguages.Load(Path.GetFullPath(Path.Combine(Application.StartupPath, @"..\..\..\__MekmMain\bin\Release\lng.dat")));
                    else
                        MekmLanguages.Load(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                                                        "lng.dat"));

                    DriverIcons.IconHeight = 24;
                    DriverRessourceIcons.IconHeight = 24;
                    MekmManagerIcons.IconHeight = 24;

                    // Every "Config" is removed, so "MekmServiceConfig" becomes "MekmService".
                    MekmSqlSettings.ProgramName = Path.GetFileNameWithoutExtension(Application.ExecutablePath).Replace("Config", "");
                    MekmSqlSettings.ProgramData = true;  

                    string pathToLicFile = Path.Combine(Application.StartupPath, "MEKMService.dat");
                    
                    string sTitlePath = "";
                    string RootDir = "";

                    if (File.Exists(pathToLicFile))
                    using (StreamReader reader = new StreamReader(pathToLicFile))
                    {
                        // The first line of MEKMService.dat is the root directory; a missing file
                        // or blank line leaves it empty and the title unchanged.
                        RootDir = (reader.ReadLine() ?? "").Trim();
                        if (string.IsNullOrWhiteSpace(RootDir))
                            RootDir = "";
                        else
                            sTitlePath = " (" + RootDir + ")";
                    }

                    frmDriverSettings dMform = new frmDriverSettings("Mobile Easykey Service Configurator 2025 SR2" + sTitlePath, GetConfigDir(), true, RootDir, false, false, null, null, null, null, new MekmAutoSums());
                    dMform.About += DriverSettings_About;

                    ServiceTrigger.StartTrigger();

                    IdleHook IH = new IdleHook(dMform);
                    Application.Run(dMform);
                    IH.Dispose();

                    // The language file is saved back only when the executable sits in a
                    // bin\Release, bin\Release_Light or bin\Debug folder; slashes are normalized
                    // first so forward-slash paths also match.
                    if (Path.GetDirectoryName(Application.ExecutablePath).Replace('/', '\\').EndsWith(@"\bin\Release") || Path.GetDirectoryName(Application.ExecutablePath).Replace('/', '\\').EndsWith(@"\bin\Release_Light") || Path.GetDirectoryName(Application.ExecutablePath).Replace('/', '\\').EndsWith(@"\bin\Debug"))
                        MekmLanguages.Save();
                }
                catch (Exception ex)
                {
                    using (frmCatchGlobalException form = new frmCatchGlobalException(null, ex, "Mobile Easykey Service", "25.0.2.0922 ", CommonTranslations.GlobalExceptionExitString, CommonTranslations.GlobalExceptionExitButton, false))
                        form.ShowDialog();
                }
        }

        private static void DriverSettings_About(object sender, EventArgs e)
        {
            using (frmAbout form = new frmAbout(false))
                form.ShowDialog(sender as Form);
        }

        private static string GetConfigDir()
        {
            // The trailing separator lets callers append file names directly.
            string sFolder = Branding.GetCommonApplicationFolder("MEKMService") + Path.DirectorySeparatorChar;
            // Permissions are set only when this call creates the folder, and only on Windows NT.
            if (!Directory.Exists(sFolder))
            {
                Directory.CreateDirectory(sFolder);
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return sFolder;

                DirectoryInfo dInfo = new DirectoryInfo(sFolder);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                // InheritOnly applies the Users read rule to files and subfolders created later,
                // not to the folder itself.
                dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.ReadAndExecute, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                dInfo.SetAccessControl(dSecurity);

            }
            return sFolder;
        }
    }
}
