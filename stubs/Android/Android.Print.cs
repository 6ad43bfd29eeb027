// Stands in for the Android host: Android.Print and Android.PrintServices of Mono.Android (the
// system print framework side of a print service: printers, their capabilities, print jobs and the
// discovery session), and the print spooler through which the host calls a print service. A print
// job's state change is shown on the device stand-in's screen.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Host.Stubs;
using Android.OS;

namespace Android.Print
{
    [Flags]
    public enum DuplexMode
    {
        None = 1,
        LongEdge = 2,
        ShortEdge = 4,
    }

    [Flags]
    public enum PrintColorMode
    {
        Monochrome = 1,
        Color = 2,
    }

    public enum PrinterStatus
    {
        Idle = 1,
        Busy = 2,
        Unavailable = 3,
    }

    public enum PrintJobState
    {
        Created = 1,
        Queued = 2,
        Started = 3,
        Blocked = 4,
        Completed = 5,
        Failed = 6,
        Canceled = 7,
    }

    /// <summary>
    /// A printer's id: the print service that made it and the service's own local id. Two ids are
    /// equal when both parts are.
    /// </summary>
    public sealed class PrinterId : Java.Lang.Object
    {
        internal PrinterId(string serviceName, string localId)
        {
            ServiceName = serviceName;
            LocalId = localId;
        }

        internal string ServiceName { get; }

        public string LocalId { get; }

        public override bool Equals(object obj)
        {
            return obj is PrinterId other && other.ServiceName == ServiceName && other.LocalId == LocalId;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(ServiceName, LocalId);
        }

        public override string ToString()
        {
            // This stub returns only the local id, while Android's PrinterId.toString includes
            // both the service name and the local id.
            return LocalId;
        }
    }

    public sealed class PrintJobId : Java.Lang.Object
    {
        private readonly string _value = Guid.NewGuid().ToString("N");

        public override bool Equals(object obj)
        {
            return obj is PrintJobId other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value;
        }
    }

    /// <summary>
    /// What the user chose in the print dialog for one job.
    /// </summary>
    public sealed class PrintJobInfo : Java.Lang.Object
    {
        /// <summary>
        /// The host side (the print spooler stand-in) makes a job's info this way; the job starts queued.
        /// </summary>
        public PrintJobInfo(string label, PrinterId printerId, PrintAttributes attributes, int copies)
        {
            Label = label;
            PrinterId = printerId;
            Attributes = attributes;
            Copies = copies;
        }

        public PrintJobId Id { get; } = new PrintJobId();
        public string Label { get; }
        public PrinterId PrinterId { get; }
        public PrintAttributes Attributes { get; }
        public int Copies { get; }
        public PrintJobState State { get; internal set; } = PrintJobState.Queued;
    }

    public sealed class PrintAttributes : Java.Lang.Object
    {
        private MediaSize _mediaSize;

        private PrintAttributes()
        {
        }

        public PrintColorMode ColorMode { get; private set; }
        public DuplexMode DuplexMode { get; private set; }
        public Margins MinMargins { get; private set; }

        public MediaSize GetMediaSize()
        {
            return _mediaSize;
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly PrintAttributes _attributes = new PrintAttributes();

            public Builder SetMediaSize(MediaSize mediaSize)
            {
                _attributes._mediaSize = mediaSize;
                return this;
            }

            public Builder SetColorMode(PrintColorMode colorMode)
            {
                _attributes.ColorMode = colorMode;
                return this;
            }

            public Builder SetDuplexMode(DuplexMode duplexMode)
            {
                _attributes.DuplexMode = duplexMode;
                return this;
            }

            public Builder SetMinMargins(Margins margins)
            {
                _attributes.MinMargins = margins;
                return this;
            }

            public PrintAttributes Build()
            {
                return _attributes;
            }
        }

        /// <summary>
        /// A paper size in mils (thousandths of an inch) with its id and label.
        /// </summary>
        public sealed class MediaSize : Java.Lang.Object
        {
            private readonly string _label;

