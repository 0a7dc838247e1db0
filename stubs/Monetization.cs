// Stand-in for the Unity Monetization service (UnityEngine.Monetization, not Unity's code). No ad network here:
// GetPlacementContent gives a ShowAdPlacementContent whose Show only prints that the ad showed.
namespace UnityEngine.Monetization
{
    public class PlacementContent
    {
        public string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show() { Debug.Log("Interstitial ad shown: " + placementId); }
    }

    public static class Monetization
    {
        public static PlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent { placementId = placementId };
        }
    }
}
