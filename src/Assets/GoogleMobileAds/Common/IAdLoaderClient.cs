#if UNITY_IOS || UNITY_ANDROID
namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // Note that this interface is mostly mirroring the |GADAdLoader| API, but there are some
    // differences where the API was either convenient on the Objective-C side or the API required
    // additional platform dependencies that would have been introduced by using the API as is.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
#endif
