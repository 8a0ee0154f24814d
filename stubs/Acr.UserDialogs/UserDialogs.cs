// Stand-in for Acr.UserDialogs (not served by NuGet): only the members the app calls.
namespace Acr.UserDialogs
{
    /// <summary>
    /// The dialogs the app shows.
    /// </summary>
    public interface IUserDialogs
    {
        void ShowLoading(string title);

        void HideLoading();
    }

    /// <summary>
    /// Holds the one dialog service of the app.
    /// </summary>
    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>
        /// Called by the Android head with its activity; these dialogs need nothing of it.
        /// </summary>
        public static void Init(object activity)
        {
        }

        /// <summary>
        /// The loading text while it is shown, else null.
        /// </summary>
        public string LoadingText { get; private set; }

        /// <summary>
        /// The device notes it too, as it may show and hide between two screens.
        /// </summary>
        public void ShowLoading(string title)
        {
            LoadingText = title;
            System.Console.WriteLine("[device] loading shown: " + title);
        }

        public void HideLoading()
        {
            LoadingText = null;
            System.Console.WriteLine("[device] loading hidden");
        }
    }
}
