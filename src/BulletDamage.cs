using UnityEngine;

public class BulletDamage : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any Enemy-tagged trigger kills outright; EnemyAI.Update handles the death.
    /// </summary>
    private void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.tag == "Enemy")
        {
        other.gameObject.GetComponent<EnemyAI>().health = 0;
        }
    }
}
