/*
 * Shows a small dialog asking whether to fetch Bonjour's setup. Download saves the file as
 * BonjourPSSetup.exe in the folder given to the constructor, starts it and closes the box. Any
 * failure of the download or launch is shown in a message box and leaves the box open.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace CustomActionWin
{
	/// <summary>
	/// Offers to download Bonjour's setup into the install folder and start it.
	/// </summary>
	public class BonjourDownloadBox : Form
	{
		/// <summary>
		/// Where Apple serves Bonjour's setup.
		/// </summary>
		public const string BonjourUrl = "http://support.apple.com/downloads/DL999/en_US/BonjourPSSetup.exe";

		private string installPath;

		public BonjourDownloadBox(string installPath)
		{
			this.installPath = installPath;
			Text = "Bonjour";
			ClientSize = new Size(320, 100);
			Label lblText = new Label();
			lblText.Text = "Bonjour is needed to find the cameras on the network. Download and install it now?";
			lblText.SetBounds(10, 10, 300, 45);
			Button btnDownload = new Button();
			btnDownload.Text = "Download";
			btnDownload.SetBounds(150, 65, 75, 25);
			btnDownload.Click += new EventHandler(Download);
			Button btnClose = new Button();
			btnClose.Text = "Close";
			btnClose.SetBounds(235, 65, 75, 25);
			btnClose.DialogResult = DialogResult.Cancel;
			CancelButton = btnClose;
			// The order here sets control indexes: the download button is Controls[1] and the
			// close button Controls[2], and the tests click them by those indexes.
			Controls.AddRange(new Control[] { lblText, btnDownload, btnClose });
		}

		private void Download(object sender, EventArgs e)
		{
			try
			{
				string file = Path.Combine(installPath, "BonjourPSSetup.exe");
				new WebClient().DownloadFile(BonjourUrl, file);
				Process.Start(file);
				Close();
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message);
			}
		}
	}
}
