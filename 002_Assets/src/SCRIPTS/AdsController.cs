/*
 * Wraps an Rcs ad service for one session: Initialize creates the service, hooks its event
 * handlers, registers every placement and starts the session, so it must run before any show, hide
 * or reward call does anything. State-change events fill m_availableAds, which ShowAd, IsAdReady,
 * GetEntity and HideAds read. Image content for the cross-promotion placement is decoded into
 * m_nativeAds and shown through a game popup rather than by the service. Reward-video results are
 * routed to callbacks registered per placement, each fired once and then dropped.
 */
using System;
using System.Collections.Generic;
using Rcs;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Welmeza;
using GodLib;
using Mplatform;

namespace DralaTo
{

	public delegate void VideoRewardSuccessDelegate();
	public delegate void VideoRewardFailDelegate(string result);

	public class AdsController
	{
		/// <summary>
		/// Set only at the very end of Initialize, after StartSession.
		/// </summary>
		public bool initialized = false;

		#region Fields
		private Rcs.Session _session;

		private Rcs.Ads _serviceAds = null;
		/// <summary>
		/// Placements whose content is rendered by the game itself; ShowAd uses this list to pick
		/// the popup path over the service's own Show.
		/// </summary>
		private static List<string> RenderablePlacementIdList = new List<string>
		{
			"MainMenuPopup.default",
		};

		public static List<string> VideoRewardPlacementIdList = new List<string>
		{
			"RewardVideo.Freeboostitem",
			"RewardVideo.Freejoycharge",
		};

		/// <summary>
		/// Pending reward callbacks keyed by placement; an entry lives from registration until the
		/// next aborted or completed result for that placement.
		/// </summary>
		private Dictionary<string, VideoRewardSuccessDelegate> _videoSuccessCb = new Dictionary<string, VideoRewardSuccessDelegate>();
		private Dictionary<string, VideoRewardFailDelegate> _videoFailCb = new Dictionary<string, VideoRewardFailDelegate>();
		#endregion

		#region Publics
		public AdsController(Session session)
		{
			_session = session;
		}

		public void Initialize()
		{
			MLog.Log("AdsController Initialize start");
			this._serviceAds = new Ads(this._session);

			// Handlers are installed before any placement is added or the session started, so
			// events raised during startup are not missed.
			this._serviceAds.SetStateChangedHandler(
			 	(string placement, Ads.State state) =>
				{
					MLog.Log("Ad placement '" + placement + "' state changed: " + state.ToString());
					this.UpdateAdStatus(placement, state);
				});

			this._serviceAds.SetSizeChangedHandler(
				delegate(string placement, int width, int height)
				{
					MLog.Log("Ad placement '" + placement + "' size changed to w: " + width + " h: " + height);
				});

			this._serviceAds.SetActionInvokedHandler(
				delegate(string placement, string action)
				{
					MLog.Log("Ad placement '" + placement + "' action invoked: " + action);
					return false;
				});

			this._serviceAds.SetNewContentHandler(
				delegate(string placement, int numOfNewContent)
				{
					MLog.Log("Ad placement '" + placement + "' num of new content: " + numOfNewContent);
				});

			// Each reward result consumes both callback entries for the placement so a later
			// result cannot fire stale callbacks. Aborted invokes only the fail callbacks with the
			// result name, completed invokes only the success callbacks, and any other result
			// leaves both entries in place.
			this._serviceAds.SetRewardResultHandler(
			delegate(string placement, Ads.RewardResult result, string voucherId)
			{
				MLog.Log("Ad placement '" + placement + "' reward result and voucharId: " + result.ToString() + ", " + voucherId);
				if (result == Ads.RewardResult.RewardAborted)
				{
					if(this._videoFailCb.ContainsKey(placement))
					{
						this._videoFailCb[placement].Invoke(result.ToString());
						this._videoFailCb.Remove(placement);
					}
					if(this._videoSuccessCb.ContainsKey(placement))
					{
						this._videoSuccessCb.Remove(placement);
					}
				}
				
				else if (result == Ads.RewardResult.RewardCompleted)
				{
					if(this._videoFailCb.ContainsKey(placement))
					{
						this._videoFailCb.Remove(placement);
					}
					if(this._videoSuccessCb.ContainsKey(placement))
					{
						this._videoSuccessCb[placement].Invoke();
						this._videoSuccessCb.Remove(placement);
					}
				}
			});

			this._serviceAds.AddPlacement("MainMenuPopup.default", new Ads.RendererHandler(this.OnRenderableReady));		// Cross promotion

			// Mainmenu, after play
			this._serviceAds.AddPlacement("LevelStartInterstitial.Afterplay");

			// Normalized rectangle shared by both news-feed placements. For example 1920x1080
			// gives a ratio of 1.78, keeping top 0.29 and y 0.6, while 1024x768 gives 1.33, so top
			// becomes 0.31 and y 0.52. The first argument is (1 - 0.6) / 2 = 0.2 in both cases.
			var x = 0.6f;
			var y = 0.6f;
			var top = 0.29f;
			var ratio = ((float)Screen.width / (float)Screen.height);
			if(ratio < 1.4f)
			{
				top = 0.31f;
				y = 0.52f;
			}
			this._serviceAds.AddPlacementNormalized("NewsFeed.liveops", (1f - x)/2, top, x, y);
			this._serviceAds.AddPlacementNormalized("NewsFeed.toons", (1f - x)/2, top, x, y);

			foreach (string videoRewardPlacementId in VideoRewardPlacementIdList)
			{
				this._serviceAds.AddPlacement(videoRewardPlacementId);
			}
			this._serviceAds.StartSession();
			
			MLog.Log("AdsController Initialize end");

			this.initialized = true;
		}

