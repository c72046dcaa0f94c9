/*
 * Plays three scene sounds, found by object name, on a fixed cycle: shot1 after 25 s, shot2 15 s
 * later, shot3 45 s after that. The coroutine then starts itself again, so the cycle repeats every
 * 85 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreatingTankNoises : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(tanknoises());
    }

    public IEnumerator tanknoises()
    {
        yield return new WaitForSeconds(25f) ;

        GameObject.Find("shot1").GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(15f);

        GameObject.Find("shot2").GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(45f);

        GameObject.Find("shot3").GetComponent<AudioSource>().Play();
        
        StartCoroutine(tanknoises());
    }
}
