/*
 * Holds an enemy's hit state and its firing routine. BulletDamage sets health to 0 on a hit.
 * Update then plays the death animation, stops any firing coroutine, disables the BoxCollider, and
 * destroys the NoticeEnemyAI on the third child and then this component, so the death branch runs
 * once. shootPistol is started by NoticeEnemyAI. Each pass spawns a bullet and sets
 * NoteReading.blood on the Character for 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyAI : MonoBehaviour
{
    public int health = 1;
    public GameObject bulletprefab;
    public GameObject weapon;
    public GameObject bloodImage;
    public bool loop;

    // Update is called once per frame
    void Update()
    {
        if(health <= 0)
        {
            gameObject.GetComponent<Animator>().SetBool("Died",true);
            StopAllCoroutines();
            gameObject.GetComponent<BoxCollider>().enabled = false;
            Destroy(transform.GetChild(2).GetComponent<NoticeEnemyAI>());
            Destroy(this);
        }
    }

    public IEnumerator shootPistol()
    {
        gameObject.GetComponent<Animator>().Play("Armature|Shoot");
        yield return new WaitForSeconds(.4f);
        GameObject bullet = Instantiate(bulletprefab, transform.GetChild(0).GetChild(0).GetChild(0).position, Quaternion.identity);
        bullet.GetComponent<Rigidbody>().AddRelativeForce(gameObject.transform.forward * 5000);
        weapon.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(.2f);
        Destroy(bullet);
        yield return new WaitForSeconds(.15f);
        GameObject.Find("Character").GetComponent<NoteReading>().blood = true;
        Debug.Log("Can gitti.");
        yield return new WaitForSeconds(2f);
        GameObject.Find("Character").GetComponent<NoteReading>().blood = false;
        
        // loop is read only at the end of a pass, which takes about 2.75 s, so a pass already
        // running finishes after NoticeEnemyAI clears loop.
        if(loop)
        StartCoroutine(shootPistol());
    }

    private void OnTriggerEnter(Collider other) 
    {
    }

    private void OnTriggerExit(Collider other) 
    {
    }
}
