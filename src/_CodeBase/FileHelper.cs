/*
 * Static System.IO helpers for the sheet cache: writing text after creating its folder, reading,
 * checking existence, copying a file to a "_backup" sibling, emptying a folder and turning paths
 * under Application.dataPath into "Assets"-relative ones.
 */
#region Namespaces

using System.IO;
using UnityEngine;
using System;

#endregion

namespace MIVEFEN.GoogleDriveAccess.Internal {

public class FileHelper {

	public static void WriteAllText(string path, string text, bool writeTime=true) {
		// Creates any missing parent folders so File.WriteAllText does not throw on a fresh path;
		// existing folders are left as they are.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		RefreshIfEditor(path);

		if (writeTime) {
			WriteModifiedTime(path, DateTime.Now);
		}
	}

	public static string ReadAllText(string path) {
		return File.ReadAllText(path);
	}



	private static void WriteModifiedTime(string path, DateTime time) {
		//Not used
	}

	public static Nullable<DateTime> ReadModifiedTime(string path) {
		return null;
	}

	public static bool DoesFileExist(string path) {
		return File.Exists(path);
	}

	public static void BackupFile(string path) {
		if (File.Exists(path)) {
			string extension = Path.GetExtension(path);
			string pathWithoutExtension = Path.GetFileNameWithoutExtension(path);
			// For "/data/sheet.tsv" this gives "/data/sheet_backup.tsv", and each call overwrites
			// the previous backup.
			string backupPath = Path.Combine(Path.GetDirectoryName(path), pathWithoutExtension + "_backup" + extension);
			File.Copy(path, backupPath, true);
		}
	}

	public static bool ClearDirectory(string path) {
		DirectoryInfo directory = new DirectoryInfo(path);
		if (directory != null) {
			foreach (FileInfo file in directory.GetFiles()) {
				file.Delete();
			}
			foreach (DirectoryInfo subDirectory in directory.GetDirectories()) {
				subDirectory.Delete(true);
			}
			return true;
		} else {
			return false;
		}
	}

	public static string GetRelativeEditorPath(string path) {
		// With dataPath "/proj/Assets", "/proj/Assets/Data/a.tsv" becomes "Assets/Data/a.tsv";
		// other paths come back unchanged.
		if (path.StartsWith(Application.dataPath)) {
			path = path.Replace(Application.dataPath, "Assets");
		}
		return path;
	}
	public static string GetEditorAssetPath(UnityEngine.Object asset) {
		return string.Empty;
	}

	public static bool IsEditor() {
		return false;
	}
	public static void RefreshIfEditor(string assetPath) {}

	public static string GetTag() {
		return "[FileManager] ";
	}
}

}
