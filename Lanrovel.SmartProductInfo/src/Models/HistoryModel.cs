/*
 * Defines the XML shape of the history file: a Records array of ScanRecord elements, each with a
 * serial number, a service mark and a timestamp.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Models
{
    [XmlInclude(typeof(ScanRecord))]
    public class HistoryModel
    {
        public HistoryModel()
        {
            Records = new List<ScanRecord>();
        }

        [XmlArray("Records")]
        [XmlArrayItem("ScanRecord")]
        public List<ScanRecord> Records { get; set; }

    }

    public class ScanRecord
    {
        /// <summary>
        /// Left out of the XML, so each deserialized record starts with Id 0 until HistoryManager
        /// numbers it.
        /// </summary>
        [XmlIgnore]
        internal int Id { get; set; }

        public string SerialNumber { get; set; }

        public string ServiceMark { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
