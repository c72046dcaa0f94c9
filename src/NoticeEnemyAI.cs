/*
 * Sits on a child trigger of an enemy. When the Character enters, the parent enemy turns to face
 * it, starts EnemyAI.shootPistol and sets loop so firing repeats. Leaving clears loop, which ends
 * the cycle after the current pass.
 */
using UnityEngine;

public class NoticeEnemyAI : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name =="Character")
        {
            transform.parent.LookAt(other.gameObject.transform);
            StartCoroutine(transform.parent.GetComponent<EnemyAI>().shootPistol());
            transform.parent.GetComponent<EnemyAI>().loop = true;
            
        }    
    }

    private void OnTriggerExit(Collider other) 
    {
        if(other.gameObject.name =="Character")
        {
            transform.parent.GetComponent<EnemyAI>().loop = false;
        }    
    }
}