            /// <summary>
            /// This stub accepts any id, label and size as given, while Android's MediaSize throws
            /// IllegalArgumentException on an empty id or label, or on a width or height that is
            /// not positive.
            /// </summary>
            public MediaSize(string id, string label, int widthMils, int heightMils)
            {
                Id = id;
                _label = label;
                WidthMils = widthMils;
                HeightMils = heightMils;
            }

            public string Id { get; }
            public int WidthMils { get; }
            public int HeightMils { get; }

            /// <summary>
            /// The package manager is ignored here, and the fixed label passed to the constructor
            /// is returned; Android loads the labels of its predefined sizes from resources, so
            /// they follow the device's language.
            /// </summary>
            public string GetLabel(PackageManager packageManager)
            {
                return _label;
            }

            public static MediaSize IsoA0 { get; } = new MediaSize("ISO_A0", "ISO A0", 33110, 46810);
            public static MediaSize IsoA1 { get; } = new MediaSize("ISO_A1", "ISO A1", 23390, 33110);
            public static MediaSize IsoA2 { get; } = new MediaSize("ISO_A2", "ISO A2", 16540, 23390);
            public static MediaSize IsoA3 { get; } = new MediaSize("ISO_A3", "ISO A3", 11690, 16540);
            public static MediaSize IsoA4 { get; } = new MediaSize("ISO_A4", "ISO A4", 8270, 11690);
            public static MediaSize IsoA5 { get; } = new MediaSize("ISO_A5", "ISO A5", 5830, 8270);
            public static MediaSize IsoA6 { get; } = new MediaSize("ISO_A6", "ISO A6", 4130, 5830);
            public static MediaSize IsoA7 { get; } = new MediaSize("ISO_A7", "ISO A7", 2910, 4130);
            public static MediaSize IsoA8 { get; } = new MediaSize("ISO_A8", "ISO A8", 2050, 2910);
            public static MediaSize IsoA9 { get; } = new MediaSize("ISO_A9", "ISO A9", 1460, 2050);
            public static MediaSize IsoA10 { get; } = new MediaSize("ISO_A10", "ISO A10", 1020, 1460);
            public static MediaSize IsoB0 { get; } = new MediaSize("ISO_B0", "ISO B0", 39370, 55670);
            public static MediaSize IsoB1 { get; } = new MediaSize("ISO_B1", "ISO B1", 27830, 39370);
            public static MediaSize IsoB2 { get; } = new MediaSize("ISO_B2", "ISO B2", 19690, 27830);
            public static MediaSize IsoB3 { get; } = new MediaSize("ISO_B3", "ISO B3", 13900, 19690);
            public static MediaSize IsoB4 { get; } = new MediaSize("ISO_B4", "ISO B4", 9840, 13900);
            public static MediaSize IsoB5 { get; } = new MediaSize("ISO_B5", "ISO B5", 6930, 9840);
            public static MediaSize IsoB6 { get; } = new MediaSize("ISO_B6", "ISO B6", 4920, 6930);
            public static MediaSize IsoB7 { get; } = new MediaSize("ISO_B7", "ISO B7", 3460, 4920);
            public static MediaSize IsoB8 { get; } = new MediaSize("ISO_B8", "ISO B8", 2440, 3460);
            public static MediaSize IsoB9 { get; } = new MediaSize("ISO_B9", "ISO B9", 1730, 2440);
            public static MediaSize IsoB10 { get; } = new MediaSize("ISO_B10", "ISO B10", 1220, 1730);
            public static MediaSize IsoC0 { get; } = new MediaSize("ISO_C0", "ISO C0", 36100, 51060);
            public static MediaSize IsoC1 { get; } = new MediaSize("ISO_C1", "ISO C1", 25510, 36100);
            public static MediaSize IsoC2 { get; } = new MediaSize("ISO_C2", "ISO C2", 18030, 25510);
            public static MediaSize IsoC3 { get; } = new MediaSize("ISO_C3", "ISO C3", 12760, 18030);
            public static MediaSize IsoC4 { get; } = new MediaSize("ISO_C4", "ISO C4", 9020, 12760);
            public static MediaSize IsoC5 { get; } = new MediaSize("ISO_C5", "ISO C5", 6380, 9020);
            public static MediaSize IsoC6 { get; } = new MediaSize("ISO_C6", "ISO C6", 4490, 6380);
            public static MediaSize IsoC7 { get; } = new MediaSize("ISO_C7", "ISO C7", 3190, 4490);
            public static MediaSize IsoC8 { get; } = new MediaSize("ISO_C8", "ISO C8", 2240, 3190);
            public static MediaSize IsoC9 { get; } = new MediaSize("ISO_C9", "ISO C9", 1570, 2240);
            public static MediaSize IsoC10 { get; } = new MediaSize("ISO_C10", "ISO C10", 1100, 1570);
            public static MediaSize NaLetter { get; } = new MediaSize("NA_LETTER", "Letter", 8500, 11000);
            public static MediaSize NaGovtLetter { get; } = new MediaSize("NA_GOVT_LETTER", "Government Letter", 8000, 10500);
            public static MediaSize NaLegal { get; } = new MediaSize("NA_LEGAL", "Legal", 8500, 14000);
            public static MediaSize NaJuniorLegal { get; } = new MediaSize("NA_JUNIOR_LEGAL", "Junior Legal", 8000, 5000);
            public static MediaSize NaLedger { get; } = new MediaSize("NA_LEDGER", "Ledger", 17000, 11000);
            public static MediaSize NaTabloid { get; } = new MediaSize("NA_TABLOID", "Tabloid", 11000, 17000);
            public static MediaSize NaIndex3x5 { get; } = new MediaSize("NA_INDEX_3X5", "Index Card 3x5", 3000, 5000);
            public static MediaSize NaIndex4x6 { get; } = new MediaSize("NA_INDEX_4X6", "Index Card 4x6", 4000, 6000);
            public static MediaSize NaIndex5x8 { get; } = new MediaSize("NA_INDEX_5X8", "Index Card 5x8", 5000, 8000);
            public static MediaSize NaMonarch { get; } = new MediaSize("NA_MONARCH", "Monarch", 7250, 10500);
            public static MediaSize NaQuarto { get; } = new MediaSize("NA_QUARTO", "Quarto", 8000, 10000);
            public static MediaSize NaFoolscap { get; } = new MediaSize("NA_FOOLSCAP", "Foolscap", 8000, 13000);
            public static MediaSize Roc8k { get; } = new MediaSize("ROC_8K", "ROC 8K", 10629, 15354);
            public static MediaSize Roc16k { get; } = new MediaSize("ROC_16K", "ROC 16K", 7677, 10629);
            public static MediaSize Prc1 { get; } = new MediaSize("PRC_1", "PRC 1", 4015, 6496);
            public static MediaSize Prc2 { get; } = new MediaSize("PRC_2", "PRC 2", 4015, 6929);
            public static MediaSize Prc3 { get; } = new MediaSize("PRC_3", "PRC 3", 4921, 6929);
            public static MediaSize Prc4 { get; } = new MediaSize("PRC_4", "PRC 4", 4330, 8189);
            public static MediaSize Prc5 { get; } = new MediaSize("PRC_5", "PRC 5", 4330, 8661);
            public static MediaSize Prc6 { get; } = new MediaSize("PRC_6", "PRC 6", 4724, 12599);
            public static MediaSize Prc7 { get; } = new MediaSize("PRC_7", "PRC 7", 6299, 9055);
            public static MediaSize Prc8 { get; } = new MediaSize("PRC_8", "PRC 8", 4724, 12165);
            public static MediaSize Prc9 { get; } = new MediaSize("PRC_9", "PRC 9", 9016, 12756);
            public static MediaSize Prc10 { get; } = new MediaSize("PRC_10", "PRC 10", 12756, 18032);
            public static MediaSize Prc16k { get; } = new MediaSize("PRC_16K", "PRC 16K", 5749, 8465);
            public static MediaSize OmPaKai { get; } = new MediaSize("OM_PA_KAI", "Pa Kai", 10512, 15315);
            public static MediaSize OmDaiPaKai { get; } = new MediaSize("OM_DAI_PA_KAI", "Dai Pa Kai", 10827, 15551);
            public static MediaSize OmJuuroKuKai { get; } = new MediaSize("OM_JUURO_KU_KAI", "Juuro Ku Kai", 7796, 10827);
            public static MediaSize JisB10 { get; } = new MediaSize("JIS_B10", "JIS B10", 1259, 1772);
            public static MediaSize JisB9 { get; } = new MediaSize("JIS_B9", "JIS B9", 1772, 2520);
            public static MediaSize JisB8 { get; } = new MediaSize("JIS_B8", "JIS B8", 2520, 3583);
            public static MediaSize JisB7 { get; } = new MediaSize("JIS_B7", "JIS B7", 3583, 5049);
            public static MediaSize JisB6 { get; } = new MediaSize("JIS_B6", "JIS B6", 5049, 7165);
            public static MediaSize JisB5 { get; } = new MediaSize("JIS_B5", "JIS B5", 7165, 10118);
            public static MediaSize JisB4 { get; } = new MediaSize("JIS_B4", "JIS B4", 10118, 14331);
            public static MediaSize JisB3 { get; } = new MediaSize("JIS_B3", "JIS B3", 14331, 20276);
            public static MediaSize JisB2 { get; } = new MediaSize("JIS_B2", "JIS B2", 20276, 28661);
            public static MediaSize JisB1 { get; } = new MediaSize("JIS_B1", "JIS B1", 28661, 40551);
            public static MediaSize JisB0 { get; } = new MediaSize("JIS_B0", "JIS B0", 40551, 57323);
            public static MediaSize JisExec { get; } = new MediaSize("JIS_EXEC", "JIS Exec", 8504, 12992);
            public static MediaSize JpnChou4 { get; } = new MediaSize("JPN_CHOU4", "Chou4", 3543, 8071);
            public static MediaSize JpnChou3 { get; } = new MediaSize("JPN_CHOU3", "Chou3", 4724, 9252);
            public static MediaSize JpnChou2 { get; } = new MediaSize("JPN_CHOU2", "Chou2", 4374, 5748);
            public static MediaSize JpnHagaki { get; } = new MediaSize("JPN_HAGAKI", "Hagaki", 3937, 5827);
            public static MediaSize JpnOufuku { get; } = new MediaSize("JPN_OUFUKU", "Oufuku", 5827, 7874);
            public static MediaSize JpnKahu { get; } = new MediaSize("JPN_KAHU", "Kahu", 9449, 12681);
            public static MediaSize JpnKaku2 { get; } = new MediaSize("JPN_KAKU2", "Kaku2", 9449, 13071);
            public static MediaSize JpnYou4 { get; } = new MediaSize("JPN_YOU4", "You4", 4134, 9252);
            public static MediaSize UnknownPortrait { get; } = new MediaSize("UNKNOWN_PORTRAIT", "Unknown portrait", 1, int.MaxValue);
            public static MediaSize UnknownLandscape { get; } = new MediaSize("UNKNOWN_LANDSCAPE", "Unknown landscape", int.MaxValue, 1);
        }

