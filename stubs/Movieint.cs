// Stand-in for the interstitial movie ad service that Adventure calls before a dungeon: it shows
// no ad and lets the scene load go on.
public class Movieint {
	public static Movieint amiu = new Movieint();

	public void playMovieInterstitial () { }

	public void initializeMovieInterstitial () { }
}
