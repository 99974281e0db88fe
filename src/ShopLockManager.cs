/*
 * Shows lock images over shop entries for weapons the player lacks, and scrolls the shop list
 * smoothly. Start finds PlayerWeapons through the main camera when none is assigned. Update
 * refreshes the locks only while LevelControl is paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ShopLockManager : MonoBehaviour {

    public GameObject[] locks;

    public PlayerWeapons pw;

	public Scrollbar sb;

    void Start()
    {
        if (pw == null)
            pw = Camera.main.transform.GetComponent<CameraKick>().weaponObj.GetComponent<PlayerWeapons>();
    }

    void Update()
    {
        if (LevelControl.instance.gameStatus == GameStatus.Pause)
        {
            // Each lock maps to a fixed slot of weaponOrder: locks 0 to 4 follow slots 1, 7, 4, 6
            // and 5.
            locks[0].SetActive(!pw.weaponOrder[1].GetComponent<WeaponBehavior>().haveWeapon);
            locks[1].SetActive(!pw.weaponOrder[7].GetComponent<WeaponBehavior>().haveWeapon);
            locks[2].SetActive(!pw.weaponOrder[4].GetComponent<WeaponBehavior>().haveWeapon);
            locks[3].SetActive(!pw.weaponOrder[6].GetComponent<WeaponBehavior>().haveWeapon);
            locks[4].SetActive(!pw.weaponOrder[5].GetComponent<WeaponBehavior>().haveWeapon);
        }
    }

	public void Scroll(bool up){	
		StartCoroutine("scrollSlow",up);
	}

	IEnumerator scrollSlow(bool up){
		float scrol=0;
		// Runs 101 steps of 0.01, about 2 seconds in all; the scrollbar keeps its value within
		// 0..1.
		while(scrol <= 100) {
			if(up) {
				sb.value += 0.01f;
			} else {
				sb.value -= 0.01f;
			}
			scrol++;
			// The shop is open while paused at time scale 0, so the wait runs on real time.
			yield return new WaitForSecondsRealtime(0.02f);
		}
	}
}
