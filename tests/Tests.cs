/*
 * Drives Setup.Main end to end without a network. An HttpListener on port 18917, set as the
 * default web proxy, answers every request with the current status and, on 200, the installer
 * assembly's own bytes as the fake setup. An Idle handler closes any other open form and presses
 * the box's buttons by index, counting presses in clicked. Each Run sets the status, resets the
 * count and returns it, so 1 means Download closed the box and 2 means Close had to be pressed as
 * well.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using CustomActionWin;

/// <summary>
/// Runs Setup.Main; clicks the box's Download, then Close, and closes message boxes.
/// </summary>
class Tests
{
	static int passed, failed, clicked, status;

	static void Check(bool ok, string what)
	{
		if (ok) passed++; else { failed++; Console.WriteLine("FAILED: " + what); }
	}

	static int Run(int answer, params string[] args)
	{
		status = answer;
		clicked = 0;
		Setup.Main(args);
		return clicked;
	}

	static int Main()
	{
		HttpListener apple = new HttpListener();
		apple.Prefixes.Add("http://*:18917/");
		apple.Start();
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18917/");
		byte[] program = File.ReadAllBytes(typeof(Installer1).Assembly.Location);
		new Thread(delegate()
		{
			while (true)
			{
				HttpListenerResponse r = apple.GetContext().Response;
				r.StatusCode = status;
				if (status == 200) r.OutputStream.Write(program, 0, program.Length);
				r.Close();
			}
		}) { IsBackground = true }.Start();
		Application.Idle += delegate
		{
			int n = Application.OpenForms.Count;
			Form f = n > 0 ? Application.OpenForms[n - 1] : null;
			if (!(f is BonjourDownloadBox))
			{
				if (f != null) f.Close();
			}
			else if (f.Visible && clicked < 2)
				((Button)f.Controls[++clicked]).PerformClick();
		};
		string log = Path.GetTempFileName(), dir = Path.GetTempFileName(), setup = dir + "/BonjourPSSetup.exe";
		Environment.SetEnvironmentVariable("REGSVR32_LOG", log);

		// GetTempFileName creates a file, so deleting it frees the unique name for use as a
		// directory.
		File.Delete(dir);
		Directory.CreateDirectory(dir);
		Check(Run(200, dir) == 1, "closes after download");
		Check(File.Exists(setup) && Convert.ToBase64String(File.ReadAllBytes(setup)) == Convert.ToBase64String(program), "downloaded");
		RegistryKey software = Registry.LocalMachine.OpenSubKey("SOFTWARE");
		Check(Array.Exists(software.GetSubKeyNames(), delegate(string k) { return dir.Equals(software.OpenSubKey(k).GetValue("Path")); }), "path saved");
		// Polls up to 50 times at 100 ms, about five seconds, until the log holds at least three
		// lines.
		for (int i = 0; i < 50 && File.ReadAllLines(log).Length < 3; i++)
			Thread.Sleep(100);
		string registered = File.ReadAllText(log);
		Check(registered.Contains(dir + "/3rd Party/encoder_aac.dll\n") && registered.Contains(dir + "/IpCamSource.dll\n"), "registered");

		File.Delete(setup);
		Check(Run(404, dir) == 2 && !File.Exists(setup), "failed download");
		Check(Run(200) == 2, "no folder");

		Console.WriteLine(passed + " passed, " + failed + " failed");
		return failed;
	}
}
