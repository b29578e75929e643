using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tile: pressing scores it, and letting it scroll off unpressed ends the run.
/// </summary>
public class ScriptForKeys : MonoBehaviour
{
    private bool DidPress;
    public GameObject taskaskurmire;
    private bool DeathTriggered;
    private bool Scored;
    public int IDFOrTheTiles;

    public void disablebutton()
    {
        if (Scored == false)    //Basicly starts the game when you tap the very first tile, basicly sets all stuff off
        {
            // Tile 0 scores but does not start the scroll; any other tile's first tap starts the
            // game.
            if (IDFOrTheTiles > 0)  //The tile with ID 0 doesn't start the game
            {
                MainControlScript.Started = true;     //Actives the "Started" bool from MainControlScript, pretty simple
            }
            MainControlScript.ScoreNumber++;           //Adds 1 to the finals score
            // Guards the score so one tile adds at most one point.
            Scored = true;        //Makes sure this only happens once per tile
        }
        GetComponent<Button>().interactable = false;   //Makes the tile click only once, so it cannot be double clicked
        DidPress = true;      //Makes the differences what tiles you did or didn't press
    }

    private void Update()
    {
        if (MainControlScript.Started == true)    //Mentioned again, makes the magic itself happen
        {
            GetComponent<Image>().raycastTarget = true;     //Once the game has started the tile can be pressed again
        }
        else if (IDFOrTheTiles == 0)    //Keeps the very first tile from being pressed before the game starts
        {
            GetComponent<Image>().raycastTarget = false;    //Disables raycast
        }

        if (DidPress == false)        //Only a tile that wasn't pressed can end the game
        {
            // A tile more than 5 units below the camera while unpressed ends the run;
            // DeathTriggered stops the trigger repeating.
            if (taskaskurmire.transform.position.y < Camera.main.transform.position.y - 5 && DeathTriggered == false) //This basicly does the main mechanic where you lose when the tile is falling at certain distance from the camera, distance of 5 was for the sake of you so the tile disappears off the camera's view
            {
                MainControlScript.Death = true;           //Makes the game end so the actions after the player dies can happen
                GetComponent<Animator>().SetTrigger("Pressed");           //Flashes the animation of wrong tile being pressed
                DeathTriggered = true;               //Used so the awkwardness of repeatedly calling the things to be called doesn't happen
            }
        }
        // Any tile, pressed or not, is removed at 10 units below the camera, after the death check
        // had its chance at 5.
        if (taskaskurmire.transform.position.y < Camera.main.transform.position.y - 10) //This destroys the tile at the bottom whenever it is at 10 digits off the camera so the game speed is faster
        {
            Destroy(gameObject);    //Destroys the damn tile, pretty self explanatory isn't it?
        }
    }

    void Start()
    {
    }
}
