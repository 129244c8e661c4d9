/*
 * Drives the parent character: in the home scene its NavMeshAgent heads for destination once the
 * menu's start flag turns true, and in any scene the walk animation runs while it is more than 4
 * units away. Once it has come that close, the player walking into its trigger plays a timed
 * three-line conversation in the dialogue box, with the lines chosen by scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;
using TMPro;

public class parentCon : MonoBehaviour
{
    NavMeshAgent parent;
    public Transform destination;
    public float distance;
    private Animator anim;
    public bool stopped, started;
    public Image convoBack;
    public TextMeshProUGUI text;
    // Start is called before the first frame update
    void Start()
    {
        // The dialogue box starts hidden; talk shows it only while lines play.
        convoBack.enabled = false;
        text.text = "";
        stopped = false;
        started = false;
        parent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        distance = Vector3.Distance(transform.position, destination.transform.position);
        
    }

    // Update is called once per frame
    void Update()
    {
        // only do this at the start of the game
        if(SceneManager.GetActiveScene().name == "home"){
            // Polls the controller-tagged object's gameController every frame, so the walk begins
            // on the first Update after StartGame.
            started = GameObject.FindGameObjectWithTag("controller").GetComponent<gameController>().start;
            if (started == true){
                parent.SetDestination(destination.transform.position);
            }
        }
            
        distance = Vector3.Distance(transform.position, destination.transform.position);

            if (distance > 4){
                    anim.SetBool("walk", true);
                }
            else{
                // Never cleared, so the conversation stays available even if the distance later
                // grows again.
                stopped = true;
                anim.SetBool("walk", false);
            }
    }

    // final convo
    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" && stopped == true){
            StartCoroutine(talk());
        }
    }

    /// <summary>
    /// Each line shows for 2 seconds, so the whole exchange takes 6 seconds before the box hides
    /// again.
    /// </summary>
    IEnumerator talk(){
        if(SceneManager.GetActiveScene().name == "home"){
            convoBack.enabled = true;
            text.text = "Please look after your brother.";
            yield return new WaitForSeconds(2);
            text.text = "You know he likes to wander.";
            yield return new WaitForSeconds(2);
            text.text = "I'm counting on you.";
            yield return new WaitForSeconds(2);
            text.text = "";
            convoBack.enabled = false;
        }
        else{
            convoBack.enabled = true;
            text.text = "I'm so glad you two are safe";
            yield return new WaitForSeconds(2);
            text.text = "I was starting to get worried";
            yield return new WaitForSeconds(2);
            text.text = "Let's head inside.";
            yield return new WaitForSeconds(2);
            text.text = "";
            convoBack.enabled = false;
        }
    }
}
