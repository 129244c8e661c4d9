/*
 * Moves the sibling character. In the home scene its NavMeshAgent walks the stops waypoints in
 * order once the menu starts the game, waits at stop 4 until the player touches it, then runs the
 * rest at speed 50 and loads the forest scene after the last one. In the forest the lanturn stays
 * hidden until the player touches the sibling, which then follows the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;

public class siblingCon : MonoBehaviour
{
    NavMeshAgent sibling;
    public Transform[] stops;
    public Transform destination;
    public bool run, found, start, started;
    public int spot, runSpeed;
    public float distance;
    private Animator anim;
    private Collider siblingPod;
    public GameObject lanturn;
    // Start is called before the first frame update
    void Start()
    {
        run = false;
        found = false;
        start = false;
        started =false;
        sibling = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        if(SceneManager.GetActiveScene().name == "home"){
            
            // If start is already true here the first leg begins now; otherwise Update polls until
            // it is.
            started = GameObject.FindGameObjectWithTag("controller").GetComponent<gameController>().start;
            // when game start (click start button) set destination to spot[0] showing path
            //  with distance var between sibling and spot[0]
            if (started == true){
                destination = stops[spot];
                distance = Vector3.Distance(transform.position, destination.transform.position);
                sibling.SetDestination(destination.transform.position);
            }
        }

        if(SceneManager.GetActiveScene().name == "forest"){
            siblingPod = GetComponent<Collider>();
            lanturn.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // code for player to follow home siblings

        if(SceneManager.GetActiveScene().name == "home"){
            // start latches the flag and ends polling, while started acts as a one-shot that
            // launches the first leg.
            if(start == false){
                started = GameObject.FindGameObjectWithTag("controller").GetComponent<gameController>().start;
                start = GameObject.FindGameObjectWithTag("controller").GetComponent<gameController>().start;
                }
            
            if (started == true && start == true){
                destination = stops[spot];
                distance = Vector3.Distance(transform.position, destination.transform.position);
                sibling.SetDestination(destination.transform.position);
                // Cleared so this first SetDestination runs only once.
                started = false;
        }
            
        distance = Vector3.Distance(transform.position, destination.transform.position);

            // Stops 0 to 3 are walked without pausing: within 1 unit of stop 3, spot becomes 4 and
            // nextStop heads for stops[4].
            if (spot < 4){
                    anim.SetBool("walk", true);
                    if (distance < 1){
                        spot++;
                        nextStop();
                }
            }
            else if (spot == 4 ){
                // At stop 4 the sibling halts and waits for the player's trigger to set run.
                if(distance < 1){
                    anim.SetBool("walk", false);
                }
                    
                   
                }
        
        

            if (run == true){
                anim.SetBool("walk", true);
                // With, say, 7 stops, arriving at stops[6] makes spot 7; nextStop then does
                // nothing and the check below loads the forest.
                if (distance < 1 && spot < stops.Length){
                spot++;
                nextStop();
            }

            }
            if (spot == stops.Length){
                // transition to forest scene when sibling gets to their last spot
                SceneManager.LoadScene("forest");
            }
        
        }

        // forest siblings follwing player after game starts in forest scene
        if(SceneManager.GetActiveScene().name == "forest" && found == true){
            // destination is the player's transform here, set in OnTriggerEnter.
            distance = Vector3.Distance(transform.position, destination.transform.position);
            // Re-paths toward the player only when farther than 3 units; closer, just the
            // holding-walk animation is turned off.
            if(distance > 3){
                sibling.SetDestination(destination.transform.position);
                anim.SetBool("holdWalk", true);
            }
            else{
                anim.SetBool("holdWalk", false);
            }
        }
        
    }

    public void nextStop(){
        // Keeps spot from indexing past the end of stops; destination must already be set.
        if (destination != null && spot < stops.Length){
            destination = stops[spot];
            sibling.SetDestination(destination.transform.position);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player"){
            // Only the stop-4 wait reacts: speed 50 and spot 5 start the run leg.
            if(SceneManager.GetActiveScene().name == "home" && spot == 4){
                run = true;
                sibling.speed = 50;
                spot++;
                nextStop();
            }

            
        }

        if (other.tag == "Player"){
            if(SceneManager.GetActiveScene().name == "forest"){
                found = true;
                other.GetComponent<playerControls>().firstGoal = true;
                other.GetComponent<playerControls>().Messenger("You found your brother!");
                destination = other.gameObject.transform;
                // Disabling its own collider stops further trigger events, so the find runs once.
                siblingPod.enabled = false;
                lanturn.SetActive(true);
            }

            
        }
    }
}