        public sealed class Resolution : Java.Lang.Object
        {
            /// <summary>
            /// This stub does no checks, while Android's Resolution throws IllegalArgumentException
            /// on an empty id or label, or on a dpi that is not positive.
            /// </summary>
            public Resolution(string id, string label, int horizontalDpi, int verticalDpi)
            {
                Id = id;
                Label = label;
                HorizontalDpi = horizontalDpi;
                VerticalDpi = verticalDpi;
            }

            public string Id { get; }
            public string Label { get; }
            public int HorizontalDpi { get; }
            public int VerticalDpi { get; }
        }

        public sealed class Margins : Java.Lang.Object
        {
            public Margins(int leftMils, int topMils, int rightMils, int bottomMils)
            {
                LeftMils = leftMils;
                TopMils = topMils;
                RightMils = rightMils;
                BottomMils = bottomMils;
            }

            public int LeftMils { get; }
            public int TopMils { get; }
            public int RightMils { get; }
            public int BottomMils { get; }
        }
    }

    /// <summary>
    /// What a printer supports: media sizes, resolutions, colour and duplex modes (bit flags), minimum
    /// margins, and the defaults among them.
    /// </summary>
    public sealed class PrinterCapabilitiesInfo : Java.Lang.Object
    {
        private readonly List<PrintAttributes.MediaSize> _mediaSizes = new List<PrintAttributes.MediaSize>();
        private readonly List<PrintAttributes.Resolution> _resolutions = new List<PrintAttributes.Resolution>();

