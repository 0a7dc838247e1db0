/*
 * Ends the game through the main camera's WinOrLoseED when a Block-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class BlockDestroyerED : TotalBlockCommanderED
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Block")
        {
            Camera.main.GetComponent<WinOrLoseED>().GameOver(AI);
        }
    }
}
