// Stand-in for Windows Media Player's ActiveX control (AxWMPLib/WMPLib), which is not rebuilt:
// it opens files but plays nothing.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
	public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
	public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);

	public class _WMPOCXEvents_OpenStateChangeEvent
	{
		public int newState;
		public _WMPOCXEvents_OpenStateChangeEvent(int newState) { this.newState = newState; }
	}

	public class _WMPOCXEvents_PlayStateChangeEvent
	{
		public int newState;
		public _WMPOCXEvents_PlayStateChangeEvent(int newState) { this.newState = newState; }
	}

	public class _WMPOCXEvents_MediaErrorEvent
	{
		public object pMediaObject;
		public _WMPOCXEvents_MediaErrorEvent(object pMediaObject) { this.pMediaObject = pMediaObject; }
	}

	/// <summary>Transport controls: only stop, which is available while media is open.</summary>
	public sealed class WMPControls
	{
		private readonly AxWindowsMediaPlayer owner;
		internal WMPControls(AxWindowsMediaPlayer owner) { this.owner = owner; }

		public bool get_isAvailable(string bstrItem)
		{
			return string.Equals(bstrItem, "stop", StringComparison.OrdinalIgnoreCase)
				&& owner.openState == WMPOpenState.wmposMediaOpen;
		}

		public void stop() { owner.SetPlayState(WMPPlayState.wmppsStopped); }
	}

	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		/// <summary>The player's HRESULT for "file not found".</summary>
		private const int FileNotFoundError = unchecked((int)0xC00D1197);

		private IWMPMedia media;

		public AxWindowsMediaPlayer() { Ctlcontrols = new WMPControls(this); }

		public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;
		public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
		public event _WMPOCXEvents_MediaErrorEventHandler MediaError;

		public WMPSettings settings { get; } = new WMPSettings();
		public bool enableContextMenu { get; set; } = true;
		public AxHost.State OcxState { get; set; }
		public WMPControls Ctlcontrols { get; }
		public WMPError Error { get; } = new WMPError();
		public WMPOpenState openState { get; private set; }
		public WMPPlayState playState { get; private set; }

		public void BeginInit() { }
		public void EndInit() { }

		public IWMPMedia newMedia(string bstrURL) { return new WMPMedia(bstrURL); }

		/// <summary>Setting a media item opens it (checks the file can be read); null closes.</summary>
		public IWMPMedia currentMedia
		{
			get { return media; }
			set
			{
				close();
				if (value == null)
					return;
				media = value;
				SetOpenState(WMPOpenState.wmposOpeningUnknownURL);
				SetOpenState(WMPOpenState.wmposMediaOpening);
				try
				{
					// Only a local path that opens as a file gets past here. The real control also
					// opens network URLs and, with autoStart on (its default), starts playing.
					// Here the play state stops at ready, and every state event fires
					// synchronously inside this setter.
					using (new FileStream(value.sourceURL, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { }
				}
				catch (Exception ex)
				{
					int code = ex is FileNotFoundException || ex is DirectoryNotFoundException ? FileNotFoundError : ex.HResult;
					WMPMedia failed = value as WMPMedia ?? new WMPMedia(value.sourceURL);
					failed.Error = new WMPErrorItem(code, ex.Message);
					MediaError?.Invoke(this, new _WMPOCXEvents_MediaErrorEvent(failed));
					return;
				}
				SetOpenState(WMPOpenState.wmposMediaOpen);
				SetPlayState(WMPPlayState.wmppsReady);
			}
		}

		/// <summary>Closes the current media: play and open state go back to undefined.</summary>
		public void close()
		{
			media = null;
			SetPlayState(WMPPlayState.wmppsUndefined);
			SetOpenState(WMPOpenState.wmposUndefined);
		}

		private void SetOpenState(WMPOpenState state)
		{
			if (openState == state)
				return;
			openState = state;
			OpenStateChange?.Invoke(this, new _WMPOCXEvents_OpenStateChangeEvent((int)state));
		}

		internal void SetPlayState(WMPPlayState state)
		{
			if (playState == state)
				return;
			playState = state;
			PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
		}
	}
}
