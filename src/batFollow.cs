/*
 * Chases the Player-tagged object while crash, hit and froze are all false. Touching the player
 * damages it and destroys the bat; touching an attack destroys that projectile, then destroys the
 * bat if the projectile's fire is set or else freezes it for four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class batFollow : MonoBehaviour
{
    public Transform target;

    public bool crash, hit, froze;

    public int speed, damage;
    // Start is called before the first frame update
    void Start()
    {
        crash = false;
        hit = false;
        froze = false;
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (crash == false && hit == false && froze == false){
            Vector3 newPosition = target.position;
            // Holds the bat's own height, so it only closes in on the player's x and z.
            newPosition.y = transform.position.y;
            transform.position = Vector3.MoveTowards(transform.position, newPosition, speed * Time.deltaTime);
        }
        
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player"){
            other.GetComponent<playerControls>().damagePlayer(damage);
            crash = true;
            Destroy(gameObject);

        }

        if (other.tag == "attack"){
            froze = true;
            Destroy(other.gameObject);
            if(other.GetComponent<flyingAttack>().fire){
                Destroy(gameObject);
            }
            else{
            StartCoroutine(frozen());
            }
        }
    }

    IEnumerator frozen(){
        yield return new WaitForSeconds(4f);
        froze = false;
    }
}