        private PrinterCapabilitiesInfo()
        {
        }

        public IList<PrintAttributes.MediaSize> MediaSizes => _mediaSizes.AsReadOnly();
        public IList<PrintAttributes.Resolution> Resolutions => _resolutions.AsReadOnly();
        public int ColorModes { get; private set; }
        public DuplexMode DuplexModes { get; private set; }
        public PrintAttributes.Margins MinMargins { get; private set; }
        public PrintAttributes.MediaSize DefaultMediaSize { get; private set; }
        public PrintAttributes.Resolution DefaultResolution { get; private set; }
        public int DefaultColorMode { get; private set; }
        public DuplexMode DefaultDuplexMode { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly PrinterCapabilitiesInfo _info = new PrinterCapabilitiesInfo();

            /// <summary>
            /// The printer id is ignored in this stub; Android's builder throws
            /// IllegalArgumentException when it is null.
            /// </summary>
            public Builder(PrinterId printerId)
            {
            }

            public Builder AddMediaSize(PrintAttributes.MediaSize mediaSize, bool isDefault)
            {
                _info._mediaSizes.Add(mediaSize);
                // Here a second default media size, or a second default resolution below, just
                // replaces the first; Android's builder throws IllegalArgumentException when a
                // default was already given.
                if (isDefault)
                {
                    _info.DefaultMediaSize = mediaSize;
                }

                return this;
            }

            public Builder AddResolution(PrintAttributes.Resolution resolution, bool isDefault)
            {
                _info._resolutions.Add(resolution);
                if (isDefault)
                {
                    _info.DefaultResolution = resolution;
                }

                return this;
            }

            /// <summary>
            /// This stub stores both values unchecked, while Android throws
            /// IllegalArgumentException when the mask holds bits other than the known colour modes
            /// or the default is not a valid mode.
            /// </summary>
            public Builder SetColorModes(int colorModes, int defaultColorMode)
            {
                _info.ColorModes = colorModes;
                _info.DefaultColorMode = defaultColorMode;
                return this;
            }

            /// <summary>
            /// As with colour modes, this stub stores the mask and default unchecked, where Android
            /// rejects unknown duplex bits or an invalid default.
            /// </summary>
            public Builder SetDuplexModes(DuplexMode duplexModes, DuplexMode defaultDuplexMode)
            {
                _info.DuplexModes = duplexModes;
                _info.DefaultDuplexMode = defaultDuplexMode;
                return this;
            }

            public Builder SetMinMargins(PrintAttributes.Margins margins)
            {
                _info.MinMargins = margins;
                return this;
            }

            /// <summary>
            /// This stub returns whatever was set, even nothing; Android's build throws
            /// IllegalStateException when no media size, resolution or colour mode, or no default
            /// among them, was given.
            /// </summary>
            public PrinterCapabilitiesInfo Build()
            {
                return _info;
            }
        }
    }

