/*
 * Moves the player from keyboard input and keeps the main camera following. Each frame the camera
 * eases toward the character's x position. D or A moves the CharacterController sideways, turns
 * the model toward that side, sets the animator's Running flag and enables the attached
 * AudioSource. With neither key held, Running is cleared and the AudioSource is disabled.
 * NoteReading changes speed during the sandstorm.
 */
using UnityEngine;

public class Animations : MonoBehaviour
{
    Animator anim;
    CharacterController charac;
    public float speed;
    Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        charac = gameObject.GetComponent<CharacterController>();
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Only x follows the player, while y and z keep the camera's own values. At 60 fps the
        // factor 6*deltaTime is 0.1, so about a tenth of the gap closes each frame.
        cam.transform.position = Vector3.Lerp(cam.transform.position, new Vector3(transform.position.x,cam.transform.position.y,cam.transform.position.z),6*Time.deltaTime);
        // D is checked first, so holding both keys moves right.
        if (Input.GetKey(KeyCode.D))
        {
            anim.SetBool("Running", true);
            charac.Move(Vector3.right * speed * Time.deltaTime);
            gameObject.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 90, 0),8*Time.deltaTime);
            gameObject.GetComponent<AudioSource>().enabled = true;
            
        }
        else if (Input.GetKey(KeyCode.A))
        {
            anim.SetBool("Running", true);
            charac.Move(Vector3.left * speed * Time.deltaTime);
            gameObject.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, -90, 0),8*Time.deltaTime);
            gameObject.GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            anim.SetBool("Running", false);
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }
}
