/*
 * Shows the unlock menu once for a car whose price the saved best value now reaches but which is
 * not unlocked or owned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckUnlocks : MonoBehaviour
{
	public bool shownOnce;
	public int currentBest;
    public ShowroomHandler sh;
    public int unlockedCarIndex;
	
	// Use this for initialization
	void Start () {
        currentBest = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_currentBestTime");
        int i = 0;
        foreach (int price in sh.vehiclePrices){
            // Index 0 is skipped and later matches overwrite earlier ones, so the highest index
            // wins, e.g. prices [0,100,200] with best 150 and nothing unlocked gives 1.
            if(currentBest >= price && sh.isUnlocked[i] == false && i!=0){
                unlockedCarIndex = i;
            }
            i ++;
        }
		// An index left at 0 means nothing qualified and no popup.
		if(!shownOnce && !PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "OwnedCarIndex" + unlockedCarIndex) && unlockedCarIndex!=0){
          	StartCoroutine(ShowPopup());
		} 
	}
		
	IEnumerator ShowPopup(){
		yield return new WaitForSeconds(0.1f);
        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_newUnlock", unlockedCarIndex);
        Showroom.Instance.carIndex = unlockedCarIndex;
        MenuHandlerMainMenu.Instance.unlockMenu.SetActive (true);
		shownOnce = true;
        gameObject.SetActive(false);
	}
}
