/*
 * Ends the round when a block enters this trigger, passing a result flag to WinOrLose that depends
 * on which game-mode commander is attached to "Game Controller".
 */
using UnityEngine;

public class BlockDestroyer : TotalBlockCommander
{
    private void OnTriggerEnter(Collider collider)
    {
        // The checks run in order and only the first matching mode is used: the classic commander
        // passes the inherited AI flag, the time-limit mode its isAi, the required-blocks mode
        // always false, and local multiplayer isOpponent_W.
        if (collider.gameObject.tag == "Block")
        {
            if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>())
            {
                Camera.main.GetComponent<WinOrLose>().GameOver(AI);
            }
            else if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
            {
                Camera.main.GetComponent<WinOrLose>().GameOver(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>().isAi);
            }
            else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>())
            {
                Camera.main.GetComponent<WinOrLose>().GameOver(false);
            }
            else if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
            {
                Camera.main.GetComponent<WinOrLose>().GameOver(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>().isOpponent_W);
            }
        }
    }
}
