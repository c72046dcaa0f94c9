/*
 * Lets the player pick up and fire a pistol. Entering a Tabanca trigger shows the prompt in Canvas
 * child 7 and sets hasWeapon. Pressing E then plays the swap sound, shows the weapon and sets
 * canshoot, which hides the ground pistol, and each later Space press starts a shot. Update also
 * watches the animator: while the Shoot state is current, the CharacterController is disabled and
 * shooting blocks the input branch. NoteReading enables this component when the Character enters
 * the Tabanca zone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TakeWeapon : MonoBehaviour
{
    public GameObject weapon,bulletprefab;
    public GameObject weaponInGround;
    public Text pressSpace;
    bool hasWeapon,shooting,canshoot;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(hasWeapon && shooting == false)
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                pressSpace.enabled = true;
                GameObject.Find("pistolswap").GetComponent<AudioSource>().Play();
                weapon.SetActive(true);
                canshoot = true;
            }
            if(canshoot)
            {
                weaponInGround.SetActive(false);
            if(Input.GetKeyDown(KeyCode.Space))
            {
                StartCoroutine(shootPistol());
                pressSpace.enabled = false;
                
            }
            }
        }
        // Layer 0's current state is read each frame. Right after Play is called, the state may
        // not be Shoot yet, so shooting can stay false for that frame.
        if(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Armature|Shoot"))
        {
            gameObject.GetComponent<CharacterController>().enabled = false;
            shooting = true;
        }
        else
        {
            gameObject.GetComponent<CharacterController>().enabled = true;
            shooting = false;
        }
    }

    /// <summary>
    /// The timing matches EnemyAI.shootPistol. The bullet spawns 0.4 s into the animation at the
    /// first child three levels down, gets a force of 5000 along the character's forward, and is
    /// destroyed 0.2 s later.
    /// </summary>
    IEnumerator shootPistol()
    {
        gameObject.GetComponent<Animator>().Play("Armature|Shoot");
        yield return new WaitForSeconds(.4f);
        GameObject bullet = Instantiate(bulletprefab, transform.GetChild(0).GetChild(0).GetChild(0).position, Quaternion.identity);
        bullet.GetComponent<Rigidbody>().AddRelativeForce(gameObject.transform.forward*5000);
        weapon.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(.2f);
        Destroy(bullet);
    }
    private void OnTriggerEnter(Collider other) 
    {
        // Canvas child 7 is the pickup prompt. It is shown on entry and hidden on exit.
        if(other.gameObject.tag == "Tabanca")
        {
            GameObject.Find("Canvas").transform.GetChild(7).gameObject.SetActive(true);
            hasWeapon = true;
        }
    }
    private void OnTriggerExit(Collider other) 
    {
        if(other.gameObject.tag == "Tabanca")
        {
            GameObject.Find("Canvas").transform.GetChild(7).gameObject.SetActive(false);
            hasWeapon = true;
        }   
    }
}
