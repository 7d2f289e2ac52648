/*
 * Holds one cohort tile's data. The read id, unit and timestamp identify the read so it can be
 * fetched again. The content also stores the matched plate, the source entity, a read-info text,
 * and the context and plate images. Each setter stores the value and raises PropertyChanged named
 * by CallerMemberName, so the bound view updates when CohortTileViewModel overwrites the images
 * and read info. CohortTileContentBuilder sets every property except ReadInfo.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Genetec.Sdk.Workspace.Pages.Contents;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort
{
    /// <summary>
    /// Tile content for cohort report
    /// </summary>
    public sealed class CohortTileContent : TilePluginContent, INotifyPropertyChanged
    {
        /// <summary>
        /// ReadId, AlprUnit and Timestamp together form the arguments of the full-resolution read
        /// lookup.
        /// </summary>
        private Guid _readId;
        private Guid _alprUnit;
        private string _licensePlate;
        private Guid _sourceId;
        /// <summary>
        /// When this is null, CohortTileViewModel skips the lookup and keeps the row's original
        /// images.
        /// </summary>
        private DateTime? _timestamp;

        /// <summary>
        /// Null until CohortTileViewModel builds it from the plate and plate state.
        /// </summary>
        private string _readInfo;

        /// <summary>
        /// These start as the images from the report row and are replaced by the fetched images
        /// when the lookup succeeds.
        /// </summary>
        private byte[] _contextImage;
        private byte[] _lprImage;

        ///<inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The read identifier.
        /// </summary>
        public Guid ReadId
        {
            get => _readId;

            set
            {
                _readId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The LPR Unit Guid.
        /// </summary>
        public Guid AlprUnit
        {
            get => _alprUnit;

            set
            {
                _alprUnit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The license plate that got matched as a cohort.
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
        /// Time stamp of the read.
        /// </summary>
        public DateTime? Timestamp
        {
            get => _timestamp;

            set
            {
                _timestamp = value;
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
        /// The context image.
        /// </summary>
        public byte[] ContextImage
        {
            get => _contextImage;
            set
            {
                _contextImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The LPR image.
        /// </summary>
        public byte[] LprImage
        {
            get => _lprImage;
            set
            {
                _lprImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortTileContent"/> class.
        /// </summary>
        /// <param name="tilePlugin">Plugin unique identifier.</param>
        public CohortTileContent(Guid tilePlugin)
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
