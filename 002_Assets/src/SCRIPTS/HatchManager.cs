using GodLib;
using UnityEngine;

namespace DralaTo
{
	/// <summary>
	/// The game's ad manager: signs in to the ads service (Rcs) and keeps the AdsController that shows, hides and
	/// reports the ad placements. Until the ads are initialized no ad is ready and showing one fails.
	/// </summary>
	public class HatchManager : Singleton<HatchManager>
	{
		Rcs.Session _session;
		AdsController _adsController;

		void Awake()
		{
			_session = new Rcs.Session();
			_session.Login(OnLogin);
		}

		void OnLogin(Rcs.Session session)
		{
			MLog.Log("HatchManager login: " + session.AccountId);
			if (_adsController != null)
				return;
			_adsController = new AdsController(session);
			_adsController.Initialize();
		}

		public new void OnDestroy()
		{
			if (_adsController != null)
				_adsController.OnDestroy();
		}

		bool IsAdsInitialized
		{
			get { return _adsController != null && _adsController.initialized; }
		}

		public bool IsAdReady(string placement)
		{
			return IsAdsInitialized && _adsController.IsAdReady(placement);
		}

		public bool ShowAd(string placement)
		{
			return IsAdsInitialized && _adsController.ShowAd(placement);
		}

		public void HideAd(string placement)
		{
			if (IsAdsInitialized)
				_adsController.HideAd(placement);
		}

		public void HideAds()
		{
			if (IsAdsInitialized)
				_adsController.HideAds();
		}

		public AdsController.AdEntity GetEntity(string placement)
		{
			return IsAdsInitialized ? _adsController.GetEntity(placement) : null;
		}

		/// <summary>Shows a reward video: success when it is watched to the end, fail (with the reason) otherwise.</summary>
		public void ShowVideoRewardAd(string placement, VideoRewardSuccessDelegate onSuccess, VideoRewardFailDelegate onFail)
		{
			if (!IsAdReady(placement))
			{
				MLog.Log("ShowVideoRewardAd: " + placement + " is not ready");
				if (onFail != null)
					onFail("NotReady");
				return;
			}
			_adsController.RegisterVideoRewardCallback(placement, onSuccess, onFail);
			if (!_adsController.ShowAd(placement) && onFail != null)
				onFail("ShowFailed");
		}
	}
}
