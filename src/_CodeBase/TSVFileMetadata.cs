/*
 * Serializable holder for one optional DateTime, updatedTime.
 */
using System;

[Serializable]
public class TSVFileMetadata {
	public Nullable<DateTime> updatedTime;
}
