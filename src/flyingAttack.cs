/*
 * Projectile that re-picks the first enemy-tagged object each frame and moves toward its position;
 * if no enemy has been seen it flies straight, right when fire is set and back otherwise. It is
 * destroyed after life seconds, and batFollow reads its fire flag on impact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class flyingAttack : MonoBehaviour
{
    public float speed, life;
    public Transform target;
    public Vector3 direction;
    public bool fire, ice, targetFound;
    public GameObject[] enemies;
    // Start is called before the first frame update
    void Start()
    {
        enemies = GameObject.FindGameObjectsWithTag("enemy");
        if (enemies.Length > 0 && enemies[0] != null){
            target = enemies[0].transform;
            // Holds a position, not a heading, when a target exists; MoveTowards treats it as the
            // goal point.
            direction = target.position;
        }
        else if (fire){
            direction = Vector3.right;
        }
        else{
            direction = Vector3.back;
        }
        StartCoroutine(lifeTimer());
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("enemy");
        if (enemies.Length > 0 && enemies[0] != null){
            target = enemies[0].transform;
            direction = target.position;
            // Stays true once set, so after all enemies are gone the projectile keeps heading for
            // the last target position.
            targetFound = true;
        }
        if (targetFound){
            transform.position = Vector3.MoveTowards(transform.position, direction, speed * Time.deltaTime);
        }
        else{
            transform.position += direction * speed * Time.deltaTime;
        }
    }

    IEnumerator lifeTimer(){
        yield return new WaitForSeconds(life);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "enemy"){
            
        }
    }

}
