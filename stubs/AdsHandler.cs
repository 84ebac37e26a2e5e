// Stand-in for the ad service: it shows no ads and only counts the requests.
public class AdsHandler {
    public static AdsHandler Instance = new AdsHandler();
    public int requests;

    public void LoadAd() {
        requests++;
    }
}
