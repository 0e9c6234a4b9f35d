/*
 * Describes one sheet source: its id and gid, display name, category and descriptor row, whose
 * default 2 matches the TSVData parser's. Fields marked JsonIgnore, such as internalName, status
 * and progress, are left out of the JSON; TSVFileList restores internalName from its dictionary
 * key after loading.
 */
using System;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess {

public class TSVFile {
	public string displayName = string.Empty;
	[LitJson.JsonIgnore]
	public string internalName = string.Empty;
	public string id = string.Empty;
	public string gid = string.Empty;

	[LitJson.JsonIgnore]
	public Nullable<DateTime> modifiedDate;

	public int descriptorRow = 2;

	public string category;
	[LitJson.JsonIgnore]
	public FileUpdateStatus status;
	[LitJson.JsonIgnore]
	public float progress;

	////
	// Not serialized
	////

	[LitJson.JsonIgnore]
	public bool isCached;
	[LitJson.JsonIgnore]
	public bool editorUnfolded;

		
	
	public TSVFile() {
		
	}

	public TSVFile(string internalName, string id, string gid) {
		this.internalName = internalName;
		this.displayName = internalName;
		this.id = id;
		this.gid = gid;
	}

	public override string ToString() {
		return string.Format("[TSVFile: displayName={0}, internalName={1}, id={2}, gid={3}, modifiedDate={4}]"
			, displayName, internalName, id, gid, modifiedDate);
	}
}

}
