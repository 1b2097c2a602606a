/*
 * Shows a Windows Forms save dialog that opens in the Documents folder with filename preset, and
 * returns the chosen path.
 */
using UnityEngine;
using System.Windows.Forms;

public class SaveFileDialog : SingletonComponent<SaveFileDialog> {

	public bool CanSelectDirectories = false;
	public bool CanSelectMultiple = false;
	public bool CanSelectFiles = true;

	public string FileTypes = "xml,XML";
	public string filename = "config.xml";

	public string SaveDialog () {
		string filter = string.Empty;
		// Builds the same description/pattern filter as the open dialog, with one pair for each
		// comma-separated extension.
		string[] filetypes = FileTypes.Split (new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < filetypes.Length; i++) {
			filter += string.Format ("(*:{0})|*.{0}", filetypes [i]);
			if (i + 1 < filetypes.Length) {
				filter += "|";
			}
		}
		var p = new System.Windows.Forms.SaveFileDialog();
		p.Filter = filter;
		p.FileName = filename;

		p.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

		// Returns the path only on OK. Any other result gives an empty string, which callers can
		// test to detect a cancel.
		if (p.ShowDialog () == DialogResult.OK) {
			return p.FileName;
		}
		return string.Empty;
	}
}
