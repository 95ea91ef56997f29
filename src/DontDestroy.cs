using UnityEngine;

public class DontDestroy : MonoBehaviour {

    public static DontDestroy instance = null;

    private void Awake()
    {
        // Keeps this object and its children alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
}
