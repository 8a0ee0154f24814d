/*
 * Keeps the scan history as one in-memory HistoryModel, loaded lazily from an XML file through the
 * platform IHistoryXmlReadWrite service and written back whole after each add or delete. Records
 * get runtime Ids, numbered from 1 on each load and set to the largest Id plus one on each add,
 * and the delete calls work by these Ids. Adds and removals raise static events with a null
 * sender. A file watch, started once on first access, empties the in-memory list when the file is
 * deleted and refills it when the file is created. MergeFileRecords joins two history files into
 * the current history and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Xamarin.Forms;
using System.Xml.Serialization;

namespace Lanrovel.SmartProductInfo.Models
{
    public static class HistoryManager
    {
        #region Constants
        private const string HISTORYFILENAME = "SmartProductInfoHistory.xml";
        #endregion

        #region Static Event Members
        /// <summary>
        /// Raised with a null sender after a record is appended, carrying the record with its new
        /// Id.
        /// </summary>
        public static event EventHandler<ScanRecord> HistoryAdded;

        /// <summary>
        /// Raised with a null sender and the removed record's Id, once for each record dropped by
        /// the cap, a delete or a clear.
        /// </summary>
        public static event EventHandler<int> HistoryRemoved;
        #endregion

        #region Members
        private static HistoryModel history;
        /// <summary>
        /// Can Contain up to 100 
        /// </summary>
        private const byte HISTORY_BUFFER_SIZE = 100;
        /// <summary>
        /// Shared by the History getter and SetHistoryRecords, so the file watch is registered only
        /// once.
        /// </summary>
        private static bool fileWatcherIsStarted = false;
        /// <summary>
        /// This flag and the next make a file callback return at once if the previous callback of
        /// the same kind is still running; each is reset in finally, so an exception does not leave
        /// it set.
        /// </summary>
        private static bool isBusyOnFileCreate = false;
        private static bool isBusyOnFileDelete = false;
        #endregion


        public static HistoryModel History
        {
            get
            {
                // Loads only on first access; later reads return the cached model.
                if (history == null)
                {
                    history = GetHistoryModelFromStorage();
                    if (history != null)
                    {
                        //initialize ID
                        int counter = 1;
                        foreach (var h in history.Records)
                        {
                            // Ids are not read from the XML, so loaded records are numbered in
                            // file order: three records get 1, 2 and 3.
                            h.Id = counter++;
                        }
                    }
                }

                // Reached when the file is missing, empty or fails to parse, so the getter never
                // returns null.
                if (history == null)
                {
                    history = new HistoryModel();
                }

                if (!fileWatcherIsStarted)
                {
                    fileWatcherIsStarted = true;
                    DependencyService.Get<IHistoryXmlReadWrite>().StartFileWatch(HISTORYFILENAME, OnFileDelete, OnFileCreate);
                }

                return history;
            }
            set
            {
                // A null assignment is ignored and the current model is kept; setting a model
                // raises no events and does not save.
                if (value != null)
                {
                    history = value;
                }
            }
        }

        private static HistoryModel GetHistoryModelFromStorage()
        {
            HistoryModel h = null;
            try
            {
                // Any failure in loading or parsing is swallowed and null is returned, which
                // callers treat as no stored history.
                var hxml = DependencyService.Get<IHistoryXmlReadWrite>().LoadText(HISTORYFILENAME);
                if (!hxml.Equals(string.Empty))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(HistoryModel));

                    using (TextReader reader = new StringReader(hxml))
                    {
                        h = (HistoryModel)serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex) { }
            return h;
        }

        private static void OnFileCreate(string path)
        {
            if (isBusyOnFileCreate)
            {
                return;
            }
            isBusyOnFileCreate = true;
            try
            {
                //need to retrieve new files contents
                var tempModel = GetHistoryModelFromStorage();
                if (tempModel != null)
                {
                    //clear content of current history
                    if (history != null && history.Records != null)
                    {
                        // Clearing goes through DeleteFromHistoryModel, so listeners get a
                        // HistoryRemoved for each current record before the reloaded ones arrive.
                        ClearHistory(history);
                    }

                    //merge in file contents
                    if (tempModel.Records != null)
                    {
                        foreach (var r in tempModel.Records)
                        {
                            // Each record goes through the capped add path, getting a new Id from
                            // GetNewId and a HistoryAdded event; the result is not saved back to
                            // the file.
                            AddRecordToHistoryModel(r);
                        }
                    }
                }
            }
            catch { }
            finally { isBusyOnFileCreate = false; }
        }
        public static string GetHistoryFileFullPath()
        {
            return DependencyService.Get<IHistoryXmlReadWrite>().GetHistoryPath(HISTORYFILENAME);
        }
        private static void ClearHistory(HistoryModel historyModel)
        {
            if (historyModel != null && historyModel.Records != null)
            {
                // The Ids are copied into an array first because DeleteFromHistoryModel removes
                // items from this same list, which would break an enumeration still running over
                // it.
                var idArr = historyModel.Records.Select(r => { return r.Id; }).ToArray();
                DeleteFromHistoryModel(historyModel, idArr);
            }
        }
        private static void OnFileDelete(string path)
        {
            if (isBusyOnFileDelete)
            {
                return;
            }
            isBusyOnFileDelete = true;
            try
            {
                // Uses the field rather than the property, so a history that was never loaded is
                // not loaded just to be cleared; the file is not rewritten.
                ClearHistory(HistoryManager.history);
            }
            catch { }
            finally { isBusyOnFileDelete = false; }
        }
        /// <summary>
        /// Gets New ID for the new record to add
        /// </summary>
        /// <returns></returns>
        private static int GetNewId()
        {
            // An empty list restarts numbering at 1.
            if (History.Records.Count == 0)
            {
                return 1;
            }
            // Takes the largest Id rather than the count, so gaps left by deletes cannot produce a
            // repeat: with Ids 1, 2 and 5 the next Id is 6.
            return History.Records.Select(r => { return r.Id; }).Max() + 1;
        }

        private static bool AddRecordToHistoryModel(ScanRecord record)
        {
            // At the cap the oldest records, from index 0, are dropped before adding, so the list
            // never grows past 100, even after a merge left more.
            while (History.Records.Count >= HISTORY_BUFFER_SIZE)
            {
                // The Id is read before RemoveAt so the HistoryRemoved event can still report it.
                var oldestId = History.Records[0].Id;
                History.Records.RemoveAt(0);
                if (HistoryRemoved != null)
                {
                    HistoryRemoved(null, oldestId);
                }
            }
            // Any Id already set on the record is overwritten.
            record.Id = GetNewId();
            History.Records.Add(record);

            if (HistoryAdded != null)
            {
                HistoryAdded(null, record);
            }
            return true;
        }

        public static bool AddtoHistory(ScanRecord record)
        {
            // A null record is rejected before anything changes; otherwise the whole history is
            // saved after this single add.
            if (record == null)
            {
                return false;
            }

            AddRecordToHistoryModel(record);
            Save();
            return true;
        }

        private static void DeleteFromHistoryModel(HistoryModel historyModel, int[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                // Each Id removes at most its first match, so an Id repeated in the array deletes
                // only one record.
                var recordToDelete = historyModel.Records.Where(r => r.Id == ids[i]).FirstOrDefault();
                if (recordToDelete != null)
                {
                    historyModel.Records.Remove(recordToDelete);
                    if (HistoryRemoved != null)
                    {
                        HistoryRemoved(null, ids[i]);
                    }
                }
            }
        }

        public static bool DeleteFromHistory(int[] ids)
        {
            // Ids with no matching record are skipped without notice; the file is saved and true
            // is returned either way.
            DeleteFromHistoryModel(History, ids);
            Save();
            return true;
        }


        public static ScanRecord GetRecordBySerialNumber(string serialNumber)
        {
            // Exact, case-sensitive match; the oldest matching record wins, and null is returned
            // when none matches.
            return History.Records.Where(record => record.SerialNumber == serialNumber).FirstOrDefault();
        }

        public static void Save()
        {
            // Serializes the backing field, not the property, so the model in memory is written
            // without triggering a load; Ids are left out because they are marked XmlIgnore.
            var serializer = new XmlSerializer(typeof(HistoryModel));
            TextWriter writer = new StringWriter();
            serializer.Serialize(writer, HistoryManager.history);
            var data = writer.ToString();
            DependencyService.Get<IHistoryXmlReadWrite>().SaveText(HISTORYFILENAME, data);
            writer.Close();
        }

        public static void MergeFileRecords(string oldFilepath, string newFilePath)
        {
            try
            {
                // Both paths are read through the platform service; if either text is empty
                // nothing changes, and any exception is swallowed.
                var hxml_old = DependencyService.Get<IHistoryXmlReadWrite>().LoadText(oldFilepath);
                var hxml_new = DependencyService.Get<IHistoryXmlReadWrite>().LoadText(newFilePath);
                if (!hxml_old.Equals(string.Empty) && !hxml_new.Equals(string.Empty))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(HistoryModel));
                    HistoryModel history_old = null, history_new = null;
                    using (TextReader reader = new StringReader(hxml_old))
                    {
                        history_old = (HistoryModel)serializer.Deserialize(reader);
                    }

                    using (TextReader reader = new StringReader(hxml_new))
                    {
                        history_new = (HistoryModel)serializer.Deserialize(reader);
                    }

                    if (history_new.Records != null)
                    {
                        foreach (var r in history_new.Records)
                        {
                            // Records of the new file are appended after the old ones without
                            // dedup or the 100 cap.
                            history_old.Records.Add(r);
                        }
                    }
                    // Ids are not stored in the files, so the merged records are numbered as on
                    // every load.
                    int counter = 1;
                    foreach (var h in history_old.Records)
                    {
                        h.Id = counter++;
                    }
                    // Replaces the in-memory model through the setter, which raises no
                    // HistoryAdded or HistoryRemoved events.
                    History = history_old;

                    var writer = new StringWriter();
                    serializer.Serialize(writer, history_old);
                    var data = writer.ToString();
                    writer.Close();
                    // The merged result is written under the standard history file name, not to
                    // either input path.
                    DependencyService.Get<IHistoryXmlReadWrite>().SaveText(HISTORYFILENAME, data);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// This will Get the History info from the local file into variable stored in memory
        /// And also will assigned the Id to each record
        /// </summary>
        public static void SetHistoryRecords()
        {
            // Unlike the History getter, this reloads from the file on every call, discarding the
            // in-memory model and renumbering Ids from 1.
            history = GetHistoryModelFromStorage();
            if (history != null)
            {
                //initialize ID
                int counter = 1;
                foreach (var h in history.Records)
                {
                    h.Id = counter++;
                }
            }

            if (history == null)
            {
                history = new HistoryModel();
            }

            if (!fileWatcherIsStarted)
            {
                fileWatcherIsStarted = true;
                DependencyService.Get<IHistoryXmlReadWrite>().StartFileWatch(HISTORYFILENAME, OnFileDelete, OnFileCreate);
            }


            History = history;
        }

    }
}
