/*
 * Shows a Windows Forms file or folder picker from within Unity and returns the chosen path.
 * OpenDialog uses the folder browser when CanSelectDirectories is set. Otherwise it shows a file
 * dialog whose filter is built from the comma-separated FileTypes. The returned path is whatever
 * the dialog holds after it closes.
 */
using UnityEngine;
using System.Windows.Forms;

public class OpenFileDialog : SingletonComponent<OpenFileDialog> {

	public bool CanSelectDirectories = false;
	public bool CanSelectMultiple = false;
	public bool CanSelectFiles = true;

	public string FileTypes = "xml,XML";

	private System.Windows.Forms.OpenFileDialog openFileDialog;

	public string OpenDialog() {
		if (CanSelectDirectories) {
			return OpenWindowsDir ();
		} else {
			return OpenWindowsFile ();
		}
	}

	private string OpenWindowsFile() {
		openFileDialog = new System.Windows.Forms.OpenFileDialog();
		openFileDialog.InitialDirectory = UnityEngine.Application.dataPath;
		openFileDialog.Multiselect = CanSelectMultiple;

		openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

		string filter = string.Empty;
		// Each extension becomes one description/pattern pair, and pairs are joined by |.
		// "xml,XML" gives two pairs, so the one-based FilterIndex 2 preselects the second.
		string[] filetypes = FileTypes.Split (new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
		for(int i = 0; i < filetypes.Length; i++) {
			filter += string.Format("(*:{0})|*.{0}", filetypes[i]);
			if (i+1 < filetypes.Length) {
				filter += "|";
			}
		}
		openFileDialog.Filter = filter;
		openFileDialog.FilterIndex = 2;
		openFileDialog.RestoreDirectory = false;

		openFileDialog.Title = "Select";

		openFileDialog.ShowDialog ();

		// Empty when the user cancels, because no file was chosen.
		return openFileDialog.FileName;
	}

	/// <summary>
	/// Ends the Windows Forms message loop when the built player quits. It is skipped in the
	/// editor.
	/// </summary>
	public void OnApplicationQuit() {
		if (!UnityEngine.Application.isEditor) {
			System.Windows.Forms.Application.Exit ();
		}
	}

	private string OpenWindowsDir() {
		FolderBrowserDialog dlg = new FolderBrowserDialog();
		dlg.SelectedPath = UnityEngine.Application.dataPath;
		// Cancelling leaves SelectedPath at dataPath, and that path is returned.
		dlg.ShowDialog();

		return dlg.SelectedPath;
	}
}
