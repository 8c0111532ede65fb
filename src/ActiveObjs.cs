/*
 * Each time the object is enabled, waits two seconds of scaled time, then shows Image3 and Image4
 * and hides Image1 and Image2.
 */
using UnityEngine;
using System.Collections;

public class ActiveObjs : MonoBehaviour {
	public GameObject Image1,Image2,Image3,Image4;
	void OnEnable() {
		StartCoroutine(ActiveAfterTime(2));
	}

	IEnumerator ActiveAfterTime(float time){
		yield return new WaitForSeconds(time);
		Image3.gameObject.SetActive(true);
		Image4.gameObject.SetActive(true);
		Image2.gameObject.SetActive(false);
		Image1.gameObject.SetActive(false);

	}
}