		/// <summary>
		/// Does nothing before Initialize. Repeated registrations for one placement are combined
		/// into multicast delegates, so every registered callback fires on the next result and all
		/// are cleared together.
		/// </summary>
		public void RegisterVideoRewardCallback(string placement, VideoRewardSuccessDelegate successCallback, VideoRewardFailDelegate failCallback)
		{
			if (null == this._serviceAds){
				return;
			}
			
			if(!this._videoSuccessCb.ContainsKey(placement)){
				this._videoSuccessCb[placement] = new VideoRewardSuccessDelegate(successCallback);
			}
			else{
				this._videoSuccessCb[placement] += successCallback;
			}

			if(!this._videoFailCb.ContainsKey(placement)){
				this._videoFailCb[placement] = new VideoRewardFailDelegate(failCallback);
			}
			else{
				this._videoFailCb[placement] += failCallback;
			}
		}

		/// <summary>
		/// Clears every handler set in Initialize so the service stops calling back into this
		/// object; stored callbacks and ad entries are left as they are.
		/// </summary>
		public void OnDestroy()
		{
			if (this._serviceAds != null)
			{
				this._serviceAds.SetStateChangedHandler(null);
				this._serviceAds.SetSizeChangedHandler(null);
				this._serviceAds.SetActionInvokedHandler(null);
				this._serviceAds.SetNewContentHandler(null);
				this._serviceAds.SetRewardResultHandler(null);
			}
		}

		private bool IsRenderablePlacement(string placement)
		{
			return RenderablePlacementIdList.Contains(placement);
		}
		#endregion

		#region Packet Events
		/// <summary>
		/// An entry is created the first time the service reports a state for a placement. Until
		/// then GetEntity returns null and IsAdReady and ShowAd return false. The status is stored
		/// as the enum value's name.
		/// </summary>
		private void UpdateAdStatus(string placement, Ads.State state)
		{
			AdEntity en;
			if (m_availableAds.TryGetValue(placement, out en))
			{
				en.status = Convert.ToString(state);
			}
			else
			{
				en = new AdEntity(placement, Convert.ToString(state));
				m_availableAds[placement] = en;
			}
		}
		#endregion	// Packet Events

		#region Ads Management
		internal class NativeAd
		{
			public Texture2D texture;
			public string md5 = string.Empty;
		}

		internal Dictionary<string, NativeAd> m_nativeAds = new Dictionary<string, NativeAd>();

		internal Dictionary<string, AdEntity> m_availableAds = new Dictionary<string, AdEntity>();

		public class AdEntity
		{
			public string placement;
			public string status;

			public AdEntity(string placement, string status)
			{
				this.placement = placement;
				this.status = status;
			}
		}

