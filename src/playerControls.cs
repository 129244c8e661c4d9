using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class playerControls : MonoBehaviour
{
    CharacterController controller;
    Animator anim;

    public float goalDistance;
    public Vector3 move;//the direction and velocity at which we are travveling
    public int health; //current corpus
    public int stamina;
    public float speed = 10.0f; //public so that we can asjust it in the inspector
    public UnityEngine.UI.Slider healthBar; //Health bar
    public UnityEngine.UI.Slider staminaBar;
    public bool firePower; //each power up has a boolean associated iwth it
    public bool icePower;
    public bool firstGoal;
    public bool secondGoal;
 
    public UnityEngine.UI.Image compass;
    public UnityEngine.UI.Image flashlight;
    public UnityEngine.UI.Image fire; 
    public UnityEngine.UI.Image ice;
    public UnityEngine.Canvas playerHUD; //the HUD object being used for the player

    
    public UnityEngine.Transform goal1; 
    public UnityEngine.Transform goal2;

    public TextMeshProUGUI dis;
    public TextMeshProUGUI message;

    public GameObject flashL;
    public GameObject fireBall;
    public GameObject iceBall;



    void Start() //Start function - in unity this fuction is automatically called when the scrpt starts
    {
        message.text = "";
        controller = GetComponent<CharacterController>(); //here we are creating our componrnt objects of both the charater controller and the animator for use later suing the getcompnonent generioc funtion
        anim = GetComponent<Animator>();

        firstGoal = false;
        secondGoal = false;

        // Bars, icons and healing are only set up when a HUD is assigned.
        if (playerHUD != null) //null check for if the HUD has been connected in the inspector
        {
            // These starting values also become the bars' maximum, so both bars top out at 100.
            health = 100; //becasue we cant access variables in some ways during initilization (we noraml have to wait for awake) we intilize these here, inorder for the code to be able to count from intilize to max value 
            healthBar.maxValue = health; //note we dont have to insert the below line if we do this first 
            healthBar.value = health;

            stamina = 100;
            staminaBar.maxValue = stamina;
            staminaBar.value = stamina;

            compass.enabled = false;
            flashlight.enabled = false;
            dis.enabled = false;

            flashL.SetActive(false);

            fire.enabled = false;
            ice.enabled = false;

            StartCoroutine(heal());
        }

       
    }

    // Update is called once per frame
    void Update()
    {
            float x = Input.GetAxis("Horizontal");//we change this so toh at we can use the arrow keys
            float y = Input.GetAxis("Vertical");
            move = transform.right * x + transform.forward * y;// this keeps it from being ajsut it up and down and side wise 
            // Multiplying by Time.deltaTime makes speed a rate per second, so at 50 fps each frame
            // moves 10 × 0.02 = 0.2 units.
            controller.Move(move * speed * Time.deltaTime);//this is the function that actually moves the palyer, so we put in whatever movment we like and we put in the speed variable that we set up earlier  and we multiply it my the time it is allowced to run (speed metric) 
            if (y != 0)
            {
                anim.SetBool("walk", true);
            }
            else
            {
                anim.SetBool("walk", false);
            }


            if (!firstGoal)
            {
                if (goal1 != null)
                {
                    // The cast truncates the distance to whole units, so 12.7 shows as "12".
                    goalDistance = (int)Vector3.Distance(transform.position, goal1.position);
                    dis.text = goalDistance.ToString();
                }
            }
            // Once firstGoal is set, the readout tracks goal2 until the "goal" trigger sets
            // secondGoal.
            if (firstGoal && !secondGoal)
            {
                goalDistance = (int)Vector3.Distance(transform.position, goal2.position);
                dis.text = goalDistance.ToString();
            }
        

        if (firePower) //check to see if firepower is unlocked 
        {
            // A cast needs more than 50 and costs 40: from 100 that is 60 left, then 20 after a
            // second cast, and further casts wait for the refill.
            if (Input.GetMouseButtonDown(0) && stamina > 50) //if the leftclick has been used and our stamina is above 50 we use stamina and cast a fireball
            {
                stamina -= 40;
                staminaBar.value = stamina;
                Vector3 spawn = transform.position;
                // Spells spawn two units above the player's position.
                spawn.y += 2;
                Instantiate(fireBall, spawn, Quaternion.identity);
                StartCoroutine(focus());
            }
        }


        // A cast needs more than 20 and costs 20, so at least 1 stamina is left after it.
        if(icePower && Input.GetMouseButtonDown(1)&& stamina > 20)
        {
            stamina -= 20;
            staminaBar.value=stamina;
            Vector3 spawn = transform.position;
            spawn.y += 2;
            Instantiate(iceBall, spawn, Quaternion.identity);
            StartCoroutine(focus());
            
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void damagePlayer(int damage) //function called when the player takes damage
    {
        health -= damage;
        healthBar.value = health;
        StartCoroutine(heal());

    } //end of damage player 


    public void Messenger(string words) // a function so that we can call in other scripts and throw out a message
    {
        StartCoroutine(displayMessage(words));
    }


    void OnTriggerEnter(Collider other) // acts like a collider when you run into a specific item 
    {//player  collides with the compass object 

        if (other.tag == "compass")
        {
            // The pickup is destroyed, so its trigger fires only once.
            Destroy(other.gameObject);
            compass.enabled = true;
            dis.enabled = true;
        }    

        if (other.tag == "flashLight")
        {
            Destroy(other.gameObject);
            flashlight.enabled = true;
            flashL.SetActive(true);
        }

        if(other.tag == "fireBook")
        {
            Destroy(other.gameObject);
            firePower = true;
            fire.enabled = true;
        }

        if (other.tag == "iceBook")
        {
            Destroy(other.gameObject);
            icePower = true;
            ice.enabled = true;
        }
        if (other.tag=="goal")
        {
            secondGoal = true;
            Messenger("You found your home");
            StartCoroutine(gameEnd());
        }
    }

    IEnumerator heal()
    {
        // The loop stops when the bar reaches its maximum, one point per second, so losing 40
        // health takes 40 seconds to refill. Each call starts its own loop, and overlapping loops
        // each add a point per second.
        while (healthBar.value<healthBar.maxValue)
        {
            health += 1;
            healthBar.value = health;
            yield return new WaitForSeconds(1);

        }

    }

    IEnumerator focus()
    {
        // Refills one point per second until the bar is full, like heal(). Every cast starts
        // another loop.
        while (staminaBar.value < staminaBar.maxValue)
        {
            stamina += 1;
            staminaBar.value = stamina;
            yield return new WaitForSeconds(1);

        }

    }


    IEnumerator displayMessage(string words) // a fucntion that allows other script to display a message 
     {
        message.text = words;
        // Whatever text is showing is cleared two seconds after this call.
        yield return new WaitForSeconds(2);
        message.text = "";
    }

    IEnumerator gameEnd()
    {
        yield return new WaitForSeconds(10);
        UnityEngine.SceneManagement.SceneManager.LoadScene("home");  // LoadScene function
    } //a coroutine to send the player back to a menu
}
