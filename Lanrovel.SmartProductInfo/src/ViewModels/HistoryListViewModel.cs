/*
 * Keeps a newest-first list of scan history items that mirrors HistoryManager, updates it from
 * HistoryManager's add and remove events, and rebuilds it when the migration message arrives. In
 * normal mode a tapped item is highlighted and can be opened as a product page. In selection mode
 * items are checked for deletion, and lastHighlightedItemId carries the highlight across the
 * switch between modes. The Can* flags are computed on each read, so every change to the mode, the
 * checks or the list contents must be followed by Refresh or a direct property change.
 * IsHintVisible follows the stored migration status until the list is rebuilt after migration.
 */
using Lanrovel.SmartProductInfo.Models;
using Lanrovel.SmartProductInfo.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    [Preserve(AllMembers = true)]
    public class HistoryListViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the newest record first; each entry's IsHighlighted and IsChecked flags carry the
        /// view state for both modes.
        /// </summary>
        private ObservableCollection<HistoryListItem> historyCollection = new ObservableCollection<HistoryListItem>();
        
        private bool isAllSelected = false;
        /// <summary>
        /// InternalId of the item that was highlighted when selection mode was entered, so that
        /// leaving selection mode can highlight it again; it is 0 until first set.
        /// </summary>
        private int lastHighlightedItemId = 0;

        private bool selectionModeIsEnabled = false;
        /// <summary>
        /// Time of the last accepted open, used to ignore repeat opens within 500 ms; it starts at
        /// DateTime.MinValue, so the first open always passes.
        /// </summary>
        private DateTime _lastTapTime;
        private bool isHintVisible;

        public HistoryListViewModel()
        {

            // Subscribed before loading, so later adds and removes in HistoryManager keep this
            // list in step.
            HistoryManager.HistoryAdded += OnHistoryAdded;
            HistoryManager.HistoryRemoved += OnHistoryRemoved;

            foreach (var record in HistoryManager.History.Records)
            {
                // Inserting each record at index 0 reverses the stored order: records A, B, C
                // become C, B, A, so the last stored record is shown first.
                History.Insert(0, GetListItem(record));

            }

            if (History.Count > 0)
            {
                // The top item starts highlighted, which gives SelectedItem and CanOpenLink a
                // target.
                History[0].IsHighlighted = true;
            }            


            SelectAllCommand = new Command(OnSelectAllCommandExecute);
            ItemLongTappedCommand = new Command(OnItemLongTappedCommandExecute, OnItemLongTappedCommandCanExecute);
            ItemTappedCommand = new Command(OnItemTappedCommandExecute);
            OpenSelectedCommand = new Command((sender) =>
            {
                if (SelectedItem != null)
                {
                    var delta = new TimeSpan(0, 0, 0, 0, 500);

                    // Compared with the last accepted open, not the last tap: with opens at 0, 300
                    // and 600 ms, the one at 300 is ignored and the one at 600 is accepted.
                    if ((DateTime.Now.Subtract(_lastTapTime) <= delta))
                        return;
                    _lastTapTime = DateTime.Now;
                    try
                    {
                        // The product server is fixed and is checked before any platform call or
                        // launch.
                        var productInfoServer = "https://www.vendor.example";

                        if (!UrlResolver.IsProductInfoServerValid(productInfoServer))
                        {
                            DisplayAlert();
                            return;
                        }
                        DependencyService.Get<IPlatformAPI>().SetFlag();

                        // The URL is built from the server, the app's language code and the
                        // highlighted item's serial number; an empty result launches nothing.
                        var url = UrlResolver.GetUrl(productInfoServer, App.CultureSettings.LanguageCode, SelectedItem.SerialNumber);

                        if (!string.IsNullOrEmpty(url))
                            Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));

                    }
                    catch (Exception)
                    {
                        // Any exception while resolving the URL or starting the launch ends in the
                        // same invalid-URL alert.
                        DisplayAlert();
                    }
                }
            });

            DeleteSelectedCommand = new Command(OnDeleteCommandExecute);

            // The hint stays visible only while the stored "IsDataMigrated" value is
            // MigrationNotDone, which is also the default when the key is missing.
            if (Xamarin.Essentials.Preferences.Get("IsDataMigrated", (int)MigrationStatus.MigrationNotDone) != (int)MigrationStatus.MigrationNotDone)
                IsHintVisible = false;
            else
                IsHintVisible = true;
            
            // Registered with Application.Current as the subscriber and no sender filter, so this
            // message from any sender rebuilds the list.
            MessagingCenter.Subscribe<Object>(Application.Current, "DISPLAY_SCANRECORDS_AFTER_MIGRATION", SetHistoryRecords, null);
        }

        /// <summary>
        /// Declared async void so that command handlers can call it without awaiting; it shows the
        /// invalid-URL popup titled with the app name and a close button.
        /// </summary>
        private async void DisplayAlert()
        {
            await Application.Current.MainPage.DisplayAlert(Resources.SmartProductInfoResource.AppName, SmartProductInfoResource.InvalidUrlPopUpText, SmartProductInfoResource.Close);
        }

        private void SetHistoryRecords(object obj)
        {
            // Runs on the main thread because it changes the bound collection. It replaces the
            // whole list from HistoryManager in the same newest-first order as the constructor,
            // highlights the top item and hides the migration hint.
            Device.BeginInvokeOnMainThread(() =>
            {
                History.Clear();
                foreach (ScanRecord record in HistoryManager.History.Records)
                {
                    History.Insert(0, GetListItem(record));
                }

                if (History.Count > 0)
                {
                    History[0].IsHighlighted = true;
                }
                IsHintVisible = false;
            });
            
            
        }

        /// <summary>
        /// Removes the item from storage first and then from the list; once the list is empty,
        /// SelectAll is cleared so the icon returns to select-all.
        /// </summary>
        public void DeleteHistoryItem(HistoryListItem item)
        {
            HistoryManager.DeleteFromHistory(new int[] { item.InternalId });
            RemoveHistoryItem(item.InternalId);
            if (History.Count == 0)
                SelectAll = false;
        }

        /// <summary>
        /// True only when the list is not empty, selection mode is on and at least one item is
        /// checked.
        /// </summary>
        public bool CanDeleteItems
        {
            get
            {
                if (History.Count == 0)
                {
                    return false;
                }
                else
                {
                    if (this.SelectionModeIsEnabled == false)
                    {
                        return false;
                    }
                    else
                    {
                        if (this.History.Where(i => i.IsChecked == true).Count() > 0)
                            return true;
                        else
                            return false;
                    }
                }
            }
        }

        /// <summary>
        /// True only in normal mode, with a non-empty list and a highlighted item to open.
        /// </summary>
        public bool CanOpenLink
        {
            get
            {
                if (History.Count == 0)
                {
                    return false;
                }

                if (SelectionModeIsEnabled == true)
                {
                    return false;
                }

                if (SelectedItem == null)
                {
                    return false;
                }

                return true;
            }
        }

        public bool CanSelectAll
        {
            get
            {
                if (History.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public ICommand DeleteSelectedCommand
        {
            get;
            private set;
        }

        public ObservableCollection<HistoryListItem> History
        {
            get
            {
                return this.historyCollection;
            }
            set
            {
                SetProperty(ref this.historyCollection, value);
            }
        }

        public ICommand ItemLongTappedCommand
        {
            get;
            private set;
        }

        public ICommand ItemTappedCommand
        {
            get;
            private set;
        }

        public ICommand OpenSelectedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Raises its own change and then Refresh, because the Can* flags depend on the selection
        /// state.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return this.isAllSelected;
            }
            set
            {
                SetProperty(ref this.isAllSelected, value);
                this.Refresh();
            }
        }

        public ICommand SelectAllCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// The first highlighted item, or null when none is highlighted, as in selection mode,
        /// where highlights are cleared.
        /// </summary>
        public HistoryListItem SelectedItem
        {
            get
            {
                return this.History.Where(i => i.IsHighlighted == true).FirstOrDefault();
            }
        }

        /// <summary>
        /// Reads false whenever the list is empty, whatever the stored field holds.
        /// </summary>
        public bool SelectionModeIsEnabled
        {
            get
            {
                if (History.Count == 0)
                {
                    return false;
                }

                return this.selectionModeIsEnabled;
            }
            set
            {
                SetProperty(ref this.selectionModeIsEnabled, value);

                // Leaving selection mode restores a highlight and unchecks every item. It prefers
                // the item saved on entry and falls back to the top item when that one is gone.
                if (this.History.Count > 0 && value == false)
                {
                    var item = History.Where(i => i.InternalId == lastHighlightedItemId).FirstOrDefault();

                    if (item != null)
                    {
                        item.IsHighlighted = true;
                    }
                    else
                    {
                        History[0].IsHighlighted = true;
                    }

                    var arr = History.ToArray();

                    foreach (var i in arr)
                    {
                        i.IsChecked = false;
                    }
                }
                // This runs on the caller's thread before Refresh below, so it cannot undo a
                // SelectAll that the caller sets afterwards.
                if (this.SelectAll == true)
                {
                    this.SelectAll = false;
                }
                this.Refresh();
            }
        }

        public bool IsHintVisible
        {
            get
            {
                return isHintVisible;
            }
            set
            {
                SetProperty(ref isHintVisible, value);
            }
        }

        private HistoryListItem GetListItem(ScanRecord record)
        {
            return HistoryListItem.Parse(record);
        }

        /// <summary>
        /// Deletes every checked item in a single storage call; on success it removes those items
        /// from the list and leaves selection mode.
        /// </summary>
        private void OnDeleteCommandExecute(object e)
        {
            List<HistoryListItem> selection = History.Where(h => h.IsChecked == true).ToList<HistoryListItem>();

            if (selection.Count == 0)
            {
                return;
            }

            int[] ids = selection.Select(i => i.InternalId).ToArray();

            if (HistoryManager.DeleteFromHistory(ids) == true)
            {

                for (int iIndex = 0; iIndex < ids.Length; iIndex++)
                {
                    RemoveHistoryItem(ids[iIndex]);
                }
                SelectionModeIsEnabled = false;
                SelectAll = false;
            }

            // The list is rebuilt from HistoryManager whether or not the delete succeeded, so the
            // view matches storage either way.
            SetHistoryRecords(null);
        }

        private void OnHistoryAdded(object sender, ScanRecord record)
        {
            if (record != null)
            {
                HistoryListItem item = this.GetListItem(record);

                // New scans go to the top and the existing highlight is kept. Only when this is
                // the sole item is it highlighted and CanOpenLink announced.
                this.History.Insert(0, item);

                if (History.Count == 1)
                {
                    History[0].IsHighlighted = true;
                    this.OnPropertyChanged("CanOpenLink");
                }
            }
        }

        private void OnHistoryRemoved(object sender, int recordId)
        {
            this.RemoveHistoryItem(recordId);
        }

        /// <summary>
        /// An id that is not in the list is ignored. CanOpenLink is raised in every case, because
        /// removing the highlighted item or the last item changes it.
        /// </summary>
        private void RemoveHistoryItem(int recordId)
        {
            HistoryListItem item = this.History.Where(h => h.InternalId == recordId).FirstOrDefault();

            if (item != null)
            {
                this.History.Remove(item);
            }

            this.OnPropertyChanged("CanOpenLink");
        }

        /// <summary>
        /// Blocks a long tap while selection mode is on, so a long tap only ever enters selection
        /// mode.
        /// </summary>
        private bool OnItemLongTappedCommandCanExecute(object selectedItem)
        {
            if (SelectionModeIsEnabled == true)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// The toggle turns selection mode on, since CanExecute stops the call when it is already
        /// on. Highlights are cleared and their id is saved for restoring later. The long-tapped
        /// item becomes the first checked item, and when the list holds a single item that check
        /// covers everything, so SelectAll is set.
        /// </summary>
        private void OnItemLongTappedCommandExecute(object selectedItem)
        {
            this.SelectionModeIsEnabled = !this.SelectionModeIsEnabled;

            if (this.SelectionModeIsEnabled == true)
            {
                var selItems = this.History.Where(i => i.IsHighlighted == true).ToArray();

                foreach (var item in selItems)
                {
                    if (item.IsHighlighted == true)
                    {
                        this.lastHighlightedItemId = item.InternalId;
                    }
                    item.IsHighlighted = false;
                }

                if (selectedItem != null)
                {
                    var item = selectedItem as HistoryListItem;

                    if (item != null)
                    {
                        item.IsChecked = true;
                        if (this.History.Count == 1)
                        {
                            this.SelectAll = true;
                        }
                    }
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// In selection mode a tap flips the item's checkbox. In normal mode it moves the highlight
        /// to the tapped item and clears every other highlight.
        /// </summary>
        private void OnItemTappedCommandExecute(object selectedItem)
        {
            var historyItem = selectedItem as HistoryListItem;
            if (SelectionModeIsEnabled == true)
            {
                if (historyItem.IsChecked == true)
                {
                    historyItem.IsChecked = false;
                }
                else
                {
                    historyItem.IsChecked = true;
                }
            }
            else
            {
                var selItems = this.History.Where(i => i.IsHighlighted == true).ToArray();

                foreach (var item in selItems)
                {
                    if (item != historyItem)
                    {
                        item.IsHighlighted = false;
                    }
                }

                historyItem.IsHighlighted = true;

                this.Refresh();
            }
        }

        /// <summary>
        /// Works as a toggle. If not everything was selected, it enters selection mode when needed
        /// and checks every item; otherwise it unchecks them all and leaves selection mode.
        /// </summary>
        private void OnSelectAllCommandExecute(object e)
        {
            if (History.Count == 0)
            {
                return;
            }

            if (SelectionModeIsEnabled == false)
            {
                this.SelectionModeIsEnabled = true;

                var historyItems = this.History.Where(i => i.IsHighlighted == true).ToArray();

                foreach (var i in historyItems)
                {
                    // Saved as on a long tap, so leaving selection mode highlights it again.
                    this.lastHighlightedItemId = i.InternalId;
                    i.IsHighlighted = false;
                }
            }

            var historyItemsChecked = this.History.ToArray();

            // Read once: each checkbox change sets SelectAll through SetHistoryListIcon.
            var wasAllSelected = this.SelectAll;
            foreach (var historyItem in historyItemsChecked)
            {
                if (wasAllSelected == false)
                {

                    historyItem.IsChecked = true;
                }
                else
                {
                    historyItem.IsChecked = false;
                }
            }

            if (wasAllSelected == false)
            {
                SelectAll = true;
                return;
            }

            SelectAll = false;
            this.SelectionModeIsEnabled = false;
        }

        /// <summary>
        /// Announces the computed Can* properties, which have no backing fields and so never raise
        /// change events on their own.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("CanDeleteItems");
            OnPropertyChanged("CanSelectAll");
            OnPropertyChanged("CanOpenLink");
        }

        /// <summary>
        /// Keeps SelectAll in step with checkbox changes in selection mode: checking the last
        /// unchecked item sets it, and unchecking any item clears it. Example: with three items and
        /// two checked, checking the third sets SelectAll. Outside selection mode nothing happens.
        /// </summary>
        public void SetHistoryListIcon(bool checkboxStatus)
        {
            if (SelectionModeIsEnabled)
            {
                if (checkboxStatus == true)
                {
                    if (History.Where(i => i.IsChecked == false).Any() == false)
                        SelectAll = true;

                    this.Refresh();
                }
                else
                {
                    if (History.Where(i => i.IsChecked == false).Any())
                        SelectAll = false;

                    this.Refresh();
                }
                this.Refresh();
                
            }
        }
    }
}