		/// <summary>
		/// Copies the bytes to an array, hashes them, and lets LoadImage resize the 1x1 texture to
		/// the decoded image. It returns true only for image content that decodes. A repeat
		/// delivery replaces the texture and hash of the existing entry.
		/// </summary>
		public bool OnRenderableReady(string placement, string contentType, List<byte> content)
		{
			MLog.Log("[AdsProto]: On renderable ready data: " + placement + ", type: " + contentType + ", length: " + content.Count);

			// check image ads.
			if (contentType.StartsWith("image/"))
			{
				Texture2D tex = new Texture2D(1, 1);
				byte[] tpBinary = new byte[content.Count];
				content.CopyTo(tpBinary);
				string md5 = util.Md5Sum(tpBinary);
				if (tex.LoadImage(tpBinary))
				{
					NativeAd nativeAd;
					if (m_nativeAds.TryGetValue(placement, out nativeAd))
					{
						nativeAd.texture = tex;
						nativeAd.md5 = md5;
					}
					else
					{
						nativeAd = new NativeAd();
						nativeAd.texture = tex;
						nativeAd.md5 = md5;
						m_nativeAds.Add(placement, nativeAd);
					}

					return true;
				}
			}
			return false;
		}

		public AdEntity GetEntity(string placement)
		{
			AdEntity en;
			if (!m_availableAds.TryGetValue(placement, out en))
			{
				return null;
			}
			return en;
		}

		public bool IsAdReady(string placement)
		{
			AdEntity en;
			if (!m_availableAds.TryGetValue(placement, out en))
			{
				MLog.Log("m_availableAds not contain placement(" + placement + ").");
				return false;
			}

			MLog.Log(string.Format("IsAdReady({0}) state is {1}.", placement, en.status));
			// Hidden counts as ready because a hidden placement can still be shown.
			return (en.status.Equals("Ready") || en.status.Equals("Hidden"));
		}

		public bool ShowAd(string placement)
		{
			if(this._serviceAds == null)
			{
				return false;
			}

			var ret = false;
			AdEntity en;
			if (!m_availableAds.TryGetValue(placement, out en))
			{
				MLog.Log("[AdsProto]: Showing ad " + placement + " failed");
				return ret;
			}

			// Renderable placements show only after their image has arrived. The popup opens only
			// when the image's MD5 differs from the one saved in PlayerPrefs, so the same image is
			// shown once per device. A new image shows again and overwrites the saved hash.
			if (IsRenderablePlacement(en.placement))
			{
				NativeAd nativeAd;
				if (m_nativeAds.TryGetValue(en.placement, out nativeAd))
				{
					string _md5 = PlayerPrefs.GetString ("rovio_cross", string.Empty);
					if (_md5.Equals (nativeAd.md5)) {
						MLog.Log(string.Format("{0} is shown before.", placement));
						return false;
					} else {
						this._serviceAds.TrackEvent(en.placement, Ads.EventType.Impression);

						PopupManager.ShowPopupEx( new PopupInfo{popupType = PopupManager.POPUPTYPE.HATCH_CROSS_PROMOTION, arg = new Hatch_Cross_Promo_Popup.ARG{tex2DAd = nativeAd.texture,  ClickedAdCb = this._serviceAds.HandleClick, adPlacementId = "MainMenuPopup.default"}});
						PlayerPrefs.SetString ("rovio_cross", nativeAd.md5);
					}
				}
			}
			else
			{
				ret = this._serviceAds.Show(en.placement);
				if (!ret)
				{
					MLog.Log("[AdsProto]: Showing ad " + en.placement + " failed");
				}
			}
			return ret;
		}

		public void HideAd(string placement)
		{
			if (this._serviceAds == null){
				return;
			}

			// Placements with a decoded native image are displayed by the popup, not the service,
			// so they are not hidden here.
			if (!m_nativeAds.ContainsKey(placement))
			{
				this._serviceAds.Hide(placement);
			}
		}

		/// <summary>
		/// Only covers placements the service has already reported a state for.
		/// </summary>
		public void HideAds()
		{
			foreach (var p in m_availableAds)
			{
				var en = p.Value;
				string placement = en.placement;
				HideAd(placement);
			}
		}
		#endregion	// Ads Management
	}
}
