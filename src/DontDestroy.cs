using UnityEngine;

public class DontDestroy : MonoBehaviour {

    public static DontDestroy instance = null;

    private void Awake()
    {
        // A copy made by loading its scene again goes, with its children.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        // Keeps this object and its children alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
}
