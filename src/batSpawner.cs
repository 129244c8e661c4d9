/*
 * Keeps at least three enemy-tagged objects around by spawning a bat two seconds after the count
 * drops below three.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class batSpawner : MonoBehaviour
{
    public GameObject bat;
    public bool spawned;
    public GameObject[] batGang;
    // Start is called before the first frame update
    void Start()
    {
        batGang = GameObject.FindGameObjectsWithTag("enemy");
    }

    // Update is called once per frame
    void Update()
    {
        batGang = GameObject.FindGameObjectsWithTag("enemy");
        if (batGang.Length < 3 && spawned == false){
            StartCoroutine(spawnBat());
        }
    }

    IEnumerator spawnBat(){
        
        // Set before the wait so Update starts no second spawn until this one lands.
        spawned = true;
        yield return new WaitForSeconds(2);
        Vector3 spot;
        spot.y = 4;
        // Random spot with x from 200 to 700 and z from 200 to 400.
        spot.x = Random.Range(200f, 700f);
        spot.z = Random.Range(200f, 400f);
        Instantiate(bat, spot, Quaternion.identity);
        spawned = false;
        
    }   
}
