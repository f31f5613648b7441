/*
 * Backs a WPF panel for choosing WMA output settings, moving values between the stored
 * AppSettings.WMASettings and the panel's controls in both directions. On first load it checks the
 * standard, professional or lossless button and fills the channel and sample-rate boxes from the
 * stored settings. Checking a mode button runs its Checked handler, which checks the VBR or CBR
 * button; that button's handler sets the slider's range and position and rebuilds the description
 * text. The single QualitySlider holds a small index whose meaning depends on the mode: a VBR
 * quality step, a standard CBR bitrate step or a professional CBR bitrate step. SaveSettings turns
 * the checked buttons, slider index and box texts back into settings and saves them. The
 * Set*Slider methods and the switches in SaveSettings are inverse tables, so a change to one must
 * be made in the other.
 */
using App.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DaldeLor.Helper;

namespace DaldeLor.WPF
{
    public sealed partial class OutputOptionsWMA : UserControl
    {
        /// <summary>
        /// Set on the first Loaded run. WPF can raise Loaded again each time the control is put
        /// back into a visual tree. Without this flag, a later run would reset the controls to the
        /// stored settings and throw away choices that have not been saved yet.
        /// </summary>
        private bool initialized;

        public OutputOptionsWMA()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restores the panel from the stored settings, once. Only the mode button, channels and
        /// sample rate are set here; the slider and the VBR/CBR button follow from the mode
        /// button's Checked handler.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.initialized)
            {
                return;
            }
            this.initialized = true;
            AppSettings applicationSettings = Utility.GetApplicationSettings();
            // The mode is picked in priority order: professional if UsePro is set, otherwise
            // lossless if UseLossless is set, otherwise standard. ForceStandard and the two VBR
            // flags are not read here.
            if (applicationSettings.WMASettings.UsePro)
            {
                // Clearing the button before checking it makes the change to true happen even when
                // the button is already checked, because Checked is raised only on that change.
                // This is what runs the mode handler, which sets up VBR/CBR and the slider.
                this.RadioProfessional.IsChecked = false;
                this.RadioProfessional.IsChecked = true;
            }
            else
            {
                if (applicationSettings.WMASettings.UseLossless)
                {
                    this.RadioLossless.IsChecked = false;
                    this.RadioLossless.IsChecked = true;
                }
                else
                {
                    this.RadioStandard.IsChecked = false;
                    this.RadioStandard.IsChecked = true;
                }
            }
            // Only 1 and 2 have their own text. Any other count, including 0, shows string 24216,
            // which SaveSettings does not match and so stores as 0; for example, a stored 6
            // becomes 0 after a load and save.
            switch (applicationSettings.WMASettings.Channels)
            {
                case 1:
                    this.ChannelsBox.Text = StringLookup.GetString(24229);
                    break;
                case 2:
                    this.ChannelsBox.Text = StringLookup.GetString(24238);
                    break;
                default:
                    this.ChannelsBox.Text = StringLookup.GetString(24216);
                    break;
            }
            // A rate outside the ten listed, for example 24000, takes the default and shows the
            // same text as 0, so SaveSettings stores it as 0.
            switch (applicationSettings.WMASettings.SampleRate)
            {
                case 0:
                    this.SampleRateBox.Text = StringLookup.GetString(24216);
                    break;
                case 8000:
                    this.SampleRateBox.Text = StringLookup.GetString(24251);
                    break;
                case 11025:
                    this.SampleRateBox.Text = StringLookup.GetString(24262);
                    break;
                case 16000:
                    this.SampleRateBox.Text = StringLookup.GetString(24275);
                    break;
                case 22050:
                    this.SampleRateBox.Text = StringLookup.GetString(24288);
                    break;
                case 32000:
                    this.SampleRateBox.Text = StringLookup.GetString(24301);
                    break;
                case 44100:
                    this.SampleRateBox.Text = StringLookup.GetString(24314);
                    break;
                case 48000:
                    this.SampleRateBox.Text = StringLookup.GetString(24341);
                    break;
                case 96000:
                    this.SampleRateBox.Text = StringLookup.GetString(24366);
                    break;
                case 192000:
                    this.SampleRateBox.Text = StringLookup.GetString(24391);
                    break;
                default:
                    this.SampleRateBox.Text = StringLookup.GetString(24216);
                    break;
            }
        }

