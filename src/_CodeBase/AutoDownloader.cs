/*
 * Downloads queued sheet files one at a time through TSVManager, pacing them with a cooldown that
 * the owner's per-frame Update call counts down. Queuing adds a file and may start it at once;
 * otherwise Update starts the queue head whenever the queue is active, no file is in flight and
 * the cooldown has run out. Results go to finishedFiles with a result text, while a "429 unknown"
 * failure keeps the file queued for a retry after a longer cooldown.
 */
using System.Collections.Generic;
using System;

namespace MIVEFEN.GoogleDriveAccess {

public class AutoDownloader {
	public List<FinishedFile> finishedFiles = new List<FinishedFile>();
	public List<TSVFile> downloadQueue = new List<TSVFile>();

	private TSVFile currentFile;

	private bool isDownloadingQueue;
	private bool isDownloadingFile;

	/// <summary>
	/// Seconds left before the next download may start; the delay counts as active while this is
	/// zero or above, so a fresh instance waits one Update before starting anything.
	/// </summary>
	private float nextFileDelay;

	public int QueuedFileCount {
		get { return downloadQueue.Count; }
	}
	public float DownloadCooldownTime {
		get { return nextFileDelay; }
	}

	public void Resume() {
		if (!isDownloadingQueue) {
			isDownloadingQueue = true;
		}
	}

	public bool IsActive() {
		return isDownloadingQueue;
	}

	public bool HasFilesToDownload() {
		return downloadQueue.Count > 0;
	}

	public bool ContainsFile(string id) {
		return downloadQueue.FindIndex(f => f.internalName == id) != -1;
	}

	public int GetQueuePosition(string id) {
		return downloadQueue.FindIndex(f => f.internalName == id);
	}

	public void CancelFile(string id) {
		TSVFile file = TSVManager.Instance.Files[id];
		if (file == null) {
			return;
		}
		CancelFile(file);
	}

	public void QueueFile(string id) {
		TSVFile file = TSVManager.Instance.Files[id];
		if (file == null) {
			return;
		}
		QueueFile(file);
	}

	private void QueueFile(TSVFile file) {
		if (downloadQueue.Contains(file)) {
			return;
		}
		downloadQueue.Add(file);

		//Do start first download ASAP, because that'll stop the interface from
		//thinking the extra files are queued to receive a new version from the server,
		//since ProjectQALogic checks if a file is being downloaded
		if (!isDownloadingFile && !IsDelayActive()) {
			// This starts the just-added file directly, which may sit behind files left queued
			// after the queue was stopped.
			StartFileDownload(file);
		}
	}
	private void StartFileDownload(TSVFile file) {
		isDownloadingQueue = true;
		isDownloadingFile = true;
		currentFile = file;
		TSVManager.Instance.DownloadTSV(file.internalName,
			() => { FileDownloadSuccess(file.internalName); },
			(string reason) => { FileDownloadFailure(file.internalName, reason); }
		);
	}

	private void FileDownloadSuccess(string id) {
		isDownloadingFile = false;
		int index = downloadQueue.FindIndex(f => f.internalName == id);
		if (index != -1) {
			// One-second gap after a success; at 60 frames per second Update needs about 60 calls
			// to take it below zero.
			nextFileDelay = 1;
			MoveFileToFinished(id, "Success");

			if (!HasFilesToDownload()) {
				isDownloadingQueue = false;
			}
		} else {
			// The file is no longer queued, meaning it was cancelled mid-download, so the queue
			// stops until Resume or a new QueueFile call restarts it.
			isDownloadingQueue = false;
		}
	}

	private void FileDownloadFailure(string id, string reason) {
		isDownloadingFile = false;

		// A rate-limit reply leaves the file queued, so Update starts the queue head again after
		// ten seconds; any other error ends the queue and records the file as failed.
		if (reason.Contains("429 unknown")) {
			nextFileDelay = 10;
		} else {
			isDownloadingQueue = false;
			MoveFileToFinished(id, "Error - " + reason);
		}
	}


	private void CancelFile(TSVFile file) {
		if (!downloadQueue.Contains(file)) {
			return;
		}
		downloadQueue.Remove(file);
	}

	public void Update(float deltaTime) {
		if (isDownloadingQueue && !IsDelayActive()) {
			if (!isDownloadingFile) {
				if (HasFilesToDownload()) {
					StartFileDownload(downloadQueue[0]);
				} else {
					isDownloadingQueue = false;
				}
			}
		}

		if (IsDelayActive()) {
			nextFileDelay -= deltaTime;
		}
	}

	public bool IsDelayActive() {
		return nextFileDelay >= 0;
	}

	public void QueueAll() {
		foreach (KeyValuePair<string, TSVFile> file in TSVManager.Instance.Files) {
			QueueFile(file.Value);
		}
	}

	public void StopDownloadingAll() {
		// Iterates a copy because CancelFile removes from downloadQueue, which would break
		// enumeration of the list itself.
		foreach (TSVFile file in downloadQueue.ToArray()) {
			CancelFile(file);
		}
	}
	
	public void ForceSkipDelay() {
		// Zero still counts as an active delay, so the next download begins on the second Update
		// after this call, once the first has taken the value below zero.
		if (nextFileDelay > 0) {
			nextFileDelay = 0;
		}
	}

	private void MoveFileToFinished(string id, string result) {
		downloadQueue.RemoveAll(f => f.internalName == id);
		finishedFiles.Add(new FinishedFile(id, result));
	}


	public string GetDebugInfo() {
		string debugData = string.Empty;
		debugData += "Current file: " + currentFile;
		debugData += "\nTime until next dl: " + nextFileDelay;
		debugData += "\nIs queue downloading: " + isDownloadingQueue;
		debugData += "\nIs file downloading: " + isDownloadingFile;
		debugData += "\nQueue: " + GetPrintableString(downloadQueue, (f) => f.internalName + ",\n");
		debugData += "\n\nFinished files: " + GetPrintableString(finishedFiles, (f) => f + ",\n");
		return debugData;
	}
	private string GetPrintableString<T, TOut>(List<T> list, Func<T, TOut> func) {
		if (list.Count > 0) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append('[').Append(func(list[0]));

			for (int i = 1; i < list.Count; i++) {
				builder.Append(',').Append(' ').Append(func(list[i]));
			}
			builder.Append(']');

			return builder.ToString();
		} else {
			return "[]";
		}
	}



	private string GetTag() {
		return "[AutoDownloader] ";
	}
	
	public class FinishedFile {
		public string name;
		public string result;

		public FinishedFile(string name, string result) {
			this.name = name;
			this.result = result;
		}

		public override string ToString() {
			return string.Format("[FinishedFile: name={0}, result={1}]", name, result);
		}
	}
}

}
