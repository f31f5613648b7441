/*
 * Windows Forms control that hosts a hidden, muted Windows Media Player ActiveX control with
 * autostart, error dialogs, URL invocation and its context menu off. ConvertAudioFile only sets a
 * file as the current media and starts no playback. Open-state, play-state and media-error events
 * are logged through Utility, and a media error also clears the player's error queue. Dispose
 * stops and closes the player before disposing it and ignores any failure there.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeLor.Helper;

namespace DaldeLor.WPF
{
	public sealed class WindowsMediaPlayerUserControl : UserControl
	{
#region Fields
		private IContainer components;
		internal AxWMPLib.AxWindowsMediaPlayer player;
		private Button startButton;
		private Button stopButton;
#endregion

#region Constructors
		public WindowsMediaPlayerUserControl()
		{
			InitializeComponent();

			// These settings need the player that InitializeComponent creates, so they must come
			// after it.
			player.settings.enableErrorDialogs = false;
			player.settings.invokeURLs = false;
			player.settings.autoStart = false;
			player.enableContextMenu = false;
			player.settings.mute = true;
			player.settings.volume = 100;
			player.settings.rate = 1.0;
		}
#endregion

#region Methods
		private void OnMediaError(object sender, AxWMPLib._WMPOCXEvents_MediaErrorEvent e)
		{
			try
			{
				WMPLib.IWMPErrorItem error = (e.pMediaObject as WMPLib.IWMPMedia2).Error;
				// The error code is written as eight lowercase hex digits, so 255 becomes
				// "000000ff".
				string text = error.errorCode.ToString("x8") + ": " + error.errorDescription;
				Utility.LogInfo("Media error: " + text);
				player.Error.clearErrorQueue();
			}
			catch (Exception ex)
			{
				// Any failure reading the error, including a media object that is not IWMPMedia2,
				// is logged rather than thrown.
				Utility.LogException("Media error: ", ex);
			}
		}

		private void OnOpenStateChange(object sender, AxWMPLib._WMPOCXEvents_OpenStateChangeEvent e)
		{
			Utility.LogInfo("Open state changed to " + (WMPLib.WMPOpenState)e.newState);
		}

		private void OnPlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
		{
			Utility.LogInfo("Play state changed to " + (WMPLib.WMPPlayState)e.newState);
		}

		public void ConvertAudioFile(string filename)
		{
			this.player.currentMedia = this.player.newMedia(filename);
		}

		protected override void Dispose(bool disposing)
		{
			if (this.player != null)
			{
				try
				{
					// Stop is called only when the player reports it available.
					if (this.player.Ctlcontrols.get_isAvailable("stop"))
					{
						this.player.Ctlcontrols.stop();
					}
					this.player.close();
					this.player.Dispose();
				}
				catch
				{
				}
			}
			// The player is released even when disposing is false, but the components container
			// only when it is true.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WindowsMediaPlayerUserControl));
			this.player = new AxWMPLib.AxWindowsMediaPlayer();
			this.startButton = new Button();
			this.stopButton = new Button();
			((ISupportInitialize)this.player).BeginInit();
			base.SuspendLayout();
			this.player.Enabled = true;
			this.player.Location = new System.Drawing.Point(0, 0);
			this.player.Name = "axWindowsMediaPlayer1";
			this.player.OcxState = (AxHost.State)componentResourceManager.GetObject("axWindowsMediaPlayer1.OcxState");
			this.player.Size = new System.Drawing.Size(163, 110);
			this.player.TabIndex = 0;
			this.player.TabStop = false;
			this.player.Visible = false;
			this.player.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.OnPlayStateChange);
			this.player.OpenStateChange += new AxWMPLib._WMPOCXEvents_OpenStateChangeEventHandler(this.OnOpenStateChange);
			this.player.MediaError += new AxWMPLib._WMPOCXEvents_MediaErrorEventHandler(this.OnMediaError);
			this.startButton.Location = new System.Drawing.Point(35, 116);
			this.startButton.Name = "start";
			this.startButton.Size = new System.Drawing.Size(75, 23);
			this.startButton.TabIndex = 1;
			this.startButton.Text = "Start";
			this.startButton.UseVisualStyleBackColor = true;
			this.stopButton.Location = new System.Drawing.Point(116, 116);
			this.stopButton.Name = "stop";
			this.stopButton.Size = new System.Drawing.Size(75, 23);
			this.stopButton.TabIndex = 2;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.stopButton);
			base.Controls.Add(this.startButton);
			base.Controls.Add(this.player);
			base.Name = "Form1";
			base.Size = new System.Drawing.Size(217, 158);
			((ISupportInitialize)this.player).EndInit();
			base.ResumeLayout(false);
		}
#endregion
	}
}