        /// <summary>
        /// Writes the panel's state into the settings object returned by
        /// Utility.GetApplicationSettings and persists it with SaveAppSettings. Nothing in this
        /// class calls it, so the host decides when the choices are kept.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings applicationSettings = Utility.GetApplicationSettings();
            // All five mode flags are cleared first so that only the flags of the mode now chosen
            // end up true. The quality and bitrate fields of the other modes keep their values,
            // and the mode handlers read them back when the user switches modes.
            applicationSettings.WMASettings.UseVBRStandard = false;
            applicationSettings.WMASettings.UseVBRPro = false;
            applicationSettings.WMASettings.UseLossless = false;
            applicationSettings.WMASettings.UsePro = false;
            applicationSettings.WMASettings.ForceStandard = false;
            // The cast truncates toward zero, so a fractional slider position such as 6.7 counts
            // as index 6. The index means something different in each mode and is decoded by that
            // mode's switch below.
            int value = (int)this.QualitySlider.Value;
            // Lossless is tested first because the lossless handler also checks VBR. In lossless
            // mode only UseLossless is set and the slider index is ignored. If no mode button is
            // checked, every flag stays false.
            if (this.RadioLossless.IsChecked == true)
            {
                applicationSettings.WMASettings.UseLossless = true;
            }
            else
            {
                if (this.RadioStandard.IsChecked == true)
                {
                    // Standard VBR sets both UseVBRStandard and ForceStandard. Indexes 0 to 5 map
                    // to 10, 25, 50, 75, 90 and 98, the inverse of SetVbrQualitySlider; for
                    // example, index 4 stores 90.
                    if (this.RadioVbr.IsChecked == true)
                    {
                        applicationSettings.WMASettings.UseVBRStandard = true;
                        applicationSettings.WMASettings.ForceStandard = true;
                        switch (value)
                        {
                            case 0:
                                applicationSettings.WMASettings.VBRQualityStandard = 10;
                                break;
                            case 1:
                                applicationSettings.WMASettings.VBRQualityStandard = 25;
                                break;
                            case 2:
                                applicationSettings.WMASettings.VBRQualityStandard = 50;
                                break;
                            case 3:
                                applicationSettings.WMASettings.VBRQualityStandard = 75;
                                break;
                            case 4:
                                applicationSettings.WMASettings.VBRQualityStandard = 90;
                                break;
                            case 5:
                                applicationSettings.WMASettings.VBRQualityStandard = 98;
                                break;
                            // An out-of-range index stores 75, which SetVbrQualitySlider shows as
                            // index 3.
                            default:
                                applicationSettings.WMASettings.VBRQualityStandard = 75;
                                break;
                        }
                    }
                    else
                    {
                        // Standard CBR sets only ForceStandard. Indexes 0 to 13 map to 8 through
                        // 320, the inverse of SetStandardBitrateSlider; for example, index 9
                        // stores 128.
                        applicationSettings.WMASettings.ForceStandard = true;
                        switch (value)
                        {
                            case 0:
                                applicationSettings.WMASettings.BitrateStandard = 8;
                                break;
                            case 1:
                                applicationSettings.WMASettings.BitrateStandard = 16;
                                break;
                            case 2:
                                applicationSettings.WMASettings.BitrateStandard = 24;
                                break;
                            case 3:
                                applicationSettings.WMASettings.BitrateStandard = 32;
                                break;
                            case 4:
                                applicationSettings.WMASettings.BitrateStandard = 40;
                                break;
                            case 5:
                                applicationSettings.WMASettings.BitrateStandard = 48;
                                break;
                            case 6:
                                applicationSettings.WMASettings.BitrateStandard = 64;
                                break;
                            case 7:
                                applicationSettings.WMASettings.BitrateStandard = 80;
                                break;
                            case 8:
                                applicationSettings.WMASettings.BitrateStandard = 96;
                                break;
                            case 9:
                                applicationSettings.WMASettings.BitrateStandard = 128;
                                break;
                            case 10:
                                applicationSettings.WMASettings.BitrateStandard = 160;
                                break;
                            case 11:
                                applicationSettings.WMASettings.BitrateStandard = 192;
                                break;
                            case 12:
                                applicationSettings.WMASettings.BitrateStandard = 256;
                                break;
                            case 13:
                                applicationSettings.WMASettings.BitrateStandard = 320;
                                break;
                            default:
                                // 160 is index 10, the position SetStandardBitrateSlider shows for
                                // an unknown bitrate, so an unknown value and its default agree.
                                applicationSettings.WMASettings.BitrateStandard = 160;
                                break;
                        }
                    }
                }
                else
                {
                    // Professional mode always sets UsePro. VBR also sets UseVBRPro and uses the
                    // same 10-to-98 quality table as standard, but stores the result in
                    // VBRQualityPro.
                    if (this.RadioProfessional.IsChecked == true)
                    {
                        if (this.RadioVbr.IsChecked == true)
                        {
                            applicationSettings.WMASettings.UseVBRPro = true;
                            applicationSettings.WMASettings.UsePro = true;
                            switch (value)
                            {
                                case 0:
                                    applicationSettings.WMASettings.VBRQualityPro = 10;
                                    break;
                                case 1:
                                    applicationSettings.WMASettings.VBRQualityPro = 25;
                                    break;
                                case 2:
                                    applicationSettings.WMASettings.VBRQualityPro = 50;
                                    break;
                                case 3:
                                    applicationSettings.WMASettings.VBRQualityPro = 75;
                                    break;
                                case 4:
                                    applicationSettings.WMASettings.VBRQualityPro = 90;
                                    break;
                                case 5:
                                    applicationSettings.WMASettings.VBRQualityPro = 98;
                                    break;
                                default:
                                    applicationSettings.WMASettings.VBRQualityPro = 75;
                                    break;
                            }
                        }
                        else
                        {
                            // Professional CBR has nine steps, 0 to 8, starting at 32 rather than
                            // 8 and ending at 256, the inverse of SetProBitrateSlider; for
                            // example, index 5 stores 128.
                            applicationSettings.WMASettings.UsePro = true;
                            switch (value)
                            {
                                case 0:
                                    applicationSettings.WMASettings.BitratePro = 32;
                                    break;
                                case 1:
                                    applicationSettings.WMASettings.BitratePro = 48;
                                    break;
                                case 2:
                                    applicationSettings.WMASettings.BitratePro = 64;
                                    break;
                                case 3:
                                    applicationSettings.WMASettings.BitratePro = 80;
                                    break;
                                case 4:
                                    applicationSettings.WMASettings.BitratePro = 96;
                                    break;
                                case 5:
                                    applicationSettings.WMASettings.BitratePro = 128;
                                    break;
                                case 6:
                                    applicationSettings.WMASettings.BitratePro = 160;
                                    break;
                                case 7:
                                    applicationSettings.WMASettings.BitratePro = 192;
                                    break;
                                case 8:
                                    applicationSettings.WMASettings.BitratePro = 256;
                                    break;
                                default:
                                    // 160 is index 6, the position SetProBitrateSlider shows for
                                    // an unknown bitrate.
                                    applicationSettings.WMASettings.BitratePro = 160;
                                    break;
                            }
                        }
                    }
                }
            }
            // The box text is compared with the same localized strings that Load writes. Any other
            // text, including the string Load shows for an unlisted count, stores 0.
            string channels = this.ChannelsBox.Text;
            if (channels == StringLookup.GetString(24238))
            {
                applicationSettings.WMASettings.Channels = 2;
            }
            else if (channels == StringLookup.GetString(24229))
            {
                applicationSettings.WMASettings.Channels = 1;
            }
            else
            {
                applicationSettings.WMASettings.Channels = 0;
            }
            // String 24216 and any unmatched text both store 0, so a rate that Load could not show
            // is saved as 0.
            string sampleRate = this.SampleRateBox.Text;
            if (sampleRate == StringLookup.GetString(24216))
            {
                applicationSettings.WMASettings.SampleRate = 0;
            }
            else if (sampleRate == StringLookup.GetString(24251))
            {
                applicationSettings.WMASettings.SampleRate = 8000;
            }
            else if (sampleRate == StringLookup.GetString(24262))
            {
                applicationSettings.WMASettings.SampleRate = 11025;
            }
            else if (sampleRate == StringLookup.GetString(24275))
            {
                applicationSettings.WMASettings.SampleRate = 16000;
            }
            else if (sampleRate == StringLookup.GetString(24288))
            {
                applicationSettings.WMASettings.SampleRate = 22050;
            }
            else if (sampleRate == StringLookup.GetString(24301))
            {
                applicationSettings.WMASettings.SampleRate = 32000;
            }
            else if (sampleRate == StringLookup.GetString(24314))
            {
                applicationSettings.WMASettings.SampleRate = 44100;
            }
            else if (sampleRate == StringLookup.GetString(24341))
            {
                applicationSettings.WMASettings.SampleRate = 48000;
            }
            else if (sampleRate == StringLookup.GetString(24366))
            {
                applicationSettings.WMASettings.SampleRate = 96000;
            }
            else if (sampleRate == StringLookup.GetString(24391))
            {
                applicationSettings.WMASettings.SampleRate = 192000;
            }
            else
            {
                applicationSettings.WMASettings.SampleRate = 0;
            }
            applicationSettings.SaveAppSettings();
        }

        /// <summary>
        /// The null check covers a call made before the slider field is assigned, as can happen
        /// while InitializeComponent builds the controls. In that case nothing is set up; Load
        /// later clears and checks the stored mode's button, which runs its handler again with the
        /// controls in place.
        /// </summary>
        private void radioButtonWMAStandard_Checked(object sender, RoutedEventArgs e)
        {
            if (this.QualitySlider != null)
            {
                AppSettings applicationSettings = Utility.GetApplicationSettings();
                // Re-enables the CBR button and the slider, which the lossless handler disables.
                this.RadioCbr.IsEnabled = true;
                this.QualitySlider.IsEnabled = true;
                // The stored VBR choice decides which rate button to check. Clearing and then
                // checking it raises the VBR or CBR Checked handler even when that button is
                // already checked; that handler positions the slider and rebuilds the text. The
                // direct Set*Slider call afterwards sets the same position again.
                if (applicationSettings.WMASettings.UseVBRStandard)
                {
                    this.RadioVbr.IsChecked = false;
                    this.RadioVbr.IsChecked = true;
                    this.SetVbrQualitySlider(applicationSettings.WMASettings.VBRQualityStandard);
                    return;
                }
                this.RadioCbr.IsChecked = false;
                this.RadioCbr.IsChecked = true;
                this.SetStandardBitrateSlider(applicationSettings.WMASettings.BitrateStandard);
            }
        }

        /// <summary>
        /// Works like the standard handler but reads UseVBRPro, VBRQualityPro and BitratePro, so
        /// each mode keeps its own stored slider position.
        /// </summary>
        private void radioButtonWMAProfessional_Checked(object sender, RoutedEventArgs e)
        {
            if (this.QualitySlider != null)
            {
                AppSettings applicationSettings = Utility.GetApplicationSettings();
                this.RadioCbr.IsEnabled = true;
                this.QualitySlider.IsEnabled = true;
                if (applicationSettings.WMASettings.UseVBRPro)
                {
                    this.RadioVbr.IsChecked = false;
                    this.RadioVbr.IsChecked = true;
                    this.SetVbrQualitySlider(applicationSettings.WMASettings.VBRQualityPro);
                    return;
                }
                this.RadioCbr.IsChecked = false;
                this.RadioCbr.IsChecked = true;
                this.SetProBitrateSlider(applicationSettings.WMASettings.BitratePro);
            }
        }

        private void radioButtonWMALossless_Checked(object sender, RoutedEventArgs e)
        {
            if (this.QualitySlider != null)
            {
                // VBR is checked before the slider changes. That way the ValueChanged event raised
                // when the value moves to 1 finds both VBR and lossless checked and shows the
                // lossless text.
                this.RadioVbr.IsChecked = false;
                this.RadioVbr.IsChecked = true;
                this.RadioCbr.IsEnabled = false;
                // The slider is pinned to 1 in a 0-to-1 range and disabled, so its index carries
                // no choice; SaveSettings ignores it in lossless mode.
                this.QualitySlider.Minimum = 0.0;
                this.QualitySlider.Maximum = 1.0;
                this.QualitySlider.Value = 1.0;
                this.QualitySlider.IsEnabled = false;
            }
        }

        /// <summary>
        /// The range is set before Value because WPF coerces Slider.Value into the range from
        /// Minimum to Maximum; setting index 8 while an older maximum of 5 is still in place would
        /// clamp it to 5. Stored kbps values map to indexes 0 to 8; for example, 128 gives 5. A
        /// value not in the table, such as 112, shows index 6, which SaveSettings reads back as
        /// 160.
        /// </summary>
        private void SetProBitrateSlider(int i)
        {
            this.QualitySlider.Minimum = 0.0;
            this.QualitySlider.Maximum = 8.0;
            switch (i)
            {
                case 32:
                    this.QualitySlider.Value = 0.0;
                    return;
                case 48:
                    this.QualitySlider.Value = 1.0;
                    return;
                case 64:
                    this.QualitySlider.Value = 2.0;
                    return;
                case 80:
                    this.QualitySlider.Value = 3.0;
                    return;
                case 96:
                    this.QualitySlider.Value = 4.0;
                    return;
                case 128:
                    this.QualitySlider.Value = 5.0;
                    return;
                case 160:
                    this.QualitySlider.Value = 6.0;
                    return;
                case 192:
                    this.QualitySlider.Value = 7.0;
                    return;
                case 256:
                    this.QualitySlider.Value = 8.0;
                    return;
                default:
                    this.QualitySlider.Value = 6.0;
                    return;
            }
        }

        /// <summary>
        /// The standard CBR table maps 14 bitrates from 8 to 320 onto indexes 0 to 13, the inverse
        /// of the standard CBR switch in SaveSettings; for example, 40 gives 4. An unknown bitrate
        /// shows index 10, which is read back as 160.
        /// </summary>
        private void SetStandardBitrateSlider(int i)
        {
            this.QualitySlider.Minimum = 0.0;
            this.QualitySlider.Maximum = 13.0;
            switch (i)
            {
                case 8:
                    this.QualitySlider.Value = 0.0;
                    return;
                case 16:
                    this.QualitySlider.Value = 1.0;
                    return;
                case 24:
                    this.QualitySlider.Value = 2.0;
                    return;
                case 32:
                    this.QualitySlider.Value = 3.0;
                    return;
                case 40:
                    this.QualitySlider.Value = 4.0;
                    return;
                case 48:
                    this.QualitySlider.Value = 5.0;
                    return;
                case 64:
                    this.QualitySlider.Value = 6.0;
                    return;
                case 80:
                    this.QualitySlider.Value = 7.0;
                    return;
                case 96:
                    this.QualitySlider.Value = 8.0;
                    return;
                case 128:
                    this.QualitySlider.Value = 9.0;
                    return;
                case 160:
                    this.QualitySlider.Value = 10.0;
                    return;
                case 192:
                    this.QualitySlider.Value = 11.0;
                    return;
                case 256:
                    this.QualitySlider.Value = 12.0;
                    return;
                case 320:
                    this.QualitySlider.Value = 13.0;
                    return;
                default:
                    this.QualitySlider.Value = 10.0;
                    return;
            }
        }

        /// <summary>
        /// Shared by standard and professional VBR. Qualities 10, 25, 50, 75, 90 and 98 map to
        /// indexes 0 to 5. Any other value, for example 80, shows index 3, which SaveSettings
        /// stores as 75.
        /// </summary>
        private void SetVbrQualitySlider(int i)
        {
            this.QualitySlider.Minimum = 0.0;
            this.QualitySlider.Maximum = 5.0;
            switch (i)
            {
                case 10:
                    this.QualitySlider.Value = 0.0;
                    return;
                case 25:
                    this.QualitySlider.Value = 1.0;
                    return;
                case 50:
                    this.QualitySlider.Value = 2.0;
                    return;
                case 75:
                    this.QualitySlider.Value = 3.0;
                    return;
                case 90:
                    this.QualitySlider.Value = 4.0;
                    return;
                case 98:
                    this.QualitySlider.Value = 5.0;
                    return;
                default:
                    this.QualitySlider.Value = 3.0;
                    return;
            }
        }

        /// <summary>
        /// Lossless also checks VBR, but then neither branch matches and the fixed lossless slider
        /// is kept. As in CBR, the text is rebuilt, since ValueChanged is raised only when the
        /// restored index differs from the current one.
        /// </summary>
        private void radioButtonVBR_Checked(object sender, RoutedEventArgs e)
        {
            if (this.QualitySlider != null)
            {
                AppSettings applicationSettings = Utility.GetApplicationSettings();
                // Standard is tested before professional, and the stored quality of whichever mode
                // is checked sets the slider position.
                if (this.RadioStandard.IsChecked == true)
                {
                    this.SetVbrQualitySlider(applicationSettings.WMASettings.VBRQualityStandard);
                    this.RefreshQualityInfo();
                    return;
                }
                if (this.RadioProfessional.IsChecked == true)
                {
                    this.SetVbrQualitySlider(applicationSettings.WMASettings.VBRQualityPro);
                    this.RefreshQualityInfo();
                }
            }
        }

        /// <summary>
        /// Picks the bitrate table from the checked mode and restores that mode's stored bitrate.
        /// The text is refreshed in every case; if neither mode is checked, the ValueChanged
        /// handler writes nothing.
        /// </summary>
        private void radioButtonCBR_Checked(object sender, RoutedEventArgs e)
        {
            if (this.QualitySlider != null)
            {
                AppSettings applicationSettings = Utility.GetApplicationSettings();
                if (this.RadioStandard.IsChecked == true)
                {
                    this.SetStandardBitrateSlider(applicationSettings.WMASettings.BitrateStandard);
                }
                else
                {
                    if (this.RadioProfessional.IsChecked == true)
                    {
                        this.SetProBitrateSlider(applicationSettings.WMASettings.BitratePro);
                    }
                }
                this.RefreshQualityInfo();
            }
        }

        /// <summary>
        /// Rebuilds the text by calling the ValueChanged handler directly with a null sender and
        /// null args, which works because that handler reads neither and uses only the current
        /// buttons and slider. The null check skips the call while the slider field is unassigned,
        /// since the handler reads the slider.
        /// </summary>
        private void RefreshQualityInfo()
        {
            if (this.QualitySlider != null)
            {
                this.sliderQualitySetting_ValueChanged(null, null);
            }
        }

        /// <summary>
        /// Without channels, the last line is left out.
        /// </summary>
        private void ShowBitrateInfo(string bitrate, string sampleRate)
        {
            // Used by the standard CBR cases at indexes 5, 3 and 1.
            this.ShowBitrateInfo(bitrate, sampleRate, string.Empty);
        }

        /// <summary>
        /// Replaces the whole text. The CBR prefix line appears only when CBR is checked, then
        /// comes the bitrate in bold through format string 281, then optional sample-rate and
        /// channel lines through format strings 33925 and 34000. A null or empty argument drops its
        /// line.
        /// </summary>
        private void ShowBitrateInfo(string bitrate, string sampleRate, string channels)
        {
            // While InfoText is not yet assigned, the text is left untouched.
            if (this.InfoText != null)
            {
                this.InfoText.Inlines.Clear();
                if (this.RadioCbr.IsChecked == true)
                {
                    this.InfoText.Inlines.Add(new Run(StringLookup.GetString(240)));
                }
                this.InfoText.Inlines.Add(new Bold(new Run(string.Format(StringLookup.GetString(281), bitrate))));
                if (!string.IsNullOrEmpty(sampleRate))
                {
                    this.InfoText.Inlines.Add(new Run(string.Format(StringLookup.GetString(33925), sampleRate)));
                }
                if (!string.IsNullOrEmpty(channels))
                {
                    this.InfoText.Inlines.Add(new Run(string.Format(StringLookup.GetString(34000), channels)));
                }
            }
        }

        /// <summary>
        /// Builds the VBR and lossless description. Every caller passes "" for the bitrate, so its
        /// line is never shown by them.
        /// </summary>
        private void ShowQualityInfo(string quality, string bitrate, string sampleRate, string channels)
        {
            if (this.InfoText != null)
            {
                // Clearing first makes each call replace the description instead of appending to
                // it. The fixed first line is followed by the quality in bold, formatted with
                // string 27708.
                this.InfoText.Inlines.Clear();
                this.InfoText.Inlines.Add(new Run(StringLookup.GetString(24406)));
                this.InfoText.Inlines.Add(new Bold(new Run(string.Format(StringLookup.GetString(27708), quality))));
                if (!string.IsNullOrEmpty(bitrate))
                {
                    // The bitrate line is introduced by string 24482 and formatted the same way as
                    // the CBR bitrate.
                    this.InfoText.Inlines.Add(new Run(StringLookup.GetString(24482)));
                    this.InfoText.Inlines.Add(new Bold(new Run(string.Format(StringLookup.GetString(281), bitrate))));
                }
                if (!string.IsNullOrEmpty(sampleRate))
                {
                    this.InfoText.Inlines.Add(new Run(string.Format(StringLookup.GetString(33925), sampleRate)));
                }
                if (!string.IsNullOrEmpty(channels))
                {
                    this.InfoText.Inlines.Add(new Run(string.Format(StringLookup.GetString(34000), channels)));
                }
            }
        }

        /// <summary>
        /// Turns the current mode, the rate button and the truncated slider index into the
        /// description text. It runs on every slider move and, through RefreshQualityInfo, after
        /// the rate buttons are set up. It never reads its sender or event args, which is what lets
        /// RefreshQualityInfo pass null.
        /// </summary>
        private void sliderQualitySetting_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // VBR is tested before CBR because lossless also checks VBR. Lossless shows one fixed
            // text, whatever the slider holds.
            if (this.RadioVbr.IsChecked == true)
            {
                if (this.RadioLossless.IsChecked == true)
                {
                    this.ShowQualityInfo(StringLookup.GetString(34023), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                    return;
                }
                // In professional VBR, indexes 5 down to 0 pick quality strings 34047 down to
                // 34072. Any other index shows the index 3 text, the same default position that
                // SetVbrQualitySlider uses.
                if (this.RadioProfessional.IsChecked == true)
                {
                    switch ((int)this.QualitySlider.Value)
                    {
                        case 5:
                            this.ShowQualityInfo(StringLookup.GetString(34047), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 4:
                            this.ShowQualityInfo(StringLookup.GetString(34052), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 3:
                            this.ShowQualityInfo(StringLookup.GetString(34057), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 2:
                            this.ShowQualityInfo(StringLookup.GetString(34062), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 1:
                            this.ShowQualityInfo(StringLookup.GetString(34067), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 0:
                            this.ShowQualityInfo(StringLookup.GetString(34072), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        default:
                            this.ShowQualityInfo(StringLookup.GetString(34057), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                    }
                }
                // Standard VBR uses the same quality string for each index as professional, but
                // indexes 3 to 0 and the default pass sample-rate string 34077 instead of 34030.
                if (this.RadioStandard.IsChecked == true)
                {
                    switch ((int)this.QualitySlider.Value)
                    {
                        case 5:
                            this.ShowQualityInfo(StringLookup.GetString(34047), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 4:
                            this.ShowQualityInfo(StringLookup.GetString(34052), "", StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 3:
                            this.ShowQualityInfo(StringLookup.GetString(34057), "", StringLookup.GetString(34077), StringLookup.GetString(24238));
                            return;
                        case 2:
                            this.ShowQualityInfo(StringLookup.GetString(34062), "", StringLookup.GetString(34077), StringLookup.GetString(24238));
                            return;
                        case 1:
                            this.ShowQualityInfo(StringLookup.GetString(34067), "", StringLookup.GetString(34077), StringLookup.GetString(24238));
                            return;
                        case 0:
                            this.ShowQualityInfo(StringLookup.GetString(34072), "", StringLookup.GetString(34077), StringLookup.GetString(24238));
                            return;
                        default:
                            this.ShowQualityInfo(StringLookup.GetString(34057), "", StringLookup.GetString(34077), StringLookup.GetString(24238));
                            return;
                    }
                }
                // Reached when VBR is checked but no mode button is, which leaves the text as it
                // was.
                return;
            }
            // In CBR, both tables use the same string id for the same stored bitrate. For example,
            // standard index 5 and professional index 1 both save 48 and both show bitrate string
            // 313; standard index 10 and professional index 6 both save 160 and both show 352.
            if (this.RadioCbr.IsChecked == true)
            {
                int index = (int)this.QualitySlider.Value;
                if (this.RadioStandard.IsChecked == true)
                {
                    // Indexes 6 to 13 share sample-rate string 34030 and channel string 24238.
                    // Lower indexes pass other strings: 5, 3 and 1 use the two-argument overload
                    // and so show no channel line, 4 and 2 pass 308 as the sample-rate text, and 0
                    // passes 24229, the text Load shows for one channel.
                    switch (index)
                    {
                        case 13:
                            this.ShowBitrateInfo(StringLookup.GetString(380), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 12:
                            this.ShowBitrateInfo(StringLookup.GetString(373), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 11:
                            this.ShowBitrateInfo(StringLookup.GetString(359), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 10:
                            this.ShowBitrateInfo(StringLookup.GetString(352), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 9:
                            this.ShowBitrateInfo(StringLookup.GetString(338), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 8:
                            this.ShowBitrateInfo(StringLookup.GetString(333), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 7:
                            this.ShowBitrateInfo(StringLookup.GetString(328), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 6:
                            this.ShowBitrateInfo(StringLookup.GetString(323), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 5:
                            this.ShowBitrateInfo(StringLookup.GetString(313), StringLookup.GetString(34086));
                            return;
                        case 4:
                            this.ShowBitrateInfo(StringLookup.GetString(34103), StringLookup.GetString(308), StringLookup.GetString(24238));
                            return;
                        case 3:
                            this.ShowBitrateInfo(StringLookup.GetString(308), StringLookup.GetString(34108));
                            return;
                        case 2:
                            this.ShowBitrateInfo(StringLookup.GetString(303), StringLookup.GetString(308), StringLookup.GetString(24238));
                            return;
                        case 1:
                            this.ShowBitrateInfo(StringLookup.GetString(298), StringLookup.GetString(34133));
                            return;
                        case 0:
                            this.ShowBitrateInfo(StringLookup.GetString(34146), StringLookup.GetString(34149), StringLookup.GetString(24229));
                            return;
                        default:
                            // An out-of-range index shows the index 10 text, matching the default
                            // position of SetStandardBitrateSlider.
                            this.ShowBitrateInfo(StringLookup.GetString(352), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                    }
                }
                if (this.RadioProfessional.IsChecked == true)
                {
                    // Professional indexes 8 down to 1 reuse the standard strings for the same
                    // bitrates; index 0 passes 308 as both the bitrate and the sample-rate text.
                    switch (index)
                    {
                        case 8:
                            this.ShowBitrateInfo(StringLookup.GetString(373), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 7:
                            this.ShowBitrateInfo(StringLookup.GetString(359), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 6:
                            this.ShowBitrateInfo(StringLookup.GetString(352), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 5:
                            this.ShowBitrateInfo(StringLookup.GetString(338), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 4:
                            this.ShowBitrateInfo(StringLookup.GetString(333), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 3:
                            this.ShowBitrateInfo(StringLookup.GetString(328), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 2:
                            this.ShowBitrateInfo(StringLookup.GetString(323), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 1:
                            this.ShowBitrateInfo(StringLookup.GetString(313), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                        case 0:
                            this.ShowBitrateInfo(StringLookup.GetString(308), StringLookup.GetString(308), StringLookup.GetString(24238));
                            return;
                        default:
                            // The default shows the index 6 text, the professional default
                            // position.
                            this.ShowBitrateInfo(StringLookup.GetString(352), StringLookup.GetString(34030), StringLookup.GetString(24238));
                            return;
                    }
                }
            }
        }
    }
}
