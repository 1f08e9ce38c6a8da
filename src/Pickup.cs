using TMPro;
using UnityEngine;

/// <summary>
/// Lets the player take a weapon from the ground with E. Entering the trigger spawns a floating
/// TextMeshPro label with the weapon type. While the label exists, Update checks for E, sets the
/// player's weapon, plays a pick-up clip and removes the pickup. DeadAlly-tagged objects are
/// starting choices that react to the player collider and, when one is taken, remove the others and
/// ChooseText. Other pickups react to a collider tagged Hit and destroy their parent object.
/// </summary>
public class Pickup : MonoBehaviour
{
    //the types of pickups
    public enum eType
    {
        axe,
        spear,
        sword
    }

    //type of pickup in inspector
    [Header("Set in Inspector")]
    public eType type;
    public GameObject menu;
    public float xOffset;
    public float yOffset;

    private Player player;
    private GameObject playerGO;
    /// <summary>
    /// Set by ShowMenu and cleared by CloseMenu, and Update only checks for input while it is true.
    /// </summary>
    private bool inRange;
    private GameObject newMenu;
    private string itemType;

    // Start is called before the first frame update
    void Start()
    {
        playerGO = GameObject.Find("Player");
        player = playerGO.GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!inRange) return;

        PickUpWeapon();
    }

    /// <summary>
    /// The same tag test is used on exit, so every label that is opened gets closed.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        //if the player is in a range of a weapon or the weapon has been dropped
        if ((gameObject.tag == "DeadAlly" && other.tag == "Player") || (gameObject.tag != "DeadAlly" && other.tag == "Hit"))
        {
            ShowMenu();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if ((gameObject.tag == "DeadAlly" && other.tag == "Player") || (gameObject.tag != "DeadAlly" && other.tag == "Hit"))
        {
            CloseMenu();
        }
    }

    //open the weapon menu
    private void ShowMenu()
    {
        inRange = true;
        // The enum name is shown in capitals, so sword becomes SWORD.
        itemType = type.ToString().ToUpper();
        newMenu = Instantiate(menu, transform.position + Vector3.up * yOffset + Vector3.right * xOffset, Quaternion.identity);
        newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>" + itemType + "</b>\n<color=blue><size=2.5><i>E to pickup</color></size></i>";
        // Parenting the label to the pickup means it is destroyed along with the pickup.
        newMenu.transform.SetParent(transform);
    }

    //close the weapon menu
    private void CloseMenu()
    {
        inRange = false;
        Destroy(newMenu);
    }

    //a method that changes the players current weapon
    private void PickUpWeapon()
    {
        //press E to pick up a weapon
        if (Input.GetKeyDown(KeyCode.E))
        {
            //change the players weapon
            switch (type)
            {
                case eType.axe:
                    player.weapon = Player.eWeapon.axe;
                    // The clip name combines the player's facing with the weapon name.
                    playerGO.GetComponent<Animator>().Play("Player_PickUp_" + player.facing + "_Axe");
                    break;

                case eType.spear:
                    player.weapon = Player.eWeapon.spear;
                    playerGO.GetComponent<Animator>().Play("Player_PickUp_" + player.facing + "_Spear");
                    break;

                case eType.sword:
                    player.weapon = Player.eWeapon.sword;
                    playerGO.GetComponent<Animator>().Play("Player_PickUp_" + player.facing + "_Sword");
                    break;
            }

            //remove dead allies
            if (gameObject.tag == "DeadAlly")
            {
                //play the text disappear animation
                GameObject.Find("ChooseText").GetComponent<Animator>().SetBool("weaponChosen", true);

                //remove the other weapons
                foreach (GameObject ally in GameObject.FindGameObjectsWithTag(gameObject.tag))
                {
                    // Every other DeadAlly choice is destroyed, leaving only this one, which is
                    // removed just below.
                    if (ally.gameObject != gameObject) Destroy(ally);
                }

                //remove the text
                Destroy(GameObject.Find("ChooseText"), 3.66f);
            }

            //make the weapon dissapear
            if (gameObject.tag == "DeadAlly") Destroy(gameObject);
            else Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
