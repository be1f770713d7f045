/*
 * Fades the lock text to white while the pointer is over this UI element and to transparent when
 * it leaves, restarting the fade on each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterMenuLockText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public Text lockText;

	public void OnPointerEnter(PointerEventData eData) {
		StopAllCoroutines();
		StartCoroutine("FadeIn");
	}

	public void OnPointerExit(PointerEventData eData) {
		StopAllCoroutines();
		StartCoroutine("FadeOut");
	}

	IEnumerator FadeIn() {
		float i = 0f;
		// i rises 0.6 per second, so each fade lasts about 1.67 seconds and eases toward the
		// target.
		while(i < 1f) {
			lockText.color = Color.Lerp(lockText.color, Color.white, i);
			yield return null;
			i += Time.deltaTime * 0.6f;
		}
	}

	IEnumerator FadeOut() {
		float i = 0f;
		while(i < 1f) {
			lockText.color = Color.Lerp(lockText.color, Color.clear, i);
			yield return null;
			i += Time.deltaTime * 0.6f;
		}
	}
}