    /// <summary>
    /// A printer as the print dialog lists it.
    /// </summary>
    public sealed class PrinterInfo : Java.Lang.Object
    {
        private PrinterInfo()
        {
        }

        public PrinterId Id { get; private set; }
        public string Name { get; private set; }
        public PrinterStatus Status { get; private set; }
        public PrinterCapabilitiesInfo Capabilities { get; private set; }
        public int IconResourceId { get; private set; }
        public bool HasCustomPrinterIcon { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly PrinterInfo _info = new PrinterInfo();

            /// <summary>
            /// This stub keeps the values as passed, while Android's builder rejects a null id, an
            /// empty name or an unknown status.
            /// </summary>
            public Builder(PrinterId printerId, string name, PrinterStatus status)
            {
                _info.Id = printerId;
                _info.Name = name;
                _info.Status = status;
            }

            /// <summary>
            /// Starts from a copy of an existing printer.
            /// </summary>
            public Builder(PrinterInfo other)
            {
                _info.Id = other.Id;
                _info.Name = other.Name;
                _info.Status = other.Status;
                _info.Capabilities = other.Capabilities;
                _info.IconResourceId = other.IconResourceId;
                _info.HasCustomPrinterIcon = other.HasCustomPrinterIcon;
            }

            public Builder SetIconResourceId(int iconResourceId)
            {
                _info.IconResourceId = iconResourceId;
                return this;
            }

            public Builder SetHasCustomPrinterIcon(bool hasCustomPrinterIcon)
            {
                _info.HasCustomPrinterIcon = hasCustomPrinterIcon;
                return this;
            }

            public Builder SetCapabilities(PrinterCapabilitiesInfo capabilities)
            {
                _info.Capabilities = capabilities;
                return this;
            }

            public PrinterInfo Build()
            {
                return _info;
            }
        }
    }
}

