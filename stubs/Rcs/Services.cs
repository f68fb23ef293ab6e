// Stand-in of the Rcs SDK's Channel (video channel view), Assets (downloadable assets), AppTrack (install
// tracking) and AppConfiguration: no service is reached. The channel view has no video to open; no asset is on
// offer, so asked-for assets are missing; a tracker keeps its parameters; the app configuration is empty ("{}").
using System;
using System.Collections.Generic;

namespace Rcs
{
	public class Channel
	{
		public enum AudioAction { Create, Play, Release }
		public enum LoadResult { Success, Cancelled, Redirected, Failed, Closed }

		public class Params
		{
			public string GroupId { get; set; }
			public string ChannelId { get; set; }
			public string VideoId { get; set; }
		}

		readonly Session _session;
		readonly string _clientName;
		Action<AudioAction, string, string> _audioCallback;
		bool _viewOpened;

		public Channel(Session session, string clientName)
		{
			_session = session;
			_clientName = clientName;
		}

		public void SetChannelAudioCallback(Action<AudioAction, string, string> callback) { _audioCallback = callback; }
		public bool IsChannelViewOpened() { return _viewOpened; }

		/// <summary>Opens the channel view: there is no video service, so loading fails.</summary>
		public void OpenChannelView(Params parameters, Action<LoadResult> callback)
		{
			_viewOpened = false;
			if (callback != null)
				callback(LoadResult.Failed);
		}

		public void NavigateBackChannelView()
		{
			_viewOpened = false;
		}
	}

	public class Assets
	{
		public enum SegmentBackend { SegmentBackendSegmentation, SegmentBackendSupermoon }
		public enum ErrorCode { AssetsMissing }

		public class AssetsConfiguration
		{
			public SegmentBackend Backend { get; private set; }
			public bool Resume { get; private set; }
			public AssetsConfiguration(SegmentBackend backend, bool resume) { Backend = backend; Resume = resume; }
		}

		public delegate void SuccessCallback(Dictionary<string, string> assets);
		public delegate void ErrorCallback(List<string> assetList, List<string> assetsMissing, ErrorCode status, string message);

		readonly Session _session;
		readonly AssetsConfiguration _config;

		public Assets(Session session, SegmentBackend backend) : this(session, new AssetsConfiguration(backend, false)) { }

		public Assets(Session session, AssetsConfiguration config)
		{
			_session = session;
			_config = config;
		}

		public void Load(List<string> assetList, SuccessCallback onSuccess, ErrorCallback onError)
		{
			Load(assetList, 0, onSuccess, onError);
		}

		/// <summary>Loads the named assets (all of the segment when the list is empty): none is on offer.</summary>
		public void Load(List<string> assetList, int timeout, SuccessCallback onSuccess, ErrorCallback onError)
		{
			var asked = assetList ?? new List<string>();
			if (asked.Count == 0)
			{
				if (onSuccess != null)
					onSuccess(new Dictionary<string, string>());
				return;
			}
			if (onError != null)
				onError(asked, new List<string>(asked), ErrorCode.AssetsMissing, "no asset service");
		}

		/// <summary>Removes the local assets no longer on offer: none was loaded, so none is removed.</summary>
		public void RemoveObsoleteAssets(Action<List<string>> onComplete)
		{
			if (onComplete != null)
				onComplete(new List<string>());
		}
	}

	public class AppTrack
	{
		public class Params
		{
			public string Vendor { get; set; }
			public string PublisherId { get; set; }
			public string ClientId { get; set; }
		}

		readonly Session _session;
		readonly Params _params;
		readonly bool _generateReferrer;

		public AppTrack(Session session, Params parameters, bool generateReferrer)
		{
			_session = session;
			_params = parameters;
			_generateReferrer = generateReferrer;
		}
	}

	public class AppConfiguration
	{
		public enum ErrorCode { Failed }

		public delegate void SuccessCallback(string json);
		public delegate void ErrorCallback(ErrorCode errorCode, string message);

		readonly Session _session;

		public AppConfiguration(Session session)
		{
			_session = session;
		}

		/// <summary>Fetches the app's configuration: none is set here, so it is the empty JSON object.</summary>
		public void Fetch(SuccessCallback onSuccess, ErrorCallback onError)
		{
			if (onSuccess != null)
				onSuccess("{}");
		}
	}
}
