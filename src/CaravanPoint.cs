/*
 * Sets the game manager's overWater flag while any 2D collider is inside this trigger, and swaps
 * its UI image between the ship and cross sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaravanPoint : MonoBehaviour {

    [SerializeField]
    private Sprite ship;

    [SerializeField]
    private Sprite cross;

    void OnTriggerEnter2D(Collider2D collision)
    {
        GameManager.instance.overWater = true;
        GetComponent<Image>().sprite = ship;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        GameManager.instance.overWater = false;
        GetComponent<Image>().sprite = cross;
    }
    
}
