/*
 * Runs the daily gift chest. Start finds the sibling info text and next button, hides the button
 * and shows the intro text. Choose turns the chest into a money bag or a crate and locks all chest
 * buttons. It then starts a coroutine that, after a delay, plays the gift sound, shows the
 * matching text, records the prize on the GameManager and reveals the next button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestManager : MonoBehaviour
{
    [HideInInspector]
    public bool moneyBag;

    private Text infoText;
    private GameObject nextBtn;

    void Start()
    {
        // Expects siblings named Text and Button under the same parent, and the button stays
        // hidden until the prize text appears.
        infoText = transform.parent.FindChild("Text").GetComponent<Text>();
        nextBtn = transform.parent.FindChild("Button").gameObject;
        nextBtn.SetActive(false);

        infoText.text = FindObjectOfType<GameManager>().STRING_DAILY_INFO;
    }

    void ChangeToMoneyBag()
    {
        this.GetComponentInChildren<ParticleSystem>().Play();
        this.GetComponent<Image>().enabled = false;
        transform.FindChild("MoneyBag").GetComponent<Image>().enabled = true;
    }

    void ChangeToCrate()
    {
        this.GetComponentInChildren<ParticleSystem>().Play();
        this.GetComponent<Image>().enabled = false;
        transform.FindChild("Crate").GetComponent<Image>().enabled = true;
    }

    IEnumerator ShowWinText(bool crate)
    {
        yield return new WaitForSeconds(1.5f);        
        SfxManager.Instance.PlayDailyGift();

        if (crate)
        {
            infoText.text = FindObjectOfType<GameManager>().STRING_DAILY_CRATE;
            // dailyGiftMoneyBag ends up false for a crate and true for gold.
            FindObjectOfType<GameManager>().dailyGiftMoneyBag = false;
        }
        else
        {
            infoText.text = FindObjectOfType<GameManager>().STRING_DAILY_GOLD;
            FindObjectOfType<GameManager>().dailyGiftMoneyBag = true;
        }

        nextBtn.SetActive(true);
    }

    public void Choose()
    {
        int cargoSpace = FindObjectOfType<GameManager>().GetAvailableCargoSpace();
        bool crate = false;

        // With less than 20 free cargo space, only the money bag outcome is used.
        if (cargoSpace < 20)
        {
            this.ChangeToMoneyBag();
        }
        else
        {
            // The int overload leaves out the upper bound, so choose is 0 or 1, each about half
            // the time.
            int choose = UnityEngine.Random.Range(0, 2);

            if (choose == 0)
            {
                this.ChangeToMoneyBag();
            }
            else if (choose == 1)
            {
                this.ChangeToCrate();
                crate = true;
            }
        }

        StartCoroutine(ShowWinText(crate));

        // Disables interaction on every enabled chest button, so no further chest can be picked.
        IEnumerable<GameObject> chests = GameObject.FindGameObjectsWithTag("Chest");
        foreach (GameObject obj in chests)
        {
            Button btn = obj.transform.GetComponent<Button>();
            if (btn.enabled)
            {
                btn.interactable = false;
            }
        }
    }

}
