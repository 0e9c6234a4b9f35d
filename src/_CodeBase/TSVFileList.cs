/*
 * Serializable set of TSVFile entries keyed by internal name, with a spreadsheet id and three
 * override strings, written to and read from pretty-printed JSON through LitJson. Lookups by an
 * unknown name return null instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess {

[Serializable]
public class TSVFileList : IEnumerable<KeyValuePair<string, TSVFile>> {
	public string editorTSVStorageOverride;
	public string externalTSVStorageOverride;
	public string exportUrlOverride;


	public string spreadsheetId;

	/// <summary>
	/// The private dictionary is serialized through JsonInclude; a new list starts with one
	/// placeholder "testfile" entry.
	/// </summary>
	[LitJson.JsonInclude]
	[SerializeField]
	private Dictionary<string, TSVFile> tsvs = new Dictionary<string,TSVFile>{
		{ "testfile", new TSVFile("testfile", "YOUR_SPREADSHEET_ID", "0") }
	};

	public TSVFile this[string tsvName] {
		get {
			if (tsvs.ContainsKey(tsvName)) {
				return tsvs[tsvName];
			} else {
				return null;
			}
		}
	}

	public IEnumerator<KeyValuePair<string, TSVFile>> GetEnumerator() {
		return tsvs.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return tsvs.GetEnumerator();
	}

	public void Add(TSVFile tsvFile) {
		// Dictionary.Add throws when another entry already uses this internalName.
		tsvs.Add(tsvFile.internalName, tsvFile);
	}
	public void Remove(TSVFile tsvFile) {
		tsvs.Remove(tsvFile.internalName);
	}

	public bool TryGetValue(string name, out TSVFile file) {
		return tsvs.TryGetValue(name, out file);
	}

	[LitJson.JsonIgnore]
	public int Count {
		get { return tsvs.Count; }
	}

	public string ToJson() {
		StringBuilder sb = new StringBuilder();
		LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
		writer.PrettyPrint = true;
		LitJson.JsonMapper.ToJson(this, writer);
		return sb.ToString();
	}

	public static TSVFileList FromJson(string json) {
		TSVFileList fileList = LitJson.JsonMapper.ToObject<TSVFileList>(json);
		// internalName is excluded from JSON, so after loading each file takes it back from its
		// dictionary key.
		fileList.RefreshKeys();
		return fileList;
	}

	public void RefreshKeys() {
		foreach (KeyValuePair<string, TSVFile> tsvPair in tsvs) {	
			tsvPair.Value.internalName = tsvPair.Key;
		}
	}

	private static string GetTag() {
		return "[TSVFileList] ";
	}
}

}
