using ZenreRel;

namespace USBSpect
{
    public enum MeasurementUnit
    {
        /// <summary>
        /// Explicit values keep the numbers stable if they are stored or compared as integers.
        /// </summary>
        SI = 0,
        USStandard = 1
    }

    public enum XAxisModeType
    {
        Channels,
        Energy,
        Channel = Channels, Count = Channels
    }

    /// <summary>
    /// Defines the various product features
    /// </summary>
    public enum ProductFeatures
    {
        Analysis,
        MultiSpect,
        MultiSpectPremium,
        MultiSpectEDF
    };

    /// <summary>
    /// Defines the various product variants
    /// </summary>
    public enum ProductVariants
    {
        /// <summary>
        /// The MultiSpect
        /// </summary>
        MultiSpect,
        /// <summary>
        /// The MultiSpect Analysis
        /// </summary>
        MultiSpectAnalysis,
        /// <summary>
        /// The MultiSpect Premium
        /// </summary>
        MultiSpectPremium,
        /// <summary>
        /// The  MultispectEDF
        /// </summary>
        MultispectEDF,
        /// <summary>
        /// The KSpect
        /// </summary>
        KSpect
    };

    /// <summary>
    /// The sender is the thumbnail that raised the event, so one handler can serve many thumbnails.
    /// </summary>
    public delegate void ThumbnailEventHandler(IThumbnail sender);

    public interface IMeasurementGraph
    {
        /// <summary>
        /// A unique number identifying this graph from all others
        /// </summary>
        int UniqueID { get; }

        /// <summary>
        /// The name of this graph
        /// </summary>
        string Name { get; set; }

        Detector Detector { get; set; }

        /// <summary>
        /// The selected state. USe to highlight the graph control 
        /// </summary>
        bool Visible { get; set; }

        bool Saved { get; }
        double EventDeadTime { get; set; }
        double RealTime { get; }
        double LiveTime { get; }
    }

    public interface IThumbnail
    {
        /// <summary>
        /// Raised with the thumbnail itself as sender, following ThumbnailEventHandler.
        /// </summary>
        event ThumbnailEventHandler Selected;

        event ThumbnailEventHandler CloseClicked;

        event ThumbnailEventHandler Clone;

        event ThumbnailEventHandler Save;
        event ThumbnailEventHandler EnableToggle;
        event ThumbnailEventHandler VisibleToggle;

        bool Highlighted { get; set; }

        /// <summary>
        /// Each thumbnail exposes the graph it represents; handlers reach the measurement through
        /// this.
        /// </summary>
        IMeasurementGraph MeasurementGraph { get; }

        bool IsTargetVisibleEnabled { get; set; }
        bool DetectorEnableEnabled { get; set; }
        bool IsSaveEnabled { get; set; }

        void InvalidateDisplay();
        Detector Detector { get; }
    }

    public enum LogType
    {
        Info,
        Warning,
        Error
    }
}
