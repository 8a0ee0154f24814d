// Part of the stand-in device: the app's window. Keeps the application's page and the modal
// stack as the app's INavigation, answers the back button as Xamarin.Forms does on Android, and
// holds alerts and prompts open until the user answers them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn
{
    public sealed class Navigation : INavigation
    {
        private readonly List<Page> modals = new List<Page>();

        private Application application;

        public AlertArguments Alert { get; private set; }

        public PromptArguments Prompt { get; private set; }

        /// <summary>
        /// The page on top: the last modal page, else the application's page.
        /// </summary>
        public Page Top => modals.Count > 0 ? modals[modals.Count - 1] : application?.MainPage;

        public IReadOnlyList<Page> ModalStack => modals;

        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        internal void Show(Application app)
        {
            application = app;
            app.NavigationProxy.Inner = this;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, args) => Alert = args);
            MessagingCenter.Subscribe<Page, PromptArguments>(this, "Xamarin.SendPrompt", (page, args) => Prompt = args);
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && modals.Count == 0)
                {
                    Appear(app.MainPage);
                }
            };
            Appear(app.MainPage);
        }

        /// <summary>
        /// Presses the alert's button or, for a prompt, enters the text and presses OK; the
        /// prompt's own OK and Cancel texts press those buttons on the unchanged text.
        /// </summary>
        public bool Answer(string text)
        {
            if (Alert != null && (text == Alert.Accept || text == Alert.Cancel))
            {
                var alert = Alert;
                Alert = null;
                alert.SetResult(text == alert.Accept);
                return true;
            }

            if (Prompt != null)
            {
                var prompt = Prompt;
                Prompt = null;
                prompt.SetResult(text == prompt.Cancel ? null : text == prompt.Accept ? prompt.InitialValue : text);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Back cancels an open alert or prompt; else the topmost page handles it, else its modal
        /// page closes. False when nothing handled it, so the activity closes.
        /// </summary>
        internal bool HandleBack()
        {
            if (Alert != null || Prompt != null)
            {
                return Answer(Alert?.Cancel ?? Prompt.Cancel);
            }

            if (Top == null || Top.SendBackButtonPressed())
            {
                return Top != null;
            }

            if (modals.Count > 0)
            {
                PopModalAsync();
                return true;
            }

            return false;
        }

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            Top?.SendDisappearing();
            modals.Add(modal);
            Appear(modal);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var modal = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            modal.SendDisappearing();
            Top?.SendAppearing();
            return Task.FromResult(modal);
        }

        public void InsertPageBefore(Page page, Page before) => throw NotGlobal();

        public Task<Page> PopAsync() => throw NotGlobal();

        public Task<Page> PopAsync(bool animated) => throw NotGlobal();

        public Task PopToRootAsync() => throw NotGlobal();

        public Task PopToRootAsync(bool animated) => throw NotGlobal();

        public Task PushAsync(Page page) => throw NotGlobal();

        public Task PushAsync(Page page, bool animated) => throw NotGlobal();

        public void RemovePage(Page page) => throw NotGlobal();

        private static void Appear(Page page)
        {
            Screen.Enable(page);
            page?.SendAppearing();
        }

        private static Exception NotGlobal() => new InvalidOperationException("Not supported globally on Android, please use a NavigationPage.");
    }
}
