/*
 * Builds a flyout shell whose menu swaps the detail page, and pauses or resumes barcode decoding
 * while the menu is open. The constructor shows a SwipePage in a navigation page as the first
 * detail and treats the first menu item as current. Picking an item first saves any barcode held
 * in BarcodeScannerContext to history through the last entry page's view model, then creates and
 * shows a page of the item's target type. currentMenuItem and detailPage are state shared by both
 * handlers.
 */
using Lanrovel.SmartProductInfo.Models;
using Lanrovel.SmartProductInfo.Resources;
using Lanrovel.SmartProductInfo.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Views
{
    /// <summary>
    /// The main page for the app
    /// </summary>
    /// <seealso cref="Xamarin.Forms.FlyoutPage" />
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class MainPage : FlyoutPage
    {
        MenuMasterPage masterPage;
        SwipePage detailPage;
        MainPageMenuItem currentMenuItem;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPage"/> class.
        /// </summary>
        public MainPage()
        {
            IsPresentedChanged += MainPage_IsPresentedChanged;

            masterPage = new MenuMasterPage()
            {
                Title = "ABC"
            };
            masterPage.MainParent = this;
            Flyout = masterPage;

            detailPage = new SwipePage();
            Detail = new CustomNavigationPage(detailPage) { Title = SmartProductInfoResource.ScanMenuItem };

            var items = masterPage.ListView.ItemsSource as List<MainPageMenuItem>;
            // The cast and the index require the menu's ItemsSource to be a non-empty
            // List<MainPageMenuItem>.
            currentMenuItem = items[0];
            masterPage.ListView.ItemSelected += ListView_ItemSelected;
        }

        /// <summary>
        /// Handles the IsPresentedChanged event of the MainPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MainPage_IsPresentedChanged(object sender, EventArgs e)
        {
            // This only acts while the scan item is current and the swipe page shows a
            // ScannerPage: opening the flyout pauses decoding and closing it resumes decoding.
            if (currentMenuItem.Title == SmartProductInfoResource.ScanMenuItem &&
                    IsPresented && detailPage.CurrentPage is ScannerPage)
            {
                ((ScannerPage)detailPage.CurrentPage).PauseDecoding();
            }
            else if (currentMenuItem.Title == SmartProductInfoResource.ScanMenuItem &&
                        !IsPresented && detailPage.CurrentPage is ScannerPage)
            {
                ((ScannerPage)detailPage.CurrentPage).ResumeDecoding();
            }
        }

        /// <summary>
        /// Handles the ItemSelected event of the ListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectedItemChangedEventArgs"/> instance containing the event data.</param>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Before switching pages, a barcode left in the shared context becomes a history
            // record stamped with the current time, and the view model is then reset.
            if (detailPage.LastBarcodeEntryPage != null)
            {
                var vm = detailPage.LastBarcodeEntryPage.ViewModel;
                if (vm != null)
                {
                    if (!String.IsNullOrEmpty(BarcodeScannerContext.Current.Barcode))
                    {
                        ScanRecord scanRecord = new ScanRecord();
                        scanRecord.SerialNumber = BarcodeScannerContext.Current.Barcode;
                        scanRecord.ServiceMark = BarcodeScannerContext.Current.ServiceMark;
                        scanRecord.Timestamp = DateTime.Now;
                        vm.AddToHistoryCommand.Execute(scanRecord);
                    }

                    vm.Reset();
                }
            }
            BarcodeEntryPage.SetFirst = true;

            var item = e.SelectedItem as MainPageMenuItem;
            // Setting SelectedItem to null below raises this event again with no item, and this
            // return ends that call.
            if (item == null)
                return;

            currentMenuItem = item;

            // The target type needs a public parameterless constructor.
            var page = (Page)Activator.CreateInstance(item.TargetType);

            // Only the scan item replaces detailPage, so other items keep the old SwipePage for
            // LastBarcodeEntryPage and the flyout handler.
            if (item.Title == SmartProductInfoResource.ScanMenuItem)
                detailPage = page as SwipePage;

            Detail = new CustomNavigationPage(page);
            // Clearing the selection lets the same item be chosen again.
            masterPage.ListView.SelectedItem = null;
            // Closing the flyout raises IsPresentedChanged, which resumes decoding if the new
            // detail shows a scanner.
            IsPresented = false;
        }
        #endregion
    }
}
