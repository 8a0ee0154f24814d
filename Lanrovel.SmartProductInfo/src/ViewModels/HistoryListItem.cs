using Lanrovel.SmartProductInfo.Models;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    /// <summary>
    /// One row of the history list.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class HistoryListItem : BaseViewModel
    {
        private bool isHighlighted;
        private bool isChecked;

        /// <summary>
        /// The id of the record the row shows.
        /// </summary>
        public int InternalId { get; set; }

        public string SerialNumber { get; set; }

        public string ServiceMark { get; set; }

        /// <summary>
        /// The record's date and time in the device's formats.
        /// </summary>
        public string TimestampText { get; set; }

        public bool IsHighlighted
        {
            get => isHighlighted;
            set => SetProperty(ref isHighlighted, value);
        }

        public bool IsChecked
        {
            get => isChecked;
            set => SetProperty(ref isChecked, value);
        }

        public static HistoryListItem Parse(ScanRecord record)
        {
            var platformApi = DependencyService.Get<IPlatformAPI>();
            return new HistoryListItem
            {
                InternalId = record.Id,
                SerialNumber = record.SerialNumber,
                ServiceMark = record.ServiceMark,
                TimestampText = $"{platformApi.ConvertToDeviceShortDateFormat(record.Timestamp)} {platformApi.ConvertToDeviceTimeFormat(record.Timestamp)}"
            };
        }
    }
}