namespace Android.PrintServices
{
    using Android.Print;

    public sealed class PrintDocumentInfo : Java.Lang.Object
    {
        public PrintDocumentInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public sealed class PrintDocument : Java.Lang.Object
    {
        /// <summary>
        /// The host side (the print spooler stand-in) hands a document to a job this way.
        /// </summary>
        public PrintDocument(PrintDocumentInfo info, ParcelFileDescriptor data)
        {
            Info = info;
            Data = data;
        }

        public PrintDocumentInfo Info { get; }
        public ParcelFileDescriptor Data { get; }
    }

    /// <summary>
    /// A job handed to a print service. The service moves it on: queued or blocked to started,
    /// started to completed, and any state not yet final to cancelled or failed. A move that is not
    /// allowed returns false and changes nothing. Jobs are equal when their ids are.
    /// </summary>
    public sealed class PrintJob : Java.Lang.Object
    {
        /// <summary>
        /// The host side (the print spooler stand-in) makes a job this way.
        /// </summary>
        public PrintJob(PrintJobInfo info, PrintDocument document)
        {
            Info = info;
            Document = document;
        }

        public PrintJobInfo Info { get; }
        public PrintDocument Document { get; }
        public PrintJobId Id => Info.Id;

        public bool IsQueued => Info.State == PrintJobState.Queued;
        public bool IsStarted => Info.State == PrintJobState.Started;
        public bool IsBlocked => Info.State == PrintJobState.Blocked;
        public bool IsCompleted => Info.State == PrintJobState.Completed;
        public bool IsFailed => Info.State == PrintJobState.Failed;
        public bool IsCancelled => Info.State == PrintJobState.Canceled;

        /// <summary>
        /// Android's start, complete, cancel and fail throw unless they are called on the main
        /// thread; this stub allows any thread and locks the job's info instead.
        /// </summary>
        public bool Start()
        {
            return MoveTo(PrintJobState.Started, IsQueued || IsBlocked, null);
        }

        public bool Complete()
        {
            return MoveTo(PrintJobState.Completed, IsStarted, null);
        }

        public bool Cancel()
        {
            return MoveTo(PrintJobState.Canceled, !IsInFinalState(), null);
        }

        public bool Fail(string error)
        {
            return MoveTo(PrintJobState.Failed, !IsInFinalState(), error);
        }

