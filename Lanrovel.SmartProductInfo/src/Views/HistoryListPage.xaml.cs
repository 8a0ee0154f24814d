/*
 * Shows the history list and passes taps, long taps, context-menu deletes and checkbox changes to
 * the view model. It keeps the Delete and Select All toolbar items in step with the view model's
 * CanDeleteItems and CanSelectAll flags. OnAppearing removes an item whose flag is false and
 * subscribes to PropertyChanged, whose handler then adds or removes each item as its flag changes.
 * The Back button first leaves selection mode, and otherwise asks before exiting.
 */
namespace Lanrovel.SmartProductInfo.Views
{
    using System;
    using System.ComponentModel;
    using ViewModels;
    using Resources;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class HistoryListPage : ContentPage
    {
        HistoryListViewModel ViewModel => this.viewModel;
        /// <summary>
        /// Stays true until the user confirms the exit dialog; once false, Back returns false so
        /// the platform's default back handling runs.
        /// </summary>
        private bool _canClose = true;

        public HistoryListPage()
        {
            InitializeComponent();
        }

        void LstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var m = e.Item as HistoryListItem;

            // Cleared before the type check, so no row stays highlighted after a tap even when the
            // item is not a HistoryListItem.
            lstView.SelectedItem = null;

            if (m == null)
            {
                return;
            }

            ViewModel.ItemTappedCommand.Execute(m);
        }

        void LstView_OnLongItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The command's own CanExecute decides whether a long tap does anything, so the page
            // applies no rule of its own here.
            if (e.Item != null && ViewModel.ItemLongTappedCommand.CanExecute(e.Item))
            {
                ViewModel.ItemLongTappedCommand.Execute(e.Item);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel != null)
            {
                if (!ViewModel.CanDeleteItems)
                {
                    if (this.ToolbarItems.Contains(toolBarDelete))
                    {
                        this.ToolbarItems.Remove(toolBarDelete);
                    }
                }

                if (!ViewModel.CanSelectAll)
                {
                    if (ToolbarItems.Contains(toolBarSelectAll))
                    {
                        ToolbarItems.Remove(toolBarSelectAll);
                    }
                }

                // Subscribed on each appearance, after removing any earlier subscription, so a
                // page shown again gets one handler call a change.
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }

        }


        /// <summary>
        /// Returning true consumes the press. A press in selection mode only turns selection mode
        /// off. Otherwise, while _canClose is true, the dialog starts and true is returned before
        /// it is answered, because ShowExitDialog is async void.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (ViewModel.SelectionModeIsEnabled)
            {
                ViewModel.SelectionModeIsEnabled = false;
                return true;
            }

            if (_canClose)
            {
                ShowExitDialog();
            }
            return _canClose;
        }

        public void OnDelete(object sender, EventArgs e)
        {
            // Reads the row's item from the menu item's CommandParameter; anything other than a
            // HistoryListItem arrives as null.
            var item = ((MenuItem)sender).CommandParameter as HistoryListItem;

            ViewModel.DeleteHistoryItem(item);
        }

        async void ShowExitDialog()
        {
            var doExit = await DisplayAlert(SmartProductInfoResource.AppName, SmartProductInfoResource.ExitText, SmartProductInfoResource.Close, SmartProductInfoResource.Cancel);
            if (doExit)
            {
                _canClose = false;
                // Only Android is closed through the platform service; elsewhere a confirm only
                // clears _canClose, so the next Back press falls through to the default handling.
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<IPlatformAPI>().Close();
                }
            }
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The names are matched as string literals, so they must equal the names the view
            // model raises exactly, or the toolbar stops updating.
            if (e.PropertyName == "CanSelectAll")
            {
                if (ViewModel.CanSelectAll)
                {
                    if (!this.ToolbarItems.Contains(toolBarSelectAll))
                    {
                        this.ToolbarItems.Add(toolBarSelectAll);
                    }
                }
                else
                {
                    if (this.ToolbarItems.Contains(toolBarSelectAll))
                    {
                        this.ToolbarItems.Remove(toolBarSelectAll);
                    }
                }

            }
            else if (e.PropertyName == "CanDeleteItems")
            {
                if (ViewModel.CanDeleteItems)
                {
                    if(!this.ToolbarItems.Contains(toolBarDelete))
                    {
                        this.ToolbarItems.Add(toolBarDelete);
                    }
                }
                else
                {
                    if (this.ToolbarItems.Contains(toolBarDelete))
                    {
                        this.ToolbarItems.Remove(toolBarDelete);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the checkbox's new checked state to the view model unchanged.
        /// </summary>
        void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel.SetHistoryListIcon(e.Value);
        }
    }
}
