// Stands in for Windows Installer: runs the custom action as the setup does once it has copied the files.
using System.Collections;
using System.Configuration.Install;
using CustomActionWin;

public class Setup
{
	/// <summary>
	/// Installs and commits Installer1, with the install folder as "targ" when one is given.
	/// </summary>
	public static void Main(string[] args)
	{
		Installer1 installer = new Installer1();
		installer.Context = new InstallContext();
		if (args.Length > 0)
			installer.Context.Parameters["targ"] = args[0];
		Hashtable state = new Hashtable();
		installer.Install(state);
		installer.Commit(state);
	}
}
