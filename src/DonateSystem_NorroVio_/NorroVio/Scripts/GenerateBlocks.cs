/*
 * Builds a starting tower of 18 layers, each made of three copies of the equipped block prefab,
 * above the object named "Platform (1)". Awake caches the base point so Start, which runs after
 * it, can place every layer relative to it. Start then reads the prefab from the shop data on
 * "Game Controller", creates all 54 blocks, and raises the generated flag on the first
 * block-commander component found on that controller.
 */
using UnityEngine;
using UnityEngine.UI;


public class GenerateBlocks : MonoBehaviour {

    private Vector3 platform;
    private GameObject block;


	// Use this for initialization
	void Awake () {
        // The base point is the platform position raised by 0.22 on y, and every layer height is
        // measured from it.
        platform = new Vector3(GameObject.Find("Platform (1)").transform.position.x, GameObject.Find("Platform (1)").transform.position.y + 0.22f, GameObject.Find("Platform (1)").transform.position.z);
    }

    void Start () {

        // The equipped_id returned by ShowState indexes blockPrefabs directly, so it must be a
        // valid index into that array.
        block = GameObject.Find("Game Controller").GetComponent<ShopContentSaving>().blockPrefabs[GameObject.Find("Game Controller").GetComponent<ShopContentSaving>().ShowState().equipped_id];

        print(block);

        // Layer i sits 0.31*i above the base, so layer 1 is at +0.31 and layer 18 is at +5.58.
        for (int i = 1; i <= 18; i++)
        {

            for (int k = 0; k < 3; k++)
            {


                // Odd layers put their three blocks side by side along x at +0.62, 0 and -0.62
                // with z rotation -180. Even layers put them along z with rotation -270, so
                // neighbouring layers cross at right angles.
                if (i % 2 != 0)
                {
                    if (k == 0)
                    {
                        Instantiate(block, new Vector3(platform.x + 0.62f, platform.y + 0.31f*i, platform.z), Quaternion.Euler(90, 0, -180));
                    }

                    if (k == 1)
                    {
                        Instantiate(block, new Vector3(platform.x, platform.y + 0.31f*i, platform.z), Quaternion.Euler(90, 0, -180));
                    }

                    if (k == 2)
                    {
                        Instantiate(block, new Vector3(platform.x - 0.62f, platform.y + 0.31f*i, platform.z), Quaternion.Euler(90, 0, -180));
                    }
                }

                if (i % 2 == 0)
                {
                    if (k == 0)
                    {
                        Instantiate(block, new Vector3(platform.x, platform.y + 0.31f*i, platform.z + 0.62f), Quaternion.Euler(90, 0, -270))

;
                    }

                    if (k == 1)
                    {
                        Instantiate(block, new Vector3(platform.x, platform.y + 0.31f*i, platform.z ), Quaternion.Euler(90, 0, -270));
                    }

                    if (k == 2)
                    {
                        Instantiate(block, new Vector3(platform.x, platform.y + 0.31f*i, platform.z - 0.62f), Quaternion.Euler(90, 0, -270));
                    }
                }

            }
        }
        // The commander types are checked in this order, and only the first one present gets
        // generated set to true.
        if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>())
        {
            GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>().generated = true;       
        }

        else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
        {
            GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>().generated = true;
        }

        else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>())
        {
            GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>().generated = true;
        }

        else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
        {
            GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>().generated = true;
        }


    }

    
}
