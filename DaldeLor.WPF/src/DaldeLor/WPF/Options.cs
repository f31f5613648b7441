/*
 * Runs the options dialog, which reads user settings (Settings.Default) and application settings
 * into the controls, lets the user edit them, and writes them back when the dialog is accepted.
 * Window_ContentRendered loads the encoder selection, separator, filename parts, sound devices,
 * extension checkboxes and audio/video radios. After that, most edits call UpdateOutputPreview,
 * which builds a sample output path from _audioFile and the ordered filename parts. Closing with
 * DialogResult true first checks the chosen encoder's external program and then calls
 * SaveSettings. Restore Defaults resets every setting except a saved handful, deletes the
 * configuration file, reloads the controls and closes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Un4seen.Bass;

using App.Core;
using DaldeLor.Helper;
using DaldeLor.WPF.Properties;

namespace DaldeLor.WPF
{
	#region Options
	/// <summary>
	/// Interaction logic for Options.xaml
	/// </summary>
	public sealed partial class Options : WindowBase
	{
		public Options() : this(0) { }
		/// <summary>
		/// The values 0, 1 and 2 select the General, Output and Advanced tabs; any other value
		/// matches no case, so the selection is left as the XAML sets it.
		/// </summary>
		public Options(int selectedTab)
		{
			InitializeComponent();
			// Registers the Un4seen.Bass library with the values passed here; this runs again each
			// time the window is constructed.
			BassNet.Registration("registration@example.com", "BASS_REGISTRATION_KEY");

			switch (selectedTab)
			{
				case 0:
					generalTab.IsSelected = true;
					break;
				case 1:
					outputTab.IsSelected = true;
					break;
				case 2:
					advancedTab.IsSelected = true;
					break;
			}
		}
		/// <summary>
		/// Stays false until SetExcludedFiletypeCheckboxes first builds the checkbox list; later
		/// calls only change which boxes are enabled.
		/// </summary>
		bool _loaded = false;

		/// <summary>
		/// Sample file used only for the filename preview; Window_ContentRendered sets it before
		/// the first UpdateOutputPreview call.
		/// </summary>
		AudioFile _audioFile;
		/// <summary>
		/// The ordered filename parts bound to outputChoicesList; Window_ContentRendered rebuilds
		/// it from Settings.Default.FilenameOutput and SaveSettings writes its names back.
		/// </summary>
		SelectedFilenameOutputChoices _filenameOutputChoices;
		public SelectedFilenameOutputChoices selectedFilenameOutputChoices
		{
			get => _filenameOutputChoices;
			set => _filenameOutputChoices = value;
		}

		/// <summary>
		/// Did the user hit the 'Restore Default' button?
		/// </summary>
		bool _restoredDefaults = false;
		/// <summary>
		/// Set to true once the user confirms Restore Defaults; nothing in this class sets it back
		/// to false.
		/// </summary>
		public bool RestoredDefaults
		{
			get => _restoredDefaults;
			set => _restoredDefaults = value;
		}

		#region Window events
		#region Window_Loaded
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Subscribes to the static Settings.Default, so the handler runs for every setting
			// change made while the subscription lasts. Restore Defaults calls this again, so an
			// earlier subscription is removed first; Window_Closed ends it.
			Settings.Default.SettingChanging -= Default_SettingChanging;
			Settings.Default.SettingChanging += Default_SettingChanging;
		}
		#endregion

		#region Default_SettingChanging
		/// <summary>
		/// Runs on every setting change while subscribed, but only acts on CPUSpeed, whose name is
		/// matched without regard to case. Any exception, such as an invalid cast when NewValue is
		/// not a double, is logged and not rethrown.
		/// </summary>
		void Default_SettingChanging(object sender, SettingChangingEventArgs e)
		{
			try
			{
				string settingName = e.SettingName;

				if (string.Compare(settingName, "CPUSpeed", true) == 0)
				{
					// SettingChanging is raised before the value is stored, so it is read from e.NewValue.
					double cpuSpeed = (double)e.NewValue;
					realtimeSpeedText.Text = Utility.GetRecommendedRealtimeConversionSpeed(cpuSpeed).ToString();
				}
			}
			catch (Exception ex)
			{
				Utility.LogException("Options: Default_SettingChanging", ex);
			}
		}
		#endregion

		#region Window_Closed
		/// <summary>
		/// Settings.Default is static, so its event would keep a reference to this window and call
		/// into it after it closes unless the handler is removed.
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			Settings.Default.SettingChanging -= Default_SettingChanging;
		}
		#endregion
		#endregion

		#region SaveSettings
		/// <summary>
		/// User settings are saved first: excluded types from the checkboxes, filename part names
		/// and the encoded separator. Encoder settings follow and go to a separate AppSettings
		/// store inside a try block, so a failure there is logged and does not undo the
		/// user-settings save.
		/// </summary>
		public void SaveSettings()
		{
			RemoveUncheckedExcludedFiletypes();

			//save the filename output selection
			ArrayList filenameOutput = new ArrayList();
			foreach (FilenameOutputChoices fnoc in this.selectedFilenameOutputChoices)
				filenameOutput.Add(fnoc.Name);
			Settings.Default.FilenameOutput = filenameOutput;
			// Stored in XmlConvert.EncodeName form, so a separator " - " is saved as
			// "_x0020_-_x0020_"; Window_ContentRendered turns it back with DecodeName.
			Settings.Default.FilenameOutputSeparator = System.Xml.XmlConvert.EncodeName(separatorBox.Text);

			Settings.Default.Save();

			try
			{
				AppSettings applicationSettings = Utility.GetApplicationSettings();
				// The selected item's Tag holds the encoder's description string, which is mapped
				// back to an EncoderType. With nothing selected, reading Tag throws, and the catch
				// below logs the error.
				applicationSettings.BassEncoderType = Utility.GetEncoderTypeFromDescriptionString((string)((ListBoxItem)this.encoderList.SelectedItem).Tag);
				UtilityWPF.SaveApplicationSettings(applicationSettings);
				// Every encoder's options control saves its own settings, not only the one that is
				// visible.
				flacOptions.SaveSettings();
				lameOptions.SaveSettings();
				mpcOptions.SaveSettings();
				winampAacOptions.SaveSettings();
				oggOptions.SaveSettings();
				wavOptions.SaveSettings();
				wavPackOptions.SaveSettings();
				wmaOptions.SaveSettings();
			}
			catch (Exception ex)
			{
				Utility.LogException("Options: SaveSettings", ex);
			}

			UtilityWPF.SetDefaultSettings();

			// Applies the logging flag to the running process right away.
			Utility.LoggingEnabled = Settings.Default.LoggingEnabled;
		}
		#endregion

		#region Window_Closing
		/// <summary>
		/// Only an accepted dialog is validated and saved. Cancel and Escape skip this, but values
		/// already written straight into Settings.Default (output folder, move-to folder,
		/// AudioVideoOrBoth) are not reverted here.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (DialogResult == true)
			{
				// When the selected encoder's external program fails its check, closing is
				// cancelled, the General tab is shown with a warning, and nothing is saved.
				// Encoders other than these two are not checked.
				EncoderType encoder = Utility.GetEncoderTypeFromDescriptionString((string)((ListBoxItem)encoderList.SelectedItem).Tag);

				if (encoder == EncoderType.Lame)
				{
					if (!Utility.VerifyLameEncoder())
					{
						e.Cancel = true;
						generalTab.IsSelected = true;
						MessageBoxes.ShowWithIcon(
							"Invalid/No LAME MP3 encoder/program could be found.",
							"You must select a valid encoder or select a different output format.",
							MessageBoxButtonsWPF.OK,
							MessageBoxIconWPF.Warning);
						return;
					}
				}
				else if (encoder == EncoderType.Winamp)
				{
					if (!Utility.VerifyWinampMP4Encoder())
					{
						e.Cancel = true;
						generalTab.IsSelected = true;
						MessageBoxes.ShowWithIcon(
							"Invalid/No Winamp MP4 encoder/program could be found.",
							"You must select a valid encoder or select a different output format.",
							MessageBoxButtonsWPF.OK,
							MessageBoxIconWPF.Warning);
						return;
					}
				}

				SaveSettings();
			}
		}
		#endregion

        #region Options Completion Buttons
        #region btnOK_Click
        /// <summary>
        /// Window_Closing saves only when DialogResult is true, so this is the one path that saves
        /// on close.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			UtilityWPF.SetWindowDialogResult(this, true);
		}
		#endregion

		#region btnCancel_Click
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			UtilityWPF.SetWindowDialogResult(this, false);
		}
		#endregion

		#region window_PreviewKeyUp
		/// <summary>
		/// Escape acts like Cancel.
		/// </summary>
		private void window_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
				UtilityWPF.SetWindowDialogResult(this, false);
		}
		#endregion

		#region btnRestoreDefaultSettings_Click
		/// <summary>
		/// Confirms, copies the settings that must survive (paths, watch folders, CPU speed,
		/// soundcard, first-run and import flags, version, processor info, quick view), resets
		/// everything, deletes the config file, writes the copies back, saves, reloads the controls
		/// and closes.
		/// </summary>
		private void btnRestoreDefaultSettings_Click(object sender, RoutedEventArgs e)
		{
			// Stops when the user answers No.
			if (MessageBoxes.ShowWithIcon("Restore all program settings to the original program settings?", "Note: This doesn't erase the History, Watched Folders, or Silences Removed tracking", MessageBoxButtonsWPF.YesNo, MessageBoxIconWPF.Warning).Value == false)
				return;

			string savedApplicationVersion = Settings.Default.ApplicationVersion;
			string savedChooseFilesPath = Settings.Default.ChooseFilesPath;
			ArrayList savedChooseWatchFolders = Settings.Default.ChooseWatchFolders;
			string savedChooseWatchFoldersPath = Settings.Default.ChooseWatchFoldersPath;
			double savedCPUSpeed = Settings.Default.CPUSpeed;
			DateTime savedDateLastChecked = Settings.Default.DateLastCheckedForUpdates;
			string savedDefaultSoundcard = Settings.Default.DefaultSoundcard;
			bool savedFirstRun = Settings.Default.FirstRun;
			bool savedImportedWatchedFilesFromDaldeLor2 = Settings.Default.ImportedWatchedFilesFromDaldeLor2;
			string savedProcessorInformation = Settings.Default.ProcessorInformation;
			bool savedShowQuickViewInfo = Settings.Default.ShowQuickViewInfo;
			// Empties the extension checkboxes; _loaded stays true, so
			// SetExcludedFiletypeCheckboxes will not build them again.
			excludedTypesList.Items.Clear();
			RestoredDefaults = true;

			// Reset puts every property back to its default; the values copied above are put back
			// further down.
			Settings.Default.Reset();

			if (File.Exists(Utility.GetConfigurationPath()))
			{
				try
				{
					// If the delete fails, the error is logged and the restore carries on.
					File.Delete(Utility.GetConfigurationPath());
				}
				catch (Exception ex)
				{
					Utility.LogException("Options: RestoreDefaultSettings", ex, true);
				}//this file may not exist, but that is OK because it will be created later
			}

			Settings.Default.ApplicationVersion = savedApplicationVersion;
			Settings.Default.ChooseFilesPath = savedChooseFilesPath;
			Settings.Default.ChooseWatchFolders = savedChooseWatchFolders;
			Settings.Default.ChooseWatchFoldersPath = savedChooseWatchFoldersPath;
			Settings.Default.CPUSpeed = savedCPUSpeed;
			Settings.Default.DateLastCheckedForUpdates = savedDateLastChecked;
			Settings.Default.DefaultSoundcard = savedDefaultSoundcard;
			Settings.Default.FirstRun = savedFirstRun;
			Settings.Default.ImportedWatchedFilesFromDaldeLor2 = savedImportedWatchedFilesFromDaldeLor2;
			Settings.Default.ProcessorInformation = savedProcessorInformation;
			Settings.Default.ShowQuickViewInfo = savedShowQuickViewInfo;
			// Defaults are applied before the save, so the stored settings hold the reset values
			// plus the values carried over.
			UtilityWPF.SetDefaultSettings();
			Settings.Default.Save();

			//refresh the screen for the new settings:
			Window_Loaded(null, null);
			Window_ContentRendered(null, null);
			this.Close();
		}
		#endregion

		#region btnResetSoundcard_Click
		private void btnResetSoundcard_Click(object sender, RoutedEventArgs e)
		{
			// Makes the device chosen in the combo the default sound device.
			AudioDevices.SetSoundDeviceAsDefault(System.Convert.ToString(soundDeviceCombo.SelectedValue));
		}
		#endregion
		#endregion

		#region Other Events
		#region Window_PreviewMouseDown
		/// <summary>
		/// Any mouse press anywhere in the window clears the selection in outputChoicesList.
		/// </summary>
		private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			//deselect any selected item in the listbox
			outputChoicesList.SelectedItem = null;
		}
		#endregion

		#region popupAddFilenameOutput_Closed
		private void popupAddFilenameOutput_Closed(object sender, EventArgs e)
		{
			this.addOutputPopup.IsOpen = false;
		}
		#endregion

		#region btnAddFilenameOutput_Click
		private void btnAddFilenameOutput_Click(object sender, RoutedEventArgs e)
		{
			// A second click on the add button closes the open popup instead of reopening it.
			if (this.addOutputPopup.IsOpen)
			{
				this.addOutputPopup.IsOpen = false;
				return;
			}
			this.addOutputPopup.IsOpen = true;
			Keyboard.Focus(this.addOutputConfirmButton);//without this focus the mouse has to move before the new popup responds
		}
		#endregion

		#region AddFilenameOutputButton_Click
		private void AddFilenameOutputButton_Click(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;

			// Each add button in the popup carries its filename part name in its Tag, and the part
			// is appended at the end; this method does no duplicate check.
			this.selectedFilenameOutputChoices.Add(new FilenameOutputChoices((string)button.Tag));
			UpdateOutputPreview();//to refresh the output folder & file display
		}
		#endregion

		/// <summary>
		/// Returns early until Window_ContentRendered has set up the choices list and an encoder is
		/// selected. It joins the part names with the separator text through _audioFile, then adds
		/// the extension for the selected encoder; for example, Lame adds ".mp3" and PCM adds
		/// ".wav". Any error is shown in a message box.
		/// </summary>
		private void UpdateOutputPreview()
		{
			if (this.selectedFilenameOutputChoices == null)
				return;

			if (this.encoderList.SelectedItem == null)
				return;

			ArrayList outputList = new ArrayList();
			foreach (FilenameOutputChoices fnoc in selectedFilenameOutputChoices)
				outputList.Add(fnoc.Name);

			try
			{
				string outputFolderAndFilename = _audioFile.GetOutputFilename(outputList, Settings.Default.OutputFolder, separatorBox.Text, Settings.Default.KeepOriginalFilename, Settings.Default.OutputToOriginalFolder);
				this.previewBox.Text = outputFolderAndFilename + ".ext1";

				EncoderType encoder = Utility.GetEncoderTypeFromDescriptionString((string)((ListBoxItem)this.encoderList.SelectedItem).Tag);
				string extension = ".ext1";
				switch (encoder)
				{
					case EncoderType.FLAC:
						extension = ".flac";
						break;
					case EncoderType.Lame:
						extension = ".mp3";
						break;
					case EncoderType.Winamp:
						// The extension follows whichever radio is checked, tested in the order
						// VBR, CBR, ABR; if none is checked, ".ext1" stays.
						if (winampAacOptions.radioButtonVBR_AAC.IsChecked == true)
							extension = ".vbr";
						else if (winampAacOptions.radioButtonCBR_aac.IsChecked == true)
							extension = ".aac";
						else if (winampAacOptions.radioButtonABR_m4aHalfD.IsChecked == true)
							extension = ".m4a";
						break;
					case EncoderType.MPC:
						extension = ".mpc";
						break;
					case EncoderType.OggVorbis:
						extension = ".ogg";
						break;
					case EncoderType.PCM:
						extension = ".wav";
						break;
					case EncoderType.WindowsMedia:
						extension = ".wma";
						break;
					case EncoderType.WavPack:
						extension = ".wv";
						break;
				}

				this.previewBox.Text = outputFolderAndFilename + extension;
			}
			catch (Exception ex)
			{
				MessageBoxes.Show("Bottom 1:\r\n" + ex.ToString());
			}
		}

		#region btnRemoveFilenameOutput_Click
		private void btnRemoveFilenameOutput_Click(object sender, RoutedEventArgs e)
		{
			// Finds the list item that contains the clicked remove button; -1 means none was
			// found, so nothing is removed but the preview still refreshes.
			int itemToRemove = UtilityWPF.GetListBoxItemIndex(outputChoicesList, sender as DependencyObject);

			if (itemToRemove != -1)
				this.selectedFilenameOutputChoices.RemoveAt(itemToRemove);

			UpdateOutputPreview();//to refresh the output folder & file display
		}
		#endregion

		#region btnChooseOutputFolder_Click
		private void btnChooseOutputFolder_Click(object sender, RoutedEventArgs e)
		{
			// The folder is written straight into Settings.Default in memory and is stored on disk
			// only when settings are saved; cancelling the picker leaves it as it was.
			FolderPickerDialog folderPickerDialog = new FolderPickerDialog(Settings.Default.OutputFolder);
			folderPickerDialog.Owner = this;

			if (folderPickerDialog.ShowDialog() == true)
				Settings.Default.OutputFolder = folderPickerDialog.SelectedFolder;

			UpdateOutputPreview();
			// Makes WPF check the CanExecute state of its commands again now that the folder may
			// have changed.
			CommandManager.InvalidateRequerySuggested();
		}
		#endregion

		#region textBoxOutputSeparator_PreviewTextInput
		private void textBoxOutputSeparator_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// e.Text can hold more than one character; a single invalid character rejects all of
			// them.
			if (e.Text.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
				e.Handled = true;//the characters entered aren't saved as a valid Windows filename characters, so don't enter them in the box (this doesn't catch any pasted characters)
		}
		#endregion

		#region textBoxOutputSeparator_KeyUp
		private void textBoxOutputSeparator_KeyUp(object sender, KeyEventArgs e)
		{
			// Refreshes the preview on every key release, so typed separators show at once.
			UpdateOutputPreview();
		}
		#endregion

		#region listBoxRemainderOutputFolderAndFile_PreviewMouseMove
		private void listBoxRemainderOutputFolderAndFile_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Recomputes the preview on each mouse move over this list.
			UpdateOutputPreview();
		}
		#endregion

		#region btnOpenLogFolder_Click
		private void btnOpenLogFolder_Click(object sender, RoutedEventArgs e)
		{
			// Passes the log path to Utility.StartProcessOnThread.
			Utility.StartProcessOnThread(Utility.GetLogPath());
		}
		#endregion

        #region btnChooseMoveToFolder_Click
        private void btnChooseMoveToFolder_Click(object sender, RoutedEventArgs e)
        {
			// Unlike the output folder, this folder is not part of the preview, so there is no
			// refresh; it changes only when the picker returns true.
			FolderPickerDialog folderPickerDialog = new FolderPickerDialog(Settings.Default.MoveToFolder);
			folderPickerDialog.Owner = this;

			if (folderPickerDialog.ShowDialog() != true)
				return;

			Settings.Default.MoveToFolder = folderPickerDialog.SelectedFolder;
        }
        #endregion

        #region SetExcludedFiletypeCheckboxes
        /// <summary>
        /// On the first call it builds one checkbox per supported extension, skips protected ones,
        /// and checks each box unless it is in ExcludedFiletypes. In this first build, video boxes
        /// are disabled according to the saved AudioVideoOrBoth, and the argument is ignored. Later
        /// calls only switch the enabled state: AudioOnly disables video extensions, and
        /// AudioAndVideo enables every box.
        /// </summary>
        private void SetExcludedFiletypeCheckboxes(AudioVideoOrBoth enumAudioVideoOrBoth)
        {
            // Makes sure the setting is not null, so the Contains calls below can run.
            if (Settings.Default.ExcludedFiletypes == null)
                Settings.Default.ExcludedFiletypes = new System.Collections.ArrayList();

            if (this.excludedTypesList != null)
            {
                if (_loaded)
                {
                    foreach (object o in this.excludedTypesList.Items)
                    {
                        if (o is CheckBox)
                        {
                            CheckBox cb = o as CheckBox;
                            if (enumAudioVideoOrBoth == AudioVideoOrBoth.AudioOnly)
                            {
                                // In AudioOnly mode only video extensions change; the enabled
                                // state of audio boxes is left as it is.
                                if (Utility.VideoFileExtensions.Contains((string)cb.Tag, StringComparer.InvariantCultureIgnoreCase))
                                {
                                    cb.IsEnabled = false;
                                    ToolTipService.SetShowOnDisabled(cb, true);
                                    cb.ToolTip = "To enable this extension, set the 'Output Options' tab's 'Audio And Video' to 'Audio Only.'";
                                }
                            }
                            else
                            {
                                cb.IsEnabled = true;
                                ToolTipService.SetShowOnDisabled(cb, false);
                                cb.ToolTip = null;
                            }
                        }
                    }
                }
                else
                {
                    _loaded = true;

                    this.excludedTypesList.Items.Clear();

                    //this list of extensions doesn't include the protected file extensions that cannot be removed from output to prevent invalid output choices (deselect all extensions usually causes an error in output selection, now this can't happen)
                    List<string> fileTypes = Utility.GetAllSupportedFileExtensions();
                    foreach (string fileType in fileTypes)
                    {
                        if (Utility.ProtectedExtensionsToNotShow.Contains(fileType, StringComparer.InvariantCultureIgnoreCase))
                            continue;

                        CheckBox cb = new CheckBox();
                        cb.VerticalAlignment = VerticalAlignment.Center;
                        cb.Width = 75;
                        cb.Tag = fileType;
                        cb.Content = fileType;

                        // ArrayList.Contains compares with Equals, so this match is
                        // case-sensitive, unlike the extension matches on either side of it.
                        if (Settings.Default.ExcludedFiletypes.Contains(fileType))
                            cb.IsChecked = false;
                        else
                            cb.IsChecked = true;//assume checked unless in the string collection

                        if (Settings.Default.AudioVideoOrBoth == AudioVideoOrBoth.AudioOnly)
                        {
                            if (Utility.VideoFileExtensions.Contains(fileType, StringComparer.InvariantCultureIgnoreCase))
                            {
                                cb.IsEnabled = false;
                                ToolTipService.SetShowOnDisabled(cb, true);
                                cb.ToolTip = "To enable this extension, set the 'Output Options' tab's 'Audio And Video' to 'Audio Only.'";
                            }
                        }

                        this.excludedTypesList.Items.Add(cb);
                    }
                }
            }
        }
        #endregion

        #region RemoveUncheckedExcludedFiletypes
        /// <summary>
        /// take the current setup of the checked extensions to exclude, and save to the settings
        /// </summary>
        private void RemoveUncheckedExcludedFiletypes()
        {
            // Only unchecked boxes are collected, and the result replaces the whole setting; an
            // empty checkbox list therefore stores an empty exclusion list.
            ArrayList excludedFiletypes = new ArrayList();

            foreach (object cb in this.excludedTypesList.Items)
                if (cb is CheckBox)
                    if ((cb as CheckBox).IsChecked == false)//add unchecked extensions to the exclusion list
                        excludedFiletypes.Add((cb as CheckBox).Tag);

            //now add the item in the array to the configuration variable
            Settings.Default.ExcludedFiletypes = excludedFiletypes;
        }
        #endregion

        #region ShowHideOutputOptionsGrid
        /// <summary>
        /// Does nothing unless all eight option controls exist. Otherwise it hides all eight, sets
        /// the group header from the encoder's description, and shows the matching one; an unknown
        /// encoder shows the Lame options.
        /// </summary>
        private void ShowHideOutputOptionsGrid(string description)
        {
            if (this.lameOptions == null)
                return;
            if (this.flacOptions == null)
                return;
            if (this.mpcOptions == null)
                return;
            if (this.wavOptions == null)
                return;
            if (this.winampAacOptions == null)
                return;
            if (this.oggOptions == null)
                return;
            if (this.wmaOptions == null)
                return;
            if (this.wavPackOptions == null)
                return;

            this.lameOptions.Visibility = Visibility.Collapsed;
            this.flacOptions.Visibility = Visibility.Collapsed;
            this.mpcOptions.Visibility = Visibility.Collapsed;
            this.winampAacOptions.Visibility = Visibility.Collapsed;
            this.oggOptions.Visibility = Visibility.Collapsed;
            this.wavOptions.Visibility = Visibility.Collapsed;
            this.wavPackOptions.Visibility = Visibility.Collapsed;
            this.wmaOptions.Visibility = Visibility.Collapsed;

            EncoderType encoder = Utility.GetEncoderTypeFromDescriptionString(description);

            encoderGroup.Header = encoder.ToDescriptionString() + " Output Options";

            switch (encoder)
            {
                case EncoderType.FLAC:
                    this.flacOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.Lame:
                    this.lameOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.Winamp:
                    this.winampAacOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.MPC:
                    this.mpcOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.OggVorbis:
                    this.oggOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.PCM:
                    this.wavOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.WindowsMedia:
                    this.wmaOptions.Visibility = Visibility.Visible;
                    break;
                case EncoderType.WavPack:
                    this.wavPackOptions.Visibility = Visibility.Visible;
                    break;
                default:
                    this.lameOptions.Visibility = Visibility.Visible;
                    break;
            }
        }
        #endregion

        #region Window_ContentRendered
        /// <summary>
        /// The order matters: the encoder is selected before UpdateOutputPreview, and _audioFile
        /// and the choices list are set first, because the preview returns early without them.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            //highlight the starting encoder
            AppSettings applicationSettings = Utility.GetApplicationSettings();
            string desc = applicationSettings.BassEncoderType.ToDescriptionString();
            ShowHideOutputOptionsGrid(desc);

            // Finds the item whose Tag matches the saved encoder's description, ignoring case,
            // selects it, and focuses its container if one has been generated.
            foreach (ListBoxItem item in this.encoderList.Items)
                if (string.Compare(item.Tag.ToString(), desc, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    this.encoderList.SelectedItem = item;
                    ListBoxItem lbi = this.encoderList.ItemContainerGenerator.ContainerFromIndex(this.encoderList.SelectedIndex) as ListBoxItem;
                    if (lbi != null)
                        lbi.Focus();
                    break;
                }

            this.systemInfoBox.Text = Utility.GetSystemInfo();
            this.realtimeSpeedText.Text = Utility.GetRecommendedRealtimeConversionSpeed(Settings.Default.CPUSpeed).ToString();

            string filenameOutputSeparatorFromUserSettings = System.Xml.XmlConvert.DecodeName(Settings.Default.FilenameOutputSeparator);
            // A decoded separator over three characters is replaced by " - " and saved at once; "
            // - " itself is three characters, so it is kept.
            if (filenameOutputSeparatorFromUserSettings.Length > 3)//if it's too long
            {
                Settings.Default.FilenameOutputSeparator = " - ";//set to the default
                Settings.Default.Save();
            }
            this.separatorBox.Text = System.Xml.XmlConvert.DecodeName(Settings.Default.FilenameOutputSeparator);

            _audioFile = Utility.GetAudioFileForNaming();

            // A new list is made on each call, so the refresh after a restore rebuilds it from the
            // reset settings, and the binding below points at the new list.
            this.selectedFilenameOutputChoices = new SelectedFilenameOutputChoices();
            foreach (string selection in Settings.Default.FilenameOutput)
                this.selectedFilenameOutputChoices.Add(new FilenameOutputChoices(selection));

            #region DataBind
            //bind the controls:
            Binding bindingOutputChoices = new Binding();
            bindingOutputChoices.Source = this.selectedFilenameOutputChoices;
            bindingOutputChoices.Mode = BindingMode.Default;
            this.outputChoicesList.SetBinding(ItemsControl.ItemsSourceProperty, bindingOutputChoices);

            //bind the soundcard device
            Binding bindingSoundcard = new Binding();
            bindingSoundcard.Source = AudioDevices.GetAudioDevices(AudioDeviceInfo.Output);
            // The device list only flows from the source to the combo.
            bindingSoundcard.Mode = BindingMode.OneWay;
            this.soundDeviceCombo.SetBinding(ItemsControl.ItemsSourceProperty, bindingSoundcard);
            #endregion

            UpdateOutputPreview();
            // The argument matters only after the first build, which follows the saved
            // AudioVideoOrBoth instead.
            SetExcludedFiletypeCheckboxes(AudioVideoOrBoth.AudioAndVideo);
            // The radios can't be bound to AudioVideoOrBoth, so the saved value checks its radio.
            if (Settings.Default.AudioVideoOrBoth == AudioVideoOrBoth.AudioOnly)
                this.audioOnlyRadioChoice.IsChecked = true;
            else
                this.audioAndVideoRadio.IsChecked = true;

            // The header names MVC when the virtual cable is detected and otherwise WDM Cable;
            // both MVC buttons rebuild it the same way.
            this.virtualCableGroup.Header = string.Format("Enable/Disable {0} In DaldeLor", DirectXDeviceInformation.IsMuvEnumVirtualCableInstalled() ? "MVC" : "WDM Cable" );
            //give the OK button keyboard focus
            Keyboard.Focus(this.okButton);
        }
		#endregion

		#region listBoxOutputFormat_SelectionChanged
		private void listBoxOutputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first newly selected item is used; a selection change that adds nothing
			// leaves the panels as they are.
			if (e.AddedItems.Count > 0)
			{
				ListBoxItem lbi = (ListBoxItem)e.AddedItems[0];
				ShowHideOutputOptionsGrid((string)lbi.Tag);
			}
		}
		#endregion

		#region btnTestCPUSpeed_Click
		private void btnTestCPUSpeed_Click(object sender, RoutedEventArgs e)
		{
			// The label is read from CPUSpeed again after the test; any error here is ignored.
			UtilityWPF.TestCPUSpeed(this, this.testCpuSpeedButton, "CPU Speed", "", true, false);
			try
			{
				realtimeSpeedText.Text = Utility.GetRecommendedRealtimeConversionSpeed(Settings.Default.CPUSpeed).ToString();
			}
			catch { }
		}
		#endregion

		#region checkBoxKeepOriginalFilename_Click
		private void checkBoxKeepOriginalFilename_Click(object sender, RoutedEventArgs e)
		{
			UpdateOutputPreview();
		}
		#endregion

		#region checkBoxOutputToOriginalFolder_Click
		private void checkBoxOutputToOriginalFolder_Click(object sender, RoutedEventArgs e)
		{
			UpdateOutputPreview();
		}
		#endregion

		#region tabControlOptions_SelectionChanged
		private void tabControlOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged bubbles up from list boxes and combos inside the tabs; checking the
			// source limits the refresh to tab switches.
			if (e.Source is TabControl)
				UpdateOutputPreview();
		}
		#endregion
		#endregion

		#region btnEnableMVC_Click
		private void btnEnableMVC_Click(object sender, RoutedEventArgs e)
		{
			// Runs the repair executable only when the virtual cable is not detected; otherwise it
			// shows a message. The header is rebuilt afterwards either way.
			if (!DirectXDeviceInformation.IsMuvEnumVirtualCableInstalled())
				MuvEnumVirtualCable.LoadRepairExecutable();
			else
				MessageBoxes.Show("Orphan Virt Device Files Detected");
			this.virtualCableGroup.Header = string.Format("Enable/Disable {0} In DaldeLor", DirectXDeviceInformation.IsMuvEnumVirtualCableInstalled() ? "MVC" : "WDM Cable" );
		}
		#endregion

		#region btnDisableMVC_Click
		private void btnDisableMVC_Click(object sender, RoutedEventArgs e)
		{
			if (DirectXDeviceInformation.IsMuvEnumVirtualCableInstalled())
				MuvEnumVirtualCable.LoadDisableExecutable();
			else
				MessageBoxes.Show("DaldeLor's driver is not currently installed. Please contact support for assistance.");
			// Blocks the calling thread for five seconds before checking the driver state again
			// for the header.
			System.Threading.Thread.Sleep(5000);
			this.virtualCableGroup.Header = string.Format("Enable/Disable {0} In DaldeLor", DirectXDeviceInformation.IsMuvEnumVirtualCableInstalled() ? "MVC" : "WDM Cable" );
		}
		#endregion

		#region radioBtnAudioOnly_Checked
		private void radioBtnAudioOnly_Checked(object sender, RoutedEventArgs e)
		{
			//I know of no way to bind AudioVideoOrBoth to the radio buttons because when radio buttons are used, their "state" is True or False and not an enum
			if (Settings.Default.AudioVideoOrBoth != AudioVideoOrBoth.AudioOnly)
				Settings.Default.AudioVideoOrBoth = AudioVideoOrBoth.AudioOnly;
			SetExcludedFiletypeCheckboxes(AudioVideoOrBoth.AudioOnly);
		}
		#endregion

		#region radioBtnAudioAndVideo_Checked
		private void radioBtnAudioAndVideo_Checked(object sender, RoutedEventArgs e)
		{
			//I know of no way to bind AudioVideoOrBoth to the radio buttons because when radio buttons are used, their "state" is True or False and not an enum
			if (Settings.Default.AudioVideoOrBoth != AudioVideoOrBoth.AudioAndVideo)
				Settings.Default.AudioVideoOrBoth = AudioVideoOrBoth.AudioAndVideo;
			SetExcludedFiletypeCheckboxes(AudioVideoOrBoth.AudioAndVideo);
		}
        #endregion
	}
	#endregion
}