        public override bool Equals(object obj)
        {
            return obj is PrintJob other && Equals(other.Id, Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        private bool IsInFinalState()
        {
            return IsCompleted || IsCancelled || IsFailed;
        }

        private bool MoveTo(PrintJobState state, bool allowed, string reason)
        {
            lock (Info)
            {
                if (!allowed)
                {
                    return false;
                }

                Info.State = state;
            }

            var text = $"{Info.Label}: {state.ToString().ToLowerInvariant()}";
            // This stub shows the new state on the device screen, where Android sends it to the
            // print spooler.
            DeviceScreen.Show("print", reason == null ? text : $"{text} ({reason})", this);
            return true;
        }
    }

    public abstract class PrintService : Service
    {
        protected abstract PrinterDiscoverySession OnCreatePrinterDiscoverySession();

        protected abstract void OnPrintJobQueued(PrintJob printJob);

        protected abstract void OnRequestCancelPrintJob(PrintJob printJob);

        /// <summary>
        /// Makes the id of one of this service's printers from the service's own local id.
        /// </summary>
        public PrinterId GeneratePrinterId(string localId)
        {
            // Android builds the id from the service's component name, which is its package name
            // plus class name; this stub uses only the class's full name, so services with the
            // same class name in two packages get equal ids.
            return new PrinterId(GetType().FullName, localId);
        }

        internal PrinterDiscoverySession PerformCreatePrinterDiscoverySession() => OnCreatePrinterDiscoverySession();

        internal void PerformPrintJobQueued(PrintJob printJob) => OnPrintJobQueued(printJob);

        internal void PerformRequestCancelPrintJob(PrintJob printJob) => OnRequestCancelPrintJob(printJob);
    }

    /// <summary>
    /// The print dialog's session with a print service: the service adds, updates and removes the
    /// printers the dialog lists. A printer added again under the same id replaces the earlier entry.
    /// </summary>
    public abstract class PrinterDiscoverySession : Java.Lang.Object
    {
        private readonly List<PrinterInfo> _printers = new List<PrinterInfo>();

        /// <summary>
        /// A copy of the printers listed now.
        /// </summary>
        public IList<PrinterInfo> Printers
        {
            get
            {
                lock (_printers)
                {
                    return new List<PrinterInfo>(_printers);
                }
            }
        }

        /// <summary>
        /// Android's session methods must run on the main thread and are ignored once the session
        /// is destroyed; this stub takes calls from any thread at any time, also after OnDestroy.
        /// </summary>
        public void AddPrinters(IList<PrinterInfo> printers)
        {
            lock (_printers)
            {
                foreach (var printer in printers)
                {
                    int index = _printers.FindIndex(x => x.Id.Equals(printer.Id));
                    if (index >= 0)
                    {
                        _printers[index] = printer;
                    }
                    else
                    {
                        _printers.Add(printer);
                    }
                }
            }
        }

        public void RemovePrinters(IList<PrinterId> printerIds)
        {
            lock (_printers)
            {
                _printers.RemoveAll(x => printerIds.Contains(x.Id));
            }
        }

        public abstract void OnDestroy();

        public abstract void OnStartPrinterDiscovery(IList<PrinterId> priorityList);

        public abstract void OnStartPrinterStateTracking(PrinterId printerId);

        public abstract void OnStopPrinterDiscovery();

        public abstract void OnStopPrinterStateTracking(PrinterId printerId);

        public abstract void OnValidatePrinters(IList<PrinterId> printerIds);
    }
}

namespace Android.Host.Stubs
{
    using Android.PrintServices;

    /// <summary>
    /// How the host (the launcher that plays Android's print spooler) calls a print service's
    /// callbacks. The discovery session's own callbacks are public.
    /// </summary>
    public static class PrintSpooler
    {
        public static PrinterDiscoverySession CreatePrinterDiscoverySession(PrintService service)
        {
            return service.PerformCreatePrinterDiscoverySession();
        }

        public static void QueuePrintJob(PrintService service, PrintJob printJob)
        {
            service.PerformPrintJobQueued(printJob);
        }

        public static void RequestCancelPrintJob(PrintService service, PrintJob printJob)
        {
            service.PerformRequestCancelPrintJob(printJob);
        }
    }
}
