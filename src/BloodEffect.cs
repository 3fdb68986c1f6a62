/*
 * Returns this pooled effect object to UResourceManager durationTime seconds after each
 * activation. Disabling it first cancels that pending return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodEffect : MonoBehaviour {

    public float durationTime=2;


    void OnEnable()
    {
        StartCoroutine(RecycleBloodEffect());
    }

    IEnumerator RecycleBloodEffect()
    {
        yield return new WaitForSeconds(durationTime);
        UResourceManager.ReSpawn(gameObject);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
