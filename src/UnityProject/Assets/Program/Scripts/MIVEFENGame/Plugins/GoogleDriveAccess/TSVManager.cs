/*
 * Keeps a registry of tab-separated sheet definitions, downloads each sheet's text from a
 * spreadsheet export endpoint, stores it on disk and parses it back into TSVData on request. The
 * registry is read from a JSON config, which is either a persistent-data copy on device or a
 * Resources asset, and it is written back after each add, remove or sheet save. In the editor,
 * text and config live in the project's asset folders; at runtime they go under the persistent
 * data path. Each definition change rebuilds the category index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVEFEN.GoogleDriveAccess.Internal;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess
{
    public class TSVManager : MonoSingleton<TSVManager>
    {
        #region Private Parameters

        private static readonly string ResourcesConfigPath = "tsvcfg";
        private static readonly string TSVFileExtension = ".txt";

        private static string externalTSVPath;
        private bool infoLogsEnabled;

        /// <summary>
        /// Unity serializes this, but Load always replaces it, so after Init its contents come from
        /// the JSON config.
        /// </summary>
        [SerializeField]
        private TSVFileList files = new TSVFileList();
        Dictionary<string, List<TSVFile>> filesByCategory = new Dictionary<string, List<TSVFile>>();

        #endregion //Private Parameters

        #region Private Properties

        private static string DefaultEditorConfigPath
        {
            get { return Application.dataPath + "/MIVEFEN/GoogleDriveAccess/Resources/tsvcfg.json"; }
        }

        private static string DefaultEditorTSVPath
        {
            get { return Application.dataPath + "/MIVEFEN/GoogleDriveAccess/Resources/TSV/"; }
        }

        private static string DefaultExternalTSVPath
        {
            get { return Application.persistentDataPath + "/MIVEFEN/GoogleDriveAccess/TSV/"; }
        }

        public static string ExternalTSVPath
        {
            get { return string.IsNullOrEmpty(externalTSVPath) ? DefaultExternalTSVPath : externalTSVPath; }
            private set { externalTSVPath = value; }
        }

        /// <summary>
        /// The config sits inside the external TSV folder, so the directory clear in ClearCache
        /// reaches it too, and the Load that follows can then fall back to the Resources config.
        /// </summary>
        private static string ExternalConfigPath
        {
            get { return ExternalTSVPath + "tsvcfg.json"; }
        }

        public bool InfoLogsEnabled
        {
            get { return infoLogsEnabled; }
            set
            {
                infoLogsEnabled = value;
                RefreshLogs();
            }
        }

        #endregion //Private Properties

        #region MonoSingleton

        /// <summary>
        /// Load runs first so the registry exists before the auth and request singletons are
        /// parented under this object; RefreshLogs applies the flag, which stays false until it is
        /// set.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            Load();

            AuthManager.Instance.SetParent(transform);
            RefreshLogs();
            Requester.Instance.SetParent(transform);
        }

        #endregion //MonoSingleton

        #region Public Properties

        public TSVFileList Files
        {
            get { return files; }
        }

        public Dictionary<string, List<TSVFile>> FilesByCategory
        {
            get { return filesByCategory; }
        }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Writes to the editor TSV folder in the editor and to the external folder otherwise, then
        /// stamps local time on the definition and saves the registry so the stamp persists; the
        /// definition for internalName must exist.
        /// </summary>
        public void SaveTSV(string internalName, string tsvText)
        {
            var external = !FileHelper.IsEditor(); // only editor is a potential non-persistent save target
            var filePath = GetTSVPath(internalName, external);
            FileHelper.WriteAllText(filePath, tsvText, true);
            files[internalName].modifiedDate = DateTime.Now;
            Save();
        }

        /// <summary>
        /// On device, a downloaded copy in the external folder wins; without one, a non-external
        /// path under a Resources folder is loaded as a TextAsset; otherwise, and always in the
        /// editor, the non-external file is read. Example: on device with no download and the
        /// default path ending in Resources/TSV/items.txt, the asset TSV/items is loaded. Returns
        /// null for an unknown name or a missing asset.
        /// </summary>
        public TSVData LoadTSV(string internalName)
        {
            var file = files[internalName];
            if (file != null)
            {
                var external = !FileHelper.IsEditor() && FileHelper.DoesFileExist(GetTSVPath(internalName, true));
                var useResources = !external && !FileHelper.IsEditor() && GetTSVPath(internalName, false).Contains("Resources/");

                string tsv = null;

                if (useResources)
                {
                    // Can no longer load files from resources when persistent, so if we still want to get stuff from G Drive
                    // but have TSVs saved in Resources there will be a need to manually load contents to persistent path, but this is
                    // unlikely to happen anyway since in most cases TSVs used inside game build aren't updated and simply hardcoded
                    string resourcesPath = GetResourcesTSVPath(internalName);
                    var loadedTSV = Resources.Load<TextAsset>(resourcesPath);
                    if (loadedTSV) tsv = loadedTSV.text;
                    else return null;
                }
                else
                {
                    tsv = FileHelper.ReadAllText(GetTSVPath(internalName, external));
                }

                return TSVData.GetDataFromTSVText(tsv, file.descriptorRow);
            }

            return null;
        }

        /// <summary>
        /// An unknown internalName does nothing and calls neither callback. The definition's own id
        /// is used when set, otherwise the list-wide spreadsheetId; the handlers below write
        /// progress and outcome back onto the definition.
        /// </summary>
        public void DownloadTSV(string internalName, Action onSuccess, Action<string> onFailure)
        {
            TSVFile file;
            if (Files.TryGetValue(internalName, out file))
            {
                file.status = FileUpdateStatus.Working;

                string id = string.IsNullOrEmpty(file.id) ? files.spreadsheetId : file.id;
                
                Requester.Instance.StartRequest<AuthorizedRequest>(GetUrlForTSV(id, file.gid),
                    (data) =>
                    {
                        OnDownloadSuccess(internalName, data, onSuccess);
                    },
                    (reason) =>
                    {
                        OnDownloadFailure(internalName, reason, onFailure);
                    },
                    (progress) =>
                    {
                        OnDownloadProgressChange(internalName, progress);
                    });
            }
        }

        private void OnDownloadProgressChange(string internalName, float progress)
        {
            Files[internalName].progress = progress;
        }

        /// <summary>
        /// Saves before marking Ready, so whatever reacts to the status or the callback finds the
        /// new text on disk.
        /// </summary>
        private void OnDownloadSuccess(string internalName, string data, Action finishAction)
        {
            SaveTSV(internalName, data);
            Files[internalName].status = FileUpdateStatus.Ready;

            if (finishAction != null)
                finishAction();
        }

        private void OnDownloadFailure(string internalName, string reason, Action<string> finishAction)
        {
            Files[internalName].status = FileUpdateStatus.Error;

            if (finishAction != null)
                finishAction(reason);
        }

        /// <summary>
        /// Deletes only on device, and only when the external folder path contains the persistent
        /// data path, so an external folder set elsewhere is left alone.
        /// </summary>
        public void ClearCache()
        {
            if (FileHelper.IsEditor())
            {
                return;
            }


            if (!ExternalTSVPath.Contains(Application.persistentDataPath))
            {
                return;
            }


            FileHelper.ClearDirectory(ExternalTSVPath);
            Load(); // to ensure everything is cleared, reload everything
        }

        /// <summary>
        /// The first definition for a name wins: adding another with the same internalName is
        /// ignored and nothing is saved.
        /// </summary>
        public void AddTSVDefinition(TSVFile file)
        {
            TSVFile duplicate = null;
            if (!files.TryGetValue(file.internalName, out duplicate))
            {
                files.Add(file);
                Save();
                RefreshFilesByCategory();
            }
        }

        public void RemoveTSVDefinition(string internalName)
        {
            TSVFile file = null;
            if (files.TryGetValue(internalName, out file))
            {
                files.Remove(file);
                Save();
                RefreshFilesByCategory();
            }
        }

        #endregion

        #region Loading and Saving

        /// <summary>
        /// At runtime the config goes to the external path; in the editor it overwrites the asset
        /// Resources.Load finds, or goes to the default editor location when none exists yet.
        /// </summary>
        public void Save()
        {
            var external = !FileHelper.IsEditor();
            if (external)
            {
                FileHelper.WriteAllText(ExternalConfigPath, files.ToJson(), false);
            }
            else if (FileHelper.IsEditor())
            {
                var configPath = FindEditorConfigPath() ?? DefaultEditorConfigPath;
                FileHelper.WriteAllText(configPath, files.ToJson(), false);
            }
        }

        /// <summary>
        /// On device, an existing external config takes precedence over the Resources one. If no
        /// Resources config exists, an empty registry is saved, FileHelper.RefreshIfEditor is
        /// called and the load is retried; if that also fails, the method returns with the empty
        /// registry and without rebuilding categories or file times.
        /// </summary>
        public void Load()
        {
            var external = !FileHelper.IsEditor() && FileHelper.DoesFileExist(ExternalConfigPath);
            var json = string.Empty;
            if (external)
            {
                json = FileHelper.ReadAllText(ExternalConfigPath);
            }
            else
            {
                var file = Resources.Load<TextAsset>(ResourcesConfigPath);
                if (!file)
                {
                    files = new TSVFileList();
                    Save();
                    FileHelper.RefreshIfEditor(FindEditorConfigPath());
                    file = Resources.Load<TextAsset>(ResourcesConfigPath);
                    if (!file)
                    {
                        return;
                    }
                }
                json = file.text;
            }
            
            files = TSVFileList.FromJson(json);

            RefreshFilesByCategory();
            RefreshFileTimes();
        }

        /// <summary>
        /// A null, empty or literal uncategorized category goes to the uncategorized list, which is
        /// always present even when empty. Example: categories ui, empty, ui give {ui: [first,
        /// third], uncategorized: [second]}.
        /// </summary>
        private void RefreshFilesByCategory()
        {
            filesByCategory = new Dictionary<string, List<TSVFile>>();
            var noCategoryList = new List<TSVFile>();
            const string uncategorized = "uncategorized";

            foreach (var record in files)
            {
                string category = record.Value.category;

                if (string.IsNullOrEmpty(category) || category == uncategorized)
                {
                    noCategoryList.Add(record.Value);
                    continue;
                }
                
                if (!filesByCategory.ContainsKey(category))
                    filesByCategory[category] = new List<TSVFile>();

                filesByCategory[category].Add(record.Value);
            }

            filesByCategory[uncategorized] = noCategoryList;
        }

        /// <summary>
        /// Checks only the non-external path, so a downloaded copy on device does not set these
        /// times. A found file gets its disk modification time and keeps its loaded status; a
        /// missing one is marked Missing.
        /// </summary>
        private void RefreshFileTimes()
        {
            foreach (var record in files)
            {
                string path = GetTSVPath(record.Key, false);
                if (FileHelper.DoesFileExist(path))
                {
                    record.Value.modifiedDate = FileHelper.ReadModifiedTime(path);
                }
                else
                {
                    record.Value.status = FileUpdateStatus.Missing;
                }
            }
        }

        public string FindEditorConfigPath()
        {
            string configPath = null;
            var configTxt = Resources.Load<TextAsset>(ResourcesConfigPath);
            if (!configTxt)
            {
                configPath = null;
            }
            else
            {
                configPath = FileHelper.GetEditorAssetPath(configTxt);
            }
            return configPath;
        }

        /// <summary>
        /// Uses the override when set; otherwise strips tsvcfg.json from the config path and
        /// appends TSV/, so .../Resources/tsvcfg.json becomes .../Resources/TSV/. Returns null with
        /// no override and no config asset.
        /// </summary>
        public string FindEditorTSVPath()
        {
            if (string.IsNullOrEmpty(files.editorTSVStorageOverride))
            {
                var configPath = FindEditorConfigPath();
                if (configPath != null) configPath = configPath.Replace(ResourcesConfigPath + ".json", string.Empty) + "TSV/";
                return configPath;
            }
            else
            {
                return files.editorTSVStorageOverride;
            }
        }

        /// <summary>
        /// External paths are ExternalTSVPath + name + .txt. Otherwise the editor uses
        /// FindEditorTSVPath, and the default editor folder is used when that returns null or
        /// outside the editor.
        /// </summary>
        public string GetTSVPath(string name, bool external)
        {
            if (external)
            {
                return ExternalTSVPath + name + TSVFileExtension;
            }
            
            var tsvDir = FileHelper.IsEditor() ? FindEditorTSVPath() : null;
            var path = tsvDir ?? DefaultEditorTSVPath;
            path = path + name + TSVFileExtension;
            return path;
        }

        /// <summary>
        /// Builds a Resources.Load key by keeping the text after the last Resources/ and dropping
        /// .txt, so .../Resources/TSV/items.txt gives TSV/items; LoadTSV checks that the path
        /// contains Resources/ before calling.
        /// </summary>
        private string GetResourcesTSVPath(string internalName)
        {
            var path = GetTSVPath(internalName, false);
            int startIndex = path.LastIndexOf("Resources/") + "Resources/".Length;
            int length = path.Length - startIndex;
            if (path.EndsWith(TSVFileExtension)) length -= TSVFileExtension.Length;
            path = path.Substring(startIndex, length);
            return path;
        }

        #endregion //Loading and Saving

        #region Privates

        /// <summary>
        /// Uses the override or the default export endpoint and appends id, gid and a TSV export
        /// format as query values, exactly as given.
        /// </summary>
        private string GetUrlForTSV(string id, string gid)
        {
            string exportUrl = string.IsNullOrEmpty(files.exportUrlOverride) ? "https://docs.google.com/spreadsheets/export" : files.exportUrlOverride;
            return exportUrl + "?id=" + id + "&gid=" + gid + "&exportFormat=tsv";
        }

        private void RefreshLogs()
        {
            AuthManager.Instance.logLevel = infoLogsEnabled
                ? AuthManager.LogLevel.All
                : AuthManager.LogLevel.ErrorsOnly;
        }

        #endregion //Privates
    }
}
