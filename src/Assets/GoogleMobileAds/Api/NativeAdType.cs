namespace GoogleMobileAds.Api
{
    // Enumerates native ad types.
    public enum NativeAdType
    {
        // Custom Native Template Ads. Ad assets are supplied only by Google AdMob BackEnd.
        CustomTemplate
    }
}
