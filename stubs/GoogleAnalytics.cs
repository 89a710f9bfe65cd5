// Stand-in for the analytics plug-in GoogleAnalytics: an analytics service, so it only prints the screens
// it is told of. instance is set when its object wakes; the object is kept across levels.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
    public static GoogleAnalytics instance;

    void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogScreen(string title) => Debug.Log("Analytics: screen " + title);
}
