/*
 * Runs at the commit stage of an installer: it records the target folder, passed as the targ
 * parameter, under HKLM\SOFTWARE\AirCam, silently registers two DLLs from that folder and one
 * filter from the system folder with regsvr32, then shows a modal download dialog for the same
 * folder. Errors while saving the path are ignored so the later steps still run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;

namespace CustomActionWin
{
	/// <summary>
	/// Summary description for CustomAction.
	/// </summary>
	[RunInstaller(true)]
	public class Installer1 : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public Installer1()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}
		public override void Commit(IDictionary savedState)
		{
			base.Commit (savedState);

			try
			{
				SaveInstallPath();
			}
			catch(Exception)
			{}

			// Each regsvr32 process is started and its handle released without waiting, so
			// registration may still be running when the dialog opens.
			RegCom();
            BonjourDownloadBox bdbxDownload = new BonjourDownloadBox(GetInstallPath());
            bdbxDownload.ShowDialog();
            bdbxDownload.Dispose();
		}

		void RegCom()
		{
			System.Diagnostics.Process.Start("regsvr32.exe",string.Format("/s \"{0}\\3rd Party\\encoder_aac.dll\"",GetInstallPath())).Dispose();
			System.Diagnostics.Process.Start("regsvr32.exe",string.Format("/s \"{0}\\IpCamSource.dll\"",GetInstallPath())).Dispose();

			string strSystemDir=Environment.GetFolderPath(Environment.SpecialFolder.System);
			System.Diagnostics.Process.Start("regsvr32.exe",string.Format("/s \"{0}\\{1}\"",strSystemDir,"Mp4Splitter.ax")).Dispose();
		}

		private string GetInstallPath()
		{
			// A missing targ entry yields null from the parameter dictionary.
			return Context.Parameters["targ"];
		}

        private void SaveInstallPath()
        {
            string path = GetInstallPath();
            Microsoft.Win32.RegistryKey rk;
            try
            {
                rk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AirCam");
            }
            catch (Exception exp)
            {
                // A failure to open or create the key is shown in a message box and the method
                // returns normally, so only SetValue errors reach the caller's catch.
                MessageBox.Show(exp.Message);
                return;
            }

            try
            {
                rk.SetValue("Path", path);
            }
            finally
            {
                // The key is closed even when SetValue throws.
                rk.Close();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit dispose; the base cleanup runs
            // in both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion


    }
}
