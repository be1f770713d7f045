/*
 * While enabled, refreshes the PAPERS count label every 0.6 seconds through a coroutine that
 * restarts itself. Disabling the object stops the loop.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class papersCanvas : MonoBehaviour
{
    public Text paperCountText;

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.6f);
        paperCountText.text = "剩余报纸：" + InventoryManager.instance.GetItemCount(ITEM_TYPES.PAPERS);
        StartCoroutine("Wait");
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void OnEnable()
    {
        // OnDisable stops the loop, so each enable starts exactly one new chain.
        StartCoroutine("Wait");
    }
}
