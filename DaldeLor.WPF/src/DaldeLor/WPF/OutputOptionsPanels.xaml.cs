/*
 * Code-behind for six output-option panels of one shape: the constructor loads the XAML, and
 * SaveSettings lets the caller treat them like panels that do store options, such as the Winamp
 * AAC one.
 */
using System.Windows.Controls;

namespace DaldeLor.WPF
{
    // These six encoders have no options of their own, so their panels hold none and their
    // SaveSettings store nothing.
    public sealed partial class OutputOptionsFLAC : UserControl
    {
        public OutputOptionsFLAC()
        {
            // InitializeComponent builds the controls declared in the matching XAML and must run
            // before any of them is used.
            InitializeComponent();
        }

        /// <summary>
        /// Writes nothing, so calling it never touches AppSettings and needs no save.
        /// </summary>
        public void SaveSettings()
        {
        }
    }

    public sealed partial class OutputOptionsLAME : UserControl
    {
        public OutputOptionsLAME()
        {
            InitializeComponent();
        }

        public void SaveSettings()
        {
        }
    }

    public sealed partial class OutputOptionsMPC : UserControl
    {
        public OutputOptionsMPC()
        {
            InitializeComponent();
        }

        public void SaveSettings()
        {
        }
    }

    public sealed partial class OutputOptionsOGG : UserControl
    {
        public OutputOptionsOGG()
        {
            InitializeComponent();
        }

        public void SaveSettings()
        {
        }
    }

    public sealed partial class OutputOptionsWAV : UserControl
    {
        public OutputOptionsWAV()
        {
            InitializeComponent();
        }

        public void SaveSettings()
        {
        }
    }

    public sealed partial class OutputOptionsWavPack : UserControl
    {
        public OutputOptionsWavPack()
        {
            InitializeComponent();
        }

        public void SaveSettings()
        {
        }
    }
}
