// Stand-in for Windows Media Player's ActiveX control (AxWMPLib/WMPLib), which is not rebuilt:
// it opens files but plays nothing.
namespace WMPLib
{
	public enum WMPOpenState
	{
		wmposUndefined = 0,
		wmposMediaOpening = 12,
		wmposMediaOpen = 13,
		wmposOpeningUnknownURL = 21,
	}

	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsReady = 10,
	}

	public interface IWMPMedia
	{
		string sourceURL { get; }
	}

	public interface IWMPMedia2 : IWMPMedia
	{
		IWMPErrorItem Error { get; }
	}

	public interface IWMPErrorItem
	{
		int errorCode { get; }
		string errorDescription { get; }
	}

	/// <summary>A media item: a path and, after a failed open, the error it gave.</summary>
	public sealed class WMPMedia : IWMPMedia2
	{
		public WMPMedia(string sourceURL) { this.sourceURL = sourceURL; }
		public string sourceURL { get; }
		public IWMPErrorItem Error { get; internal set; }
	}

	public sealed class WMPErrorItem : IWMPErrorItem
	{
		public WMPErrorItem(int errorCode, string errorDescription)
		{
			this.errorCode = errorCode;
			this.errorDescription = errorDescription;
		}
		public int errorCode { get; }
		public string errorDescription { get; }
	}

	/// <summary>Player settings; stored only.</summary>
	public sealed class WMPSettings
	{
		public bool enableErrorDialogs { get; set; } = true;
		public bool invokeURLs { get; set; } = true;
		public bool autoStart { get; set; } = true;
		public bool mute { get; set; }
		public int volume { get; set; } = 50;
		public double rate { get; set; } = 1.0;
	}

	/// <summary>The player's error queue; it keeps no errors, so clearing does nothing.</summary>
	public sealed class WMPError
	{
		public void clearErrorQueue() { }
	}
}
