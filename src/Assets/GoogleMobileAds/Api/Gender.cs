namespace GoogleMobileAds.Api
{
    // Enumerates gender types.
    public enum Gender
    {
        // Unknown.
        Unknown = 0,

        // Male.
        Male,

        // Female.
        Female
    }
}
