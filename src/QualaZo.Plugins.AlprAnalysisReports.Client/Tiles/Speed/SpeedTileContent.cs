/*
 * Holds one time-and-speed tile's data. It stores two reads of a single plate, each with its unit,
 * read id, timestamp, context image and plate image. It also stores the source entity, a read-info
 * text, and average speed and total time strings already formatted for display. Every setter
 * stores the value and raises PropertyChanged named after the calling property, so a bound view
 * refreshes one property at a time. SpeedTileContentBuilder fills it from report row fields. The
 * base TilePluginContent receives the tile plugin id given to the constructor.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Genetec.Sdk.Workspace.Pages.Contents;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed
{
    /// <summary>
    /// Tile content for speed report
    /// </summary>
    public sealed class SpeedTileContent : TilePluginContent, INotifyPropertyChanged
    {
        /// <summary>
        /// Fields come in pairs suffixed 1 and 2, one per read. A given suffix ties together the
        /// unit, id, timestamp and images of the same read.
        /// </summary>
        private Guid _alprUnit1;
        private Guid _alprUnit2;
        private Guid _read1Id;
        private Guid _read2Id;
        private string _licensePlate;
        private Guid _sourceId;

        /// <summary>
        /// Nullable because the builder stores null whenever the row's timestamp field is not a
        /// DateTime.
        /// </summary>
        private DateTime? _timestamp1;
        private DateTime? _timestamp2;

        /// <summary>
        /// The builder never sets this field, so it stays null unless other code assigns it.
        /// </summary>
        private string _readInfo;

        /// <summary>
        /// Setters keep the array reference they are given rather than a copy.
        /// </summary>
        private byte[] _contextImage1;
        private byte[] _contextImage2;
        private byte[] _lprImage1;
        private byte[] _lprImage2;

        /// <summary>
        /// TotalTime arrives as an hh:mm:ss string, or empty when the row had no TimeSpan.
        /// AverageSpeed is whatever string the row carried.
        /// </summary>
        private string _averageSpeed;
        private string _totalTime;

        ///<inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The first read's LPR Unit Guid.
        /// </summary>
        public Guid AlprUnit1
        {
            get => _alprUnit1;

            set
            {
                // There is no equality check, so assigning the same value again still raises
                // PropertyChanged.
                _alprUnit1 = value;
                // With no argument, CallerMemberName supplies "AlprUnit1" as the property name in
                // the event.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The second read's LPR unit Guid.
        /// </summary>
        public Guid AlprUnit2
        {
            get => _alprUnit2;

            set
            {
                _alprUnit2 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The first read's identifier.
        /// </summary>
        public Guid Read1Id
        {
            get => _read1Id;

            set
            {
                _read1Id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The second read's identifier.
        /// </summary>
        public Guid Read2Id
        {
            get => _read2Id;

            set
            {
                _read2Id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The license plate that is subject to the analysis.
        /// </summary>
        public string LicensePlate
        {
            get => _licensePlate;

            set
            {
                _licensePlate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The entity identifier that is subject of the report.
        /// </summary>
        public Guid SourceId
        {
            get => _sourceId;

            set
            {
                _sourceId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read 1 Timestamp.
        /// </summary>
        public DateTime? Timestamp1
        {
            get => _timestamp1;

            set
            {
                _timestamp1 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read 2 Timestamp.
        /// </summary>
        public DateTime? Timestamp2
        {
            get => _timestamp2;

            set
            {
                _timestamp2 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The read information.
        /// </summary>
        public string ReadInfo
        {
            get => _readInfo;
            set
            {
                _readInfo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The context image of the first read.
        /// </summary>
        public byte[] ContextImage1
        {
            get => _contextImage1;
            set
            {
                _contextImage1 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The context image of the second read.
        /// </summary>
        public byte[] ContextImage2
        {
            get => _contextImage2;
            set
            {
                _contextImage2 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The LPR image.
        /// </summary>
        public byte[] LprImage1
        {
            get => _lprImage1;
            set
            {
                // Holds the plate image of the first read, filled from the row's PlateImage1
                // field.
                _lprImage1 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The LPR image.
        /// </summary>
        public byte[] LprImage2
        {
            get => _lprImage2;
            set
            {
                // Holds the plate image of the second read, filled from the row's PlateImage2
                // field.
                _lprImage2 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The average speed.
        /// </summary>
        public string AverageSpeed
        {
            get => _averageSpeed;

            set
            {
                _averageSpeed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The total time.
        /// </summary>
        public string TotalTime
        {
            get => _totalTime;

            set
            {
                _totalTime = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTileContent"/> class.
        /// </summary>
        /// <param name="tilePlugin">Plugin unique identifier.</param>
        public SpeedTileContent(Guid tilePlugin)
        : base(tilePlugin)
        {
        }

        /// <summary>
        /// The null-conditional invoke does nothing when no handler is attached. The event is
        /// raised on the thread that ran the setter.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
