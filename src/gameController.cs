/*
 * Title menu: StartGame hides the menu, locks the cursor and sets the public start flag that the
 * parent and sibling scripts poll, while showControls and back swap the background between pic1
 * and pic2 and toggle which buttons are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameController : MonoBehaviour
{
    public Image background;
    public Sprite pic1, pic2;
    public bool start;
    public Button backButton, startButton, controlButton;
    public Canvas hud;
    // Start is called before the first frame update
    void Start()
    {
        start = false;
        backButton.enabled = false;
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame(){
        start = true;
        background.enabled = false;
        startButton.enabled = false;
        controlButton.enabled = false;
        backButton.enabled = false;
        hud.enabled = false;
        // Locked keeps the cursor pinned at screen centre for mouse look.
        Cursor.lockState = CursorLockMode.Locked;
        


    }

    public void showControls(){
        background.sprite = pic2;
        startButton.enabled = false;
        controlButton.enabled = false;
        backButton.enabled = true;
    }

    public void back(){
        background.sprite = pic1;
        startButton.enabled = true;
        controlButton.enabled = true;
        backButton.enabled = false;
    }


}
