/*
 * Hosts a live barcode camera view and turns a decoded barcode into a move to the entry page. The
 * constructor creates the view model and subscribes to the app's sleep and resume messages. It
 * then calls SetupScannerView, which replaces the scanner and detection box in the container and
 * wires their events. When the scanner's Result becomes non-null, analysis stops and the result is
 * passed to the view model on the main thread. The view model's scanned and manual-entry events
 * both make the parent SwipePage show its entry page. Appearing and disappearing set
 * isInPauseMode, which ResumeAnalysis checks so that a closing dialog cannot restart a hidden
 * scanner.
 */
namespace Lanrovel.SmartProductInfo.Views
{
    using Lanrovel.SmartProductInfo.Barcode.Pcl;
    using Lanrovel.SmartProductInfo.Configuration;
    using Lanrovel.SmartProductInfo.Resources;
    using Lanrovel.SmartProductInfo.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using static Acr.UserDialogs.UserDialogs;

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScannerPage : ContentPage
    {
        /// <summary>
        /// EnableScannerOnResume and DisableScannerOnSleep read CurrentPage from this without a
        /// null check, so it has to be assigned before the app sleeps or resumes.
        /// </summary>
        private CarouselPage _parentPage;
        /// <summary>
        /// OnDisappearing sets this to true and OnAppearing sets it to false. While it is true,
        /// ResumeAnalysis returns without restarting the preview.
        /// </summary>
        private bool isInPauseMode;

        private BarcodeScannerView barcodeScanner;
        private BarcodeDetectionBox detectionBox;

        /// <summary>
        /// The constructor sets BindingContext to a ScannerViewModel. Giving the page any other
        /// binding context makes this cast throw.
        /// </summary>
        public ScannerViewModel ViewModel => (ScannerViewModel)BindingContext;
        /// <summary>
        /// Looked up through ConfigurationManager on each access rather than cached, so the Vibrate
        /// and Beep checks use whatever GetConfig returns at scan time.
        /// </summary>
        public SettingsPageConfig Config => ConfigurationManager.GetConfig().Settings;
        public CarouselPage ParentPage
        {
            get { return _parentPage; }
            set { _parentPage = value; }
        }

        /// <summary>
        /// Exposes the XAML grid's visibility so outside code can switch between the layouts for
        /// granted and missing camera permission.
        /// </summary>
        public bool Grid_WithCameraPermission_IsVisible
        {
            get
            {
                return this.Grid_withCameraPermission.IsVisible;
            }
            set
            {
                this.Grid_withCameraPermission.IsVisible = value;
            }
        } 
        public bool Grid_WithoutCameraPermission_IsVisible
        {
            get
            {
                return this.Grid_withoutCameraPermission.IsVisible;
            }
            set
            {
                this.Grid_withoutCameraPermission.IsVisible = value;
            }
        }
        
        /// <summary>
        /// Stays true until the user confirms exit in ShowExitDialog. After that,
        /// OnBackButtonPressed returns false and leaves the back press to the platform.
        /// </summary>
        private bool _canClose = true;
        public ScannerPage()
        {
            InitializeComponent();

            // This must come before SetupScannerView and the event subscriptions below, because
            // the ViewModel property casts BindingContext.
            BindingContext = new ScannerViewModel();
            MessagingCenter.Subscribe<App>(
                this, "OnSleep", DisableScannerOnSleep, null);
            MessagingCenter.Subscribe<App>(
                this, "OnResume", EnableScannerOnResume, null);
            SetupScannerView();

            ViewModel.BarcodeScanned += OnBarcodeScanned;
            ViewModel.BarcodeManualEntry += OnBarcodeManualEntry;
        }

        /// <summary>
        /// Setup BarcodeScannerView
        /// It is necessary to recreate the view in case the settings have changed (e.g. camera, preview size)
        /// </summary>
        public void SetupScannerView()
        {
            // Any previous scanner is stopped and all its handlers are detached, so a discarded
            // view no longer calls into this page.
            foreach (View view in this.BarcodeScannerViewContainer.Children)
            {
                if (view is BarcodeScannerView)
                {
                    BarcodeScannerView scanner = (BarcodeScannerView)view;
                    scanner.IsAnalyzing = false;
                    scanner.IsScanning = false;
                    scanner.IsEnabled = false;

                    scanner.PropertyChanged -= this.BarcodeScanner_PropertyChanged;
                    scanner.OnFrameDecoding -= OnBarcodeScannerFrameDecoding;
                    scanner.OnFrameDecoded -= OnBarcodeScannerFrameDecoded;
                    scanner.OnBarcodeProcessing -= OnBarcodeScannerBarcodeProcessing;
                    scanner.OnBarcodeProcessed -= OnBarcodeScannerBarcodeProcessed;
                    scanner.TorchOnOffRequestedInternally -= OnTorchOnOffRequestedInternally;
                }

                if (view is BarcodeDetectionBox)
                {
                    ((BarcodeDetectionBox)view).PropertyChanged -= this.DetectionBox_PropertyChanged;
                }
            }

            // The clear runs after the loop, because removing children while enumerating them
            // would break the foreach.
            this.BarcodeScannerViewContainer.Children.Clear();
            this.barcodeScanner = new BarcodeScannerView();
            // The new scanner starts analyzing at once, whatever the value of isInPauseMode.
            barcodeScanner.IsAnalyzing = true;
            barcodeScanner.IsScanning = true;

            this.barcodeScanner.PropertyChanged += this.BarcodeScanner_PropertyChanged;
            barcodeScanner.OnFrameDecoding += OnBarcodeScannerFrameDecoding;
            barcodeScanner.OnFrameDecoded += OnBarcodeScannerFrameDecoded;
            barcodeScanner.OnBarcodeProcessing += OnBarcodeScannerBarcodeProcessing;
            barcodeScanner.OnBarcodeProcessed += OnBarcodeScannerBarcodeProcessed;
            barcodeScanner.TorchOnOffRequestedInternally += OnTorchOnOffRequestedInternally;

            this.detectionBox = new BarcodeDetectionBox(); 
            this.detectionBox.BackgroundColor = Color.Yellow;
            this.detectionBox.Color = Color.Red;
            this.detectionBox.PropertyChanged += this.DetectionBox_PropertyChanged;

            // The scanner is added first and the detection box second, so the box is the later
            // child of the container.
            this.BarcodeScannerViewContainer.Children.Add(this.barcodeScanner);
            this.BarcodeScannerViewContainer.Children.Add(this.detectionBox);
        }

        /// <summary>
        /// The flag is negated because TurnTorchOnOff expects the current torch state and requests
        /// the opposite. For example, b = true becomes TurnTorchOnOff(false), which calls
        /// RequestTorchOnOff(true).
        /// </summary>
        private void OnTorchOnOffRequestedInternally(object sender, Boolean b)
        {
            TurnTorchOnOff(!b);
        }

        /// <summary>
        /// Closes the loading overlay opened in OnBarcodeScannerBarcodeProcessing; the flag is not
        /// used.
        /// </summary>
        private void OnBarcodeScannerBarcodeProcessed(object sender, bool b)
        {
            Dialogs.HideLoading();
        }

        /// <summary>
        /// The loading overlay is shown first. Then, depending on the settings, the device vibrates
        /// for 200 ms on the main thread and the beep plays off the UI thread.
        /// </summary>
        private void OnBarcodeScannerBarcodeProcessing(object sender, string s)
        {
            Dialogs.ShowLoading(SmartProductInfoResource.BarcodeLoadingText);

            if (this.Config.Vibrate)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Vibration.Vibrate(200);
                });
            }

            if (this.Config.Beep)
            {
                this.PlayBeep();
            }
        }



        /// <summary>
        /// Stops both decoding and the camera preview but leaves isInPauseMode unchanged, unlike
        /// OnDisappearing.
        /// </summary>
        public void PauseAnalysis()
        {
            this.barcodeScanner.IsAnalyzing = false;
            this.barcodeScanner.IsPreviewActive = false;
        }
        public void ResumeAnalysis()
        {
            if (this.isInPauseMode)
            {
                return;
            }
            this.barcodeScanner.IsAnalyzing = true;
            this.barcodeScanner.IsPreviewActive = true;
        }

        protected Acr.UserDialogs.IUserDialogs Dialogs => Acr.UserDialogs.UserDialogs.Instance;

        private void OnBarcodeScannerFrameDecoded(object sender, bool e)
        {
        }

        private void OnBarcodeScannerFrameDecoding(object sender, EventArgs e)
        {
        }
       
       
        /// <summary>
        /// The platform beep runs on a thread-pool task, so the barcode processing handler does not
        /// wait for it.
        /// </summary>
        private async void PlayBeep()
        {
            await Task.Run(() =>
            {
                DependencyService.Get<IPlatformAPI>().PlayBeep();
            });
        }
        /// <summary>
        /// Only a change of Result to a non-null value counts. Analysis is switched off before the
        /// view model is updated, so no further results arrive until ResumeAnalysis or
        /// ResumeDecoding turns it back on.
        /// </summary>
        private void BarcodeScanner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.barcodeScanner.Result))
            {
                if (this.barcodeScanner.Result != null)
                {
                    this.barcodeScanner.IsAnalyzing = false;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.ViewModel.updateBarcode(this.barcodeScanner.Result);
                    });
                }
            }
        }

        /// <summary>
        /// While _canClose is true, the back press is consumed (true is returned) and the exit
        /// dialog opens with the preview paused. Exceptions are swallowed so the return value still
        /// reflects _canClose.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                if (this._canClose)
                {
                    this.PauseAnalysis();
                    this.ShowExitDialog();
                }
            }
            catch (Exception)
            { }

            return this._canClose;
        }
        /// <summary>
        /// A true answer means the Close button was chosen. On Android, the platform Close is
        /// called and the preview stays paused. On other platforms, _canClose becomes false and
        /// analysis resumes, so the next back press is passed through. Cancel always resumes
        /// analysis.
        /// </summary>
        private async void ShowExitDialog()
        {
            try
            {
                var answer = await this.DisplayAlert(SmartProductInfoResource.AppName, SmartProductInfoResource.ExitText, SmartProductInfoResource.Close, SmartProductInfoResource.Cancel);
                var resume = true;
                if (answer)
                {
                    this._canClose = false;
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        resume = false;
                        DependencyService.Get<IPlatformAPI>().Close();
                    }
                }

                if (resume)
                {
                    this.ResumeAnalysis();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Any property change on the box copies its bounds to the scanner, not only a change of
        /// the bounds themselves.
        /// </summary>
        private void DetectionBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.barcodeScanner.DetectionBoxBounds = this.detectionBox.DetectionBoxBounds;
        }

        /// <summary>
        /// A finalizer does not run on the UI thread, so disableScanner posts the IsEnabled change
        /// to the main thread.
        /// </summary>
        ~ScannerPage()
        {
            this.disableScanner(this);
            MessagingCenter.Unsubscribe<App>(this, "OnSleep");
            MessagingCenter.Unsubscribe<App>(this, "OnResume");
        }

        private void disableScanner(object sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (this.barcodeScanner.IsEnabled)
                {
                    this.barcodeScanner.IsEnabled = false;
                }
            });
        }

        /// <summary>
        /// The scanner is re-enabled first. OnAppearing runs only when this page is the carousel's
        /// current page, so a scanner that is not visible stays paused.
        /// </summary>
        private void EnableScannerOnResume(App obj)
        {
            enableScanner(null);
            if(this._parentPage.CurrentPage is ScannerPage) 
                this.OnAppearing();
        }
        /// <summary>
        /// This is the reverse order of resume: analysis pauses before the scanner is disabled.
        /// </summary>
        private void DisableScannerOnSleep(App obj)
        {
            if (this._parentPage.CurrentPage is ScannerPage)
                this.OnDisappearing();
            disableScanner(null);
        }
        private void enableScanner(object sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!this.barcodeScanner.IsEnabled)
                {
                    this.barcodeScanner.IsEnabled = true;
                }
            });
        }
        private void OnManualEntry(View view)
        {
            this.ViewModel.ManualEntryCommand.Execute(null);
        }
        private void OnBarcodeManualEntry(object sender, EventArgs e)
        {
            ((SwipePage)ParentPage).GotoEntryPage();
        }
        private void OnBarcodeScanned(object sender, EventArgs e)
        {
            ((SwipePage)ParentPage).GotoEntryPage();
        }
        /// <summary>
        /// isInPauseMode has to be cleared before ResumeAnalysis, or that call would return without
        /// doing anything.
        /// </summary>
        protected override void OnAppearing()
        {
            this.isInPauseMode = false;

            ResumeAnalysis();

            base.OnAppearing();
        }
        /// <summary>
        /// The Contains checks keep the torch item from being added twice or removed when it is not
        /// there.
        /// </summary>
        public void ChangeTorchVisibility(Boolean camPermission)
        {
            if (camPermission)
            {
                if (!this.ToolbarItems.Contains(toolBarTorch))
                {
                    this.ToolbarItems.Add(toolBarTorch);
                }
            }
            else
            {
                if (this.ToolbarItems.Contains(toolBarTorch))
                {
                    this.ToolbarItems.Remove(toolBarTorch);
                }
            }
        }

        /// <summary>
        /// The flag is set first so that a later ResumeAnalysis, for example from the exit dialog,
        /// is ignored while the page is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            this.isInPauseMode = true;

            this.PauseAnalysis();

            base.OnDisappearing();
        }

        /// <summary>
        /// Passing the current state makes TurnTorchOnOff request the opposite, so each tap toggles
        /// the torch.
        /// </summary>
        private void TorchToolbarOnClicked(object sender, EventArgs e)
        {
            TurnTorchOnOff(barcodeScanner.IsTorchOn);
        }
        /// <summary>
        /// isTorchOn is the present state: true requests off and false requests on, and the request
        /// runs on the main thread.
        /// </summary>
        private async void TurnTorchOnOff(Boolean isTorchOn)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (isTorchOn)
                    {
                        barcodeScanner.RequestTorchOnOff(false);
                    }
                    else
                    {
                        barcodeScanner.RequestTorchOnOff(true);
                    }
                });
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Unlike PauseAnalysis, this stops decoding only; the preview stays live and isInPauseMode
        /// is not touched.
        /// </summary>
        public void PauseDecoding()
        {
            this.barcodeScanner.IsAnalyzing = false;
        }
        public void ResumeDecoding()
        {
            this.barcodeScanner.IsAnalyzing = true;
        }
    }
}
