/*
 * Resets the time scale and waits one second. If the play scene flagged it, it shows an
 * interstitial once, then waits another second and loads scene index 1.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{

    void Start()
    {
        Time.timeScale = 1.0f;    
        StartCoroutine("Load");
    }
   
    IEnumerator Load()
    {
        yield return new WaitForSeconds(1.0f);
        if (AdsManager.FromPlay)
        {
            AdsManager.FromPlay = false;
            AdsManager.Instance.ShowChartBoostInterstitialLoading();
        }
        yield return new WaitForSeconds(1.0f);
        Application.LoadLevel(1);
    }
}
