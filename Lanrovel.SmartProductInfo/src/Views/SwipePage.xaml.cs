/*
 * A two-page carousel holds a scanner page and a barcode entry page, tracks camera permission, and
 * pauses or resumes barcode analysis as the user swipes. The constructor builds both children and
 * sets the scanner's grids from the current camera status. Only the first SwipePage built also
 * requests camera permission, without waiting, and OnPermissionReceived applies the result later.
 * Showing the entry page pauses analysis on a background task. Showing the scanner resumes
 * analysis, adds any barcode held by BarcodeScannerContext to the entry history, resets the last
 * entry page and hides the keyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanrovel.SmartProductInfo.Barcode.Pcl.BarcodeHandler;
using Lanrovel.SmartProductInfo.Models;
using Lanrovel.SmartProductInfo.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace Lanrovel.SmartProductInfo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class SwipePage : CarouselPage
    {
        /// <summary>
        /// Raised to true while the constructor adds children and while GotoEntryPage swaps in a
        /// new entry page, then lowered again.
        /// </summary>
        public bool bypassGotoScannerPageOnPageChanged = false;
        /// <summary>
        /// Static, so all instances share it: once one SwipePage has been built, later ones neither
        /// set the scanner grids here nor request camera permission again.
        /// </summary>
        private static bool bypassRequestPermissionFromBurgerMenu = false;

        /// <summary>
        /// Updated each time the carousel shows a BarcodeEntryPage; the scanner branch of
        /// HandleCurrentPageChanged resets its view model.
        /// </summary>
        private BarcodeEntryPage lastBarcodeEntryPage;

        public ScannerPage GetNewScannerPage()
        {
            var _scannerPage = ScannerPageFactory.Instance.CreateScannerPage();
            _scannerPage.ParentPage = this;
            return _scannerPage;
        }

        public BarcodeEntryPage GetNewBarcodeEntryPage()
        {
            return new BarcodeEntryPage() { ParentPage = this };
        }

        public SwipePage()
        {
            InitializeComponent();

            BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];

            PermissionsHandleUtility.PermissionReceived += OnPermissionReceived;
            bypassGotoScannerPageOnPageChanged = true;

            var scannerPage = GetNewScannerPage();
            var entryPage = GetNewBarcodeEntryPage();

            // .Result blocks the constructor until the check completes; only Granted counts as
            // true, so every other status hides the camera grid.
            var cameraPermissionStatus = Permissions.CheckStatusAsync<Permissions.Camera>().Result.Equals(PermissionStatus.Granted);
            ApplicationPermissions.CameraPermissionStatus = cameraPermissionStatus;

            if (bypassRequestPermissionFromBurgerMenu == false)
            {
                // The two grids always take opposite values, so exactly one of them is visible.
                scannerPage.Grid_WithCameraPermission_IsVisible = cameraPermissionStatus;
                scannerPage.Grid_WithoutCameraPermission_IsVisible = !cameraPermissionStatus;

                scannerPage.ChangeTorchVisibility(cameraPermissionStatus);
            }

            // The scanner is added first, so it takes the first position in the carousel and the
            // entry page follows it.
            Children.Add(scannerPage);
            Children.Add(entryPage);
            bypassGotoScannerPageOnPageChanged = false;

            if (bypassRequestPermissionFromBurgerMenu == false)
            {
                // The result is not awaited. The grids keep the status read above until
                // PermissionReceived reports the camera's request code.
                Permissions.RequestAsync<Permissions.Camera>();
                bypassRequestPermissionFromBurgerMenu = true;
            }

            // Subscribed only after the children are added, so adding them above does not run
            // HandleCurrentPageChanged.
            CurrentPageChanged += HandleCurrentPageChanged;
        }

        /// <summary>
        /// The storage result asks for camera permission again. The camera result applies the stored
        /// status to the scanner page's grids and torch, and expects a ScannerPage among the
        /// children. Other codes are ignored.
        /// </summary>
        void OnPermissionReceived(object sender, int requestCode)
        {
            switch (requestCode)
            {
                case ApplicationPermissions.REQUEST_STORAGE:
                    Permissions.RequestAsync<Permissions.Camera>();
                    break;
                case ApplicationPermissions.REQUEST_CAMERA:
                    var scannerPage = Children.Where(pg => pg is ScannerPage).FirstOrDefault() as ScannerPage;
                    scannerPage.Grid_WithCameraPermission_IsVisible = ApplicationPermissions.CameraPermissionStatus;
                    scannerPage.Grid_WithoutCameraPermission_IsVisible = !ApplicationPermissions.CameraPermissionStatus;

                    scannerPage.ChangeTorchVisibility(ApplicationPermissions.CameraPermissionStatus);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reuses the existing entry page after reinitializing its view model, or builds a fresh
        /// one through ChangeEntryPage with the bypass flag raised; the result is true in both
        /// cases.
        /// </summary>
        public bool GotoEntryPage()
        {
            var entryPage = Children.Where(pg => pg is BarcodeEntryPage).FirstOrDefault() as BarcodeEntryPage;
            if (entryPage != null)
            {
                entryPage.ViewModel.Initialize();
                CurrentPage = entryPage;
            }
            else
            {
                bypassGotoScannerPageOnPageChanged = true;
                CurrentPage = ChangeEntryPage();
                bypassGotoScannerPageOnPageChanged = false;
            }
            return true;
        }

        private ContentPage ChangeEntryPage()
        {
            // Removes the first entry page, if any, and appends a new one after the remaining
            // children; from GotoEntryPage it runs only when no entry page exists, so nothing is
            // removed there.
            var lastEntryPage = Children.Where(pg => pg is BarcodeEntryPage).FirstOrDefault() as ContentPage;
            if (lastEntryPage != null)
            {
                Children.Remove(lastEntryPage);
            }

            var newEntryPage = GetNewBarcodeEntryPage();
            Children.Add(newEntryPage);

            return newEntryPage;
        }

        public BarcodeEntryPage LastBarcodeEntryPage
        {
            get { return lastBarcodeEntryPage; }
        }

        /// <summary>
        /// Being async void, any exception from the background work is not returned to the caller.
        /// </summary>
        private async void HandleCurrentPageChanged(object sender, EventArgs e)
        {
            if (CurrentPage is BarcodeEntryPage)
            {
                this.Title = Lanrovel.SmartProductInfo.Resources.SmartProductInfoResource.SerialNumberTitle;
                lastBarcodeEntryPage = (BarcodeEntryPage)CurrentPage;

                // The entry page's title is set before PauseAnalysis runs on a thread-pool thread.
                await Task.Run(() =>
                {
                    var scannerPage = Children.Where(pg => pg is ScannerPage).FirstOrDefault() as ScannerPage;
                    if (scannerPage != null)
                    {
                        scannerPage.PauseAnalysis();
                    }
                });
            }
            else
            {
                if (CurrentPage is ScannerPage)
                {
                    await Task.Run(() =>
                    {
                        var scannerPage = Children.Where(pg => pg is ScannerPage).FirstOrDefault() as ScannerPage;
                        if (scannerPage != null)
                        {
                            scannerPage.ResumeAnalysis();
                        }

                        var entryPage = Children.Where(pg => pg is BarcodeEntryPage).FirstOrDefault() as BarcodeEntryPage;
                        if (entryPage != null && entryPage.ViewModel != null)
                        {
                            var entryViewModel = entryPage.ViewModel;
                            // A history record is added only for a non-empty barcode, stamped with
                            // the time the scanner page was shown again.
                            if (!string.IsNullOrEmpty(BarcodeScannerContext.Current.Barcode))
                            {
                                var record = new ScanRecord
                                {
                                    SerialNumber = BarcodeScannerContext.Current.Barcode,
                                    ServiceMark = BarcodeScannerContext.Current.ServiceMark,
                                    Timestamp = DateTime.Now,
                                };

                                entryViewModel.AddToHistoryCommand.Execute(record);
                            }

                            // Reset is posted to the main thread whenever the entry page has a
                            // view model, whether or not a record was added.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (lastBarcodeEntryPage != null)
                                {
                                    lastBarcodeEntryPage.ViewModel.Reset();
                                }
                            });
                        }

                        // The keyboard is hidden every time the scanner page is shown, even when
                        // no entry page is found.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var platformApi = DependencyService.Get<IPlatformAPI>();
                            platformApi.HideKeyboard();
                        });
                    });
                }

                // Reached for any page that is not an entry page; for the scanner this runs only
                // after the background task finishes.
                this.Title = Lanrovel.SmartProductInfo.Resources.SmartProductInfoResource.ScannerPageTitle;
            }
        }
    }
}
